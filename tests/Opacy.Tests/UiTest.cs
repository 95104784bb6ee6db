using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Opacy.Tests
{
	// Drives the program's own handlers: a fresh SystemPr, a folder of images under /tmp, modal dialogs answered by a timer
	public abstract class UiTest : IDisposable
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		protected static readonly string SystemPr = Application.StartupPath + @"\SystemPr";
		protected static readonly string Cur = Directory.GetCurrentDirectory();
		protected readonly string Dir = Path.Combine(Path.GetTempPath(), "opacy-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		protected Opacy Win;
		protected readonly List<string> Seen = new List<string>();
		readonly Queue<string> answers = new Queue<string>();
		/// <summary>
		/// A WinForms timer ticks on the form's thread, and also inside a modal dialog's own
		/// message loop, so it can close a dialog that blocks the handler under test.
		/// </summary>
		readonly System.Windows.Forms.Timer dialogs = new System.Windows.Forms.Timer();
		readonly HashSet<Form> answered = new HashSet<Form>();

		protected UiTest()
		{
			File.Delete(SystemPr);
			File.Delete(Cur + "\\DeleteFile.txt");
			File.Delete(Cur + "\\MagSizePr.txt");
			Directory.CreateDirectory(Dir);
			// as under a debugger: a control touched by a thread other than the form's throws
			Control.CheckForIllegalCrossThreadCalls = true;
			dialogs.Interval = 50;
			dialogs.Tick += AnswerDialog;
			dialogs.Start();
		}

		public virtual void Dispose()
		{
			// The copy is needed because disposing a form removes it from OpenForms during the
			// loop.
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
				f.Dispose();
			dialogs.Dispose();
			File.Delete(SystemPr);
			Directory.Delete(Dir, true);
		}

		// Each modal dialog seen is noted as "caption: message" and closed with the next answer ("OK" when none is queued);
		// "name|OK" first types name into the dialog's text box
		void AnswerDialog(object sender, EventArgs e)
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
			{
				// A dialog still open on the next 50 ms tick would otherwise be noted and answered
				// twice.
				if (!f.Modal || !f.Visible || answered.Contains(f))
					continue;
				answered.Add(f);
				FieldInfo text = f.GetType().GetField("msgbox_text", Any);
				Seen.Add(f.Text + ": " + (text != null ? text.GetValue(f) : ""));
				string[] a = (answers.Count > 0 ? answers.Dequeue() : "OK").Split('|');
				if (a.Length == 2)
					f.Controls.OfType<TextBox>().Single().Text = a[0];
				// First throws when no button carries the answer's text, so an unknown answer
				// fails the test.
				f.Controls.OfType<Button>().First(b => b.Text == a[a.Length - 1]).PerformClick();
			}
		}

		protected void Answer(params string[] a)
		{
			foreach (string s in a)
				answers.Enqueue(s);
		}

		protected static object Call(object o, string name, params object[] a)
		{
			// Overloads are told apart only by argument count; two with the same count make Single
			// throw.
			MethodInfo m = o.GetType().GetMethods(Any).Single(x => x.Name == name && x.GetParameters().Length == a.Length);
			return m.Invoke(o, a);
		}

		protected static T Get<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, Any).GetValue(o);
		}

		protected static void Set(object o, string name, object v)
		{
			o.GetType().GetField(name, Any).SetValue(o, v);
		}

		protected T W<T>(string name)
		{
			return Get<T>(Win, name);
		}

		protected static void Pump(int ms = 400)
		{
			// DoEvents keeps the program's handlers and the dialog timer running while the test
			// waits.
			for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(10))
				Application.DoEvents();
		}

		protected void Open()
		{
			Win = new Opacy();
			Win.Show();
			Pump(700);
		}

		// the images' loading thread (分割数 0), which hands each cell to the form's thread, ends before the view is read
		protected void Loaded()
		{
			Thread t = W<Thread>("SpThread");
			// The 20 second cap keeps a loader that never ends from hanging the run; a null thread
			// means nothing is loading.
			for (DateTime end = DateTime.Now.AddSeconds(20); t != null && t.IsAlive && DateTime.Now < end; Thread.Sleep(10))
				Application.DoEvents();
			Pump(100);
		}

		// Expands the tree down to dir and selects it, as a click would (from the root when it is selected already)
		protected void Choose(string dir)
		{
			TreeView tree = W<TreeView>("treeView1");
			TreeNode node = tree.Nodes[0];
			foreach (string part in dir.Split(new[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
			{
				node.Expand();
				node = node.Nodes.Cast<TreeNode>().Single(n => n.Text == part);
			}
			// Setting SelectedNode to the node already selected raises no selection event, so the
			// root is selected in between.
			if (tree.SelectedNode == node)
				tree.SelectedNode = tree.Nodes[0];
			tree.SelectedNode = node;
			Loaded();
		}

		protected string Img(string name, int w, int h, Color c)
		{
			string path = Path.Combine(Dir, name);
			using (Bitmap b = new Bitmap(w, h, PixelFormat.Format24bppRgb))
			{
				using (Graphics g = Graphics.FromImage(b))
					g.Clear(c);
				// Names ending neither in .png nor .jpg are saved as BMP.
				b.Save(path, name.EndsWith(".png") ? ImageFormat.Png : name.EndsWith(".jpg") ? ImageFormat.Jpeg : ImageFormat.Bmp);
			}
			return path;
		}

		protected string[] Names()
		{
			return W<string[]>("Fn").Select(Path.GetFileName).ToArray();
		}

		protected PictureBox[] Px()
		{
			return W<PictureBox[]>("px");
		}

		protected static MouseEventArgs Mouse(MouseButtons b, int delta = 0)
		{
			return new MouseEventArgs(b, 1, 0, 0, delta);
		}
	}
}
