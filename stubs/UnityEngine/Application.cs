// Stand-in for the Unity engine: the application's paths and state, plain values that the host or a test sets.
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// Settable here, unlike Unity, where the engine fills these paths and scripts can only
		/// read them.
		/// </summary>
		public static string dataPath { get; set; }

		public static string persistentDataPath { get; set; }

		public static string streamingAssetsPath { get; set; }

		public static string temporaryCachePath { get; set; }

		public static bool isEditor { get; set; }

		/// <summary>Sends OnApplicationQuit to every live script.</summary>
		public static void Quit()
		{
			EngineLoop.Quit();
		}

		/// <summary>There is no renderer: writes a black PNG of superSize times the screen's size.</summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			// Writes the file at once, while Unity captures at the end of the frame.
			int w = Screen.width * superSize, h = Screen.height * superSize;
			MemoryStream pixels = new MemoryStream();
			using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + w * 3];
				for (int y = 0; y < h; y++)
					z.Write(row, 0, row.Length);
			}
			using (BinaryWriter file = new BinaryWriter(File.Create(filename)))
			{
				file.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
				byte[] header = new byte[13];
				PutInt(header, 0, w);
				PutInt(header, 4, h);
				header[8] = 8;
				header[9] = 2;
				Chunk(file, "IHDR", header);
				Chunk(file, "IDAT", pixels.ToArray());
				Chunk(file, "IEND", new byte[0]);
			}
		}

		static void Chunk(BinaryWriter file, string type, byte[] data)
		{
			byte[] body = new byte[4 + data.Length], n = new byte[4];
			for (int i = 0; i < 4; i++)
				body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
					crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			PutInt(n, 0, data.Length);
			file.Write(n);
			file.Write(body);
			PutInt(n, 0, (int)~crc);
			file.Write(n);
		}

		static void PutInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}
	}
}
