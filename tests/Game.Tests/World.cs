using System;
using System.IO;
using UnityEngine;

// Each test starts a new world on a new install: its own data folder, no objects, time at zero.
public abstract class World : IDisposable
{
	protected World()
	{
		Engine.DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Engine.BundleIdentifier = "com.example.colorandplay_goo";
		Engine.Reset();
	}

	// Builds an object with a component, as a scene would hold it.
	protected static T Make<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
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
