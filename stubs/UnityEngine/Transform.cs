// Stand-in for Unity's Transform: local position, rotation and scale under a parent, and the world values.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized]
		private Transform parentTransform;
		[NonSerialized]
		private readonly List<Transform> children = new List<Transform>();

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			go.SetTransform(this);
		}

		internal List<Transform> Children()
		{
			return new List<Transform>(children);
		}

		public IEnumerator GetEnumerator()
		{
			return Children().GetEnumerator();
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// World position and rotation are kept, but local scale is left as it is, so the
				// world scale changes under a scaled parent, unlike Unity, which keeps that too.
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				SetParentLocal(value);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		// Reparents keeping the local values, as a scene or a copy is put together.
		internal void SetParentLocal(Transform newParent)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
		}

		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set
			{
				value = Quaternion.Normalized(value);
				localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
			}
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		/// <summary>
		/// Scale is applied as lossyScale along this transform's own axes, so under a rotated,
		/// unevenly scaled parent the point differs from Unity, which composes the full parent
		/// matrices.
		/// </summary>
		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Vector3.Scale(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (point - position);
			Vector3 scale = lossyScale;
			return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction != Vector3.zero)
				rotation = Quaternion.LookRotation(direction, Vector3.up);
		}

		// Unity 3.5's obsolete form: the angle is in radians, around a local axis.
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}
}
