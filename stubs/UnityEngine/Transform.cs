// Stands in for the Unity engine: Transform, a plain hierarchy turning about z only.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public sealed class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 localPos, localEuler;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position, e = eulerAngles;
				if (parentTransform != null) parentTransform.children.Remove(this);
				else Runtime.roots.Remove(gameObject);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				else if (!gameObject.prefab) Runtime.roots.Add(gameObject);
				position = p;
				eulerAngles = e;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 eulerAngles
		{
			get { return parentTransform == null ? localEuler : Quaternion.Euler(parentTransform.eulerAngles + localEuler).eulerAngles; }
			set { localEuler = Quaternion.Euler(parentTransform == null ? value : value - parentTransform.eulerAngles).eulerAngles; }
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(eulerAngles); }
			set { eulerAngles = value.eulerAngles; }
		}

		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part && !c.destroyed);
				if (t == null) return null;
			}
			return t;
		}

		public void Translate(Vector3 translation) { position += TransformDirection(translation); }

		/// <summary>
		/// Unlike Unity, which turns the transform about the axis in the space that relativeTo
		/// names, this stub ignores relativeTo and adds axis times angle to the world Euler angles,
		/// so it agrees with Unity only for turns about z.
		/// </summary>
		public void Rotate(Vector3 axis, float angle, Space relativeTo) { eulerAngles += axis * angle; }

		public Vector3 TransformDirection(Vector3 direction) { return Quaternion.Euler(eulerAngles) * direction; }

		internal Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Euler(-eulerAngles) * (point - position), s = lossyScale;
			return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
		}
	}
}
