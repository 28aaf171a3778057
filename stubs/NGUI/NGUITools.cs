// Stand-in for NGUI's NGUITools (an outside library, not served by any registry): adding, finding,
// switching and destroying objects, colour parsing and sound effects. The maker's own additions
// are in NGUIToolsDialog.cs.
using UnityEngine;

public static partial class NGUITools
{
	static AudioSource soundSource;

	// The volume of the UI's sounds, kept in PlayerPrefs under "Sound".
	public static float soundVolume
	{
		get { return PlayerPrefs.GetFloat("Sound", 1f); }
		set
		{
			if (soundVolume != value)
			{
				PlayerPrefs.SetFloat("Sound", value);
			}
		}
	}

	// Plays the clip once, at the volume scaled by soundVolume, on the UI's sound source; nothing
	// plays (and null comes back) for no clip or a volume too low to hear.
	public static AudioSource PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f)
	{
		volume *= soundVolume;
		if (clip == null || volume <= 0.01f)
		{
			return null;
		}
		if (soundSource == null)
		{
			soundSource = new GameObject("NGUI Sound").AddComponent<AudioSource>();
		}
		soundSource.pitch = pitch;
		soundSource.PlayOneShot(clip, volume);
		return soundSource;
	}

	// A copy of the prefab under the parent, keeping the prefab's local transform, on the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			var t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = prefab.transform.localPosition;
			t.localRotation = prefab.transform.localRotation;
			t.localScale = prefab.transform.localScale;
			go.layer = parent.layer;
		}
		return go;
	}

	// The components of that type on active objects.
	public static T[] FindActive<T>() where T : Component
	{
		return (T[])Object.FindObjectsOfType(typeof(T));
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	// The first component of that type on the transform or above it.
	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (var t = trans; t != null; t = t.parent)
		{
			var c = t.GetComponent<T>();
			if (c != null)
			{
				return c;
			}
		}
		return null;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go)
		{
			go.SetActive(state);
		}
	}

	// Destroys at the end of the frame, as Object.Destroy; a game object leaves its parent at once.
	public static void Destroy(Object obj)
	{
		if (obj)
		{
			if (obj is GameObject go)
			{
				go.transform.parent = null;
			}
			Object.Destroy(obj);
		}
	}

	// True when child is parent or under it.
	public static bool IsChild(Transform parent, Transform child)
	{
		if (parent == null || child == null)
		{
			return false;
		}
		for (var t = child; t != null; t = t.parent)
		{
			if (t == parent)
			{
				return true;
			}
		}
		return false;
	}

	// Puts every object under t (not t itself) on the layer.
	public static void SetChildLayer(Transform t, int layer)
	{
		foreach (Transform child in t)
		{
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}

	// The object's path of names from its root, e.g. "Room/Halloween/Pumpkin".
	public static string GetHierarchy(GameObject obj)
	{
		if (obj == null)
		{
			return "";
		}
		string path = obj.name;
		for (var t = obj.transform.parent; t != null; t = t.parent)
		{
			path = t.name + "/" + path;
		}
		return path;
	}

	// NGUI has the widgets under the object look for their panel again; widgets here keep no panel.
	public static void MarkParentAsChanged(GameObject go)
	{
	}

	// An opaque colour from six hex digits (RRGGBB) at offset; a pair that is not hex gives 0.
	public static Color ParseColor(string text, int offset)
	{
		float Channel(int i)
		{
			int.TryParse(text.Substring(offset + i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out int v);
			return v / 255f;
		}
		return new Color(Channel(0), Channel(1), Channel(2), 1f);
	}

	// The first camera that draws the layer.
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera cam in Object.FindObjectsOfType(typeof(Camera)))
		{
			if ((cam.cullingMask & (1 << layer)) != 0)
			{
				return cam;
			}
		}
		return null;
	}
}
