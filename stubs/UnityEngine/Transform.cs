// Stand-in for the Unity engine: position, rotation and scale in a parent-child hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps local position, rotation and scale with a parent link and child list, and derives
	/// world position, rotation and directions by walking the parent chain; SetParent updates both
	/// sides of that link.
	/// </summary>
	public class Transform : Component
	{
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal List<Transform> m_Children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		/// <summary>Setting it turns the object the shortest way so that its up points there.</summary>
		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = FromTo(Vector3.up, value); }
		}

		static Quaternion FromTo(Vector3 from, Vector3 to)
		{
			from = from.normalized;
			to = to.normalized;
			Vector3 axis = Vector3.Cross(from, to);
			float d = Vector3.Dot(from, to);
			if (d < -0.99999f)
				return Quaternion.AngleAxis(180f, Math.Abs(from.x) < 0.9f ? Vector3.Cross(from, Vector3.right) : Vector3.Cross(from, Vector3.up));
			Quaternion q = new Quaternion(axis.x, axis.y, axis.z, 1 + d);
			float n = (float)Math.Sqrt(Quaternion.Dot(q, q));
			return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}

		/// <summary>Turns by the Euler angles about the object's own axes.</summary>
		public void Rotate(Vector3 eulers)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		}

		/// <summary>Turns the forward toward the point, with up toward the world's up.</summary>
		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
		}

		Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_LocalRotation * Vector3.Scale(m_LocalScale, position) + m_LocalPosition;
			return m_Parent is null ? p : m_Parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(m_LocalRotation) * ((m_Parent is null ? position : m_Parent.InverseTransformPoint(position)) - m_LocalPosition);
			return new Vector3(p.x / m_LocalScale.x, p.y / m_LocalScale.y, p.z / m_LocalScale.z);
		}

		public Transform parent { get { return m_Parent; } }

		/// <summary>Keeps the world position and rotation if asked; the object wakes or sleeps with its new parent.</summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool was = gameObject.activeInHierarchy;
			if (m_Parent is not null)
				m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent is not null)
				parent.m_Children.Add(this);
			// Only position and rotation are restored here and localScale stays as it was, unlike
			// Unity, which also changes the local scale to keep the world scale.
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			if (gameObject.activeInHierarchy != was)
				gameObject.ActiveChanged(!was);
		}
	}
}
