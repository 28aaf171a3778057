// Stand-in for Marmoset Skyshop's Sky (an outside library, not served by any registry): the
// image-based light of a scene. Nothing is drawn, so applying it only records the light given.
using UnityEngine;

namespace mset
{
	public class Sky : MonoBehaviour
	{
		public float masterIntensity = 1f;

		// Host-side: the intensity the scene was last lit with by Apply(), or null before.
		public float? AppliedIntensity { get; private set; }

		public void Apply()
		{
			AppliedIntensity = masterIntensity;
		}

		// Binds the sky to one renderer's materials; no renderer draws here.
		public void Apply(Renderer target)
		{
		}
	}
}
