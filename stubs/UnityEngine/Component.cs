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

		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }

		/// <summary>Calls the method by name on every script of this object and its active children.</summary>
		public void BroadcastMessage(string methodName, object parameter = null)
		{
			if (!m_GameObject.Broadcast(methodName, parameter))
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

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
