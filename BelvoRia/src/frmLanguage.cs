/*
 * Language dialog. On load it lists the supported cultures, sorted by display name, and preselects
 * the language saved in the shared settings. On OK it writes the chosen culture name into those
 * settings, saves the whole settings object to the configuration file and asks whether to restart
 * the application, restarting only on OK. Cancel, closing and the list's click handlers do
 * nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using static BelvoRia.BaseTerm;
using ZALRERIX.LogBase;

namespace BelvoRia
{
	/// <summary>
	/// frmLanguage 的摘要说明。
	/// </summary>
	public class frmLanguage : System.Windows.Forms.Form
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
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox lbxLanguage;
		private System.Windows.Forms.ToolTip toolTip;

		//定义一个数组用来存放当前支持的Culture
		private string[] DefinedCultures  =
			new string[]{ "en-US", "zh-CHS", "zh-TW" };


		public frmLanguage()
		{
			//
			// Windows 窗体设计器支持所必需的
			//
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
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLanguage));
			this.mainMenu1 = new System.Windows.Forms.MainMenu(components);
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.lbxLanguage = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "JHC";
			resources.ApplyResources(this.openFileDialog, "openFileDialog");
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "JHC";
			resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// lbxLanguage
			// 
			this.lbxLanguage.FormattingEnabled = true;
			resources.ApplyResources(this.lbxLanguage, "lbxLanguage");
			this.lbxLanguage.Name = "lbxLanguage";
			this.lbxLanguage.DoubleClick += new System.EventHandler(this.lbxLanguage_DoubleClick);
			this.lbxLanguage.Click += new System.EventHandler(this.lbxLanguage_Click);
			// 
			// frmLanguage
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.lbxLanguage);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "frmLanguage";
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmLanguage_FormClosing);
			this.Load += new System.EventHandler(this.frmLanguage_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			//将设置记录到配置文件中
			string path = System.IO.Path.Combine(BelvoRia.GUIPublic.GetRootPath(BelvoRia.DSRPathType.Config),BelvoRia.GUIPublic.settingsFileName);
			CommBaseTermSettings settings = dsrterm.settings;


			// The list holds the CultureInfo objects added in Load, so the cast holds. With no
			// selection nothing is changed or saved.
			CultureInfo ci = (CultureInfo)this.lbxLanguage.SelectedItem;

			if (ci != null)
			{
				// Stores the culture name, for example "zh-TW".
				settings.Language = ci.Name;

				// FileMode.Create empties an existing file, so the whole settings object is
				// rewritten.
				System.IO.Stream strm =  new System.IO.FileStream(path, System.IO.FileMode.Create,System.IO.FileAccess.ReadWrite);
				// This is the same object as settings above, so the language just set is in what
				// gets written.
				BaseTerm.dsrterm.settings.SaveAsXML(strm); 
				strm.Close();

				System.Windows.Forms.DialogResult result = LocalMsgBox.Show("MSG_TXT_WhetherLogon","MSG_TXT_Prompt",
					MessageBoxButtons.OKCancel,MessageBoxIcon.Question,MessageBoxDefaultButton.Button1);
				
				// On Cancel the new setting is already saved and the application keeps running.
				if (result == DialogResult.OK )
					Application.Restart();
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
		}

		private void frmLanguage_Load(object sender, System.EventArgs e)
		{
			int i;
			CultureInfo myCi = null;
			// With sorting on, the list is ordered by display text rather than by the array's
			// order.
			this.lbxLanguage.Sorted = true;
			//从列表中获得当前支持的Culture
			this.lbxLanguage.Items.Clear();
			for (i = 0 ; i < DefinedCultures.Length ; i++)
			{
				myCi = new CultureInfo(DefinedCultures[i]);
				this.lbxLanguage.Items.Add(myCi);
			}

			//指定列表框里面用来显示的列
			this.lbxLanguage.DisplayMember = "DisplayName";

			//指定列表框里面用来保存选中值的列
			this.lbxLanguage.ValueMember = "Name";

			//设定默认值
			if(dsrterm.settings.Language != "")
			{
				myCi = new CultureInfo(dsrterm.settings.Language);
				// The saved culture is selected only when it equals one of the list items. A new
				// CultureInfo throws for a name it does not know.
				this.lbxLanguage.SelectedItem = myCi;
			}
			return;

		}

		private void frmLanguage_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			
		}

		private void lbxLanguage_Click(object sender, System.EventArgs e)
		{
			
		}

		private void lbxLanguage_DoubleClick(object sender, System.EventArgs e)
		{
			
		}
	}
}
