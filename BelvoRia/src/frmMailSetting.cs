/*
 * Edits the mail alarm settings: server account and recipients, an optional proxy, the message
 * templates and the rules for how many alarm mails go out. The caller passes the stored
 * MailFmtSettings to SetFmtSettings before showing the form. After OK it calls GetFmtSettings,
 * which writes the controls back into that same object, so SetFmtSettings must come first or a
 * fresh default object is filled instead. The test button reads the controls into a throwaway
 * object, so a test never changes the stored settings, even if the dialog is then cancelled. The
 * proxy fields and count boxes are enabled only while their checkboxes are ticked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvoRia
{
	/// <summary>
	/// 邮件报警设置：邮件服务器与帐户、收件人、代理、邮件格式和报警发送方式。
	/// MailFmtSettings.Settings 用 SetFmtSettings 给出旧值，确定后用 GetFmtSettings 取回并保存。
	/// </summary>
	public class frmMailSetting : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox grpServer;
		private System.Windows.Forms.Label lblSmtp;
		private System.Windows.Forms.TextBox txtSmtp;
		private System.Windows.Forms.Label lblSendUser;
		private System.Windows.Forms.TextBox txtSendUser;
		private System.Windows.Forms.Label lblSendPwd;
		private System.Windows.Forms.TextBox txtSendPwd;
		private System.Windows.Forms.Label lblSendAddress;
		private System.Windows.Forms.TextBox txtSendAddress;
		private System.Windows.Forms.Label lblRecAddress;
		private System.Windows.Forms.TextBox txtRecAddress;
		private System.Windows.Forms.Label lblCC;
		private System.Windows.Forms.TextBox txtCC;
		private System.Windows.Forms.Label lblMailHead;
		private System.Windows.Forms.TextBox txtMailHead;
		private System.Windows.Forms.GroupBox grpProxy;
		private System.Windows.Forms.CheckBox chkProxy;
		private System.Windows.Forms.Label lblProxyServer;
		private System.Windows.Forms.TextBox txtProxyServer;
		private System.Windows.Forms.Label lblProxyPort;
		private System.Windows.Forms.NumericUpDown numProxyPort;
		private System.Windows.Forms.Label lblProxyType;
		private System.Windows.Forms.ComboBox cboProxyType;
		private System.Windows.Forms.Label lblProxyUser;
		private System.Windows.Forms.TextBox txtProxyUser;
		private System.Windows.Forms.Label lblProxyPwd;
		private System.Windows.Forms.TextBox txtProxyPwd;
		private System.Windows.Forms.GroupBox grpFormat;
		private System.Windows.Forms.Label lblDateFmt;
		private System.Windows.Forms.TextBox txtMailDateFmt;
		private System.Windows.Forms.Label lblRouteFmt;
		private System.Windows.Forms.TextBox txtMailRouteFmt;
		private System.Windows.Forms.Label lblContextFmt;
		private System.Windows.Forms.TextBox txtMailContextFmt;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox cbxFirst;
		private System.Windows.Forms.NumericUpDown numFirstSendCnt;
		private System.Windows.Forms.Label lblTimes;
		private System.Windows.Forms.CheckBox cbxSecond;
		private System.Windows.Forms.NumericUpDown numNextSendInterval;
		private System.Windows.Forms.Label lblNextInterval;
		private System.Windows.Forms.NumericUpDown numNextSendCnt;
		private System.Windows.Forms.Label lblNextTimes;
		private System.Windows.Forms.CheckBox cbxNormal;
		private System.Windows.Forms.NumericUpDown numNormalInterval;
		private System.Windows.Forms.Label lblNormal;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// Replaced by SetFmtSettings; GetFmtSettings fills this default instance only if
		/// SetFmtSettings was never called.
		/// </summary>
		private MailFmtSettings fmtsettings = new MailFmtSettings();
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmMailSetting()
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
			this.grpServer = new System.Windows.Forms.GroupBox();
			this.lblSmtp = new System.Windows.Forms.Label();
			this.txtSmtp = new System.Windows.Forms.TextBox();
			this.lblSendUser = new System.Windows.Forms.Label();
			this.txtSendUser = new System.Windows.Forms.TextBox();
			this.lblSendPwd = new System.Windows.Forms.Label();
			this.txtSendPwd = new System.Windows.Forms.TextBox();
			this.lblSendAddress = new System.Windows.Forms.Label();
			this.txtSendAddress = new System.Windows.Forms.TextBox();
			this.lblRecAddress = new System.Windows.Forms.Label();
			this.txtRecAddress = new System.Windows.Forms.TextBox();
			this.lblCC = new System.Windows.Forms.Label();
			this.txtCC = new System.Windows.Forms.TextBox();
			this.lblMailHead = new System.Windows.Forms.Label();
			this.txtMailHead = new System.Windows.Forms.TextBox();
			this.grpProxy = new System.Windows.Forms.GroupBox();
			this.chkProxy = new System.Windows.Forms.CheckBox();
			this.lblProxyServer = new System.Windows.Forms.Label();
			this.txtProxyServer = new System.Windows.Forms.TextBox();
			this.lblProxyPort = new System.Windows.Forms.Label();
			this.numProxyPort = new System.Windows.Forms.NumericUpDown();
			this.lblProxyType = new System.Windows.Forms.Label();
			this.cboProxyType = new System.Windows.Forms.ComboBox();
			this.lblProxyUser = new System.Windows.Forms.Label();
			this.txtProxyUser = new System.Windows.Forms.TextBox();
			this.lblProxyPwd = new System.Windows.Forms.Label();
			this.txtProxyPwd = new System.Windows.Forms.TextBox();
			this.grpFormat = new System.Windows.Forms.GroupBox();
			this.lblDateFmt = new System.Windows.Forms.Label();
			this.txtMailDateFmt = new System.Windows.Forms.TextBox();
			this.lblRouteFmt = new System.Windows.Forms.Label();
			this.txtMailRouteFmt = new System.Windows.Forms.TextBox();
			this.lblContextFmt = new System.Windows.Forms.Label();
			this.txtMailContextFmt = new System.Windows.Forms.TextBox();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.cbxFirst = new System.Windows.Forms.CheckBox();
			this.numFirstSendCnt = new System.Windows.Forms.NumericUpDown();
			this.lblTimes = new System.Windows.Forms.Label();
			this.cbxSecond = new System.Windows.Forms.CheckBox();
			this.numNextSendInterval = new System.Windows.Forms.NumericUpDown();
			this.lblNextInterval = new System.Windows.Forms.Label();
			this.numNextSendCnt = new System.Windows.Forms.NumericUpDown();
			this.lblNextTimes = new System.Windows.Forms.Label();
			this.cbxNormal = new System.Windows.Forms.CheckBox();
			this.numNormalInterval = new System.Windows.Forms.NumericUpDown();
			this.lblNormal = new System.Windows.Forms.Label();
			this.btnTest = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.grpServer.SuspendLayout();
			this.grpProxy.SuspendLayout();
			this.grpFormat.SuspendLayout();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numProxyPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numFirstSendCnt)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numNextSendInterval)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numNextSendCnt)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numNormalInterval)).BeginInit();
			this.SuspendLayout();
			// 
			// grpServer
			// 
			this.grpServer.Controls.Add(this.lblSmtp);
			this.grpServer.Controls.Add(this.txtSmtp);
			this.grpServer.Controls.Add(this.lblSendUser);
			this.grpServer.Controls.Add(this.txtSendUser);
			this.grpServer.Controls.Add(this.lblSendPwd);
			this.grpServer.Controls.Add(this.txtSendPwd);
			this.grpServer.Controls.Add(this.lblSendAddress);
			this.grpServer.Controls.Add(this.txtSendAddress);
			this.grpServer.Controls.Add(this.lblRecAddress);
			this.grpServer.Controls.Add(this.txtRecAddress);
			this.grpServer.Controls.Add(this.lblCC);
			this.grpServer.Controls.Add(this.txtCC);
			this.grpServer.Controls.Add(this.lblMailHead);
			this.grpServer.Controls.Add(this.txtMailHead);
			this.grpServer.Location = new System.Drawing.Point(10, 10);
			this.grpServer.Name = "grpServer";
			this.grpServer.Size = new System.Drawing.Size(310, 235);
			this.grpServer.TabIndex = 0;
			this.grpServer.TabStop = false;
			this.grpServer.Text = "Mail server";
			// 
			// lblSmtp
			// 
			this.lblSmtp.Location = new System.Drawing.Point(10, 25);
			this.lblSmtp.Name = "lblSmtp";
			this.lblSmtp.Size = new System.Drawing.Size(100, 16);
			this.lblSmtp.TabIndex = 0;
			this.lblSmtp.Text = "SMTP server:";
			// 
			// txtSmtp
			// 
			this.txtSmtp.Location = new System.Drawing.Point(115, 22);
			this.txtSmtp.Name = "txtSmtp";
			this.txtSmtp.Size = new System.Drawing.Size(185, 21);
			this.txtSmtp.TabIndex = 1;
			// 
			// lblSendUser
			// 
			this.lblSendUser.Location = new System.Drawing.Point(10, 55);
			this.lblSendUser.Name = "lblSendUser";
			this.lblSendUser.Size = new System.Drawing.Size(100, 16);
			this.lblSendUser.TabIndex = 2;
			this.lblSendUser.Text = "User name:";
			// 
			// txtSendUser
			// 
			this.txtSendUser.Location = new System.Drawing.Point(115, 52);
			this.txtSendUser.Name = "txtSendUser";
			this.txtSendUser.Size = new System.Drawing.Size(185, 21);
			this.txtSendUser.TabIndex = 3;
			// 
			// lblSendPwd
			// 
			this.lblSendPwd.Location = new System.Drawing.Point(10, 85);
			this.lblSendPwd.Name = "lblSendPwd";
			this.lblSendPwd.Size = new System.Drawing.Size(100, 16);
			this.lblSendPwd.TabIndex = 4;
			this.lblSendPwd.Text = "Password:";
			// 
			// txtSendPwd
			// 
			this.txtSendPwd.Location = new System.Drawing.Point(115, 82);
			this.txtSendPwd.Name = "txtSendPwd";
			this.txtSendPwd.PasswordChar = '*';
			this.txtSendPwd.Size = new System.Drawing.Size(185, 21);
			this.txtSendPwd.TabIndex = 5;
			// 
			// lblSendAddress
			// 
			this.lblSendAddress.Location = new System.Drawing.Point(10, 115);
			this.lblSendAddress.Name = "lblSendAddress";
			this.lblSendAddress.Size = new System.Drawing.Size(100, 16);
			this.lblSendAddress.TabIndex = 6;
			this.lblSendAddress.Text = "Sender address:";
			// 
			// txtSendAddress
			// 
			this.txtSendAddress.Location = new System.Drawing.Point(115, 112);
			this.txtSendAddress.Name = "txtSendAddress";
			this.txtSendAddress.Size = new System.Drawing.Size(185, 21);
			this.txtSendAddress.TabIndex = 7;
			// 
			// lblRecAddress
			// 
			this.lblRecAddress.Location = new System.Drawing.Point(10, 145);
			this.lblRecAddress.Name = "lblRecAddress";
			this.lblRecAddress.Size = new System.Drawing.Size(100, 16);
			this.lblRecAddress.TabIndex = 8;
			this.lblRecAddress.Text = "Receiver address:";
			// 
			// txtRecAddress
			// 
			this.txtRecAddress.Location = new System.Drawing.Point(115, 142);
			this.txtRecAddress.Name = "txtRecAddress";
			this.txtRecAddress.Size = new System.Drawing.Size(185, 21);
			this.txtRecAddress.TabIndex = 9;
			// 
			// lblCC
			// 
			this.lblCC.Location = new System.Drawing.Point(10, 175);
			this.lblCC.Name = "lblCC";
			this.lblCC.Size = new System.Drawing.Size(100, 16);
			this.lblCC.TabIndex = 10;
			this.lblCC.Text = "CC (a,b,...):";
			// 
			// txtCC
			// 
			this.txtCC.Location = new System.Drawing.Point(115, 172);
			this.txtCC.Name = "txtCC";
			this.txtCC.Size = new System.Drawing.Size(185, 21);
			this.txtCC.TabIndex = 11;
			// 
			// lblMailHead
			// 
			this.lblMailHead.Location = new System.Drawing.Point(10, 205);
			this.lblMailHead.Name = "lblMailHead";
			this.lblMailHead.Size = new System.Drawing.Size(100, 16);
			this.lblMailHead.TabIndex = 12;
			this.lblMailHead.Text = "Subject:";
			// 
			// txtMailHead
			// 
			this.txtMailHead.Location = new System.Drawing.Point(115, 202);
			this.txtMailHead.Name = "txtMailHead";
			this.txtMailHead.Size = new System.Drawing.Size(185, 21);
			this.txtMailHead.TabIndex = 13;
			// 
			// grpProxy
			// 
			this.grpProxy.Controls.Add(this.chkProxy);
			this.grpProxy.Controls.Add(this.lblProxyServer);
			this.grpProxy.Controls.Add(this.txtProxyServer);
			this.grpProxy.Controls.Add(this.lblProxyPort);
			this.grpProxy.Controls.Add(this.numProxyPort);
			this.grpProxy.Controls.Add(this.lblProxyType);
			this.grpProxy.Controls.Add(this.cboProxyType);
			this.grpProxy.Controls.Add(this.lblProxyUser);
			this.grpProxy.Controls.Add(this.txtProxyUser);
			this.grpProxy.Controls.Add(this.lblProxyPwd);
			this.grpProxy.Controls.Add(this.txtProxyPwd);
			this.grpProxy.Location = new System.Drawing.Point(10, 250);
			this.grpProxy.Name = "grpProxy";
			this.grpProxy.Size = new System.Drawing.Size(310, 185);
			this.grpProxy.TabIndex = 1;
			this.grpProxy.TabStop = false;
			this.grpProxy.Text = "Proxy";
			// 
			// chkProxy
			// 
			this.chkProxy.Location = new System.Drawing.Point(10, 20);
			this.chkProxy.Name = "chkProxy";
			this.chkProxy.Size = new System.Drawing.Size(290, 20);
			this.chkProxy.TabIndex = 0;
			this.chkProxy.Text = "Send through a proxy server";
			this.chkProxy.CheckedChanged += new System.EventHandler(this.chkProxy_CheckedChanged);
			// 
			// lblProxyServer
			// 
			this.lblProxyServer.Location = new System.Drawing.Point(10, 50);
			this.lblProxyServer.Name = "lblProxyServer";
			this.lblProxyServer.Size = new System.Drawing.Size(100, 16);
			this.lblProxyServer.TabIndex = 1;
			this.lblProxyServer.Text = "Proxy server:";
			// 
			// txtProxyServer
			// 
			this.txtProxyServer.Location = new System.Drawing.Point(115, 47);
			this.txtProxyServer.Name = "txtProxyServer";
			this.txtProxyServer.Size = new System.Drawing.Size(185, 21);
			this.txtProxyServer.TabIndex = 2;
			// 
			// lblProxyPort
			// 
			this.lblProxyPort.Location = new System.Drawing.Point(10, 77);
			this.lblProxyPort.Name = "lblProxyPort";
			this.lblProxyPort.Size = new System.Drawing.Size(100, 16);
			this.lblProxyPort.TabIndex = 3;
			this.lblProxyPort.Text = "Port:";
			// 
			// numProxyPort
			// 
			this.numProxyPort.Location = new System.Drawing.Point(115, 74);
			this.numProxyPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numProxyPort.Name = "numProxyPort";
			this.numProxyPort.Size = new System.Drawing.Size(80, 21);
			this.numProxyPort.TabIndex = 4;
			// 
			// lblProxyType
			// 
			this.lblProxyType.Location = new System.Drawing.Point(10, 104);
			this.lblProxyType.Name = "lblProxyType";
			this.lblProxyType.Size = new System.Drawing.Size(100, 16);
			this.lblProxyType.TabIndex = 5;
			this.lblProxyType.Text = "Type:";
			// 
			// cboProxyType
			// 
			this.cboProxyType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboProxyType.Items.AddRange(Enum.GetNames(typeof(MailProxyType)));
			this.cboProxyType.Location = new System.Drawing.Point(115, 101);
			this.cboProxyType.Name = "cboProxyType";
			this.cboProxyType.Size = new System.Drawing.Size(80, 20);
			this.cboProxyType.TabIndex = 6;
			// 
			// lblProxyUser
			// 
			this.lblProxyUser.Location = new System.Drawing.Point(10, 131);
			this.lblProxyUser.Name = "lblProxyUser";
			this.lblProxyUser.Size = new System.Drawing.Size(100, 16);
			this.lblProxyUser.TabIndex = 7;
			this.lblProxyUser.Text = "Proxy user:";
			// 
			// txtProxyUser
			// 
			this.txtProxyUser.Location = new System.Drawing.Point(115, 128);
			this.txtProxyUser.Name = "txtProxyUser";
			this.txtProxyUser.Size = new System.Drawing.Size(185, 21);
			this.txtProxyUser.TabIndex = 8;
			// 
			// lblProxyPwd
			// 
			this.lblProxyPwd.Location = new System.Drawing.Point(10, 158);
			this.lblProxyPwd.Name = "lblProxyPwd";
			this.lblProxyPwd.Size = new System.Drawing.Size(100, 16);
			this.lblProxyPwd.TabIndex = 9;
			this.lblProxyPwd.Text = "Proxy password:";
			// 
			// txtProxyPwd
			// 
			this.txtProxyPwd.Location = new System.Drawing.Point(115, 155);
			this.txtProxyPwd.Name = "txtProxyPwd";
			this.txtProxyPwd.PasswordChar = '*';
			this.txtProxyPwd.Size = new System.Drawing.Size(185, 21);
			this.txtProxyPwd.TabIndex = 10;
			// 
			// grpFormat
			// 
			this.grpFormat.Controls.Add(this.lblDateFmt);
			this.grpFormat.Controls.Add(this.txtMailDateFmt);
			this.grpFormat.Controls.Add(this.lblRouteFmt);
			this.grpFormat.Controls.Add(this.txtMailRouteFmt);
			this.grpFormat.Controls.Add(this.lblContextFmt);
			this.grpFormat.Controls.Add(this.txtMailContextFmt);
			this.grpFormat.Location = new System.Drawing.Point(330, 10);
			this.grpFormat.Name = "grpFormat";
			this.grpFormat.Size = new System.Drawing.Size(300, 235);
			this.grpFormat.TabIndex = 2;
			this.grpFormat.TabStop = false;
			this.grpFormat.Text = "Mail format";
			// 
			// lblDateFmt
			// 
			this.lblDateFmt.Location = new System.Drawing.Point(10, 20);
			this.lblDateFmt.Name = "lblDateFmt";
			this.lblDateFmt.Size = new System.Drawing.Size(280, 16);
			this.lblDateFmt.TabIndex = 0;
			this.lblDateFmt.Text = "Date format:";
			// 
			// txtMailDateFmt
			// 
			this.txtMailDateFmt.Location = new System.Drawing.Point(10, 38);
			this.txtMailDateFmt.Name = "txtMailDateFmt";
			this.txtMailDateFmt.Size = new System.Drawing.Size(280, 21);
			this.txtMailDateFmt.TabIndex = 1;
			// 
			// lblRouteFmt
			// 
			this.lblRouteFmt.Location = new System.Drawing.Point(10, 65);
			this.lblRouteFmt.Name = "lblRouteFmt";
			this.lblRouteFmt.Size = new System.Drawing.Size(280, 16);
			this.lblRouteFmt.TabIndex = 2;
			this.lblRouteFmt.Text = "Route format:";
			// 
			// txtMailRouteFmt
			// 
			this.txtMailRouteFmt.Location = new System.Drawing.Point(10, 83);
			this.txtMailRouteFmt.Multiline = true;
			this.txtMailRouteFmt.Name = "txtMailRouteFmt";
			this.txtMailRouteFmt.Size = new System.Drawing.Size(280, 40);
			this.txtMailRouteFmt.TabIndex = 3;
			// 
			// lblContextFmt
			// 
			this.lblContextFmt.Location = new System.Drawing.Point(10, 130);
			this.lblContextFmt.Name = "lblContextFmt";
			this.lblContextFmt.Size = new System.Drawing.Size(280, 16);
			this.lblContextFmt.TabIndex = 4;
			this.lblContextFmt.Text = "Mail content format ({...} is replaced by its value):";
			// 
			// txtMailContextFmt
			// 
			this.txtMailContextFmt.Location = new System.Drawing.Point(10, 148);
			this.txtMailContextFmt.Multiline = true;
			this.txtMailContextFmt.Name = "txtMailContextFmt";
			this.txtMailContextFmt.Size = new System.Drawing.Size(280, 75);
			this.txtMailContextFmt.TabIndex = 5;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.cbxFirst);
			this.groupBox4.Controls.Add(this.numFirstSendCnt);
			this.groupBox4.Controls.Add(this.lblTimes);
			this.groupBox4.Controls.Add(this.cbxSecond);
			this.groupBox4.Controls.Add(this.numNextSendInterval);
			this.groupBox4.Controls.Add(this.lblNextInterval);
			this.groupBox4.Controls.Add(this.numNextSendCnt);
			this.groupBox4.Controls.Add(this.lblNextTimes);
			this.groupBox4.Controls.Add(this.cbxNormal);
			this.groupBox4.Controls.Add(this.numNormalInterval);
			this.groupBox4.Controls.Add(this.lblNormal);
			this.groupBox4.Location = new System.Drawing.Point(330, 250);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(300, 185);
			this.groupBox4.TabIndex = 3;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "Alarm options";
			// 
			// cbxFirst
			// 
			this.cbxFirst.Location = new System.Drawing.Point(10, 20);
			this.cbxFirst.Name = "cbxFirst";
			this.cbxFirst.Size = new System.Drawing.Size(280, 20);
			this.cbxFirst.TabIndex = 0;
			this.cbxFirst.Text = "On the first alarm, send";
			this.cbxFirst.CheckedChanged += new System.EventHandler(this.cbxAlarm_CheckedChanged);
			// 
			// numFirstSendCnt
			// 
			this.numFirstSendCnt.Enabled = false;
			this.numFirstSendCnt.Location = new System.Drawing.Point(25, 42);
			this.numFirstSendCnt.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.numFirstSendCnt.Name = "numFirstSendCnt";
			this.numFirstSendCnt.Size = new System.Drawing.Size(60, 21);
			this.numFirstSendCnt.TabIndex = 1;
			// 
			// lblTimes
			// 
			this.lblTimes.Location = new System.Drawing.Point(90, 45);
			this.lblTimes.Name = "lblTimes";
			this.lblTimes.Size = new System.Drawing.Size(200, 16);
			this.lblTimes.TabIndex = 2;
			this.lblTimes.Text = "mails";
			// 
			// cbxSecond
			// 
			this.cbxSecond.Location = new System.Drawing.Point(10, 70);
			this.cbxSecond.Name = "cbxSecond";
			this.cbxSecond.Size = new System.Drawing.Size(280, 20);
			this.cbxSecond.TabIndex = 3;
			this.cbxSecond.Text = "Then, while the alarm lasts, every";
			this.cbxSecond.CheckedChanged += new System.EventHandler(this.cbxAlarm_CheckedChanged);
			// 
			// numNextSendInterval
			// 
			this.numNextSendInterval.Enabled = false;
			this.numNextSendInterval.Location = new System.Drawing.Point(25, 92);
			this.numNextSendInterval.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.numNextSendInterval.Name = "numNextSendInterval";
			this.numNextSendInterval.Size = new System.Drawing.Size(60, 21);
			this.numNextSendInterval.TabIndex = 4;
			// 
			// lblNextInterval
			// 
			this.lblNextInterval.Location = new System.Drawing.Point(90, 95);
			this.lblNextInterval.Name = "lblNextInterval";
			this.lblNextInterval.Size = new System.Drawing.Size(200, 16);
			this.lblNextInterval.TabIndex = 5;
			this.lblNextInterval.Text = "scan intervals send one mail, up to";
			// 
			// numNextSendCnt
			// 
			this.numNextSendCnt.Enabled = false;
			this.numNextSendCnt.Location = new System.Drawing.Point(25, 117);
			this.numNextSendCnt.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.numNextSendCnt.Name = "numNextSendCnt";
			this.numNextSendCnt.Size = new System.Drawing.Size(60, 21);
			this.numNextSendCnt.TabIndex = 6;
			// 
			// lblNextTimes
			// 
			this.lblNextTimes.Location = new System.Drawing.Point(90, 120);
			this.lblNextTimes.Name = "lblNextTimes";
			this.lblNextTimes.Size = new System.Drawing.Size(200, 16);
			this.lblNextTimes.TabIndex = 7;
			this.lblNextTimes.Text = "more mails";
			// 
			// cbxNormal
			// 
			this.cbxNormal.Location = new System.Drawing.Point(10, 142);
			this.cbxNormal.Name = "cbxNormal";
			this.cbxNormal.Size = new System.Drawing.Size(280, 20);
			this.cbxNormal.TabIndex = 8;
			this.cbxNormal.Text = "Count again after a normal state of";
			this.cbxNormal.CheckedChanged += new System.EventHandler(this.cbxAlarm_CheckedChanged);
			// 
			// numNormalInterval
			// 
			this.numNormalInterval.Enabled = false;
			this.numNormalInterval.Location = new System.Drawing.Point(25, 162);
			this.numNormalInterval.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.numNormalInterval.Name = "numNormalInterval";
			this.numNormalInterval.Size = new System.Drawing.Size(60, 21);
			this.numNormalInterval.TabIndex = 9;
			// 
			// lblNormal
			// 
			this.lblNormal.Location = new System.Drawing.Point(90, 165);
			this.lblNormal.Name = "lblNormal";
			this.lblNormal.Size = new System.Drawing.Size(200, 16);
			this.lblNormal.TabIndex = 10;
			this.lblNormal.Text = "scan intervals";
			// 
			// btnTest
			// 
			this.btnTest.Location = new System.Drawing.Point(10, 445);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(120, 24);
			this.btnTest.TabIndex = 4;
			this.btnTest.Text = "Send test mail";
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(460, 445);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(82, 24);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(548, 445);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(82, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			// 
			// frmMailSetting
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Controls.Add(this.grpServer);
			this.Controls.Add(this.grpProxy);
			this.Controls.Add(this.grpFormat);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmMailSetting";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Mail Settings";
			this.grpServer.ResumeLayout(false);
			this.grpServer.PerformLayout();
			this.grpProxy.ResumeLayout(false);
			this.grpProxy.PerformLayout();
			this.grpFormat.ResumeLayout(false);
			this.grpFormat.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numProxyPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numFirstSendCnt)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numNextSendInterval)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numNextSendCnt)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numNormalInterval)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// 把设置显示到界面；GetFmtSettings 更新并返回同一个对象。
		/// </summary>
		public void SetFmtSettings(MailFmtSettings s)
		{
			// The object is kept, not copied, so a later GetFmtSettings edits the caller's
			// instance in place.
			fmtsettings = s;
			txtSmtp.Text = s.strsmtpSrv;
			txtSendUser.Text = s.strSendUser;
			txtSendPwd.Text = s.strSendUserPassword;
			txtSendAddress.Text = s.strSendMailAddress;
			txtRecAddress.Text = s.strRecMailAddress;
			txtCC.Text = s.strCC;
			txtMailHead.Text = s.strMailHead;

			chkProxy.Checked = s.bUseProxyServer;
			txtProxyServer.Text = s.strProxyServer;
			// Clamped because setting Value outside Minimum..Maximum throws; a stored port of
			// 70000 shows as 65535, and a negative one as 0, the default Minimum.
			numProxyPort.Value = Math.Max(numProxyPort.Minimum, Math.Min(numProxyPort.Maximum, s.intProxyPort));
			int i = cboProxyType.FindStringExact(s.strProxyType);
			// A stored proxy type that is not one of the MailProxyType names falls back to the
			// first name, and that name is what gets saved later.
			cboProxyType.SelectedIndex = (i < 0) ? 0 : i;
			txtProxyUser.Text = s.strProxyUserID;
			txtProxyPwd.Text = s.strProxyUserPwd;
			// Called by hand because setting Checked to the value it already has raises no
			// CheckedChanged, which could leave the enabled states stale.
			chkProxy_CheckedChanged(null, null);

			txtMailDateFmt.Text = s.MailDateFmt;
			txtMailRouteFmt.Text = s.MailRouteFmt;
			txtMailContextFmt.Text = s.MailContextFmt;

			cbxFirst.Checked = s.NeedFirstAlarm;
			cbxSecond.Checked = s.NeedNextAlarm;
			cbxNormal.Checked = s.NeedReset;
			SetCount(numFirstSendCnt, s.FirstSendCnt);
			SetCount(numNextSendInterval, s.NextSendInterval);
			SetCount(numNextSendCnt, s.NextSendCnt);
			SetCount(numNormalInterval, s.NormalInterval);
			// Same reason as for the proxy box: the count boxes must match the three checkboxes
			// even when no Checked value changed.
			cbxAlarm_CheckedChanged(null, null);
		}

		public MailFmtSettings GetFmtSettings()
		{
			return ReadControls(fmtsettings);
		}

		/// <summary>
		/// 把界面上的值写入 fmt 并返回它。
		/// </summary>
		private MailFmtSettings ReadControls(MailFmtSettings fmt)
		{
			fmt.strsmtpSrv = txtSmtp.Text.Trim();
			fmt.strSendUser = txtSendUser.Text.Trim();
			// Passwords, the subject and the templates keep leading and trailing spaces; the other
			// text fields are trimmed.
			fmt.strSendUserPassword = txtSendPwd.Text;
			fmt.strSendMailAddress = txtSendAddress.Text.Trim();
			fmt.strRecMailAddress = txtRecAddress.Text.Trim();
			fmt.strCC = txtCC.Text.Trim();
			fmt.strMailHead = txtMailHead.Text;

			fmt.bUseProxyServer = chkProxy.Checked;
			fmt.strProxyServer = txtProxyServer.Text.Trim();
			fmt.intProxyPort = Count(numProxyPort);
			// In a DropDownList, Text is the selected item, so this is always one of the
			// MailProxyType names.
			fmt.strProxyType = cboProxyType.Text;
			fmt.strProxyUserID = txtProxyUser.Text.Trim();
			fmt.strProxyUserPwd = txtProxyPwd.Text;

			fmt.MailDateFmt = txtMailDateFmt.Text;
			fmt.MailRouteFmt = txtMailRouteFmt.Text;
			fmt.MailContextFmt = txtMailContextFmt.Text;

			fmt.NeedFirstAlarm = cbxFirst.Checked;
			fmt.NeedNextAlarm = cbxSecond.Checked;
			fmt.NeedReset = cbxNormal.Checked;
			// Disabled boxes are still read, so a count set while its option is off is saved
			// unchanged.
			fmt.FirstSendCnt = Count(numFirstSendCnt);
			fmt.NextSendInterval = Count(numNextSendInterval);
			fmt.NextSendCnt = Count(numNextSendCnt);
			fmt.NormalInterval = Count(numNormalInterval);
			return fmt;
		}

		private static void SetCount(NumericUpDown num, int value)
		{
			// Same clamp as the port box: a stored 20000 shows as 10000 in these boxes.
			num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, value));
		}

		/// <summary>
		/// 框中显示的数：Mono 的 NumericUpDown 在框还是初值时会丢掉第一次键入，Value 仍是旧值。
		/// </summary>
		private static int Count(NumericUpDown num)
		{
			decimal d;
			// The shown text wins over Value, and Value is used only when the text is not a
			// number: text "12" with Value 0 gives 12, while text "abc" gives Value.
			if (!decimal.TryParse(num.Text, out d)) d = num.Value;
			// Clamped again because typed text has no bounds: "99999" in a count box returns
			// 10000, and the cast drops any fraction, so 2.7 becomes 2.
			return (int)Math.Max(num.Minimum, Math.Min(num.Maximum, d));
		}

		private void chkProxy_CheckedChanged(object sender, System.EventArgs e)
		{
			bool b = chkProxy.Checked;
			txtProxyServer.Enabled = b;
			numProxyPort.Enabled = b;
			cboProxyType.Enabled = b;
			txtProxyUser.Enabled = b;
			txtProxyPwd.Enabled = b;
		}

		private void cbxAlarm_CheckedChanged(object sender, System.EventArgs e)
		{
			numFirstSendCnt.Enabled = cbxFirst.Checked;
			numNextSendInterval.Enabled = cbxSecond.Checked;
			numNextSendCnt.Enabled = cbxSecond.Checked;
			numNormalInterval.Enabled = cbxNormal.Checked;
		}

		/// <summary>
		/// 用界面上的值发一封测试邮件，参数与邮件告警的相同（EmailSupport.GetMailParam）。
		/// </summary>
		private void btnTest_Click(object sender, System.EventArgs e)
		{
			// A fresh object, so a test leaves fmtsettings and the caller's stored settings
			// untouched.
			MailFmtSettings s = ReadControls(new MailFmtSettings());
			// The send runs on the UI thread, so the wait cursor stays up until finally restores
			// it, even when the send throws.
			this.Cursor = Cursors.WaitCursor;
			try
			{
				MailHelp mail = new MailHelp();
				mail.MailInfoParam = EmailSupport.GetMailParam(s);
				mail.SendMail(GUIPublic.rm.GetString("TXT_MAILTEST_SUBJECT"), GUIPublic.rm.GetString("TXT_MAILTEST_BODY"), "");
				MessageBox.Show(GUIPublic.rm.GetString("TXT_MAILTEST_RESULT"));
			}
			catch (Exception ex)
			{
				// Any exception from building the mail parameters or from sending ends up here,
				// shown with its message after the failure text.
				MessageBox.Show(GUIPublic.rm.GetString("TXT_MAILTEST_FAILRESULT") + "\n" + ex.Message);
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}
	}
}
