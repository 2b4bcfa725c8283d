/*
 * Edits the folder that exported data goes to. Load fills the box from the live settings, and the
 * browse button opens a folder picker that starts at the typed path. OK writes the trimmed path
 * back into the shared settings object and saves it to file before closing. Cancel writes nothing,
 * because nothing changes until OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvoRia
{
	/// <summary>
	/// 导出目录设置：the folder the live data is exported to as Excel files
	/// (settings.strDataExportPath); OK saves the settings file.
	/// </summary>
	public class frmDataExportDirSet : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblPath;
		private System.Windows.Forms.TextBox txtPath;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmDataExportDirSet()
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
			this.lblPath.Text = "Excel export folder:";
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
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(80, 76);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(82, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(178, 76);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(82, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			// 
			// frmDataExportDirSet
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(340, 116);
			this.Controls.Add(this.lblPath);
			this.Controls.Add(this.txtPath);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmDataExportDirSet";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Export folder";
			this.Load += new System.EventHandler(this.frmDataExportDirSet_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void frmDataExportDirSet_Load(object sender, System.EventArgs e)
		{
			txtPath.Text = BaseTerm.dsrterm.settings.strDataExportPath;
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			// Seeds the picker with the typed path so browsing starts there.
			folderBrowserDialog.SelectedPath = txtPath.Text;
			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
				txtPath.Text = folderBrowserDialog.SelectedPath;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string path = txtPath.Text.Trim();
			// An empty path keeps the dialog open with focus on the box; the path is not checked
			// for existence, so any non-empty text is saved.
			if (path == "")
			{
				txtPath.Focus();
				return;
			}
			BaseTerm.dsrterm.settings.strDataExportPath = path;
			// Saved right after the in-memory change so the settings file and the running settings
			// agree.
			BaseTerm.CommBaseTermSettings.SaveSetting2File();
			this.DialogResult = DialogResult.OK;
		}
	}
}
