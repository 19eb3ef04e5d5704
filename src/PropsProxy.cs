using System;
using System.Collections.Generic;
using UnityEngine;

/// 按名字持有引用的组件，由场景（检视面板）填入
public class PropsProxy : MonoBehaviour
{
	[Serializable]
	public class Prop
	{
		public string name;
		public UnityEngine.Object value;
	}

	public List<Prop> props = new List<Prop>();

	/// 名为 name 的引用；存的是 GameObject 时取其上的 T
	public T Get<T>(string name) where T : Component
	{
		UnityEngine.Object value = props.Find(p => p.name == name).value;
		GameObject go = value as GameObject;
		return go != null ? go.GetComponent<T>() : (T)value;
	}
}
