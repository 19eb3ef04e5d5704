using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A resource list as text: a first line "resNum resVersion", then a line "path md5 size" per file.
/// </summary>
public class ResList
{
	public int resNum;
	public int resVersion;

	private Dictionary<string, ResItem> m_Items = new Dictionary<string, ResItem>();

	public void ReadByText(string text)
	{
		string[] lines = text.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
		for (int i = 0; i < lines.Length; i++)
		{
			string[] fields = lines[i].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (i == 0)
			{
				resNum = int.Parse(fields[0]);
				resVersion = int.Parse(fields[1]);
			}
			else
			{
				ResItem item = new ResItem();
				item.Update(fields[0], fields[1], int.Parse(fields[2]));
				AddItem(item);
			}
		}
	}

	/// <summary>
	/// The items of other that this list lacks or holds with another md5.
	/// </summary>
	public List<ResItem> Compare(ResList other)
	{
		List<ResItem> changed = new List<ResItem>();
		foreach (ResItem item in other.m_Items.Values)
		{
			ResItem mine = GetItem(item.path);
			if (mine == null || mine.md5 != item.md5)
				changed.Add(item);
		}
		return changed;
	}

	public ResItem GetItem(string path)
	{
		ResItem item;
		m_Items.TryGetValue(path, out item);
		return item;
	}

	public void RemoveItem(string path)
	{
		m_Items.Remove(path);
	}

	/// <summary>
	/// The file's md5, which changes with its content (empty for a file not listed).
	/// </summary>
	public string GetVersion(string path)
	{
		ResItem item = GetItem(path);
		return item == null ? string.Empty : item.md5;
	}

	internal void AddItem(ResItem item)
	{
		m_Items[item.path] = item;
	}

	internal string ToText()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(resNum).Append(' ').Append(resVersion).Append('\n');
		foreach (ResItem item in m_Items.Values)
			sb.Append(item.path).Append(' ').Append(item.md5).Append(' ').Append(item.size).Append('\n');
		return sb.ToString();
	}
}
