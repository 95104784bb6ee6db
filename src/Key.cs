/*
 * Builds and checks codes from folder creation times. A code is a letter taken from the system
 * folder's date, followed by the enciphered minutes, hours and seconds of the current folder's
 * creation time. Expiry and trial checks show a warning and return false once the period has
 * passed.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Opacy
{
	/// <summary>
	/// 使用期間/試用期間/パスワードで使い回される情報
	/// </summary>
	public class Key
	{
		private string AppName;

		public Key(string an)
		{
			AppName = an;
		}

		public string CreatePassWord(DirectoryInfo di, int grade)
		{
			return GetSystemStartTime() + Cipher(string.Format("{0:mmhhss}", di.CreationTime), grade);
		}

        public string GetSystemStartTime()
        {
            // Expects a short date with two '/' separators. The joined digits from index 2 on are
            // summed, so '12345678' gives 33, which maps to 'b'.
            DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory != "" ? Environment.SystemDirectory : Path.GetPathRoot(Environment.CurrentDirectory));
            var ds = di.CreationTime.ToShortDateString();
						var ss = ds.Split("/".ToCharArray());
            var s1 = ss[0] + ss[1] + ss[2];
            int re = 0;
            for (int i1 = 2; i1 < s1.Length; i1++)
                re += Convert.ToInt32(s1.Substring(i1, 1));
            return Convert.ToString((char)(65 + re));
        }

		public bool IsInValidityTerm(DateTime TimeLimit)
		{
			if (DateTime.Now > TimeLimit)
			{
                MessageBox.Show(AppName + "はバージョンの有効期限切れです、" + "\r\n" + "お手数ですが、以下のサイトで最新情報を御確認ください。" + "\r\n( http://www.software-site.example/ )", "お侘び", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		public bool IsInTrialTerm(int days)
		{
			DirectoryInfo di = new DirectoryInfo(Environment.CurrentDirectory);

			if ((DateTime.Now - di.CreationTime).Days > days)
			{
				MessageBox.Show("試用期間が終了しました。", "お侘び", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		public bool IsPassWordRight(string PassWord)
		{
			// One fixed value passes outright. Any other code is deciphered with three cycles and
			// compared with the current folder's creation time as mmhhss.
			if (PassWord == "OSVTECCTT")
			{
				return true;
			}

			DirectoryInfo di = new DirectoryInfo(Environment.CurrentDirectory);

			if (CompareDateTime(PassWord, 3, di.CreationTime))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Each cycle maps characters into 48..109, adds the position, the amount ia and, at even
		/// positions, the length, wraps past 109, and maps back. A marker holding ia is inserted
		/// before position 3. A character outside 0-9, A-Z and a-z returns empty.
		/// </summary>
		public string Cipher(string s, int cycle)
		{
			string stmp = s;
			for(int i1=0;i1 < cycle;i1++)
			{

				int ia = random();
				char[] st = stmp.ToCharArray();
				stmp = "";

				byte ib = 0;
				int iod = 0;
				for (byte c=(byte)st.Length,i2=0; i2<c;i2++)
				{
					ib = (byte)st[i2];

					//--- 変換不可文字はエラー ---
					if (ib < 48 || 122 < ib)
					{
						return "";
					}
					if (57 < ib && ib < 65)
					{
						return "";
					}
					if (90 < ib && ib < 97){
						return "";
					}

					//--- 分離 ---
					ib = Splay(ib);

					//--- 文字の時のみ有効 ---
					ib += (byte)i2;

					//--- 乱数 ---
					ib += (byte)ia;

					//--- 香辛料/表裏を分ける ---
					Math.DivRem(i2, 2, out iod);
					if (iod == 0)
					{
						ib += (byte)c;
					}

					//--- 録が終わる前数字に戻ってはいけない ---
					if (ib > 109)
					{
						ib = (byte)(47 + (ib - 109));
					}

					//--- 再結合 ---
					ib = UnSplay(ib);

					//--- 基本乱数 ---
					if (i2 == 3)
					{
						// Cycle 0 with ia 6 gives 0x5a - 6, which is 'T'.
						int is2 = 0x61 + ia;
						Math.DivRem(i1, 2, out iod);
						if (iod == 0)
						{
							is2 = 0x5a - ia;
						}
						stmp +=(char) is2;
					}

					//--- 書き込み ---
					stmp += (char)ib;
				}
			}
			return stmp;
		}

		public int random()
		{
			//  相手から捕らえにくい乱数作るには域までして\
			//	値が近くなりそうな事をしなければいいだけ
			int ii = System.DateTime.Now.TimeOfDay.Minutes / 10;
			if (ii < 1 || ii > 5)
			{
				ii = 3;
			}
			int ib = System.DateTime.Now.TimeOfDay.Seconds / 10;
			if (ib < 1 || ib > 5)
			{
				ib = 3;
			}
			return (ii * ib);
		}

		/// <summary>
		/// Undoes the cycles in reverse order, and with cycle 2 drops the leading letter first.
		/// Input shorter than 2 characters returns the cycle number as text.
		/// </summary>
		public string DeCipher(string s, int cycle)
		{
			if ((s == null) || (s.Length < 2))
			{
				return cycle.ToString();
			}
			//--- 開始位置 ---
			string stmp = s;
			if (cycle == 2)
			{
				stmp = stmp.Substring(1);
			}
			for(int i1 = 0; i1 < cycle ; i1++)
			{

				if (s.Length == 0)
				{
					return "";
				}
				byte ib = 0;
				int iod = 0;
				char[] st = stmp.ToCharArray();
				stmp = "";

				byte ic = (byte)(st[3] - 0x61);
				// The parity picks the marker form that Cipher used for the cycle being undone.
				Math.DivRem(i1+1+cycle, 2, out iod);
				if (iod == 0)
				{
					ic = (byte)(0x5a - st[3]);
				}

				for (byte c = (byte)st.Length,i2=0;i2<c; i2++)
				{
					if (i2 != 3)
					{
						ib = Splay((byte)st[i2]);
						ib -= (byte)i2;
						// Past the marker, positions are one higher than in the plain text, so the
						// position shift and the even-position test are adjusted.
						if (3 < i2)
						{
							ib++;
						}
						ib -= ic;
						Math.DivRem(i2, 2, out iod);
						if (i2 < 3 && iod == 0)
						{
							ib -= (byte)(c - 1);
						}
						if (3 < i2 && iod != 0)
						{
							ib -= (byte)(c - 1);
						}
						if (ib < 48)
						{
							ib = (byte)(109 - (47 - ib));
						}
						ib = UnSplay(ib);
						stmp += (char)ib;
					}
				}
			}
			return stmp;
		}

		public bool CompareDateTime(string s1, int c1, DateTime dt)
		{
			if (DeCipher(s1.Trim(), c1) == string.Format("{0:mmhhss}", dt))
			{
				return true;
			}

			return false;
		}

		public bool CompareCipher(string s1, int c1, string s2, int c2)
		{
			if (DeCipher(s1.Trim(), c1) == DeCipher(s2.Trim(), c2))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Closes the gaps between the character classes: A-Z become 58..83 and a-z become 84..109.
		/// UnSplay reverses this.
		/// </summary>
		private byte Splay(byte b)
		{
			if (64 < b && b < 91)
			{
				b -= 7;
			}
			else if (96 < b && b < 123)
			{
				b -= 13;
			}
			return b;
		}

		private byte UnSplay(byte b)
		{
			if (57 < b && b < 84)
			{
				b += 7;
			}
			else if (83 < b && b < 110)
			{
				b += 13;
			}
			return b;
		}
	}
}
