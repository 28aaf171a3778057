// Stand-in for UnityEngine.Font, GUIText and UnityEngine.UI.Text (Unity's engine and UI, not served by any
// registry): the text is kept; nothing is drawn.
namespace UnityEngine
{
	public class Font : Object
	{
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; } = "";
	}
}
