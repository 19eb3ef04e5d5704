// Stand-in for the Unity engine: a scene object holding components and a place in the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_IsAsset;
		bool m_Active = true;

		public GameObject(string name) : this(name, false, true) { }

		internal GameObject(string name, bool asset, bool active)
		{
			m_Name = name;
			m_IsAsset = asset;
			m_Active = active;
			SetTransform(typeof(Transform));
			if (!asset)
				EngineLoop.s_Objects.Add(this);
		}

		/// <summary>An asset (a prefab from a bundle): outside the scene, its scripts stay asleep until it is instantiated.</summary>
		internal static GameObject CreateAsset(string name)
		{
			return new GameObject(name, true, true);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }

		public bool activeSelf { get { return m_Active; } }

		internal bool activeInHierarchy
		{
			get
			{
				Transform p = transform.m_Parent;
				return m_Active && (p is null ? !m_IsAsset && !m_Destroyed : p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (m_Active == value)
				return;
			bool was = activeInHierarchy;
			m_Active = value;
			if (activeInHierarchy != was)
				ActiveChanged(value);
		}

		/// <summary>The object has just become active (or inactive) in the hierarchy: its scripts and its active children's wake (or sleep).</summary>
		internal void ActiveChanged(bool active)
		{
			foreach (Component c in m_Components.ToArray())
			{
				if (active)
					c.OnActivate();
				else
					c.OnDeactivate();
			}
			foreach (Transform child in transform.m_Children.ToArray())
				if (child.gameObject.m_Active)
					child.gameObject.ActiveChanged(active);
		}

		/// <summary>Puts a fresh Transform (or RectTransform) first, taking over the old one's place and children.</summary>
		internal Transform SetTransform(Type type)
		{
			Transform t = (Transform)Activator.CreateInstance(type, true);
			t.m_GameObject = this;
			if (m_Components.Count == 0)
			{
				m_Components.Add(t);
				return t;
			}
			Transform old = transform;
			t.m_LocalPosition = old.m_LocalPosition;
			t.m_LocalRotation = old.m_LocalRotation;
			t.m_LocalScale = old.m_LocalScale;
			t.m_Parent = old.m_Parent;
			if (t.m_Parent is not null)
				t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
			t.m_Children = old.m_Children;
			foreach (Transform child in t.m_Children)
				child.m_Parent = t;
			old.m_Destroyed = true;
			m_Components[0] = t;
			return t;
		}

		internal Component Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>On an active object the new script's Awake and OnEnable run at once.</summary>
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(RectTransform) || typeof(UI.Graphic).IsAssignableFrom(componentType))
			{
				if (!(transform is RectTransform))
					SetTransform(typeof(RectTransform));
				if (componentType == typeof(RectTransform))
					return transform;
			}
			Component c = Attach((Component)Activator.CreateInstance(componentType, true));
			if (activeInHierarchy)
				c.OnActivate();
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		/// <summary>Depth first over this object and its children; only objects active in the hierarchy count.</summary>
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				foreach (Component c in m_Components)
					if (c is T)
						list.Add((T)(object)c);
				foreach (Transform child in transform.m_Children)
					list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			}
			return list.ToArray();
		}

		public void SendMessage(string methodName)
		{
			if (!Send(methodName, null))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		bool Send(string methodName, object value)
		{
			bool found = false;
			foreach (Component c in m_Components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.Call(methodName, value))
					found = true;
			}
			return found;
		}

		internal bool Broadcast(string methodName, object parameter)
		{
			bool found = Send(methodName, parameter);
			foreach (Transform child in transform.m_Children.ToArray())
				if (child.gameObject.activeInHierarchy && child.gameObject.Broadcast(methodName, parameter))
					found = true;
			return found;
		}

		/// <summary>The first active object in the scene with that name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.s_Objects)
				if (go.m_Name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed)
				return;
			foreach (Transform child in transform.m_Children.ToArray())
				child.gameObject.DestroyNow();
			foreach (Component c in m_Components.ToArray())
				c.DestroyNow();
			if (transform.m_Parent is not null)
				transform.m_Parent.m_Children.Remove(transform);
			transform.m_Parent = null;
			m_Destroyed = true;
			EngineLoop.s_Objects.Remove(this);
		}
	}
}
