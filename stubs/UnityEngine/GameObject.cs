// Stand-in for UnityEngine.GameObject and SendMessageOptions (Unity's engine, not served by any
// registry): active state in the hierarchy, tags and layers, components, messages and the Find
// functions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool activeField;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, true)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (var type in components)
			{
				AddComponent(type);
			}
		}

		internal GameObject(string name, bool active)
		{
			this.name = name;
			activeField = active;
			tag = "Untagged";
			AddComponentRaw(typeof(Transform));
			Engine.sceneObjects.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>
		/// Any string is kept as the tag here, where Unity reports an error for a tag that is not
		/// defined in its tag list.
		/// </summary>
		public string tag { get; set; }

		/// <summary>
		/// No range is checked here, where Unity refuses a layer outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf
		{
			get { return activeField; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!activeField || destroyed || isAsset)
				{
					return false;
				}
				var parent = transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		[Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (activeField == value || destroyed)
			{
				return;
			}
			bool was = activeInHierarchy;
			activeField = value;
			if (was != activeInHierarchy)
			{
				Engine.Activate(this, !was);
			}
		}

		[Obsolete("gameObject.SetActiveRecursively() is obsolete. Use GameObject.SetActive(), which is now inherited by children.")]
		public void SetActiveRecursively(bool state)
		{
			foreach (Transform child in transform)
			{
				child.gameObject.SetActiveRecursively(state);
			}
			SetActive(state);
		}

		/// <summary>
		/// A tag that is not defined simply compares unequal in this stub, where Unity reports an
		/// error.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		internal Component AddComponentRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectField = this;
			components.Add(c);
			if (c is MonoBehaviour mb)
			{
				Engine.behaviours.Add(mb);
			}
			return c;
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (var needed in new[] { require.m_Type0, require.m_Type1 })
				{
					if (needed != null && GetComponent(needed) == null)
					{
						AddComponent(needed);
					}
				}
			}
			var c = AddComponentRaw(type);
			if (activeInHierarchy)
			{
				Engine.Awaken(c);
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		}

		public T[] GetComponents<T>()
		{
			return components.Where(c => !c.destroyed).OfType<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
			{
				return;
			}
			found.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
			foreach (Transform child in go.transform)
			{
				Collect(child.gameObject, includeInactive, found);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				if (t.gameObject.activeInHierarchy)
				{
					var c = t.gameObject.GetComponent<T>();
					if (c != null)
					{
						return c;
					}
				}
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			for (var t = transform; t != null; t = t.parent)
			{
				if (includeInactive || t.gameObject.activeInHierarchy)
				{
					found.AddRange(t.gameObject.GetComponents<T>());
				}
			}
			return found.ToArray();
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		// Reaches methods of any access on every script of the object, the disabled ones too, as
		// Unity does; an inactive object gets nothing.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (var c in components.ToArray())
				{
					if (c is MonoBehaviour mb && !mb.destroyed)
					{
						received |= Engine.Call(mb, methodName, value);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// Options are ignored in this stub: nothing is logged when no script receives the message,
		/// where Unity logs an error under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (var mb in GetComponentsInChildren<MonoBehaviour>())
			{
				Engine.Call(mb, methodName, parameter);
			}
		}

		internal override void DestroyNow()
		{
			if (destroyed)
			{
				return;
			}
			if (activeInHierarchy)
			{
				Engine.Activate(this, false);
			}
			foreach (Transform child in transform.Children().ToArray())
			{
				child.gameObject.DestroyNow();
			}
			// Every script hears OnDestroy while the object's other components still exist.
			foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
			{
				Engine.Retire(mb);
			}
			foreach (var c in components.ToArray())
			{
				if (!(c is Transform))
				{
					c.DestroyComponent();
				}
			}
			transform.SetParentRaw(null);
			transform.destroyed = true;
			Engine.sceneObjects.Remove(this);
			base.DestroyNow();
		}

		// Finds an active object by name, or by a path of names ("/Music" names a root object).
		public static GameObject Find(string name)
		{
			var parts = name.TrimStart('/').Split('/');
			foreach (var go in Engine.sceneObjects.ToArray())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
				{
					continue;
				}
				var t = go.transform;
				int i = parts.Length - 1;
				while (i > 0 && t.parent != null && t.parent.name == parts[i - 1])
				{
					t = t.parent;
					i--;
				}
				if (i == 0 && (!name.StartsWith("/") || t.parent == null))
				{
					return go;
				}
			}
			return null;
		}
	}
}
