using UnityEngine;

/// 接收平台 SDK（登录服务）回调的 behaviour；SDK 本身不在此重建
public class SDKCallBack : MonoBehaviour
{
	public static SDKCallBack instance;
	public bool allowHandleSDKInitFailure;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		instance = null;
	}
}
