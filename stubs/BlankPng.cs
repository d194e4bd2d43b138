// Part of the stand-ins, compiled into both the UnityEngine stand-in (Application.CaptureScreenshot)
// and the league server stand-in (the advert image): a blank (black) PNG of a given size.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// Builds an 8-bit RGB PNG in which every row is a zero filter byte followed by zeroed pixels; each
/// chunk carries a big-endian length and a CRC-32 over its type and data.
/// </summary>
static class BlankPng {
	public static byte[] Bytes(int width, int height) {
		MemoryStream pixels = new MemoryStream();
		using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true)) {
			byte[] row = new byte[1 + width * 3];
			for (int y = 0; y < height; y++) {
				z.Write(row, 0, row.Length);
			}
		}
		byte[] header = new byte[13];
		WriteBigEndian(header, 0, width);
		WriteBigEndian(header, 4, height);
		header[8] = 8; // bit depth
		header[9] = 2; // truecolour RGB
		MemoryStream png = new MemoryStream();
		png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
		WriteChunk(png, "IHDR", header);
		WriteChunk(png, "IDAT", pixels.ToArray());
		WriteChunk(png, "IEND", new byte[0]);
		return png.ToArray();
	}

	static void WriteChunk(Stream s, string type, byte[] data) {
		byte[] b = new byte[12 + data.Length];
		WriteBigEndian(b, 0, data.Length);
		Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
		Buffer.BlockCopy(data, 0, b, 8, data.Length);
		WriteBigEndian(b, 8 + data.Length, (int)Crc32(b, 4, 4 + data.Length));
		s.Write(b, 0, b.Length);
	}

	static void WriteBigEndian(byte[] b, int at, int v) {
		b[at] = (byte)(v >> 24);
		b[at + 1] = (byte)(v >> 16);
		b[at + 2] = (byte)(v >> 8);
		b[at + 3] = (byte)v;
	}

	static uint Crc32(byte[] b, int start, int count) {
		uint crc = 0xFFFFFFFF;
		for (int i = start; i < start + count; i++) {
			crc ^= b[i];
			for (int k = 0; k < 8; k++) {
				crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
		}
		return ~crc;
	}
}
