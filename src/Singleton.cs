/// <summary>
/// Creates one T with new on the first Instance read, then returns it.
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static T m_Instance;

	public static T Instance
	{
		get
		{
			if (m_Instance == null)
				m_Instance = new T();
			return m_Instance;
		}
	}
}
