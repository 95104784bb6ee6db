/*
 * Drives the magnifier, the window that a left click on a cell opens. Its label names the picture
 * under the cursor with its size and date. Its width follows the wheel and the shrink item and
 * carries over through the settings to the next magnifier. Its right-click menu copies, moves,
 * deletes or renames that picture. Each test puts images in the temporary folder, sets copy folder
 * 1 when needed, and then checks the files on disk and the dialogs noted in Seen, which the base
 * class answers from its queue.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Opacy.Tests
{
	public class MagnifierTests : UiTest
	{
		/// <summary>
		/// Lies inside Dir, so the base class's Dispose removes it along with the images.
		/// </summary>
		readonly string Copy1;

		public MagnifierTests()
		{
			Copy1 = Path.Combine(Dir, "copy1");
			Directory.CreateDirectory(Copy1);
			Directory.CreateDirectory(Path.Combine(Dir, "copy2"));
		}

		// copy folder 1 set from the tree's menu, then the folder shown
		void Prepare(params string[] names)
		{
			foreach (string n in names)
				Img(n, 80, 60, Color.Green);
			Open();
			Choose(Copy1);
			// The menu item takes the folder selected in the tree, so Copy1 must be chosen first
			// and Dir chosen after it to show the images.
			Call(Win, "cmI1_1_Click", null, EventArgs.Empty);
			Choose(Dir);
		}

		// the screen point at the centre of cell k, as the magnifier maps the view
		Point Centre(int k)
		{
			Panel view = W<Panel>("panelview");
			int m = W<int>("Matrix"), w = view.Width / m, h = view.Height / m;
			// Cells run across and then down: with Matrix 2, cell 3 is column 3 % 2 = 1 and row 3
			// / 2 = 1.
			return new Point(Win.Left + view.Left + 2 + w * (k % m) + w / 2, Win.Top + 23 + h * (k / m) + h / 2);
		}

		// a left click on cell k; the magnifier open before is closed
		Magnifier Magnify(int k)
		{
			if (W<Magnifier>("fmMag") != null)
				W<Magnifier>("fmMag").Dispose();
			// The cursor is placed over the cell before the press because the magnifier picks the
			// cell it shows from the cursor position; the pumps let the window open and draw.
			Cursor.Position = Centre(k);
			Pump(100);
			Call(Win, "px_MouseDown", Px()[k], Mouse(MouseButtons.Left));
			Pump(100);
			return W<Magnifier>("fmMag");
		}

		void Menu(Magnifier m, string item)
		{
			// The right press on the picture comes before the item's handler, as it would before a
			// real menu pick. A modal dialog opened by the item runs its own message loop, where
			// the base class's timer answers it, so Call returns only after that dialog is closed.
			Call(m, "pbMagnifier_MouseDown", null, Mouse(MouseButtons.Right));
			Call(m, item, null, EventArgs.Empty);
			Pump(100);
		}

		// the main window gets the focus back
		void Back()
		{
			Call(Win, "Opacy_Activated", null, EventArgs.Empty);
			// Loaded waits for any load the activation starts; the tests read the reloaded folder
			// and the stored magnifier width only after this.
			Loaded();
		}

		string Label(Magnifier m)
		{
			return Get<Label>(m, "lbFileName").Text;
		}

		[Fact]
		public void ShowsTheImageUnderTheMouseSnapsToItsCentreAndKeepsItsWidth()
		{
			Prepare("a.png", "b.png");
			Magnifier m = Magnify(1);
			// The 80 x 60 single-colour PNG is under 1024 bytes, so its whole-KB size is 0; the
			// date is the file's last write time in short form.
			Assert.Equal("b.png 0KB " + File.GetLastWriteTime(Path.Combine(Dir, "b.png")).ToShortDateString(), Label(m));
			Assert.Equal(1.0, m.Opacity);
			// With the cursor 5 pixels off centre, RockOn must bring it back to the exact centre
			// of cell 1.
			Cursor.Position = Centre(1) + new Size(5, 5);
			Call(m, "RockOn");
			Assert.Equal(Centre(1), Cursor.Position);
			// One notch down, delta -120, sets the panel to 432 wide, and Shrink then takes it to
			// 345.
			Call(m, "pbMagnifier_MouseWheel", null, Mouse(MouseButtons.None, -120));
			Assert.Equal(432, Get<Panel>(m, "plMagnifier").Width);
			Menu(m, "mI2_Shrink_Click");
			Assert.Equal(345, Get<Panel>(m, "plMagnifier").Width);
			m.Dispose();
			Back();
			// Once the magnifier is gone and the window is active again, the width is in the
			// settings, and the next magnifier opens at 345 even on another cell.
			Assert.Equal(345, W<Opacy.SystemPr>("sp").MagWidth);
			Assert.Equal(345, Get<int>(Magnify(0), "magWidth"));
		}

		[Fact]
		public void APictureThatCantBeReadSaysSoAndLeavesTheMagnifierEmpty()
		{
			Prepare("a.png");
			// b.png becomes one text character, so the reload still lists it but it can't be
			// decoded; SetPicture over its cell must raise one dialog and leave the picture box
			// empty.
			File.WriteAllText(Path.Combine(Dir, "b.png"), "x");
			Choose(Dir);
			Magnifier m = Magnify(0);
			Cursor.Position = Centre(1);
			Call(m, "SetPicture");
			Pump(200);
			Assert.Single(Seen);
			Assert.Null(Get<PictureBox>(m, "pbMagnifier").Image);
		}

		[Fact]
		public void MoveDeleteAndRenameDoNothingOverAnEmptyCell()
		{
			Prepare("a.png", "b.png", "c.png");
			Magnifier m = Magnify(0);
			// Three images fill cells 0 to 2, so cell 3 is empty; SetPicture moves the magnifier
			// onto it before the three menu items run.
			Cursor.Position = Centre(3);
			Call(m, "SetPicture");
			Menu(m, "mI4_MoveImage_Click");
			Menu(m, "mI5_DeleteImage_Click");
			Menu(m, "mI6_ChangeName_Click");
			Assert.False(m.IsDisposed);
			// No DeleteFile.txt in the working directory, no copy and no dialog show that none of
			// the three items acted.
			Assert.False(File.Exists(Cur + "\\DeleteFile.txt"));
			Assert.False(File.Exists(Path.Combine(Copy1, "a.png")));
			Assert.Empty(Seen);
		}

		[Fact]
		public void OnTheSecondPageTheLabelShowsThatImagesSizeAndDate()
		{
			for (int i = 1; i <= 6; i++)
				Img("e" + i + ".bmp", 100, 10 * i, Color.Red);
			Open();
			// Matrix 2 gives four cells a page, so the second page starts with e5, and cell 0
			// there must name e5, not e1.
			W<NumericUpDown>("nmUDmatrix").Value = 2;
			Choose(Dir);
			Call(Win, "bnScrollDown_Click", null, EventArgs.Empty);
			FileInfo e5 = new FileInfo(Path.Combine(Dir, "e5.bmp"));
			// The expected size is the file length / 1024, rounded down as integer division does,
			// so this 100 x 50 bitmap gives a figure above the small PNGs' 0.
			Assert.Equal("e5.bmp " + e5.Length / 1024 + "KB " + e5.LastWriteTime.ToShortDateString(), Label(Magnify(0)));
		}

		[Fact]
		public void CopyPutsTheImageInCopyFolderOneOnceAndConfirmsWhenAsked()
		{
			Prepare("a.png", "b.png");
			// While cbCopyConfirm is checked, the first copy of a reports completion and the
			// second is stopped because a is already there. Once it is unchecked, copying b shows
			// nothing, so Seen holds just those two messages.
			Menu(Magnify(0), "mI3_SaveImage_Click");
			Assert.True(File.Exists(Path.Combine(Copy1, "a.png")));
			Assert.True(File.Exists(Path.Combine(Dir, "a.png")));
			Menu(Magnify(0), "mI3_SaveImage_Click");
			W<CheckBox>("cbCopyConfirm").Checked = false;
			Menu(Magnify(1), "mI3_SaveImage_Click");
			Assert.True(File.Exists(Path.Combine(Copy1, "b.png")));
			// Fn holds full paths, so the messages give a's whole path and copy folder 1 as the
			// settings store it.
			string a = W<string[]>("Fn")[0], c1 = W<Opacy.SystemPr>("sp").CopyDir1;
			Assert.Equal(new[] { "コピー完了: " + a + " を \r\n" + c1 + " にコピーしました。", "コピー中断: " + a + " は \r\n" + c1 + " に存在します。" }, Seen);
		}

		[Fact]
		public void CopyWithoutACopyFolderSaysItDoesNotExist()
		{
			Img("a.png", 80, 60, Color.Green);
			Open();
			Choose(Dir);
			Menu(Magnify(0), "mI3_SaveImage_Click");
			Assert.Equal(new[] { "コピー中断: コピー先のフォルダが存在しません。" }, Seen);
		}

		[Fact]
		public void CopyOptionOffersTheFourCopyFolders()
		{
			Prepare("a.png");
			Choose(Path.Combine(Dir, "copy2"));
			Call(Win, "cmI1_2_Click", null, EventArgs.Empty);
			Choose(Dir);
			W<CheckBox>("cbCopyOnly").Checked = true;
			Magnifier m = Magnify(0);
			// With cbCopyOnly checked, the magnifier uses contextMenu2, whose items name the copy
			// folders: the folder name for folder 2 and just the number 3 for a folder never set.
			Assert.Same(Get<ContextMenu>(m, "contextMenu2"), m.ContextMenu);
			Assert.Equal("copy2", m.ContextMenu.MenuItems[1].Text);
			Assert.Equal("3", m.ContextMenu.MenuItems[2].Text);
			Menu(m, "mI2Copy_Click");
			Assert.True(File.Exists(Path.Combine(Dir, "copy2", "a.png")));
			Menu(m, "mI1Copy_Click");
			Assert.True(File.Exists(Path.Combine(Copy1, "a.png")));
		}

		[Fact]
		public void MoveLeavesTheImageOnlyInCopyFolderOneAndReloads()
		{
			Prepare("a.png", "b.png");
			Magnifier m = Magnify(0);
			Menu(m, "mI4_MoveImage_Click");
			// A move closes the magnifier, and the reload that Back waits for lists only b.png.
			Assert.True(m.IsDisposed);
			Back();
			Assert.True(File.Exists(Path.Combine(Copy1, "a.png")));
			Assert.False(File.Exists(Path.Combine(Dir, "a.png")));
			Assert.Equal(new[] { "b.png" }, Names());
			Assert.StartsWith("移動完了: ", Seen[0]);
		}

		[Fact]
		public void MoveIsRefusedForANameInTheCopyFolderOrAReadOnlyFile()
		{
			Prepare("a.png", "b.png");
			// a.png already present in Copy1 stops the first move, and the read-only b.png stops
			// the second, so neither file leaves Dir.
			File.Copy(Path.Combine(Dir, "a.png"), Path.Combine(Copy1, "a.png"));
			File.SetAttributes(Path.Combine(Dir, "b.png"), FileAttributes.ReadOnly);
			Menu(Magnify(0), "mI4_MoveImage_Click");
			Menu(Magnify(1), "mI4_MoveImage_Click");
			Assert.True(File.Exists(Path.Combine(Dir, "a.png")));
			Assert.False(File.Exists(Path.Combine(Copy1, "b.png")));
			Assert.False(File.Exists(Cur + "\\DeleteFile.txt"));
			Assert.Equal(new[] { "ファイル移動中断: " + W<string[]>("Fn")[0] + " は \r\n" + W<Opacy.SystemPr>("sp").CopyDir1 + " に存在します。",
				"ファイル移動中断: " + W<string[]>("Fn")[1] + " は読み取り専用です。" }, Seen);
		}

		[Fact]
		public void DeleteAsksAndRemovesTheImageOnlyOnOk()
		{
			Prepare("a.png", "b.png");
			// The first delete prompt is cancelled; the second gets OK by default because the
			// queue is empty. Both prompts are noted, which is why Seen holds two.
			Answer("Cancel");
			Magnifier m = Magnify(0);
			Menu(m, "mI5_DeleteImage_Click");
			Assert.False(m.IsDisposed);
			Assert.False(File.Exists(Cur + "\\DeleteFile.txt"));
			Menu(m, "mI5_DeleteImage_Click");
			Back();
			Assert.False(File.Exists(Path.Combine(Dir, "a.png")));
			Assert.Equal(new[] { "b.png" }, Names());
			Assert.Equal(2, Seen.Count);
			Assert.StartsWith("Delete: ", Seen[0]);
			Assert.EndsWith("a.png を削除します。", Seen[0]);
		}

		[Fact]
		public void RenameKeepsTheExtensionRefusesAnExistingNameAndRenames()
		{
			Prepare("a.png", "b.png");
			// Each rename uses two answers: a name typed into the prompt, then OK for the message
			// that follows. a.jpg changes the extension and b.png already exists, so only c.png
			// goes through, after a confirmation.
			Answer("a.jpg|OK", "OK", "b.png|OK", "OK", "c.png|OK", "OK");
			Magnifier m = Magnify(0);
			Menu(m, "mI6_ChangeName_Click");
			Menu(m, "mI6_ChangeName_Click");
			Menu(m, "mI6_ChangeName_Click");
			Back();
			Assert.Equal(new[] { "b.png", "c.png" }, Names());
			// The name prompt has no message text, so it is noted with nothing after the caption.
			Assert.Equal(new[] {
				"ファイル名変更: ", "ファイル名変更中断: 拡張子は変更できません",
				"ファイル名変更: ", "ファイル名変更中断: 同じ名前のファイルが存在します",
				"ファイル名変更: ", "ファイル名変更確認: a.png を c.png に変更します。 " }, Seen);
		}
	}
}
