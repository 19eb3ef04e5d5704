// Stand-in for the Unity engine: a text or binary asset, an asset bundle entry's bytes.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes;
		}

		public byte[] bytes { get { return m_Bytes; } }

		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
	}
}
