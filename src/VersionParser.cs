/*
 * ParseVersionList decodes the bytes as UTF-8, splits them into trimmed non-empty lines and maps
 * each line's first field to a parser holding its second as resVersion; a repeated platform keeps
 * its last line.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The version list as text: a line "platformName resVersion" per platform.
/// </summary>
public class VersionParser
{
	public int resVersion;

	public static Dictionary<string, VersionParser> ParseVersionList(byte[] bytes)
	{
		Dictionary<string, VersionParser> versions = new Dictionary<string, VersionParser>();
		foreach (string line in Encoding.UTF8.GetString(bytes).Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
		{
			string[] fields = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			versions[fields[0]] = new VersionParser { resVersion = int.Parse(fields[1]) };
		}
		return versions;
	}
}
