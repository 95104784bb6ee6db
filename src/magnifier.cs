/*
 * Shows a borderless, topmost preview of the image file whose cell is under the mouse in a grid of
 * thumbnails, following the cursor and fading as the cursor nears a cell edge. The constructor
 * takes the grid geometry, the file list (paths Fn, sizes Fb, extra text Fd) and up to four copy
 * folders; each mouse move then drives SetPicture and SetOpacity, and can start a timer that snaps
 * the cursor to the cell centre. A left click within 500 ms of activation freezes the view so it
 * can be dragged and zoomed. It closes on a left click while tracing, on a second quick click
 * while frozen, when the cursor leaves the tracked area, or after a move, delete or rename.
 * Context-menu actions copy the file, or copy it and write the old path to DeleteFile.txt; their
 * message boxes are placed near the cursor by a thread-local CBT hook.
 */
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Opacy
{
	public class Magnifier : Form
	{
		/// <summary>
		/// Signature of the CBT hook callback; the instance passed to native code is also held in
		/// hookProc so the garbage collector cannot reclaim it while the hook is installed.
		/// </summary>
		public delegate int tagCBTProc(int nCode, IntPtr wParam, int lParam);

		[DllImport("User32.dll", EntryPoint="GetWindowLongA", CharSet=CharSet.Auto)]
		public static extern IntPtr GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("kernel32.dll", EntryPoint="GetCurrentThreadId")]
		public static extern int GetCurrentThreadId();

		/// <summary>
		/// Installs a hook for one thread and returns its handle, or 0 on failure, which GetCBThook
		/// checks.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="SetWindowsHookExA")]
		public static extern int SetWindowsHookEx(int idHook, Magnifier.tagCBTProc lpfn, IntPtr hMod, int
			dwThreadId);

		[DllImport("user32.dll", EntryPoint="SetWindowPos")]
		public static extern int SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int
			cy, int uFlags);

		[DllImport("user32.dll", EntryPoint="UnhookWindowsHookEx")]
		public static extern int UnhookWindowsHookEx(int hhk);

		public const int GWL_HINSTANCE = -6;

		public const int WH_CBT = 5;

		public const int HCBT_ACTIVATE = 5;

		/// <summary>
		/// Combined in CBTProc so SetWindowPos only moves the window, keeping its size, z-order and
		/// activation.
		/// </summary>
		private const int SWP_NOSIZE = 0x0001;

		private const int SWP_NOZORDER = 0x0004;

		private const int SWP_NOACTIVATE = 0x0010;

		/// <summary>
		/// Screen position of the thumbnail grid, already shifted 4 px left and up by the
		/// constructor.
		/// </summary>
		private int pvLeft;

		private int pvWidth;

		private int pvTop;

		private int pvHeight;

		/// <summary>
		/// Screen bounds for tracing mode; a move outside them closes the form.
		/// </summary>
		private int traceLeft;

		private int traceRight;

		private int traceTop;

		private int traceBottom;

		/// <summary>
		/// Half the form size, subtracted from the cursor position to keep the form centred on it.
		/// </summary>
		private int mw2;

		private int mh2;

		private int magWidth;

		private int magHeight;

		private int maxWidth;

		/// <summary>
		/// Cell count per row and per column; GetPxNo and RockOn divide both axes by it.
		/// </summary>
		private int Matrix;

		/// <summary>
		/// Absolute Fn index (including the StartLine offset) captured on mouse down and used by
		/// the move, delete and rename actions.
		/// </summary>
		private int PxNo;

		/// <summary>
		/// Grid-relative cell currently shown, or -1 when none, so SetPicture reloads only when the
		/// cell changes.
		/// </summary>
		private int PreviousPxNo;

		private int PreviousX;

		private int PreviousY;

		/// <summary>
		/// Pixel distance (|dx| + |dy|) above which a move counts as fast and the form drops to 0.2
		/// opacity.
		/// </summary>
		private int Acceleration;

		/// <summary>
		/// First grid row shown; StartLine * Matrix is added to a cell number to index Fn.
		/// </summary>
		private int StartLine;

		/// <summary>
		/// Offsets subtracted from the cursor position when CBTProc places a message box; ShowMb
		/// recomputes them.
		/// </summary>
		private int msgboxleft;

		private int msgboxtop;

		/// <summary>
		/// Opacity thresholds stored as fractions, e.g. a constructor value of 80 becomes 0.8.
		/// </summary>
		private double UThreshold;

		private double LThreshold;

		/// <summary>
		/// Degrees-to-radians factor (pi / 180) used by AbsSin.
		/// </summary>
		private double Radian;

		private double radx;

		private double rady;

		private double AbSn;

		private double magRatio;

		/// <summary>
		/// Paths indexed by absolute cell number; an empty string means the cell has no file.
		/// </summary>
		private string[] Fn;

		private int[] Fb;

		private string[] Fd;

		private string CurDir;

		private string TempImage;

		private string Langage;

		private string CopyDir1;

		private string CopyDir2;

		private string CopyDir3;

		private string CopyDir4;

		private string msg1;

		private string msg2;

		private string ttl;

		private bool CopyConfirm;

		/// <summary>
		/// True only while ShowMb is waiting on its message box, so CBTProc moves just that window.
		/// </summary>
		private bool hook;

		private bool PopUpMenu;

		private bool ShareWare;

		private bool AutoRockOn;

		/// <summary>
		/// True while the form follows the cursor; false once a quick click has frozen it.
		/// </summary>
		private bool Trace;

		/// <summary>
		/// True until tmDoubleClick first ticks after activation; a left click during that time
		/// freezes the view.
		/// </summary>
		private bool pxDoubleClick;

		/// <summary>
		/// Set by a left click and cleared by tmDisposeClick, so a second click inside that time
		/// closes a frozen view.
		/// </summary>
		private bool DisposeClick;

		private bool MouseDownState;

		private bool En;

		private int hookProcHandle;

		/// <summary>
		/// Keeps the delegate reachable for as long as the native hook may call it.
		/// </summary>
		private tagCBTProc hookProc;

		private ContextMenu contextMenu1;

		private Label lbFileName;

		private Panel plMagnifier;

		private MenuItem mI3_SaveImage;

		private MenuItem mI4_MoveImage;

		private MenuItem mI2_Shrink;

		private MenuItem mI1_Stretch;

		private MenuItem mI6_ChangeName;

		private MenuItem mI5_DeleteImage;

		private ContextMenu contextMenu2;

		private MenuItem mI1Copy;

		private MenuItem mI2Copy;

		private MenuItem mI3Copy;

		private MenuItem mI4Copy;

		private Timer tmDoubleClick;

		private Timer tmDisposeClick;

		private PictureBox pbMagnifier;

		private Timer tmRockOn;

		private IContainer components;

		/// <summary>
		/// Margin example: pl = 100 gives pvLeft = 96 and traceLeft = 98. When cd2 is not empty,
		/// the four-folder copy menu replaces the default menu, each item titled with the last path
		/// segment of its folder.
		/// </summary>
		public Magnifier(bool sw, bool cc, bool ro, int mxw, int pl, int pw, int pt, int ph, int mw, double mr, int uth, int lth, int ac, int mx, int sl, string ln, string cd1, string cd2, string cd3, string cd4, string[] fn, int[] fb, string[] fd)
		{
			PxNo = 0;
			PreviousPxNo = -1;
			PreviousX = 0;
			PreviousY = 0;
			Acceleration = 0;
			StartLine = 0;
			msgboxleft = 250;
			msgboxtop = 130;
			Radian = 0.017453292519444445;
			TempImage = "";
			CopyConfirm = false;
			hook = false;
			PopUpMenu = false;
			ShareWare = true;
			AutoRockOn = false;
			Trace = true;
			pxDoubleClick = true;
			DisposeClick = false;
			MouseDownState = false;
			En = false;

			InitializeComponent();

			ShareWare = sw;
			CopyConfirm = cc;
			AutoRockOn = ro;

			maxWidth = mxw;
			// Both grid origins are shifted 4 px, and every cell calculation measures from these
			// shifted values.
			pvLeft = pl - 4;
			pvWidth = pw;
			pvTop = pt - 4;
			pvHeight = ph;
			magWidth = mw;
			magRatio = mr;
			magHeight = (int)(magWidth * magRatio);
			UThreshold = uth / 100.0;
			LThreshold = lth / 100.0;
			Acceleration = ac;
			Matrix = mx;
			StartLine = sl;
			Langage = ln;
			Fn = fn;
			Fb = fb;
			Fd = fd;
			CopyDir1 = cd1;
			CopyDir2 = cd2;
			CopyDir3 = cd3;
			CopyDir4 = cd4;

			if (cd2 != "")
			{
				this.ContextMenu = contextMenu2;
				contextMenu2.MenuItems[0].Text = LastName(cd1, "y");
				contextMenu2.MenuItems[1].Text = LastName(cd2, "y");
				contextMenu2.MenuItems[2].Text = LastName(cd3, "y");
				contextMenu2.MenuItems[3].Text = LastName(cd4, "y");
			}
			CurDir = Directory.GetCurrentDirectory();

			PreviousX = Control.MousePosition.X;
			PreviousY = Control.MousePosition.Y;
			// SetPicture runs first so SetOpacity sees the loaded image; without one it falls back
			// to 0.2.
			SetPicture();
			SetOpacity();
			base.Left = Control.MousePosition.X - base.Width / 2;
			base.Top = Control.MousePosition.Y - base.Height / 2;
			// The tracked area is inset 2 px on the top and left and about 2 px on the bottom and
			// right of the shifted grid.
			traceLeft = pvLeft + 2;
			traceRight = pvLeft + pvWidth - 4;
			traceTop = pvTop + 2;
			traceBottom = pvTop + pvHeight - 4;
			// These starting halves use the magnifier size; SetSize later replaces them with
			// halves of the actual form size.
			mw2 = magWidth / 2;
			mh2 = magHeight / 2;
		}

		/// <summary>
		/// SaveWidth runs on each disposing call, so every way the form closes records the current
		/// panel width.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				SaveWidth();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the six-item default menu, the four-item copy menu whose texts the constructor
		/// fills, and three timers: 500 ms freeze window, 1 s second-click window and 70 ms snap
		/// delay.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ResourceManager resources = new ResourceManager(typeof(Magnifier));
			this.contextMenu1 = new ContextMenu();
			this.mI3_SaveImage = new MenuItem();
			this.mI4_MoveImage = new MenuItem();
			this.mI5_DeleteImage = new MenuItem();
			this.mI6_ChangeName = new MenuItem();
			this.mI1_Stretch = new MenuItem();
			this.mI2_Shrink = new MenuItem();
			this.lbFileName = new Label();
			this.plMagnifier = new Panel();
			this.pbMagnifier = new PictureBox();
			this.contextMenu2 = new ContextMenu();
			this.mI1Copy = new MenuItem();
			this.mI2Copy = new MenuItem();
			this.mI3Copy = new MenuItem();
			this.mI4Copy = new MenuItem();
			this.tmDoubleClick = new Timer(this.components);
			this.tmDisposeClick = new Timer(this.components);
			this.tmRockOn = new Timer(this.components);
			this.plMagnifier.SuspendLayout();
			this.SuspendLayout();
			this.contextMenu1.MenuItems.AddRange(new MenuItem[]
			{
				this.mI3_SaveImage,
				this.mI4_MoveImage,
				this.mI5_DeleteImage,
				this.mI6_ChangeName,
				this.mI1_Stretch,
				this.mI2_Shrink
			});
			this.mI3_SaveImage.Index = 0;
			this.mI3_SaveImage.Text = "ファイルのコピー";
			this.mI3_SaveImage.Click += new EventHandler(this.mI3_SaveImage_Click);
			this.mI4_MoveImage.Index = 1;
			this.mI4_MoveImage.Text = "ファイルの移動";
			this.mI4_MoveImage.Click += new EventHandler(this.mI4_MoveImage_Click);
			this.mI5_DeleteImage.Index = 2;
			this.mI5_DeleteImage.Text = "ファイルの削除";
			this.mI5_DeleteImage.Click += new EventHandler(this.mI5_DeleteImage_Click);
			this.mI6_ChangeName.Index = 3;
			this.mI6_ChangeName.Text = "ファイル名変更";
			this.mI6_ChangeName.Click += new EventHandler(this.mI6_ChangeName_Click);
			this.mI1_Stretch.Index = 4;
			this.mI1_Stretch.Text = "拡大";
			this.mI1_Stretch.Click += new EventHandler(this.mI1_Stretch_Click);
			this.mI2_Shrink.Index = 5;
			this.mI2_Shrink.Text = "縮小";
			this.mI2_Shrink.Click += new EventHandler(this.mI2_Shrink_Click);
			this.lbFileName.BackColor = Color.WhiteSmoke;
			this.lbFileName.BorderStyle = BorderStyle.Fixed3D;
			this.lbFileName.Location = new Point(2, 274);
			this.lbFileName.Name = "lbFileName";
			this.lbFileName.Size = new Size(360, 14);
			this.lbFileName.TabIndex = 1;
			this.lbFileName.TextAlign = ContentAlignment.BottomLeft;
			this.plMagnifier.AutoScroll = true;
			this.plMagnifier.AutoScrollMinSize = new Size(20, 0);
			this.plMagnifier.BorderStyle = BorderStyle.Fixed3D;
			this.plMagnifier.Controls.Add(this.pbMagnifier);
			this.plMagnifier.Location = new Point(2, 2);
			this.plMagnifier.Name = "plMagnifier";
			this.plMagnifier.Size = new Size(360, 270);
			this.plMagnifier.TabIndex = 2;
			this.pbMagnifier.BackColor = Color.White;
			this.pbMagnifier.Location = new Point(2, 2);
			this.pbMagnifier.Name = "pbMagnifier";
			this.pbMagnifier.Size = new Size(360, 270);
			this.pbMagnifier.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pbMagnifier.TabIndex = 4;
			this.pbMagnifier.TabStop = false;
			this.pbMagnifier.MouseUp += new MouseEventHandler(this.pbMagnifier_MouseUp);
			this.pbMagnifier.MouseMove += new MouseEventHandler(this.pbMagnifier_MouseMove);
			this.pbMagnifier.MouseDown += new MouseEventHandler(this.pbMagnifier_MouseDown);
			this.contextMenu2.MenuItems.AddRange(new MenuItem[]
			{
				this.mI1Copy,
				this.mI2Copy,
				this.mI3Copy,
				this.mI4Copy
			});
			this.mI1Copy.Index = 0;
			this.mI1Copy.Text = "";
			this.mI1Copy.Click += new EventHandler(this.mI1Copy_Click);
			this.mI2Copy.Index = 1;
			this.mI2Copy.Text = "";
			this.mI2Copy.Click += new EventHandler(this.mI2Copy_Click);
			this.mI3Copy.Index = 2;
			this.mI3Copy.Text = "";
			this.mI3Copy.Click += new EventHandler(this.mI3Copy_Click);
			this.mI4Copy.Index = 3;
			this.mI4Copy.Text = "";
			this.mI4Copy.Click += new EventHandler(this.mI4Copy_Click);
			this.tmDoubleClick.Interval = 500;
			this.tmDoubleClick.Tick += new EventHandler(this.tmDoubleClick_Tick);
			this.tmDisposeClick.Interval = 1000;
			this.tmDisposeClick.Tick += new EventHandler(this.tmDisposeClick_Tick);
			this.tmRockOn.Interval = 70;
			this.tmRockOn.Tick += new EventHandler(this.tmRockOn_Tick);
			this.AutoScaleBaseSize = new Size(5, 12);
			this.BackColor = SystemColors.ControlText;
			base.ClientSize = new Size(364, 292);
			this.ContextMenu = this.contextMenu1;
			base.Controls.Add(this.plMagnifier);
			base.Controls.Add(this.lbFileName);
			this.Cursor = Cursors.Cross;
			this.ForeColor = SystemColors.ControlText;
			base.FormBorderStyle = FormBorderStyle.None;
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.Name = "Magnifier";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.Manual;
			this.Text = "Magnifier";
			base.TopMost = true;
			base.MouseWheel += new MouseEventHandler(this.pbMagnifier_MouseWheel);
			base.Activated += new EventHandler(this.Magnifier_Activated);
			this.plMagnifier.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Runs for CBT events on this thread. On the first window activation while hook is set, it
		/// moves that window (wParam is its handle) up and left of the cursor by the stored
		/// offsets. It then unhooks, so later activations are left alone; returning 0 lets the
		/// activation proceed.
		/// </summary>
		public int CBTProc(int nCode, IntPtr wParam, int lParam)
		{
			if (nCode == HCBT_ACTIVATE && hook)
			{
				int X = Control.MousePosition.X - msgboxleft;
				int Y = Control.MousePosition.Y - msgboxtop;
				SetWindowPos(wParam, IntPtr.Zero, X, Y, 0, 0, SWP_NOSIZE | SWP_NOZORDER | SWP_NOACTIVATE);
				UnhookWindowsHookEx(hookProcHandle);
			}
			return 0;
		}

		/// <summary>
		/// Overwrites MagSizePr.txt in the directory that was current at construction with the
		/// panel width.
		/// </summary>
		private void SaveWidth()
		{
			StreamWriter sw = File.CreateText(CurDir + "\\MagSizePr.txt");
			sw.WriteLine(plMagnifier.Width.ToString());
			sw.Close();
		}

		/// <summary>
		/// Each activation reopens the 500 ms window in which a left click freezes the view.
		/// </summary>
		private void Magnifier_Activated(object sender, System.EventArgs e)
		{
			PopUpMenu = false;
			tmDoubleClick.Start();
		}

		/// <summary>
		/// Does nothing while a context menu is open. When frozen, the form moves only while the
		/// left button is held, which makes dragging possible. When tracing, it closes outside the
		/// tracked area and otherwise follows the cursor. Example: with Acceleration 30, moving
		/// from (100,100) to (120,115) covers 35 px, so opacity becomes 0.2. The baseline is
		/// updated only after at least 4 px of movement, so slow creeping still adds up.
		/// </summary>
		private void pbMagnifier_MouseMove(object sender, MouseEventArgs e)
		{
			if (PopUpMenu)
			{
				return;
			}
			if ((!Trace && !MouseDownState))
			{
				return;
			}
			if (Trace)
			{
				if (Control.MousePosition.X < traceLeft || Control.MousePosition.X > traceRight || Control.MousePosition.Y < traceTop || Control.MousePosition.Y > traceBottom)
				{
					Dispose(true);
					return;
				}
			}

			base.Left = Control.MousePosition.X - mw2;
			base.Top = Control.MousePosition.Y - mh2;

			if (!Trace)
			{
				Opacity = 1.0;
				return;
			}
			if (Acceleration < Math.Abs(PreviousX - Control.MousePosition.X) + Math.Abs(PreviousY - Control.MousePosition.Y))
			{
				Opacity = 0.2;
			}
			else
			{
				SetOpacity();
			}

			SetPicture();
			if (Math.Abs(PreviousX - Control.MousePosition.X) + Math.Abs(PreviousY - Control.MousePosition.Y) < 4)
			{
				return;
			}
			PreviousX = Control.MousePosition.X;
			PreviousY = Control.MousePosition.Y;
			if (AutoRockOn)
			{
				tmRockOn.Start();
			}
		}

		/// <summary>
		/// C# division truncates toward zero, so a point a few pixels left of or above the grid
		/// still maps to row or column 0; only negative results close the form. Example bound: with
		/// 20 paths, Matrix 4 and StartLine 2, the offset is 8 and cells 0 to 11 are valid. The old
		/// image is disposed before the new one loads, releasing the file that Image.FromFile keeps
		/// open.
		/// </summary>
		private void SetPicture()
		{
			int PxNo = GetPxNo(Control.MousePosition.X - pvLeft, Control.MousePosition.Y - pvTop);
			if (PxNo < 0)
			{
				PreviousPxNo = -1;
				Dispose();
				return;
			}
			if (PreviousPxNo != PxNo && PxNo < Information.UBound(Fn) - StartLine * Matrix + 1)
			{
				PreviousPxNo = PxNo;

				if (Fn[PxNo + StartLine * Matrix] == "")
				{
					lbFileName.Text = "";
					pbMagnifier.Image = null;
					PreviousPxNo = -1;
				}
				else
				{
					try
					{
						if (pbMagnifier.Image != null)
						{
							pbMagnifier.Image.Dispose();
							pbMagnifier.Image = null;
						}
						pbMagnifier.Image = Image.FromFile(Fn[PxNo + StartLine * Matrix]);
						SetSize();
						lbFileName.Text = LastName(Fn[PxNo + StartLine * Matrix], "y") + " " + FbString(PxNo + StartLine * Matrix) + " " + Fd[PxNo + StartLine * Matrix];
					}
					catch (Exception err)
					{
						MessageBox.Show(err.Message);
					}
				}
				TempImage = Fn[PxNo + StartLine * Matrix];
				return;
			}
			// Past the end of Fn, the view is cleared and TempImage is emptied, so the menu
			// actions do nothing.
			if (PxNo >= Information.UBound(Fn) - StartLine * Matrix + 1)
			{
				lbFileName.Text = "";
				pbMagnifier.Image = null;
				PreviousPxNo = -1;
				TempImage = "";
			}
		}

		/// <summary>
		/// One-shot: each qualifying mouse move restarts the timer, so RockOn runs 70 ms after the
		/// cursor settles.
		/// </summary>
		private void tmRockOn_Tick(object sender, System.EventArgs e)
		{
			tmRockOn.Stop();
			if (PreviousPxNo == -1)
			{
				return;
			}
			RockOn();
		}

		/// <summary>
		/// Snaps the cursor to the centre of PreviousPxNo's cell when it lies inside a central
		/// zone. Example: a 100 px cell with UThreshold 0.8 gives half-widths of 50 * 0.2 = 10, so
		/// the cursor must be within 10 px of the centre on both axes.
		/// </summary>
		private void RockOn()
		{
			int nh = pvHeight / Matrix;
			int nw = pvWidth / Matrix;
			int ch = (Control.MousePosition.Y - pvTop) % nh;
			int cw = (Control.MousePosition.X - pvLeft) % nw;
			int nph = PreviousPxNo % Matrix;
			double thw = nw / 2 * (1.0 - UThreshold);
			double thh = nh / 2 * (1.0 - UThreshold);
			if (System.Math.Abs(ch - nh / 2) < thh && System.Math.Abs(cw - nw / 2) < thw)
			{
				Point cp = new Point(pvLeft + nw * nph + nw / 2, pvTop + nh * (PreviousPxNo / Matrix) + nh / 2);
				Cursor.Position = cp;
			}
		}

		/// <summary>
		/// Row-major cell number. Example: a 400 x 300 grid with Matrix 4 has 100 x 75 cells, so
		/// (250, 160) gives row 2, column 2, cell 2 * 4 + 2 = 10.
		/// </summary>
		private int GetPxNo(int x, int y)
		{
			return y / (pvHeight / Matrix) * Matrix + x / (pvWidth / Matrix);
		}

		private void SetOpacity()
		{
			if (pbMagnifier.Image == null)
			{
				Opacity = 0.2;
				return;
			}
			Opacity = AbsSin(pvWidth, Matrix, Control.MousePosition.X - pvLeft, pvHeight, Matrix, Control.MousePosition.Y - pvTop);
		}

		/// <summary>
		/// Sizes are treated as kilobytes; 1000 or more is divided by 1000 with integer division,
		/// e.g. 2500 gives "2MB".
		/// </summary>
		private string FbString(int c)
		{
			string FbStr = "";
			if (Fb[c] < 1000)
			{
				FbStr = Fb[c].ToString() + "KB";
			}
			else
			{
				FbStr = (Fb[c] / 1000).ToString() + "MB";
			}
			return FbStr;
		}

		/// <summary>
		/// A right click sets PopUpMenu to pause tracking and, when tracing, captures the cell and
		/// raises opacity so the menu acts on the visible file.
		/// </summary>
		private void pbMagnifier_MouseDown(object sender, MouseEventArgs e)
		{

			switch (e.Button)
			{
				case MouseButtons.Left:
					{
						MouseDownState = true;
						PopUpMenu = false;
						tmDisposeClick.Start();

						if (pxDoubleClick)
						{
							Trace = false;
							Opacity = 1.0;
							PxNo = GetPxNo(Control.MousePosition.X - pvLeft, Control.MousePosition.Y - pvTop) + StartLine * Matrix;
							return;
						}

						// Tracing closes on any left click that did not freeze the view; when
						// frozen, the first click only arms DisposeClick and a second one before
						// the timer clears it closes the form.
						if (Trace || DisposeClick)
						{
							if (pbMagnifier.Image != null)
							{
								pbMagnifier.Image.Dispose();
							}
							pbMagnifier.Dispose();
							Dispose(true);
						}

						DisposeClick = true;
						break;
					}
				case MouseButtons.Right:
					{
						PopUpMenu = true;
						if (Trace)
						{
							PxNo = GetPxNo(Control.MousePosition.X - pvLeft, Control.MousePosition.Y - pvTop) + StartLine * Matrix;
							Opacity = 1.0;
						}
						break;
					}
			}
		}

		private void pbMagnifier_MouseUp(object sender, MouseEventArgs e)
		{
			MouseDownState = false;
		}

		private void tmDoubleClick_Tick(object sender, System.EventArgs e)
		{
			tmDoubleClick.Stop();
			pxDoubleClick = false;
		}

		/// <summary>
		/// This timer is never stopped, so the flag is cleared on every 1 s tick after the first
		/// left click.
		/// </summary>
		private void tmDisposeClick_Tick(object sender, System.EventArgs e)
		{
			DisposeClick = false;
		}

		/// <summary>
		/// "y" returns the text after the last directory separator (the file name); any other value
		/// returns the text after the last dot (the extension), e.g. C:\a\b.jpg gives b.jpg or jpg.
		/// </summary>
		private string LastName(string s, string sp)
		{
			string[] d = s.Split('.');

			if (sp == "y")
			{
				d = s.Split(Path.DirectorySeparatorChar);
			}

			int m = d.Length;

			return d[m - 1];
		}

		/// <summary>
		/// The angle is computed in integers before conversion: 180 * division * distance / span
		/// degrees. This puts sine zeros on the cell edges and peaks at the cell centres. Example:
		/// span 400, division 4, distance 50 gives 90 degrees, sin 1, square 1. The smaller squared
		/// value of the two axes is then clamped: above UThreshold it becomes 1, and below
		/// LThreshold or below 0.2 it becomes 0.2.
		/// </summary>
		private double AbsSin(int spanx, int divisionx, int distancex, int spany, int divisiony, int distancey)
		{
			radx = 180 * divisionx * distancex / spanx * Radian;
			radx = System.Math.Abs(System.Math.Sin(radx));

			rady = 180 * divisiony * distancey / spany * Radian;
			rady = System.Math.Abs(System.Math.Sin(rady));
			if (radx < rady)
			{
				AbSn = radx * radx;
			}
			else
			{
				AbSn = rady * rady;
			}

			if (UThreshold < AbSn)
			{
				AbSn = 1.0;
			}
			else if (AbSn < LThreshold)
			{
				AbSn = 0.2;
			}
			else if (AbSn < 0.2)
			{
				AbSn = 0.2;
			}

			if (!Trace)
			{
				AbSn = 1.0;
			}

			return AbSn;
		}

		/// <summary>
		/// A positive delta shrinks by 0.8 and a negative one grows by 1.2.
		/// </summary>
		private void pbMagnifier_MouseWheel(object sender, MouseEventArgs e)
		{
			if (e.Delta > 0)
			{
				mgSizeChange(0.8);
			}
			else if (e.Delta < 0)
			{
				mgSizeChange(1.2);
			}

		}

		/// <summary>
		/// Sizes outside 100 to 20000 px are ignored. Only while tracing is the width capped at
		/// maxWidth, e.g. 400 * 1.2 = 480 becomes 450 when maxWidth is 450.
		/// </summary>
		private void mgSizeChange(double d)
		{
			double m = magWidth;
			if (m * d < 20000 && m * d > 100)
			{
				magWidth = (int)(m * d);
				magHeight = (int)(m * d * magRatio);
				if (Trace && maxWidth < magWidth)
				{
					magWidth = maxWidth;
					magHeight = (int)(maxWidth * magRatio);
				}
				SetSize();
			}
		}

		/// <summary>
		/// A frozen view wider than maxWidth keeps the panel at maxWidth and scrolls. The image is
		/// fitted by aspect ratio: with magWidth 400 and magRatio 0.75, an 800 x 400 image (ratio
		/// 0.5) gets width 398, height 199 and top (300 - 199) / 2 = 50.
		/// </summary>
		private void SetSize()
		{
			if (maxWidth < magWidth && !Trace)
			{
				this.plMagnifier.Width = maxWidth;
				this.plMagnifier.Height = (int)(maxWidth * magRatio);
				this.plMagnifier.AutoScroll = true;
			}
			else if (magWidth <= maxWidth)
			{
				this.plMagnifier.Width = magWidth;
				this.plMagnifier.Height = (int)(magWidth * magRatio);
				this.plMagnifier.AutoScroll = false;
			}

			if (pbMagnifier.Image == null)
			{
				return;
			}

			double d = (double)(pbMagnifier.Image.Size.Height) / (double)(pbMagnifier.Image.Size.Width);

			if (d < magRatio)
			{
				pbMagnifier.Width = magWidth - 2;
				pbMagnifier.Height = (int)((magWidth - 2) * d);
				if (magWidth <= maxWidth)
				{
					pbMagnifier.Left = 0;
					pbMagnifier.Top = (this.plMagnifier.Height - pbMagnifier.Height) / 2;
				}
			}
			else
			{
				pbMagnifier.Height = magHeight - 2;
				pbMagnifier.Width = (int)((magHeight - 2) / d);
				if (magWidth <= maxWidth)
				{
					pbMagnifier.Top = 0;
					pbMagnifier.Left = (this.plMagnifier.Width - pbMagnifier.Width) / 2;
				}
			}

			// The form is 4 px wider than the panel and 20 px taller, leaving room for the
			// file-name label below it.
			this.Width = this.plMagnifier.Width + 4;
			this.Height = this.plMagnifier.Height + 20;
			mw2 = this.Width / 2;
			mh2 = this.Height / 2;

			if (magWidth <= maxWidth)
			{
				base.Left = Control.MousePosition.X - mw2;
				base.Top = Control.MousePosition.Y - mh2;
			}
			else
			{
				pbMagnifier.Left = pbMagnifier.Top = 0;
			}
			lbFileName.Width = this.plMagnifier.Width;
			lbFileName.Top = this.plMagnifier.Height + 4;
		}

		/// <summary>
		/// Each menu action clears PopUpMenu so mouse tracking resumes after the menu closes.
		/// </summary>
		private void mI1_Stretch_Click(object sender, System.EventArgs e)
		{
			mgSizeChange(1.2);
			PopUpMenu = false;
		}

		private void mI2_Shrink_Click(object sender, System.EventArgs e)
		{
			mgSizeChange(0.8);
			PopUpMenu = false;
		}

		/// <summary>
		/// Takes the module handle from this form's window and hooks only the current thread, so
		/// only this thread's windows are affected.
		/// </summary>
		private bool GetCBThook()
		{
			IntPtr cbtHook = GetWindowLong(base.Handle, GWL_HINSTANCE);
			int ThreadID = GetCurrentThreadId();
			hookProc = new tagCBTProc(CBTProc);
			hookProcHandle = SetWindowsHookEx(WH_CBT, hookProc, cbtHook, ThreadID);
			if (hookProcHandle != 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Places the box relative to the longer message, e.g. 30 characters give 60 + 12 + 70 =
		/// 142 px left of the cursor. If the hook cannot be installed it returns Abort without
		/// showing anything.
		/// </summary>
		private DialogResult ShowMb(string com1, string com2, string til, MessageBoxButtons mb, MessageBoxIcon mi)
		{
			int mlen = com1.Length;
			if (com1.Length < com2.Length)
			{
				mlen = com2.Length;
			}
			msgboxleft = mlen * 2 + mlen * 4 / 10 + 70;
			msgboxtop = 90;
			hook = GetCBThook();
			if (!hook)
			{
				return System.Windows.Forms.DialogResult.Abort;
			}
			DialogResult dr = MessageBox.Show(com1 + com2, til, mb, mi);
			hook = false;
			return dr;
		}

		/// <summary>
		/// Checks in order that a folder is given, that it exists, and that no file with the same
		/// name is already there, then copies TempImage under its own file name.
		/// </summary>
		private void FileCopy(string dir)
		{
			if (dir == "")
			{
				msg1 = "コピー先が指定されていません";
				ttl = "コピー中断";
				ShowMb("", msg1, ttl, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				PopUpMenu = false;
				return;
			}

			DirectoryInfo d = new DirectoryInfo(dir);

			if (!d.Exists)
			{
				msg1 = "コピー先のフォルダが存在しません。";
				ttl = "コピー中断";
				ShowMb("", msg1, ttl, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				PopUpMenu = false;
				return;
			}

			if (System.IO.File.Exists(dir + Path.DirectorySeparatorChar + LastName(TempImage, "y")))
			{
				msg1 = TempImage + " は \r\n";
				msg2 = dir + " に存在します。";
				ttl = "コピー中断";
				ShowMb(msg1, msg2, ttl, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				PopUpMenu = false;
				return;
			}

			try
			{
				System.IO.File.Copy(TempImage, dir + Path.DirectorySeparatorChar + LastName(TempImage, "y"));
				msg1 = TempImage + " を \r\n";
				msg2 = dir + " にコピーしました。";
				ttl = "コピー完了";
				if (CopyConfirm)
				{
					ShowMb(msg1, msg2, ttl, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch (Exception err)
			{
				ShowMb("", err.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		private void mI1Copy_Click(object sender, System.EventArgs e)
		{
			FileCopy(CopyDir1);
			PopUpMenu = false;
		}

		private void mI2Copy_Click(object sender, System.EventArgs e)
		{
			FileCopy(CopyDir2);
			PopUpMenu = false;
		}

		private void mI3Copy_Click(object sender, System.EventArgs e)
		{
			FileCopy(CopyDir3);
			PopUpMenu = false;
		}

		private void mI4Copy_Click(object sender, System.EventArgs e)
		{
			FileCopy(CopyDir4);
			PopUpMenu = false;
		}

		/// <summary>
		/// Uses the same first folder as the first entry of the copy menu.
		/// </summary>
		private void mI3_SaveImage_Click(object sender, System.EventArgs e)
		{
			FileCopy(CopyDir1);
			PopUpMenu = false;
		}

		/// <summary>
		/// A move copies the file to CopyDir1, then writes its original path to DeleteFile.txt
		/// (overwriting the previous content), blanks its Fn entry and closes the form; the source
		/// file is not removed here.
		/// </summary>
		private void mI4_MoveImage_Click(object sender, System.EventArgs e)
		{
			if (TempImage == "")
			{
				PopUpMenu = false;
				return;
			}
			if ((System.IO.File.GetAttributes(TempImage) & FileAttributes.ReadOnly) != 0)
			{
				msg2 = " は読み取り専用です。";
				ttl = "ファイル移動中断";
				ShowMb("", TempImage + msg2, ttl, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				PopUpMenu = false;
				return;
			}
			if (CopyDir1 == "")
			{
				msg2 = "移動先が指定されていません";
				ttl = "ファイル移動中断";
				ShowMb("", msg2, ttl, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				PopUpMenu = false;
				return;
			}

			DirectoryInfo d = new DirectoryInfo(CopyDir1);

			if (!d.Exists)
			{
				msg2 = "移動先のフォルダが存在しません。";
				ttl = "ファイル移動中断";
				ShowMb("", msg2, ttl, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				PopUpMenu = false;
				return;
			}

			if (System.IO.File.Exists(CopyDir1 + Path.DirectorySeparatorChar + LastName(TempImage, "y")))
			{
				msg1 = TempImage + " は \r\n";
				msg2 = CopyDir1 + " に存在します。";
				ttl = "ファイル移動中断";
				ShowMb(msg1, msg2, ttl, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				PopUpMenu = false;
				return;
			}

			try
			{
				System.IO.File.Copy(TempImage, CopyDir1 + Path.DirectorySeparatorChar + LastName(TempImage, "y"));

				if (CopyConfirm)
				{
					msg1 = TempImage + " を \r\n";
					msg2 = CopyDir1 + " に移動しました。";
					ttl = "移動完了";
					if (En)
					{
						msg1 = TempImage + "has\r\n";
						msg2 = "Moved to " + CopyDir1;
						ttl = "Finished";
					}
					ShowMb(msg1, msg2, ttl, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}

				StreamWriter sw = System.IO.File.CreateText(CurDir + "\\DeleteFile.txt");
				sw.WriteLine(TempImage);
				sw.Close();
				Fn[PxNo] = "";

				pbMagnifier.Image.Dispose();
				pbMagnifier.Dispose();
				Dispose(true);
			}
			catch (Exception err)
			{
				ShowMb("", err.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
			PopUpMenu = false;
		}

		/// <summary>
		/// Every result other than Cancel goes ahead. The file itself is not deleted here: its path
		/// is written to DeleteFile.txt and its Fn entry is blanked.
		/// </summary>
		private void mI5_DeleteImage_Click(object sender, System.EventArgs e)
		{
			if (TempImage == "")
			{
				PopUpMenu = false;
				return;
			}
			if ((System.IO.File.GetAttributes(TempImage) & FileAttributes.ReadOnly) != 0)
			{
				msg2 = " は読み取り専用です。";
				ttl = "ファイル名変更中断";
				ShowMb("", TempImage + msg2, ttl, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				PopUpMenu = false;
				return;
			}
			msg1 = "";
			msg2 = " を削除します。";
			ttl = "Delete";
			if (ShowMb("", msg1 + Fn[PxNo] + msg2, ttl, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Cancel)
			{
				PopUpMenu = false;
				return;
			}

			StreamWriter sw = System.IO.File.CreateText(CurDir + "\\DeleteFile.txt");
			sw.WriteLine(TempImage);
			sw.Close();

			Fn[PxNo] = "";

			pbMagnifier.Image.Dispose();
			pbMagnifier.Dispose();
			Dispose(true);
		}

		/// <summary>
		/// TopMost is dropped while the input box is open so the box is not hidden behind this
		/// form. An empty reply, which is also what Cancel returns, stops the rename. The extension
		/// must stay the same. The file is copied under the new name in the same folder, and the
		/// old path is recorded in DeleteFile.txt.
		/// </summary>
		private void mI6_ChangeName_Click(object sender, System.EventArgs e)
		{
			if (TempImage == "")
			{
				PopUpMenu = false;
				return;
			}
			if ((System.IO.File.GetAttributes(TempImage) & FileAttributes.ReadOnly) != 0)
			{
				msg2 = " は読み取り専用です。";
				ttl = "ファイル名変更中断";
				ShowMb("", TempImage + msg2, ttl, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				PopUpMenu = false;
				return;
			}

			TopMost = false;
			string ep = LastName(TempImage, "s");
			msg2 = "変更するファイル名を入力して下さい。";
			ttl = "ファイル名変更";

			string fn = Interaction.InputBox(msg2, ttl, LastName(TempImage, "y"), Control.MousePosition.X - msg2.Length * 3 - 280, Control.MousePosition.Y - 120);

			TopMost = true;
			if (fn.Length == 0)
			{
				PopUpMenu = false;
				return;
			}
			if (LastName(fn, "s") != ep)
			{
				msg2 = "拡張子は変更できません";
				ttl = "ファイル名変更中断";
				ShowMb("", msg2, ttl, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				PopUpMenu = false;
				return;
			}

			System.IO.FileInfo fi = new System.IO.FileInfo(TempImage);

			if (System.IO.File.Exists(fi.DirectoryName + Path.DirectorySeparatorChar + fn))
			{
				msg2 = "同じ名前のファイルが存在します";
				ttl = "ファイル名変更中断";
				ShowMb("", msg2, ttl, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				PopUpMenu = false;
				return;
			}
			else
			{
				if (ShowMb("", LastName(TempImage, "y") + " を " + fn + " に変更します。 ", "ファイル名変更確認", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Cancel)
				{
					PopUpMenu = false;
					return;
				}
			}

			try
			{
				fi.CopyTo(fi.DirectoryName + Path.DirectorySeparatorChar + fn);
				StreamWriter sw = System.IO.File.CreateText(CurDir + "\\DeleteFile.txt");
				sw.WriteLine(TempImage);
				sw.Close();
				Fn[PxNo] = "";

				pbMagnifier.Image.Dispose();
				pbMagnifier.Dispose();
				Dispose(true);
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}
	}
}
