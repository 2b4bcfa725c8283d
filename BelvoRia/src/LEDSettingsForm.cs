/*
 * A dialog for the serial port, baud rate and optional address of an LED display. It edits the
 * shared LEDDisTerm.ledterm.settings object in place and writes it as XML to the config folder. On
 * load, the port list is refilled from the registry and Import copies the settings into the
 * controls. OK exports the control values, saves the file and closes the dialog. The Closed
 * handler then exports once more.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace BelvoRia
{
	/// <summary>
	/// LED display settings form.
	/// </summary>
	public class LEDSettingsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.ComboBox comboBoxPort;
		private System.Windows.Forms.ComboBox comboBoxBaud;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtLedAddress;
		private System.Windows.Forms.CheckBox chkLedAddress;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LEDSettingsForm()
		{
			InitializeComponent();
			// Reapplies resource strings to the form, groupBox3, both buttons and two labels.
			// groupBox1, its controls and the combo lists are left as InitializeComponent set
			// them.
			LoadMutiLanguage();
		}
		private void LoadMutiLanguage()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LEDSettingsForm));
			resources.ApplyResources(this, "$this");
			resources.ApplyResources(this.groupBox3, "groupBox3");
			resources.ApplyResources(this.btnCancel, "btnCancel");
			resources.ApplyResources(this.btnOK, "btnOK");
			resources.ApplyResources(this.label11, "label11");
			resources.ApplyResources(this.label2, "label2");
			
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LEDSettingsForm));
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.comboBoxPort = new System.Windows.Forms.ComboBox();
			this.comboBoxBaud = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtLedAddress = new System.Windows.Forms.TextBox();
			this.chkLedAddress = new System.Windows.Forms.CheckBox();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox3.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox3
			// 
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Controls.Add(this.comboBoxPort);
			this.groupBox3.Controls.Add(this.comboBoxBaud);
			this.groupBox3.Controls.Add(this.label2);
			this.groupBox3.Controls.Add(this.label11);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// comboBoxPort
			// 
			resources.ApplyResources(this.comboBoxPort, "comboBoxPort");
			this.comboBoxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPort.Items.AddRange(new object[] {
															  resources.GetString("comboBoxPort.Items"),
															  resources.GetString("comboBoxPort.Items1"),
															  resources.GetString("comboBoxPort.Items2"),
															  resources.GetString("comboBoxPort.Items3"),
															  resources.GetString("comboBoxPort.Items4"),
															  resources.GetString("comboBoxPort.Items5"),
															  resources.GetString("comboBoxPort.Items6"),
															  resources.GetString("comboBoxPort.Items7")});
			this.comboBoxPort.Name = "comboBoxPort";
			// 
			// comboBoxBaud
			// 
			resources.ApplyResources(this.comboBoxBaud, "comboBoxBaud");
			this.comboBoxBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxBaud.Items.AddRange(new object[] {
															  resources.GetString("comboBoxBaud.Items"),
															  resources.GetString("comboBoxBaud.Items1"),
															  resources.GetString("comboBoxBaud.Items2"),
															  resources.GetString("comboBoxBaud.Items3"),
															  resources.GetString("comboBoxBaud.Items4"),
															  resources.GetString("comboBoxBaud.Items5"),
															  resources.GetString("comboBoxBaud.Items6"),
															  resources.GetString("comboBoxBaud.Items7"),
															  resources.GetString("comboBoxBaud.Items8"),
															  resources.GetString("comboBoxBaud.Items9"),
															  resources.GetString("comboBoxBaud.Items10"),
															  resources.GetString("comboBoxBaud.Items11"),
															  resources.GetString("comboBoxBaud.Items12"),
															  resources.GetString("comboBoxBaud.Items13"),
															  resources.GetString("comboBoxBaud.Items14"),
															  resources.GetString("comboBoxBaud.Items15"),
															  resources.GetString("comboBoxBaud.Items16"),
															  resources.GetString("comboBoxBaud.Items17")});
			this.comboBoxBaud.Name = "comboBoxBaud";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			this.label2.UseMnemonic = false;
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.txtLedAddress);
			this.groupBox1.Controls.Add(this.chkLedAddress);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// txtLedAddress
			// 
			resources.ApplyResources(this.txtLedAddress, "txtLedAddress");
			this.txtLedAddress.Name = "txtLedAddress";
			// 
			// chkLedAddress
			// 
			resources.ApplyResources(this.chkLedAddress, "chkLedAddress");
			this.chkLedAddress.Name = "chkLedAddress";
			this.chkLedAddress.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// LEDSettingsForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.groupBox3);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "LEDSettingsForm";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.LEDSettingsForm_Load);
			this.Closed += new System.EventHandler(this.LEDSettingsForm_Closed);
			this.groupBox3.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string asFileName;
			asFileName = System.IO.Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config), GUIPublic.LedSettingsFileName);

			

			// Export writes the form values into the shared LEDDisTerm.ledterm.settings object, so
			// the saved file and the live settings match. A baud or address that is not a number is
			// reported, and the dialog stays open.
			try
			{
				Export();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}

			// FileMode.Create replaces any existing settings file.
			System.IO.Stream s=new FileStream(asFileName,System.IO.FileMode.Create,System.IO.FileAccess.ReadWrite);
			LEDDisTerm.ledterm.settings.SaveAsXML(s);
			s.Close();
			// Setting DialogResult before Close makes the Closed handler call Export again. The
			// second call reads the same control values.
			DialogResult = DialogResult.OK;
			Close();
		}


		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// DialogResult stays unset here, so the Closed handler does not export.
			Close();
		}
		#region import and export the configuration
		private void Export()
		{
			LEDDisTerm.LEDTermSettings s;
			s=LEDDisTerm.ledterm.settings;
			// The port is stored as the shown item text, which for registry-filled items ends in a
			// colon.
			s.port=comboBoxPort.Text;
			// Int32.Parse throws a FormatException for an empty or non-numeric baud entry.
			s.baudRate=Int32.Parse(comboBoxBaud.Text);
			// Address must be an integer string after trimming; an empty box throws a
			// FormatException, which OK reports.
			s.nAddress=Convert.ToInt32(txtLedAddress.Text.Trim());
			s.bUseLedAddress=chkLedAddress.Checked;
		}
		private void Import()
		{
			LEDDisTerm.LEDTermSettings s;
			s=LEDDisTerm.ledterm.settings;
			// FindString returns the first item whose text begins with the value, ignoring case.
			// It returns −1 when no item matches, and setting −1 leaves nothing selected.
			comboBoxPort.SelectedIndex=comboBoxPort.FindString(s.port.ToString());
			comboBoxBaud.SelectedIndex=comboBoxBaud.FindString(s.baudRate.ToString());
			txtLedAddress.Text=s.nAddress.ToString();
			chkLedAddress.Checked=s.bUseLedAddress;
		}
		/// <summary>
		/// Replaces the list from resources with the ports listed under
		/// HKLM\Hardware\DeviceMap\SerialComm. Each value gets a trailing colon. Any failure, such
		/// as a missing key that leaves rk null, is swallowed and the current items stay.
		/// </summary>
		private void FillPortsWithReg(System.Windows.Forms.ComboBox cb)
		{
			try
			{
				Microsoft.Win32.RegistryKey rk=Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Hardware\\DeviceMap\\SerialComm");
                
				int cnt=rk.ValueCount;
				string[] names=rk.GetValueNames();
				// The list is cleared only after the key has been opened and counted, so a failure
				// before this point keeps the resource list.
				cb.Items.Clear();
				for(int i=0;i<cnt;i++)
				{
					// Registry values under SerialComm hold port names. Each name gets a colon so
					// the stored port matches this form.
					cb.Items.Add((string)rk.GetValue(names[i])+":");
				}
				rk.Close();

			}
			catch
			{
			}
		}

		#endregion

		/// <summary>
		/// Only a close through OK exports; Cancel leaves the in-memory settings as they were.
		/// </summary>
		private void LEDSettingsForm_Closed(object sender, System.EventArgs e)
		{
			if (DialogResult == DialogResult.OK)
				Export();
		}

		private void LEDSettingsForm_Load(object sender, System.EventArgs e)
		{
			// The ports are filled first so that Import searches the registry list, not the
			// resource list.
			FillPortsWithReg(comboBoxPort);
			Import();
		}
	}
}
