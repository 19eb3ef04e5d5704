/*
 * File helpers that report IO failures as a false result instead of throwing; CreateBinFile makes
 * the target's folder before writing the bytes.
 */
using System;
using System.IO;

public static class AppTools
{
	/// <summary>
	/// Makes the file's folder and writes the file; true on success.
	/// </summary>
	public static bool CreateBinFile(string path, byte[] bytes)
	{
		try
		{
			// Directory.CreateDirectory does nothing when the folder exists, so writing into an
			// existing folder still succeeds.
			MakeSureDirExists(GetFileDir(path));
			File.WriteAllBytes(path, bytes);
			return true;
		}
		catch (Exception e)
		{
			BaseLogger.Error("写入文件失败 {0}: {1}", path, e.Message);
			return false;
		}
	}

	public static void MakeSureDirExists(string dir)
	{
		Directory.CreateDirectory(dir);
	}

	public static string GetFileDir(string path)
	{
		return Path.GetDirectoryName(path);
	}

	public static bool IsExistFile(string path)
	{
		return File.Exists(path);
	}

	public static bool DeleteFile(string path)
	{
		try
		{
			File.Delete(path);
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
