/*
 * Loads the shared terminal settings into the dialog when it opens and lets the user pick a folder
 * and two times. On OK it writes them back into that same settings object and then saves it. Times
 * travel as text in one fixed pattern, parsed on load and formatted on save with the invariant
 * culture, so the two steps read and write the same form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace BelvoRia
{
	/// <summary>
	/// 合并文件参数：the folder the merged-away files are moved to (strMergeFileResultPath) and
	/// the time range whose files are merged (strFileBeginTime, strFileEndTime as
	/// "yyyy-MM-dd HH:mm:ss", read by CFileMergeHelp); OK saves the settings file.
	/// </summary>
	public class frmMergeFileParam : System.Windows.Forms.Form
	{
		private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
		private System.Windows.Forms.Label lblPath;
		private System.Windows.Forms.TextBox txtPath;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Label lblBegin;
		private System.Windows.Forms.DateTimePicker dtBegin;
		private System.Windows.Forms.Label lblEnd;
		private System.Windows.Forms.DateTimePicker dtEnd;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmMergeFileParam()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.lblPath = new System.Windows.Forms.Label();
			this.txtPath = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.lblBegin = new System.Windows.Forms.Label();
			this.dtBegin = new System.Windows.Forms.DateTimePicker();
			this.lblEnd = new System.Windows.Forms.Label();
			this.dtEnd = new System.Windows.Forms.DateTimePicker();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.SuspendLayout();
			// 
			// lblPath
			// 
			this.lblPath.Location = new System.Drawing.Point(16, 16);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new System.Drawing.Size(300, 16);
			this.lblPath.TabIndex = 0;
			this.lblPath.Text = "Merge result folder:";
			// 
			// txtPath
			// 
			this.txtPath.Location = new System.Drawing.Point(16, 38);
			this.txtPath.Name = "txtPath";
			this.txtPath.Size = new System.Drawing.Size(272, 21);
			this.txtPath.TabIndex = 1;
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(294, 37);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(30, 23);
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// lblBegin
			// 
			this.lblBegin.Location = new System.Drawing.Point(16, 77);
			this.lblBegin.Name = "lblBegin";
			this.lblBegin.Size = new System.Drawing.Size(120, 16);
			this.lblBegin.TabIndex = 3;
			this.lblBegin.Text = GUIPublic.rm.GetString("TXT_WWD_BeginTime");
			// 
			// dtBegin
			// 
			this.dtBegin.CustomFormat = TimeFormat;
			this.dtBegin.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtBegin.Location = new System.Drawing.Point(144, 74);
			this.dtBegin.Name = "dtBegin";
			this.dtBegin.ShowUpDown = true;
			this.dtBegin.Size = new System.Drawing.Size(180, 21);
			this.dtBegin.TabIndex = 4;
			// 
			// lblEnd
			// 
			this.lblEnd.Location = new System.Drawing.Point(16, 107);
			this.lblEnd.Name = "lblEnd";
			this.lblEnd.Size = new System.Drawing.Size(120, 16);
			this.lblEnd.TabIndex = 5;
			this.lblEnd.Text = GUIPublic.rm.GetString("TXT_WWD_EndTime");
			// 
			// dtEnd
			// 
			this.dtEnd.CustomFormat = TimeFormat;
			this.dtEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtEnd.Location = new System.Drawing.Point(144, 104);
			this.dtEnd.Name = "dtEnd";
			this.dtEnd.ShowUpDown = true;
			this.dtEnd.Size = new System.Drawing.Size(180, 21);
			this.dtEnd.TabIndex = 6;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(80, 144);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(82, 24);
			this.btnOK.TabIndex = 7;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(178, 144);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(82, 24);
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "Cancel";
			// 
			// frmMergeFileParam
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(340, 184);
			this.Controls.Add(this.lblPath);
			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.lblBegin);
			this.Controls.Add(this.dtBegin);
			this.Controls.Add(this.lblEnd);
			this.Controls.Add(this.dtEnd);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMergeFileParam";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Merge parameters";
			this.Load += new System.EventHandler(this.frmMergeFileParam_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// A stored time that does not parse shows as today.
		/// </summary>
		private static DateTime ParseTime(string s)
		{
			DateTime dt;
			// TryParseExact with the invariant culture accepts only the exact pattern, so a null,
			// empty or differently shaped value falls through to today at midnight.
			if (DateTime.TryParseExact(s, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
				return dt;
			return DateTime.Today;
		}

		private void frmMergeFileParam_Load(object sender, System.EventArgs e)
		{
			BaseTerm.CommBaseTermSettings settings = BaseTerm.dsrterm.settings;
			txtPath.Text = settings.strMergeFileResultPath;
			dtBegin.Value = ParseTime(settings.strFileBeginTime);
			dtEnd.Value = ParseTime(settings.strFileEndTime);
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			// Seeding the browser with the typed path opens it there; cancelling the browser
			// leaves the text box unchanged.
			folderBrowserDialog.SelectedPath = txtPath.Text;
			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
				txtPath.Text = folderBrowserDialog.SelectedPath;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string path = txtPath.Text.Trim();
			// A blank path returns without setting DialogResult, so the dialog stays open and
			// nothing is written to the settings.
			if (path == "")
			{
				txtPath.Focus();
				return;
			}
			BaseTerm.CommBaseTermSettings settings = BaseTerm.dsrterm.settings;
			settings.strMergeFileResultPath = path;
			// The invariant culture writes the same digits and separators that ParseTime expects,
			// whatever the user's regional settings are.
			settings.strFileBeginTime = dtBegin.Value.ToString(TimeFormat, CultureInfo.InvariantCulture);
			settings.strFileEndTime = dtEnd.Value.ToString(TimeFormat, CultureInfo.InvariantCulture);
			BaseTerm.CommBaseTermSettings.SaveSetting2File();
			// btnOK has no DialogResult of its own, so this assignment is what closes the modal
			// dialog with OK.
			this.DialogResult = DialogResult.OK;
		}
	}
}
