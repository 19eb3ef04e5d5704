/// <summary>
/// Runs coroutines for code that is no behaviour.
/// </summary>
public class BaseCoroutineHelper : SingletonMonoBehaviour<BaseCoroutineHelper>
{
}
