/*
 * Shows the image files of a chosen folder as a grid of picture boxes, with a drive and folder
 * tree on the left, paging buttons, a settings panel, a memory-card game and a slide show.
 * Settings live in the SystemPr struct sp: the constructor reads it from a file beside the
 * executable, SetSystemCondition copies it into the controls, and SystemSave writes the controls
 * back when the panel closes or the form is disposed. Selecting a folder runs NewNode, which
 * filters files into the parallel arrays Fn, Fb and Fd. CreateMatrix then builds the cells, and
 * SetPicture fills them from row StartLine. After a resize, layout waits for tmPaintLag and then
 * runs in RearrangeMatrix, and the string Mode stops paint handlers from starting layout again
 * while it runs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace Opacy
{
	public partial class Opacy : System.Windows.Forms.Form
	{
		/// <summary>
		/// Settings record that SystemSave writes whole and the constructor reads back. If a stored
		/// file can no longer be read as this type, the constructor deletes it and Setsp supplies
		/// defaults, so any change that stops old files reading back resets users to defaults.
		/// </summary>
		[Serializable]public struct SystemPr
		{
			public string  Version;
			public string  Reference;
			/// <summary>
			/// Setsp stores a single CreatePassWord result in both PassWord2 and PassWord3.
			/// </summary>
			public string  PassWord2;
			public string  PassWord3;
			/// <summary>
			/// Copy targets and shortcut folders 1-4 hold full paths, while labels and menu items
			/// show only the last segment through LastName. Setsp fills them with the placeholders
			/// "1" to "4".
			/// </summary>
			public string  CopyDir1;
			public string  CopyDir2;
			public string  CopyDir3;
			public string  CopyDir4;
			public string  ShortcutDir1;
			public string  ShortcutDir2;
			public string  ShortcutDir3;
			public string  ShortcutDir4;
			/// <summary>
			/// Saved grid-size spinner value; 0 means GetMatrix chooses the grid from the file
			/// count.
			/// </summary>
			public decimal Matrix;
			/// <summary>
			/// The two thresholds and Acceleration go to Magnifier unchanged as _th1, _th2 and
			/// _accel.
			/// </summary>
			public decimal UThreshold;
			public decimal LThreshold;
			public decimal Acceleration;
			/// <summary>
			/// File-size filter bounds in KB used by NewNode; 0 turns that bound off.
			/// </summary>
			public decimal LImageSize;
			public decimal HImageSize;
			/// <summary>
			/// Game mode (automatic grid): tenths of a second before cards turn back. Grid 1: whole
			/// seconds per slide.
			/// </summary>
			public decimal GameInterval;
			/// <summary>
			/// MaxWidth is the magnifier width spinner. MagWidth is the display width passed to
			/// Magnifier: it is lowered to MaxWidth before each opening and may be replaced from
			/// MagSizePr.txt on activation. MagRatio is a percentage that is divided by 100 to give
			/// an aspect.
			/// </summary>
			public decimal MaxWidth;
			public decimal MagWidth;
			public decimal MagRatio;
			public int Width;
			public int Height;
			/// <summary>
			/// pWidth is the left panel width, kept so it can be restored after a slide show hides
			/// that panel.
			/// </summary>
			public int pWidth;
			public int Left;
			public int Top;
			/// <summary>
			/// Limits checked only for automatic grids: NunberOfFile is a file count and
			/// DataCapacity a size in MB. A value of 0 turns each off.
			/// </summary>
			public int NunberOfFile;
			public int DataCapacity;
			public bool SizeAdjust;
			public bool FDCheck;
			public bool CopyConfirm;
			public bool CopyOnly;
			public bool English;
			public bool FileName;
			public bool Expand;
			public bool AutoRockOn;
			public bool Trace;
			public bool BitMapReduction;
			/// <summary>
			/// One flag per extension group. At least one must stay set, or Veridation blocks
			/// closing the panel and quitting.
			/// </summary>
			public bool bmp;
			public bool emf;
			public bool gif;
			public bool ico;
			public bool jpg;
			public bool png;
			public bool tif;
			public bool wmf;
		}
		/// <summary>
		/// Background loader, used only for the automatic grid. Several paths abort it before
		/// starting new work.
		/// </summary>
		private System.Threading.Thread	SpThread;

		private SystemPr sp = new SystemPr();
		/// <summary>
		/// Grid cells and their overlay text boxes; index i is row i / Matrix, column i % Matrix.
		/// PxClear sets both arrays to null, so readers check for null. tb is created only while
		/// the file-name option is on.
		/// </summary>
		private System.Windows.Forms.PictureBox[] px = new PictureBox[0];
		private System.Windows.Forms.TextBox[] tb	 = new TextBox[0];
		/// <summary>
		/// Working directory captured when the form is created. The MagSizePr.txt and
		/// DeleteFile.txt hand-off files are looked for here.
		/// </summary>
		private string CurDir=System.IO.Directory.GetCurrentDirectory();
		/// <summary>
		/// TempTreeViewDirectory keeps the last selected tree path. NodePath is the folder being
		/// shown, reloaded after settings change or files are deleted.
		/// </summary>
		private string TempTreeViewDirectory="";
		private string NodePath="";

		/// <summary>
		/// Parallel arrays for the folder being shown: full path, size in whole KB, and last-write
		/// short date. One index addresses all three.
		/// </summary>
		private string[] Fn;
		private int[] Fb;
		private string[] Fd;
		
		/// <summary>
		/// Layout state. It is "Busy" while cells are built or loaded, "initialize" during load,
		/// and "PutBackPanel1" or "Rearrange" while the left panel or grid is changing. Opacy_Paint
		/// ignores paints in those states, so the code's own resizing does not loop.
		/// </summary>
		private string Mode="";

		/// <summary>
		/// Case-insensitive name filter typed into the file-name box; empty matches every file.
		/// </summary>
		private string KeyWord="";

		/// <summary>
		/// The title setters reassign these captions, so messages follow the interface language.
		/// </summary>
		private string CaptionSelectAnyFolder = "Select Any Folder";
		private string CaptionNoPicture = "No Picture";

		/// <summary>
		/// Passed to Magnifier as its language argument.
		/// </summary>
		private string Language = "jp";

		/// <summary>
		/// Each cell's grid origin and the shared cell size, kept so cells shrunk by ImageAdj can
		/// be put back in their slot.
		/// </summary>
		int[] pxleft;
		int[] pxtop;
		int pl1width=0;
		/// <summary>
		/// Pixels the left panel and the form grow while the pointer is over the tree.
		/// </summary>
		int pl1widthplus=70;
		int pxwidth=0;
		int pxheight=0;

		/// <summary>
		/// Matrix is the number of cells per side in use, which differs from nmUDmatrix when that
		/// is 0 and GetMatrix picks a size. StartLine is the first row shown and moves by whole
		/// pages of Matrix rows, so file index StartLine*Matrix sits in the top-left cell.
		/// </summary>
		int Matrix=0;
		int StartLine=0;
		/// <summary>
		/// Game counters: clicks made, elapsed time held as a clock value, and the start time.
		/// </summary>
		int GameCount=0;
		System.DateTime GamePassTime;
		System.DateTime GameStartTime;

		/// <summary>
		/// Cell height over width, compared in ImageAdj with each image's own ratio.
		/// </summary>
		double PxAspect;

		/// <summary>
		/// fmMag holds the magnifier opened most recently; KeyCheck is passed as its first
		/// argument.
		/// </summary>
		Magnifier fmMag;
		bool KeyCheck=true;
		/// <summary>
		/// True while the tree panel is widened, so widening and restoring each run once.
		/// </summary>
		bool plWiden=false;

		Panel panel1;
		Splitter splitter1;
		Panel panel3;
		Button bnQuit;
		Panel panelview;
		TreeView treeView1;
		Button bnScrollUp;
		Button bnScrollDown;
		ImageList imageList1;
		Splitter splitter2;
		GroupBox gbMatrix;
		Panel panel5;
		TextBox tbFileName;
		GroupBox gbImageSizeAdjust;
		GroupBox gbAccelaration;
		GroupBox gbSizeOfMagnifier;
		GroupBox gbThreshold;
		Label lbMagnifierWidth;
		Button bnSystem;
		Panel plSystem;
		System.Windows.Forms.Timer tmPaintLag;
		ProgressBar progressBar1;
		CheckBox cbGame;
		System.Windows.Forms.Timer tmGameTurnOver;
		System.Windows.Forms.Timer tmGamePassTime;
		CheckBox cbbmp;
		CheckBox cbico;
		CheckBox cbjpg;
		CheckBox cbgif;
		CheckBox cbemf;
		CheckBox cbpng;
		CheckBox cbtif;
		CheckBox cbwmf;
		GroupBox gbAppend;
		NumericUpDown nmUDGame;
		NumericUpDown nmUDaccel;
		NumericUpDown nmUDUthresh;
		NumericUpDown nmUDLthresh;
		NumericUpDown nmUDmatrix;
		NumericUpDown nmUDmw;
		Panel pltreeview;
		ToolTip toolTipAs;
		GroupBox gbGame;
		Panel plFileName;
		TextBox tbReference;
		GroupBox gbReference;
		ContextMenu contextMenu1;
		MenuItem cmI1CopyPath;
		MenuItem cmI1_1;
		MenuItem cmI1_2;
		MenuItem cmI1_3;
		MenuItem cmI1_4;
		MenuItem cmI2ShortcutPath;
		MenuItem cmI2_1;
		MenuItem cmI2_2;
		MenuItem cmI2_3;
		MenuItem cmI2_4;
		Button bnShortcutDir4;
		Button bnShortcutDir3;
		Button bnShortcutDir2;
		Button bnShortcutDir1;
		Panel plShortcutDir;
		Label lblCopyDir1;
		Label lblCopyDir2;
		Label lblCopyDir4;
		Label lblCopyDir3;
		Label lblShortcutDir4;
		Label lblShortcutDir3;
		Label lblShortcutDir2;
		Label lblShortcutDir1;
		GroupBox gbCopyDirectory;
		GroupBox gbShortcutDirectory;
		Label lbMagnifierRatio;
		NumericUpDown nmUDmr;
		GroupBox gbCapacity;
		NumericUpDown nmUDdcp;
		NumericUpDown nmUDnof;
		NumericUpDown nmUDImageSizeL;
		NumericUpDown nmUDImageSizeU;
		Label label1;
		Label label6;
		RichTextBox tbHelp;
		System.Windows.Forms.Timer tmSlideShow;
		Label lblGame;
		CheckBox cbFDDrive;
		CheckBox cbImageCompress;
		CheckBox cbImageSizeAdjust;
		CheckBox cbCopyConfirm;
		CheckBox cbCopyOnly;
		GroupBox groupBox1;
		Label label3;
		GroupBox gbOption;
		CheckBox cbFileName;
		CheckBox cbExpand;
		CheckBox cbAutoRockOn;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Reads the saved settings before any handler runs. An unreadable settings file is deleted
		/// and replaced by defaults, so start-up continues. Each shortcut button then gets its
		/// folder path as a tooltip.
		/// </summary>
		public Opacy()
		{
			InitializeComponent();

			// No settings file yet, so start from the defaults in Setsp.
			if(!File.Exists(Application.StartupPath + @"\SystemPr"))
			{
				Setsp();
			}
			else
			{
				c_Bfs By = new c_Bfs(Application.StartupPath + @"\SystemPr");
				try
				{
					sp = (SystemPr)By.Read();
					By.Dispose();
				}
				catch
				{
					// Any read or cast failure lands here. The bad file is removed so the next
					// SystemSave writes a fresh one.
					File.Delete(Application.StartupPath + @"\SystemPr");
					By.Dispose();
					Setsp();
				}
			}
			if(sp.ShortcutDir1!="")
				toolTipAs.SetToolTip(bnShortcutDir1,sp.ShortcutDir1);
			if(sp.ShortcutDir2!="")
				toolTipAs.SetToolTip(bnShortcutDir2,sp.ShortcutDir2);
			if(sp.ShortcutDir3!="")
				toolTipAs.SetToolTip(bnShortcutDir3,sp.ShortcutDir3);
			if(sp.ShortcutDir4!="")
				toolTipAs.SetToolTip(bnShortcutDir4,sp.ShortcutDir4);
		}

		/// <summary>
		/// Every disposing path saves settings first, including the Dispose call made by bnQuit.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				SystemSave();
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Opacy));
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.pltreeview = new System.Windows.Forms.Panel();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.cmI1CopyPath = new System.Windows.Forms.MenuItem();
			this.cmI1_1 = new System.Windows.Forms.MenuItem();
			this.cmI1_2 = new System.Windows.Forms.MenuItem();
			this.cmI1_3 = new System.Windows.Forms.MenuItem();
			this.cmI1_4 = new System.Windows.Forms.MenuItem();
			this.cmI2ShortcutPath = new System.Windows.Forms.MenuItem();
			this.cmI2_1 = new System.Windows.Forms.MenuItem();
			this.cmI2_2 = new System.Windows.Forms.MenuItem();
			this.cmI2_3 = new System.Windows.Forms.MenuItem();
			this.cmI2_4 = new System.Windows.Forms.MenuItem();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.plShortcutDir = new System.Windows.Forms.Panel();
			this.bnShortcutDir4 = new System.Windows.Forms.Button();
			this.bnShortcutDir3 = new System.Windows.Forms.Button();
			this.bnShortcutDir2 = new System.Windows.Forms.Button();
			this.bnShortcutDir1 = new System.Windows.Forms.Button();
			this.plFileName = new System.Windows.Forms.Panel();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.tbFileName = new System.Windows.Forms.TextBox();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.panel3 = new System.Windows.Forms.Panel();
			this.bnScrollUp = new System.Windows.Forms.Button();
			this.bnScrollDown = new System.Windows.Forms.Button();
			this.bnSystem = new System.Windows.Forms.Button();
			this.bnQuit = new System.Windows.Forms.Button();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelview = new System.Windows.Forms.Panel();
			this.plSystem = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.gbOption = new System.Windows.Forms.GroupBox();
			this.cbExpand = new System.Windows.Forms.CheckBox();
			this.cbFileName = new System.Windows.Forms.CheckBox();
			this.cbCopyOnly = new System.Windows.Forms.CheckBox();
			this.cbCopyConfirm = new System.Windows.Forms.CheckBox();
			this.cbImageSizeAdjust = new System.Windows.Forms.CheckBox();
			this.cbImageCompress = new System.Windows.Forms.CheckBox();
			this.cbFDDrive = new System.Windows.Forms.CheckBox();
			this.tbHelp = new System.Windows.Forms.RichTextBox();
			this.gbCapacity = new System.Windows.Forms.GroupBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.nmUDdcp = new System.Windows.Forms.NumericUpDown();
			this.nmUDnof = new System.Windows.Forms.NumericUpDown();
			this.gbCopyDirectory = new System.Windows.Forms.GroupBox();
			this.lblCopyDir4 = new System.Windows.Forms.Label();
			this.lblCopyDir3 = new System.Windows.Forms.Label();
			this.lblCopyDir2 = new System.Windows.Forms.Label();
			this.lblCopyDir1 = new System.Windows.Forms.Label();
			this.gbReference = new System.Windows.Forms.GroupBox();
			this.tbReference = new System.Windows.Forms.TextBox();
			this.gbGame = new System.Windows.Forms.GroupBox();
			this.lblGame = new System.Windows.Forms.Label();
			this.nmUDGame = new System.Windows.Forms.NumericUpDown();
			this.cbGame = new System.Windows.Forms.CheckBox();
			this.gbAppend = new System.Windows.Forms.GroupBox();
			this.cbwmf = new System.Windows.Forms.CheckBox();
			this.cbtif = new System.Windows.Forms.CheckBox();
			this.cbpng = new System.Windows.Forms.CheckBox();
			this.cbjpg = new System.Windows.Forms.CheckBox();
			this.cbico = new System.Windows.Forms.CheckBox();
			this.cbemf = new System.Windows.Forms.CheckBox();
			this.cbgif = new System.Windows.Forms.CheckBox();
			this.cbbmp = new System.Windows.Forms.CheckBox();
			this.gbImageSizeAdjust = new System.Windows.Forms.GroupBox();
			this.nmUDImageSizeU = new System.Windows.Forms.NumericUpDown();
			this.nmUDImageSizeL = new System.Windows.Forms.NumericUpDown();
			this.gbAccelaration = new System.Windows.Forms.GroupBox();
			this.nmUDaccel = new System.Windows.Forms.NumericUpDown();
			this.gbSizeOfMagnifier = new System.Windows.Forms.GroupBox();
			this.nmUDmr = new System.Windows.Forms.NumericUpDown();
			this.nmUDmw = new System.Windows.Forms.NumericUpDown();
			this.lbMagnifierRatio = new System.Windows.Forms.Label();
			this.lbMagnifierWidth = new System.Windows.Forms.Label();
			this.gbShortcutDirectory = new System.Windows.Forms.GroupBox();
			this.lblShortcutDir4 = new System.Windows.Forms.Label();
			this.lblShortcutDir3 = new System.Windows.Forms.Label();
			this.lblShortcutDir2 = new System.Windows.Forms.Label();
			this.lblShortcutDir1 = new System.Windows.Forms.Label();
			this.gbThreshold = new System.Windows.Forms.GroupBox();
			this.nmUDLthresh = new System.Windows.Forms.NumericUpDown();
			this.nmUDUthresh = new System.Windows.Forms.NumericUpDown();
			this.gbMatrix = new System.Windows.Forms.GroupBox();
			this.nmUDmatrix = new System.Windows.Forms.NumericUpDown();
			this.tmPaintLag = new System.Windows.Forms.Timer(this.components);
			this.tmGameTurnOver = new System.Windows.Forms.Timer(this.components);
			this.tmGamePassTime = new System.Windows.Forms.Timer(this.components);
			this.toolTipAs = new System.Windows.Forms.ToolTip(this.components);
			this.tmSlideShow = new System.Windows.Forms.Timer(this.components);
			this.cbAutoRockOn = new System.Windows.Forms.CheckBox();
			this.panel1.SuspendLayout();
			this.panel5.SuspendLayout();
			this.pltreeview.SuspendLayout();
			this.plShortcutDir.SuspendLayout();
			this.plFileName.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panelview.SuspendLayout();
			this.plSystem.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.gbOption.SuspendLayout();
			this.gbCapacity.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmUDdcp)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nmUDnof)).BeginInit();
			this.gbCopyDirectory.SuspendLayout();
			this.gbReference.SuspendLayout();
			this.gbGame.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmUDGame)).BeginInit();
			this.gbAppend.SuspendLayout();
			this.gbImageSizeAdjust.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmUDImageSizeU)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nmUDImageSizeL)).BeginInit();
			this.gbAccelaration.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmUDaccel)).BeginInit();
			this.gbSizeOfMagnifier.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmUDmr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nmUDmw)).BeginInit();
			this.gbShortcutDirectory.SuspendLayout();
			this.gbThreshold.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmUDLthresh)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nmUDUthresh)).BeginInit();
			this.gbMatrix.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nmUDmatrix)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel5);
			this.panel1.Controls.Add(this.splitter2);
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(120, 321);
			this.panel1.TabIndex = 1;
			// 
			// panel5
			// 
			this.panel5.Controls.Add(this.pltreeview);
			this.panel5.Controls.Add(this.plShortcutDir);
			this.panel5.Controls.Add(this.plFileName);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel5.Location = new System.Drawing.Point(0, 0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(120, 223);
			this.panel5.TabIndex = 5;
			// 
			// pltreeview
			// 
			this.pltreeview.Controls.Add(this.treeView1);
			this.pltreeview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pltreeview.Location = new System.Drawing.Point(0, 0);
			this.pltreeview.Name = "pltreeview";
			this.pltreeview.Size = new System.Drawing.Size(120, 191);
			this.pltreeview.TabIndex = 19;
			// 
			// treeView1
			// 
			this.treeView1.BackColor = System.Drawing.Color.Gainsboro;
			this.treeView1.ContextMenu = this.contextMenu1;
			this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView1.ImageList = this.imageList1;
			this.treeView1.Indent = 19;
			this.treeView1.Location = new System.Drawing.Point(0, 0);
			this.treeView1.Name = "treeView1";
			this.treeView1.SelectedImageIndex = 1;
			this.treeView1.Size = new System.Drawing.Size(120, 191);
			this.treeView1.TabIndex = 16;
			this.treeView1.MouseEnter += new System.EventHandler(this.treeView1_MouseEnter);
			this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
			this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
			this.treeView1.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView1_BeforeExpand);
			this.treeView1.MouseLeave += new System.EventHandler(this.treeView1_MouseLeave);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.cmI1CopyPath,
																						 this.cmI2ShortcutPath});
			// 
			// cmI1CopyPath
			// 
			this.cmI1CopyPath.Index = 0;
			this.cmI1CopyPath.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.cmI1_1,
																						 this.cmI1_2,
																						 this.cmI1_3,
																						 this.cmI1_4});
			this.cmI1CopyPath.Text = "CopyPath";
			// 
			// cmI1_1
			// 
			this.cmI1_1.Index = 0;
			this.cmI1_1.Text = "1";
			this.cmI1_1.Click += new System.EventHandler(this.cmI1_1_Click);
			// 
			// cmI1_2
			// 
			this.cmI1_2.Index = 1;
			this.cmI1_2.Text = "2";
			this.cmI1_2.Click += new System.EventHandler(this.cmI1_2_Click);
			// 
			// cmI1_3
			// 
			this.cmI1_3.Index = 2;
			this.cmI1_3.Text = "3";
			this.cmI1_3.Click += new System.EventHandler(this.cmI1_3_Click);
			// 
			// cmI1_4
			// 
			this.cmI1_4.Index = 3;
			this.cmI1_4.Text = "4";
			this.cmI1_4.Click += new System.EventHandler(this.cmI1_4_Click);
			// 
			// cmI2ShortcutPath
			// 
			this.cmI2ShortcutPath.Index = 1;
			this.cmI2ShortcutPath.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							 this.cmI2_1,
																							 this.cmI2_2,
																							 this.cmI2_3,
																							 this.cmI2_4});
			this.cmI2ShortcutPath.Text = "ShortcutPuth";
			// 
			// cmI2_1
			// 
			this.cmI2_1.Index = 0;
			this.cmI2_1.Text = "1";
			this.cmI2_1.Click += new System.EventHandler(this.cmI2_1_Click);
			// 
			// cmI2_2
			// 
			this.cmI2_2.Index = 1;
			this.cmI2_2.Text = "2";
			this.cmI2_2.Click += new System.EventHandler(this.cmI2_2_Click);
			// 
			// cmI2_3
			// 
			this.cmI2_3.Index = 2;
			this.cmI2_3.Text = "3";
			this.cmI2_3.Click += new System.EventHandler(this.cmI2_3_Click);
			// 
			// cmI2_4
			// 
			this.cmI2_4.Index = 3;
			this.cmI2_4.Text = "4";
			this.cmI2_4.Click += new System.EventHandler(this.cmI2_4_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			// 
			// plShortcutDir
			// 
			this.plShortcutDir.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.plShortcutDir.Controls.Add(this.bnShortcutDir4);
			this.plShortcutDir.Controls.Add(this.bnShortcutDir3);
			this.plShortcutDir.Controls.Add(this.bnShortcutDir2);
			this.plShortcutDir.Controls.Add(this.bnShortcutDir1);
			this.plShortcutDir.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.plShortcutDir.Location = new System.Drawing.Point(0, 191);
			this.plShortcutDir.Name = "plShortcutDir";
			this.plShortcutDir.Size = new System.Drawing.Size(120, 12);
			this.plShortcutDir.TabIndex = 18;
			// 
			// bnShortcutDir4
			// 
			this.bnShortcutDir4.Dock = System.Windows.Forms.DockStyle.Left;
			this.bnShortcutDir4.Location = new System.Drawing.Point(84, 0);
			this.bnShortcutDir4.Name = "bnShortcutDir4";
			this.bnShortcutDir4.Size = new System.Drawing.Size(32, 8);
			this.bnShortcutDir4.TabIndex = 20;
			this.bnShortcutDir4.Click += new System.EventHandler(this.bnShortcut_Click);
			// 
			// bnShortcutDir3
			// 
			this.bnShortcutDir3.Dock = System.Windows.Forms.DockStyle.Left;
			this.bnShortcutDir3.Location = new System.Drawing.Point(56, 0);
			this.bnShortcutDir3.Name = "bnShortcutDir3";
			this.bnShortcutDir3.Size = new System.Drawing.Size(28, 8);
			this.bnShortcutDir3.TabIndex = 19;
			this.bnShortcutDir3.Click += new System.EventHandler(this.bnShortcut_Click);
			// 
			// bnShortcutDir2
			// 
			this.bnShortcutDir2.Dock = System.Windows.Forms.DockStyle.Left;
			this.bnShortcutDir2.Location = new System.Drawing.Point(28, 0);
			this.bnShortcutDir2.Name = "bnShortcutDir2";
			this.bnShortcutDir2.Size = new System.Drawing.Size(28, 8);
			this.bnShortcutDir2.TabIndex = 18;
			this.bnShortcutDir2.Click += new System.EventHandler(this.bnShortcut_Click);
			// 
			// bnShortcutDir1
			// 
			this.bnShortcutDir1.Dock = System.Windows.Forms.DockStyle.Left;
			this.bnShortcutDir1.Location = new System.Drawing.Point(0, 0);
			this.bnShortcutDir1.Name = "bnShortcutDir1";
			this.bnShortcutDir1.Size = new System.Drawing.Size(28, 8);
			this.bnShortcutDir1.TabIndex = 17;
			this.bnShortcutDir1.Click += new System.EventHandler(this.bnShortcut_Click);
			// 
			// plFileName
			// 
			this.plFileName.Controls.Add(this.progressBar1);
			this.plFileName.Controls.Add(this.tbFileName);
			this.plFileName.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.plFileName.Location = new System.Drawing.Point(0, 203);
			this.plFileName.Name = "plFileName";
			this.plFileName.Size = new System.Drawing.Size(120, 20);
			this.plFileName.TabIndex = 0;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(1, 1);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(120, 18);
			this.progressBar1.TabIndex = 38;
			this.progressBar1.Visible = false;
			// 
			// tbFileName
			// 
			this.tbFileName.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tbFileName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbFileName.Location = new System.Drawing.Point(0, 0);
			this.tbFileName.Name = "tbFileName";
			this.tbFileName.Size = new System.Drawing.Size(120, 19);
			this.tbFileName.TabIndex = 37;
			this.tbFileName.Text = "select any folder";
			this.tbFileName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.tbFileName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbFileName_KeyDown);
			this.tbFileName.MouseEnter += new System.EventHandler(this.another_MouseEnter);
			// 
			// splitter2
			// 
			this.splitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter2.Enabled = false;
			this.splitter2.Location = new System.Drawing.Point(0, 223);
			this.splitter2.Name = "splitter2";
			this.splitter2.Size = new System.Drawing.Size(120, 2);
			this.splitter2.TabIndex = 4;
			this.splitter2.TabStop = false;
			// 
			// panel3
			// 
			this.panel3.BackColor = System.Drawing.SystemColors.ControlLight;
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel3.Controls.Add(this.bnScrollUp);
			this.panel3.Controls.Add(this.bnScrollDown);
			this.panel3.Controls.Add(this.bnSystem);
			this.panel3.Controls.Add(this.bnQuit);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(0, 225);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(120, 96);
			this.panel3.TabIndex = 3;
			// 
			// bnScrollUp
			// 
			this.bnScrollUp.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bnScrollUp.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.bnScrollUp.Location = new System.Drawing.Point(0, 0);
			this.bnScrollUp.Name = "bnScrollUp";
			this.bnScrollUp.Size = new System.Drawing.Size(116, 23);
			this.bnScrollUp.TabIndex = 39;
			this.bnScrollUp.Text = " Up    △";
			this.bnScrollUp.Click += new System.EventHandler(this.bnScrollUp_Click);
			this.bnScrollUp.MouseEnter += new System.EventHandler(this.bnScrollUp_MouseEnter);
			// 
			// bnScrollDown
			// 
			this.bnScrollDown.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bnScrollDown.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.bnScrollDown.Location = new System.Drawing.Point(0, 23);
			this.bnScrollDown.Name = "bnScrollDown";
			this.bnScrollDown.Size = new System.Drawing.Size(116, 23);
			this.bnScrollDown.TabIndex = 38;
			this.bnScrollDown.Text = " Down ▽";
			this.bnScrollDown.Click += new System.EventHandler(this.bnScrollDown_Click);
			// 
			// bnSystem
			// 
			this.bnSystem.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bnSystem.Location = new System.Drawing.Point(0, 46);
			this.bnSystem.Name = "bnSystem";
			this.bnSystem.Size = new System.Drawing.Size(116, 23);
			this.bnSystem.TabIndex = 37;
			this.bnSystem.Text = "SystemPanel Open";
			this.bnSystem.Click += new System.EventHandler(this.bnSystem_Click);
			// 
			// bnQuit
			// 
			this.bnQuit.BackColor = System.Drawing.Color.DarkGray;
			this.bnQuit.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bnQuit.Location = new System.Drawing.Point(0, 69);
			this.bnQuit.Name = "bnQuit";
			this.bnQuit.Size = new System.Drawing.Size(116, 23);
			this.bnQuit.TabIndex = 36;
			this.bnQuit.Text = "Application Close";
			this.bnQuit.Click += new System.EventHandler(this.bnQuit_Click);
			// 
			// splitter1
			// 
			this.splitter1.BackColor = System.Drawing.SystemColors.Control;
			this.splitter1.Location = new System.Drawing.Point(120, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(2, 321);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			this.splitter1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.splitter1_MouseUp);
			// 
			// panelview
			// 
			this.panelview.BackColor = System.Drawing.Color.DimGray;
			this.panelview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelview.Controls.Add(this.plSystem);
			this.panelview.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelview.Location = new System.Drawing.Point(122, 0);
			this.panelview.Name = "panelview";
			this.panelview.Size = new System.Drawing.Size(426, 321);
			this.panelview.TabIndex = 3;
			this.panelview.Paint += new System.Windows.Forms.PaintEventHandler(this.panelview_Paint);
			this.panelview.MouseEnter += new System.EventHandler(this.another_MouseEnter);
			// 
			// plSystem
			// 
			this.plSystem.BackColor = System.Drawing.Color.LightGray;
			this.plSystem.Controls.Add(this.groupBox1);
			this.plSystem.Controls.Add(this.gbOption);
			this.plSystem.Controls.Add(this.tbHelp);
			this.plSystem.Controls.Add(this.gbCapacity);
			this.plSystem.Controls.Add(this.gbCopyDirectory);
			this.plSystem.Controls.Add(this.gbReference);
			this.plSystem.Controls.Add(this.gbGame);
			this.plSystem.Controls.Add(this.gbAppend);
			this.plSystem.Controls.Add(this.gbImageSizeAdjust);
			this.plSystem.Controls.Add(this.gbAccelaration);
			this.plSystem.Controls.Add(this.gbSizeOfMagnifier);
			this.plSystem.Controls.Add(this.gbShortcutDirectory);
			this.plSystem.Controls.Add(this.gbThreshold);
			this.plSystem.Controls.Add(this.gbMatrix);
			this.plSystem.Dock = System.Windows.Forms.DockStyle.Fill;
			this.plSystem.Location = new System.Drawing.Point(0, 0);
			this.plSystem.Name = "plSystem";
			this.plSystem.Size = new System.Drawing.Size(422, 317);
			this.plSystem.TabIndex = 2;
			this.plSystem.Visible = false;
			// 
			// groupBox1
			// 
			this.groupBox1.BackColor = System.Drawing.Color.LightGray;
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Location = new System.Drawing.Point(372, 4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(48, 62);
			this.groupBox1.TabIndex = 42;
			this.groupBox1.TabStop = false;
			// 
			// label3
			// 
			this.label3.BackColor = System.Drawing.Color.Gainsboro;
			this.label3.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.label3.Location = new System.Drawing.Point(4, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(40, 50);
			this.label3.TabIndex = 0;
			this.label3.Text = "Opacy v2.3 2005 10";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// gbOption
			// 
			this.gbOption.BackColor = System.Drawing.Color.LightGray;
			this.gbOption.Controls.Add(this.cbAutoRockOn);
			this.gbOption.Controls.Add(this.cbExpand);
			this.gbOption.Controls.Add(this.cbFileName);
			this.gbOption.Controls.Add(this.cbCopyOnly);
			this.gbOption.Controls.Add(this.cbCopyConfirm);
			this.gbOption.Controls.Add(this.cbImageSizeAdjust);
			this.gbOption.Controls.Add(this.cbImageCompress);
			this.gbOption.Controls.Add(this.cbFDDrive);
			this.gbOption.Location = new System.Drawing.Point(284, 68);
			this.gbOption.Name = "gbOption";
			this.gbOption.Size = new System.Drawing.Size(136, 80);
			this.gbOption.TabIndex = 41;
			this.gbOption.TabStop = false;
			this.gbOption.Text = "Option";
			// 
			// cbExpand
			// 
			this.cbExpand.Checked = true;
			this.cbExpand.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbExpand.Location = new System.Drawing.Point(4, 60);
			this.cbExpand.Name = "cbExpand";
			this.cbExpand.Size = new System.Drawing.Size(64, 18);
			this.cbExpand.TabIndex = 48;
			this.cbExpand.Text = "Expand";
			// 
			// cbFileName
			// 
			this.cbFileName.BackColor = System.Drawing.Color.LightGray;
			this.cbFileName.Location = new System.Drawing.Point(68, 44);
			this.cbFileName.Name = "cbFileName";
			this.cbFileName.Size = new System.Drawing.Size(64, 18);
			this.cbFileName.TabIndex = 47;
			this.cbFileName.Text = "FName";
			this.cbFileName.CheckedChanged += new System.EventHandler(this.cbFileName_CheckedChanged);
			// 
			// cbCopyOnly
			// 
			this.cbCopyOnly.BackColor = System.Drawing.Color.LightGray;
			this.cbCopyOnly.Location = new System.Drawing.Point(68, 28);
			this.cbCopyOnly.Name = "cbCopyOnly";
			this.cbCopyOnly.Size = new System.Drawing.Size(64, 18);
			this.cbCopyOnly.TabIndex = 46;
			this.cbCopyOnly.Text = "Copy";
			// 
			// cbCopyConfirm
			// 
			this.cbCopyConfirm.BackColor = System.Drawing.Color.LightGray;
			this.cbCopyConfirm.Checked = true;
			this.cbCopyConfirm.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbCopyConfirm.Location = new System.Drawing.Point(68, 12);
			this.cbCopyConfirm.Name = "cbCopyConfirm";
			this.cbCopyConfirm.Size = new System.Drawing.Size(64, 18);
			this.cbCopyConfirm.TabIndex = 45;
			this.cbCopyConfirm.Text = "Confirm";
			// 
			// cbImageSizeAdjust
			// 
			this.cbImageSizeAdjust.BackColor = System.Drawing.Color.LightGray;
			this.cbImageSizeAdjust.Location = new System.Drawing.Point(4, 12);
			this.cbImageSizeAdjust.Name = "cbImageSizeAdjust";
			this.cbImageSizeAdjust.Size = new System.Drawing.Size(64, 18);
			this.cbImageSizeAdjust.TabIndex = 44;
			this.cbImageSizeAdjust.Text = "Adjust";
			this.cbImageSizeAdjust.CheckedChanged += new System.EventHandler(this.cbImageSizeAdjust_CheckedChanged);
			// 
			// cbImageCompress
			// 
			this.cbImageCompress.BackColor = System.Drawing.Color.LightGray;
			this.cbImageCompress.Checked = true;
			this.cbImageCompress.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbImageCompress.Location = new System.Drawing.Point(4, 28);
			this.cbImageCompress.Name = "cbImageCompress";
			this.cbImageCompress.Size = new System.Drawing.Size(64, 18);
			this.cbImageCompress.TabIndex = 43;
			this.cbImageCompress.Text = "Speed";
			this.cbImageCompress.CheckedChanged += new System.EventHandler(this.cbImageCompress_CheckedChanged);
			// 
			// cbFDDrive
			// 
			this.cbFDDrive.Location = new System.Drawing.Point(4, 44);
			this.cbFDDrive.Name = "cbFDDrive";
			this.cbFDDrive.Size = new System.Drawing.Size(64, 18);
			this.cbFDDrive.TabIndex = 41;
			this.cbFDDrive.Text = "FDisk";
			// 
			// tbHelp
			// 
			this.tbHelp.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tbHelp.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.tbHelp.Location = new System.Drawing.Point(0, 189);
			this.tbHelp.Name = "tbHelp";
			this.tbHelp.Size = new System.Drawing.Size(422, 128);
			this.tbHelp.TabIndex = 40;
			this.tbHelp.Text = "";
			// 
			// gbCapacity
			// 
			this.gbCapacity.BackColor = System.Drawing.Color.LightGray;
			this.gbCapacity.Controls.Add(this.label6);
			this.gbCapacity.Controls.Add(this.label1);
			this.gbCapacity.Controls.Add(this.nmUDdcp);
			this.gbCapacity.Controls.Add(this.nmUDnof);
			this.gbCapacity.Location = new System.Drawing.Point(284, 4);
			this.gbCapacity.Name = "gbCapacity";
			this.gbCapacity.Size = new System.Drawing.Size(84, 62);
			this.gbCapacity.TabIndex = 37;
			this.gbCapacity.TabStop = false;
			this.gbCapacity.Text = "Capacity";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(52, 40);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(28, 12);
			this.label6.TabIndex = 11;
			this.label6.Text = "MB";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(52, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(28, 12);
			this.label1.TabIndex = 10;
			this.label1.Text = "files";
			// 
			// nmUDdcp
			// 
			this.nmUDdcp.Location = new System.Drawing.Point(8, 38);
			this.nmUDdcp.Maximum = new System.Decimal(new int[] {999, 0, 0, 0});
			this.nmUDdcp.Name = "nmUDdcp";
			this.nmUDdcp.Size = new System.Drawing.Size(44, 19);
			this.nmUDdcp.TabIndex = 7;
			this.nmUDdcp.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// nmUDnof
			// 
			this.nmUDnof.Location = new System.Drawing.Point(8, 16);
			this.nmUDnof.Maximum = new System.Decimal(new int[] {999, 0, 0, 0});
			this.nmUDnof.Name = "nmUDnof";
			this.nmUDnof.Size = new System.Drawing.Size(44, 19);
			this.nmUDnof.TabIndex = 6;
			this.nmUDnof.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// gbCopyDirectory
			// 
			this.gbCopyDirectory.BackColor = System.Drawing.Color.LightGray;
			this.gbCopyDirectory.Controls.Add(this.lblCopyDir4);
			this.gbCopyDirectory.Controls.Add(this.lblCopyDir3);
			this.gbCopyDirectory.Controls.Add(this.lblCopyDir2);
			this.gbCopyDirectory.Controls.Add(this.lblCopyDir1);
			this.gbCopyDirectory.Location = new System.Drawing.Point(8, 4);
			this.gbCopyDirectory.Name = "gbCopyDirectory";
			this.gbCopyDirectory.Size = new System.Drawing.Size(272, 30);
			this.gbCopyDirectory.TabIndex = 30;
			this.gbCopyDirectory.TabStop = false;
			this.gbCopyDirectory.Text = "Copy/MoveFolder 1-4";
			// 
			// lblCopyDir4
			// 
			this.lblCopyDir4.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lblCopyDir4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblCopyDir4.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblCopyDir4.Location = new System.Drawing.Point(202, 12);
			this.lblCopyDir4.Name = "lblCopyDir4";
			this.lblCopyDir4.Size = new System.Drawing.Size(65, 14);
			this.lblCopyDir4.TabIndex = 42;
			// 
			// lblCopyDir3
			// 
			this.lblCopyDir3.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lblCopyDir3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblCopyDir3.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblCopyDir3.Location = new System.Drawing.Point(136, 12);
			this.lblCopyDir3.Name = "lblCopyDir3";
			this.lblCopyDir3.Size = new System.Drawing.Size(65, 14);
			this.lblCopyDir3.TabIndex = 41;
			// 
			// lblCopyDir2
			// 
			this.lblCopyDir2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lblCopyDir2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblCopyDir2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblCopyDir2.Location = new System.Drawing.Point(70, 12);
			this.lblCopyDir2.Name = "lblCopyDir2";
			this.lblCopyDir2.Size = new System.Drawing.Size(65, 14);
			this.lblCopyDir2.TabIndex = 40;
			// 
			// lblCopyDir1
			// 
			this.lblCopyDir1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lblCopyDir1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblCopyDir1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblCopyDir1.Location = new System.Drawing.Point(4, 12);
			this.lblCopyDir1.Name = "lblCopyDir1";
			this.lblCopyDir1.Size = new System.Drawing.Size(65, 14);
			this.lblCopyDir1.TabIndex = 39;
			// 
			// gbReference
			// 
			this.gbReference.BackColor = System.Drawing.Color.LightGray;
			this.gbReference.Controls.Add(this.tbReference);
			this.gbReference.Location = new System.Drawing.Point(184, 148);
			this.gbReference.Name = "gbReference";
			this.gbReference.Size = new System.Drawing.Size(96, 40);
			this.gbReference.TabIndex = 28;
			this.gbReference.TabStop = false;
			this.gbReference.Text = "Reference";
			// 
			// tbReference
			// 
			this.tbReference.Location = new System.Drawing.Point(4, 16);
			this.tbReference.Name = "tbReference";
			this.tbReference.Size = new System.Drawing.Size(88, 19);
			this.tbReference.TabIndex = 0;
			this.tbReference.Text = "";
			// 
			// gbGame
			// 
			this.gbGame.BackColor = System.Drawing.Color.LightGray;
			this.gbGame.Controls.Add(this.lblGame);
			this.gbGame.Controls.Add(this.nmUDGame);
			this.gbGame.Controls.Add(this.cbGame);
			this.gbGame.Location = new System.Drawing.Point(284, 148);
			this.gbGame.Name = "gbGame";
			this.gbGame.Size = new System.Drawing.Size(136, 40);
			this.gbGame.TabIndex = 26;
			this.gbGame.TabStop = false;
			this.gbGame.Text = "Game/SlideShow";
			// 
			// lblGame
			// 
			this.lblGame.Location = new System.Drawing.Point(88, 20);
			this.lblGame.Name = "lblGame";
			this.lblGame.Size = new System.Drawing.Size(44, 16);
			this.lblGame.TabIndex = 4;
			this.lblGame.Text = "sec/10";
			// 
			// nmUDGame
			// 
			this.nmUDGame.Location = new System.Drawing.Point(48, 16);
			this.nmUDGame.Maximum = new System.Decimal(new int[] {99, 0, 0, 0});
			this.nmUDGame.Minimum = new System.Decimal(new int[] {1, 0, 0, 0});
			this.nmUDGame.Name = "nmUDGame";
			this.nmUDGame.Size = new System.Drawing.Size(40, 19);
			this.nmUDGame.TabIndex = 3;
			this.nmUDGame.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.nmUDGame.Value = new System.Decimal(new int[] {5, 0, 0, 0});
			// 
			// cbGame
			// 
			this.cbGame.Location = new System.Drawing.Point(8, 16);
			this.cbGame.Name = "cbGame";
			this.cbGame.Size = new System.Drawing.Size(40, 18);
			this.cbGame.TabIndex = 0;
			this.cbGame.Text = "ON";
			this.cbGame.CheckStateChanged += new System.EventHandler(this.cbGame_CheckStateChanged);
			this.cbGame.CheckedChanged += new System.EventHandler(this.cbGame_CheckedChanged);
			// 
			// gbAppend
			// 
			this.gbAppend.BackColor = System.Drawing.Color.LightGray;
			this.gbAppend.Controls.Add(this.cbwmf);
			this.gbAppend.Controls.Add(this.cbtif);
			this.gbAppend.Controls.Add(this.cbpng);
			this.gbAppend.Controls.Add(this.cbjpg);
			this.gbAppend.Controls.Add(this.cbico);
			this.gbAppend.Controls.Add(this.cbemf);
			this.gbAppend.Controls.Add(this.cbgif);
			this.gbAppend.Controls.Add(this.cbbmp);
			this.gbAppend.Location = new System.Drawing.Point(184, 68);
			this.gbAppend.Name = "gbAppend";
			this.gbAppend.Size = new System.Drawing.Size(96, 80);
			this.gbAppend.TabIndex = 27;
			this.gbAppend.TabStop = false;
			this.gbAppend.Text = "Appendix";
			// 
			// cbwmf
			// 
			this.cbwmf.Checked = true;
			this.cbwmf.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbwmf.Location = new System.Drawing.Point(48, 60);
			this.cbwmf.Name = "cbwmf";
			this.cbwmf.Size = new System.Drawing.Size(43, 18);
			this.cbwmf.TabIndex = 7;
			this.cbwmf.Text = "wmf";
			// 
			// cbtif
			// 
			this.cbtif.Checked = true;
			this.cbtif.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbtif.Location = new System.Drawing.Point(4, 60);
			this.cbtif.Name = "cbtif";
			this.cbtif.Size = new System.Drawing.Size(46, 18);
			this.cbtif.TabIndex = 6;
			this.cbtif.Text = "tif";
			// 
			// cbpng
			// 
			this.cbpng.Checked = true;
			this.cbpng.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbpng.Location = new System.Drawing.Point(48, 44);
			this.cbpng.Name = "cbpng";
			this.cbpng.Size = new System.Drawing.Size(43, 18);
			this.cbpng.TabIndex = 5;
			this.cbpng.Text = "png";
			// 
			// cbjpg
			// 
			this.cbjpg.Checked = true;
			this.cbjpg.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbjpg.Location = new System.Drawing.Point(4, 44);
			this.cbjpg.Name = "cbjpg";
			this.cbjpg.Size = new System.Drawing.Size(46, 18);
			this.cbjpg.TabIndex = 2;
			this.cbjpg.Text = "jpg";
			// 
			// cbico
			// 
			this.cbico.Checked = true;
			this.cbico.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbico.Location = new System.Drawing.Point(48, 28);
			this.cbico.Name = "cbico";
			this.cbico.Size = new System.Drawing.Size(43, 18);
			this.cbico.TabIndex = 1;
			this.cbico.Text = "ico";
			// 
			// cbemf
			// 
			this.cbemf.Checked = true;
			this.cbemf.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbemf.Location = new System.Drawing.Point(48, 12);
			this.cbemf.Name = "cbemf";
			this.cbemf.Size = new System.Drawing.Size(43, 18);
			this.cbemf.TabIndex = 4;
			this.cbemf.Text = "emf";
			// 
			// cbgif
			// 
			this.cbgif.Checked = true;
			this.cbgif.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbgif.Location = new System.Drawing.Point(4, 28);
			this.cbgif.Name = "cbgif";
			this.cbgif.Size = new System.Drawing.Size(46, 18);
			this.cbgif.TabIndex = 3;
			this.cbgif.Text = "gif";
			// 
			// cbbmp
			// 
			this.cbbmp.Checked = true;
			this.cbbmp.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbbmp.Location = new System.Drawing.Point(4, 12);
			this.cbbmp.Name = "cbbmp";
			this.cbbmp.Size = new System.Drawing.Size(46, 18);
			this.cbbmp.TabIndex = 0;
			this.cbbmp.Text = "bmp";
			// 
			// gbImageSizeAdjust
			// 
			this.gbImageSizeAdjust.BackColor = System.Drawing.Color.LightGray;
			this.gbImageSizeAdjust.Controls.Add(this.nmUDImageSizeU);
			this.gbImageSizeAdjust.Controls.Add(this.nmUDImageSizeL);
			this.gbImageSizeAdjust.Location = new System.Drawing.Point(72, 108);
			this.gbImageSizeAdjust.Name = "gbImageSizeAdjust";
			this.gbImageSizeAdjust.Size = new System.Drawing.Size(108, 40);
			this.gbImageSizeAdjust.TabIndex = 11;
			this.gbImageSizeAdjust.TabStop = false;
			this.gbImageSizeAdjust.Text = "Size(KB)";
			// 
			// nmUDImageSizeU
			// 
			this.nmUDImageSizeU.Location = new System.Drawing.Point(52, 16);
			this.nmUDImageSizeU.Maximum = new System.Decimal(new int[] {99999, 0, 0, 0});
			this.nmUDImageSizeU.Name = "nmUDImageSizeU";
			this.nmUDImageSizeU.Size = new System.Drawing.Size(52, 19);
			this.nmUDImageSizeU.TabIndex = 7;
			this.nmUDImageSizeU.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// nmUDImageSizeL
			// 
			this.nmUDImageSizeL.Location = new System.Drawing.Point(8, 16);
			this.nmUDImageSizeL.Maximum = new System.Decimal(new int[] {999, 0, 0, 0});
			this.nmUDImageSizeL.Name = "nmUDImageSizeL";
			this.nmUDImageSizeL.Size = new System.Drawing.Size(40, 19);
			this.nmUDImageSizeL.TabIndex = 6;
			this.nmUDImageSizeL.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// gbAccelaration
			// 
			this.gbAccelaration.BackColor = System.Drawing.Color.LightGray;
			this.gbAccelaration.Controls.Add(this.nmUDaccel);
			this.gbAccelaration.Location = new System.Drawing.Point(8, 108);
			this.gbAccelaration.Name = "gbAccelaration";
			this.gbAccelaration.Size = new System.Drawing.Size(60, 40);
			this.gbAccelaration.TabIndex = 9;
			this.gbAccelaration.TabStop = false;
			this.gbAccelaration.Text = "Accel";
			// 
			// nmUDaccel
			// 
			this.nmUDaccel.Location = new System.Drawing.Point(12, 16);
			this.nmUDaccel.Maximum = new System.Decimal(new int[] {20, 0, 0, 0});
			this.nmUDaccel.Minimum = new System.Decimal(new int[] {1, 0, 0, 0});
			this.nmUDaccel.Name = "nmUDaccel";
			this.nmUDaccel.Size = new System.Drawing.Size(40, 19);
			this.nmUDaccel.TabIndex = 4;
			this.nmUDaccel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.nmUDaccel.Value = new System.Decimal(new int[] {20, 0, 0, 0});
			// 
			// gbSizeOfMagnifier
			// 
			this.gbSizeOfMagnifier.BackColor = System.Drawing.Color.LightGray;
			this.gbSizeOfMagnifier.Controls.Add(this.nmUDmr);
			this.gbSizeOfMagnifier.Controls.Add(this.nmUDmw);
			this.gbSizeOfMagnifier.Controls.Add(this.lbMagnifierRatio);
			this.gbSizeOfMagnifier.Controls.Add(this.lbMagnifierWidth);
			this.gbSizeOfMagnifier.Location = new System.Drawing.Point(8, 148);
			this.gbSizeOfMagnifier.Name = "gbSizeOfMagnifier";
			this.gbSizeOfMagnifier.Size = new System.Drawing.Size(172, 40);
			this.gbSizeOfMagnifier.TabIndex = 8;
			this.gbSizeOfMagnifier.TabStop = false;
			this.gbSizeOfMagnifier.Text = "MagnifierMaxWidth and Ratio";
			// 
			// nmUDmr
			// 
			this.nmUDmr.Location = new System.Drawing.Point(120, 16);
			this.nmUDmr.Maximum = new System.Decimal(new int[] {150, 0, 0, 0});
			this.nmUDmr.Minimum = new System.Decimal(new int[] {50, 0, 0, 0});
			this.nmUDmr.Name = "nmUDmr";
			this.nmUDmr.Size = new System.Drawing.Size(48, 19);
			this.nmUDmr.TabIndex = 5;
			this.nmUDmr.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.nmUDmr.Value = new System.Decimal(new int[] {75, 0, 0, 0});
			// 
			// nmUDmw
			// 
			this.nmUDmw.Location = new System.Drawing.Point(32, 16);
			this.nmUDmw.Maximum = new System.Decimal(new int[] {1000, 0, 0, 0});
			this.nmUDmw.Minimum = new System.Decimal(new int[] {100, 0, 0, 0});
			this.nmUDmw.Name = "nmUDmw";
			this.nmUDmw.Size = new System.Drawing.Size(52, 19);
			this.nmUDmw.TabIndex = 4;
			this.nmUDmw.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.nmUDmw.Value = new System.Decimal(new int[] {800, 0, 0, 0});
			// 
			// lbMagnifierRatio
			// 
			this.lbMagnifierRatio.Location = new System.Drawing.Point(92, 20);
			this.lbMagnifierRatio.Name = "lbMagnifierRatio";
			this.lbMagnifierRatio.Size = new System.Drawing.Size(28, 12);
			this.lbMagnifierRatio.TabIndex = 3;
			this.lbMagnifierRatio.Text = "h/w";
			// 
			// lbMagnifierWidth
			// 
			this.lbMagnifierWidth.Location = new System.Drawing.Point(8, 20);
			this.lbMagnifierWidth.Name = "lbMagnifierWidth";
			this.lbMagnifierWidth.Size = new System.Drawing.Size(24, 12);
			this.lbMagnifierWidth.TabIndex = 2;
			this.lbMagnifierWidth.Text = "Wid";
			// 
			// gbShortcutDirectory
			// 
			this.gbShortcutDirectory.BackColor = System.Drawing.Color.LightGray;
			this.gbShortcutDirectory.Controls.Add(this.lblShortcutDir4);
			this.gbShortcutDirectory.Controls.Add(this.lblShortcutDir3);
			this.gbShortcutDirectory.Controls.Add(this.lblShortcutDir2);
			this.gbShortcutDirectory.Controls.Add(this.lblShortcutDir1);
			this.gbShortcutDirectory.Location = new System.Drawing.Point(8, 36);
			this.gbShortcutDirectory.Name = "gbShortcutDirectory";
			this.gbShortcutDirectory.Size = new System.Drawing.Size(272, 30);
			this.gbShortcutDirectory.TabIndex = 7;
			this.gbShortcutDirectory.TabStop = false;
			this.gbShortcutDirectory.Text = "ShortcutFolder 1-4";
			// 
			// lblShortcutDir4
			// 
			this.lblShortcutDir4.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lblShortcutDir4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblShortcutDir4.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblShortcutDir4.Location = new System.Drawing.Point(202, 12);
			this.lblShortcutDir4.Name = "lblShortcutDir4";
			this.lblShortcutDir4.Size = new System.Drawing.Size(65, 14);
			this.lblShortcutDir4.TabIndex = 46;
			// 
			// lblShortcutDir3
			// 
			this.lblShortcutDir3.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lblShortcutDir3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblShortcutDir3.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblShortcutDir3.Location = new System.Drawing.Point(136, 12);
			this.lblShortcutDir3.Name = "lblShortcutDir3";
			this.lblShortcutDir3.Size = new System.Drawing.Size(65, 14);
			this.lblShortcutDir3.TabIndex = 45;
			// 
			// lblShortcutDir2
			// 
			this.lblShortcutDir2.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lblShortcutDir2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblShortcutDir2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblShortcutDir2.Location = new System.Drawing.Point(70, 12);
			this.lblShortcutDir2.Name = "lblShortcutDir2";
			this.lblShortcutDir2.Size = new System.Drawing.Size(65, 14);
			this.lblShortcutDir2.TabIndex = 44;
			// 
			// lblShortcutDir1
			// 
			this.lblShortcutDir1.BackColor = System.Drawing.Color.WhiteSmoke;
			this.lblShortcutDir1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblShortcutDir1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
			this.lblShortcutDir1.Location = new System.Drawing.Point(4, 12);
			this.lblShortcutDir1.Name = "lblShortcutDir1";
			this.lblShortcutDir1.Size = new System.Drawing.Size(65, 14);
			this.lblShortcutDir1.TabIndex = 43;
			// 
			// gbThreshold
			// 
			this.gbThreshold.BackColor = System.Drawing.Color.LightGray;
			this.gbThreshold.Controls.Add(this.nmUDLthresh);
			this.gbThreshold.Controls.Add(this.nmUDUthresh);
			this.gbThreshold.Location = new System.Drawing.Point(72, 68);
			this.gbThreshold.Name = "gbThreshold";
			this.gbThreshold.Size = new System.Drawing.Size(108, 40);
			this.gbThreshold.TabIndex = 6;
			this.gbThreshold.TabStop = false;
			this.gbThreshold.Text = "Threshold";
			// 
			// nmUDLthresh
			// 
			this.nmUDLthresh.Location = new System.Drawing.Point(64, 16);
			this.nmUDLthresh.Maximum = new System.Decimal(new int[] {70, 0, 0, 0});
			this.nmUDLthresh.Minimum = new System.Decimal(new int[] {20, 0, 0, 0});
			this.nmUDLthresh.Name = "nmUDLthresh";
			this.nmUDLthresh.Size = new System.Drawing.Size(40, 19);
			this.nmUDLthresh.TabIndex = 6;
			this.nmUDLthresh.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.nmUDLthresh.Value = new System.Decimal(new int[] {50, 0, 0, 0});
			// 
			// nmUDUthresh
			// 
			this.nmUDUthresh.Location = new System.Drawing.Point(8, 16);
			this.nmUDUthresh.Maximum = new System.Decimal(new int[] {99, 0, 0, 0});
			this.nmUDUthresh.Minimum = new System.Decimal(new int[] {70, 0, 0, 0});
			this.nmUDUthresh.Name = "nmUDUthresh";
			this.nmUDUthresh.Size = new System.Drawing.Size(40, 19);
			this.nmUDUthresh.TabIndex = 5;
			this.nmUDUthresh.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.nmUDUthresh.Value = new System.Decimal(new int[] {85, 0, 0, 0});
			// 
			// gbMatrix
			// 
			this.gbMatrix.BackColor = System.Drawing.Color.LightGray;
			this.gbMatrix.Controls.Add(this.nmUDmatrix);
			this.gbMatrix.Location = new System.Drawing.Point(8, 68);
			this.gbMatrix.Name = "gbMatrix";
			this.gbMatrix.Size = new System.Drawing.Size(60, 40);
			this.gbMatrix.TabIndex = 5;
			this.gbMatrix.TabStop = false;
			this.gbMatrix.Text = "Matrix";
			// 
			// nmUDmatrix
			// 
			this.nmUDmatrix.Location = new System.Drawing.Point(12, 16);
			this.nmUDmatrix.Maximum = new System.Decimal(new int[] {15, 0, 0, 0});
			this.nmUDmatrix.Name = "nmUDmatrix";
			this.nmUDmatrix.Size = new System.Drawing.Size(40, 19);
			this.nmUDmatrix.TabIndex = 5;
			this.nmUDmatrix.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.nmUDmatrix.ValueChanged += new System.EventHandler(this.nmUDmatrix_ValueChanged);
			// 
			// tmPaintLag
			// 
			this.tmPaintLag.Interval = 300;
			this.tmPaintLag.Tick += new System.EventHandler(this.tmPaintLag_Tick);
			// 
			// tmGameTurnOver
			// 
			this.tmGameTurnOver.Interval = 500;
			this.tmGameTurnOver.Tick += new System.EventHandler(this.tmGame_Tick);
			// 
			// tmGamePassTime
			// 
			this.tmGamePassTime.Interval = 1;
			this.tmGamePassTime.Tick += new System.EventHandler(this.tmGamePassTime_Tick);
			// 
			// tmSlideShow
			// 
			this.tmSlideShow.Interval = 1;
			this.tmSlideShow.Tick += new System.EventHandler(this.tmSlideShow_Tick);
			// 
			// cbAutoRockOn
			// 
			this.cbAutoRockOn.BackColor = System.Drawing.Color.LightGray;
			this.cbAutoRockOn.Checked = true;
			this.cbAutoRockOn.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbAutoRockOn.Location = new System.Drawing.Point(68, 60);
			this.cbAutoRockOn.Name = "cbAutoRockOn";
			this.cbAutoRockOn.Size = new System.Drawing.Size(64, 18);
			this.cbAutoRockOn.TabIndex = 49;
			this.cbAutoRockOn.Text = "Rock";
			// 
			// Opacy
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.BackColor = System.Drawing.Color.LightGray;
			this.ClientSize = new System.Drawing.Size(548, 321);
			this.Controls.Add(this.panelview);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Opacy";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Opacy";
			this.Load += new System.EventHandler(this.Opacy_Load);
			this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.Opacy_MouseWheel);
			this.Activated += new System.EventHandler(this.Opacy_Activated);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.Opacy_Paint);
			this.panel1.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.pltreeview.ResumeLayout(false);
			this.plShortcutDir.ResumeLayout(false);
			this.plFileName.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panelview.ResumeLayout(false);
			this.plSystem.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.gbOption.ResumeLayout(false);
			this.gbCapacity.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nmUDdcp)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nmUDnof)).EndInit();
			this.gbCopyDirectory.ResumeLayout(false);
			this.gbReference.ResumeLayout(false);
			this.gbGame.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nmUDGame)).EndInit();
			this.gbAppend.ResumeLayout(false);
			this.gbImageSizeAdjust.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nmUDImageSizeU)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nmUDImageSizeL)).EndInit();
			this.gbAccelaration.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nmUDaccel)).EndInit();
			this.gbSizeOfMagnifier.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nmUDmr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nmUDmw)).EndInit();
			this.gbShortcutDirectory.ResumeLayout(false);
			this.gbThreshold.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nmUDLthresh)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nmUDUthresh)).EndInit();
			this.gbMatrix.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nmUDmatrix)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new Opacy());
		}

		/// <summary>
		/// Order matters. Mode "initialize" makes the first AfterSelect only clear the flag.
		/// SetSystemCondition must copy settings into the controls before the tree reads the FD
		/// option and CreateMatrix reads the grid size. The last line replaces the saved magnifier
		/// maximum with 800.
		/// </summary>
		private void Opacy_Load(object sender, System.EventArgs e)
		{
			Mode="initialize";
			SetSystemCondition();
			FillDirectoryTree();
			SetTitle();
			CreateMatrix();
			KeyCheck=true;
			nmUDmw.Value=800;
		}


		/// <summary>
		/// Runs each time the form gets focus and applies two hand-off files from CurDir. The first
		/// line of MagSizePr.txt becomes the magnifier display width. DeleteFile.txt lists paths to
		/// delete, after which the folder is reloaded. Each file is deleted after use, so it is
		/// applied once.
		/// </summary>
		private void Opacy_Activated(object sender, System.EventArgs e)
		{
			tbFileName.Text=CaptionSelectAnyFolder;
			if(File.Exists(CurDir+"\\MagSizePr.txt"))
			{
				StreamReader sr=new StreamReader(CurDir+"\\MagSizePr.txt");
				sp.MagWidth=Convert.ToDecimal(sr.ReadLine());
				sr.Close();
				File.Delete(CurDir+"\\MagSizePr.txt");
			}
			if(File.Exists(CurDir+"\\DeleteFile.txt"))
			{
				DeleteMovedFile();
				NewNode(NodePath);
			}
		}

		/// <summary>
		/// Refuses to quit while no extension is selected. Otherwise it stops the loader thread and
		/// disposes the form, which saves settings.
		/// </summary>
		private void bnQuit_Click(object sender, System.EventArgs e)
		{
			if(Veridation()==false)return;
			if(SpThread!=null && SpThread.IsAlive==true)SpThread.Abort();
			this.Dispose();
		}

		/// <summary>
		/// Painting the picture area only arms tmPaintLag; the grid is rearranged later in that
		/// timer's tick, not inside the paint.
		/// </summary>
		private void panelview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			tmPaintLag.Interval=500;
			tmPaintLag.Start();
		}

		/// <summary>
		/// Keeps the help box 194 px shorter than the left panel. Unless a layout step is running,
		/// it then resizes the shortcut buttons and schedules a rearrangement. Skipping those Mode
		/// states stops the form resize done by RearrangeMatrix from scheduling another one.
		/// </summary>
		private void Opacy_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			tbHelp.Height=panel1.Height-194;

			if(Mode=="Busy" || Mode=="initialize" || Mode=="PutBackPanel1" || Mode=="Rearrange")return;
			SetShortCutDirButton();
			tmPaintLag.Interval=300;
			tmPaintLag.Start();

		}

		/// <summary>
		/// Splits the shortcut strip into four buttons after taking 4 px off the strip width. For a
		/// 122 px strip, a = 118/4 = 29, so buttons 1-3 are 29 wide and button 4 takes 118 - 87 =
		/// 31, absorbing the remainder.
		/// </summary>
		private void SetShortCutDirButton()
		{
			int a=(plShortcutDir.Width-4)/4;

			bnShortcutDir1.Width=
				bnShortcutDir2.Width=
				bnShortcutDir3.Width=a;
			bnShortcutDir4.Width=plShortcutDir.Width-4-a*3;

			bnShortcutDir2.Left=a;
			bnShortcutDir3.Left=a*2;
			bnShortcutDir4.Left=a*3;
			tbFileName.Width=progressBar1.Width=plFileName.Width;
		}

		/// <summary>
		/// Called from the Down button while the settings panel is open. It clears the grid and
		/// sets every control and the form size to fixed values, which the next SystemSave stores.
		/// The magnifier width it resets to depends on whether that group is enabled.
		/// </summary>
		private void SystemReset()
		{
			PxClear();
			nmUDUthresh.Value=85;
			nmUDLthresh.Value=40;
			nmUDaccel.Value=20;
			nmUDmr.Value=75;
			if(gbSizeOfMagnifier.Enabled)
				nmUDmw.Value=800;
			else
				nmUDmw.Value=150;
			nmUDImageSizeL.Value=0;
			nmUDImageSizeU.Value=0;
			nmUDmatrix.Value=0;
			nmUDGame.Value=5;
			nmUDnof.Value=0;
			nmUDdcp.Value=0;
			panel1.Width=120;
			panelview.Width=426;
			panelview.Height=321;
			tbReference.Text="";
			Width  = 556;
			Height = 350;
			cbImageSizeAdjust.Checked=false;
			cbFDDrive.Checked=false;
			cbCopyConfirm.Checked=true;
			cbCopyOnly.Checked=false;
			cbFileName.Checked=false;
			cbExpand.Checked=true;
			cbAutoRockOn.Checked=true;
			cbImageCompress.Checked=true;
			cbbmp.Checked=true;
			cbemf.Checked=true;
			cbgif.Checked=true;
			cbico.Checked=true;
			cbjpg.Checked=true;
			cbpng.Checked=true;
			cbtif.Checked=true;
			cbwmf.Checked=true;
			bnScrollUp.Text="";
			bnScrollUp.Enabled=false;
			bnScrollDown.Text="";
			bnScrollDown.Enabled=false;
			tbFileName.Text="";
		}

		/// <summary>
		/// Toggles the settings panel by reading the button caption, so the English and Japanese
		/// captions must match the strings tested here and in SystemPanelClose. Opening loads
		/// Readme.txt from the working directory into the help box and turns the Down button into
		/// Reset.
		/// </summary>
		private void bnSystem_Click(object sender, System.EventArgs e)
		{
			tbHelp.LoadFile("Readme.txt",System.Windows.Forms.RichTextBoxStreamType.PlainText);

			if(bnSystem.Text=="SystemPanel Open" || bnSystem.Text=="設定パネルを開く")
			{
				plSystem.Width=tbHelp.Width=Width-panel1.Width-12;
				tbHelp.Height=panel1.Height-194;
				tbHelp.Visible=true;
				plSystem.Visible=true;
				if(bnSystem.Text=="SystemPanel Open")
				{
					bnSystem.Text="SystemPanel Close";
					bnScrollDown.Text="Reset";
				}
				else if(bnSystem.Text=="設定パネルを開く")
				{
					bnSystem.Text="設定パネルを閉じる";
					bnScrollDown.Text="設定のリセット";
				}
				bnScrollDown.Enabled=true;
				bnScrollUp.Text="";
				bnScrollUp.Enabled=false;
			}
			else
			{
				SystemPanelClose();
			}
		}

		/// <summary>
		/// Closing the panel applies the settings. It returns early unless an extension is selected
		/// and the caption shows the panel open. It then hides the panel, saves, and reloads
		/// NodePath with the new grid size. The game turnover delay is nmUDGame times 100 ms, so 5
		/// gives 500 ms.
		/// </summary>
		private void SystemPanelClose()
		{
			if(Veridation()==false)
				return;

			if(bnSystem.Text=="SystemPanel Close")
				bnSystem.Text="SystemPanel Open";
			else if(bnSystem.Text=="設定パネルを閉じる")
				bnSystem.Text="設定パネルを開く";
			else return;

			plSystem.Visible=false;
			tbHelp.Visible=false;
			SystemSave();

			StartLine=0;
			if(px==null)return;
			tmGameTurnOver.Interval=(int)(nmUDGame.Value*100);

			// Without aspect adjustment, every cell goes back to its full grid slot, undoing sizes
			// left by ImageAdj.
			if(px!=null && 0<px.Length && !cbImageSizeAdjust.Checked)
			{
				for(int i=0;i< Matrix*Matrix;i++)
				{
					px[i].Left  =pxleft[i];
					px[i].Top   =pxtop[i];
					px[i].Width =pxwidth;
					px[i].Height=pxheight;
				}
			}
			treeView1.CollapseAll();
			KeyWord="";
			SetTitle();

			// A spinner value of 0 clears the grid here; NewNode then lets CreateMatrix size one
			// from the file count.
			Matrix=(int)nmUDmatrix.Value;
			if(Matrix==0 && px!=null)
				PxClear();
			NewNode(NodePath);
		}




		/// <summary>
		/// Returns true when at least one extension box is checked. Otherwise it shows an error box
		/// and returns false, which callers use to cancel quitting or closing the panel.
		/// </summary>
		private bool Veridation()
		{
			if(cbbmp.Checked==false && cbemf.Checked==false && cbgif.Checked==false &&
				cbico.Checked==false && cbjpg.Checked==false && cbpng.Checked==false &&
				cbtif.Checked==false && cbwmf.Checked==false)
			{
				string a="画像の拡張子を１つ以上選んでください。";
				string cap="エラー";
				MessageBox.Show(a,cap);
				return false;
			}
			return true;
		}
		
		

		/// <summary>
		/// Passes the working directory and 2 to Key.CreatePassWord; Setsp stores the result.
		/// </summary>
		private string CreatePassWord()
		{
			DirectoryInfo directoryPath = new DirectoryInfo(System.Environment.CurrentDirectory);
			Key key = new Key("Opacy");
			return key.CreatePassWord(directoryPath, 2);
		}

		/// <summary>
		/// Copies every control into sp, along with the form's size and position, and writes the
		/// whole struct to SystemPr beside the executable. The panel1 width is saved only when
		/// positive, because a slide show sets it to 0 and pWidth must keep the width to restore.
		/// Copy and shortcut paths are not read from controls, since the menu handlers store them
		/// in sp directly.
		/// </summary>
		private void SystemSave()
		{
			sp.Reference        = tbReference.Text;
			sp.Matrix           = (int)nmUDmatrix.Value;
			sp.UThreshold       = (int)nmUDUthresh.Value;
			sp.LThreshold       = (int)nmUDLthresh.Value;
			sp.LImageSize       = (int)nmUDImageSizeL.Value;
			sp.HImageSize       = (int)nmUDImageSizeU.Value;
			sp.Acceleration     = (int)nmUDaccel.Value;
			sp.GameInterval     = (int)nmUDGame.Value;
			sp.MaxWidth         = (int)nmUDmw.Value;
			sp.MagRatio         = (int)nmUDmr.Value;
			sp.NunberOfFile     = (int)nmUDnof.Value;
			sp.DataCapacity     = (int)nmUDdcp.Value;
			sp.Width			= Width;
			sp.Height			= Height;
			sp.Left				= Left;
			sp.Top				= Top;
			if(0<panel1.Width)
				sp.pWidth			= panel1.Width;
			
			
			sp.SizeAdjust       = cbImageSizeAdjust.Checked;
			sp.FDCheck          = cbFDDrive.Checked;
			sp.CopyConfirm      = cbCopyConfirm.Checked;
			sp.CopyOnly         = cbCopyOnly.Checked;
			sp.FileName         = cbFileName.Checked;
			sp.Expand			= cbExpand.Checked;
			sp.AutoRockOn		= cbAutoRockOn.Checked;
			sp.BitMapReduction  = cbImageCompress.Checked;
			sp.bmp              = cbbmp.Checked;
			sp.emf              = cbemf.Checked;
			sp.gif              = cbgif.Checked;
			sp.ico              = cbico.Checked;
			sp.jpg              = cbjpg.Checked;
			sp.png              = cbpng.Checked;
			sp.tif              = cbtif.Checked;
			sp.wmf              = cbwmf.Checked;
			
			c_Bfs By = new c_Bfs(Application.StartupPath + @"\SystemPr");
			By.Write(sp);	By.Dispose();
		}

		/// <summary>
		/// Defaults for a first run or an unreadable settings file; SetSystemCondition later pushes
		/// them into the controls.
		/// </summary>
		private void Setsp()
		{
			sp.Version			= "2.3";
			sp.PassWord2		= sp.PassWord3=CreatePassWord();
			sp.ShortcutDir1     = sp.CopyDir1       = "1";
			sp.ShortcutDir2     = sp.CopyDir2       = "2";
			sp.ShortcutDir3     = sp.CopyDir3       = "3";
			sp.ShortcutDir4     = sp.CopyDir4       = "4";
			sp.Reference        = "";
			sp.Matrix           = 0;
			sp.UThreshold       = 70;
			sp.LThreshold       = 40;
			sp.Acceleration     = 20;
			sp.LImageSize       = 0;
			sp.HImageSize       = 0;
			sp.GameInterval     = 5;
			sp.MaxWidth         = 800;
			sp.MagWidth         = 360;
			sp.MagRatio         = 75;
			sp.NunberOfFile     = 0;
			sp.DataCapacity     = 0;
			sp.Width			= 556;
			sp.Height			= 350;
			sp.pWidth			= 120;
			sp.Left				= 100;
			sp.Top				= 100;
			sp.SizeAdjust       = false;
			sp.FDCheck          = false;
			sp.CopyConfirm      = true;
			sp.CopyOnly         = false;
			sp.FileName         = false;
			sp.Expand           = true;
			sp.AutoRockOn		= true;
			sp.English          = false;
			sp.Trace			= true;
			sp.BitMapReduction  = true;
			sp.bmp              = true;
			sp.emf              = true;
			sp.gif              = true;
			sp.ico              = true;
			sp.jpg              = true;
			sp.png              = true;
			sp.tif              = true;
			sp.wmf              = true;
		}


		private void Opacy_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			OpacyMouseWheel(e.Delta);
		}
		/// <summary>
		/// Moves the grid by one screen. A positive delta moves up when at least one page lies
		/// above; a negative one moves down while files remain past this page. With Matrix 3 and 20
		/// files, StartLine goes 0, 3, 6, showing files 0-8, 9-17 and 18-19; from 6, the test 9
		/// &lt; 20 - 18 fails. The slide-show timer also calls this with -1.
		/// </summary>
		private void OpacyMouseWheel(int d)
		{
			if(Fn==null || Fn.Length==0) return;
			if(0<d && Matrix<=StartLine)
			{
				StartLine-=Matrix;
				SetPicture();
				ButtonEnable();
			}
			else if(d<0 && Matrix*Matrix<Fn.Length-StartLine*Matrix)
			{
				StartLine+=Matrix;
				SetPicture();
				ButtonEnable();
			}
		}

		private void bnScrollUp_MouseEnter(object sender, System.EventArgs e)
		{
			this.Cursor=System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// One button with three roles, in priority order: stop a running loader thread, end a game
		/// (clearing the grid and collapsing the tree), or move up one screen.
		/// </summary>
		private void bnScrollUp_Click(object sender, System.EventArgs e)
		{
			if(SpThread!=null && SpThread.IsAlive==true)
			{
				SpThread.Abort();
				bnScrollUp.Text="△";
				bnScrollUp.Enabled=false;
				progressBar1.Visible=false;
			}
			else if(cbGame.Checked)
			{
				tmGamePassTime.Stop();
				tbFileName.Text="";
				PxClear();
				cbGame.Checked=false;
				bnScrollUp.Text="△";
				bnScrollUp.Enabled=false;
				bnScrollDown.Text="▽";
				bnScrollDown.Enabled=false;
				tbFileName.Text=CaptionSelectAnyFolder;
				treeView1.CollapseAll();
			}
			else if(0<Fn.Length && Matrix<=StartLine)
			{
				StartLine-=Matrix;
				SetPicture();
				ButtonEnable();
			}
		}

		/// <summary>
		/// In a game this first reloads the folder, reshuffling for another round; with the
		/// settings panel open it acts as Reset. After either, it still moves down when files
		/// remain beyond the current screen.
		/// </summary>
		private void bnScrollDown_Click(object sender, System.EventArgs e)
		{
			if(cbGame.CheckState==CheckState.Checked)NewNode(NodePath);
			if(plSystem.Visible==true)
				SystemReset();
			if(Fn==null || Fn.Length==0) return;
			if(Matrix*Matrix<Fn.Length-StartLine*Matrix)
			{
				StartLine+=Matrix;
				SetPicture();
				ButtonEnable(); 
			}
		}




		/// <summary>
		/// Pushes sp into the controls and the form geometry at load. Setting each checkbox fires
		/// its handler, so Adjust and Speed can never both end up checked. The left panel is held
		/// to at least 120 px.
		/// </summary>
		private void SetSystemCondition()
		{
			tbReference.Text     = sp.Reference;
			nmUDmatrix.Value     = sp.Matrix;
			Matrix=(int)nmUDmatrix.Value;
			nmUDUthresh.Value    = sp.UThreshold;
			nmUDLthresh.Value    = sp.LThreshold;
			nmUDImageSizeL.Value = sp.LImageSize;
			nmUDImageSizeU.Value = sp.HImageSize;
			nmUDaccel.Value      = sp.Acceleration;
			nmUDGame.Value       = sp.GameInterval;
			nmUDmw.Value         = sp.MaxWidth;
			nmUDmr.Value         = sp.MagRatio;
			nmUDnof.Value        = sp.NunberOfFile;
			nmUDdcp.Value        = sp.DataCapacity;
			cmI1_1.Text=lblCopyDir1.Text=LastName(sp.CopyDir1,"y");
			cmI1_2.Text=lblCopyDir2.Text=LastName(sp.CopyDir2,"y");
			cmI1_3.Text=lblCopyDir3.Text=LastName(sp.CopyDir3,"y");
			cmI1_4.Text=lblCopyDir4.Text=LastName(sp.CopyDir4,"y");
			toolTipAs.SetToolTip(lblCopyDir1,sp.CopyDir1);
			toolTipAs.SetToolTip(lblCopyDir2,sp.CopyDir2);
			toolTipAs.SetToolTip(lblCopyDir3,sp.CopyDir3);
			toolTipAs.SetToolTip(lblCopyDir4,sp.CopyDir4);
			cmI2_1.Text=lblShortcutDir1.Text=LastName(sp.ShortcutDir1,"y");
			cmI2_2.Text=lblShortcutDir2.Text=LastName(sp.ShortcutDir2,"y");
			cmI2_3.Text=lblShortcutDir3.Text=LastName(sp.ShortcutDir3,"y");
			cmI2_4.Text=lblShortcutDir4.Text=LastName(sp.ShortcutDir4,"y");
			toolTipAs.SetToolTip(lblShortcutDir1,sp.ShortcutDir1);
			toolTipAs.SetToolTip(lblShortcutDir2,sp.ShortcutDir2);
			toolTipAs.SetToolTip(lblShortcutDir3,sp.ShortcutDir3);
			toolTipAs.SetToolTip(lblShortcutDir4,sp.ShortcutDir4);
			Width			     = sp.Width;
			Height			     = sp.Height;
			Left				 = sp.Left;
			Top					 = sp.Top;
			
			pl1width=panel1.Width=sp.pWidth;
			if(panel1.Width<120)panel1.Width=120;

			cbImageSizeAdjust.Checked=sp.SizeAdjust;
			cbFDDrive.Checked        =sp.FDCheck;
			cbCopyConfirm.Checked    =sp.CopyConfirm;
			cbCopyOnly.Checked       =sp.CopyOnly;
			cbFileName.Checked       =sp.FileName;
			cbImageCompress.Checked  =sp.BitMapReduction;
			cbExpand.Checked		 =sp.Expand;
			cbAutoRockOn.Checked	 =sp.AutoRockOn;
			cbbmp.Checked            =sp.bmp;
			cbemf.Checked            =sp.emf;
			cbgif.Checked            =sp.gif;
			cbico.Checked            =sp.ico;
			cbjpg.Checked        	 =sp.jpg;
			cbpng.Checked        	 =sp.png;
			cbtif.Checked        	 =sp.tif;
			cbwmf.Checked        	 =sp.wmf;
		}
		/// <summary>
		/// Deletes each path listed, one per line, in DeleteFile.txt. The grid is cleared first so
		/// no picture box still holds one of those images open. A failure on one path is ignored so
		/// the rest are still deleted, and the list file is removed afterwards.
		/// </summary>
		private void DeleteMovedFile()
		{
			PxClear();
			StreamReader sr=new StreamReader(CurDir+"\\DeleteFile.txt");
			string s;
			while((s=sr.ReadLine())!=null)
			{
				try
				{
					if(File.Exists(s))
						File.Delete(s);
				}
				catch
				{
				}
			}
			sr.Close();
			File.Delete(CurDir+"\\DeleteFile.txt");


		}

		/// <summary>
		/// Deferred layout: rearranges the cells, redraws grid lines when aspect adjustment leaves
		/// gaps between images, and releases Mode. Lines drawn through CreateGraphics are wiped by
		/// the next paint, which is why every paint leads back here.
		/// </summary>
		private void tmPaintLag_Tick(object sender, System.EventArgs e)
		{
			tmPaintLag.Stop();
			RearrangeMatrix();
			if(cbImageSizeAdjust.Checked && !cbFileName.Checked)
			{
				DrawMatrixFrameLine();
			}

			Mode="";
		}

		private void splitter1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The settings panel and help box follow the new picture-area width after the splitter
			// is dragged.
			plSystem.Width=tbHelp.Width=panelview.Width;
		}

		/// <summary>
		/// Entering a cell restores the left panel. Outside a game it also shows the cell's Name,
		/// the lowercase file name set when the image loaded; during a game the box keeps showing
		/// the timer.
		/// </summary>
		private void px_MouseEnter(object sender, System.EventArgs e)
		{
			PutBackPanel1();
			if(cbGame.Checked==false)
			{
				tbFileName.Text=((System.Windows.Forms.PictureBox)sender).Name;
			}
		}
		private void bx_MouseEnter(object sender, System.EventArgs e)
		{
			PutBackPanel1();
		}

		/// <summary>
		/// Click on a face-down game card. It is ignored while Mode is Busy, outside the game,
		/// during a slide show, or after the round has finished. The box's Name is its cell index.
		/// A revealed card still marked "close" with the same path is a match, and both boxes
		/// become "open". A revealed card with a different path starts tmGameTurnOver instead. The
		/// clicked picture is then shown, and when no box says "close" the clock stops and the
		/// buttons offer finish and replay.
		/// </summary>
		private void tb_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!(Mode=="Busy" ||
				!cbGame.Checked ||
				this.tmSlideShow.Enabled==true ||
				this.bnScrollUp.Text=="Finished" ||
				this.bnScrollUp.Text=="終了"))
			{
				int i=Convert.ToInt32(((System.Windows.Forms.TextBox)sender).Name);
				bnQuit.Focus();
				GameCount++;
				tbFileName.Text=GamePassTime.ToLongTimeString()+" / "+GameCount.ToString();
				for(int j=0;j<Fn.Length;j++)
				{
					if(tb[j].Text=="close" && px[j].Visible==true)
					{
						if(Fn[j]==Fn[i])
						{
							tb[j].Text=tb[i].Text="open";
						}
						else
						{
							Mode="Busy";
							tmGameTurnOver.Start();
						}
					}
				}
				px[i].Visible=true;
				for(int j=0;j<Fn.Length;j++)
				{
					if(tb[j].Text=="close")return;
				}
				tmGamePassTime.Stop();
				bnScrollUp.Text="終了";
				bnScrollUp.Enabled=true;
				bnScrollDown.Text="再度";
				bnScrollDown.Enabled=true;
			}
		}

		/// <summary>
		/// The turnover delay has ended: every picture whose box still says "close" is hidden
		/// again, and Busy is cleared so clicks are accepted again.
		/// </summary>
		private void tmGame_Tick(object sender, System.EventArgs e)
		{
			tmGameTurnOver.Stop();
			Mode="";
			for(int i=0;i<Fn.Length;i++)
			{
				if(tb[i].Text=="close")px[i].Visible=false;
			}
		}

		private void tmGamePassTime_Tick(object sender, System.EventArgs e)
		{
			// The tick difference is turned into a DateTime, so ToLongTimeString shows the elapsed
			// time as a time of day, for example 90 seconds as 0:01:30.
			GamePassTime=new DateTime(DateTime.Now.Ticks-GameStartTime.Ticks);
			tbFileName.Text=GamePassTime.ToLongTimeString()+" / "+GameCount.ToString();
		}


		/// <summary>
		/// A click during a slide show only stops it, clears the game box, and restores the hidden
		/// left panel and splitter. Outside a game, the left button opens a Magnifier over the
		/// picture area with the current settings, page position and file arrays. With names on,
		/// the right button hides all pictures and shows the name boxes in black on white until
		/// MouseUp.
		/// </summary>
		private void px_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(tmSlideShow.Enabled==true)
			{
				tmSlideShow.Enabled=false;
				tmSlideShow.Stop();
				cbGame.Checked=false;
				if(panel1.Width==0)
				{
					Width+=sp.pWidth;
					panel1.Width=sp.pWidth;
				}
				splitter1.Width=2;
			}
			else if(!cbGame.Checked)
			{
				if(Matrix==1 && cbGame.Checked)tmSlideShow.Stop();
				
				switch(e.Button)
				{
					case MouseButtons.Left:
						// The magnifier's display width never starts above the current maximum.
						if((int)nmUDmw.Value < sp.MagWidth)sp.MagWidth= (int)nmUDmw.Value;

						string[] cpd=new string[4];
						cpd[0]=sp.CopyDir1;
						cpd[1]=sp.CopyDir2;
						cpd[2]=sp.CopyDir3;
						cpd[3]=sp.CopyDir4;
						// Unless Copy-only is on, only the first copy folder is passed; the other
						// three become empty strings.
						if(cbCopyOnly.Checked==false)
						{
							for(int i=1;i<4;cpd[i++]="");
						}

						fmMag = new Magnifier(
							KeyCheck,
							cbCopyConfirm.Checked,
							cbAutoRockOn.Checked,
							(int)nmUDmw.Value,				//MagWidth
							this.Left+panelview.Left+6,		//panelLeft
							this.panelview.Width ,			//panel.Width
							this.Top+27,					//panelTop
							this.panelview.Height,			//panel.Height
							(int)sp.MagWidth ,				//_displayWidth
							(double)nmUDmr.Value/100 ,		//_displayAspect
							(int)nmUDUthresh.Value ,		//_th1
							(int)nmUDLthresh.Value,			//_th2
							(int)nmUDaccel.Value,			//_accel
							Matrix,							//_Matrix
							StartLine,						//_StartLine
							Language,	//"english" or "jp"
							cpd[0],
							cpd[1],
							cpd[2],
							cpd[3]
							,Fn	,Fb,Fd);							//_Fn
						fmMag.Show();
						tbFileName.Text="";
						break;

					case MouseButtons.Right:
						if(cbFileName.Checked)
						{
							for(int i=0;i<px.Length;i++)
							{
								px[i].Visible=false;
								tb[i].BackColor=System.Drawing.Color.WhiteSmoke;
								tb[i].ForeColor=System.Drawing.Color.Black;
							}
						}
						break;
				}
			}
		}

		private void px_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Ends the right-button peek: pictures are shown again and the boxes go back to grey
			// on grey.
			if(e.Button==MouseButtons.Right && cbFileName.Checked)
			{
				for(int i=0;i<px.Length;i++)
				{
					px[i].Visible=true;
					tb[i].BackColor=tb[i].ForeColor=System.Drawing.Color.DimGray;
				}
			}
		}

		private void treeView1_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-click rebuilds the whole tree, picking up drive and folder changes.
			FillDirectoryTree();
		}

		/// <summary>
		/// Rebuilds the tree with one root for each logical drive whose root directory exists, and
		/// loads one level of subfolders. Drives starting with "A:" are skipped unless the FD
		/// option is checked.
		/// </summary>
		private void FillDirectoryTree()
		{
			treeView1.Nodes.Clear();
			string[] drives=System.Environment.GetLogicalDrives(); 
			for(int i=0;i<drives.Length;i++)
			{
				if(drives[i].IndexOf("A:")==0 && cbFDDrive.Checked==false)continue;
				TreeNode rootNode = new TreeNode(drives[i]);
				DirectoryInfo rootDir=new DirectoryInfo(GetPathFromNode(rootNode));
				if(true==rootDir.Exists)
				{
					treeView1.Nodes.Add(rootNode);
					AddDirectories(rootNode);
				}
			}
		}


		// Fill each node with its subdirectories
		private void AddDirectories(TreeNode node)
		{
			// Adds one level of child nodes, leaving out dot entries and the recycle and
			// volume-information folders. A folder that cannot be read shows the exception
			// message, and the tree is still built.
			try
			{
				DirectoryInfo CurrentDir=new DirectoryInfo(GetPathFromNode(node));
				foreach (DirectoryInfo di in CurrentDir.GetDirectories())
				{
					string str=di.Name;
					if(!str.Equals(".") && !str.Equals("..")  && str != "System Volume Information" && str != "RECYCLER" && str != "Recycled")
						node.Nodes.Add(new TreeNode(str));
				}
			}
			catch (Exception e)
			{
				System.Windows.Forms.MessageBox.Show(e.Message);
			}
		}
		/// <summary>
		/// Loads the children of every child node, so that after expansion each child that has
		/// subfolders shows an expand marker.
		/// </summary>
		private void AddSubDirectories(TreeNode node)
		{
			for(int i=0;i<node.Nodes.Count;i++)
			{
				AddDirectories(node.Nodes[i]);
			}
		}

		/// <summary>
		/// Selecting a folder shows it, with two exceptions. During start-up the first selection
		/// only clears the initialize flag. While the settings panel is open, only the path is
		/// remembered.
		/// </summary>
		private void treeView1_AfterSelect(object source, System.Windows.Forms.TreeViewEventArgs e)
		{
			KeyWord="";		
			if(Mode=="initialize")
			{
				Mode="";
				return;
			}
			TempTreeViewDirectory=GetPathFromNode(treeView1.SelectedNode);			
			if(plSystem.Visible==true)return;
			NewNode(GetPathFromNode(treeView1.SelectedNode));			
		}


		/// <summary>
		/// Loading state: Up becomes a cancel button and Down is disabled.
		/// </summary>
		private void ButtonScroll()
		{
			bnScrollUp.Text="中止";
			bnScrollUp.Enabled=true;
			bnScrollDown.Text="";
			bnScrollDown.Enabled=false;
		}


		/// <summary>
		/// Central reload for a folder path. It stops the loader, resets paging and Matrix from the
		/// spinner, clears the grid, and returns with the select caption for an empty or missing
		/// path. A file passes when its extension is enabled, its size in whole KB lies inside the
		/// non-zero bounds, and KeyWord occurs in its name ignoring case. Either limit prompt can
		/// cancel, and an empty result shows the no-picture caption. In game mode the list is
		/// shuffled (automatic grid) or a slide show starts (grid 1) before the cells are built and
		/// filled.
		/// </summary>
		private void NewNode(string path)
		{
			if(SpThread!=null && SpThread.IsAlive==true)SpThread.Abort();
			NodePath=path;
			StartLine=0;
			Matrix=(int)nmUDmatrix.Value;
			Fn=new string[0];
			PxClear();
			if(path=="" || !Directory.Exists(path))
			{
				tbFileName.Text=CaptionSelectAnyFolder;
				return;
			}

			ButtonScroll();
			string[] fs=Directory.GetFiles(path);
			Array.Sort(fs);
			System.Collections.ArrayList an=new System.Collections.ArrayList();
			System.Collections.ArrayList ab=new System.Collections.ArrayList();
			System.Collections.ArrayList ad=new System.Collections.ArrayList();
			int dc=0;
			for(int i=0;i<fs.Length;i++)
			{
				FileInfo fi=new FileInfo(fs[i]);
				// Integer division: any file under 1024 bytes counts as 0 KB, and 1500 bytes
				// counts as 1.
				int kb=(int)(fi.Length/1024);
				if(!AppendixCheck(fi.Name) ||
					(0<nmUDImageSizeL.Value && kb<nmUDImageSizeL.Value) ||
					(0<nmUDImageSizeU.Value && nmUDImageSizeU.Value<kb) ||
					fi.Name.ToLower().IndexOf(KeyWord.ToLower())<0)
					continue;
				an.Add(fs[i]);
				ab.Add(kb);
				ad.Add(fi.LastWriteTime.ToShortDateString());
				dc+=kb;
			}
			bnScrollUp.Text="△";
			bnScrollUp.Enabled=false;
			if(SoManyPicture(an.Count) || SoMuchData(dc,an.Count))
				return;
			if(an.Count==0)
			{
				tbFileName.Text=CaptionNoPicture;
				return;
			}
			Fn=(string[])an.ToArray(typeof(string));
			Fb=(int[])ab.ToArray(typeof(int));
			Fd=(string[])ad.ToArray(typeof(string));

			// Game start: the deck is shuffled in place, and the clock starts now, with
			// tmGamePassTime refreshing the display.
			if(cbGame.Checked && Matrix==0)
			{
				Shuffle(Fn);
				GameCount=0;
				GamePassTime=new DateTime(0);
				GameStartTime=DateTime.Now;
				tmGamePassTime.Start();
			}
			else if(cbGame.Checked && Matrix==1)
			{
				SlideShow();
			}
			CreateMatrix();
			ButtonEnable();
			SetPicture();
		}

		/// <summary>
		/// Hides the left panel and splitter, shrinks the form by the same width, and then ticks
		/// every nmUDGame seconds; px_MouseDown restores the panel from sp.pWidth. The interval
		/// comes from the spinner's text, so 5 gives 5000 ms.
		/// </summary>
		private void SlideShow()
		{
			plWiden=false;
			Width-=panel1.Width;
			panel1.Width=0;
			splitter1.Width=0;

			tmSlideShow.Enabled=true;
			tmSlideShow.Interval=Convert.ToInt32(nmUDGame.Text)*1000;
			tmSlideShow.Start();
		}

		
		/// <summary>
		/// Asks before showing more files than the count limit; this applies only to automatic
		/// grids with a non-zero limit. Cancel clears the grid and returns true so NewNode stops.
		/// </summary>
		private bool SoManyPicture(int i)
		{
			if(nmUDmatrix.Value==0 && nmUDnof.Value!=0 && nmUDnof.Value < i)
			{
				string str="画像数は " +i.ToString()+" です。\r\n表示しますか？";
				string cap="確認";
				if(MessageBox.Show(str, cap, MessageBoxButtons.OKCancel, MessageBoxIcon.Question)==DialogResult.Cancel)
				{
					PxClear();
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// The same prompt for total size. The KB sum is divided by 1000 to get MB, so 2,500,000 KB
		/// becomes 2500, and the prompt appears when the limit is at most that.
		/// </summary>
		private bool SoMuchData(int Dc,int i)
		{
			Dc=Dc/1000;
			if(nmUDmatrix.Value==0 && nmUDdcp.Value!=0 && nmUDdcp.Value <= Dc)
			{
				string str="総画像データは " +Dc.ToString()+" MBです。\r\n表示しますか？";
				string cap="確認";
				if(MessageBox.Show(str, cap, MessageBoxButtons.OKCancel, MessageBoxIcon.Question)==DialogResult.Cancel)
				{
					PxClear();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Keeps the interval unit label in step: tenths of a second for the automatic grid (game),
		/// seconds for grid 1 (slide show), and no label otherwise.
		/// </summary>
		private void nmUDmatrix_ValueChanged(object sender, System.EventArgs e)
		{
			if(nmUDmatrix.Value==0)
			{
				lblGame.Text="sec/10";
			}
			else if(nmUDmatrix.Value==1)
			{
				lblGame.Text="sec";
			}
			else
			{
				lblGame.Text="";
			}
		}

		/// <summary>
		/// Loops the slide show. At the last file StartLine is set to -1, so the next-page step in
		/// OpacyMouseWheel lands on 0. With 5 files, StartLine runs from 0 to 4 and then wraps to
		/// 0.
		/// </summary>
		private void tmSlideShow_Tick(object sender, System.EventArgs e)
		{
			if(StartLine == Fn.Length-1)
				StartLine=-1;

			OpacyMouseWheel(-1);
		}
		
		/// <summary>
		/// Matches an extension anywhere after the first character, testing only the all-lowercase
		/// and all-uppercase spellings. It returns true only when that extension's box is checked;
		/// .dib counts as bmp. A name that matches a disabled extension still gets the later
		/// checks, so "a.bmp.jpg" can pass as jpg.
		/// </summary>
		private bool AppendixCheck(string fn)
		{
			if(0<fn.IndexOf(".bmp") || 0<fn.IndexOf(".BMP") ||
				0<fn.IndexOf(".dib") || 0<fn.IndexOf(".DIB"))
				if(cbbmp.Checked==true)
					return true;

			if(0<fn.IndexOf(".jpg") || 0<fn.IndexOf(".JPG"))
				if(cbjpg.Checked==true)
					return true;

			if(0<fn.IndexOf(".png") || 0<fn.IndexOf(".PNG"))
				if(cbpng.Checked==true)
					return true;

			if(0<fn.IndexOf(".ico") || 0<fn.IndexOf(".ICO"))
				if(cbico.Checked==true)
					return true;

			if(0<fn.IndexOf(".gif") || 0<fn.IndexOf(".GIF"))
				if(cbgif.Checked==true)
					return true;

			if(0<fn.IndexOf(".tif") || 0<fn.IndexOf(".TIF"))
				if(cbtif.Checked==true)
					return true;

			if(0<fn.IndexOf(".wmf") || 0<fn.IndexOf(".WMF"))
				if(cbwmf.Checked==true)
					return true;

			if(0<fn.IndexOf(".emf") || 0<fn.IndexOf(".EMF"))
				if(cbemf.Checked==true)
					return true;

			return false;
		}

		/// <summary>
		/// Builds the card deck in place. The first half is copied over the second half so each
		/// early path appears twice; [a,b,c,d] becomes [a,b,a,b]. The deck is then rotated left by
		/// a random d from (n/2)/2 to (n/2)/2 + n/2, so 4 entries rotate by 1 to 3. Finally it is
		/// mixed by as many random pair swaps as it has entries.
		/// </summary>
		private void Shuffle(string[] str)
		{
			int c=str.Length/2;
			for(int i=c; i<str.Length; i++)
				str[i]=str[i-c];
			string[] str2=new string[str.Length];
			int d=str.Length/2;
			d=d/2+GetRnd(d);
			Array.Copy(str,d,str2,0,str.Length-d);
			Array.Copy(str,0,str2,str.Length-d,d);
			string t="";
			// Seeded from the clock, like GetRnd.
			Random rnd=new System.Random((int)DateTime.Now.Ticks);
			int n,q;
			for(int i=0; i<str.Length; i++)
			{
				n=rnd.Next(str.Length);
				q=rnd.Next(str.Length);
				t   = str2[n];
				str2[n]= str2[q];
				str2[q]= t;
			}
			Array.Copy(str2,0,str,0,str2.Length);
		}

		/// <summary>
		/// Returns the ceiling of NextDouble times m, an integer from 0 to m; it is 0 only when
		/// NextDouble returns exactly 0.
		/// </summary>
		private int GetRnd(int m)
		{
			Random r=new System.Random((int)DateTime.Now.Ticks);
			return (int)Math.Ceiling(r.NextDouble()*m);
		}

		/// <summary>
		/// Loads folders lazily. When every descendant is a direct child, no grandchildren have
		/// been loaded yet, so one more level is added. A node with 3 children and no grandchildren
		/// gives 3 == 3 and loads; afterwards the deeper count is larger and the step is skipped.
		/// </summary>
		private void treeView1_BeforeExpand(object source, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			TreeNode node = e.Node;

			if(node.Nodes.Count==node.GetNodeCount(true)) 
				AddSubDirectories(node); 
		}

		/// <summary>
		/// Joins node texts from the root down. Roots hold drive names such as "C:\", so
		/// Path.Combine yields full paths.
		/// </summary>
		private string GetPathFromNode(TreeNode node)
		{
			if (node.Parent == null) return node.Text;
			else return System.IO.Path.Combine(GetPathFromNode(node.Parent), node.Text);
		}

		/// <summary>
		/// While the pointer is over the tree, widens the left panel and the form by pl1widthplus
		/// and hides the button panel; plWiden makes repeated enters do nothing. Entering also
		/// closes the settings panel, which applies its settings.
		/// </summary>
		private void treeView1_MouseEnter(object sender, System.EventArgs e)
		{
			if(plWiden==true)return;

			if(plSystem.Visible==true)SystemPanelClose();
			if(cbExpand.Checked==false)return;
			panel1.Width+=pl1widthplus;
			Width+=pl1widthplus;
			tbFileName.Width=progressBar1.Width=plFileName.Width;
			panel3.Height=0;
			plWiden=true;
		}
		private void another_MouseEnter(object sender, System.EventArgs e)
		{
			PutBackPanel1();
		}
		
		private void tbFileName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter in the name box makes its text the filter and reloads the folder, provided
			// gbReference is enabled.
			if(e.KeyCode==System.Windows.Forms.Keys.Enter && gbReference.Enabled==true)
			{
				KeyWord=tbFileName.Text;
				NewNode(NodePath);		
			}
		}

		/// <summary>
		/// Undoes the tree widening once and lays out the shortcut buttons again. Mode is set
		/// meanwhile so the resulting paint does not schedule a rearrangement, and focus then moves
		/// to bnQuit.
		/// </summary>
		private void PutBackPanel1()
		{
			Mode="PutBackPanel1";
			if(plWiden==true)
			{
				panel1.Width-=pl1widthplus;
				Width -=pl1widthplus;
				panel3.Height=98;
				plWiden=false;
			}
			SetShortCutDirButton();
			Mode="";
			bnQuit.Focus();
		}

		/// <summary>
		/// Keeps the panel widened while the pointer is more than 5 px right of the form's left
		/// edge and more than 25 px below its top. It restores the panel only when the pointer
		/// leaves to the left or upward; other controls' MouseEnter handlers restore it in the
		/// remaining cases.
		/// </summary>
		private void treeView1_MouseLeave(object sender, System.EventArgs e)
		{
			if(cbExpand.Checked==false)return;
			if(this.Left< MousePosition.X-5)
			{
				if(this.Top+25<MousePosition.Y)	{return;	}
			}
			PutBackPanel1();
		}
		
		/// <summary>
		/// Smallest side w with w*w &gt;= q, capped at 15: 10 files give 4 (16 cells), and 226 or
		/// more still give 15.
		/// </summary>
		private int GetMatrix(int q)
		{
			int w=1;
			while(w*w<q && w<15)w++;
			return w;
		}

		/// <summary>
		/// Disposes every cell's image, picture box and text box, then sets both arrays to null. A
		/// null or empty px array is left as it is.
		/// </summary>
		private void PxClear()
		{
			if(px != null)
			{
				if(0<px.Length)
				{
					for(int i=0;i<px.Length;i++)
					{
						if(px[i].Image!=null)
							px[i].Image.Dispose();
						px[i].Dispose();
					}
					if(tb!=null)
					{
						if(0<tb.Length)
						{
							for(int i=0;i<px.Length;i++)
							{
								tb[i].Dispose();
							}
						}
					}
					px = null;
					tb = null;
				}
			}
		}

		/// <summary>
		/// Builds Matrix×Matrix cells sized to the picture area and resizes the form to fit them
		/// exactly. With a 426×321 area and Matrix 4, cells are 106×79 and the form becomes
		/// panel1.Width + 438 wide and 346 high. Matrix 0 becomes GetMatrix of the file count, and
		/// with no files nothing is built. In the automatic-grid game the pictures start hidden.
		/// </summary>
		private void CreateMatrix()
		{
			if(Matrix==0)
			{
				if(Fn==null || Fn.Length==0)
				return;
				Matrix=GetMatrix(Fn.Length);
			}
			Cursor=System.Windows.Forms.Cursors.WaitCursor;
			Mode="Busy";
			PxClear();
			int iMatrix=Matrix*Matrix;
			px = new PictureBox[iMatrix];
			pxleft=new int[iMatrix];
			pxtop=new int[iMatrix];
			pxwidth =(panelview.Width-2) /Matrix;
			pxheight=(panelview.Height-2)/Matrix;
			Width=panel1.Width+pxwidth*Matrix+14;
			Height=pxheight*Matrix+30;
			if(cbFileName.Checked)
				tb  = new TextBox[iMatrix];
			int surplus=0;
			int quotient=0;
			PxAspect=(double)pxheight / (double)pxwidth;
			for(int i=0; i<iMatrix; i++)
			{
				quotient=Math.DivRem(i,Matrix , out surplus);
				pxleft[i] = surplus *pxwidth;
				pxtop[i]  = quotient*pxheight;

				px[i]                =new PictureBox();
				px[i].SizeMode       = PictureBoxSizeMode.StretchImage;
				px[i].BorderStyle    = BorderStyle.Fixed3D;
				px[i].Left           = pxleft[i];
				px[i].Top            = pxtop[i];
				px[i].Width          = pxwidth;
				px[i].Height         = pxheight;
				if(cbGame.Checked && nmUDmatrix.Value==0)
				{
					px[i].Visible=false;
				}
				px[i].MouseDown     +=new System.Windows.Forms.MouseEventHandler(this.px_MouseDown);
				px[i].MouseUp       +=new System.Windows.Forms.MouseEventHandler(this.px_MouseUp);
				px[i].MouseEnter    +=new System.EventHandler(this.px_MouseEnter);
				panelview.Controls.Add(px[i]);


				if(cbFileName.Checked)
				{
					tb[i]                =new TextBox();
					tb[i].Left           = pxleft[i];
					tb[i].Top            = pxtop[i];
					tb[i].Width          = pxwidth;
					tb[i].Height         = pxheight;
					// Using the index as the Name lets tb_MouseDown find the matching picture.
					tb[i].Name           = i.ToString();
					tb[i].BorderStyle    = BorderStyle.Fixed3D;
					tb[i].BackColor      = System.Drawing.Color.DimGray;
					tb[i].ForeColor      = System.Drawing.Color.DimGray;
					tb[i].Multiline      = true ;
					tb[i].TextAlign      = System.Windows.Forms.HorizontalAlignment.Center;
					tb[i].MouseDown     += new System.Windows.Forms.MouseEventHandler(this.tb_MouseDown);
					tb[i].MouseEnter    +=new System.EventHandler(this.bx_MouseEnter);
					panelview.Controls.Add(tb[i]);
				}
			}
			Cursor=System.Windows.Forms.Cursors.Default;
			// tmPaintLag is armed at 1 ms. Its tick rearranges the grid only if Mode is no longer
			// Busy, and clears Mode either way.
			Mode="Busy";
			tmPaintLag.Interval=1;
			tmPaintLag.Start();
			
		}

		/// <summary>
		/// Fits the grid to the current picture area. A new cell size is taken only when it differs
		/// by more than 4 px, so rounding after the form resize below does not start another cycle.
		/// The form is then sized to the grid and that size is stored in sp. Adjusted images are
		/// recentred by ImageAdj; the others fill their slot. Mode ends as Rearrange so the paint
		/// this causes is ignored.
		/// </summary>
		private void RearrangeMatrix()
		{
			if(Mode=="Busy" || px==null || px.Length==0 || Matrix==0)return;
			
			Cursor=System.Windows.Forms.Cursors.WaitCursor;
			Mode="Busy";
			int wx;
			wx=panelview.Width/Matrix;
			if(Math.Abs(pxwidth-wx) > 4)
				pxwidth =wx;
			wx=panelview.Height/Matrix;
			if(Math.Abs(pxheight-wx) > 4)
				pxheight=wx;
			Width = sp.Width=panel1.Width+pxwidth*Matrix+14;
			Height= sp.Height=pxheight*Matrix+30;
			int surplus=0;
			int quotient=0;
			int iMatrix=Matrix*Matrix;
			for(int i=0; i<iMatrix; i++)
			{
				quotient=Math.DivRem(i,Matrix , out surplus);
				pxleft[i]=surplus *pxwidth;
				pxtop[i] =quotient*pxheight;
				if(cbFileName.Checked && tb!=null && i<tb.Length)
				{
					tb[i].Left   = pxleft[i];
					tb[i].Top    = pxtop[i];
					tb[i].Width  = pxwidth;
					tb[i].Height = pxheight;
				}
				if(px[i].Image!=null && cbImageSizeAdjust.Checked==true && cbImageCompress.Checked==false)
					ImageAdj(ref px[i],pxleft[i] ,pxtop[i]);
				else
				{
					px[i].Left=pxleft[i];
					px[i].Top=pxtop[i];
					px[i].Width=pxwidth;
					px[i].Height=pxheight;
				}
			}
			Cursor=System.Windows.Forms.Cursors.Default;
			Mode="Rearrange";
			if(cbImageSizeAdjust.Checked==true && !cbFileName.Checked)
			{
				DrawMatrixFrameLine();
			}
		}


		/// <summary>
		/// Fixed grids and games load on the UI thread. Only the automatic grid loads on SpThread,
		/// with Up turned into a cancel button and the progress bar shown.
		/// </summary>
		private void SetPicture()
		{
			
			PutBackPanel1();
			if(0<nmUDmatrix.Value || cbGame.Checked)
			{
				tSetPicture();
				return;
			}

			bnScrollUp.Text="中断";
			bnScrollUp.Enabled=true;
			progressBar1.Visible=true;

			if(SpThread!=null && SpThread.IsAlive==true)SpThread.Abort();
			SpThread= new System.Threading.Thread(new System.Threading.ThreadStart(this.tSetPicture));
			SpThread.Start();
		}


		/// <summary>
		/// Fills every cell starting from file index StartLine*Matrix. All control work goes
		/// through OnFormThread, so it behaves the same on the UI thread or on SpThread. Because
		/// Invoke waits until the delegate has run, the captured loop variable i still holds this
		/// iteration's value.
		/// </summary>
		private void tSetPicture()
		{
			if(px==null || px.Length==0 ||Fn==null || Fn.Length==0) return;




			Mode="Busy";
			ImageCompress ic=new ImageCompress();
			int iMatrix=Matrix*Matrix;
			int j=StartLine*Matrix;
			int FnLength=Fn.Length;
			OnFormThread(delegate
			{
				Cursor=System.Windows.Forms.Cursors.WaitCursor;
				progressBar1.Maximum=iMatrix;
				progressBar1.Visible=true;
			});

			for(int i=0; i<iMatrix; i++)
				OnFormThread(delegate{ SetPictureCell(i,j,FnLength,ic); });
			OnFormThread(delegate
			{
				progressBar1.Visible=false;
				Cursor=System.Windows.Forms.Cursors.Default;
				Mode="";
				if(bnScrollUp.Text=="中断")
				{
					bnScrollUp.Text="△";
					bnScrollUp.Enabled=false;
				}
			});
			// On SpThread this is the current thread, so the call ends it here.
			if(SpThread!=null && SpThread.IsAlive==true)SpThread.Abort();
		}

		// 読み込みのスレッド (分割数 0) からは、コントロールをフォームのスレッドで変える
		private void OnFormThread(MethodInvoker m)
		{
			// Invoke blocks until the delegate finishes on the form's thread; when already on that
			// thread, the delegate just runs.
			if(InvokeRequired)
				Invoke(m);
			else
				m();
		}

		/// <summary>
		/// Loads file i+j into cell i after disposing the previous image. When Speed is on, files
		/// over 500 KB whose path contains .tif or .bmp are recompressed through ImageCompress into
		/// a memory stream, falling back to the file itself. Any load error leads to one more plain
		/// load, and if that fails too the cell stays empty. Cells past the last file are blanked
		/// and returned to their slot.
		/// </summary>
		private void SetPictureCell(int i,int j,int FnLength,ImageCompress ic)
		{
			px[i].Name="";
			progressBar1.Value=i;
			if(px[i].Image!=null)
				px[i].Image.Dispose();
			px[i].Image=null;

			if(i+j<FnLength)
			{
				if(Fn[i+j]!=null)
				{
					try
					{
						if(cbImageCompress.Checked==true && 500<Fb[i+j] &&
							(0<Fn[i+j].IndexOf(".tif") ||
							0<Fn[i+j].IndexOf(".TIF") ||
							0<Fn[i+j].IndexOf(".bmp") ||
							0<Fn[i+j].IndexOf(".BMP")))
						{
							MemoryStream st=new MemoryStream(0);
							if(ic.SetCompressImage(Fn[i+j],ref st))
							{
								px[i].Image= Image.FromStream(st);
							}
							else
							{
								st.Close();
								px[i].Image= Image.FromFile(Fn[i+j]);
							}
						}
						else
						{
							px[i].Image= Image.FromFile(Fn[i+j]);
						}
						// Name feeds the hover caption in px_MouseEnter.
						px[i].Name=LastName(Fn[i+j],"y");
						if(cbFileName.Checked)
						{
							tb[i].Text=LastName(Fn[i+j],"y");
							// Outside the game the box shows name, size and date. In the
							// automatic-grid game it becomes a face-down card reading "close".
							if(cbGame.Checked==false)
								tb[i].Text+="\r\n"+FbString(i+j)+"\r\n"+Fd[i+j];
							else if(cbGame.Checked==true && 0>=nmUDmatrix.Value)
							{
								tb[i].Text="close";
								tb[i].ForeColor=tb[i].BackColor= System.Drawing.Color.Aquamarine;
							}
						}
						ImageAdj(ref px[i],pxleft[i] ,pxtop[i]);
					}
					catch
					{
						try
						{
							px[i].Image= Image.FromFile(Fn[i+j]);
						}
						catch
						{
						}
					}
				}
			}
			else
			{
				if(cbFileName.Checked)
					tb[i].Text="";
				px[i].Image=null;
				px[i].Left=pxleft[i];
				px[i].Top=pxtop[i];
				px[i].Width=pxwidth;
				px[i].Height=pxheight;
			}
		}

		/// <summary>
		/// Below 1000 KB the size shows in KB; otherwise it shows whole MB by integer division, so
		/// 2500 gives "2MB".
		/// </summary>
		private string FbString(int c)
		{
			string s="";
			if(Fb[c]<1000)
				s=Fb[c].ToString()+"KB";
			else
			{
				s=(Fb[c]/1000).ToString()+"MB";
			}
			return s;
		}
		/// <summary>
		/// Fits the image inside its slot, keeping its aspect ratio, when Adjust is on and Speed is
		/// off. If the cell is relatively taller than the image, the width fills the cell and the
		/// height follows the image ratio; otherwise the height fills it. A 106×79 cell (0.745)
		/// with an 800×400 image (0.5) gets 106×53, placed 13 px down. Equal ratios keep the
		/// current size.
		/// </summary>
		private void ImageAdj(ref System.Windows.Forms.PictureBox p, int lt,int tp)
		{
			if(cbImageSizeAdjust.Checked==false || cbImageCompress.Checked==true)return;
			Mode="Busy";
			double PxyAspect=(double)p.Image.Size.Height/(double)p.Image.Size.Width;
			
			if(PxAspect>PxyAspect)
			{
				p.Height=(int)(PxyAspect*pxwidth);
				p.Width=pxwidth;
			}
			else if(PxAspect<PxyAspect)
			{
				p.Width=(int)((1/PxyAspect)*pxheight);
				p.Height=pxheight;
			}
			p.Top=tp+(pxheight-p.Height)/2;
			p.Left=lt+(pxwidth-p.Width)/2;
			Mode="";
		}


		/// <summary>
		/// With "y", returns the last path segment in lowercase, so "C:\Pics\A.JPG" gives "a.jpg";
		/// with any other value it returns the text after the last dot. The parameter sp hides the
		/// settings field inside this method.
		/// </summary>
		private string LastName(string s,string sp)
		{
			string[] b= s.Split('.');
			if(sp=="y")b=s.Split(System.IO.Path.DirectorySeparatorChar);
			return (b[b.Length-1]).ToLower();
		}


		private void cbGame_CheckStateChanged(object sender, System.EventArgs e)
		{
			// Unchecking the game stops its clock.
			if(cbGame.Checked==false)
				tmGamePassTime.Stop();
		}

		/// <summary>
		/// Labels the paging buttons with counts. Up shows the pages above, StartLine/Matrix. Down
		/// shows the full pages left: with Matrix 3, 20 files and StartLine 0 that is 20/9 - 0 = 2.
		/// With Matrix 1 one is subtracted, so 5 files at StartLine 0 show 4. Each button is
		/// disabled at its end of the list.
		/// </summary>
		private void ButtonEnable()
		{
			if(Matrix==0)return;
			int dp=0;
			if(StartLine == 0)
			{
				bnScrollUp.Text="△";
				bnScrollUp.Enabled=false;
			}
			else
			{
				bnScrollUp.Enabled=true;
				dp=StartLine/Matrix;
				bnScrollUp.Text="▲ "+dp.ToString();
			}

			if(StartLine*Matrix+Matrix*Matrix >= Fn.Length)
			{
				bnScrollDown.Text="▽";
				bnScrollDown.Enabled=false;
			}
			else
			{
				bnScrollDown.Enabled=true;
				dp=Fn.Length/(Matrix*Matrix)-StartLine/Matrix;
				if(Matrix==1)dp--;
				bnScrollDown.Text="▼ "+dp.ToString();
			}
		}

		/// <summary>
		/// Turning the game on sets Matrix to 0 for the next build and turns names on, because the
		/// name boxes serve as the cards. Turning it off turns names off.
		/// </summary>
		private void cbGame_CheckedChanged(object sender, System.EventArgs e)
		{
			if(cbGame.Checked)
			{
				Matrix=0;
				if(nmUDmatrix.Value!=1)bnScrollUp.Text="Game";
				bnScrollDown.Text="";
				bnScrollDown.Enabled=false;
				cbFileName.Checked=true;
			}
			else
			{
				cbFileName.Checked=false;
			}
		}

		/// <summary>
		/// Clears the filter, closes the settings panel (applying it) and shows the folder stored
		/// for the clicked button, chosen by the button's control name.
		/// </summary>
		private void bnShortcut_Click(object sender, System.EventArgs e)
		{
			KeyWord=tbFileName.Text="";
			SystemPanelClose();

			switch(((System.Windows.Forms.Button)sender).Name)
			{
				case "bnShortcutDir1":
					NodePath=sp.ShortcutDir1;
					break;

				case "bnShortcutDir2":
					NodePath=sp.ShortcutDir2;
					break;

				case "bnShortcutDir3":
					NodePath=sp.ShortcutDir3;
					break;

				case "bnShortcutDir4":
					NodePath=sp.ShortcutDir4;
					break;
			}
			NewNode(NodePath);
		}

		/// <summary>
		/// Stores the selected tree folder as copy target 1 and updates its menu item, label and
		/// tooltip; the next three handlers do the same for their own slot. SystemSave later writes
		/// the path.
		/// </summary>
		private void cmI1_1_Click(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode==null)return;
			sp.CopyDir1=GetPathFromNode(treeView1.SelectedNode);
			cmI1_1.Text=LastName(sp.CopyDir1,"y");
			toolTipAs.SetToolTip(lblCopyDir1,sp.CopyDir1);
			lblCopyDir1.Text=LastName(sp.CopyDir1,"y");
		}
		private void cmI1_2_Click(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode==null)return;
			sp.CopyDir2=GetPathFromNode(treeView1.SelectedNode);
			cmI1_2.Text=LastName(sp.CopyDir2,"y");
			toolTipAs.SetToolTip(lblCopyDir2,sp.CopyDir2);
			lblCopyDir2.Text=LastName(sp.CopyDir2,"y");
		}
		private void cmI1_3_Click(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode==null)return;
			sp.CopyDir3=GetPathFromNode(treeView1.SelectedNode);
			cmI1_3.Text=LastName(sp.CopyDir3,"y");
			toolTipAs.SetToolTip(lblCopyDir3,sp.CopyDir3);
			lblCopyDir3.Text=LastName(sp.CopyDir3,"y");
		}
		private void cmI1_4_Click(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode==null)return;
			sp.CopyDir4=GetPathFromNode(treeView1.SelectedNode);
			cmI1_4.Text=LastName(sp.CopyDir4,"y");
			toolTipAs.SetToolTip(lblCopyDir4,sp.CopyDir4);
			lblCopyDir4.Text=LastName(sp.CopyDir4,"y");
		}

		/// <summary>
		/// Same as the copy-target handlers, for shortcut folder 1, and also updates the shortcut
		/// button's tooltip.
		/// </summary>
		private void cmI2_1_Click(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode==null)return;
			sp.ShortcutDir1=GetPathFromNode(treeView1.SelectedNode);
			cmI2_1.Text=LastName(sp.ShortcutDir1,"y");
			toolTipAs.SetToolTip(bnShortcutDir1,sp.ShortcutDir1);
			toolTipAs.SetToolTip(lblShortcutDir1,sp.ShortcutDir1);
			lblShortcutDir1.Text=LastName(sp.ShortcutDir1,"y");
		}
		private void cmI2_2_Click(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode==null)return;
			sp.ShortcutDir2=GetPathFromNode(treeView1.SelectedNode);
			cmI2_2.Text=LastName(sp.ShortcutDir2,"y");
			toolTipAs.SetToolTip(bnShortcutDir2,sp.ShortcutDir2);
			toolTipAs.SetToolTip(lblShortcutDir2,sp.ShortcutDir2);
			lblShortcutDir2.Text=LastName(sp.ShortcutDir2,"y");
		}
		private void cmI2_3_Click(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode==null)return;
			sp.ShortcutDir3=GetPathFromNode(treeView1.SelectedNode);
			cmI2_3.Text=LastName(sp.ShortcutDir3,"y");
			toolTipAs.SetToolTip(bnShortcutDir3,sp.ShortcutDir3);
			toolTipAs.SetToolTip(lblShortcutDir3,sp.ShortcutDir3);
			lblShortcutDir3.Text=LastName(sp.ShortcutDir3,"y");
		}
		private void cmI2_4_Click(object sender, System.EventArgs e)
		{
			if(treeView1.SelectedNode==null)return;
			sp.ShortcutDir4=GetPathFromNode(treeView1.SelectedNode);
			cmI2_4.Text=LastName(sp.ShortcutDir4,"y");
			toolTipAs.SetToolTip(bnShortcutDir4,sp.ShortcutDir4);
			toolTipAs.SetToolTip(lblShortcutDir4,sp.ShortcutDir4);
			lblShortcutDir4.Text=LastName(sp.ShortcutDir4,"y");
		}

		/// <summary>
		/// Interface captions always use the Japanese set.
		/// </summary>
		private void SetTitle()
		{
			SetJpTitle();
		}
		/// <summary>
		/// Also sets the two captions NewNode and Opacy_Activated display, and the bnSystem caption
		/// that bnSystem_Click and SystemPanelClose compare against.
		/// </summary>
		private void SetJpTitle()
		{
			this.Text                                   ="Opacy";
			bnScrollUp.Text                        		="";
			bnScrollUp.Enabled							=false;
			bnScrollDown.Text                        	="";
			bnScrollDown.Enabled						=false;
			if(cbGame.CheckState==CheckState.Checked)
			{
				bnScrollUp.Text                        	="Game";
				bnScrollUp.Enabled							=true;
				bnScrollDown.Text                        	="";
				bnScrollDown.Enabled						=false;
			}
			bnSystem.Text							= "設定パネルを開く";
			bnQuit.Text                                 = "終了";
			gbCopyDirectory.Text                        = "コピーフォルダ 1-4";
			gbShortcutDirectory.Text                    = "ショートカットフォルダ 1-4";
			gbMatrix.Text                               = "分割数";
			gbThreshold.Text                            = "透明度";
			gbAccelaration.Text                         = "速度";
			gbImageSizeAdjust.Text                      = "サイズ(KB)";
			gbSizeOfMagnifier.Text                      = "拡大鏡の最大幅と縦横比(%)";
			gbAppend.Text                               = "ファイル拡張子";
			gbReference.Text                            = "検索";
			gbGame.Text                        			= "ゲーム／スライドショー";
			gbCapacity.Text                        		= "容量";
			lbMagnifierWidth.Text                       = "幅";
			lbMagnifierRatio.Text                       = "比";
			tbFileName.Text                             = CaptionSelectAnyFolder=
                         								 "フォルダを選んで下さい";
			CaptionNoPicture                            = "画像がありません";
			contextMenu1.MenuItems[0].Text              = "コピー先フォルダ";
			contextMenu1.MenuItems[1].Text              = "ショートカットフォルダ";
			gbOption.Text								= "選択";
			cbImageSizeAdjust.Text						= "縦横比";
			cbImageCompress.Text						= "高速化";
			cbFDDrive.Text								= "FD";
			cbExpand.Text								= "拡張";
			cbCopyConfirm.Text							= "確認";
			cbCopyOnly.Text								= "コピー";
			cbFileName.Text								= "名称";
			cbAutoRockOn.Text							= "焦点";

		}
		private void SetEnTitle()
		{
			this.Text                                   ="Opacy";
			bnScrollUp.Text                             = "△";
			if(cbGame.CheckState==CheckState.Checked)
				bnScrollUp.Text                             = "Game";
			bnScrollDown.Text                           = "▽";
			bnSystem.Text								= "SystemPanel Open";
			bnQuit.Text                                 = "Application Close";
			gbCopyDirectory.Text                        = "CopyFolder 1-4";
			gbShortcutDirectory.Text                    = "ShortcutDirectory 1-4";
			gbMatrix.Text                               = "Matrix";
			gbThreshold.Text                            = "Threshold";
			gbAccelaration.Text                         = "Accel";
			gbImageSizeAdjust.Text                      = "Size(KB)";
			gbSizeOfMagnifier.Text                      = "MagnifierMaxWidth  Ratio(%)";
			gbAppend.Text                               = "FileAppendix";
			gbReference.Text                            = "Reference";
			gbGame.Text									= "Game/SlideShow";
			gbCapacity.Text								= "Capacity";
			lbMagnifierWidth.Text                       = "Wid";
			lbMagnifierRatio.Text                       = "Rto";
			tbFileName.Text                             = CaptionSelectAnyFolder=
															"Select Any Folder";
			CaptionNoPicture                            = "No Picture";
			contextMenu1.MenuItems[0].Text              ="Copy to";
			contextMenu1.MenuItems[1].Text              ="Shortcut to";
			gbOption.Text								="Option";
			cbImageSizeAdjust.Text						="Adjust";
			cbImageCompress.Text						="Speed";
			cbFDDrive.Text								="FD";
			cbFileName.Text								="FName";
			cbCopyConfirm.Text							="Confirm";
			cbCopyOnly.Text								="Copy";
		}

		private void cbFileName_CheckedChanged(object sender, System.EventArgs e)
		{
			// Keeps names on during a game by undoing any uncheck at once.
			if(cbGame.Checked)
			{
				cbFileName.Checked=true;
			}
		}

		/// <summary>
		/// Clears the picture area and draws white grid lines one pixel before each cell boundary;
		/// with 79 px rows and Matrix 4, horizontal lines land at y = -1, 78, 157, 236 and 315. The
		/// control does not keep these drawings, so they last only until the next paint.
		/// </summary>
		private void DrawMatrixFrameLine()
		{
			System.Drawing.Pen pen1=new System.Drawing.Pen(System.Drawing.Color.Black,1f);
			System.Drawing.Pen pen2=new System.Drawing.Pen(System.Drawing.Color.WhiteSmoke,1f);

			System.Drawing.Graphics g1=panelview.CreateGraphics();
			g1.Clear(System.Drawing.Color.DimGray);

			System.Drawing.Point StPoint=new System.Drawing.Point(0,0);
			System.Drawing.Point EdPoint=new System.Drawing.Point(0,0);

			StPoint.X=0;
			EdPoint.X=panelview.Width;
			for(int i=0;i<=Matrix;i++)
			{
				StPoint.Y=EdPoint.Y=pxheight*i-1;
				g1.DrawLine(pen2,StPoint,EdPoint);
			}
			StPoint.Y=0;
			EdPoint.Y=panelview.Height;

			for(int i=0;i<=Matrix;i++)
			{
				StPoint.X=EdPoint.X=pxwidth*i-1;
				g1.DrawLine(pen2,StPoint,EdPoint);
			}
			pen1.Dispose();
			pen2.Dispose();
			g1.Dispose();
		}

		/// <summary>
		/// Speed and Adjust exclude each other: checking either one clears the other, and ImageAdj
		/// only acts with Adjust on and Speed off.
		/// </summary>
		private void cbImageCompress_CheckedChanged(object sender, System.EventArgs e)
		{
			if(cbImageCompress.Checked)
			{
				cbImageSizeAdjust.Checked=false;
			}
		}

		private void cbImageSizeAdjust_CheckedChanged(object sender, System.EventArgs e)
		{
			if(cbImageSizeAdjust.Checked)
			{
				cbImageCompress.Checked=false;
			}
		}
	}
}
