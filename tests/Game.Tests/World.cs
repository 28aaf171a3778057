using System;
using System.IO;
using System.Reflection;
using UnityEngine;

// Each test starts a new world on a new install: its own data folder, no objects, time at zero.
// A finger touches the screen through the engine's input, frame by frame.
public abstract class World : IDisposable
{
	protected World()
	{
		Engine.DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Engine.BundleIdentifier = "com.example.colorandplay_goo";
		Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Engine.Language = SystemLanguage.English;
		Engine.SystemMemorySize = 2048;
		Engine.Version = "1.0";
		Engine.Reset();
	}

	// Builds an object with a component, as a scene would hold it.
	protected static T Make<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}

	// The painting panel, hidden until a menu switches to it, and its canvas, made the instance as a
	// room entry makes it. The canvas stays off: its own tools are not built here.
	protected static FingerPainting PaintingCanvas(Texture2D blankPrePainted)
	{
		var panel = Make<UIPanel>("!PaintingPanel");
		panel.gameObject.SetActive(false);
		var go = new GameObject("FingerPainting");
		go.transform.parent = panel.transform;
		go.SetActive(false);
		go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Canvas"));
		go.AddComponent<Camera>();
		var fp = go.AddComponent<FingerPainting>();
		foreach (string f in new[] { "brushMaterialTemplate", "brushMaterialMagicTemplate", "brushMaterialMagicCarvedObjectTemplate" })
		{
			typeof(FingerPainting).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(fp, new Material(Shader.Find(f)));
		}
		var wand = new GameObject("MagicWandProgressBar");
		wand.transform.parent = go.transform;
		fp.magicWandProgressBar = wand.AddComponent<MagicWandProgressBar>();
		fp.blankPrePaintedTexture = blankPrePainted;
		fp.SetInstance();
		return fp;
	}

	static readonly string[] spokenDigits = { "ZERO", "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE" };

	// The digit a parent hears in one of the age gate's words ("seven", or its key when untranslated).
	protected static int DigitHeard(string word)
	{
		return Array.FindIndex(spokenDigits, s => word.EndsWith(s, StringComparison.OrdinalIgnoreCase));
	}

	protected static AudioClip Clip(string name, float seconds = 1f)
	{
		var clip = AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
		clip.name = name;
		return clip;
	}

	static Touch Finger(int id, Vector2 position, TouchPhase phase)
	{
		return new Touch { fingerId = id, position = position, phase = phase, tapCount = 1 };
	}

	// A finger down and up at one spot.
	protected static void Tap(Vector2 position)
	{
		Swipe(position, position, 0);
	}

	// A finger down at one spot, moved over some frames to another, and lifted.
	protected static void Swipe(Vector2 from, Vector2 to, int moves = 5)
	{
		Engine.SetTouches(Finger(0, from, TouchPhase.Began));
		Engine.Step();
		for (int i = 1; i <= moves; i++)
		{
			Engine.SetTouches(Finger(0, Vector2.Lerp(from, to, (float)i / moves), TouchPhase.Moved));
			Engine.Step();
		}
		Engine.SetTouches(Finger(0, to, TouchPhase.Ended));
		Engine.Step();
		Engine.SetTouches();
		Engine.Step();
	}

	// Where an object stands on the screen through a camera.
	protected static Vector2 ScreenOf(GameObject target, Camera camera)
	{
		Vector3 p = camera.WorldToScreenPoint(target.transform.position);
		return new Vector2(p.x, p.y);
	}

	public void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(Engine.DataPath))
		{
			Directory.Delete(Engine.DataPath, true);
		}
	}
}
