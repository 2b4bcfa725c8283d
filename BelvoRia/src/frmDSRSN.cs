/*
 * A fixed-size dialog for a recorder's identity and alarm settings: serial number, space, IP,
 * port, LAN user name and three alarm checkboxes. Callers load values with SetDSRIDInfo or the
 * properties, set a show mode, show the form, then read the properties back. OK and Cancel close
 * it through their DialogResult values, since their click handlers do nothing. Each activation
 * decides again which fields may be edited, so the show mode must be set before the form is shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace BelvoRia
{
	public class frmDSRSN : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtSN;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Only stored and returned; enabling the IP and port boxes reads the global comm mode
		/// instead.
		/// </summary>
		private CommMode eCommMode = CommMode.SerialPort;
		private System.Windows.Forms.TextBox txtSpace;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtIP;
		private System.Windows.Forms.TextBox txtPort;
		private System.Windows.Forms.Label lblLANUser;
		private System.Windows.Forms.TextBox txtLANUserName;
		private System.Windows.Forms.CheckBox chkUseSms;
		private System.Windows.Forms.CheckBox chkUseSound;
		private System.Windows.Forms.CheckBox chkUseMail;
        	/// <summary>
        	/// Stays 0 until SetShowMode is called, and 0 leaves the serial number box disabled.
        	/// </summary>
        	private int iiShowMode;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
        public frmDSRSN()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it needs the controls created there; it
            // reapplies resource text to the two labels, both buttons and the form.
            LoadMutiLanguage();
        }

        private void LoadMutiLanguage()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDSRSN));
            resources.ApplyResources(this.label1, "label1");
            resources.ApplyResources(this.label2, "label2");
            resources.ApplyResources(this.btnOK, "btnOK");
            resources.ApplyResources(this.btnCancel, "btnCancel");

            resources.ApplyResources(this, "$this");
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
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDSRSN));
            this.label1 = new System.Windows.Forms.Label();
            this.txtSN = new System.Windows.Forms.TextBox();
            this.txtSpace = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtIP = new System.Windows.Forms.TextBox();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.lblLANUser = new System.Windows.Forms.Label();
            this.txtLANUserName = new System.Windows.Forms.TextBox();
            this.chkUseSms = new System.Windows.Forms.CheckBox();
            this.chkUseSound = new System.Windows.Forms.CheckBox();
            this.chkUseMail = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtSN
            // 
            resources.ApplyResources(this.txtSN, "txtSN");
            this.txtSN.Name = "txtSN";
            // 
            // txtSpace
            // 
            resources.ApplyResources(this.txtSpace, "txtSpace");
            this.txtSpace.Name = "txtSpace";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label4.Click += new System.EventHandler(this.label4_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtIP
            // 
            resources.ApplyResources(this.txtIP, "txtIP");
            this.txtIP.Name = "txtIP";
            // 
            // txtPort
            // 
            resources.ApplyResources(this.txtPort, "txtPort");
            this.txtPort.Name = "txtPort";
            // 
            // lblLANUser
            // 
            resources.ApplyResources(this.lblLANUser, "lblLANUser");
            this.lblLANUser.Name = "lblLANUser";
            // 
            // txtLANUserName
            // 
            resources.ApplyResources(this.txtLANUserName, "txtLANUserName");
            this.txtLANUserName.Name = "txtLANUserName";
            // 
            // chkUseSms
            // 
            resources.ApplyResources(this.chkUseSms, "chkUseSms");
            this.chkUseSms.Name = "chkUseSms";
            this.chkUseSms.UseVisualStyleBackColor = true;
            // 
            // chkUseSound
            // 
            resources.ApplyResources(this.chkUseSound, "chkUseSound");
            this.chkUseSound.Name = "chkUseSound";
            this.chkUseSound.UseVisualStyleBackColor = true;
            // 
            // chkUseMail
            // 
            resources.ApplyResources(this.chkUseMail, "chkUseMail");
            this.chkUseMail.Name = "chkUseMail";
            this.chkUseMail.UseVisualStyleBackColor = true;
            // 
            // frmDSRSN
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.chkUseMail);
            this.Controls.Add(this.chkUseSound);
            this.Controls.Add(this.chkUseSms);
            this.Controls.Add(this.txtLANUserName);
            this.Controls.Add(this.lblLANUser);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.txtIP);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtSpace);
            this.Controls.Add(this.txtSN);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDSRSN";
            this.ShowInTaskbar = false;
            this.Activated += new System.EventHandler(this.frmDSRSN_Activated);
            this.Load += new System.EventHandler(this.frmDSRSN_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		public string SN
		{
			get
			{
				return this.txtSN.Text;
			}
			set
			{
				this.txtSN.Text = value;
			}
		}
		public string Space
		{
			get
			{
				return this.txtSpace.Text;
			}
			set
			{
				this.txtSpace.Text = value;
			}
		}


		public void SetShowMode(int mode)
		{
			iiShowMode = mode;//1=for add   4=for update
		}

        public string IP
        {
            set
            {
                txtIP.Text = value;
            }
            get
            {
                return txtIP.Text;
            }
        }
        public string PORT
        {
            set
            {
                txtPort.Text = value;
            }
            get
            {
                return txtPort.Text;
            }
        }

		public CommMode ENUMCommMode
		{
			get
			{
				return eCommMode;
			}
			set
			{
				eCommMode = value;
			}
		}

		public string LANUser
		{
			set
			{
				txtLANUserName.Text = value;
			}
			get
			{
				return txtLANUserName.Text;
			}
		}
		
		/// <summary>
		/// Bridges an int flag to the checkbox: any nonzero value checks it, and reading gives back
		/// 1 or 0, so setting 2 reads back as 1. The sound and mail properties below work the same
		/// way.
		/// </summary>
		public int useSMSAlarm
		{
			set
			{
				chkUseSms.Checked = Convert.ToBoolean(value);
			}
			get
			{
				return Convert.ToInt32(chkUseSms.Checked);
			}
		}

		public int useSoundAlarm
		{
			set
			{
				chkUseSound.Checked = Convert.ToBoolean(value);
			}
			get
			{
				return Convert.ToInt32(chkUseSound.Checked);
			}
		}

		public int useMailAlarm
		{
			set
			{
				chkUseMail.Checked = Convert.ToBoolean(value);
			}
			get
			{
				return Convert.ToInt32(chkUseMail.Checked);
			}
		}


        private void frmDSRSN_Load(object sender, System.EventArgs e)
        {
        }

        private void frmDSRSN_Activated(object sender, System.EventArgs e)
        {
		    // Only modes 1 and 4 let the serial number be edited.
		    if(iiShowMode == 1 || iiShowMode == 4) txtSN.Enabled = true;
		    else txtSN.Enabled = false;
	
		    // IP and port follow the global settings object, not this form's eCommMode, and are
		    // re-evaluated on every activation.
		    if(BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
		    {
			    this.txtIP.Enabled = false;
			    this.txtPort.Enabled = false;
		    }
		    else
		    {
			    this.txtIP.Enabled = true;
			    this.txtPort.Enabled = true;
		    } 
        }

        /// <summary>
        /// Copies every field of the info object into the controls; the three alarm values pass
        /// through the int properties, so nonzero means checked.
        /// </summary>
        public void SetDSRIDInfo(DSRIDInfo aoInfo)
        {
            this.SN = aoInfo.SN;
            this.Space = aoInfo.Space;
            this.txtIP.Text = aoInfo.strIP;
            this.txtPort.Text = aoInfo.strPort;
            this.eCommMode = aoInfo.eCommMode;
            this.txtLANUserName.Text = aoInfo.strLANUserName;
            this.useSMSAlarm = aoInfo.m_bUseSmsAlarm;
            this.useSoundAlarm = aoInfo.m_bUseSoundAlarm;
            this.useMailAlarm = aoInfo.m_bUseMailAlarm;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
        }

        private void label4_Click(object sender, System.EventArgs e)
        {
        
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
        
        }



    }
}
