/// <summary>
/// One resource list entry: path, md5 and size; Update overwrites all three.
/// </summary>
public class ResItem
{
	public string path;
	public string md5;
	public int size;

	public void Update(string path, string md5, int size)
	{
		this.path = path;
		this.md5 = md5;
		this.size = size;
	}
}
