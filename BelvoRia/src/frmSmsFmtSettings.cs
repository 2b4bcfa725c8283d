/*
 * A dialog for editing SMS alarm message settings: a content template, a per-channel template, a
 * date format, and counts and intervals for resending alarms. After InitializeComponent,
 * LoadMutiLanguage sets localized texts and default templates and then builds the preview. Each
 * edit to the content or channel template calls ContextChanged, which fills the templates with
 * sample values and writes the result to the read-only preview box. Callers load values with
 * SetFmtSettings and read them back with GetFmtSettings. Each of the three checkboxes enables its
 * numeric controls and sets them to 0 when it is cleared.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvoRia
{
	public class frmSmsFmtSettings : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtSmsRouteFmt;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox txtContextPriview;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.TextBox txtSmsDateFmt;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox txtSmsContextFmt;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.NumericUpDown numNextSendInterval;
		private System.Windows.Forms.Label lblTimes;
		private System.Windows.Forms.NumericUpDown numFirstSendCnt;
		private System.Windows.Forms.CheckBox cbxFirst;
		private System.Windows.Forms.CheckBox cbxSecond;
		private uoWindow uoWindow1;
		private System.Windows.Forms.NumericUpDown numNextSendCnt;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox cbxNormal;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numNormalInterval;		  
		private SmsFmtSettings fmtsettings = new SmsFmtSettings();
		/// <summary>
		/// Dispose(true) releases this container only when it is not null.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Localized placeholder text is loaded after InitializeComponent, so it overwrites the
		/// designer's default templates.
		/// </summary>
		public frmSmsFmtSettings()
		{
			//
			// windows 窗体设计器支持所必需的
			//
			InitializeComponent();

            #region  语言包
            // This must run after InitializeComponent, because it ends by calling ContextChanged,
            // and that call uses uoWindow1 and the text boxes.
            LoadMutiLanguage();
            #endregion
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// disposing is true only on an explicit Dispose call, so components is released then
			// and not from the finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region 多国语言
		/// <summary>
		/// The template and preview texts are built from the same resource keys that ContextChanged
		/// searches for. Changing a key here without changing it there breaks the preview
		/// substitution.
		/// </summary>
		private void LoadMutiLanguage()
		{            
			// A ComponentResourceManager built from this form's type reads the form's own
			// resources for the current UI culture.
			System.ComponentModel.ComponentResourceManager rm = new System.ComponentModel.ComponentResourceManager(typeof(frmSmsFmtSettings));

			rm.ApplyResources(this.label1, "label1");
			rm.ApplyResources(this.label2, "label2");
			rm.ApplyResources(this.label7, "label7");
			rm.ApplyResources(this.label8, "label8");
			rm.ApplyResources(this.label10, "label10");
			rm.ApplyResources(this.label12, "label12");
			rm.ApplyResources(this.label14, "label14");
			rm.ApplyResources(this.lblTimes, "lblTimes");
			rm.ApplyResources(this.cbxFirst, "cbxFirst");
			rm.ApplyResources(this.cbxSecond, "cbxSecond");
			rm.ApplyResources(this.cbxNormal, "cbxNormal");
			rm.ApplyResources(this.btnOK, "btnOK");
			rm.ApplyResources(this.btnCancel, "btnCancel");
			rm.ApplyResources(this.groupBox4, "groupBox4");
			// "$this" is the designer's resource key for the form itself, so its caption and size
			// come from resources.
			rm.ApplyResources(this, "$this");
			rm.ApplyResources(this.label5, "label5");

			// These two labels use the shared GUIPublic.rm strings, which replace the
			// form-specific texts applied just above.
			this.label8.Text = GUIPublic.rm.GetString("TXT_SCAN_INTERVAL");
			this.label2.Text = GUIPublic.rm.GetString("TXT_SCAN_INTERVAL_RESETCNT");
			// The per-channel template defaults to name, alarm state, value and unit, each wrapped
			// in braces.
			this.txtSmsRouteFmt.Text = "{"+GUIPublic.rm.GetString("TXT_MSG_RouteName")
				+"} {"+GUIPublic.rm.GetString("TXT_MSG_AlarmState")
				+"} {"+GUIPublic.rm.GetString("TXT_MSG_RouteValue")
				+"} {"+GUIPublic.rm.GetString("TXT_MSG_RouteUnit")+"}";
			// The content template refers to channels as {Route0} and {Route1}, using the
			// localized route word. ContextChanged fills each of these from txtSmsRouteFmt.
			this.txtSmsContextFmt.Text = "[{"
				+GUIPublic.rm.GetString("TXT_MSG_Room")
				+"}] {"
				+GUIPublic.rm.GetString("TXT_MSG_DateTime")
				+"} "
				+GUIPublic.rm.GetString("ENUM_CRouteType_Temperature")
				+"{"+GUIPublic.rm.GetString("TXT_MSG_AlarmState")
				+"} {"+GUIPublic.rm.GetString("TXT_MSG_Route")
				+"0} {"+GUIPublic.rm.GetString("TXT_MSG_Route")+"1}";
			this.txtContextPriview.Text = "[{"
				+GUIPublic.rm.GetString("TXT_MSG_Room")
				+"}] {"
				+GUIPublic.rm.GetString("TXT_MSG_DateTime")
				+"} "
				+GUIPublic.rm.GetString("ENUM_CRouteType_Temperature")
				+" {"+GUIPublic.rm.GetString("TXT_MSG_AlarmState")
				+"} {"+GUIPublic.rm.GetString("TXT_MSG_Route")
				+"0} {"+GUIPublic.rm.GetString("TXT_MSG_Route")+"1}";
			// The preview shows the templates filled with sample values.
			ContextChanged();
		}
		#endregion

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// Each TextChanged handler is attached after its box's initial Text is set, so the
		/// designer defaults build no preview. The assignments in LoadMutiLanguage are the first to
		/// raise ContextChanged.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSmsFmtSettings));
            this.txtSmsRouteFmt = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtContextPriview = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtSmsDateFmt = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtSmsContextFmt = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.numNormalInterval = new System.Windows.Forms.NumericUpDown();
            this.cbxNormal = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numNextSendCnt = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.numNextSendInterval = new System.Windows.Forms.NumericUpDown();
            this.lblTimes = new System.Windows.Forms.Label();
            this.numFirstSendCnt = new System.Windows.Forms.NumericUpDown();
            this.cbxSecond = new System.Windows.Forms.CheckBox();
            this.cbxFirst = new System.Windows.Forms.CheckBox();
            this.uoWindow1 = new BelvoRia.uoWindow();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numNormalInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNextSendCnt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNextSendInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFirstSendCnt)).BeginInit();
            this.SuspendLayout();
            // 
            // txtSmsRouteFmt
            // 
            this.txtSmsRouteFmt.Location = new System.Drawing.Point(18, 93);
            this.txtSmsRouteFmt.Multiline = true;
            this.txtSmsRouteFmt.Name = "txtSmsRouteFmt";
            this.txtSmsRouteFmt.Size = new System.Drawing.Size(272, 56);
            this.txtSmsRouteFmt.TabIndex = 49;
            this.txtSmsRouteFmt.Text = "{通道名称}{报警状态}{通道取值}{取值单位}";
            this.txtSmsRouteFmt.TextChanged += new System.EventHandler(this.txtSmsRouteFmt_TextChanged);
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(18, 69);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(209, 24);
            this.label14.TabIndex = 48;
            this.label14.Text = "短信通道格式:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtContextPriview
            // 
            this.txtContextPriview.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtContextPriview.Location = new System.Drawing.Point(18, 272);
            this.txtContextPriview.Multiline = true;
            this.txtContextPriview.Name = "txtContextPriview";
            this.txtContextPriview.ReadOnly = true;
            this.txtContextPriview.Size = new System.Drawing.Size(272, 64);
            this.txtContextPriview.TabIndex = 46;
            this.txtContextPriview.Text = "[{地点}] {时间} 温度{超限状态}:{温度} 湿度{超限状态}:{湿度} ";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(16, 257);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(83, 12);
            this.label12.TabIndex = 47;
            this.label12.Text = "短信内容预览:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSmsDateFmt
            // 
            this.txtSmsDateFmt.Location = new System.Drawing.Point(20, 35);
            this.txtSmsDateFmt.Name = "txtSmsDateFmt";
            this.txtSmsDateFmt.Size = new System.Drawing.Size(270, 21);
            this.txtSmsDateFmt.TabIndex = 45;
            this.txtSmsDateFmt.Text = "yyyy-MM-dd HH:mm:ss";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(16, 20);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(83, 12);
            this.label10.TabIndex = 44;
            this.label10.Text = "短信时间格式:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSmsContextFmt
            // 
            this.txtSmsContextFmt.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtSmsContextFmt.Location = new System.Drawing.Point(18, 184);
            this.txtSmsContextFmt.Multiline = true;
            this.txtSmsContextFmt.Name = "txtSmsContextFmt";
            this.txtSmsContextFmt.Size = new System.Drawing.Size(272, 64);
            this.txtSmsContextFmt.TabIndex = 43;
            this.txtSmsContextFmt.Text = "[{地点}] {时间} 温度{超限状态}:{温度} 湿度{超限状态}:{湿度} ";
            this.txtSmsContextFmt.TextChanged += new System.EventHandler(this.txtSmsContextFmt_TextChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 155);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(336, 26);
            this.label5.TabIndex = 42;
            this.label5.Text = "短信内容格式：{替换部分}大括号内容将用实际值替换";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(391, 309);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 24);
            this.btnOK.TabIndex = 50;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(502, 309);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 51;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.AutoSize = true;
            this.groupBox4.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.numNormalInterval);
            this.groupBox4.Controls.Add(this.cbxNormal);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Controls.Add(this.numNextSendCnt);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.numNextSendInterval);
            this.groupBox4.Controls.Add(this.lblTimes);
            this.groupBox4.Controls.Add(this.numFirstSendCnt);
            this.groupBox4.Controls.Add(this.cbxSecond);
            this.groupBox4.Controls.Add(this.cbxFirst);
            this.groupBox4.Location = new System.Drawing.Point(358, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(260, 259);
            this.groupBox4.TabIndex = 52;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "报警选项";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(69, 220);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(155, 12);
            this.label2.TabIndex = 18;
            this.label2.Text = "记录间隔时间后，重新计数!";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numNormalInterval
            // 
            this.numNormalInterval.BackColor = System.Drawing.SystemColors.Control;
            this.numNormalInterval.Enabled = false;
            this.numNormalInterval.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numNormalInterval.Location = new System.Drawing.Point(22, 216);
            this.numNormalInterval.Name = "numNormalInterval";
            this.numNormalInterval.Size = new System.Drawing.Size(41, 23);
            this.numNormalInterval.TabIndex = 17;
            this.numNormalInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cbxNormal
            // 
            this.cbxNormal.AutoSize = true;
            this.cbxNormal.Location = new System.Drawing.Point(8, 194);
            this.cbxNormal.Name = "cbxNormal";
            this.cbxNormal.Size = new System.Drawing.Size(96, 16);
            this.cbxNormal.TabIndex = 16;
            this.cbxNormal.Text = "稳定状态连续";
            this.cbxNormal.CheckedChanged += new System.EventHandler(this.cbxNormal_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(69, 147);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 12);
            this.label1.TabIndex = 15;
            this.label1.Text = "次";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numNextSendCnt
            // 
            this.numNextSendCnt.BackColor = System.Drawing.SystemColors.Control;
            this.numNextSendCnt.Enabled = false;
            this.numNextSendCnt.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numNextSendCnt.Location = new System.Drawing.Point(22, 143);
            this.numNextSendCnt.Name = "numNextSendCnt";
            this.numNextSendCnt.Size = new System.Drawing.Size(41, 23);
            this.numNextSendCnt.TabIndex = 14;
            this.numNextSendCnt.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(169, 118);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(41, 12);
            this.label7.TabIndex = 13;
            this.label7.Text = "再发送";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(69, 118);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(83, 12);
            this.label8.TabIndex = 11;
            this.label8.Text = "记录间隔时间,";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numNextSendInterval
            // 
            this.numNextSendInterval.BackColor = System.Drawing.SystemColors.Control;
            this.numNextSendInterval.Enabled = false;
            this.numNextSendInterval.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numNextSendInterval.Location = new System.Drawing.Point(22, 114);
            this.numNextSendInterval.Name = "numNextSendInterval";
            this.numNextSendInterval.Size = new System.Drawing.Size(41, 23);
            this.numNextSendInterval.TabIndex = 10;
            this.numNextSendInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lblTimes
            // 
            this.lblTimes.AutoSize = true;
            this.lblTimes.Location = new System.Drawing.Point(69, 50);
            this.lblTimes.Name = "lblTimes";
            this.lblTimes.Size = new System.Drawing.Size(17, 12);
            this.lblTimes.TabIndex = 9;
            this.lblTimes.Text = "次";
            this.lblTimes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numFirstSendCnt
            // 
            this.numFirstSendCnt.BackColor = System.Drawing.SystemColors.Control;
            this.numFirstSendCnt.Enabled = false;
            this.numFirstSendCnt.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numFirstSendCnt.Location = new System.Drawing.Point(22, 46);
            this.numFirstSendCnt.Name = "numFirstSendCnt";
            this.numFirstSendCnt.Size = new System.Drawing.Size(41, 23);
            this.numFirstSendCnt.TabIndex = 8;
            this.numFirstSendCnt.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // cbxSecond
            // 
            this.cbxSecond.AutoSize = true;
            this.cbxSecond.Location = new System.Drawing.Point(8, 83);
            this.cbxSecond.Name = "cbxSecond";
            this.cbxSecond.Size = new System.Drawing.Size(120, 16);
            this.cbxSecond.TabIndex = 1;
            this.cbxSecond.Text = "第一次告警后间隔";
            this.cbxSecond.CheckedChanged += new System.EventHandler(this.cbxSecond_CheckedChanged);
            // 
            // cbxFirst
            // 
            this.cbxFirst.AutoSize = true;
            this.cbxFirst.Location = new System.Drawing.Point(8, 24);
            this.cbxFirst.Name = "cbxFirst";
            this.cbxFirst.Size = new System.Drawing.Size(120, 16);
            this.cbxFirst.TabIndex = 7;
            this.cbxFirst.Text = "第一次告警后发送";
            this.cbxFirst.CheckedChanged += new System.EventHandler(this.cbxFirst_CheckedChanged);
            // 
            // uoWindow1
            // 
            this.uoWindow1.Location = new System.Drawing.Point(199, 278);
            this.uoWindow1.Name = "uoWindow1";
            this.uoWindow1.Size = new System.Drawing.Size(40, 58);
            this.uoWindow1.TabIndex = 53;
            this.uoWindow1.Visible = false;
            this.uoWindow1.WCaption = "";
            this.uoWindow1.WDSRIcon = ((System.Drawing.Image)(resources.GetObject("uoWindow1.WDSRIcon")));
            // 
            // frmSmsFmtSettings
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(627, 345);
            this.Controls.Add(this.uoWindow1);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtSmsRouteFmt);
            this.Controls.Add(this.txtContextPriview);
            this.Controls.Add(this.txtSmsDateFmt);
            this.Controls.Add(this.txtSmsContextFmt);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label5);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.ImeMode = System.Windows.Forms.ImeMode.On;
            this.Name = "frmSmsFmtSettings";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "记录仪短信格式设置";
            this.Load += new System.EventHandler(this.frmSmsFmtSettings_Load);
            this.Closed += new System.EventHandler(this.frmSmsFmtSettings_Closed);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numNormalInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNextSendCnt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNextSendInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFirstSendCnt)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The button's DialogResult of OK already closes the modal dialog. This handler adds
		/// nothing to that.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
           
		}

		/// <summary>
		/// This always returns the same fmtsettings instance, so each call overwrites the values
		/// the caller received from an earlier call.
		/// </summary>
		public SmsFmtSettings GetFmtSettings()
		{			
			// Each checkbox is copied as shown. A cleared box has already set its numeric controls
			// to 0, so the matching counts are read as 0.
			fmtsettings.NeedFirstAlarm = this.cbxFirst.Checked;
			fmtsettings.NeedNextAlarm = this.cbxSecond.Checked;
			// NumericUpDown values are decimals with the default range 0 to 100, so the int casts
			// cannot overflow.
			fmtsettings.NextSendInterval = (int)this.numNextSendInterval.Value;
			fmtsettings.FirstSendCnt = (int)this.numFirstSendCnt.Value;
			fmtsettings.SmsContextFmt = this.txtSmsContextFmt.Text;
			fmtsettings.SmsRouteFmt = this.txtSmsRouteFmt.Text;
			fmtsettings.SmsDateFmt = this.txtSmsDateFmt.Text;
			fmtsettings.NextSendCnt = (int)this.numNextSendCnt.Value;
			fmtsettings.NeedReset = this.cbxNormal.Checked;
			fmtsettings.NormalInterval = (int)this.numNormalInterval.Value;
			return fmtsettings;
		}
		/// <summary>
		/// Each value must lie within its control's Minimum and Maximum, or NumericUpDown throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void SetFmtSettings(SmsFmtSettings s)
		{
			// Setting Checked runs the CheckedChanged handlers, and an unchecked box resets its
			// value to 0. The saved counts are assigned after this, so they are what the controls
			// keep.
			cbxFirst.Checked = s.NeedFirstAlarm;
			cbxSecond.Checked = s.NeedNextAlarm;
			// The int values convert to decimal implicitly. Anything outside 0 to 100 throws
			// ArgumentOutOfRangeException.
			numFirstSendCnt.Value = s.FirstSendCnt;
			numNextSendInterval.Value = s.NextSendInterval;
			numNextSendCnt.Value = s.NextSendCnt;
			txtSmsContextFmt.Text = s.SmsContextFmt;
			txtSmsRouteFmt.Text = s.SmsRouteFmt;
			txtSmsDateFmt.Text = s.SmsDateFmt;
			numNormalInterval.Value = s.NormalInterval;
			// CheckedChanged fires only when the state actually changes. On a fresh form the box
			// starts unchecked, so a NeedReset of false keeps the interval loaded just above,
			// while a change from checked to unchecked would set it to 0.
			cbxNormal.Checked = s.NeedReset;
		}

		private void frmSmsFmtSettings_Load(object sender, System.EventArgs e)
		{
		}

		private void frmSmsFmtSettings_Closed(object sender, System.EventArgs e)
		{
				
		}

		/// <summary>
		/// Cancel closes the dialog through its DialogResult, and this handler runs no extra step.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// While unchecked, the count is disabled and forced to 0, so GetFmtSettings reports 0 for
		/// it.
		/// </summary>
		private void cbxFirst_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checking only enables the control and whitens it. The value stays as it was, so a
			// box cleared earlier shows 0 until the user edits it.
			if(this.cbxFirst.Checked)
			{
				this.numFirstSendCnt.Enabled = true;
				this.numFirstSendCnt.BackColor = System.Drawing.Color.White;
			}
			else
			{
				this.numFirstSendCnt.Enabled = false;
				this.numFirstSendCnt.BackColor = this.cbxFirst.BackColor;
                numFirstSendCnt.Value = 0;
			}
		}

		/// <summary>
		/// This one box controls both the resend interval and the resend count.
		/// </summary>
		private void cbxSecond_CheckedChanged(object sender, System.EventArgs e)
		{
			if(this.cbxSecond.Checked)
			{
				this.numNextSendInterval.Enabled = true;
				this.numNextSendInterval.BackColor = System.Drawing.Color.White;
				this.numNextSendCnt.BackColor = System.Drawing.Color.White;
				this.numNextSendCnt.Enabled = true;
			}
			else
			{
				this.numNextSendInterval.Enabled = false;
				this.numNextSendCnt.Enabled = false;
				this.numNextSendInterval.BackColor = this.cbxSecond.BackColor;
				this.numNextSendCnt.BackColor = this.cbxSecond.BackColor;
                numNextSendInterval.Value = 0;
                numNextSendCnt.Value = 0;
			}
		}
		/// <summary>
		/// This builds the preview from the current templates using sample data: "Room" as the
		/// location, the current time as the date, and the channels that uoWindow1 sets up for a
		/// "TH" collector.
		/// </summary>
		public  void ContextChanged()
		{
			// All replacements below are exact string matches on braces around localized keys, so
			// a key spelled differently in the template is left as typed.
			string m_Context = this.txtSmsContextFmt.Text;

			// string.Replace changes every occurrence, so a placeholder repeated in the template
			// is filled everywhere it appears.
			m_Context = m_Context.Replace("{"+GUIPublic.rm.GetString("TXT_MSG_Room")+"}", "Room");

			// txtSmsDateFmt has no TextChanged handler, so editing the date format only takes
			// effect in the preview when another template changes.
			m_Context = m_Context.Replace("{"+GUIPublic.rm.GetString("TXT_MSG_DateTime" )+"}", DateTime.Now.ToString(this.txtSmsDateFmt.Text));

			// This throwaway collector exists only for the preview. InitRouteSettings fills its
			// channel list by ref, and that list decides how many route placeholders are
			// processed.
			Collector m_A7418 = new Collector();
			m_A7418.标识信息 = "TH";
			uoWindow1.InitRouteSettings(ref m_A7418);
			// A channel's per-channel template is filled only when the content text contains its
			// placeholder.
			for(int i=0;i<m_A7418.通道集合.Count;i++)
			{
				// Each pass starts again from the unedited channel template, so values from one
				// channel never carry into the next.
				string m_Route = this.txtSmsRouteFmt.Text;
				// For example, with two channels, pass 0 looks for the localized route word
				// followed by 0 in braces. If the content lacks it, the Replace after this block
				// finds nothing to change.
				if(m_Context.IndexOf("{"+GUIPublic.rm.GetString("TXT_MSG_Route")+i.ToString()+"}")  >=0)
				{
					m_Route = m_Route.Replace("{"+GUIPublic.rm.GetString("TXT_MSG_RouteName")+"}", m_A7418.通道集合[i].通道名称.ToString());
					// The sample value is the upper alarm limit plus 1, so the preview shows an
					// over-limit reading. For example, a limit of 30 shows 31.
					m_Route = m_Route.Replace("{"+GUIPublic.rm.GetString("TXT_MSG_RouteValue")+"}", (m_A7418.通道集合[i].报警上限+1d).ToString());
					m_Route = m_Route.Replace("{"+GUIPublic.rm.GetString("TXT_MSG_RouteUnit")+"}", m_A7418.通道集合[i].度量单位.ToString());
					// The alarm state is filled last, with the localized over-limit text, to match
					// the sample value above the limit.
					m_Route = m_Route.Replace("{"+GUIPublic.rm.GetString("TXT_MSG_AlarmState")+"}", GUIPublic.rm.GetString("TXT_MSG_OVERUPLIMIT"));

				}
				// Placeholders for channel indexes beyond the collector's channel count are left
				// untouched.
				m_Context = m_Context.Replace("{"+GUIPublic.rm.GetString("TXT_MSG_Route")+i.ToString()+"}", m_Route);

			}
			
			// Setting the read-only preview raises no TextChanged handler, so ContextChanged never
			// calls itself again.
			this.txtContextPriview.Text = m_Context; 
		}

		/// <summary>
		/// Each keystroke rebuilds the whole preview, including a new sample collector.
		/// </summary>
		private void txtSmsRouteFmt_TextChanged(object sender, System.EventArgs e)
		{
			ContextChanged();
		}

		private void txtSmsContextFmt_TextChanged(object sender, System.EventArgs e)
		{
			ContextChanged();
		}

		private void cbxNormal_CheckedChanged(object sender, System.EventArgs e)
		{
			// This follows the same rule as the other two checkboxes. Clearing it disables
			// numNormalInterval, copies the checkbox's background color, and sets the value to 0.
			if(this.cbxNormal.Checked)
			{
				this.numNormalInterval.Enabled = true;
				this.numNormalInterval.BackColor = System.Drawing.Color.White;
 
			}
			else
			{
				this.numNormalInterval.Enabled = false;
				this.numNormalInterval.BackColor = this.cbxNormal.BackColor;
                numNormalInterval.Value = 0;
			}
		}
		
	}
}
