// Stand-in for the Unity engine: the base of every engine object; a destroyed one equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal string m_Name;
		internal bool m_Destroyed;

		public string name
		{
			get { return this is Component c ? c.gameObject.name : m_Name; }
			set { if (this is Component c) c.gameObject.name = value; else m_Name = value; }
		}

		public HideFlags hideFlags { get; set; }

		internal virtual void DestroyNow() { m_Destroyed = true; }

		/// <summary>The object goes at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj)
				EngineLoop.s_Destroyed.Add(obj);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		/// <summary>
		/// A GameObject or component is cloned with its whole hierarchy into the scene; fields that point into
		/// that hierarchy point at the clones. Any other object is copied member by member.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			Component comp = original as Component;
			GameObject src = comp != null ? comp.gameObject : original as GameObject;
			if (src == null)
			{
				Object clone = (Object)original.MemberwiseClone();
				clone.m_Name = original.m_Name + "(Clone)";
				return clone;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			copy.name = src.name + "(Clone)";
			if (copy.activeInHierarchy)
				copy.ActiveChanged(true);
			return comp != null ? map[comp] : copy;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false, src.activeSelf);
			map[src] = go;
			foreach (Component c in src.m_Components)
			{
				Component n = c is Transform ? go.SetTransform(c.GetType()) : go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
				map[c] = n;
			}
			foreach (Transform child in src.transform.m_Children)
				CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		/// <summary>Copies what the engine serializes: the stand-in's own state and a script's public or [SerializeField] fields.</summary>
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (t.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						f.SetValue(dst, Remap(f.GetValue(src), map, false));
		}

		/// <summary>Lists and arrays are copied; their elements of [Serializable] classes too, one level deep.</summary>
		static object Remap(object value, Dictionary<Object, Object> map, bool inList)
		{
			Object o = value as Object;
			if (o != null)
				return map.TryGetValue(o, out Object c) ? c : o;
			IList list = value as IList;
			if (list != null && !inList)
			{
				IList copy = list is Array ? Array.CreateInstance(value.GetType().GetElementType(), list.Count) : (IList)Activator.CreateInstance(value.GetType());
				for (int i = 0; i < list.Count; i++)
				{
					if (copy is Array)
						copy[i] = Remap(list[i], map, true);
					else
						copy.Add(Remap(list[i], map, true));
				}
				return copy;
			}
			if (inList && value != null && !(value is string) && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false))
			{
				object item = s_Clone.Invoke(value, null);
				foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (typeof(Object).IsAssignableFrom(f.FieldType))
						f.SetValue(item, Remap(f.GetValue(item), map, true));
				return item;
			}
			return value;
		}

		static readonly MethodInfo s_Clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>By reference, so that collections keep destroyed objects apart.</summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}
}
