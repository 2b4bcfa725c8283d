/*
 * Shows the PC clock in a dialog, refreshed every half second, and on Set sends the current PC
 * time to the connected recorder over the link chosen in the settings. The Load handler paints the
 * time once before starting the timer. The Set handler builds its own timestamp rather than
 * reading the label, so the time sent is taken at the moment of the click.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvoRia
{
	/// <summary>
	/// 采集时钟校准：shows the PC time and sets the connected recorder's clock to it.
	/// </summary>
	public class frmCollectorClock : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblSystemTime;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.Button btnSet;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Timer timerClock;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public frmCollectorClock()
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
			this.components = new System.ComponentModel.Container();
			this.lblSystemTime = new System.Windows.Forms.Label();
			this.lblTime = new System.Windows.Forms.Label();
			this.btnSet = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.timerClock = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lblSystemTime
			// 
			this.lblSystemTime.Location = new System.Drawing.Point(16, 16);
			this.lblSystemTime.Name = "lblSystemTime";
			this.lblSystemTime.Size = new System.Drawing.Size(224, 16);
			this.lblSystemTime.TabIndex = 0;
			this.lblSystemTime.Text = GUIPublic.rm.GetString("TXT_WWD_Systemtime");
			// 
			// lblTime
			// 
			this.lblTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblTime.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.lblTime.Location = new System.Drawing.Point(16, 40);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(224, 28);
			this.lblTime.TabIndex = 1;
			this.lblTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnSet
			// 
			this.btnSet.Location = new System.Drawing.Point(38, 84);
			this.btnSet.Name = "btnSet";
			this.btnSet.Size = new System.Drawing.Size(82, 24);
			this.btnSet.TabIndex = 2;
			this.btnSet.Text = GUIPublic.rm.GetString("TXT_NETVIEW_WNDMODE_SET");
			this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(136, 84);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(82, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// timerClock
			// 
			this.timerClock.Interval = 500;
			this.timerClock.Tick += new System.EventHandler(this.timerClock_Tick);
			// 
			// frmCollectorClock
			// 
			this.AcceptButton = this.btnSet;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(256, 124);
			this.Controls.Add(this.lblSystemTime);
			this.Controls.Add(this.lblTime);
			this.Controls.Add(this.btnSet);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCollectorClock";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "DSR clock";
			this.Load += new System.EventHandler(this.frmCollectorClock_Load);
			this.ResumeLayout(false);
		}
		#endregion

		private void frmCollectorClock_Load(object sender, System.EventArgs e)
		{
			// Called directly so the label shows a time at once, since the timer's first tick
			// comes only after 500 ms.
			timerClock_Tick(sender, e);
			timerClock.Start();
		}

		private void timerClock_Tick(object sender, System.EventArgs e)
		{
			lblTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		}

		/// <summary>
		/// Sends the PC time as ConnectDSR does: "yyyy-MM-dd HH:mm:ss" without the century, i.e.
		/// "yy-MM-dd HH:mm:ss".
		/// </summary>
		private void btnSet_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The full form is always 19 characters, so cutting the first two leaves the
				// 17-character form with a two-digit year.
				string t = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Substring(2);
				// Only serial and LAN modes send a command; any other mode sends nothing but still
				// closes the dialog with OK.
				if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
				{
					CommandSet.SetCommonParam("AT+SetTime={0}", t, GUIPublic.rm.GetString("CMD_SET_Time"));
				}
				else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
				{
					LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetTime, GUIPublic.CurDSR.SN, t, GUIPublic.rm.GetString("CMD_SET_Time"));
				}
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception exp)
			{
				// DialogResult is set only after the command call returns, so a failed send shows
				// the message and leaves the dialog open.
				LocalMsgBox.ShowEx(exp.Message);
			}
		}
	}
}
