// Stand-in for UnityEngine.Light and LightType (Unity's engine, not served by any registry): a light's
// settings, kept; nothing is lit.
namespace UnityEngine
{
	public enum LightType
	{
		Spot = 0,
		Directional = 1,
		Point = 2
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public LightType type { get; set; } = LightType.Point;
	}
}
