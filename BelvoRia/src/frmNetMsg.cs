/*
 * Edits a private copy of the phone book table. Load adds four list columns and fills the list
 * from the copy, and selecting a row loads it into the text boxes and check boxes. Add, Modify and
 * Delete change the copy and then rebuild the whole list with FillList. Only Save passes the copy
 * back to the manager and writes the file.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvoRia
{
	/// <summary>
	/// 报警号码簿（GUIPublic.mobileDataFile，NetMobileList.xml）：列出、增加、修改、删除号码，
	/// 每个号码可选发短信（发送标志）和拨号（拨号标志）；保存时写回文件。
	/// </summary>
	public class frmNetMsg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lvMobile;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.TextBox txtNumber;
		private System.Windows.Forms.CheckBox chkSend;
		private System.Windows.Forms.CheckBox chkDial;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnModify;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// 编辑中的号码簿；列表第 i 行即表的第 i 行
		/// </summary>
		private DataTable dtMobile = null;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmNetMsg()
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
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		private void InitializeComponent()
		{
			this.lvMobile = new System.Windows.Forms.ListView();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblNumber = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.chkSend = new System.Windows.Forms.CheckBox();
			this.chkDial = new System.Windows.Forms.CheckBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnModify = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvMobile
			// 
			this.lvMobile.FullRowSelect = true;
			this.lvMobile.HideSelection = false;
			this.lvMobile.Location = new System.Drawing.Point(10, 10);
			this.lvMobile.MultiSelect = false;
			this.lvMobile.Name = "lvMobile";
			this.lvMobile.Size = new System.Drawing.Size(460, 220);
			this.lvMobile.TabIndex = 0;
			this.lvMobile.View = System.Windows.Forms.View.Details;
			this.lvMobile.SelectedIndexChanged += new System.EventHandler(this.lvMobile_SelectedIndexChanged);
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(10, 243);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(95, 16);
			this.lblName.TabIndex = 1;
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(110, 240);
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(160, 21);
			this.txtName.TabIndex = 2;
			// 
			// lblNumber
			// 
			this.lblNumber.Location = new System.Drawing.Point(10, 271);
			this.lblNumber.Name = "lblNumber";
			this.lblNumber.Size = new System.Drawing.Size(95, 16);
			this.lblNumber.TabIndex = 3;
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(110, 268);
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(160, 21);
			this.txtNumber.TabIndex = 4;
			// 
			// chkSend
			// 
			this.chkSend.Checked = true;
			this.chkSend.Location = new System.Drawing.Point(285, 240);
			this.chkSend.Name = "chkSend";
			this.chkSend.Size = new System.Drawing.Size(185, 20);
			this.chkSend.TabIndex = 5;
			// 
			// chkDial
			// 
			this.chkDial.Location = new System.Drawing.Point(285, 268);
			this.chkDial.Name = "chkDial";
			this.chkDial.Size = new System.Drawing.Size(185, 20);
			this.chkDial.TabIndex = 6;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(10, 302);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(80, 24);
			this.btnAdd.TabIndex = 7;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnModify
			// 
			this.btnModify.Location = new System.Drawing.Point(95, 302);
			this.btnModify.Name = "btnModify";
			this.btnModify.Size = new System.Drawing.Size(80, 24);
			this.btnModify.TabIndex = 8;
			this.btnModify.Text = "Modify";
			this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(180, 302);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(80, 24);
			this.btnDelete.TabIndex = 9;
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(302, 302);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 10;
			this.btnOK.Text = "Save";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(390, 302);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			// 
			// frmNetMsg
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(480, 338);
			this.Controls.Add(this.lvMobile);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblNumber);
			this.Controls.Add(this.txtNumber);
			this.Controls.Add(this.chkSend);
			this.Controls.Add(this.chkDial);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnModify);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmNetMsg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Phone Book";
			this.Load += new System.EventHandler(this.frmNetMsg_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void frmNetMsg_Load(object sender, System.EventArgs e)
		{
			string strName = GUIPublic.rm.GetString("TXT_MOBILE_GROUPNAME");
			string strNumber = GUIPublic.rm.GetString("TXT_MOBILE_GROUPNUM");
			string strSend = GUIPublic.rm.GetString("TXT_MOBILE_SENDFLAG");
			string strDial = "Voice call";
			// The columns are added in the order FillList adds its sub-items: name, number, send
			// flag, dial flag.
			lvMobile.Columns.Add(strName, 100, HorizontalAlignment.Left);		//分组名称
			lvMobile.Columns.Add(strNumber, 120, HorizontalAlignment.Left);		//分组号码
			lvMobile.Columns.Add(strSend, 140, HorizontalAlignment.Left);		//发送标志
			lvMobile.Columns.Add(strDial, 90, HorizontalAlignment.Left);		//拨号标志
			lblName.Text = strName + ":";
			lblNumber.Text = strNumber + ":";
			chkSend.Text = strSend;
			chkDial.Text = strDial;
			try
			{
				// A copy, so Cancel leaves the manager's table as it was.
				dtMobile = GUIPublic.mobileDataFile.GetMobileTable().Copy();
				FillList();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// A DBNull or any non-bool value counts as false, so an empty flag cell shows False and
		/// unchecks its box instead of failing the cast.
		/// </summary>
		private static bool GetFlag(DataRow dr, string column)
		{
			return (dr[column] is bool) && (bool)dr[column];
		}

		private void FillList()
		{
			// Clearing the items also clears the selection, so each caller that keeps a row
			// selected selects it again afterwards.
			lvMobile.Items.Clear();
			foreach (DataRow dr in dtMobile.Rows)
			{
				ListViewItem item = lvMobile.Items.Add(dr["分组名称"].ToString());
				item.SubItems.Add(dr["分组号码"].ToString());
				item.SubItems.Add(GetFlag(dr, "发送标志").ToString());
				item.SubItems.Add(GetFlag(dr, "拨号标志").ToString());
			}
		}

		private void lvMobile_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The event also fires when the selection is cleared; returning then leaves the
			// editors holding the last row's values.
			if (lvMobile.SelectedIndices.Count == 0) return;
			DataRow dr = dtMobile.Rows[lvMobile.SelectedIndices[0]];
			txtName.Text = dr["分组名称"].ToString();
			txtNumber.Text = dr["分组号码"].ToString();
			chkSend.Checked = GetFlag(dr, "发送标志");
			chkDial.Checked = GetFlag(dr, "拨号标志");
		}

		/// <summary>
		/// 号码为主键：重复的号码由表拒绝（ConstraintException），显示其信息。
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			if (txtNumber.Text.Trim() == "") return;
			try
			{
				// The values must follow the table's column order. Rows.Add appends the row, so
				// the new entry is the last list item, and selecting it reloads the editors with
				// the trimmed values.
				dtMobile.Rows.Add(new object[] { txtName.Text.Trim(), txtNumber.Text.Trim(), chkSend.Checked, chkDial.Checked });
				FillList();
				lvMobile.Items[lvMobile.Items.Count - 1].Selected = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void btnModify_Click(object sender, System.EventArgs e)
		{
			if (lvMobile.SelectedIndices.Count == 0)
			{
				MessageBox.Show(GUIPublic.rm.GetString("TXT_MSG_SELECT_LINEForModify"));
				return;
			}
			if (txtNumber.Text.Trim() == "") return;
			int index = lvMobile.SelectedIndices[0];
			DataRow dr = dtMobile.Rows[index];
			try
			{
				// Within BeginEdit the table's constraints are checked only at EndEdit. A number
				// already used by another row is refused there, and CancelEdit restores all four
				// old values.
				dr.BeginEdit();
				dr["分组名称"] = txtName.Text.Trim();
				dr["分组号码"] = txtNumber.Text.Trim();
				dr["发送标志"] = chkSend.Checked;
				dr["拨号标志"] = chkDial.Checked;
				dr.EndEdit();
				FillList();
				lvMobile.Items[index].Selected = true;
			}
			catch (Exception ex)
			{
				dr.CancelEdit();
				MessageBox.Show(ex.Message);
			}
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if (lvMobile.SelectedIndices.Count == 0)
			{
				MessageBox.Show(GUIPublic.rm.GetString("TXT_MSG_SELECT_LINE"));
				return;
			}
			// RemoveAt takes the row out of the collection at once, so list index and row index
			// stay equal for the rows after it.
			dtMobile.Rows.RemoveAt(lvMobile.SelectedIndices[0]);
			FillList();
		}

		/// <summary>
		/// 保存：交给 MobileManager 并写入号码簿文件。
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				GUIPublic.mobileDataFile.SetMobileTable(dtMobile);
				GUIPublic.mobileDataFile.SaveToXml(GUIPublic.mobileDataFile.GetMobileFile());
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				// btnOK carries DialogResult.OK and would close the dialog; resetting it to None
				// keeps the dialog and its unsaved edits open after a failed save.
				this.DialogResult = DialogResult.None;
			}
		}
	}
}
