/*
 * Saves and loads one object graph to the file named at construction, using BinaryFormatter.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;


namespace Opacy
{

	public class c_Bfs : System.IDisposable
	{
		private string fn;
		public c_Bfs(string FileName)
		{
			fn = FileName;
		}

		/// <summary>
		/// Creates or overwrites the file, and returns false on any exception.
		/// </summary>
		public bool Write(object O)
		{
			Stream s1 = null;
			try
			{
				BinaryFormatter f1 = new BinaryFormatter();
				s1 = new FileStream(fn, FileMode.Create, FileAccess.Write, FileShare.None);

				f1.Serialize(s1, O);
				s1.Close();
				return true;

			}
			catch
			{
				if (s1 != null)
				{
					s1.Close();
				}
				return false;
			}


		}

		public object Read()
		{
			// Opening sits outside the try, so a missing file throws, while deserialization
			// failures return null.
			Stream s1 = new FileStream(fn, FileMode.Open, FileAccess.Read, FileShare.Read);
			try
			{
				BinaryFormatter f1 = new BinaryFormatter();
				object re = f1.Deserialize(s1);
				s1.Close();
				return re;

			}
			catch
			{
				s1.Close();
				return null;
			}
		
		}

		public void  Dispose()
		{
		}
	}
}
