using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvoRia
{
	/// <summary>
	/// Lists the clients connected to the LAN server (GUIPublic.ClientConnectObj).
	/// </summary>
	public class frmOnlineClient : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lvClient;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmOnlineClient()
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
			this.lvClient = new System.Windows.Forms.ListView();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lvClient
			// 
			this.lvClient.FullRowSelect = true;
			this.lvClient.Location = new System.Drawing.Point(8, 8);
			this.lvClient.MultiSelect = false;
			this.lvClient.Name = "lvClient";
			this.lvClient.Size = new System.Drawing.Size(288, 216);
			this.lvClient.TabIndex = 0;
			this.lvClient.View = System.Windows.Forms.View.Details;
			this.lvClient.Columns.Add(GUIPublic.rm.GetString("TXT_NETUSERLIST_NUM"), 50, System.Windows.Forms.HorizontalAlignment.Left);
			this.lvClient.Columns.Add(GUIPublic.rm.GetString("TXT_NETLIST_IP"), 140, System.Windows.Forms.HorizontalAlignment.Left);
			this.lvClient.Columns.Add("Port", 80, System.Windows.Forms.HorizontalAlignment.Left);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(214, 232);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(82, 24);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			// 
			// frmOnlineClient
			// 
			this.CancelButton = this.btnClose;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(304, 264);
			this.Controls.Add(this.lvClient);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOnlineClient";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Online Clients";
			this.Load += new System.EventHandler(this.frmOnlineClient_Load);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The list is read under the lock MyClientList takes when it changes.
		/// </summary>
		private void frmOnlineClient_Load(object sender, System.EventArgs e)
		{
			lvClient.Items.Clear();
			TCPUDP.MyClientList clients = GUIPublic.ClientConnectObj;
			lock (clients)
			{
				foreach (object o in clients.GetClientList())
				{
					TCPUDP.NetObj netObj = o as TCPUDP.NetObj;
					if (netObj == null) continue;
					ListViewItem lvItem = lvClient.Items.Add((lvClient.Items.Count + 1).ToString());
					lvItem.SubItems.Add(netObj.ip);
					lvItem.SubItems.Add(netObj.port.ToString());
				}
			}
		}
	}
}
