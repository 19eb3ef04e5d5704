/// <summary>The update UI shown while UIRoot is not up, with a loading view of its own.</summary>
public class GameUpdateUI : SingletonMonoBehaviour<GameUpdateUI>
{
	public UIGameLoading loading;

	protected override void Awake()
	{
		base.Awake();
		loading = UIGameLoading.Create(transform);
	}
}
