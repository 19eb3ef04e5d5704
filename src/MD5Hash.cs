using System;
using System.Security.Cryptography;

namespace Engine
{
	public static class MD5Hash
	{
		/// <summary>
		/// The MD5 of bytes in lowercase hex.
		/// </summary>
		public static string Get(byte[] bytes)
		{
			return Convert.ToHexStringLower(MD5.HashData(bytes));
		}
	}
}
