using UnityEngine;

/// <summary>Receives the platform SDK's callbacks; the SDK itself, a sign-in service, is not rebuilt.</summary>
public class SDKCallBack : MonoBehaviour
{
	public static SDKCallBack instance;
	public bool allowHandleSDKInitFailure;

	void Awake()
	{
		instance = this;
	}
}
