// Stand-in for the Unity engine: an asset bundle's asynchronous load, done in the next frame.
namespace UnityEngine
{
	public class AssetBundleCreateRequest : AsyncOperation
	{
		readonly AssetBundle m_AssetBundle;

		internal AssetBundleCreateRequest(AssetBundle bundle)
		{
			m_AssetBundle = bundle;
		}

		/// <summary>Null when the file is missing or not a bundle.</summary>
		public AssetBundle assetBundle { get { return m_AssetBundle; } }
	}
}
