// Stand-in for the Unity engine: the base of everything attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }

		public Transform transform { get { return m_GameObject.transform; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }

		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }

		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void BroadcastMessage(string methodName, object parameter = null) { m_GameObject.BroadcastMessage(methodName, parameter); }

		internal virtual void OnActivate() { }

		internal virtual void OnDeactivate() { }

		internal override void DestroyNow()
		{
			if (m_Destroyed)
				return;
			OnDeactivate();
			if (!(this is Transform))
				m_GameObject.m_Components.Remove(this);
			m_Destroyed = true;
		}
	}
}
