using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace Opacy.Tests
{
	public class ImageCompressTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "opacy-ic-" + Guid.NewGuid().ToString("N").Substring(0, 8));

		public ImageCompressTests()
		{
			Directory.CreateDirectory(dir);
		}

		public void Dispose()
		{
			Directory.Delete(dir, true);
		}

		MemoryStream Compress(string path, bool expected)
		{
			MemoryStream ms = new MemoryStream(0);
			Assert.Equal(expected, new ImageCompress().SetCompressImage(path, ref ms));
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
				int n = o.Width / r.Width;
				Assert.Equal(o.Height / n, r.Height);
				for (int y = 0; y < r.Height; y++)
					for (int x = 0; x < r.Width; x++)
						Assert.Equal(o.GetPixel(x * n, o.Height - 1 - (r.Height - 1 - y) * n), r.GetPixel(x, y));
			}
		}

		// a grey TIF 4 pixels wide of one-row strips, row y grey 2y, with LONG strip tables
		string Tif(int strips)
		{
			string path = Path.Combine(dir, "p.tif");
			using (BinaryWriter bw = new BinaryWriter(File.Create(path)))
			{
				int tables = 8 + 2 + 9 * 12 + 4, data = tables + strips * 8;
				bw.Write(new byte[] { 0x49, 0x49, 42, 0 });
				bw.Write(8);
				bw.Write((short)9);
				int[,] ifd = { { 256, 3, 1, 4 }, { 257, 3, 1, strips }, { 258, 3, 1, 8 }, { 259, 3, 1, 1 }, { 262, 3, 1, 1 },
					{ 273, 4, strips, tables }, { 277, 3, 1, 1 }, { 278, 3, 1, 1 }, { 279, 4, strips, tables + strips * 4 } };
				for (int i = 0; i < 9; i++)
				{
					bw.Write((short)ifd[i, 0]);
					bw.Write((short)ifd[i, 1]);
					bw.Write(ifd[i, 2]);
					bw.Write(ifd[i, 3]);
				}
				bw.Write(0);
				for (int i = 0; i < strips; i++)
					bw.Write(data + i * 4);
				for (int i = 0; i < strips; i++)
					bw.Write(4);
				for (int i = 0; i < strips * 4; i++)
					bw.Write((byte)(i / 4 * 2));
			}
			return path;
		}

		[Fact]
		public void TifOfManyStripsKeepsEveryThirdStrip()
		{
			using (Bitmap r = new Bitmap(Compress(Tif(100), true)))
			{
				Assert.Equal(4, r.Width);
				Assert.Equal(33, r.Height);
				for (int y = 0; y < 33; y++)
					Assert.Equal(y * 3 * 2, r.GetPixel(1, y).R);
			}
		}

		[Fact]
		public void FewStripsOrAnotherKindOfFileIsLeftToTheCaller()
		{
			Compress(Tif(19), false);
			string png = Path.Combine(dir, "p.png");
			using (Bitmap b = new Bitmap(4, 4))
				b.Save(png, ImageFormat.Png);
			Compress(png, false);
		}
	}
}
