using System;
using System.Net;

public static class GameUtility
{
	/// <summary>
	/// The address that the CDN's host resolves to, for error reports; empty when it can't be resolved.
	/// </summary>
	public static string GetCdnIpAddress()
	{
		try
		{
			return Dns.GetHostAddresses(new Uri(ApplicationConfig.cdnResRootUrl).Host)[0].ToString();
		}
		catch (Exception)
		{
			return string.Empty;
		}
	}
}
