using UnityEngine;

public static class UIRoot
{
	public static GameObject uiRoot;
	public static Camera uiCamera;
	public static float scaleFactor = 1f;
	/// <summary>The loading-view prefab that GameMain keeps when a loading bundle arrives; nothing reads it yet.</summary>
	public static GameObject replaceLoadingAsset;

	/// <summary>Instantiates the root UI under GameContext.root and takes its camera and its scale as the scale factor.</summary>
	public static void InitRootUI(GameObject prefab)
	{
		uiRoot = Object.Instantiate(prefab);
		uiRoot.transform.SetParent(GameContext.root.transform, false);
		uiCamera = uiRoot.GetComponent<Camera>();
		scaleFactor = uiRoot.transform.localScale.x;
	}
}
