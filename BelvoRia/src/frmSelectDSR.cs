/*
 * Dialog for picking a DSR from the list control uoNetList1 and managing its entries. The focused
 * row is mirrored into the public ivCurDSR. A double-click or OK closes the dialog with OK, and OK
 * first saves the list's data file. Add, Delete and Modify delegate to the list and report
 * exceptions in a message box. Test opens the serial port when needed, copies the selected row's
 * SN, IP and port into GUIPublic.CurDSR, and queries the device state over serial or LAN.
 */
#region Using Directives

using System;
using System.ComponentModel;

using System.Data;

using System.Drawing;
using System.Windows.Forms;

#endregion

namespace BelvoRia
{
	public class frmSelectDSR : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnOK;
        private BelvoRia.Controls.uoNetList uoNetList1;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnModify;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Set on every row focus change and double-click, so after the dialog closes it holds the
		/// last selected item.
		/// </summary>
		public System.Windows.Forms.ListViewItem ivCurDSR;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmSelectDSR()
		{
			InitializeComponent();
			LoadMutiLanguage();
		}

		/// <summary>
		/// Called after InitializeComponent so the localized resources replace the fixed texts set
		/// by the designer code.
		/// </summary>
		private void LoadMutiLanguage()
		{
			System.ComponentModel.ComponentResourceManager resManager = new System.ComponentModel.ComponentResourceManager(typeof(frmSelectDSR));
			resManager.ApplyResources(this,"$this");
			resManager.ApplyResources(this.btnAdd,"btnAdd");
			resManager.ApplyResources(this.btnCancel,"btnCancel");
			resManager.ApplyResources(this.btnDelete,"btnDelete");
			resManager.ApplyResources(this.btnModify,"btnModify");
			resManager.ApplyResources(this.btnOK,"btnOK");
			resManager.ApplyResources(this.btnTest,"btnTest");
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnModify = new System.Windows.Forms.Button();
            this.btnTest = new System.Windows.Forms.Button();
            this.uoNetList1 = new BelvoRia.Controls.uoNetList();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(280, 376);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(280, 412);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(280, 8);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 24);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "增加(&A)";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(280, 40);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(80, 24);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "删除(&D)";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnModify
            // 
            this.btnModify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnModify.Location = new System.Drawing.Point(280, 72);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(80, 24);
            this.btnModify.TabIndex = 6;
            this.btnModify.Text = "修改(&M)";
            this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTest.Location = new System.Drawing.Point(280, 104);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(80, 24);
            this.btnTest.TabIndex = 7;
            this.btnTest.Text = "测试(&T)";
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // uoNetList1
            // 
            this.uoNetList1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uoNetList1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.uoNetList1.Location = new System.Drawing.Point(0, 0);
            this.uoNetList1.Name = "uoNetList1";
            this.uoNetList1.Size = new System.Drawing.Size(272, 444);
            this.uoNetList1.TabIndex = 3;
            this.uoNetList1.RowDoubleClicked += new System.EventHandler(this.uoNetList1_RowDoubleClicked);
            this.uoNetList1.RowFocusChanged += new System.EventHandler(this.uoNetList1_RowFocusChanged);
            // 
            // frmSelectDSR
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(368, 445);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnModify);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.uoNetList1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "frmSelectDSR";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择DSR";
            this.Load += new System.EventHandler(this.frmSelectDSR_Load);
            this.ResumeLayout(false);

        }
        #endregion

		private void uoNetList1_RowDoubleClicked(object sender, System.EventArgs e)
		{
			ivCurDSR = uoNetList1.GetSelectedItem();
			// Setting DialogResult on a modal dialog closes it with OK.
			this.DialogResult = DialogResult.OK;
		}

		private void uoNetList1_RowFocusChanged(object sender, System.EventArgs e)
		{
			ivCurDSR = uoNetList1.GetSelectedItem();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// btnOK carries DialogResult.OK, so the dialog closes after this save.
			uoNetList1.SaveDataFile();
		}

		private void frmSelectDSR_Load(object sender, System.EventArgs e)
		{
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				DSRIDInfo did = uoNetList1.AddDSR();
				if(did != null)
				{
					// Reselects the added entry by its SN; a null result leaves the selection
					// unchanged.
					uoNetList1.SelectRow(did.SN);
				}
			}
			catch(Exception EE)
			{
				MessageBox.Show(EE.Message);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
		
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				uoNetList1.DeleteDSR();
			}
			catch(Exception EE)
			{
				MessageBox.Show(EE.Message);
			}
		}

		private void btnModify_Click(object sender, System.EventArgs e)
		{
			try
			{
				DSRIDInfo did = uoNetList1.ModifyDSR();
				if(did != null)
				{
					uoNetList1.SelectRow(did.SN);
				}
			}
			catch(System.Exception EE)
			{
				MessageBox.Show(EE.Message);
			}
		}

		private void btnTest_Click(object sender, System.EventArgs e)
		{
			// Counts open attempts. If the port stays offline, Open runs twice and the failed
			// third test leaves i at 3, so i > 2 means both attempts failed. If the port comes
			// online after the first Open, the loop stops with i at 1.
			int i = 0;

			try
			{
				GUIPublic.frmpro.ShowMsg(GUIPublic.rm.GetString("TXT_MSG_OpenSMSPort"));

				if(BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
				{
					while((!BaseTerm.dsrterm.Online)&&(i++ < 2))
					{
						BaseTerm.dsrterm.Open();
					}
					if(i > 2)
						throw new System.Exception(GUIPublic.rm.GetString("EXP_CHT_COMMOpenFailed"));
				}

				GUIPublic.frmpro.HideMsg();

				string strSN;

				ListViewItem iv = uoNetList1.GetSelectedItem();

				strSN = uoNetList1.GetSelectedSN();
				// With no selection the handler returns without testing; the finally still hides
				// the progress message.
				if(strSN == "") 
				{
					return;
				}

				GUIPublic.CurDSR.SN = strSN;
				// Sub items 3 and 4 of the selected row are taken as IP and port.
				GUIPublic.CurDSR.strIP = iv.SubItems[3].Text;
				GUIPublic.CurDSR.strPort = iv.SubItems[4].Text;

				GUIPublic.frmpro.ShowMsg("PMT_GUAGE_READING","PMT_GUAGE_WORKSTATUS");
				DSRState state = new DSRState();
				if(BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
				{
					CommandSet.TakeSysState(ref state);
				}
					// DSR As a Client OpenLan Connection To DSR;
				else if(BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
				{
					// IP and port are passed as one string joined by a CR LF pair.
					LANCommandSet.OpenLanConnect(GUIPublic.CurDSR.strIP +"\r\n"+ GUIPublic.CurDSR.strPort);
					LANCommandSet.TakeSysState(ref state);
				}


				MessageBox.Show(GUIPublic.rm.GetString("TXT_NET_ConnectDSRSuccess"));
			}
			catch(System.Exception EE)
			{
				GUIPublic.frmpro.HideMsg();
				MessageBox.Show(GUIPublic.rm.GetString("EXP_CHT_NotConnect")+EE.Message);
				return;
			}
			finally
			{
				GUIPublic.frmpro.HideMsg();
			}
		}

		// 获得当前选择中的DSR关键表；
		public DataTable GetDataTable()
		{
			return uoNetList1.GetDataFile();
		}
	}
}
