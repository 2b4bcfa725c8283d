/*
 * A modal dialog that edits the axis settings kept in public fields of the shared chart form
 * GUIPublic.chartQuery. Load copies the chart's major and minor intervals, their units, the label
 * format and the y-axis mode into the controls. OK writes them back and closes with OK; Cancel
 * changes nothing. The two unit lists and IntervalTypes must stay in the same order, because list
 * positions are turned into DateTimeIntervalType values by index.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Dundas.Charting.WinControl;

namespace BelvoRia
{
	/// <summary>
	/// 图表选项：the x axis label and tick intervals, the label format and the y axis scale mode
	/// of the chart (GUIPublic.chartQuery). OK writes them into the chart's public fields; the
	/// chart redraws itself with them.
	/// </summary>
	public class frmChartOption : System.Windows.Forms.Form
	{
		/// <summary>
		/// The interval types in the order of the two type lists.
		/// </summary>
		private static readonly DateTimeIntervalType[] IntervalTypes = new DateTimeIntervalType[] {
			DateTimeIntervalType.Seconds, DateTimeIntervalType.Minutes, DateTimeIntervalType.Hours,
			DateTimeIntervalType.Days, DateTimeIntervalType.Months, DateTimeIntervalType.Years };
		private System.Windows.Forms.GroupBox grpXaxis;
		private System.Windows.Forms.Label lblMajor;
		private System.Windows.Forms.NumericUpDown numMajor;
		private System.Windows.Forms.ComboBox cboMajorType;
		private System.Windows.Forms.Label lblMinor;
		private System.Windows.Forms.NumericUpDown numMinor;
		private System.Windows.Forms.ComboBox cboMinorType;
		private System.Windows.Forms.Label lblFormat;
		private System.Windows.Forms.ComboBox cboFormat;
		private System.Windows.Forms.GroupBox grpYaxis;
		private System.Windows.Forms.RadioButton rbRealVal;
		private System.Windows.Forms.RadioButton rbLimitVal;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmChartOption()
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
			this.grpXaxis = new System.Windows.Forms.GroupBox();
			this.lblMajor = new System.Windows.Forms.Label();
			this.numMajor = new System.Windows.Forms.NumericUpDown();
			this.cboMajorType = new System.Windows.Forms.ComboBox();
			this.lblMinor = new System.Windows.Forms.Label();
			this.numMinor = new System.Windows.Forms.NumericUpDown();
			this.cboMinorType = new System.Windows.Forms.ComboBox();
			this.lblFormat = new System.Windows.Forms.Label();
			this.cboFormat = new System.Windows.Forms.ComboBox();
			this.grpYaxis = new System.Windows.Forms.GroupBox();
			this.rbRealVal = new System.Windows.Forms.RadioButton();
			this.rbLimitVal = new System.Windows.Forms.RadioButton();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numMajor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinor)).BeginInit();
			this.grpXaxis.SuspendLayout();
			this.grpYaxis.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpXaxis
			// 
			this.grpXaxis.Controls.Add(this.lblMajor);
			this.grpXaxis.Controls.Add(this.numMajor);
			this.grpXaxis.Controls.Add(this.cboMajorType);
			this.grpXaxis.Controls.Add(this.lblMinor);
			this.grpXaxis.Controls.Add(this.numMinor);
			this.grpXaxis.Controls.Add(this.cboMinorType);
			this.grpXaxis.Controls.Add(this.lblFormat);
			this.grpXaxis.Controls.Add(this.cboFormat);
			this.grpXaxis.Location = new System.Drawing.Point(8, 8);
			this.grpXaxis.Name = "grpXaxis";
			this.grpXaxis.Size = new System.Drawing.Size(344, 112);
			this.grpXaxis.TabIndex = 0;
			this.grpXaxis.TabStop = false;
			this.grpXaxis.Text = GUIPublic.rm.GetString("TXT_WWD_Xaxis");
			// 
			// lblMajor
			// 
			this.lblMajor.Location = new System.Drawing.Point(8, 24);
			this.lblMajor.Name = "lblMajor";
			this.lblMajor.Size = new System.Drawing.Size(120, 16);
			this.lblMajor.TabIndex = 0;
			this.lblMajor.Text = GUIPublic.rm.GetString("TXT_WWD_XmajorInterval");
			// 
			// numMajor
			// 
			this.numMajor.Location = new System.Drawing.Point(136, 21);
			this.numMajor.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.numMajor.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numMajor.Name = "numMajor";
			this.numMajor.Size = new System.Drawing.Size(80, 21);
			this.numMajor.TabIndex = 1;
			this.numMajor.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// cboMajorType
			// 
			this.cboMajorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMajorType.Items.AddRange(new object[] {
            GUIPublic.rm.GetString("TXT_WWD_Second"),
            GUIPublic.rm.GetString("TXT_WWD_Minute"),
            GUIPublic.rm.GetString("TXT_WWD_Hour"),
            GUIPublic.rm.GetString("TXT_WWD_Day"),
            GUIPublic.rm.GetString("TXT_WWD_Month"),
            GUIPublic.rm.GetString("TXT_WWD_Year")});
			this.cboMajorType.Location = new System.Drawing.Point(224, 21);
			this.cboMajorType.Name = "cboMajorType";
			this.cboMajorType.Size = new System.Drawing.Size(112, 20);
			this.cboMajorType.TabIndex = 2;
			// 
			// lblMinor
			// 
			this.lblMinor.Location = new System.Drawing.Point(8, 51);
			this.lblMinor.Name = "lblMinor";
			this.lblMinor.Size = new System.Drawing.Size(120, 16);
			this.lblMinor.TabIndex = 3;
			this.lblMinor.Text = GUIPublic.rm.GetString("TXT_WWD_XMinorInterval");
			// 
			// numMinor
			// 
			this.numMinor.Location = new System.Drawing.Point(136, 48);
			this.numMinor.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.numMinor.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numMinor.Name = "numMinor";
			this.numMinor.Size = new System.Drawing.Size(80, 21);
			this.numMinor.TabIndex = 4;
			this.numMinor.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// cboMinorType
			// 
			this.cboMinorType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMinorType.Items.AddRange(new object[] {
            GUIPublic.rm.GetString("TXT_WWD_Second1"),
            GUIPublic.rm.GetString("TXT_WWD_Minute1"),
            GUIPublic.rm.GetString("TXT_WWD_Hour1"),
            GUIPublic.rm.GetString("TXT_WWD_Day1"),
            GUIPublic.rm.GetString("TXT_WWD_Month1"),
            GUIPublic.rm.GetString("TXT_WWD_Year1")});
			this.cboMinorType.Location = new System.Drawing.Point(224, 48);
			this.cboMinorType.Name = "cboMinorType";
			this.cboMinorType.Size = new System.Drawing.Size(112, 20);
			this.cboMinorType.TabIndex = 5;
			// 
			// lblFormat
			// 
			this.lblFormat.Location = new System.Drawing.Point(8, 78);
			this.lblFormat.Name = "lblFormat";
			this.lblFormat.Size = new System.Drawing.Size(120, 16);
			this.lblFormat.TabIndex = 6;
			this.lblFormat.Text = "Label format";
			// 
			// cboFormat
			// 
			this.cboFormat.Items.AddRange(new object[] {
            "HH:mm:ss",
            "HH:mm",
            "dd HH:mm",
            "MM-dd HH:mm",
            "MM-dd",
            "yyyy-MM-dd"});
			this.cboFormat.Location = new System.Drawing.Point(136, 75);
			this.cboFormat.Name = "cboFormat";
			this.cboFormat.Size = new System.Drawing.Size(200, 20);
			this.cboFormat.TabIndex = 7;
			// 
			// grpYaxis
			// 
			this.grpYaxis.Controls.Add(this.rbRealVal);
			this.grpYaxis.Controls.Add(this.rbLimitVal);
			this.grpYaxis.Location = new System.Drawing.Point(8, 128);
			this.grpYaxis.Name = "grpYaxis";
			this.grpYaxis.Size = new System.Drawing.Size(344, 72);
			this.grpYaxis.TabIndex = 1;
			this.grpYaxis.TabStop = false;
			this.grpYaxis.Text = GUIPublic.rm.GetString("TXT_WWD_Yaxis");
			// 
			// rbRealVal
			// 
			this.rbRealVal.Location = new System.Drawing.Point(8, 20);
			this.rbRealVal.Name = "rbRealVal";
			this.rbRealVal.Size = new System.Drawing.Size(328, 20);
			this.rbRealVal.TabIndex = 0;
			this.rbRealVal.Text = "Scale by the data";
			// 
			// rbLimitVal
			// 
			this.rbLimitVal.Location = new System.Drawing.Point(8, 44);
			this.rbLimitVal.Name = "rbLimitVal";
			this.rbLimitVal.Size = new System.Drawing.Size(328, 20);
			this.rbLimitVal.TabIndex = 1;
			this.rbLimitVal.Text = "Scale by the value limits";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(90, 212);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(82, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(188, 212);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(82, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			// 
			// frmChartOption
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(360, 248);
			this.Controls.Add(this.grpXaxis);
			this.Controls.Add(this.grpYaxis);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmChartOption";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Chart options";
			this.Load += new System.EventHandler(this.frmChartOption_Load);
			((System.ComponentModel.ISupportInitialize)(this.numMajor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numMinor)).EndInit();
			this.grpXaxis.ResumeLayout(false);
			this.grpYaxis.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private static decimal ToUpDown(NumericUpDown num, double val)
		{
			// Rounds to a whole number and clamps to the control's range, since Value throws
			// outside Minimum..Maximum; e.g. 0.4 rounds to 0 and becomes 1, and 2500 becomes 1000.
			return Math.Max(num.Minimum, Math.Min(num.Maximum, (decimal)Math.Round(val)));
		}

		private void frmChartOption_Load(object sender, System.EventArgs e)
		{
			frmChart chart = GUIPublic.chartQuery;
			numMajor.Value = ToUpDown(numMajor, chart.majorInterval);
			// A unit not in IntervalTypes gives -1, which leaves the list with nothing selected.
			cboMajorType.SelectedIndex = Array.IndexOf(IntervalTypes, chart.majorIntervalType);
			numMinor.Value = ToUpDown(numMinor, chart.minorInterval);
			cboMinorType.SelectedIndex = Array.IndexOf(IntervalTypes, chart.minorIntervalType);
			// cboFormat is editable, so the chart's format is shown even when it is not one of the
			// listed patterns.
			cboFormat.Text = chart.majorFormat;
			// Any mode other than LimitVal is shown as scaling by the data.
			rbLimitVal.Checked = chart.AxisYMode == AxisYIntervalMode.LimitVal;
			rbRealVal.Checked = !rbLimitVal.Checked;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			frmChart chart = GUIPublic.chartQuery;
			chart.majorInterval = (double)numMajor.Value;
			// With no unit selected, the chart keeps its earlier interval type.
			if (cboMajorType.SelectedIndex >= 0) chart.majorIntervalType = IntervalTypes[cboMajorType.SelectedIndex];
			chart.minorInterval = (double)numMinor.Value;
			if (cboMinorType.SelectedIndex >= 0) chart.minorIntervalType = IntervalTypes[cboMinorType.SelectedIndex];
			// The typed text is stored as it is, including an empty string.
			chart.majorFormat = cboFormat.Text;
			chart.AxisYMode = rbLimitVal.Checked ? AxisYIntervalMode.LimitVal : AxisYIntervalMode.RealVal;
			this.DialogResult = DialogResult.OK;
		}
	}
}
