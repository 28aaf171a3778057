// Placeholders for engine types that other helpers are writing (camera, audio, textures, physics,
// assets): only the members the NGUI stand-in needs. Deleted at merge.
using System;
using System.IO;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public int cullingMask { get; set; } = -1;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}

	public class AudioSource : Behaviour
	{
		float end;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;

		public bool isPlaying
		{
			get { return Time.time < end; }
		}

		public void Play()
		{
			end = clip == null ? 0f : Time.time + clip.length;
		}

		public void Stop()
		{
			end = 0f;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			end = Math.Max(end, Time.time + clip.length);
		}
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
	}

	public class TextAsset : Object
	{
		public string text { get; set; }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (typeof(T) != typeof(TextAsset) || !File.Exists(file))
			{
				return null;
			}
			return (T)(Object)new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}
}
