/*
 * Builds a reduced copy of a TIFF or BMP image in the caller's MemoryStream, and picks the handler
 * from the file name's extension. The TIFF path reads the first IFD and keeps every cnt-th strip,
 * which brings the strip count down to about 40 or fewer. It then writes a little-endian TIFF
 * whose entries, out-of-line values and strip tables point into the new stream. The BMP path keeps
 * every step-th pixel of every step-th row and copies the header and palette. The BigEndian field
 * is set by the TIFF reader and steers its later reads.
 */
using System;
using System.IO;


namespace Opacy
{


	/// <summary>
	/// イメージの長さなどを最大40種類に限り高速に読み込む
	/// </summary>
	public class ImageCompress
	{
		/// <summary>
		/// When true, multi-byte TIFF fields are read through MICon, most significant byte first.
		/// The output is written little-endian either way.
		/// </summary>
		private bool BigEndian = false;


		public ImageCompress()
		{
		}

		/// <summary>
		/// An extension counts if it appears anywhere after the first character of the path. Any
		/// other name returns false without opening the file.
		/// </summary>
		public bool SetCompressImage(string fn, ref MemoryStream ms)
		{

			//--- ドットは英語なので決めつける ---
			if (0 < fn.IndexOf(".tif") || 0 < fn.IndexOf(".TIF"))
			{
				return SetTifImage(fn, ref ms);
			}

			if (0 < fn.IndexOf(".bmp") || 0 < fn.IndexOf(".BMP"))
			{
				return SetBmpImage(fn, ref ms);
			}

			return false;


		}

