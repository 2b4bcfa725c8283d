/*
 * Shows the LAN user records in a single-select details ListView with a row number, user name and
 * password column. It keeps them in step with a LANUserFileManager that loads the records at
 * construction and writes them back to its XML file after each add, delete, modify or reset. Rows
 * are matched by the user-name text in the second column, and the first column is a 1-based
 * position number. The dialog-driven methods open frmLANUserInfo, change the list before the file
 * manager, and pass failures to the caller. Selection changes and double-clicks on the list are
 * raised again as RowFocusChanged and RowDoubleClicked.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvoRia.Controls
{
	public class LANUserList : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// 必需的设计器变量。
		/// </summary>
        private System.Windows.Forms.ListView lvUserList;
		/// <summary>
		/// Both events are raised with the inner ListView as sender, not this control.
		/// </summary>
		public event System.EventHandler RowFocusChanged;
		public event System.EventHandler RowDoubleClicked;

		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Each control owns its own manager; Init fills it, and every change below saves through
		/// it.
		/// </summary>
		private LANUserFileManager netDataFile = new LANUserFileManager();

		public LANUserList()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();
			
			// Init must follow InitializeComponent because it adds columns to lvUserList, which is
			// created there.
			Init();
		}

		/// <summary> 
		/// 清理所有正在使用的资源。
		/// </summary>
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

		#region 组件设计器生成的代码
		/// <summary> 
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.lvUserList = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // lvUserList
            // 
            this.lvUserList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvUserList.FullRowSelect = true;
            this.lvUserList.Location = new System.Drawing.Point(0, 0);
            this.lvUserList.MultiSelect = false;
            this.lvUserList.Name = "lvUserList";
            this.lvUserList.Size = new System.Drawing.Size(211, 431);
            this.lvUserList.TabIndex = 0;
            this.lvUserList.UseCompatibleStateImageBehavior = false;
            this.lvUserList.View = System.Windows.Forms.View.Details;
            this.lvUserList.DoubleClick += new System.EventHandler(this.lvUserList_DoubleClick);
            this.lvUserList.SelectedIndexChanged += new System.EventHandler(this.lvUserList_SelectedIndexChanged);
            // 
            // LANUserList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvUserList);
            this.Name = "LANUserList";
            this.Size = new System.Drawing.Size(211, 431);
            this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Returns 0 when the manager yields no table, leaving the columns in place and the list
		/// empty. It returns 1 otherwise, including after an exception that was shown in a message
		/// box.
		/// </summary>
		public int Init()
		{
			try
			{
				//清空列表
				this.lvUserList.Items.Clear();
				lvUserList.View = System.Windows.Forms.View.Details;
				lvUserList.Columns.Add(GUIPublic.rm.GetString("TXT_NETUSERLIST_NUM"), 50, System.Windows.Forms.HorizontalAlignment.Left);
                lvUserList.Columns.Add(GUIPublic.rm.GetString("TXT_NETUSERLIST_NAME"), 100, System.Windows.Forms.HorizontalAlignment.Left);
                lvUserList.Columns.Add(GUIPublic.rm.GetString("TXT_NETUSERLIST_PWD"), 80, System.Windows.Forms.HorizontalAlignment.Left);
				// The order matters: the manager is initialised, then its table is read and handed
				// back through SetDataFile before rows are listed.
				netDataFile.Init();
				DataTable dt = netDataFile.GetLANUserList();
				if (dt != null)
					netDataFile.SetDataFile(dt);
				else
					return 0;
				String strUserName, strPwd;
				for (int i = 0; i < dt.Rows.Count; i++)
				{
					// Reads the 用户名称 and 密码 columns of each row into the list in table order.
					strUserName = dt.Rows[i]["用户名称"].ToString();
					strPwd = dt.Rows[i]["密码"].ToString();
					AddRow(strUserName, strPwd);
				}
			}
			catch(Exception Exp)
			{
				MessageBox.Show(Exp.Message);
			}
			//init finished
			return (1);
		}

		public void ClearRows()
		{
			lvUserList.Items.Clear();
		}

		public void AddRow(string strUserName, string strPwd)
		{
			ListViewItem lvItem;
			// The row number is the count plus one, so the third row added gets "3". DeleteRow
			// renumbers the rows that follow after a removal.
			int numItems = lvUserList.Items.Count + 1;
			lvItem = lvUserList.Items.Add(numItems.ToString());
			lvItem.SubItems.Add(strUserName);
			lvItem.SubItems.Add(strPwd);
		}

		public int GetCount()
		{
			return lvUserList.Items.Count;
		}

		public void DeleteRow(string strUserName)
		{
			int iIndex = -1;
			for (int i = 0; i < lvUserList.Items.Count; i++)
			{
				// Only the first row whose name matches is removed.
				if (lvUserList.Items[i].SubItems[1].Text == strUserName)
				{
					iIndex = i;
					lvUserList.Items.Remove(lvUserList.Items[iIndex]);
					break;
				}
			}
			if (iIndex == -1)
				return;
			// Renumbers from the removed position onward. Example: with rows 1, 2 and 3, deleting
			// the second relabels the former third row as "2".
			for (int i = iIndex; i < lvUserList.Items.Count; i++)
			{
				lvUserList.Items[i].Text = (i + 1).ToString();
			}
		}

		/// <summary>
		/// index must be a valid row. Only the name and password subitems are copied, and the row
		/// number stays.
		/// </summary>
		public void ModifyRow(int index, ListViewItem avItem)
		{
			ListViewItem lvItem;
			lvItem = lvUserList.Items[index];
			lvItem.SubItems[1].Text = avItem.SubItems[1].Text;
			lvItem.SubItems[2].Text = avItem.SubItems[2].Text;
		}

		public void SelectRow(string strUserName)
		{
			for (int i = 0; i < lvUserList.Items.Count; i++)
			{
				if (lvUserList.Items[i].SubItems[1].Text == strUserName)
				{
					lvUserList.SelectedItems.Clear();
					lvUserList.Items[i].Selected = true;
					return;
				}
			}
		}

		public ListViewItem GetSelectedItem()
		{
			if (lvUserList.SelectedItems.Count > 0)
				return lvUserList.SelectedItems[0];
			else
				return null;
		}

		public String GetSelectedUserName()
		{
			ListViewItem lvItem = GetSelectedItem();
			if (lvItem != null)
			{
				return lvItem.SubItems[1].Text;
			}
			return "";
		}

		public bool IsExists(String strUserName)
		{
			for (int i = 0; i < lvUserList.Items.Count; i++)
			{
				if (lvUserList.Items[i].SubItems[1].Text == strUserName)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true only when the name appears on two or more rows, whereas IsExists is already
		/// true for one.
		/// </summary>
		public bool IsDuple(String UserName)
		{
			int iCount = 0;
			for (int i = 0; i < lvUserList.Items.Count; i++)
			{
				if (lvUserList.Items[i].SubItems[1].Text == UserName)
				{
					iCount++;
				}
			}
			if (iCount > 1)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Returns null when the dialog is cancelled. A name already in the list throws, and the
		/// catch passes the exception on, so callers must handle it.
		/// </summary>
		public LANUserIDInfo AddLANUser()
		{
			try
			{
				BelvoRia.Forms.frmLANUserInfo f = new BelvoRia.Forms.frmLANUserInfo();
                f.UserName = "";
                f.UserPwd = "";
                f.DSRSN = "";
				f.SetShowMode(1);
				if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					if (IsExists(f.UserName))
					{
						throw(new Exception("您输入的用户名称已经存在!"));
					}
					LANUserIDInfo UserInfo = new LANUserIDInfo();
                    UserInfo.strUserName = f.UserName;
                    UserInfo.strUserPWD = f.UserPwd;
                    UserInfo.DSRSN = f.DSRSN;
                    // The list row is added before Insert and SaveToXml, so if either throws, the
                    // list shows a user the file may lack. DSRSN goes only to the file manager,
                    // not the list.
                    AddRow(UserInfo.strUserName, UserInfo.strUserPWD);
					netDataFile.Insert(UserInfo);
					netDataFile.SaveToXml(netDataFile.GetLANUserFileName());
					return (UserInfo);
				}
				else
					return null;
			}
			catch(Exception Exp)
			{
				throw(Exp);
			}
		}

		/// <summary>
		/// Returns the removed user name, or "" when nothing is selected or the user answers No.
		/// </summary>
		public String DeleteLANUser()
		{
			try
			{
				ListViewItem lvItem = GetSelectedItem();
				if (lvItem == null)
				{
					MessageBox.Show(GUIPublic.rm.GetString("TXT_MSG_SELECT_LINE"));
					return "";
				}
				DialogResult result = MessageBox.Show(GUIPublic.rm.GetString("TXT_MSG_DELETE_SELECTDSR"),
					"", System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxIcon.Question);
				if (result == System.Windows.Forms.DialogResult.No)
					return "";
				// The name in the second column is the key for both the list row and the file
				// record.
				String id = lvItem.SubItems[1].Text;

				this.DeleteRow(id);
				netDataFile.Delete(id);
				netDataFile.SaveToXml(netDataFile.GetLANUserFileName());
				return (id);
			}
			catch(Exception Exp)
			{
				throw(Exp);
			}
		}

		/// <summary>
		/// Returns null when nothing is selected, when the manager has no record for the shown
		/// name, or when the dialog is cancelled.
		/// </summary>
		public LANUserIDInfo ModifyLANUser()
		{
			try
			{
				ListViewItem lvItem = GetSelectedItem();
				if (lvItem == null)
				{
					MessageBox.Show(GUIPublic.rm.GetString("TXT_MSG_SELECT_LINEForModify"));
					return null;
				}
				BelvoRia.Forms.frmLANUserInfo dlgUser;
				LANUserIDInfo UserInfo = new LANUserIDInfo();
                dlgUser = new BelvoRia.Forms.frmLANUserInfo();
				dlgUser.SetShowMode(2);
				dlgUser.UserName = lvItem.SubItems[1].Text;
				// The record is looked up by the displayed name, so a list row whose name the
				// manager does not hold leads to the not-found message.
				UserInfo = netDataFile.GetRow(dlgUser.UserName);
				if (UserInfo == null)
				{
					MessageBox.Show(GUIPublic.rm.GetString("TXT_MSG_SELECTDSRNotExist"));
					return null;
				}
				dlgUser.SetUserInfo(UserInfo);
				if (dlgUser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
                    // The visible item is updated first, then the record, and the manager is saved
                    // last.
                    lvItem.SubItems[1].Text = dlgUser.UserName;
                    lvItem.SubItems[2].Text = dlgUser.UserPwd;

					UserInfo.strUserName = dlgUser.UserName;
					UserInfo.strUserPWD = dlgUser.UserPwd;
					UserInfo.DSRSN = dlgUser.DSRSN;

					ModifyRow(lvItem.Index, lvItem);
					netDataFile.Modify(UserInfo);
					netDataFile.SaveToXml(netDataFile.GetLANUserFileName());
					return (UserInfo);
				}
				else
					return (null);
			}
			catch(Exception Exp)
			{
				throw(Exp);
			}
		}

		/// <summary>
		/// Rebuilds the list from the 用户名称 and 密码 columns of dt, then hands dt to the manager and
		/// saves it; dt must not be null.
		/// </summary>
		public void ResetDataFile(DataTable dt)
		{
			lvUserList.Items.Clear();
			netDataFile.RowsClear();
			for (int i = 0; i < dt.Rows.Count; i ++)
			{
				LANUserIDInfo UserInfo = new LANUserIDInfo();
				DataRow dr = dt.Rows[i];
				UserInfo.strUserName = dr["用户名称"].ToString();
				UserInfo.strUserPWD = dr["密码"].ToString();
                AddRow(UserInfo.strUserName, UserInfo.strUserPWD);
			}
			netDataFile.SetDataFile(dt);
			netDataFile.SaveToXml(netDataFile.GetLANUserFileName());
		}

		public DataTable GetDataFile()
		{
			return netDataFile.GetDataFile();
		}

		public void SaveDataFile()
		{
			netDataFile.SaveToXml(netDataFile.GetLANUserFileName());
		}

		public LANUserIDInfo GetRow(int i)
		{
			return netDataFile.GetRow(i);
		}

		#region 事件处理
		/// <summary>
		/// Forwarded only when a handler is attached; with none, the change is ignored.
		/// </summary>
		private void lvUserList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (RowFocusChanged != null)
				RowFocusChanged(sender, e);
		}

		private void lvUserList_DoubleClick(object sender, System.EventArgs e)
		{
			if (RowDoubleClicked != null)
				RowDoubleClicked(sender, e);
		}
		#endregion
	}
}
