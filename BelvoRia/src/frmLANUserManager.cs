/*
 * Hosts a LANUserList control as a dialog and forwards each button to it. Add and Modify call the
 * list, then reselect the affected row by user name. Delete calls the list. OK saves the list's
 * data file before the dialog closes. Add, Modify and Delete catch any exception and show its
 * message, so the dialog stays open. GetDataTable lets a caller read the list's data through the
 * form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BelvoRia.Controls;


namespace BelvoRia
{
	/// <summary>
	/// frmLANUserManager 的摘要说明。
	/// </summary>
	public class frmLANUserManager : System.Windows.Forms.Form
	{
		/// <summary>
		/// The list control holds the user rows and their data file, so the form keeps no user data
		/// of its own.
		/// </summary>
		private BelvoRia.Controls.LANUserList LANUserList1;
		/// <summary>
		/// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;

		public frmLANUserManager()
		{

			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit Dispose, not when the finalizer
			// runs.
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
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmLANUserManager));
            this.btnTest = new System.Windows.Forms.Button();
            this.btnModify = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.LANUserList1 = new BelvoRia.Controls.LANUserList();
            this.SuspendLayout();
            // 
            // btnTest
            // 
            resources.ApplyResources(this.btnTest, "btnTest");
            this.btnTest.Name = "btnTest";
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnModify
            // 
            resources.ApplyResources(this.btnModify, "btnModify");
            this.btnModify.Name = "btnModify";
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // LANUserList1
            // 
            resources.ApplyResources(this.LANUserList1, "LANUserList1");
            this.LANUserList1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.LANUserList1.Name = "LANUserList1";
            this.LANUserList1.RowDoubleClicked += new System.EventHandler(this.LANUserList1_RowDoubleClicked);
            this.LANUserList1.RowFocusChanged += new System.EventHandler(this.LANUserList1_RowFocusChanged);
            // 
            // frmLANUserManager
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnModify);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.LANUserList1);
            this.Name = "frmLANUserManager";
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Any exception is shown in a message box and the dialog stays open. A null result leaves
        /// the selection unchanged; otherwise the new row is selected by user name.
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            try
            {
                // AddLANUser returns the new user's info, or null, which skips the reselect below.
                LANUserIDInfo info = LANUserList1.AddLANUser();
                if (info != null)
                {
                    LANUserList1.SelectRow(info.strUserName);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                return;
            }
        }

        /// <summary>
        /// Deletion returns nothing, so unlike Add and Modify no row is reselected afterwards.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                LANUserList1.DeleteLANUser();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                return;
            }
        }

        /// <summary>
        /// Same pattern as adding: errors go to a message box, and a non-null result reselects the
        /// edited row by user name.
        /// </summary>
        private void btnModify_Click(object sender, System.EventArgs e)
        {
            try
            {
                LANUserIDInfo info = LANUserList1.ModifyLANUser();
                if (info != null) 
                {
                    LANUserList1.SelectRow(info.strUserName);
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                return;
            }
        }

        private void btnTest_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Exposes the list's data as a DataTable through GetDataFile.
        /// </summary>
        public System.Data.DataTable GetDataTable() 
        {
            // The list's GetDataFile builds the table, and the form passes it back unchanged.
            return this.LANUserList1.GetDataFile();
        }

        /// <summary>
        /// The save runs in the Click handler, before the button's DialogResult of OK closes the
        /// dialog. Cancel closes without saving.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // This handler has no try/catch, so an exception from SaveDataFile leaves the Click
            // handler instead of going to a message box.
            LANUserList1.SaveDataFile();
        }

        private void LANUserList1_RowFocusChanged(object sender, System.EventArgs e)
        {
            
        }

        private void LANUserList1_RowDoubleClicked(object sender, System.EventArgs e)
        {
        
        }
}

}
