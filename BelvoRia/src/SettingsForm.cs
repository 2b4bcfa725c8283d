/*
 * A modal dialog that edits a BaseTerm.CommBaseTermSettings object passed in by the caller. On
 * Load it fills the port list and copies every setting into the controls. OK checks the port and
 * baud rate, writes the controls back into the same object, saves the settings file through the
 * static SaveSetting2File and closes with OK. The object is changed in place, so the caller sees
 * the new values without any return value; Cancel leaves it untouched. Choosing LAN disables the
 * serial line group.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO.Ports;
using System.Windows.Forms;

namespace BelvoRia
{
	/// <summary>
	/// 串口设置：the line settings of the recorder's port (port, baud rate, data bits, parity,
	/// stop bits), the command time-out and the communication mode. OK writes them into the
	/// settings object and saves the settings file; the port uses them when it is opened next.
	/// </summary>
	public class SettingsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblMode;
		private System.Windows.Forms.ComboBox cboMode;
		private System.Windows.Forms.GroupBox grpLine;
		private System.Windows.Forms.Label lblPort;
		private System.Windows.Forms.ComboBox cboPort;
		private System.Windows.Forms.Label lblBaud;
		private System.Windows.Forms.ComboBox cboBaud;
		private System.Windows.Forms.Label lblDataBits;
		private System.Windows.Forms.ComboBox cboDataBits;
		private System.Windows.Forms.Label lblParity;
		private System.Windows.Forms.ComboBox cboParity;
		private System.Windows.Forms.Label lblStopBits;
		private System.Windows.Forms.ComboBox cboStopBits;
		private System.Windows.Forms.Label lblTimeOut;
		private System.Windows.Forms.NumericUpDown numTimeOut;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The caller's object itself; only btnOK_Click writes to it.
		/// </summary>
		private BaseTerm.CommBaseTermSettings settings;

		public SettingsForm(BaseTerm.CommBaseTermSettings settings)
		{
			InitializeComponent();
			this.settings = settings;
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
			this.lblMode = new System.Windows.Forms.Label();
			this.cboMode = new System.Windows.Forms.ComboBox();
			this.grpLine = new System.Windows.Forms.GroupBox();
			this.lblPort = new System.Windows.Forms.Label();
			this.cboPort = new System.Windows.Forms.ComboBox();
			this.lblBaud = new System.Windows.Forms.Label();
			this.cboBaud = new System.Windows.Forms.ComboBox();
			this.lblDataBits = new System.Windows.Forms.Label();
			this.cboDataBits = new System.Windows.Forms.ComboBox();
			this.lblParity = new System.Windows.Forms.Label();
			this.cboParity = new System.Windows.Forms.ComboBox();
			this.lblStopBits = new System.Windows.Forms.Label();
			this.cboStopBits = new System.Windows.Forms.ComboBox();
			this.lblTimeOut = new System.Windows.Forms.Label();
			this.numTimeOut = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numTimeOut)).BeginInit();
			this.grpLine.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblMode
			// 
			this.lblMode.Location = new System.Drawing.Point(16, 16);
			this.lblMode.Name = "lblMode";
			this.lblMode.Size = new System.Drawing.Size(120, 16);
			this.lblMode.TabIndex = 0;
			this.lblMode.Text = GUIPublic.rm.GetString("TXT_NETLIST_COMMMODE");
			// 
			// cboMode
			// 
			this.cboMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMode.Items.AddRange(new object[] {
            "COM",
            "LAN"});
			this.cboMode.Location = new System.Drawing.Point(144, 13);
			this.cboMode.Name = "cboMode";
			this.cboMode.Size = new System.Drawing.Size(136, 20);
			this.cboMode.TabIndex = 1;
			this.cboMode.SelectedIndexChanged += new System.EventHandler(this.cboMode_SelectedIndexChanged);
			// 
			// grpLine
			// 
			this.grpLine.Controls.Add(this.lblPort);
			this.grpLine.Controls.Add(this.cboPort);
			this.grpLine.Controls.Add(this.lblBaud);
			this.grpLine.Controls.Add(this.cboBaud);
			this.grpLine.Controls.Add(this.lblDataBits);
			this.grpLine.Controls.Add(this.cboDataBits);
			this.grpLine.Controls.Add(this.lblParity);
			this.grpLine.Controls.Add(this.cboParity);
			this.grpLine.Controls.Add(this.lblStopBits);
			this.grpLine.Controls.Add(this.cboStopBits);
			this.grpLine.Location = new System.Drawing.Point(8, 44);
			this.grpLine.Name = "grpLine";
			this.grpLine.Size = new System.Drawing.Size(280, 160);
			this.grpLine.TabIndex = 2;
			this.grpLine.TabStop = false;
			this.grpLine.Text = "Serial port";
			// 
			// lblPort
			// 
			this.lblPort.Location = new System.Drawing.Point(8, 24);
			this.lblPort.Name = "lblPort";
			this.lblPort.Size = new System.Drawing.Size(120, 16);
			this.lblPort.TabIndex = 0;
			this.lblPort.Text = "Port";
			// 
			// cboPort
			// 
			this.cboPort.Location = new System.Drawing.Point(136, 21);
			this.cboPort.Name = "cboPort";
			this.cboPort.Size = new System.Drawing.Size(136, 20);
			this.cboPort.TabIndex = 1;
			// 
			// lblBaud
			// 
			this.lblBaud.Location = new System.Drawing.Point(8, 51);
			this.lblBaud.Name = "lblBaud";
			this.lblBaud.Size = new System.Drawing.Size(120, 16);
			this.lblBaud.TabIndex = 2;
			this.lblBaud.Text = "Baud rate";
			// 
			// cboBaud
			// 
			this.cboBaud.Items.AddRange(new object[] {
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
			this.cboBaud.Location = new System.Drawing.Point(136, 48);
			this.cboBaud.Name = "cboBaud";
			this.cboBaud.Size = new System.Drawing.Size(136, 20);
			this.cboBaud.TabIndex = 3;
			// 
			// lblDataBits
			// 
			this.lblDataBits.Location = new System.Drawing.Point(8, 78);
			this.lblDataBits.Name = "lblDataBits";
			this.lblDataBits.Size = new System.Drawing.Size(120, 16);
			this.lblDataBits.TabIndex = 4;
			this.lblDataBits.Text = "Data bits";
			// 
			// cboDataBits
			// 
			this.cboDataBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDataBits.Items.AddRange(new object[] {
            "5",
            "6",
            "7",
            "8"});
			this.cboDataBits.Location = new System.Drawing.Point(136, 75);
			this.cboDataBits.Name = "cboDataBits";
			this.cboDataBits.Size = new System.Drawing.Size(136, 20);
			this.cboDataBits.TabIndex = 5;
			// 
			// lblParity
			// 
			this.lblParity.Location = new System.Drawing.Point(8, 105);
			this.lblParity.Name = "lblParity";
			this.lblParity.Size = new System.Drawing.Size(120, 16);
			this.lblParity.TabIndex = 6;
			this.lblParity.Text = "Parity";
			// 
			// cboParity
			// 
			this.cboParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboParity.Items.AddRange(new object[] {
            System.IO.Ports.Parity.None,
            System.IO.Ports.Parity.Odd,
            System.IO.Ports.Parity.Even,
            System.IO.Ports.Parity.Mark,
            System.IO.Ports.Parity.Space});
			this.cboParity.Location = new System.Drawing.Point(136, 102);
			this.cboParity.Name = "cboParity";
			this.cboParity.Size = new System.Drawing.Size(136, 20);
			this.cboParity.TabIndex = 7;
			// 
			// lblStopBits
			// 
			this.lblStopBits.Location = new System.Drawing.Point(8, 132);
			this.lblStopBits.Name = "lblStopBits";
			this.lblStopBits.Size = new System.Drawing.Size(120, 16);
			this.lblStopBits.TabIndex = 8;
			this.lblStopBits.Text = "Stop bits";
			// 
			// cboStopBits
			// 
			this.cboStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboStopBits.Items.AddRange(new object[] {
            System.IO.Ports.StopBits.One,
            System.IO.Ports.StopBits.OnePointFive,
            System.IO.Ports.StopBits.Two});
			this.cboStopBits.Location = new System.Drawing.Point(136, 129);
			this.cboStopBits.Name = "cboStopBits";
			this.cboStopBits.Size = new System.Drawing.Size(136, 20);
			this.cboStopBits.TabIndex = 9;
			// 
			// lblTimeOut
			// 
			this.lblTimeOut.Location = new System.Drawing.Point(16, 219);
			this.lblTimeOut.Name = "lblTimeOut";
			this.lblTimeOut.Size = new System.Drawing.Size(128, 16);
			this.lblTimeOut.TabIndex = 3;
			this.lblTimeOut.Text = "Time-out (ms)";
			// 
			// numTimeOut
			// 
			this.numTimeOut.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.numTimeOut.Location = new System.Drawing.Point(144, 216);
			this.numTimeOut.Maximum = new decimal(new int[] {
            600000,
            0,
            0,
            0});
			this.numTimeOut.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.numTimeOut.Name = "numTimeOut";
			this.numTimeOut.Size = new System.Drawing.Size(136, 21);
			this.numTimeOut.TabIndex = 4;
			this.numTimeOut.Value = new decimal(new int[] {
            3000,
            0,
            0,
            0});
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(62, 252);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(82, 24);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(152, 252);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(82, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			// 
			// SettingsForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(296, 288);
			this.Controls.Add(this.lblMode);
			this.Controls.Add(this.cboMode);
			this.Controls.Add(this.grpLine);
			this.Controls.Add(this.lblTimeOut);
			this.Controls.Add(this.numTimeOut);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SettingsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = LocalMsgBox.GetText("MSG_CAP_CommSetting");
			this.Load += new System.EventHandler(this.SettingsForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.numTimeOut)).EndInit();
			this.grpLine.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// COM1: to COM9: ("COMn:" is /dev/ttyS(n-1) on Linux), then the ports the system names
		/// that are not among them; any other device path can be typed in.
		/// </summary>
		private void FillPorts()
		{
			cboPort.Items.Clear();
			// The fixed COM1: to COM9: entries come first, so they are listed even when the system
			// reports no ports.
			for (int i = 1; i <= 9; i++)
				cboPort.Items.Add("COM" + i + ":");
			try
			{
				// Errors from GetPortNames are ignored, which leaves only the fixed entries.
				foreach (string name in SerialPort.GetPortNames())
				{
					// Names starting with "/" are kept as they are; any other name gets a trailing
					// colon to match the "COMn:" form, e.g. COM3 becomes COM3: and is skipped as a
					// duplicate.
					string s = name.StartsWith("/") ? name : name + ":";
					if (!cboPort.Items.Contains(s)) cboPort.Items.Add(s);
				}
			}
			catch
			{
			}
		}

		private void SettingsForm_Load(object sender, System.EventArgs e)
		{
			FillPorts();
			// Setting SelectedIndex raises cboMode_SelectedIndexChanged, which enables or disables
			// the line group to match the loaded mode.
			cboMode.SelectedIndex = settings.eCommMode == CommMode.LAN ? 1 : 0;
			// The port and baud boxes are editable, so Text takes a value even when it is not in
			// the list.
			cboPort.Text = settings.port;
			cboBaud.Text = settings.baudRate.ToString();
			// The data bits list holds strings, so the int is converted to a string to match; a
			// value outside 5–8 leaves nothing selected.
			cboDataBits.SelectedItem = settings.dataBits.ToString();
			cboParity.SelectedItem = settings.parity;
			cboStopBits.SelectedItem = settings.stopBits;
			// Clamped to 100..600000 because assigning a Value outside Minimum..Maximum throws;
			// e.g. a stored 50 is shown as 100.
			numTimeOut.Value = Math.Max(numTimeOut.Minimum, Math.Min(numTimeOut.Maximum, settings.SendCmdTimeOut));
		}

		/// <summary>
		/// The line settings matter only for the serial port.
		/// </summary>
		private void cboMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			grpLine.Enabled = cboMode.SelectedIndex == 0;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			int baud;
			string port = cboPort.Text.Trim();
			// Every check comes before any write, so a rejected entry leaves the settings
			// unchanged and the dialog open; e.g. a baud rate of "abc" or "0" is rejected.
			if (port == "" || !int.TryParse(cboBaud.Text.Trim(), out baud) || baud <= 0)
			{
				LocalMsgBox.ShowEx("Please enter a port and a baud rate.");
				return;
			}
			settings.eCommMode = cboMode.SelectedIndex == 1 ? CommMode.LAN : CommMode.SerialPort;
			settings.port = port;
			settings.baudRate = baud;
			// A list with nothing selected keeps the earlier value instead of resetting it.
			if (cboDataBits.SelectedItem != null) settings.dataBits = int.Parse((string)cboDataBits.SelectedItem);
			if (cboParity.SelectedItem != null) settings.parity = (Parity)cboParity.SelectedItem;
			if (cboStopBits.SelectedItem != null) settings.stopBits = (StopBits)cboStopBits.SelectedItem;
			settings.SendCmdTimeOut = numTimeOut.Value;
			BaseTerm.CommBaseTermSettings.SaveSetting2File();
			// Set only after the save call returns, so the dialog reports OK only once the file
			// has been written.
			this.DialogResult = DialogResult.OK;
		}
	}
}
