namespace DockingModule
{
	/// <summary>
	/// One answer of the platform plugin, queued by the callback until Update handles it.
	/// </summary>
	public class CMessage
	{
		public int nResponseID;
		public int nRequestID;
		public int nRetCode;
		public int nResponseType;
		/// <summary>The payload's bytes; one zero byte when it was empty.</summary>
		public byte[] strInfo;
		public uint nLength;
		public string strInfo2;
	}
}
