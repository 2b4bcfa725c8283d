using System;
using System.Drawing;
using System.Windows.Forms;

namespace BelvoRia
{
	/// <summary>
	/// 进度提示窗口（GUIPublic.frmpro）：shows what the program is doing, and a progress bar for
	/// long work such as a download; it does not take the focus from the main window.
	/// </summary>
	public class frmProgress : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblMsg;
		private System.Windows.Forms.ProgressBar progressBar;

		public frmProgress()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.lblMsg = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// lblMsg
			// 
			this.lblMsg.Location = new System.Drawing.Point(12, 12);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(336, 36);
			this.lblMsg.TabIndex = 0;
			this.lblMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(12, 54);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(336, 18);
			this.progressBar.TabIndex = 1;
			// 
			// frmProgress
			// 
			this.ClientSize = new System.Drawing.Size(360, 84);
			this.ControlBox = false;
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.lblMsg);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "frmProgress";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// 显示提示：each key is shown as its text, joined in order.
		/// </summary>
		public void ShowMsg(params string[] keys)
		{
			if (InvokeRequired) { Invoke(new Action<string[]>(ShowMsg), new object[] { keys }); return; }
			string text = "";
			foreach (string k in keys)
				text += LocalMsgBox.GetText(k);
			progressBar.Visible = false;
			Display(text);
		}

		public void HideMsg()
		{
			if (InvokeRequired) { Invoke(new MethodInvoker(HideMsg)); return; }
			Hide();
		}

		/// <summary>
		/// 开始进度：the key's text with an empty bar of max steps.
		/// </summary>
		public void StartProgress(string key, int max, int value)
		{
			ShowProgressNotCancel(LocalMsgBox.GetText(key), max, value);
		}

		public void ShowProgressNotCancel(string text, int max, int value)
		{
			if (InvokeRequired) { Invoke(new Action<string, int, int>(ShowProgressNotCancel), text, max, value); return; }
			progressBar.Maximum = Math.Max(max, 1);
			progressBar.Value = Math.Max(0, Math.Min(value, progressBar.Maximum));
			progressBar.Visible = true;
			Display(text);
		}

		private void Display(string text)
		{
			lblMsg.Text = text;
			if (!Visible)
				Show();
			Refresh();
		}
	}
}
