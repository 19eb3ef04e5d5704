using UnityEngine;

public static class UIRoot
{
	public static GameObject uiRoot;
	public static Camera uiCamera;
	public static float scaleFactor = 1f;
	/// 替换默认加载界面的预设（GameMain 载入后填入）
	public static GameObject replaceLoadingAsset;

	/// 在 GameContext.root 下实例化根 UI，取其相机与缩放
	public static void InitRootUI(GameObject prefab)
	{
		uiRoot = Object.Instantiate(prefab);
		uiRoot.transform.SetParent(GameContext.root.transform, false);
		uiCamera = uiRoot.GetComponent<Camera>();
		scaleFactor = uiRoot.transform.localScale.x;
	}
}
