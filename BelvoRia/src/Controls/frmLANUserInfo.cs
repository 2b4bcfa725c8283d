/*
 * A dialog for entering or changing one LAN user's name, password and recorder serial number. The
 * caller fills it through SetUserInfo or the properties, picks add or modify with SetShowMode,
 * shows it, and reads the three text boxes back after OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvoRia.Forms
{
	/// <summary>
	/// One LAN user: name, password and recorder serial number. Show mode 1 adds a user; mode 2
	/// modifies one, and the name stays fixed there because the user file finds the row to modify
	/// by its name.
	/// </summary>
	public class frmLANUserInfo : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblUserName;
		private System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.Label lblUserPwd;
		private System.Windows.Forms.TextBox txtUserPwd;
		private System.Windows.Forms.Label lblDSRSN;
		private System.Windows.Forms.TextBox txtDSRSN;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmLANUserInfo()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// btnOK and btnCancel carry DialogResult values and are the accept and cancel buttons, so
		/// Enter or Esc closes the dialog with OK or Cancel; nothing checks the input before it
		/// closes.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblUserName = new System.Windows.Forms.Label();
			this.txtUserName = new System.Windows.Forms.TextBox();
			this.lblUserPwd = new System.Windows.Forms.Label();
			this.txtUserPwd = new System.Windows.Forms.TextBox();
			this.lblDSRSN = new System.Windows.Forms.Label();
			this.txtDSRSN = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblUserName
			// 
			this.lblUserName.Location = new System.Drawing.Point(16, 20);
			this.lblUserName.Name = "lblUserName";
			this.lblUserName.Size = new System.Drawing.Size(90, 16);
			this.lblUserName.TabIndex = 0;
			this.lblUserName.Text = GUIPublic.rm.GetString("TXT_NETUSERLIST_NAME");
			// 
			// txtUserName
			// 
			this.txtUserName.Location = new System.Drawing.Point(110, 16);
			this.txtUserName.Name = "txtUserName";
			this.txtUserName.Size = new System.Drawing.Size(140, 21);
			this.txtUserName.TabIndex = 1;
			// 
			// lblUserPwd
			// 
			this.lblUserPwd.Location = new System.Drawing.Point(16, 52);
			this.lblUserPwd.Name = "lblUserPwd";
			this.lblUserPwd.Size = new System.Drawing.Size(90, 16);
			this.lblUserPwd.TabIndex = 2;
			this.lblUserPwd.Text = GUIPublic.rm.GetString("TXT_NETUSERLIST_PWD");
			// 
			// txtUserPwd
			// 
			this.txtUserPwd.Location = new System.Drawing.Point(110, 48);
			this.txtUserPwd.Name = "txtUserPwd";
			this.txtUserPwd.Size = new System.Drawing.Size(140, 21);
			this.txtUserPwd.TabIndex = 3;
			// 
			// lblDSRSN
			// 
			this.lblDSRSN.Location = new System.Drawing.Point(16, 84);
			this.lblDSRSN.Name = "lblDSRSN";
			this.lblDSRSN.Size = new System.Drawing.Size(90, 16);
			this.lblDSRSN.TabIndex = 4;
			this.lblDSRSN.Text = GUIPublic.rm.GetString("TXT_NETLIST_SN");
			// 
			// txtDSRSN
			// 
			this.txtDSRSN.Location = new System.Drawing.Point(110, 80);
			this.txtDSRSN.Name = "txtDSRSN";
			this.txtDSRSN.Size = new System.Drawing.Size(140, 21);
			this.txtDSRSN.TabIndex = 5;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(80, 120);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(82, 24);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(168, 120);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(82, 24);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			// 
			// frmLANUserInfo
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(272, 160);
			this.Controls.Add(this.lblUserName);
			this.Controls.Add(this.txtUserName);
			this.Controls.Add(this.lblUserPwd);
			this.Controls.Add(this.txtUserPwd);
			this.Controls.Add(this.lblDSRSN);
			this.Controls.Add(this.txtDSRSN);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLANUserInfo";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "LAN User";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The text box is the only storage, and values come back exactly as typed, without
		/// trimming.
		/// </summary>
		public string UserName
		{
			get
			{
				return this.txtUserName.Text;
			}
			set
			{
				this.txtUserName.Text = value;
			}
		}

		public string UserPwd
		{
			get
			{
				return this.txtUserPwd.Text;
			}
			set
			{
				this.txtUserPwd.Text = value;
			}
		}

		public string DSRSN
		{
			get
			{
				return this.txtDSRSN.Text;
			}
			set
			{
				this.txtDSRSN.Text = value;
			}
		}

		/// <summary>
		/// 1 = add (the name can be typed), 2 = modify (the name is fixed).
		/// </summary>
		public void SetShowMode(int mode)
		{
			// Any mode other than 1 disables the name box, not only mode 2.
			this.txtUserName.Enabled = (mode == 1);
		}

		public void SetUserInfo(LANUserIDInfo aoInfo)
		{
			// Only the three boxes are filled; the show mode stays as it was.
			this.UserName = aoInfo.strUserName;
			this.UserPwd = aoInfo.strUserPWD;
			this.DSRSN = aoInfo.DSRSN;
		}
	}
}
