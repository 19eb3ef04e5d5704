// Stand-in for the Unity engine: an asynchronous load of assets from a bundle, done in the next frame.
namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		readonly Object[] m_Assets;

		internal AssetBundleRequest(Object[] assets)
		{
			m_Assets = assets;
		}

		/// <summary>The first asset found, or null.</summary>
		public Object asset { get { return m_Assets.Length > 0 ? m_Assets[0] : null; } }
	}
}
