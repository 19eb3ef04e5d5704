/// UIRoot 起来之前的更新界面，持有自己的加载界面
public class GameUpdateUI : SingletonMonoBehaviour<GameUpdateUI>
{
	public UIGameLoading loading;

	protected override void Awake()
	{
		base.Awake();
		loading = UIGameLoading.Create(transform);
	}
}
