/// <summary>The update UI shown while UIRoot is not up, with a loading view of its own; it sits under GameContext.root and goes when GameMain broadcasts OnRootUILoaded.</summary>
public class GameUpdateUI : SingletonMonoBehaviour<GameUpdateUI>
{
	public UIGameLoading loading;

	protected override void Awake()
	{
		base.Awake();
		if (GameContext.root != null)
			transform.SetParent(GameContext.root.transform, false);
		loading = UIGameLoading.Create(transform);
	}

	void OnRootUILoaded()
	{
		Destroy(gameObject);
	}
}
