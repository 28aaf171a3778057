// Stand-in for UnityEngine.Object (Unity's engine, not served by any registry): names, destruction at
// the end of the frame, Unity's null test on destroyed objects, Instantiate and the Find functions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Gives each object an id from a shared counter, and treats a destroyed object as equal to
	/// null in ==, the bool conversion and Equals alike. Destroy schedules the object through
	/// Engine at Time.time plus the delay, while DestroyImmediate frees it at once. Instantiate
	/// goes through Cloner. Cloner first builds a copy of each GameObject, Transform and component
	/// in the hierarchy, keeping a map from original to copy. It then copies the fields that
	/// IsSerialized accepts, swapping any reference found in the map for its copy, and only then
	/// activates the new root. The Find functions scan the scene objects and the assets into an
	/// array of the type asked for.
	/// </summary>
	public class Object
	{
		static int nextId;
		readonly int instanceId = ++nextId;
		internal bool destroyed;
		internal bool isAsset;

		string nameField;

		public virtual string name
		{
			get { return nameField; }
			set { nameField = value; }
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return IsNull(this);
			}
			return other is Object o && this == o;
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
			{
				return;
			}
			Engine.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}
			obj.DestroyNow();
		}

		// Frees the object now: GameObjects and components send OnDisable and OnDestroy first.
		internal virtual void DestroyNow()
		{
			destroyed = true;
			Engine.assets.Remove(this);
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which keeps the object alive when a new scene
		/// loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, null);
		}

		// The copy that Instantiate makes of an object that is not a GameObject or a component.
		internal virtual Object CloneAsset()
		{
			var copy = (Object)MemberwiseClone();
			Cloner.SetId(copy);
			copy.isAsset = false;
			return copy;
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Find(type, false);
		}

		public static Object[] FindObjectsOfTypeIncludingAssets(Type type)
		{
			return Find(type, true);
		}

		// The result is an array of the asked type, so callers may cast it to T[].
		static Object[] Find(Type type, bool includeAssets)
		{
			var found = new List<Object>();
			foreach (var go in Engine.sceneObjects.ToArray())
			{
				if (go.destroyed || !(includeAssets || go.activeInHierarchy))
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				found.AddRange(go.components.Where(type.IsInstanceOfType));
			}
			foreach (var asset in Engine.assets.ToArray())
			{
				if (asset is GameObject prefab)
				{
					if (includeAssets)
					{
						foreach (var t in prefab.GetComponentsInChildren<Transform>(true))
						{
							found.AddRange(t.gameObject.components.Where(type.IsInstanceOfType));
						}
					}
				}
				else if (type.IsInstanceOfType(asset) && (includeAssets || asset is ScriptableObject))
				{
					found.Add(asset);
				}
			}
			var result = (Object[])Array.CreateInstance(type, found.Count);
			found.ToArray().CopyTo(result, 0);
			return result;
		}

		// Copies GameObject hierarchies as Unity's Instantiate does: the fields that Unity
		// serializes are copied, and references into the copied hierarchy point at the copy.
		static class Cloner
		{
			static readonly FieldInfo idField = typeof(Object).GetField("instanceId", BindingFlags.Instance | BindingFlags.NonPublic);

			internal static void SetId(Object o)
			{
				idField.SetValue(o, ++nextId);
			}

			internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
			{
				if (IsNull(original))
				{
					throw new ArgumentException("The Object you want to instantiate is null.");
				}
				GameObject source = original as GameObject ?? (original as Component)?.gameObject;
				if (source == null)
				{
					var copy = original.CloneAsset();
					copy.name = original.name + "(Clone)";
					return copy;
				}
				var map = new Dictionary<Object, Object>();
				var root = CopyHierarchy(source, null, map);
				root.name = source.name + "(Clone)";
				root.transform.position = position ?? source.transform.position;
				root.transform.rotation = rotation ?? source.transform.rotation;
				root.transform.localScale = source.transform.localScale;
				foreach (var pair in map)
				{
					if (pair.Key is Component c && !(c is Transform))
					{
						CopyFields(c, (Component)pair.Value, map);
					}
				}
				Engine.Activate(root, true);
				return map[original];
			}

			static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
			{
				var go = new GameObject(source.name, source.activeSelf);
				go.tag = source.tag;
				go.layer = source.layer;
				map[source] = go;
				map[source.transform] = go.transform;
				if (parent != null)
				{
					go.transform.SetParentRaw(parent);
					go.transform.localPosition = source.transform.localPosition;
					go.transform.localRotation = source.transform.localRotation;
					go.transform.localScale = source.transform.localScale;
				}
				foreach (var c in source.components)
				{
					if (c is Transform)
					{
						continue;
					}
					var copy = go.AddComponentRaw(c.GetType());
					if (c is Behaviour b)
					{
						((Behaviour)copy).enabledField = b.enabledField;
					}
					map[c] = copy;
				}
				foreach (Transform child in source.transform)
				{
					CopyHierarchy(child.gameObject, go.transform, map);
				}
				return go;
			}

			static void CopyFields(object from, object to, Dictionary<Object, Object> map)
			{
				for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				{
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (IsSerialized(f) && (CanSerialize(f.FieldType) || f.DeclaringType.Assembly == typeof(Object).Assembly))
						{
							f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
						}
					}
				}
			}

			// Unity's rule for the game's scripts: public or [SerializeField], not [NonSerialized];
			// the stand-ins keep all their own fields.
			static bool IsSerialized(FieldInfo f)
			{
				if (f.IsNotSerialized || f.IsInitOnly || f.FieldType.IsSubclassOf(typeof(Delegate)))
				{
					return false;
				}
				if (f.DeclaringType.Assembly == typeof(Object).Assembly)
				{
					return true;
				}
				return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
			}

			// A struct of the game's own is serialized only when marked [Serializable], as in Unity.
			static bool CanSerialize(Type type)
			{
				if (type.IsArray)
				{
					return CanSerialize(type.GetElementType());
				}
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				{
					return CanSerialize(type.GetGenericArguments()[0]);
				}
				return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
					|| (type.IsValueType && !type.IsGenericType && type.Assembly == typeof(Object).Assembly) || type.IsDefined(typeof(SerializableAttribute), false);
			}

			static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
			{
				if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				{
					return value;
				}
				if (value is Object o)
				{
					return map.TryGetValue(o, out var mapped) ? mapped : o;
				}
				if (depth > 7)
				{
					return value;
				}
				if (value is Array array)
				{
					var copy = (Array)array.Clone();
					for (int i = 0; i < copy.Length; i++)
					{
						copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
					}
					return copy;
				}
				var type = value.GetType();
				if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				{
					var list = (IList)Activator.CreateInstance(type);
					foreach (var item in (IList)value)
					{
						list.Add(CopyValue(item, map, depth + 1));
					}
					return list;
				}
				if (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false))
				{
					var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
					for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
					{
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
						}
					}
					return copy;
				}
				return value;
			}
		}
	}
}
