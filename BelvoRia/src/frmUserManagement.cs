using System;
using System.Data;
using System.Windows.Forms;

namespace BelvoRia
{
	/// <summary>
	/// 用户管理：添加用户、删除用户、修改密码。管理员可做全部操作，操作员只能修改自己的密码。
	/// 完成的操作记在 EnumOperateTypeId，对话框以 OK 关闭。
	/// </summary>
	public class frmUserManagement : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPageAdd;
		private System.Windows.Forms.TabPage tabPageDel;
		private System.Windows.Forms.TabPage tabPageAlter;
		private System.Windows.Forms.Label lblAddName;
		private System.Windows.Forms.Label lblAddPwd;
		private System.Windows.Forms.Label lblAddPwd2;
		private System.Windows.Forms.Label lblAddLevel;
		private System.Windows.Forms.TextBox txtAddName;
		private System.Windows.Forms.TextBox txtAddPwd;
		private System.Windows.Forms.TextBox txtAddPwd2;
		private System.Windows.Forms.ComboBox cmbAddLevel;
		private System.Windows.Forms.Label lblDelName;
		private System.Windows.Forms.ListBox lstDelUser;
		private System.Windows.Forms.Label lblAlterName;
		private System.Windows.Forms.Label lblOldPwd;
		private System.Windows.Forms.Label lblNewPwd;
		private System.Windows.Forms.Label lblNewPwd2;
		private System.Windows.Forms.TextBox txtAlterName;
		private System.Windows.Forms.TextBox txtOldPwd;
		private System.Windows.Forms.TextBox txtNewPwd;
		private System.Windows.Forms.TextBox txtNewPwd2;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		private UserInfoFileManager userFile = new UserInfoFileManager();
		private DataTable dtUser = null;
		/// <summary>
		/// 已完成的操作
		/// </summary>
		public UserOperateTypeId EnumOperateTypeId;

