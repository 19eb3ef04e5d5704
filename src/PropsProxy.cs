using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Named references, filled as a scene (the inspector) fills serialized fields.</summary>
public class PropsProxy : MonoBehaviour
{
	[Serializable]
	public class Prop
	{
		public string name;
		public UnityEngine.Object value;
	}

	public List<Prop> props = new List<Prop>();

	/// <summary>The reference of that name as T; on a stored GameObject, its T.</summary>
	public T Get<T>(string name) where T : Component
	{
		UnityEngine.Object value = props.Find(p => p.name == name).value;
		GameObject go = value as GameObject;
		return go != null ? go.GetComponent<T>() : (T)value;
	}
}
