// The host side of the engine stand-in, not part of Unity's API: the frame loop that the player and
// the tests drive (Unity's player loop: Start, Update, coroutines, LateUpdate, rendering, end of
// frame), the scripts' messages, and the settings that a device would give.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// Seconds that one frame moves Time on.
		public static float FrameStep = 1f / 30f;
		// What the build and the device would say: the bundle id, the data folder, the language,
		// the network, the screen and the memory.
		public static string BundleIdentifier = "";
		public static string DataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static SystemLanguage Language = SystemLanguage.English;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int ScreenWidth = 2048;
		public static int ScreenHeight = 1536;
		public static int SystemMemorySize = 2048;
		public static string ProductName = "Game";
		public static string Version = "1.0";
		// The installed package (on Android the streaming assets are read from inside it).
		public static string PackageFile = Path.Combine(Path.GetTempPath(), "game-package.apk");
		// What the program did that leaves the process: log lines, exceptions, addresses opened,
		// levels loaded.
		public static readonly List<string> Log = new List<string>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static readonly List<string> LoadedLevels = new List<string>();
		public static bool Quit;

		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static readonly List<Object> assets = new List<Object>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Func<bool>> tickers = new List<Func<bool>>();
		// Hooks for the engine's own systems: physics before Update, animation after the
		// coroutines, rendering after LateUpdate.
		internal static event Action PhysicsStep;
		internal static event Action AnimationStep;
		internal static event Action RenderStep;
		// Raised by Reset, for the stand-ins to forget what they kept of the last run.
		internal static event Action Resetting;
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool endOfFrame;

		class InvokeCall
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		// Runs frames in Unity's order.
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
			{
				Time.Advance(FrameStep);
				Input.NextFrame();
				RunStarts();
				foreach (var ticker in tickers.ToArray())
				{
					if (!ticker())
					{
						tickers.Remove(ticker);
					}
				}
				PhysicsStep?.Invoke();
				Broadcast("Update");
				RunInvokes();
				RunCoroutines();
				AnimationStep?.Invoke();
				Broadcast("LateUpdate");
				RenderStep?.Invoke();
				endOfFrame = true;
				RunCoroutines();
				endOfFrame = false;
				foreach (var entry in destroyQueue.ToArray())
				{
					if (entry.Value <= Time.time)
					{
						destroyQueue.Remove(entry);
						Object.DestroyImmediate(entry.Key);
					}
				}
			}
		}

		public static void RunFor(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end - FrameStep * 0.5f)
			{
				Step();
			}
		}

		// Runs frames until the condition holds; false when it did not within maxFrames.
		public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
				{
					return true;
				}
				Step();
			}
			return condition();
		}

		// The fingers on the screen from the next frame on, until set again.
		public static void SetTouches(params Touch[] touches)
		{
			Input.SetTouches(touches);
		}

		// The key goes down in the next frame and up in the one after.
		public static void PressKey(KeyCode key)
		{
			Input.PressKey(key);
		}

		// A new world, as after a restart of the app: every object is freed, time starts again and
		// PlayerPrefs are read back from their file.
		public static void Reset()
		{
			// As a scene unloads: every script hears OnDisable while the others still exist.
			foreach (var go in sceneObjects.ToArray())
			{
				if (go.transform.parent == null && go.activeInHierarchy)
				{
					Activate(go, false);
				}
			}
			foreach (var go in sceneObjects.ToArray())
			{
				if (go.transform.parent == null)
				{
					go.DestroyNow();
				}
			}
			foreach (var asset in assets.ToArray())
			{
				asset.DestroyNow();
			}
			sceneObjects.Clear();
			assets.Clear();
			behaviours.Clear();
			tickers.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			Log.Clear();
			Exceptions.Clear();
			OpenedUrls.Clear();
			LoadedLevels.Clear();
			Quit = false;
			Resetting?.Invoke();
			ResetScriptStatics();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.Reload();
		}

		// The static fields of the game's scripts as the app starts (taken at the first Reset, before
		// any script has run); each later Reset puts them back, as a new process would have them.
		static List<KeyValuePair<FieldInfo, object>> startStatics;

		static void ResetScriptStatics()
		{
			if (startStatics != null)
			{
				foreach (var field in startStatics)
				{
					field.Key.SetValue(null, CopyOf(field.Value));
				}
				return;
			}
			startStatics = new List<KeyValuePair<FieldInfo, object>>();
			string stubs = typeof(Engine).Assembly.GetName().Name;
			Func<Assembly, bool> isScripts = a => a != typeof(Engine).Assembly && a.GetReferencedAssemblies().Any(r => r.Name == stubs);
			foreach (var loaded in AppDomain.CurrentDomain.GetAssemblies().Where(isScripts).ToArray())
			{
				foreach (var reference in loaded.GetReferencedAssemblies())
				{
					Assembly.Load(reference);
				}
			}
			foreach (var type in AppDomain.CurrentDomain.GetAssemblies().Where(isScripts).SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters))
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsLiteral && !field.IsInitOnly)
					{
						startStatics.Add(new KeyValuePair<FieldInfo, object>(field, CopyOf(field.GetValue(null))));
					}
				}
			}
		}

		static object CopyOf(object value)
		{
			if (value is Array array)
			{
				return array.Clone();
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				return Activator.CreateInstance(value.GetType(), list);
			}
			return value;
		}

		// Marks an object as an asset (a prefab, a loaded bundle's content): out of the scene, not
		// updated, and copied into the scene by Instantiate.
		public static T MakeAsset<T>(T obj) where T : Object
		{
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy)
				{
					Activate(go, false);
				}
				sceneObjects.Remove(go);
			}
			obj.isAsset = true;
			if (!assets.Contains(obj))
			{
				assets.Add(obj);
			}
			return obj;
		}

		internal static void ScheduleDestroy(Object obj, float time)
		{
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
		}

		static void Broadcast(string message)
		{
			foreach (var mb in behaviours.ToArray())
			{
				if (mb.started && mb.onEnabled && !mb.destroyed)
				{
					Call(mb, message, null);
				}
			}
		}

		static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (var mb in behaviours.ToArray())
				{
					if (!mb.started && mb.onEnabled && !mb.destroyed)
					{
						any = true;
						mb.started = true;
						if (Call(mb, "Start", null, out var result) && result is IEnumerator routine)
						{
							StartCoroutine(mb, routine, null);
						}
					}
				}
			}
		}

		// Awake and OnEnable for the scripts of a hierarchy that has become active, or OnDisable for
		// one that has become inactive.
		internal static void Activate(GameObject go, bool active)
		{
			if (active && !go.activeInHierarchy)
			{
				return;
			}
			foreach (var c in go.components.ToArray())
			{
				if (active)
				{
					Awaken(c);
				}
				else if (c is MonoBehaviour mb && mb.onEnabled)
				{
					mb.onEnabled = false;
					Call(mb, "OnDisable", null);
					StopCoroutines(mb, co => true);
				}
				else if (c is Behaviour b)
				{
					b.SetEngineActive(false);
				}
			}
			foreach (Transform child in go.transform)
			{
				if (child.gameObject.activeSelf)
				{
					Activate(child.gameObject, active);
				}
			}
		}

		internal static void Awaken(Component c)
		{
			if (c is Behaviour b && !(c is MonoBehaviour))
			{
				b.SetEngineActive(b.enabledField && !b.destroyed && b.gameObject.activeInHierarchy);
				return;
			}
			if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy)
			{
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.enabledField && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.onEnabled = true;
				Call(mb, "OnEnable", null);
			}
		}

		internal static void EnableChanged(MonoBehaviour mb)
		{
			if (mb.enabledField && !mb.onEnabled)
			{
				Awaken(mb);
			}
			else if (!mb.enabledField && mb.onEnabled)
			{
				mb.onEnabled = false;
				Call(mb, "OnDisable", null);
			}
		}

		internal static void Retire(MonoBehaviour mb)
		{
			if (mb.onEnabled)
			{
				mb.onEnabled = false;
				Call(mb, "OnDisable", null);
			}
			if (mb.awoken)
			{
				mb.awoken = false;
				Call(mb, "OnDestroy", null);
			}
			StopCoroutines(mb, co => true);
			CancelInvokes(mb, null);
			behaviours.Remove(mb);
		}

		// Finds a method by name at any access, in base classes too; one that takes the argument's
		// type is preferred, then one with no parameters.
		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			string key = type.FullName + ":" + name + ":" + (arg == null ? "" : arg.GetType().FullName);
			if (methods.TryGetValue(key, out var found))
			{
				return found;
			}
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = type; t != null && found == null; t = t.BaseType)
			{
				var candidates = t.GetMethods(flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
				found = candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && arg != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
					?? candidates.FirstOrDefault(m => m.GetParameters().Length == 0)
					?? candidates.FirstOrDefault(m => m.GetParameters().Length == 1 && arg == null);
			}
			methods[key] = found;
			return found;
		}

		internal static bool Call(object target, string name, object arg)
		{
			return Call(target, name, arg, out _);
		}

		// Calls a script's method as the engine does: an exception is logged and the frame goes on.
		internal static bool Call(object target, string name, object arg, out object result)
		{
			result = null;
			var method = FindMethod(target.GetType(), name, arg);
			if (method == null)
			{
				return false;
			}
			var parameters = method.GetParameters();
			object[] args = parameters.Length == 0 ? null : new[] { arg ?? (parameters[0].ParameterType.IsValueType ? Activator.CreateInstance(parameters[0].ParameterType) : null) };
			try
			{
				result = method.Invoke(method.IsStatic ? null : target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.owner == (object)owner && which(co))
				{
					Finish(co);
				}
			}
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
		}

		// Runs a coroutine to its next yield and notes what it waits for.
		static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (co.done)
			{
				return;
			}
			if (!more)
			{
				Finish(co);
				foreach (var parent in coroutines.Where(p => p.waitFor == co).ToArray())
				{
					parent.waitFor = null;
					Advance(parent);
				}
				return;
			}
			var current = co.routine.Current;
			co.yieldFrame = Time.frameCount;
			co.eof = false;
			co.waitFor = null;
			co.waitUntil = 0f;
			if (current is IEnumerator nested)
			{
				current = StartCoroutine(co.owner, nested, null);
			}
			if (current is Coroutine child)
			{
				if (!child.done)
				{
					co.waitFor = child;
				}
			}
			else if (current is WaitForSeconds wait)
			{
				co.waitUntil = Time.time + wait.seconds;
			}
			else if (current is WaitForEndOfFrame)
			{
				co.eof = true;
				co.yieldFrame = endOfFrame ? Time.frameCount + 1 : Time.frameCount;
			}
			else if (current is AsyncOperation op)
			{
				co.waitObject = op;
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.waitFor != null)
			{
				return false;
			}
			if (co.eof)
			{
				return endOfFrame && Time.frameCount >= co.yieldFrame;
			}
			if (endOfFrame || Time.frameCount <= co.yieldFrame || Time.time < co.waitUntil)
			{
				return false;
			}
			return co.waitObject == null || co.waitObject.isDone;
		}

		static void RunCoroutines()
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done)
				{
					continue;
				}
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					Finish(co);
					continue;
				}
				if (Ready(co))
				{
					co.waitObject = null;
					Advance(co);
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new InvokeCall { owner = owner, method = method, time = Time.time + time });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Any(i => i.owner == (object)owner && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (var call in invokes.ToArray())
			{
				if (call.owner.destroyed)
				{
					invokes.Remove(call);
				}
				else if (call.time <= Time.time && invokes.Contains(call))
				{
					invokes.Remove(call);
					Call(call.owner, call.method, null);
				}
			}
		}
	}
}
