using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's settings, plain statics that a host or a test points at its CDN, and the local resource list.
/// </summary>
public static class ApplicationConfig
{
	public static bool isTestApp;
	public static bool hasNewAppVersion;
	public static string platformName = "Android";
	public static int resVersion;
	public static string cdnResRootUrl = "http://localhost/cdn";
	public static string cdnResPatchUrl = "http://localhost/cdn/Android";
	public static string VersionListPath = "versionlist.txt";

	private const string LocalResListName = "localreslist.txt";
	private static ResList m_LocalResList;
	private static string m_LocalResListDir;

	/// <summary>
	/// Where downloaded resources and the local resource list are kept.
	/// </summary>
	public static string cacheRootPath
	{
		get { return Application.persistentDataPath + "/cache"; }
	}

	/// <summary>
	/// The list of the files in the cache, read from it (again when the cache folder changes).
	/// </summary>
	public static ResList localResList
	{
		get
		{
			string dir = cacheRootPath;
			if (m_LocalResListDir != dir)
			{
				m_LocalResListDir = dir;
				m_LocalResList = new ResList();
				string path = dir + "/" + LocalResListName;
				if (File.Exists(path))
					m_LocalResList.ReadByText(File.ReadAllText(path));
			}
			return m_LocalResList;
		}
	}

	/// <summary>
	/// The server's resource list file, relative to cdnResPatchUrl: the extra resources' list when ext, else the base list.
	/// </summary>
	public static string GetServerResListUrl(bool ext)
	{
		return ext ? "extreslist.txt" : "reslist.txt";
	}

	public static void AddLocalItem(ResItem item)
	{
		localResList.AddItem(item);
		WriteLocalResList();
	}

	public static void WriteLocalResList()
	{
		AppTools.CreateBinFile(cacheRootPath + "/" + LocalResListName, Encoding.UTF8.GetBytes(localResList.ToText()));
	}

	public static void UpdateLocalResList(int resNum, int resVersion)
	{
		localResList.resNum = resNum;
		localResList.resVersion = resVersion;
		WriteLocalResList();
	}
}
