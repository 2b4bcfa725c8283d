/*
 * Dialog that hosts a single uoWindow captioned for recorder properties. Its work happens in
 * InitProp, which either reads a Collector from the file for an ID or builds one with default
 * route settings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BelvoRia
{
	/// <summary>
	/// Summary description for frmPropSettings.
	/// </summary>
	public class frmPropSettings : System.Windows.Forms.Form
	{
		private uoWindow uoWindow1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmPropSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPropSettings));
			this.uoWindow1 = new BelvoRia.uoWindow();
			this.SuspendLayout();
			// 
			// uoWindow1
			// 
			this.uoWindow1.Location = new System.Drawing.Point(0, 0);
			this.uoWindow1.Name = "uoWindow1";
			this.uoWindow1.Size = new System.Drawing.Size(295, 352);
			this.uoWindow1.TabIndex = 13;
			this.uoWindow1.WCaption = "记录仪属性";
			this.uoWindow1.WDSRIcon = ((System.Drawing.Image)(resources.GetObject("uoWindow1.WDSRIcon")));
			// 
			// frmPropSettings
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.Controls.Add(this.uoWindow1);
			this.ImeMode = System.Windows.Forms.ImeMode.On;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmPropSettings";
			this.ShowInTaskbar = false;
			this.Text = "记录仪属性设置";
			this.Load += new System.EventHandler(this.frmPropSettings_Load);
			this.ResumeLayout(false);

		}
		#endregion			 
		 

		private void frmPropSettings_Load(object sender, System.EventArgs e)
		{
     
		}  
			   
        
		/// <summary>
		/// Returns 1 on both paths. When no file exists, the new Collector gets asID and asName,
		/// its 通道集合 is emptied, and uoWindow1.InitRouteSettings fills it through the ref parameter.
		/// </summary>
		public int InitProp(string asID, string asName)
		{
			string fileName = uoWindow1.GetFileName(asID);	

			Collector col = new Collector();
			if(System.IO.File.Exists(fileName))
			{
				col = uoWindow1.ReadCollectorFromFile(fileName);
			}
			else
			{
				col.标识信息 = asID;
				col.序列号 = asName;
				col.通道集合.Clear();
				uoWindow1.InitRouteSettings(ref col);			
			} 
			return 1;
		}

    
	}
}
