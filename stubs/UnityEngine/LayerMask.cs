// Stand-in for UnityEngine.LayerMask (Unity's engine, not served by any registry): a mask of layer
// bits, and the layer names of the project's settings.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		// The project's layer settings: Unity's built-in layers, then the project's own that src names.
		// NGUI is 11, the layer whose UI camera ClubhouseJukeboxController switches off; RevealEffect
		// is 20, the layer FingerPainting gives the reveal effect it spawns; the other two take free slots.
		static readonly Dictionary<string, int> layers = new Dictionary<string, int>
		{
			{ "Default", 0 },
			{ "TransparentFX", 1 },
			{ "Ignore Raycast", 2 },
			{ "Water", 4 },
			{ "UI", 5 },
			{ "FingerPaintingLayer", 8 },
			{ "GeometryStickers", 9 },
			{ "NGUI", 11 },
			{ "RevealEffect", 20 },
		};

		int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			return new LayerMask { m_Mask = intVal };
		}

		// -1 for a name no layer has.
		public static int NameToLayer(string layerName)
		{
			return layers.TryGetValue(layerName, out int layer) ? layer : -1;
		}

		// "" for a layer with no name.
		public static string LayerToName(int layer)
		{
			return layers.FirstOrDefault(pair => pair.Value == layer).Key ?? "";
		}
	}
}
