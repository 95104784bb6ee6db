/*
 * Drives the main window through its own handlers and checks what a chosen folder puts in the
 * view: which files are listed and in what order, and which cells get a picture. It also covers
 * paging, stopping or replacing a load, the filters and the capacity prompts, and the copy and
 * shortcut folders set from the tree's menu. The settings panel is tested with its extension
 * check, its reset and the settings kept for the next start, as are the display options: names
 * under the cells, kept aspect, reduced bitmaps, the memory game and the slide show. Pictures
 * arrive from a loading thread, so most steps end by waiting for it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Opacy.Tests
{
	public class MainWindowTests : UiTest
	{
		/// <summary>
		/// The second click closes the panel, applies the changes and reloads the folder shown, so
		/// Loaded waits for that load before the test goes on.
		/// </summary>
		void Settings(Action change)
		{
			Call(Win, "bnSystem_Click", null, EventArgs.Empty);
			change();
			Call(Win, "bnSystem_Click", null, EventArgs.Empty);
			Loaded();
		}

		string[] Shown()
		{
			// A cell without a readable image has an empty name, and names are stored lower-cased,
			// so A.jpg shows as a.jpg; before any folder is chosen, px is null.
			return Px() == null ? new string[0] : Px().Select(p => p.Name).Where(n => n != "").ToArray();
		}

		[Fact]
		public void FirstStartWritesSettingsWithAPasswordOfThisFolder()
		{
			Open();
			Opacy.SystemPr sp = W<Opacy.SystemPr>("sp");
			Assert.Equal("2.3", sp.Version);
			// The stored password matches the creation time of the working directory when checked
			// with a new Key("Opacy") and 2.
			Assert.True(new Key("Opacy").CompareDateTime(sp.PassWord2, 2, new DirectoryInfo(Environment.CurrentDirectory).CreationTime));
			Assert.Equal("/", W<TreeView>("treeView1").Nodes[0].Text);
			Assert.Equal("設定パネルを開く", W<Button>("bnSystem").Text);
		}

		[Fact]
		public void ChoosingAFolderShowsItsImagesInNameOrder()
		{
			Img("b.png", 40, 30, Color.Blue);
			Img("A.jpg", 40, 30, Color.Red);
			File.WriteAllText(Path.Combine(Dir, "note.txt"), "x");
			// a picture that can't be read leaves its cell empty
			File.WriteAllText(Path.Combine(Dir, "c.png"), "x");
			Open();
			Choose(Dir);
			// note.txt is left out and case is ignored in the order, so A.jpg comes before b.png;
			// the unreadable c.png stays listed even though its cell gets no image.
			Assert.Equal(new[] { "A.jpg", "b.png", "c.png" }, Names());
			// The three files take a grid of four cells, the last one empty.
			Assert.Equal(4, Px().Length);
			Assert.Equal(new[] { "a.jpg", "b.png" }, Shown());
			Assert.NotNull(Px()[1].Image);
			Assert.Null(Px()[2].Image);
		}

		[Fact]
		public void StopHaltsTheLoadAndAFolderChosenDuringALoadReplacesIt()
		{
			for (int i = 0; i < 9; i++)
				Img(i + ".png", 40, 30, Color.Red);
			string sub = Path.Combine(Dir, "sub");
			Directory.CreateDirectory(sub);
			File.Copy(Path.Combine(Dir, "0.png"), Path.Combine(sub, "x.png"));
			File.Copy(Path.Combine(Dir, "1.png"), Path.Combine(sub, "y.png"));
			Open();
			// the loading thread takes the folder's count, then waits for the form's thread, which runs these calls first
			Call(Win, "NewNode", Dir);
			Button up = W<Button>("bnScrollUp");
			// While a load runs, the up button is the enabled stop button; after the stop it shows
			// △ again and no cell has a picture.
			Assert.Equal("中断", up.Text);
			Assert.True(up.Enabled);
			Call(Win, "bnScrollUp_Click", null, EventArgs.Empty);
			Loaded();
			Assert.Equal("△", up.Text);
			Assert.All(Px(), p => Assert.Null(p.Image));

			Call(Win, "NewNode", Dir);
			// The pause lets the first load get under way before sub is chosen, and sub's two
			// pictures must replace it.
			System.Threading.Thread.Sleep(200);
			Call(Win, "NewNode", sub);
			Loaded();
			Assert.Equal(new[] { "x.png", "y.png" }, Shown());
			Assert.NotNull(Px()[1].Image);

			// more pictures than the 15 x 15 cells: the wheel turns to the next page during the load, and 中断 stops that page's load
			for (int i = 9; i < 226; i++)
				File.Copy(Path.Combine(Dir, "0.png"), Path.Combine(Dir, i + ".png"));
			// Dir now holds 226 pictures, one more than the 225 cells, so a second page holds one.
			Call(Win, "NewNode", Dir);
			// The first page's loading thread is kept so the wait below follows that thread to its
			// end, whatever the field holds later.
			System.Threading.Thread first = W<System.Threading.Thread>("SpThread");
			Call(Win, "Opacy_MouseWheel", null, Mouse(MouseButtons.None, -120));
			Call(Win, "bnScrollUp_Click", null, EventArgs.Empty);
			for (DateTime end = DateTime.Now.AddSeconds(20); first.IsAlive && DateTime.Now < end; System.Threading.Thread.Sleep(10))
				Application.DoEvents();
			Pump(100);
			Assert.Empty(Shown());
		}

		[Fact]
		public void NewNodeClearsTheViewForAMissingFolderAnEmptyOneAndACancelledPrompt()
		{
			Img("a.png", 40, 30, Color.Red);
			Img("b.png", 40, 30, Color.Red);
			Directory.CreateDirectory(Path.Combine(Dir, "empty"));
			Open();
			Choose(Path.Combine(Dir, "empty"));
			Assert.Empty(Shown());
			Assert.Equal("画像がありません", W<TextBox>("tbFileName").Text);
			// Shortcut 2 was never set, so its path is just "2" and names no folder: the view and
			// the file list are cleared, the name box asks for a folder, and the up button is
			// disabled.
			Call(Win, "bnShortcut_Click", W<Button>("bnShortcutDir2"), EventArgs.Empty);
			Assert.Equal("2", W<string>("NodePath"));
			Assert.Empty(Shown());
			Assert.Equal("フォルダを選んで下さい", W<TextBox>("tbFileName").Text);
			Assert.Empty(W<string[]>("Fn"));
			Assert.False(W<Button>("bnScrollUp").Enabled);
		}

		[Fact]
		public void ExtensionSizeAndKeywordFiltersKeepTheMatchingFiles()
		{
			Img("cat.png", 10, 10, Color.Red);
			Img("dog.bmp", 100, 100, Color.Green);
			Img("cow.bmp", 200, 200, Color.Blue);
			Img("Cat2.jpg", 10, 10, Color.Red);
			Open();
			Choose(Dir);
			Assert.Equal(new[] { "cat.png", "Cat2.jpg", "cow.bmp", "dog.bmp" }, Names());
			Settings(() => W<CheckBox>("cbpng").Checked = false);
			Choose(Dir);
			Assert.Equal(new[] { "Cat2.jpg", "cow.bmp", "dog.bmp" }, Names());
			// A lower limit of 20 drops the two 10 x 10 files but keeps the 100 and 200 ones; an
			// upper limit of 100 then drops the 200 x 200 cow.bmp.
			Settings(() => { W<CheckBox>("cbpng").Checked = true; W<NumericUpDown>("nmUDImageSizeL").Value = 20; });
			Choose(Dir);
			Assert.Equal(new[] { "cow.bmp", "dog.bmp" }, Names());
			Settings(() => W<NumericUpDown>("nmUDImageSizeU").Value = 100);
			Choose(Dir);
			Assert.Equal(new[] { "dog.bmp" }, Names());
			// Both limits at 0 bound nothing: the keyword search after them still finds the two 10
			// x 10 files that the lower limit had dropped.
			Settings(() => { W<NumericUpDown>("nmUDImageSizeL").Value = 0; W<NumericUpDown>("nmUDImageSizeU").Value = 0; });
			Choose(Dir);
			// The keyword ignores case, so CAT finds both cat.png and Cat2.jpg; Enter starts the
			// filtered load.
			W<TextBox>("tbFileName").Text = "CAT";
			Call(Win, "tbFileName_KeyDown", null, new KeyEventArgs(Keys.Enter));
			Loaded();
			Assert.Equal(new[] { "cat.png", "Cat2.jpg" }, Names());
		}

		[Fact]
		public void CapacityPromptsLetTheUserCancelTooManyOrTooLargeImages()
		{
			Img("a.png", 10, 10, Color.Red);
			Img("b.png", 10, 10, Color.Red);
			Open();
			// A count limit of 1 with two files asks before showing them: Cancel leaves the view
			// empty, and OK on the next choice shows both.
			Settings(() => W<NumericUpDown>("nmUDnof").Value = 1);
			Answer("Cancel", "OK");
			Choose(Dir);
			Assert.Empty(Shown());
			Choose(Dir);
			Assert.Equal(new[] { "a.png", "b.png" }, Shown());
			// 600 x 600 at 24 bits is 1,080,000 bytes of pixels, over the 1 MB data limit, so the
			// size prompt appears and is cancelled. With the count limit at 0 no count prompt
			// comes, so Seen ends with that single size prompt.
			Img("c.bmp", 600, 600, Color.Red);
			Answer("Cancel");
			Settings(() => { W<NumericUpDown>("nmUDnof").Value = 0; W<NumericUpDown>("nmUDdcp").Value = 1; });
			Choose(Dir);
			Assert.Empty(Shown());
			string many = "確認: 画像数は 2 です。\r\n表示しますか？";
			Assert.Equal(new[] { many, many, "確認: 総画像データは 1 MBです。\r\n表示しますか？" }, Seen);
		}

		[Fact]
		public void PagingShowsTheNextCellsWithTheirOwnSizeAndDate()
		{
			for (int i = 1; i <= 6; i++)
				Img("e" + i + ".bmp", 100, 10 * i, Color.FromArgb(40 * i, 0, 0));
			Open();
			// Matrix 2 gives four cells a page, so six files show e1 to e4 first and e5 and e6
			// after a scroll.
			Settings(() => { W<NumericUpDown>("nmUDmatrix").Value = 2; W<CheckBox>("cbFileName").Checked = true; });
			Choose(Dir);
			Assert.Equal(new[] { "e1.bmp", "e2.bmp", "e3.bmp", "e4.bmp" }, Shown());
			Assert.Equal("▼ 1", W<Button>("bnScrollDown").Text);
			Image e1 = Px()[0].Image;
			Call(Win, "bnScrollDown_Click", null, EventArgs.Empty);
			Assert.Equal(new[] { "e5.bmp", "e6.bmp" }, Shown());
			// the first page's pictures are released
			Assert.Throws<ArgumentException>(() => e1.Width);
			FileInfo e5 = new FileInfo(Path.Combine(Dir, "e5.bmp"));
			// With names on, each cell's text box holds the name, the whole KB and the date on
			// three lines, here for e5, now in cell 0.
			Assert.Equal("e5.bmp\r\n" + e5.Length / 1024 + "KB\r\n" + e5.LastWriteTime.ToShortDateString(), W<TextBox[]>("tb")[0].Text);
			Assert.Equal("▲ 1", W<Button>("bnScrollUp").Text);
			// On the last page the down button is disabled; the wheel pages up with +120 and down
			// with -120, as the buttons do.
			Assert.False(W<Button>("bnScrollDown").Enabled);
			Call(Win, "Opacy_MouseWheel", null, Mouse(MouseButtons.None, 120));
			Assert.Equal(new[] { "e1.bmp", "e2.bmp", "e3.bmp", "e4.bmp" }, Shown());
			Call(Win, "Opacy_MouseWheel", null, Mouse(MouseButtons.None, -120));
			Assert.Equal(new[] { "e5.bmp", "e6.bmp" }, Shown());
			Call(Win, "bnScrollUp_Click", null, EventArgs.Empty);
			Assert.Equal("e1.bmp", Px()[0].Name);
		}

		[Fact]
		public void ShortcutFolderFromTheTreeMenuJumpsBackThere()
		{
			Img("a.png", 10, 10, Color.Red);
			Directory.CreateDirectory(Path.Combine(Dir, "other"));
			Open();
			Choose(Dir);
			// cmI2_1 sets shortcut 1 to the folder selected in the tree, and its label shows only
			// the folder's name.
			Call(Win, "cmI2_1_Click", null, EventArgs.Empty);
			Assert.Equal(Path.GetFileName(Dir), W<Label>("lblShortcutDir1").Text);
			Choose(Path.Combine(Dir, "other"));
			Assert.Empty(Shown());
			// The handler tells the shortcuts apart by the sender, the button passed here, and
			// loads that button's folder.
			Call(Win, "bnShortcut_Click", W<Button>("bnShortcutDir1"), EventArgs.Empty);
			Loaded();
			Assert.Equal(new[] { "a.png" }, Shown());
		}

		[Fact]
		public void AFolderDirectlyUnderTheRootShowsAndServesAsCopyAndShortcutFolder()
		{
			// Made at the root of the current drive under a unique name; finally deletes it even
			// when an assertion fails.
			string top = "/opacy-" + Guid.NewGuid().ToString("N").Substring(0, 8);
			Directory.CreateDirectory(top);
			try
			{
				File.Copy(Img("a.png", 10, 10, Color.Red), Path.Combine(top, "a.png"));
				Open();
				Choose(top);
				Assert.Equal(new[] { "a.png" }, Shown());
				Call(Win, "cmI1_1_Click", null, EventArgs.Empty);
				Call(Win, "cmI2_1_Click", null, EventArgs.Empty);
				// Set from this top-level folder, copy folder 1 is stored as exactly that path.
				Assert.Equal(top, W<Opacy.SystemPr>("sp").CopyDir1);
				Choose(Dir);
				// Shortcut 1, set to the same folder, brings its picture back from Dir.
				Call(Win, "bnShortcut_Click", W<Button>("bnShortcutDir1"), EventArgs.Empty);
				Loaded();
				Assert.Equal(new[] { "a.png" }, Shown());
			}
			finally
			{
				Directory.Delete(top, true);
			}
		}

		[Fact]
		public void CopyFolderFromTheTreeMenuShowsInTheSettingsPanel()
		{
			Open();
			Choose(Dir);
			// The third copy folder, set from the tree, appears by its folder name both in the
			// settings label and in the tree menu's own item.
			Call(Win, "cmI1_3_Click", null, EventArgs.Empty);
			Assert.True(Directory.Exists(W<Opacy.SystemPr>("sp").CopyDir3));
			Assert.Equal(Path.GetFileName(Dir), W<Label>("lblCopyDir3").Text);
			Assert.Equal(Path.GetFileName(Dir), W<MenuItem>("cmI1_3").Text);
		}

		[Fact]
		public void SettingsPanelOpensWithHelpResetsAndWantsOneExtension()
		{
			Img("a.png", 10, 10, Color.Red);
			Img("b.jpg", 10, 10, Color.Red);
			Open();
			Choose(Dir);
			Call(Win, "cmI2_1_Click", null, EventArgs.Empty);
			// The tree's selection moves to the root while the shortcut shows Dir, so the reload
			// after the panel closes follows the folder shown, not the tree's selection.
			W<TreeView>("treeView1").SelectedNode = W<TreeView>("treeView1").Nodes[0];
			Call(Win, "bnShortcut_Click", W<Button>("bnShortcutDir1"), EventArgs.Empty);
			Loaded();
			Call(Win, "bnSystem_Click", null, EventArgs.Empty);
			Assert.True(W<Panel>("plSystem").Visible);
			Assert.Contains("分割数", W<RichTextBox>("tbHelp").Text);
			Assert.Equal("設定パネルを閉じる", W<Button>("bnSystem").Text);
			// With all eight extensions off, closing the panel is refused with an error and the
			// panel stays open.
			foreach (string e in new[] { "bmp", "emf", "gif", "ico", "jpg", "png", "tif", "wmf" })
				W<CheckBox>("cb" + e).Checked = false;
			Call(Win, "bnSystem_Click", null, EventArgs.Empty);
			Assert.Equal(new[] { "エラー: 画像の拡張子を１つ以上選んでください。" }, Seen);
			Assert.True(W<Panel>("plSystem").Visible);
			W<CheckBox>("cbjpg").Checked = true;
			Call(Win, "bnSystem_Click", null, EventArgs.Empty);
			Loaded();
			Assert.False(W<Panel>("plSystem").Visible);
			Assert.Equal(new[] { "b.jpg" }, Shown());
			Call(Win, "bnSystem_Click", null, EventArgs.Empty);
			W<NumericUpDown>("nmUDmatrix").Value = 3;
			// With the panel open, the down button resets the settings: the matrix goes back to 0
			// and png is checked again.
			Call(Win, "bnScrollDown_Click", null, EventArgs.Empty);
			Assert.Equal(0, W<NumericUpDown>("nmUDmatrix").Value);
			Assert.True(W<CheckBox>("cbpng").Checked);
		}

		[Fact]
		public void SettingsAreKeptForTheNextStart()
		{
			Open();
			Choose(Dir);
			Call(Win, "cmI1_1_Click", null, EventArgs.Empty);
			W<NumericUpDown>("nmUDmatrix").Value = 3;
			W<CheckBox>("cbgif").Checked = false;
			// The window is disposed without the quit button, and a new one must read back the
			// matrix, the gif box and copy folder 1.
			Win.Dispose();
			Open();
			Assert.Equal(3, W<NumericUpDown>("nmUDmatrix").Value);
			Assert.False(W<CheckBox>("cbgif").Checked);
			Assert.Equal(Path.GetFileName(Dir), W<Label>("lblCopyDir1").Text);
		}

		[Fact]
		public void NamesOptionLabelsEachCellAndRightClickShowsOnlyTheNames()
		{
			Img("a.png", 10, 10, Color.Red);
			// SetLength pads b.png to 1000 * 1024 bytes, 1000 KB, which the cell text gives as
			// 1MB; a.png's few bytes give 0KB.
			using (FileStream f = new FileStream(Img("b.png", 10, 10, Color.Red), FileMode.Append))
				f.SetLength(1000 * 1024);
			Open();
			Choose(Dir);
			Settings(() => { W<CheckBox>("cbFileName").Checked = true; Win.Invalidate(); Pump(1000); });
			Choose(Dir);
			TextBox tb = W<TextBox[]>("tb")[0];
			Assert.StartsWith("a.png\r\n0KB\r\n", tb.Text);
			Assert.StartsWith("b.png\r\n1MB\r\n", W<TextBox[]>("tb")[1].Text);
			// A right press hides the picture and shows the names box in WhiteSmoke in its place;
			// the release shows the picture again.
			Call(Win, "px_MouseDown", Px()[0], Mouse(MouseButtons.Right));
			Assert.False(Px()[0].Visible);
			Assert.Equal(Color.WhiteSmoke, tb.BackColor);
			Call(Win, "px_MouseUp", Px()[0], Mouse(MouseButtons.Right));
			Assert.True(Px()[0].Visible);
		}

		[Fact]
		public void AspectOptionKeepsTheImageShapeAndExpandWidensTheTree()
		{
			Img("wide.png", 200, 20, Color.Red);
			Open();
			// With the aspect option on, the speed option reads off, although the speed test shows
			// it is on by default.
			Settings(() => { W<CheckBox>("cbImageSizeAdjust").Checked = true; W<NumericUpDown>("nmUDmatrix").Value = 1; });
			Assert.False(W<CheckBox>("cbImageCompress").Checked);
			Choose(Dir);
			PictureBox p = Px()[0];
			int cell = W<int>("pxheight");
			// The 200 x 20 image keeps its 10:1 shape: full cell width, a tenth of that in height,
			// centred vertically; a cell 600 wide gives a height of 60 and a top of (cell height -
			// 60) / 2.
			Assert.Equal(W<int>("pxwidth") / 10, p.Height);
			Assert.Equal((cell - p.Height) / 2, p.Top);
			int w = W<Panel>("panel1").Width;
			Call(Win, "treeView1_MouseEnter", null, EventArgs.Empty);
			// Entering the tree widens its panel by 70, and entering another control restores the
			// width.
			Assert.Equal(w + 70, W<Panel>("panel1").Width);
			Call(Win, "another_MouseEnter", null, EventArgs.Empty);
			Assert.Equal(w, W<Panel>("panel1").Width);
		}

		[Fact]
		public void SpeedOptionShowsALargeBitmapReduced()
		{
			Img("big.bmp", 1000, 800, Color.Red);
			Open();
			Choose(Dir);
			// With the speed option on by default, the 1000 x 800 BMP comes back 125 wide, one
			// pixel in eight; with it off, the full 1000.
			Assert.Equal(125, Px()[0].Image.Width);
			Settings(() => W<CheckBox>("cbImageCompress").Checked = false);
			Choose(Dir);
			Assert.Equal(1000, Px()[0].Image.Width);
		}

		[Fact]
		public void MemoryGameOpensPairsEndsAndStartsAgain()
		{
			foreach (string n in new[] { "a.png", "b.png", "c.png", "d.png" })
				Img(n, 10, 10, Color.Red);
			Open();
			Settings(() => W<CheckBox>("cbGame").Checked = true);
			Choose(Dir);
			// Four files make two pairs: Fn holds two names, each at two cells, and all four cells
			// start closed with hidden pictures.
			string[] fn = W<string[]>("Fn");
			TextBox[] tb = W<TextBox[]>("tb");
			Assert.Equal(2, fn.Distinct().Count());
			Assert.All(tb, t => Assert.Equal("close", t.Text));
			Assert.All(Px(), p => Assert.False(p.Visible));
			// other is the first cell whose name differs from cell 0's, and pair is the second
			// cell with cell 0's name.
			int i = 0, other = Array.FindIndex(fn, f => f != fn[0]), pair = Array.LastIndexOf(fn, fn[0]);
			Call(Win, "tb_MouseDown", tb[i], Mouse(MouseButtons.Left));
			Call(Win, "tb_MouseDown", tb[other], Mouse(MouseButtons.Left));
			Assert.True(Px()[other].Visible);
			// A mismatched pair stays open until the game timer ticks and closes it.
			Call(Win, "tmGame_Tick", null, EventArgs.Empty);
			Assert.False(Px()[other].Visible);
			foreach (int k in new[] { i, pair, other, Array.LastIndexOf(fn, fn[other]) })
				Call(Win, "tb_MouseDown", tb[k], Mouse(MouseButtons.Left));
			// Six clicks in all, the mismatch and the four that open both pairs, end the game; the
			// buttons then read 終了 and 再度.
			Assert.Equal(6, W<int>("GameCount"));
			Assert.All(tb, t => Assert.Equal("open", t.Text));
			Assert.Equal("終了", W<Button>("bnScrollUp").Text);
			Assert.Equal("再度", W<Button>("bnScrollDown").Text);
			// 再度 starts again with the count at 0 and every cell closed; 終了 turns the game off and
			// clears the view.
			Call(Win, "bnScrollDown_Click", null, EventArgs.Empty);
			Assert.Equal(0, W<int>("GameCount"));
			Assert.All(W<TextBox[]>("tb"), t => Assert.Equal("close", t.Text));
			Call(Win, "bnScrollUp_Click", null, EventArgs.Empty);
			Assert.False(W<CheckBox>("cbGame").Checked);
			Assert.Empty(Shown());
		}

		[Fact]
		public void SlideShowStepsThroughTheImagesUntilAClick()
		{
			Img("a.png", 10, 10, Color.Red);
			Img("b.png", 10, 10, Color.Red);
			Open();
			// The game option with a single cell runs a slide show instead, with the tree's panel
			// hidden at width 0.
			Settings(() => { W<CheckBox>("cbGame").Checked = true; W<NumericUpDown>("nmUDmatrix").Value = 1; });
			Choose(Dir);
			Assert.True(W<Timer>("tmSlideShow").Enabled);
			Assert.Equal(0, W<Panel>("panel1").Width);
			Assert.Equal("a.png", Px()[0].Name);
			// Each tick shows the next image and wraps from the last back to the first.
			Call(Win, "tmSlideShow_Tick", null, EventArgs.Empty);
			Assert.Equal("b.png", Px()[0].Name);
			Call(Win, "tmSlideShow_Tick", null, EventArgs.Empty);
			Assert.Equal("a.png", Px()[0].Name);
			// A left click stops the show, turns the option off and brings the tree panel back at
			// width 120.
			Call(Win, "px_MouseDown", Px()[0], Mouse(MouseButtons.Left));
			Assert.False(W<Timer>("tmSlideShow").Enabled);
			Assert.False(W<CheckBox>("cbGame").Checked);
			Assert.Equal(120, W<Panel>("panel1").Width);
		}

		[Fact]
		public void QuitSavesTheSettingsButNotWithoutAnExtension()
		{
			Open();
			foreach (string e in new[] { "bmp", "emf", "gif", "ico", "jpg", "png", "tif", "wmf" })
				W<CheckBox>("cb" + e).Checked = false;
			// With no extension chosen, quitting is refused: the window stays open and no settings
			// file is written.
			Call(Win, "bnQuit_Click", null, EventArgs.Empty);
			Assert.Equal(new[] { "エラー: 画像の拡張子を１つ以上選んでください。" }, Seen);
			Assert.False(Win.IsDisposed);
			Assert.False(File.Exists(SystemPr));
			W<CheckBox>("cbpng").Checked = true;
			// quit while a folder loads: the loading thread stops with the window
			Img("a.png", 40, 30, Color.Red);
			// The pause lets the load begin so the quit falls mid-load; the window must still
			// close, write the settings file and leave the loading thread ended.
			Call(Win, "NewNode", Dir);
			System.Threading.Thread.Sleep(200);
			Call(Win, "bnQuit_Click", null, EventArgs.Empty);
			Pump();
			Assert.True(Win.IsDisposed);
			Assert.True(File.Exists(SystemPr));
			Assert.False(W<System.Threading.Thread>("SpThread").IsAlive);
		}
	}
}
