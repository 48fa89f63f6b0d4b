// Stand-in for the Unity engine: position in the hierarchy; world position = parent's world position + local
// position (parents' rotation and scale are not applied to positions).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();
		[SerializeField] Vector3 m_localPosition;
		[SerializeField] Quaternion m_localRotation = Quaternion.identity;
		[SerializeField] Vector3 m_localScale = Vector3.one;

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.position + m_localPosition; }
			set { m_localPosition = m_parent == null ? value : value - m_parent.position; }
		}
		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 lossyScale
		{
			get { Vector3 s = m_parent == null ? Vector3.one : m_parent.lossyScale; return new Vector3(s.x * m_localScale.x, s.y * m_localScale.y, s.z * m_localScale.z); }
		}
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 world = position;
				Quaternion worldRotation = rotation;
				SetParent(value);
				position = world;
				rotation = worldRotation;
			}
		}
		/// <summary>
		/// Unlike Unity's public SetParent, which keeps the world position by default, this keeps
		/// the local position, rotation and scale, so the world position moves with the new parent;
		/// the parent setter then restores the world values.
		/// </summary>
		internal void SetParent(Transform parent)
		{
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = parent;
			if (parent != null) parent.m_children.Add(this);
			Scene.RefreshTree(gameObject);
		}
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		/// <summary>A child by name, or a path "A/B" below this transform.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.m_children.Find(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
