/*
 * Dialog for the network scan interval in seconds. Load shows the saved NetScanInterval in a
 * spinner limited to 1–360000. Closing with OK stores the value back, raised to at least 3, and
 * writes the whole settings object to the configuration file. For example, 2 is stored as 3 and 5
 * stays 5.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using static BelvoRia.BaseTerm;

namespace BelvoRia
{
	/// <summary>
	/// frmNetScan 的摘要说明。
	/// </summary>
	public class frmNetScan : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mainMenu1;
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numScan;
		private System.Windows.Forms.ToolTip toolTip;

		public frmNetScan()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
			InitializeComponent();
			// Applies the localized resources after InitializeComponent, so the texts set there
			// are replaced by the resource values.
			LoadMutiLanguage();
		}

		 void LoadMutiLanguage()
		{
			//获取资源文件。
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNetScan));
			//加载指定代码区域和指定类型的资源。

			//窗体的显示资源。
			resources.ApplyResources(this, "$this");
			resources.ApplyResources(label1, "label1");
			resources.ApplyResources(label2, "label2");

			resources.ApplyResources(this.btnOK, "btnOK");
			resources.ApplyResources(this.btnCancel, "btnCancel");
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(components);
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.numScan = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numScan)).BeginInit();
			this.SuspendLayout();
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "JHC";
			this.openFileDialog.Filter = "JHBaseTerm files|*.JHC|All files|*.*";
			this.openFileDialog.Title = "Open XML Settings File";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "JHC";
			this.saveFileDialog.Title = "Save XML Settings File";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(46, 74);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(82, 24);
			this.btnOK.TabIndex = 24;
			this.btnOK.Text = "确定(&O)";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(128, 74);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(82, 24);
			this.btnCancel.TabIndex = 25;
			this.btnCancel.Text = "取消(&C)";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// numScan
			// 
			this.numScan.Location = new System.Drawing.Point(33, 36);
			this.numScan.Maximum = new decimal(new int[] {
            360000,
            0,
            0,
            0});
			this.numScan.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numScan.Name = "numScan";
			this.numScan.Size = new System.Drawing.Size(128, 21);
			this.numScan.TabIndex = 26;
			this.numScan.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(167, 41);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(63, 16);
			this.label1.TabIndex = 27;
			this.label1.Text = "秒";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(31, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(192, 16);
			this.label2.TabIndex = 28;
			this.label2.Text = "扫描间隔(范围:2秒-1小时):";
			// 
			// frmNetScan
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(256, 116);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.numScan);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "frmNetScan";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "扫描间隔设置";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmNetScan_Closing);
			this.Load += new System.EventHandler(this.frmNetScan_Load);
			((System.ComponentModel.ISupportInitialize)(this.numScan)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Empty; the button's DialogResult closes the form, and saving happens in the Closing
		/// handler.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// A saved interval outside the spinner's range makes this assignment throw.
		/// </summary>
		private void frmNetScan_Load(object sender, System.EventArgs e)
		{
			//功能
			//5.1搜网间隔
			this.numScan.Value = dsrterm.settings.NetScanInterval;
		}

		/// <summary>
		/// FileMode.Create empties the configuration file before the whole settings object is
		/// written again.
		/// </summary>
		private void frmNetScan_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Only OK keeps the interval; Cancel and the window's close button leave it.
			if(this.DialogResult != System.Windows.Forms.DialogResult.OK) return;
			//获取配置目录
			string path = System.IO.Path.Combine(BelvoRia.GUIPublic.GetRootPath(BelvoRia.DSRPathType.Config),BelvoRia.GUIPublic.settingsFileName);
			//功能
			CommBaseTermSettings settings = dsrterm.settings;
			//5.1搜网间隔
			double fValue = (double)this.numScan.Value;
			//当输入小于3秒则设置为3秒，否这则使用当前数值
			if(fValue<3) settings.NetScanInterval = 3;
			else settings.NetScanInterval = numScan.Value;

			//将设置记录到配置文件中
			using (System.IO.Stream strm =  new System.IO.FileStream(path, System.IO.FileMode.Create,System.IO.FileAccess.ReadWrite))
				BaseTerm.dsrterm.settings.SaveAsXML(strm);

		}
	}
}
