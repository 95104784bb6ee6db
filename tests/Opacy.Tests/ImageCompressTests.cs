/*
 * Checks SetCompressImage, which returns true and writes a reduced bitmap into the stream passed
 * by ref for the files it takes, and returns false for files it leaves to the caller. Each test
 * instance gets its own temporary folder, which Dispose deletes. The tests write two kinds of
 * input there: 24-bit BMPs whose colour varies with position, and grey TIFs built byte by byte in
 * either byte order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Xunit;

namespace Opacy.Tests
{
	public class ImageCompressTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "opacy-ic-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		// one reader for all the files of a test, as the main window has one for a page of cells
		readonly ImageCompress ic = new ImageCompress();

		public ImageCompressTests()
		{
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		/// <summary>
		/// Starts from an empty stream and returns whatever ms holds after the call, since the ref
		/// argument lets the method put another stream there; callers read the reduced image from
		/// it.
		/// </summary>
		MemoryStream Compress(string path, bool expected)
		{
			MemoryStream ms = new MemoryStream(0);
			Assert.Equal(expected, ic.SetCompressImage(path, ref ms));
			return ms;
		}

		// 500: the reduced row (125 pixels) needs padding; 257: the source rows do; 256: neither
		[Theory]
		[InlineData(500, 400)]
		[InlineData(257, 200)]
		[InlineData(256, 200)]
		public void ReducedBitmapKeepsEveryNthPixelOfEveryNthRow(int w, int h)
		{
			string path = Path.Combine(dir, "p.bmp");
			using (Bitmap b = new Bitmap(w, h, PixelFormat.Format24bppRgb))
			{
				for (int y = 0; y < h; y++)
					for (int x = 0; x < w; x++)
						b.SetPixel(x, y, Color.FromArgb(x * 7 % 256, y * 5 % 256, (x + y) % 256));
				b.Save(path, ImageFormat.Bmp);
			}
			using (Bitmap o = new Bitmap(path))
			using (Bitmap r = new Bitmap(Compress(path, true)))
			{
				// The step n comes from the two widths, so each case finds its own factor; for 500
				// wide and 125 reduced, n is 4 and the height must be 400 / 4 = 100.
				int n = o.Width / r.Width;
				Assert.Equal(o.Height / n, r.Height);
				for (int y = 0; y < r.Height; y++)
					for (int x = 0; x < r.Width; x++)
						Assert.Equal(o.GetPixel(x * n, o.Height - 1 - (r.Height - 1 - y) * n), r.GetPixel(x, y));
			}
		}

		// a grey TIF 4 pixels wide of one-row strips, row y grey 2y+1, with LONG strip tables, 72 dpi and the strips from 1024 on;
		// mm: big-endian
		string Tif(int strips, bool mm = false)
		{
			// put keeps the low n bytes of the int as BitConverter gives them on a little-endian
			// machine and reverses them for mm, so put(42, 2) writes 2A 00, or 00 2A big-endian.
			List<byte> f = new List<byte>(mm ? new byte[] { 0x4D, 0x4D } : new byte[] { 0x49, 0x49 });
			Action<int, int> put = (v, n) =>
			{
				byte[] a = BitConverter.GetBytes(v).Take(n).ToArray();
				if (mm)
					Array.Reverse(a);
				f.AddRange(a);
			};
			put(42, 2);
			put(8, 4);
			// tables is the offset just past the 8-byte header, the 2-byte entry count, twelve
			// 12-byte entries and the 4-byte next link, 158 in all; both strip tables and the two
			// 8-byte resolutions follow and must end before 1024, so more than 106 strips makes
			// the padding size negative and throws.
			int tables = 8 + 2 + 12 * 12 + 4, res = tables + strips * 8, data = 1024;
			// Each row holds a tag, a field type (3 SHORT, 4 LONG, 5 RATIONAL), a count, and
			// either the value or, for the tables and resolutions, the offset of the data; the
			// tags stand in ascending order, as TIFF requires.
			int[,] ifd = { { 256, 3, 1, 4 }, { 257, 3, 1, strips }, { 258, 3, 1, 8 }, { 259, 3, 1, 1 }, { 262, 3, 1, 1 },
				{ 273, 4, strips, tables }, { 277, 3, 1, 1 }, { 278, 3, 1, 1 }, { 279, 4, strips, tables + strips * 4 },
				{ 282, 5, 1, res }, { 283, 5, 1, res + 8 }, { 296, 3, 1, 2 } };
			put(12, 2);
			for (int i = 0; i < 12; i++)
			{
				put(ifd[i, 0], 2);
				put(ifd[i, 1], 2);
				put(ifd[i, 2], 4);
				// a SHORT stands first in its 4 bytes
				put(ifd[i, 3], ifd[i, 1] == 3 ? 2 : 4);
				if (ifd[i, 1] == 3)
					put(0, 2);
			}
			// A zero next-directory offset makes this the file's only directory.
			put(0, 4);
			// Strip i starts at 1024 + 4i and is 4 bytes long, one row of four pixels.
			for (int i = 0; i < strips; i++)
				put(data + i * 4, 4);
			for (int i = 0; i < strips; i++)
				put(4, 4);
			foreach (int v in new[] { 72, 1, 72, 1 })
				put(v, 4);
			f.AddRange(new byte[data - f.Count]);
			// Byte i belongs to strip i / 4 and holds 2 * (i / 4) + 1, so strip 3 is four bytes of
			// 7.
			for (int i = 0; i < strips * 4; i++)
				f.Add((byte)(i / 4 * 2 + 1));
			string path = Path.Combine(dir, mm ? "m.tif" : "p.tif");
			File.WriteAllBytes(path, f.ToArray());
			return path;
		}

		[Fact]
		public void TifOfManyStripsKeepsEveryThirdStripAndItsResolutionInEitherByteOrder()
		{
			// The third pass reads little-endian again after a big-endian file through the same
			// ImageCompress, so it would catch a byte order carried over from mm.
			foreach (bool mm in new[] { false, true, false })
				using (Bitmap r = new Bitmap(Compress(Tif(100, mm), true)))
				{
					Assert.Equal(4, r.Width);
					// Every third strip is kept: 100 strips give 33 rows, and row y is strip 3y
					// with grey 6y + 1; row 32, for example, is strip 96, grey 193.
					Assert.Equal(33, r.Height);
					Assert.Equal(72, r.HorizontalResolution);
					for (int y = 0; y < 33; y++)
						Assert.Equal(y * 3 * 2 + 1, r.GetPixel(1, y).R);
				}
		}

		[Fact]
		public void FewStripsOrAnotherKindOfFileIsLeftToTheCaller()
		{
			// Tif(19) rewrites p.tif with too few strips to reduce; like the PNG and the 4-bit BMP
			// below, it must come back false.
			Compress(Tif(19), false);
			string png = Path.Combine(dir, "p.png");
			using (Bitmap b = new Bitmap(4, 4))
				b.Save(png, ImageFormat.Png);
			Compress(png, false);
			// two pixels a byte
			string bmp4 = Path.Combine(dir, "p4.bmp");
			using (Bitmap b = new Bitmap(400, 300, PixelFormat.Format4bppIndexed))
				b.Save(bmp4, ImageFormat.Bmp);
			Compress(bmp4, false);
		}
	}
}
