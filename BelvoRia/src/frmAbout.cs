using System;
using System.Windows.Forms;

namespace BelvoRia
{
	/// <summary>
	/// 关于：产品名称、版本、版权和制造商
	/// </summary>
	public class frmAbout : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblProductName;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblCopyRight;
		private System.Windows.Forms.Label lblManufacturer;
		private System.Windows.Forms.Button btnOK;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// 显示关于对话框
		/// </summary>
		public static void About()
		{
			frmAbout dlg = new frmAbout();
			dlg.ShowDialog();
			// ShowDialog does not dispose the form when it closes, so it is disposed here.
			dlg.Dispose();
		}

		public frmAbout()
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
			this.lblProductName = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblCopyRight = new System.Windows.Forms.Label();
			this.lblManufacturer = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblProductName
			// 
			this.lblProductName.Location = new System.Drawing.Point(20, 20);
			this.lblProductName.Name = "lblProductName";
			this.lblProductName.Size = new System.Drawing.Size(320, 16);
			this.lblProductName.TabIndex = 0;
			this.lblProductName.Text = GUIPublic.rm.GetString("ABOUT_ProductName");
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point(20, 44);
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size(320, 16);
			this.lblVersion.TabIndex = 1;
			this.lblVersion.Text = GUIPublic.rm.GetString("ABOUT_VersionType") + " " + GUIPublic.AppVersion;
			// 
			// lblCopyRight
			// 
			this.lblCopyRight.Location = new System.Drawing.Point(20, 68);
			this.lblCopyRight.Name = "lblCopyRight";
			this.lblCopyRight.Size = new System.Drawing.Size(320, 16);
			this.lblCopyRight.TabIndex = 2;
			this.lblCopyRight.Text = GUIPublic.rm.GetString("ABOUT_CopyRight");
			// 
			// lblManufacturer
			// 
			this.lblManufacturer.Location = new System.Drawing.Point(20, 92);
			this.lblManufacturer.Name = "lblManufacturer";
			this.lblManufacturer.Size = new System.Drawing.Size(320, 16);
			this.lblManufacturer.TabIndex = 3;
			this.lblManufacturer.Text = GUIPublic.rm.GetString("ABOUT_Manufacturer");
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(139, 124);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(82, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			// 
			// frmAbout
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(360, 164);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblManufacturer);
			this.Controls.Add(this.lblCopyRight);
			this.Controls.Add(this.lblVersion);
			this.Controls.Add(this.lblProductName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "About";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
