// Stand-in for the Unity engine: the transform hierarchy and its math.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Position, rotation and scale relative to the parent. World values are composed up the parent chain.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPositionValue = Vector3.zero;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3 localScaleValue = Vector3.one;
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform()
		{
		}

		internal virtual Vector3 GetLocalPosition()
		{
			return localPositionValue;
		}

		internal virtual void SetLocalPosition(Vector3 value)
		{
			localPositionValue = value;
		}

		// Local state

		public Vector3 localPosition
		{
			get { return GetLocalPosition(); }
			set { SetLocalPosition(value); }
		}

		public Quaternion localRotation
		{
			get { return localRotationValue; }
			set { localRotationValue = value; }
		}

		public Vector3 localScale
		{
			get { return localScaleValue; }
			set { localScaleValue = value; }
		}

		// World state

		public Vector3 position
		{
			get { return ReferenceEquals(parentRef, null) ? localPosition : parentRef.TransformPoint(localPosition); }
			set { localPosition = ReferenceEquals(parentRef, null) ? value : parentRef.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentRef, null) ? localRotationValue : parentRef.rotation * localRotationValue; }
			set { localRotationValue = ReferenceEquals(parentRef, null) ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>World scale as the product of the local scales (exact unless a rotated parent is scaled non-uniformly).</summary>
		public Vector3 lossyScale
		{
			get { return ReferenceEquals(parentRef, null) ? localScaleValue : Vector3.Scale(parentRef.lossyScale, localScaleValue); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotationValue, localScaleValue);
				return ReferenceEquals(parentRef, null) ? local : parentRef.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Matrix4x4 inverse = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Reciprocal(localScaleValue))
					* Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(localRotationValue), Vector3.one)
					* Matrix4x4.TRS(-localPosition, Quaternion.identity, Vector3.one);
				return ReferenceEquals(parentRef, null) ? inverse : inverse * parentRef.worldToLocalMatrix;
			}
		}

		static Vector3 Reciprocal(Vector3 v)
		{
			return new Vector3(v.x == 0f ? 0f : 1f / v.x, v.y == 0f ? 0f : 1f / v.y, v.z == 0f ? 0f : 1f / v.z);
		}

		// Conversions

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotationValue * Vector3.Scale(localScaleValue, point);
			return ReferenceEquals(parentRef, null) ? p : parentRef.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = ReferenceEquals(parentRef, null) ? point : parentRef.InverseTransformPoint(point);
			return Vector3.Scale(Quaternion.Inverse(localRotationValue) * (p - localPosition), Reciprocal(localScaleValue));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		// Movement

		/// <summary>Rotates by Euler angles about the local axes.</summary>
		public void Rotate(Vector3 eulerAngles)
		{
			localRotationValue = localRotationValue * Quaternion.Euler(eulerAngles);
		}

		/// <summary>Rotates by an angle about a local axis.</summary>
		public void Rotate(Vector3 axis, float angle)
		{
			localRotationValue = localRotationValue * Quaternion.AngleAxis(angle, axis);
		}

		// Hierarchy

		public Transform parent
		{
			get { return parentRef; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		/// <summary>Reparents (keeping the world pose if asked) and updates activation of the subtree.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (Object.IsNull(parent))
			{
				parent = null;
			}
			if (ReferenceEquals(parent, parentRef))
			{
				return;
			}
			for (Transform t = parent; !ReferenceEquals(t, null); t = t.parentRef)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot make '" + name + "' a child of its own descendant.");
					return;
				}
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			Detach();
			parentRef = parent;
			if (ReferenceEquals(parent, null))
			{
				Lifecycle.roots.Add(this);
			}
			else
			{
				parent.children.Add(this);
			}
			if (worldPositionStays)
			{
				rotation = worldRotation;
				localScaleValue = ReferenceEquals(parent, null) ? worldScale : Vector3.Scale(worldScale, Reciprocal(parent.lossyScale));
				position = worldPosition;
			}
			if (!gameObjectRef.isDestroying)
			{
				Lifecycle.Refresh(gameObjectRef);
			}
		}

		void Detach()
		{
			if (ReferenceEquals(parentRef, null))
			{
				Lifecycle.roots.Remove(this);
			}
			else
			{
				parentRef.children.Remove(this);
			}
			parentRef = null;
		}

		List<Transform> Siblings
		{
			get { return ReferenceEquals(parentRef, null) ? Lifecycle.roots : parentRef.children; }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!ReferenceEquals(t.parentRef, null))
				{
					t = t.parentRef;
				}
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the List's ArgumentOutOfRangeException in this stub,
			// while Unity throws a UnityException for it.
			return children[index];
		}

		/// <summary>Finds a direct child by name, or a descendant by a path such as "a/b".</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public void SetSiblingIndex(int index)
		{
			List<Transform> siblings = Siblings;
			siblings.Remove(this);
			siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
		}

		/// <summary>Enumerates the direct children (a snapshot, so the loop may reparent or destroy them).</summary>
		public IEnumerator GetEnumerator()
		{
			// Unity's own enumerator reads children by live index, so reparenting during a loop
			// there can skip children; this snapshot does not.
			return children.ToArray().GetEnumerator();
		}
	}
}
