// Stand-in for UnityEngine.Component, Behaviour, MonoBehaviour and ScriptableObject (Unity's engine,
// not served by any registry): component access, enabling, coroutines, Invoke and messages.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField;

		public GameObject gameObject
		{
			get { return gameObjectField; }
		}

		public Transform transform
		{
			get { return gameObjectField.transform; }
		}

		public override string name
		{
			get { return gameObjectField.name; }
			set { gameObjectField.name = value; }
		}

		public string tag
		{
			get { return gameObjectField.tag; }
			set { gameObjectField.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return gameObjectField.CompareTag(tag);
		}

		public Component GetComponent(Type type)
		{
			return gameObjectField.GetComponent(type);
		}

		public T GetComponent<T>()
		{
			return gameObjectField.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return gameObjectField.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return gameObjectField.GetComponentInChildren<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return gameObjectField.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObjectField.GetComponentsInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return gameObjectField.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			return gameObjectField.GetComponentInParent<T>();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			return gameObjectField.GetComponentsInParent<T>(includeInactive);
		}

		public void SendMessage(string methodName)
		{
			gameObjectField.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			gameObjectField.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			gameObjectField.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			gameObjectField.SendMessage(methodName, value, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			gameObjectField.BroadcastMessage(methodName, parameter, options);
		}

		internal override void DestroyNow()
		{
			if (this is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			DestroyComponent();
		}

		internal void DestroyComponent()
		{
			if (destroyed)
			{
				return;
			}
			if (this is MonoBehaviour mb)
			{
				Engine.Retire(mb);
			}
			else if (this is Behaviour b)
			{
				b.SetEngineActive(false);
			}
			base.DestroyNow();
			gameObjectField.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value)
				{
					return;
				}
				enabledField = value;
				if (destroyed || !gameObject.activeInHierarchy)
				{
					return;
				}
				if (this is MonoBehaviour mb)
				{
					Engine.EnableChanged(mb);
				}
				else
				{
					SetEngineActive(value);
				}
			}
		}

		internal bool engineActive;

		// The engine's own components (not scripts) hear here when they become enabled and active,
		// or stop being so.
		internal void SetEngineActive(bool on)
		{
			if (engineActive != on)
			{
				engineActive = on;
				EngineActiveChanged();
			}
		}

		internal virtual void EngineActiveChanged()
		{
		}

		public bool isActiveAndEnabled
		{
			get { return enabledField && !destroyed && gameObject.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool onEnabled;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		// Finds the iterator method by name at any access, in base classes too.
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var method = Engine.FindMethod(GetType(), methodName, value);
			if (method == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			return Engine.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, c => c.methodName == methodName);
		}

		public void StopCoroutine(Coroutine routine)
		{
			Engine.StopCoroutines(this, c => c == routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.StopCoroutines(this, c => c.routine == routine);
		}

		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time);
		}

		public void CancelInvoke()
		{
			Engine.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvokes(this, methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.IsInvoking(this, methodName);
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Made with new, a ScriptableObject is kept among the assets without the warning that
		/// Unity logs, which asks for CreateInstance instead.
		/// </summary>
		public ScriptableObject()
		{
			Engine.assets.Add(this);
		}

		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = "";
			Engine.Call(so, "Awake", null);
			Engine.Call(so, "OnEnable", null);
			return so;
		}
	}
}
