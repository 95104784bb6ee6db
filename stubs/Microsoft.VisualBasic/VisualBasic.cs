// 代替品 (stand-in): Microsoft.VisualBasic ランタイムのうち Opacy (magnifier.cs) が呼ぶ
// Information.UBound と Interaction.InputBox だけ。Mono には同アセンブリの実体がないため。
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.VisualBasic
{
	public sealed class Information
	{
		public static int UBound(Array Array, int Rank = 1)
		{
			return Array.GetUpperBound(Rank - 1);
		}
	}

	public sealed class Interaction
	{
		public static string InputBox(string Prompt, string Title = "", string DefaultResponse = "", int XPos = -1, int YPos = -1)
		{
			Form fm = new Form();
			Label lb = new Label();
			TextBox tb = new TextBox();
			Button ok = new Button();
			Button cancel = new Button();
			fm.Text = Title;
			fm.FormBorderStyle = FormBorderStyle.FixedDialog;
			fm.MaximizeBox = fm.MinimizeBox = false;
			fm.ClientSize = new Size(360, 110);
			lb.SetBounds(10, 10, 260, 60);
			lb.Text = Prompt;
			tb.SetBounds(10, 78, 340, 20);
			tb.Text = DefaultResponse;
			ok.SetBounds(280, 10, 70, 24);
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			cancel.SetBounds(280, 40, 70, 24);
			cancel.Text = "キャンセル";
			cancel.DialogResult = DialogResult.Cancel;
			fm.Controls.AddRange(new Control[] { lb, tb, ok, cancel });
			fm.AcceptButton = ok;
			fm.CancelButton = cancel;
			if (XPos == -1 && YPos == -1)
			{
				fm.StartPosition = FormStartPosition.CenterScreen;
			}
			else
			{
				fm.StartPosition = FormStartPosition.Manual;
				// Positions are used as pixels here, whereas the Visual Basic runtime reads XPos
				// and YPos in twips.
				fm.Location = new Point(XPos, YPos);
			}
			string re = fm.ShowDialog() == DialogResult.OK ? tb.Text : "";
			fm.Dispose();
			return re;
		}
	}
}
