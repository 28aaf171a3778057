// Stand-in for UnityEngine.Transform and Space (Unity's engine, not served by any registry): the
// hierarchy and real local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentField;
		readonly List<Transform> children = new List<Transform>();
		Vector3 localPositionField = Vector3.zero;
		Quaternion localRotationField = Quaternion.identity;
		Vector3 localScaleField = Vector3.one;

		public Vector3 localPosition
		{
			get { return localPositionField; }
			set { localPositionField = value; }
		}

		public Quaternion localRotation
		{
			get { return localRotationField; }
			set { localRotationField = value; }
		}

		public Vector3 localScale
		{
			get { return localScaleField; }
			set { localScaleField = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotationField.eulerAngles; }
			set { localRotationField = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parentField == null ? localPositionField : parentField.TransformPoint(localPositionField); }
			set { localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
			set { localRotationField = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			var p = localPositionField + localRotationField * Vector3.Scale(localScaleField, point);
			return parentField == null ? p : parentField.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var p = parentField == null ? point : parentField.InverseTransformPoint(point);
			return Divide(Quaternion.Inverse(localRotationField) * (p - localPositionField), localScaleField);
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 TransformVector(Vector3 vector)
		{
			var v = localRotationField * Vector3.Scale(localScaleField, vector);
			return parentField == null ? v : parentField.TransformVector(v);
		}

		static Vector3 Divide(Vector3 v, Vector3 scale)
		{
			return new Vector3(scale.x == 0f ? 0f : v.x / scale.x, scale.y == 0f ? 0f : v.y / scale.y, scale.z == 0f ? 0f : v.z / scale.z);
		}

		public void Rotate(Vector3 eulers)
		{
			Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
			{
				localRotationField = localRotationField * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z), Space.Self);
		}

		public void LookAt(Transform target)
		{
			LookAt(target.position);
		}

		public void LookAt(Vector3 worldPosition)
		{
			var dir = worldPosition - position;
			if (dir != Vector3.zero)
			{
				rotation = Quaternion.LookRotation(dir, Vector3.up);
			}
		}

		public Transform parent
		{
			get { return parentField; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return parentField == null ? this : parentField.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			var pos = position;
			var rot = rotation;
			var scale = lossyScale;
			bool was = gameObject.activeInHierarchy;
			SetParentRaw(p);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				localScale = parentField == null ? scale : Divide(scale, parentField.lossyScale);
			}
			if (was != gameObject.activeInHierarchy)
			{
				Engine.Activate(gameObject, !was);
			}
		}

		internal void SetParentRaw(Transform p)
		{
			if (parentField != null)
			{
				parentField.children.Remove(this);
			}
			parentField = p;
			if (p != null)
			{
				p.children.Add(this);
			}
		}

		internal IEnumerable<Transform> Children()
		{
			return children;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		/// <summary>
		/// A transform without a parent is left where it is in this stub, unlike Unity, which moves
		/// it among the scene's root objects; under a parent, an index past either end is clamped
		/// to the first or last place.
		/// </summary>
		public void SetSiblingIndex(int index)
		{
			if (parentField == null)
			{
				return;
			}
			var list = parentField.children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public bool IsChildOf(Transform p)
		{
			for (var t = this; t != null; t = t.parentField)
			{
				if (t == p)
				{
					return true;
				}
			}
			return false;
		}

		// Finds a child by name, or a descendant by a path of names.
		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		[Obsolete("FindChild has been deprecated. Use Find instead")]
		public Transform FindChild(string path)
		{
			return Find(path);
		}
	}
}