		public frmUserManagement()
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
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPageAdd = new System.Windows.Forms.TabPage();
			this.tabPageDel = new System.Windows.Forms.TabPage();
			this.tabPageAlter = new System.Windows.Forms.TabPage();
			this.lblAddName = new System.Windows.Forms.Label();
			this.lblAddPwd = new System.Windows.Forms.Label();
			this.lblAddPwd2 = new System.Windows.Forms.Label();
			this.lblAddLevel = new System.Windows.Forms.Label();
			this.txtAddName = new System.Windows.Forms.TextBox();
			this.txtAddPwd = new System.Windows.Forms.TextBox();
			this.txtAddPwd2 = new System.Windows.Forms.TextBox();
			this.cmbAddLevel = new System.Windows.Forms.ComboBox();
			this.lblDelName = new System.Windows.Forms.Label();
			this.lstDelUser = new System.Windows.Forms.ListBox();
			this.lblAlterName = new System.Windows.Forms.Label();
			this.lblOldPwd = new System.Windows.Forms.Label();
			this.lblNewPwd = new System.Windows.Forms.Label();
			this.lblNewPwd2 = new System.Windows.Forms.Label();
			this.txtAlterName = new System.Windows.Forms.TextBox();
			this.txtOldPwd = new System.Windows.Forms.TextBox();
			this.txtNewPwd = new System.Windows.Forms.TextBox();
			this.txtNewPwd2 = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.tabControl1.SuspendLayout();
			this.tabPageAdd.SuspendLayout();
			this.tabPageDel.SuspendLayout();
			this.tabPageAlter.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPageAdd);
			this.tabControl1.Controls.Add(this.tabPageDel);
			this.tabControl1.Controls.Add(this.tabPageAlter);
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(300, 180);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPageAdd
			// 
			this.tabPageAdd.Controls.Add(this.lblAddName);
			this.tabPageAdd.Controls.Add(this.txtAddName);
			this.tabPageAdd.Controls.Add(this.lblAddPwd);
			this.tabPageAdd.Controls.Add(this.txtAddPwd);
			this.tabPageAdd.Controls.Add(this.lblAddPwd2);
			this.tabPageAdd.Controls.Add(this.txtAddPwd2);
			this.tabPageAdd.Controls.Add(this.lblAddLevel);
			this.tabPageAdd.Controls.Add(this.cmbAddLevel);
			this.tabPageAdd.Location = new System.Drawing.Point(4, 22);
			this.tabPageAdd.Name = "tabPageAdd";
			this.tabPageAdd.Size = new System.Drawing.Size(292, 154);
			this.tabPageAdd.TabIndex = 0;
			this.tabPageAdd.Text = "Add user";
			// 
			// lblAddName
			// 
			this.lblAddName.Location = new System.Drawing.Point(12, 19);
			this.lblAddName.Name = "lblAddName";
			this.lblAddName.Size = new System.Drawing.Size(110, 16);
			this.lblAddName.TabIndex = 0;
			this.lblAddName.Text = "User name:";
			// 
			// txtAddName
			// 
			this.txtAddName.Location = new System.Drawing.Point(128, 16);
			this.txtAddName.Name = "txtAddName";
			this.txtAddName.Size = new System.Drawing.Size(150, 21);
			this.txtAddName.TabIndex = 1;
			// 
			// lblAddPwd
			// 
			this.lblAddPwd.Location = new System.Drawing.Point(12, 51);
			this.lblAddPwd.Name = "lblAddPwd";
			this.lblAddPwd.Size = new System.Drawing.Size(110, 16);
			this.lblAddPwd.TabIndex = 2;
			this.lblAddPwd.Text = "Password:";
			// 
			// txtAddPwd
			// 
			this.txtAddPwd.Location = new System.Drawing.Point(128, 48);
			this.txtAddPwd.Name = "txtAddPwd";
			this.txtAddPwd.PasswordChar = '*';
			this.txtAddPwd.Size = new System.Drawing.Size(150, 21);
			this.txtAddPwd.TabIndex = 3;
			// 
			// lblAddPwd2
			// 
			this.lblAddPwd2.Location = new System.Drawing.Point(12, 83);
			this.lblAddPwd2.Name = "lblAddPwd2";
			this.lblAddPwd2.Size = new System.Drawing.Size(110, 16);
			this.lblAddPwd2.TabIndex = 4;
			this.lblAddPwd2.Text = "Confirm password:";
			// 
			// txtAddPwd2
			// 
			this.txtAddPwd2.Location = new System.Drawing.Point(128, 80);
			this.txtAddPwd2.Name = "txtAddPwd2";
			this.txtAddPwd2.PasswordChar = '*';
			this.txtAddPwd2.Size = new System.Drawing.Size(150, 21);
			this.txtAddPwd2.TabIndex = 5;
			// 
			// lblAddLevel
			// 
			this.lblAddLevel.Location = new System.Drawing.Point(12, 115);
			this.lblAddLevel.Name = "lblAddLevel";
			this.lblAddLevel.Size = new System.Drawing.Size(110, 16);
			this.lblAddLevel.TabIndex = 6;
			this.lblAddLevel.Text = "User type:";
			// 
			// cmbAddLevel
			// 
			this.cmbAddLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbAddLevel.Items.AddRange(new object[] {
			GUIPublic.rm.GetString("TXT_UserTypeAdimnistrators"),
			GUIPublic.rm.GetString("TXT_UserTypeUsers")});
			this.cmbAddLevel.Location = new System.Drawing.Point(128, 112);
			this.cmbAddLevel.Name = "cmbAddLevel";
			this.cmbAddLevel.Size = new System.Drawing.Size(150, 20);
			this.cmbAddLevel.TabIndex = 7;
			// 
			// tabPageDel
			// 
			this.tabPageDel.Controls.Add(this.lblDelName);
			this.tabPageDel.Controls.Add(this.lstDelUser);
			this.tabPageDel.Location = new System.Drawing.Point(4, 22);
			this.tabPageDel.Name = "tabPageDel";
			this.tabPageDel.Size = new System.Drawing.Size(292, 154);
			this.tabPageDel.TabIndex = 1;
			this.tabPageDel.Text = "Delete user";
			// 
			// lblDelName
			// 
			this.lblDelName.Location = new System.Drawing.Point(12, 12);
			this.lblDelName.Name = "lblDelName";
			this.lblDelName.Size = new System.Drawing.Size(260, 16);
			this.lblDelName.TabIndex = 0;
			this.lblDelName.Text = "User to delete:";
			// 
			// lstDelUser
			// 
			this.lstDelUser.ItemHeight = 12;
			this.lstDelUser.Location = new System.Drawing.Point(12, 32);
			this.lstDelUser.Name = "lstDelUser";
			this.lstDelUser.Size = new System.Drawing.Size(266, 112);
			this.lstDelUser.TabIndex = 1;
			// 
			// tabPageAlter
			// 
			this.tabPageAlter.Controls.Add(this.lblAlterName);
			this.tabPageAlter.Controls.Add(this.txtAlterName);
			this.tabPageAlter.Controls.Add(this.lblOldPwd);
			this.tabPageAlter.Controls.Add(this.txtOldPwd);
			this.tabPageAlter.Controls.Add(this.lblNewPwd);
			this.tabPageAlter.Controls.Add(this.txtNewPwd);
			this.tabPageAlter.Controls.Add(this.lblNewPwd2);
			this.tabPageAlter.Controls.Add(this.txtNewPwd2);
			this.tabPageAlter.Location = new System.Drawing.Point(4, 22);
			this.tabPageAlter.Name = "tabPageAlter";
			this.tabPageAlter.Size = new System.Drawing.Size(292, 154);
			this.tabPageAlter.TabIndex = 2;
			this.tabPageAlter.Text = "Change password";
			// 
			// lblAlterName
			// 
			this.lblAlterName.Location = new System.Drawing.Point(12, 19);
			this.lblAlterName.Name = "lblAlterName";
			this.lblAlterName.Size = new System.Drawing.Size(110, 16);
			this.lblAlterName.TabIndex = 0;
			this.lblAlterName.Text = "User name:";
			// 
			// txtAlterName
			// 
			this.txtAlterName.Location = new System.Drawing.Point(128, 16);
			this.txtAlterName.Name = "txtAlterName";
			this.txtAlterName.Size = new System.Drawing.Size(150, 21);
			this.txtAlterName.TabIndex = 1;
			// 
			// lblOldPwd
			// 
			this.lblOldPwd.Location = new System.Drawing.Point(12, 51);
			this.lblOldPwd.Name = "lblOldPwd";
			this.lblOldPwd.Size = new System.Drawing.Size(110, 16);
			this.lblOldPwd.TabIndex = 2;
			this.lblOldPwd.Text = "Old password:";
			// 
			// txtOldPwd
			// 
			this.txtOldPwd.Location = new System.Drawing.Point(128, 48);
			this.txtOldPwd.Name = "txtOldPwd";
			this.txtOldPwd.PasswordChar = '*';
			this.txtOldPwd.Size = new System.Drawing.Size(150, 21);
			this.txtOldPwd.TabIndex = 3;
			// 
			// lblNewPwd
			// 
			this.lblNewPwd.Location = new System.Drawing.Point(12, 83);
			this.lblNewPwd.Name = "lblNewPwd";
			this.lblNewPwd.Size = new System.Drawing.Size(110, 16);
			this.lblNewPwd.TabIndex = 4;
			this.lblNewPwd.Text = "New password:";
			// 
			// txtNewPwd
			// 
			this.txtNewPwd.Location = new System.Drawing.Point(128, 80);
			this.txtNewPwd.Name = "txtNewPwd";
			this.txtNewPwd.PasswordChar = '*';
			this.txtNewPwd.Size = new System.Drawing.Size(150, 21);
			this.txtNewPwd.TabIndex = 5;
			// 
			// lblNewPwd2
			// 
			this.lblNewPwd2.Location = new System.Drawing.Point(12, 115);
			this.lblNewPwd2.Name = "lblNewPwd2";
			this.lblNewPwd2.Size = new System.Drawing.Size(110, 16);
			this.lblNewPwd2.TabIndex = 6;
			this.lblNewPwd2.Text = "Confirm password:";
			// 
			// txtNewPwd2
			// 
			this.txtNewPwd2.Location = new System.Drawing.Point(128, 112);
			this.txtNewPwd2.Name = "txtNewPwd2";
			this.txtNewPwd2.PasswordChar = '*';
			this.txtNewPwd2.Size = new System.Drawing.Size(150, 21);
			this.txtNewPwd2.TabIndex = 7;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(72, 198);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(82, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(162, 198);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(82, 24);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			// 
			// frmUserManagement
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(316, 234);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmUserManagement";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "User management";
			this.Load += new System.EventHandler(this.frmUserManagement_Load);
			this.tabControl1.ResumeLayout(false);
			this.tabPageAdd.ResumeLayout(false);
			this.tabPageAdd.PerformLayout();
			this.tabPageDel.ResumeLayout(false);
			this.tabPageAlter.ResumeLayout(false);
			this.tabPageAlter.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private void frmUserManagement_Load(object sender, System.EventArgs e)
		{
			try
			{
				userFile.Init();
				dtUser = userFile.GetUserInfoTable();
				if (dtUser != null)
				{
					for (int i = 0; i < dtUser.Rows.Count; i++)
						lstDelUser.Items.Add((string)dtUser.Rows[i][0]);
				}
			}
			catch (Exception ex)
			{
				LocalMsgBox.ShowEx(ex.Message);
			}
			cmbAddLevel.SelectedIndex = (int)UserAccountType.ENUM_ACCOUNT_OPERATOR;
			txtAlterName.Text = GUIPublic.gCurrentUserInfo.userName;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (tabControl1.SelectedTab == tabPageAdd)
				{
					if (!AddUser()) return;
					EnumOperateTypeId = UserOperateTypeId.ENUM_UserAdd_TypeID;
				}
				else if (tabControl1.SelectedTab == tabPageDel)
				{
					if (!DelUser()) return;
					EnumOperateTypeId = UserOperateTypeId.ENUM_UserDel_TypeID;
				}
				else
				{
					if (!AlterPassword()) return;
					EnumOperateTypeId = UserOperateTypeId.ENUM_UserAlter_TypeID;
				}
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				LocalMsgBox.ShowEx(ex.Message);
			}
		}

		private bool AddUser()
		{
			string strName = txtAddName.Text.Trim();
			if (strName == "")
			{
				LocalMsgBox.ShowEx("Please enter a user name.");
				return false;
			}
			if (txtAddPwd.Text != txtAddPwd2.Text)
			{
				LocalMsgBox.Show("TXT_USERMANAGE_NEWPASSWORD_MATCH");
				return false;
			}
			if (userFile.IsUserExitst(strName))
			{
				LocalMsgBox.Show("TXT_USERMANAGE_USEREXIST");
				return false;
			}
			UserLoginInfo UserInfo = new UserLoginInfo();
			UserInfo.userName = strName;
			UserInfo.UserPwd = txtAddPwd.Text;
			UserInfo.UserLevel = (UserAccountType)cmbAddLevel.SelectedIndex;
			userFile.Insert(UserInfo);
			userFile.SaveToXml(userFile.GetFilelName());
			return true;
		}

		private bool DelUser()
		{
			if (lstDelUser.SelectedItem == null)
			{
				LocalMsgBox.ShowEx("Please choose the user to delete.");
				return false;
			}
			string strName = (string)lstDelUser.SelectedItem;
			//管理员帐户不能删除
			foreach (DataRow dr in dtUser.Rows)
			{
				if ((string)dr[0] == strName && (string)dr[2] == ((int)UserAccountType.ENUM_ACCOUNT_ADMIN).ToString())
				{
					LocalMsgBox.Show("TXT_USERMANAGE_DEL_FAIL");
					return false;
				}
			}
			if (userFile.Remove(strName) <= 0)
			{
				LocalMsgBox.Show("TXT_USERMANAGE_DEL_FAIL");
				return false;
			}
			LocalMsgBox.Show("TXT_USERMANAGE_DEL_SUCCESS");
			return true;
		}

		private bool AlterPassword()
		{
			if (txtNewPwd.Text != txtNewPwd2.Text)
			{
				LocalMsgBox.Show("TXT_USERMANAGE_NEWPASSWORD_MATCH");
				return false;
			}
			string strName = txtAlterName.Text.Trim();
			if (!userFile.AlterUser(strName, txtOldPwd.Text, txtNewPwd.Text))
			{
				LocalMsgBox.Show("TXT_USERMANAGE_OLDPASSWORD_ERROR");
				return false;
			}
			userFile.SaveToXml(userFile.GetFilelName());
			if (strName == GUIPublic.gCurrentUserInfo.userName)
				GUIPublic.gCurrentUserInfo.UserPwd = txtNewPwd.Text;
			return true;
		}
	}
}