		/// <summary>
		/// There are two readers on one file: br (s1) walks the header, IFD, values, offset table
		/// and strips, and br2 (s2) reads the StripByteCounts table. Returns false for an unknown
		/// byte order, a magic number other than 42, or fewer than 20 strips.
		/// </summary>
		private bool SetTifImage(string fn, ref MemoryStream ms)
		{
			Stream s1 = new FileStream(fn, FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(s1);
			Stream s2 = new FileStream(fn, FileMode.Open, FileAccess.Read);
			BinaryReader br2 = new BinaryReader(s2);

			byte btm = 0;
			byte bt2 = 0;
			int lp = 0;
			short ent = 0;
			int ttype = 0;
			int entsize = 0;
			int siz = 0;
			int width = 0;
			int height = 0;
			int stripad = 0;
			int stripsiz = 0;
			int rowsperstrip = 0;
			int stripc = 0;
			int stripsc = 0;
			int stripofs = 0;
			int offsetad = 0;
			int cnt = 0;
			int entcnt = 0;

			//--- 先頭から ---
			s1.Position = 0;
			btm = br.ReadByte();
			bt2 = br.ReadByte();

			//--- なんかのtifだと決め付ける。保険かけても意味が薄い ---
			switch (btm)
			{
				case 0x49:
					break;
				case 0x4D:
					break;
				default:
					switch (bt2)
					{
						case 0x49:
							break;
						case 0x4D:
							break;
						default:
							//--- ERROR ---
							s1.Close();
							s2.Close();
							return false;
					}
					break;
			}

			// Either of the first two bytes may be 'I' or 'M' to pass, but only the first byte
			// sets the byte order.
			BigEndian = btm == 0x4D;

			//--- ここから先は内部は規定されているのでLSB/MSB等に関係なく取りやすい方法で取る ---
			if (BigEndian == false)
			{
				ttype = br.ReadInt16();
			}
			else
			{
				ttype = (short)MICon(br,2);
			}

			//--- これも保険 ---
			if (ttype != 42)
			{
				s1.Close();
				s2.Close();
				return false;
			}

			//--- もう一度先頭から ---
			if (BigEndian == false)
			{
				lp = br.ReadInt32();
			}
			else
			{
				lp = MICon(br,4);
			}
			s1.Position = lp;

			//--- エントリー数を取り出して配列類を定義 ---
			if (BigEndian == false)
			{
				ent = br.ReadInt16();
			}
			else
			{
				ent = (short)MICon(br, 2);
			}
			// Each 12-byte entry is split into tag, type, count and a value-or-offset, kept in
			// parallel arrays by index.
			short[] tag = new short[ent];
			short[] tp = new short[ent];
			int[] lenge = new int[ent];
			int[] val = new int[ent];

			//--- エントリー分ループ(メインループにしない) ---
			for (int i1 = 0; i1 < ent; i1++)
			{

				//--- エントリー要素を取り出す ---
				if (BigEndian == false)
				{
					tag[i1] = br.ReadInt16();
					tp[i1] = br.ReadInt16();
					lenge[i1] = br.ReadInt32();
					val[i1] = br.ReadInt32();
				}
				else
				{
					tag[i1] = (short)MICon(br, 2);
					tp[i1] = (short)MICon(br, 2);
					lenge[i1] = MICon(br, 4);
					val[i1] = MICon(br, 4);
					// A big-endian SHORT with count 1 sits in the field's first two bytes, so it
					// lands in the upper half of the 4-byte read and the shift by 16 recovers it.
					if (tp[i1] == 3 && lenge[i1] == 1)
					{
						val[i1] = (val[i1] >> 16) & 0xFFFF;
					}
				}

				//--- 必要な要素(TIFフォーマットはこれしか/ATとTLで足りるはずだが) ---
				switch (tag[i1])
				{
					case 256:
						width = val[i1];
						break;
					case 257:
						height = val[i1];
						break;
					case 273:
						stripc = lenge[i1];
						stripsc = i1;
						stripofs = val[i1];
						break;
					case 278:
						rowsperstrip = val[i1];
						break;
					case 279:
						stripad = i1;
						stripsiz = val[i1];
						break;
				}

			}
			if (stripc < 20)
			{
				s1.Close();
				s2.Close();
				return false;
			}

			//--- 間引く(記憶ではこれでPVしている筈) ---
			for (int i1 = 1; i1 < 300; i1++)
			{
				if (stripc / i1 < 40)
				{
					cnt = i1;
					break;
				}
			}

			//--- 入替 ---
			height = stripc / cnt * rowsperstrip;

			//--- 出力用ストリーム ---
			ms.SetLength(width * height * 3 + 1000);
			BinaryWriter bw = new BinaryWriter(ms);
			ms.Position = 0;

			//--- ファイルチャンクはこれで固定(決め打ち) ---
			bw.Write((byte)0x49);
			bw.Write((byte)0x49);
			bw.Write((short)0x002a);
			bw.Write(8);
			bw.Write(ent);

			//--- ヘッダーのエントリー要素 ---
			for (int i1 = 0; i1 < ent; i1++)
			{
				bw.Write(tag[i1]);
				bw.Write(tp[i1]);

				//--- これで直る筈 ---
				if (tag[i1] == 273 || tag[i1] == 279)
				{
					bw.Write(stripc / cnt);
				}
				else
				{
					bw.Write(lenge[i1]);
				}

				//--- オフセットIFDのみ書き換え ---
				if (tag[i1] == 257)
				{
					bw.Write(height);
				}
				else
				{
					bw.Write(val[i1]);
				}
			}

			//--- 決め打ち ---
			bw.Write(0);

			//--- 各IFDパース ---
			for (int i1 = 0; i1 < ent; i1++)
			{
				switch (tag[i1])
				{
					// Out-of-line data is copied only for these tags. Other tags keep their source
					// value, and the strip tables are rebuilt below.
					case 256:
					case 257:
					case 258:
					case 259:
					case 262:
					case 277:
					case 278:
					case 282:
					case 283:
					case 296:
					case 320:
						//--- テーブル類はパスする(無くてもいい要素) ---
						//--- 分数は LONG 2 つ、4 バイトに収まらない値はオフセットの先にある ---
						entcnt = (tp[i1] == 5 || tp[i1] == 10) ? lenge[i1] * 2 : lenge[i1];
						// Rationals count as two LONGs. Data wider than 4 bytes is appended at the
						// stream end, and the entry's value field is repointed there.
						if (4 < Getbyte(tp[i1]) * entcnt)
						{
							ms.Position = 10 + (i1 * 12) + 8;
							bw.Write((int)ms.Length);
							ms.Position = ms.Length;

							s1.Position = val[i1];
							entsize = Getbyte(tp[i1]);
							if (entsize == 0)
							{
								string str;
								do
								{
									str = br.ReadString();
									if (str != null)
									{
										bw.Write(str);
									}
								}
								while (!(str == null));
							}
							else
							{
								for (int i2 = 0; i2 < entcnt; i2++)
								{
									if (BigEndian == false)
									{
										for (int i3 = 0; i3 < entsize; i3++)
										{
											bw.Write(br.ReadByte());
										}
									}
									else
									{
										// Each big-endian item is copied byte-reversed. For a
										// 2-byte item at p, it reads p+1, then p, and ends at p-1,
										// so += entsize + 1 moves to p+2, the next item.
										s1.Position += entsize - 1;
										for (int i3 = 0; i3 < entsize; i3++)
										{
											bw.Write(br.ReadByte());
											s1.Position -= 2;
										}
										s1.Position += entsize + 1;

									}
								}
							}
						}
						break;
					default:

						break;
				}
			}

			//--- ストリップ情報の作成 ---
			ms.Position = 10 + (stripad * 12) + 8;
			siz = (int)ms.Length;
			bw.Write(siz);
			ms.Position = ms.Length + stripc / cnt * 4;
			bw.Write(0);

			ms.Position = 10 + (stripsc * 12) + 8;
			offsetad = (int)(ms.Length);
			bw.Write(offsetad);
			ms.Position = ms.Length + stripc / cnt * 4;
			bw.Write(0);

			//--- ソースから一塊りずつ取り出し編集先にラインもどき作る ---
			for (int i1 = 0; i1 < stripc; i1++)
			{
				// Each kept strip goes into slot i1 / cnt of both tables, and its bytes are
				// appended at the stream end.
				if (i1 % cnt == 0)
				{
					//--- 二つのオブジェクトを同期して動かす ---
					s2.Position = stripsiz + (i1 * 4);
					s1.Position = stripofs + (i1 * 4);

					//--- ここから読み進める ---
					if (BigEndian == false)
					{
						entsize = br2.ReadInt32();
					}
					else
					{
						entsize = MICon(br2, 4);
					}

					//--- 各位置情報の編集 ---
					ms.Position = siz + (i1 / cnt * 4);
					bw.Write(entsize);
					if (BigEndian == false)
					{
						s1.Position = br.ReadInt32();
					}
					else
					{
						s1.Position = MICon(br,4);
					}

					//--- 各位置情報の編集 ---
					ms.Position = offsetad + (i1 / cnt * 4);
					bw.Write((int)ms.Length);
					ms.Position = ms.Length;

					//--- 取り出したライン分を転写 ---
					for (int i2 = 0; i2 < entsize; i2++)
					{
						bw.Write(br.ReadByte());
					}
				}
			}

			//--- 終結 ---
			s1.Close();
			s2.Close();

			return true;
		}

		/// <summary>
		/// 0x01 0x02 gives 1 * 256 + 2 = 258.
		/// </summary>
		private int MICon(BinaryReader br, int nbyte)
		{
			int[] bytec = new int[nbyte];
			int i1 = 0;
			for (int i2 = 0; i2 < nbyte; i2++)
			{
				bytec[i2] = br.ReadByte();
			}
			for (int i3 = 0; i3 < nbyte; i3++)
			{
				int mtp = bytec[i3];
				for (int i2 = 0; i2 < nbyte - i3 - 1; i2++)
				{
					mtp *= 256;
				}
				i1 += mtp;
			}
			return i1;
		}


		/// <summary>
		/// Returns the byte size of one value of a TIFF field type, with rationals counted as 4
		/// because callers double their count. Unlisted types, such as ASCII, give 0.
		/// </summary>
		private int Getbyte(int type)
		{
			if (type == 1 || type == 6)
			{
				return 1;
			}
			if (type == 3 || type == 8)
			{
				return 2;
			}
			if (type == 4 || type == 5 || type == 9 || type == 10 || type == 11)
			{
				return 4;
			}
			if (type == 12)
			{
				return 8;
			}

			return 0;
		}

		/// <summary>
		/// Rejects files whose first byte is not 'B' or that have fewer than 8 bits per pixel. Only
		/// the width and height in the header change.
		/// </summary>
		private bool SetBmpImage(string fn, ref MemoryStream ms)
		{

			Stream s1 = new FileStream(fn, FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(s1);

			var bfType1 = br.ReadChar();
			var bfType2 = br.ReadChar();
			if (bfType1 != Convert.ToChar("B"))
			{
				s1.Close();
				return false;
			}
			byte[] bfSizeReserved = new byte[8];
			for (int i2 = 0; i2 < 8; i2++)
			{
				bfSizeReserved[i2] = br.ReadByte();
			}

			int bfOffBits = br.ReadInt32();
			int biSize = br.ReadInt32();
			int biWidth = br.ReadInt32();
			int biHeight = br.ReadInt32();
			int maxSide = biWidth;
			if (maxSide < biHeight)
			{
				maxSide = biHeight;
			}

			// Picks the smallest of 2, 4 or 8 that brings the longer side to 128 or less, else 16.
			// A longer side of 1000 gives 125 at step 8.
			int step = 16;
			if (maxSide / 8 <= 128)
			{
				step = 8;
			}
			if (maxSide / 4 <= 128)
			{
				step = 4;
			}
			if (maxSide / 2 <= 128)
			{
				step = 2;
			}
			int srcWidth = biWidth;
			biWidth /= step;
			biHeight /= step;

			int biPlanes = br.ReadInt16();
			int biBitCount = br.ReadInt16();
			int bytesPerPixel = 1;
			if (8 < biBitCount)
			{
				bytesPerPixel = biBitCount / 8;
			}
			//--- 1 バイトに満たない画素は間引けない ---
			if (biBitCount < 8)
			{
				s1.Close();
				return false;
			}
			
			ms.SetLength(bfOffBits + biWidth * biHeight * 3 + 1000);
			BinaryWriter bw = new BinaryWriter(ms);

			bw.Write(bfType1);
			bw.Write(bfType2);
			for (int i1 = 0; i1 < 8; i1++)
			{
				ms.WriteByte(bfSizeReserved[i1]);
			}
			bw.Write(bfOffBits);
			bw.Write(biSize);
			bw.Write(biWidth);
			bw.Write(biHeight);
			bw.Write((short)biPlanes);
			bw.Write((short)biBitCount);
			// The 30 bytes written so far match the fields already read, so this copies the rest
			// of the header and the palette, leaving the source at the pixel data.
			for (int i1 = 30; i1 < bfOffBits; i1++)
			{
				ms.WriteByte(br.ReadByte());
			}

			for (int i1 = 0; i1 < biHeight; i1++)
			{

				for (int i3 = 0; i3 < biWidth; i3++)
				{
					for (int i2 = 0; i2 < bytesPerPixel; i2++)
					{
						ms.WriteByte(br.ReadByte());
					}
					if (step > 1)
					{
						s1.Seek(bytesPerPixel * (step - 1), SeekOrigin.Current);
					}
				}
				if (step > 1)
				{
					// Skips the rest of this row plus step - 1 rows, with source rows rounded up
					// to 4 bytes. For width 1000 at 24 bits, the row is 3000 bytes, 3000 were
					// consumed, and 21000 are skipped.
					s1.Seek(step * ((srcWidth * biBitCount + 31) / 32 * 4) - biWidth * step * bytesPerPixel, SeekOrigin.Current);
				}
				// Pads each output row to a multiple of 4 bytes, so 125 * 3 = 375 gets one zero
				// byte.
				for (int i3 = biWidth * bytesPerPixel; i3 % 4 != 0; i3++)
				{
					ms.WriteByte(0);
				}
			}


			s1.Close();

			return true;
		}

	}
}
