/// <summary>
/// 本地资源包的读取方式
/// </summary>
public enum LoadAssetBundleType
{
	LoadFromFile,
	WWW
}
