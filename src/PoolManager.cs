using System.Collections.Generic;

/// <summary>
/// Hands out released items again before making new ones.
/// </summary>
public class PoolManager<T> where T : new()
{
	private static Stack<T> m_Pool = new Stack<T>();

	public static T Get()
	{
		return m_Pool.Count > 0 ? m_Pool.Pop() : new T();
	}

	public static void Release(T item)
	{
		m_Pool.Push(item);
	}
}
