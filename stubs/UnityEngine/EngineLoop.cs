// Stand-in for the Unity engine: the host's frame loop and the scene's live state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string method, float time)> s_Invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<Object> s_Destroyed = new List<Object>();
		/// <summary>Work that finishes asynchronous operations at the start of the next frame.</summary>
		internal static readonly List<Action> s_NextFrame = new List<Action>();

		/// <summary>Raised by Reset so that other stand-in parts clear their own static state.</summary>
		internal static event Action Resetting;

		/// <summary>
		/// One frame: time steps, pending Start calls run, then FixedUpdate, Update, coroutines, due Invoke calls
		/// and LateUpdate; then destroyed objects go.
		/// </summary>
		public static void RunFrame()
		{
			Time.Step();
			Action[] due = s_NextFrame.ToArray();
			s_NextFrame.Clear();
			foreach (Action a in due)
				a();
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (!b.m_Started && b.isActiveAndEnabled)
				{
					b.m_Started = true;
					b.Call("Start");
				}
			}
			Send("FixedUpdate");
			Send("Update");
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (!c.m_Done && c.m_Frame < Time.frameCount && c.Ready)
					c.Step();
			foreach (var i in s_Invokes.ToArray())
				if (i.time <= Time.time && s_Invokes.Remove(i))
					i.owner.Call(i.method);
			Send("LateUpdate");
			while (s_Destroyed.Count > 0)
			{
				Object o = s_Destroyed[0];
				s_Destroyed.RemoveAt(0);
				o.DestroyNow();
			}
			Input.EndFrame();
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (b.m_Started && b.isActiveAndEnabled)
					b.Call(message);
		}

		/// <summary>A clean engine: every object destroyed; coroutines, invokes, time, input, screen and shader globals cleared.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (go.transform.m_Parent == null)
					go.DestroyNow();
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroyed.Clear();
			s_NextFrame.Clear();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Shader.s_Globals.Clear();
			if (Resetting != null)
				Resetting();
		}

		/// <summary>Sends OnApplicationQuit to every live script.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (b.gameObject.activeInHierarchy)
					b.Call("OnApplicationQuit");
		}

		public static void Pause(bool pause)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
				if (b.gameObject.activeInHierarchy)
					b.Call("OnApplicationPause", pause);
		}
	}
}
