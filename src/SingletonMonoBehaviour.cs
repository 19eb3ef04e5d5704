using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T m_Instance;

	/// <summary>
	/// The live instance, else a new GameObject carrying T.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (m_Instance == null)
				m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
			return m_Instance;
		}
	}

	protected virtual void Awake()
	{
		m_Instance = this as T;
	}
}
