// Stand-in artwork for the services server: a minimal solid-colour PNG (RGB, zlib data, CRC32).
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Services
{
	static class Png
	{
		/// <summary>A w x h image in a colour taken from seed.</summary>
		public static byte[] Solid(int w, int h, string seed)
		{
			int hash = 17;
			foreach (char c in seed)
				hash = hash * 31 + c;
			int stride = 1 + 3 * w;
			var raw = new byte[h * stride];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					int i = y * stride + 1 + 3 * x;
					raw[i] = (byte)(hash | 0x40);
					raw[i + 1] = (byte)(hash >> 8 | 0x40);
					raw[i + 2] = (byte)(hash >> 16 | 0x40);
				}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal))
				zs.Write(raw, 0, raw.Length);
			var ihdr = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(ihdr, w);
			BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), h);
			ihdr[8] = 8; // bit depth
			ihdr[9] = 2; // RGB
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var body = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, body, 0);
			data.CopyTo(body, 4);
			var n = new byte[4];
			BinaryPrimitives.WriteInt32BigEndian(n, data.Length);
			s.Write(n);
			s.Write(body);
			BinaryPrimitives.WriteUInt32BigEndian(n, Crc32(body));
			s.Write(n);
		}

		static uint Crc32(byte[] d)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in d)
			{
				c ^= b;
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return ~c;
		}
	}
}
