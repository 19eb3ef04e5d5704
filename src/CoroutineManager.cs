/// <summary>
/// Runs coroutines for code that is no behaviour.
/// </summary>
public class CoroutineManager : SingletonMonoBehaviour<CoroutineManager>
{
}
