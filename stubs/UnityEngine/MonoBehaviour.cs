// Stand-in for the Unity engine: a script; the engine calls its messages (Awake, Start, Update, ...) by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_Awoken;
		[NonSerialized] internal bool m_Started;
		[NonSerialized] bool m_OnEnabled;

		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Awake on the first activation, then OnEnable when enabled.</summary>
		internal override void OnActivate()
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				EngineLoop.s_Behaviours.Add(this);
				Call("Awake");
			}
			if (enabled && !m_OnEnabled && !m_Destroyed && gameObject.activeInHierarchy)
			{
				m_OnEnabled = true;
				Call("OnEnable");
			}
		}

		/// <summary>OnDisable; a deactivated object's coroutines stop, a disabled script's go on.</summary>
		internal override void OnDeactivate()
		{
			if (m_OnEnabled)
			{
				m_OnEnabled = false;
				Call("OnDisable");
			}
			if (!gameObject.activeInHierarchy)
				StopAllCoroutines();
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed)
				return;
			base.DestroyNow();
			if (m_Awoken)
				Call("OnDestroy");
			StopAllCoroutines();
			CancelInvoke();
			EngineLoop.s_Behaviours.Remove(this);
		}

		/// <summary>
		/// Calls the named method (any access, none or one parameter) if the script has one; an exception is
		/// logged, as the engine does, and one returning IEnumerator runs as a coroutine.
		/// </summary>
		internal bool Call(string method, object arg = null)
		{
			MethodInfo m = FindMethod(GetType(), method);
			if (m == null)
				return false;
			try
			{
				IEnumerator routine = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { arg }) as IEnumerator;
				if (routine != null)
					StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			MethodInfo found;
			if (s_Methods.TryGetValue((type, name), out found))
				return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
			s_Methods[(type, name)] = found;
			return found;
		}

		/// <summary>Runs the routine up to its first yield at once; the engine resumes it after Update each frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			EngineLoop.s_Coroutines.Add(c);
			c.Step();
			return c;
		}

		internal void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineLoop.s_Coroutines.ToArray())
				if (ReferenceEquals(c.m_Owner, this))
					c.Stop();
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.s_Invokes.Add((this, methodName, Time.time + time));
		}

		internal void CancelInvoke()
		{
			EngineLoop.s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		}

		public void CancelInvoke(string methodName)
		{
			EngineLoop.s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
		}
	}
}
