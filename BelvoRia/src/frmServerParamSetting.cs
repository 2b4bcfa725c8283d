using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvoRia
{
	/// <summary>
	/// Address and port of the LAN server (strLANServerIP, strLANServerPort of the settings). An
	/// empty address lets StartServer pick this host's address; an empty port means 5002.
	/// </summary>
	public class frmServerParamSetting : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblIP;
		private System.Windows.Forms.TextBox txtIP;
		private System.Windows.Forms.Label lblPort;
		private System.Windows.Forms.TextBox txtPort;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmServerParamSetting()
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

		private void InitializeComponent()
		{
			this.lblIP = new System.Windows.Forms.Label();
			this.txtIP = new System.Windows.Forms.TextBox();
			this.lblPort = new System.Windows.Forms.Label();
			this.txtPort = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblIP
			// 
			this.lblIP.Location = new System.Drawing.Point(16, 20);
			this.lblIP.Name = "lblIP";
			this.lblIP.Size = new System.Drawing.Size(80, 16);
			this.lblIP.TabIndex = 0;
			this.lblIP.Text = GUIPublic.rm.GetString("TXT_NETLIST_IP");
			// 
			// txtIP
			// 
			this.txtIP.Location = new System.Drawing.Point(100, 16);
			this.txtIP.Name = "txtIP";
			this.txtIP.Size = new System.Drawing.Size(140, 21);
			this.txtIP.TabIndex = 1;
			// 
			// lblPort
			// 
			this.lblPort.Location = new System.Drawing.Point(16, 52);
			this.lblPort.Name = "lblPort";
			this.lblPort.Size = new System.Drawing.Size(80, 16);
			this.lblPort.TabIndex = 2;
			this.lblPort.Text = "Port";
			// 
			// txtPort
			// 
			this.txtPort.Location = new System.Drawing.Point(100, 48);
			this.txtPort.Name = "txtPort";
			this.txtPort.Size = new System.Drawing.Size(140, 21);
			this.txtPort.TabIndex = 3;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(64, 88);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(82, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(152, 88);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(82, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// frmServerParamSetting
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(264, 128);
			this.Controls.Add(this.lblIP);
			this.Controls.Add(this.txtIP);
			this.Controls.Add(this.lblPort);
			this.Controls.Add(this.txtPort);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmServerParamSetting";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "LAN Server";
			this.Load += new System.EventHandler(this.frmServerParamSetting_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void frmServerParamSetting_Load(object sender, System.EventArgs e)
		{
			BaseTerm.CommBaseTermSettings settings = BaseTerm.dsrterm.settings;
			this.txtIP.Text = settings.strLANServerIP;
			this.txtPort.Text = settings.strLANServerPort;
		}

		/// <summary>
		/// Stores both values and writes the settings file; a running server keeps its address
		/// until it is started again.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			BaseTerm.CommBaseTermSettings settings = BaseTerm.dsrterm.settings;
			settings.strLANServerIP = this.txtIP.Text.Trim();
			settings.strLANServerPort = this.txtPort.Text.Trim();
			BaseTerm.CommBaseTermSettings.SaveSetting2File();
		}
	}
}
