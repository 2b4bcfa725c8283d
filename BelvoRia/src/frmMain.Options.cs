/*
 * Handles the main form's Help and Options menus. Each feature toggle flips a flag on the shared
 * BaseTerm.dsrterm.settings object, rewrites the settings XML file in the Config root path, and
 * then shows or hides the menu items that depend on that flag. The SMS and LED terminals are built
 * on first use as static singletons (SmsTerm.smsterm, LEDDisTerm.ledterm). InitLEDCOM opens the
 * LED serial port through axLEDTerm1 and sets bOnline, and ShowOnLed sends data only while bOnline
 * is true. CloseLedComPort clears that flag. Other handlers open dialogs, restart the application
 * or reuse forms kept in GUIPublic statics.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Dundas.Charting.WinControl;
using System.Data;
using System.Data.OleDb;
using System.Resources;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Runtime.InteropServices; //引用DLL函数名的命名空间

using TCPUDP;
using ZALRERIX.FifoBase;
using ZALRERIX.LogBase;


namespace BelvoRia
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Reads the OnlineHelp app setting and passes it as the argument to IExplore.exe. A
		/// missing or blank setting throws a localized exception, which the catch shows in a
		/// message box, so no browser is started.
		/// </summary>
		private void menuItemOnlineHelp_Click(object sender, System.EventArgs e)
		{
			try
			{
				string localValue =
					System.Configuration.ConfigurationManager.AppSettings["OnlineHelp"];

				// Trimming comes before the empty check, so a value of only spaces counts as
				// blank.
				if( localValue != null )
					localValue = localValue.Trim();
				if( localValue == null || localValue == "" )
					throw new Exception(GUIPublic.rm.GetString("EXP_MAN_ConfigOnline"));

				System.Diagnostics.Process.Start ("IExplore.exe" ,localValue);
			}
			catch(System.Exception ex)
			{
				LocalMsgBox.ShowEx(ex.Message);
			}

			
		}

		/// <summary>
		/// The ManualHelp setting is joined to Application.StartupPath. If the setting is an
		/// absolute path, Path.Combine returns it unchanged. The file must exist and be a .chm, and
		/// it is then shell-started so its associated viewer opens it. Every failure becomes a
		/// localized message box.
		/// </summary>
		private void menuItemGuide_Click(object sender, System.EventArgs e)
		{
			try
			{
				string localValue =
					System.Configuration.ConfigurationManager.AppSettings["ManualHelp"];

				if( localValue != null )
					localValue = localValue.Trim();
				if( localValue == null || localValue == "" )
					throw new Exception(GUIPublic.rm.GetString("EXP_MAN_ConfigChm"));
			
				string strHelpFile = Path.Combine(Application.StartupPath,localValue);
				if(File.Exists(strHelpFile))
				{					
					FileInfo objFileInfo = new FileInfo(strHelpFile);

					// The extension comparison is case-sensitive: "guide.chm" passes, while
					// "guide.CHM" raises the format error.
					if(objFileInfo.Extension != ".chm")
						throw new Exception(GUIPublic.rm.GetString("EXP_MAN_ChmFormat"));

					System.Diagnostics.Process.Start (strHelpFile);
				}
				else
				{
					throw new Exception(GUIPublic.rm.GetString("EXP_MAN_ChmNotExist"));
				}
			}
			catch(System.Exception ex)
			{
				LocalMsgBox.ShowEx(ex.Message);
			}

			
		}

		private void menuItemLanguage_Click(object sender, System.EventArgs e)
		{
			System.Drawing.Rectangle rect = GetClientRectangle();
			
			frmLanguage objfrmLanguage = new frmLanguage( );
			// Centers the dialog in the client rectangle. For example, rect.X = 0, Width = 800 and
			// a dialog 300 wide give X = (800 - 300) / 2 = 250, and Y is worked out the same way.
			objfrmLanguage.Location = new Point( rect.X + (rect.Width - objfrmLanguage.Width) / 2, rect.Y + (rect.Height - objfrmLanguage.Height) /2);
			objfrmLanguage.ShowDialog();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Logging on again is done by restarting the whole process with Application.Restart.
		/// </summary>
		private void menuItemLogon_Click(object sender, System.EventArgs e)
		{
			Application.Restart();
		}
	

		/// <summary>
		/// Returns true only when network view is on and the user cancels the serial-number dialog.
		/// On OK, the entered SN is stored in a new DSRIDInfo that becomes GUIPublic.CurDSR. With
		/// network view off, it returns false and shows no dialog.
		/// </summary>
		public bool IsCancelConnect()
		{
			if(BaseTerm.dsrterm.settings.useNetView)
			{
				DSRIDInfo		idInfo = new DSRIDInfo();

				frmDSRSN objfrmSNDlg = new frmDSRSN();
				objfrmSNDlg.Text = GUIPublic.rm.GetString("TXT_PHS_UseNetInput");
				// Pre-fills the dialog with a fixed serial number, which the user may overwrite
				// before pressing OK.
				objfrmSNDlg.SN="TH0603280005A";
				objfrmSNDlg.Space = GUIPublic.rm.GetString("TXT_WWD_Unknown");
				objfrmSNDlg.SetShowMode(4);

				if(objfrmSNDlg.ShowDialog() == DialogResult.OK)
				{
					idInfo.SN = objfrmSNDlg.SN;
					GUIPublic.CurDSR = idInfo;
				}
				else
					return true;
			}
			return false;
		}

		/// <summary>
		/// Builds a range text from GUIPublic.max_storepoints (500 gives "(1-500)") and sets it on
		/// DescriptAttributeTmp. It then refreshes uoWindow1 so the new text is shown. Any
		/// exception goes to a plain MessageBox.
		/// </summary>
		public void  ReflushControlDislay()
		{
			try
			{
				
				string strMax = "(1-"+Convert.ToString(GUIPublic.max_storepoints)+")";
				GUIPublic.DescriptAttributeTmp.SetDescriptionString( strMax);
				uoWindow1.ReflushControlDislay();
			}
			catch(Exception ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message);
			}
		}

	

		private void menuItemTelephone_Click(object sender, System.EventArgs e)
		{
			// The mobile data file is initialized on every click, before the dialog opens.
			GUIPublic.mobileDataFile.Init();
			frmNetMsg objfrmNetMsg = new frmNetMsg( );
			objfrmNetMsg.ShowDialog();
		}

		private void menuItemSMSSettings_Click(object sender, System.EventArgs e)
		{
			// The SMS terminal is created once. If Init fails, it is dropped again, so the next
			// click tries Init anew.
			if(SmsTerm.smsterm == null)
			{
				SmsTerm.smsterm = new SmsTerm();
				
				if(SmsTerm.smsterm.Init(ref GUIPublic.smsSettingsFileName) < 0)
				{
					SmsTerm.smsterm = null;
					return;
				}
			}
			// Settings is only reached with a terminal whose Init succeeded, either on this click
			// or an earlier one.
			SmsTerm.smsterm.Settings();

		}

		private void menuItemSmsFmt_Click(object sender, System.EventArgs e)
		{
			SmsFmtProc();
		}

		/// <summary>
		/// Loads the SMS format settings from the file in the Config root path. It hands them to
		/// SmsFmtSettings.Settings with the localized default format and the same path. Errors from
		/// loading or editing are shown in a MessageBox.
		/// </summary>
		public void  SmsFmtProc()
		{
			try
			{
				string filePath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),GUIPublic.smsFmtSettingsFileName);

				SmsFmtSettings objSmsFmtSettings = SmsFmtSettings.LoadFromXML(filePath);
				SmsFmtSettings.Settings(objSmsFmtSettings,GUIPublic.rm.GetString("TXT_MSG_DEFAULTSMSFORMAT"),
					filePath);
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void menuItemMailFmt_Click(object sender, System.EventArgs e)
		{
			mailFmtProc();
		}

		/// <summary>
		/// Works like SmsFmtProc, but for the mail format file and the localized default mail
		/// format.
		/// </summary>
		public void mailFmtProc()
		{
			try
			{
				string filePath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),GUIPublic.mailFmtSettingsFileName);

				MailFmtSettings objMailFmtSettings = MailFmtSettings.LoadFromXML(filePath);
				MailFmtSettings.Settings(objMailFmtSettings,GUIPublic.rm.GetString("TXT_MSG_DEFAULTMAILFORMAT"),
					filePath);
			}
			catch(System.Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Toggle pattern shared by the option handlers below: the new flag is the inverse of the
		/// current check mark. The whole settings object is written to the file, and only then is
		/// the check mark set from the stored flag.
		/// </summary>
		private void menuItemUseSms_Click(object sender, System.EventArgs e)
		{
			string filePath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),GUIPublic.settingsFileName);
				
			BaseTerm.dsrterm.settings.useSms = !menuItemUseSms.Checked;
			// FileMode.Create truncates an existing file, so every toggle rewrites the full
			// settings object, not just the changed flag.
			Stream stream = new FileStream(filePath,FileMode.Create,FileAccess.ReadWrite);

			BaseTerm.dsrterm.settings.SaveAsXML(stream);
			stream.Close();

			menuItemUseSms.Checked = BaseTerm.dsrterm.settings.useSms;

			if(BaseTerm.dsrterm.settings.useSms)
			{
				menuItemTelephone.Visible = true;
				menuItemSMSSettings.Visible = true;
				menuItemSmsFmt.Visible = true;
			}
			else
			{
				// The Telephone item serves both SMS and phone calls. It is hidden only when both
				// are off, and menuItemUsePhone_Click applies the same rule from its side.
				if(BaseTerm.dsrterm.settings.useCall == false)
				{
					menuItemTelephone.Visible = false;
				}
				
				menuItemSMSSettings.Visible = false;
				menuItemSmsFmt.Visible = false;
			}
		}

		/// <summary>
		/// Same toggle pattern as SMS; only the mail format item depends on this flag.
		/// </summary>
		private void menuItemUseMail_Click(object sender, System.EventArgs e)
		{
			string filePath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),GUIPublic.settingsFileName);
				
			BaseTerm.dsrterm.settings.useMail = !menuItemUseMail.Checked;
			Stream stream = new FileStream(filePath,FileMode.Create,FileAccess.ReadWrite);

			BaseTerm.dsrterm.settings.SaveAsXML(stream);
			stream.Close();

			menuItemUseMail.Checked = BaseTerm.dsrterm.settings.useMail;

			if(BaseTerm.dsrterm.settings.useMail)
			{
				menuItemMailFmt.Visible = true;
			}
			else
			{
				menuItemMailFmt.Visible = false;
			}
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
		}

		private void menuItemNetView_Click(object sender, System.EventArgs e)
		{
			// Keeps a single network-view window in GUIPublic.netView. A new one is made only when
			// none exists or the old one has been disposed (closed); otherwise the existing window
			// is shown again.
			if(GUIPublic.netView == null || GUIPublic.netView.IsDisposed)
				GUIPublic.netView = new frmNetView();
			GUIPublic.netView.Show();
		}

		private void menuItemUseNet_Click(object sender, System.EventArgs e)
		{
			// This handler flips the check mark first and takes the flag from it, which gives the
			// same result as the other toggles' order.
			menuItemUseNet.Checked = !menuItemUseNet.Checked;

			BaseTerm.dsrterm.settings.useNetView = menuItemUseNet.Checked;

			string filePath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),GUIPublic.settingsFileName);
				
			Stream stream = new FileStream(filePath,FileMode.Create,FileAccess.ReadWrite);

			BaseTerm.dsrterm.settings.SaveAsXML(stream);
			stream.Close();

			// The toolbar button and the menu item both follow the saved flag.
			if(!BaseTerm.dsrterm.settings.useNetView)
			{
				toolBarButtonNetView.Visible = false;
				menuItemNetView.Visible = false;
			}
			else
			{
				toolBarButtonNetView.Visible = true;
				menuItemNetView.Visible = true;
			}
		}

		/// <summary>
		/// Only this item's check mark depends on the beep flag.
		/// </summary>
		private void menuItemBeep_Click(object sender, System.EventArgs e)
		{
			string filePath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),GUIPublic.settingsFileName);
				
			BaseTerm.dsrterm.settings.useBeep = !menuItemBeep.Checked;
			Stream stream = new FileStream(filePath,FileMode.Create,FileAccess.ReadWrite);

			BaseTerm.dsrterm.settings.SaveAsXML(stream);
			stream.Close();

			menuItemBeep.Checked = BaseTerm.dsrterm.settings.useBeep;

		}

		private void menuItemUserManagermant_Click(object sender, System.EventArgs e)
		{

			frmUserManagement dlgUserManagement = new frmUserManagement( );

			// Deleting a user shows a notice and then restarts the application. Add and alter only
			// show a success message. A cancelled dialog or any other operation type does nothing.
			if(dlgUserManagement.ShowDialog() == DialogResult.OK)
			{
				if(dlgUserManagement.EnumOperateTypeId == UserOperateTypeId.ENUM_UserDel_TypeID)
				{
					MessageBox.Show(GUIPublic.rm.GetString("TXT_USERMANAGE_RESTART"));
					Application.Restart();
				}
				else
					if(dlgUserManagement.EnumOperateTypeId== UserOperateTypeId.ENUM_UserAdd_TypeID)
				{
					MessageBox.Show(GUIPublic.rm.GetString("TXT_USERMANAGE_ADD_SUCCESS"));
				}
				else
					if(dlgUserManagement.EnumOperateTypeId == UserOperateTypeId.ENUM_UserAlter_TypeID)
				{
					MessageBox.Show(GUIPublic.rm.GetString("TXT_USERMANAGE_ALTER_SUCCESS"));
				}
			}
		}

		private void menuItemUsePhone_Click(object sender, System.EventArgs e)
		{
			string filePath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),GUIPublic.settingsFileName);
				
			BaseTerm.dsrterm.settings.useCall = !menuItemUsePhone.Checked;
			Stream stream = new FileStream(filePath,FileMode.Create,FileAccess.ReadWrite);

			BaseTerm.dsrterm.settings.SaveAsXML(stream);
			stream.Close();

			menuItemUsePhone.Checked = BaseTerm.dsrterm.settings.useCall;

			// Switching calls on always shows Telephone; switching them off hides it only if SMS
			// is also off.
			if(BaseTerm.dsrterm.settings.useCall)
			{
				menuItemTelephone.Visible = true;
			}
			else
			{
				if(BaseTerm.dsrterm.settings.useSms == false)
				{
					menuItemTelephone.Visible = false;
				}
			}
			
		}

		/// <summary>
		/// Same toggle pattern; only the check mark reflects the sound flag.
		/// </summary>
		private void menuItemPCSound_Click(object sender, System.EventArgs e)
		{
			string filePath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),GUIPublic.settingsFileName);
				
			BaseTerm.dsrterm.settings.useSound = !menuItemPCSound.Checked;
			Stream stream = new FileStream(filePath,FileMode.Create,FileAccess.ReadWrite);

			BaseTerm.dsrterm.settings.SaveAsXML(stream);
			stream.Close();

			menuItemPCSound.Checked = BaseTerm.dsrterm.settings.useSound;
		}

		private void menuItemUseUserManagment_Click(object sender, System.EventArgs e)
		{
			string filePath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),GUIPublic.settingsFileName);
				
			BaseTerm.dsrterm.settings.useManagment = !menuItemUseUserManagment.Checked;
			Stream stream = new FileStream(filePath,FileMode.Create,FileAccess.ReadWrite);

			BaseTerm.dsrterm.settings.SaveAsXML(stream);
			stream.Close();

			menuItemUseUserManagment.Checked = BaseTerm.dsrterm.settings.useManagment;

			// The user-management item and menuItem12 are shown or hidden together.
			if(!BaseTerm.dsrterm.settings.useManagment)
			{
				menuItemUserManagermant.Visible = false;
				menuItem12.Visible = false;
			}
			else
			{
				menuItemUserManagermant.Visible = true;
				menuItem12.Visible = true;
			}
		}

		private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
		{
		}

		

		/// <summary>
		/// Shows the property window and hides the file tree.
		/// </summary>
		private void SelectProperty()
		{
			uoWindow1.Visible = true;
			treeFileFold.Visible = false;

		}

		private void SelectMonitorView()
		{
			
			try
			{
				// Reads IsDisposed directly, so GUIPublic.chartQuery must already hold a form. A
				// disposed one, including one disposed below on failure, is replaced with a new
				// frmChart.
				if(GUIPublic.chartQuery.IsDisposed)
					GUIPublic.chartQuery = new frmChart();
				
				DataSet dataSet =  GUIPublic.realDataFile.GetDataSet();

				// The chart gets the collector and the current real-time DataSet in monitor mode.
				// If Init returns false or uf_Refresh returns a negative value, the form is
				// disposed instead of shown.
				if(GUIPublic.chartQuery.Init(GUIPublic.objCollector,dataSet,ShowChartMode.MonitorMode))
				{
					if( GUIPublic.chartQuery.uf_Refresh( ) < 0)
					{
						GUIPublic.chartQuery.Dispose();
						
						return;
					}
					GUIPublic.chartQuery.MdiParent = this;
					GUIPublic.chartQuery.Show();
				}
				else
				{
					GUIPublic.chartQuery.Dispose();
				}				
				
			
			}
			catch(System.Exception ex)
			{
				LocalMsgBox.ShowEx(ex.Message);
			}
			finally
			{
				// The progress message is hidden on every path: success, failure or exception.
				GUIPublic.frmpro.HideMsg();
			}
			
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Each timer tick triggers the automatic download for all devices.
			AutoDownLoadAllDsrRecordData();

		}

		private void menuItemRegister_Click(object sender, System.EventArgs e)
		{
			frmRegister objfrmRegister = new frmRegister();

			// The serial string is split at its first CRLF: the text before it becomes strUserId
			// and the rest strUserId2. For example, "AB\r\nCD" gives "AB" and "CD". The string
			// must contain a CRLF for Substring to succeed.
			string strParam = LanBase.GetSaftWareSerialNumber();
			int ll = strParam.IndexOf("\r\n");
			string strUserId = strParam.Substring(0,ll);
			strParam = strParam.Substring(ll+2);
			objfrmRegister.strUserId = strUserId;
			objfrmRegister.strUserId2 = strParam;

			objfrmRegister.ShowDialog();
		}

		/// <summary>
		/// Same toggle pattern; the web-publish parameters item follows the flag.
		/// </summary>
		private void menuItemUseWebPublish_Click(object sender, System.EventArgs e)
		{
			string filePath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),GUIPublic.settingsFileName);
				
			BaseTerm.dsrterm.settings.useWebPublish = !menuItemUseWebPublish.Checked;
			Stream stream = new FileStream(filePath,FileMode.Create,FileAccess.ReadWrite);

			BaseTerm.dsrterm.settings.SaveAsXML(stream);
			stream.Close();

			menuItemUseWebPublish.Checked = BaseTerm.dsrterm.settings.useWebPublish;

			
			if(!BaseTerm.dsrterm.settings.useWebPublish)
			{
				menuItemWEBPublishParam.Visible = false;
			}
			else
			{
				menuItemWEBPublishParam.Visible = true;
			}
		}

		private void menuItemWEBPublishParam_Click(object sender, System.EventArgs e)
		{
			frmWebPublish objfrmWebPublish = new frmWebPublish();

			if( objfrmWebPublish.ShowDialog() == DialogResult.OK)
			{			
			}
		}

		/// <summary>
		/// Same toggle pattern; only the check mark reflects the real-time collection flag.
		/// </summary>
		private void menuItemUseRealTimeDataSave_Click(object sender, System.EventArgs e)
		{
			string filePath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),GUIPublic.settingsFileName);
				
			BaseTerm.dsrterm.settings.useRealTimeDataCollect = !menuItemUseRealTimeDataSave.Checked;
			Stream stream = new FileStream(filePath,FileMode.Create,FileAccess.ReadWrite);

			BaseTerm.dsrterm.settings.SaveAsXML(stream);
			stream.Close();

			menuItemUseRealTimeDataSave.Checked = BaseTerm.dsrterm.settings.useRealTimeDataCollect;

		}

		public void  InitObjRouteSettings( ref Collector  objCollector  )
		{
		
			// The collector is passed by ref, so InitRouteSettings can replace the caller's
			// reference.
			uoWindow1.InitRouteSettings(ref objCollector);
		}

		private void menuItemLANPublish_Click(object sender, System.EventArgs e)
		{
			frmLANUserManager  objfrmLANUserManager = new frmLANUserManager();
			objfrmLANUserManager.ShowDialog();
		}

		/// <summary>
		/// Same toggle pattern; the four LAN-server items are shown or hidden as one group.
		/// </summary>
		private void menuItemUseLANServer_Click(object sender, System.EventArgs e)
		{
			string filePath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),GUIPublic.settingsFileName);
				
			BaseTerm.dsrterm.settings.useLANServerPublish = !menuItemUseLANServer.Checked;
			Stream stream = new FileStream(filePath,FileMode.Create,FileAccess.ReadWrite);

			BaseTerm.dsrterm.settings.SaveAsXML(stream);
			stream.Close();

			menuItemUseLANServer.Checked = BaseTerm.dsrterm.settings.useLANServerPublish;

			
			if(!BaseTerm.dsrterm.settings.useLANServerPublish)
			{
				menuItemLANPublish.Visible = false;
				menuItemStartServer.Visible = false;
				menuItemStopServer.Visible = false;
				menuItemServerParam.Visible = false;
			}
			else
			{
				menuItemLANPublish.Visible = true;
				menuItemStartServer.Visible = true;
				menuItemStopServer.Visible = true;
				menuItemServerParam.Visible = true;
			}
		}

		private void menuItemServerParam_Click(object sender, System.EventArgs e)
		{
			frmServerParamSetting  objfrmServerParamSetting = new frmServerParamSetting();
			objfrmServerParamSetting.ShowDialog();
		}

		private void menuItemStartServer_Click(object sender, System.EventArgs e)
		{
			// Uses the IP and port from the settings. A non-null m_Server counts as started, and
			// the two check marks are set opposite to each other.
			StartServer( BaseTerm.dsrterm.settings.strLANServerIP, BaseTerm.dsrterm.settings.strLANServerPort);
			menuItemStartServer.Checked = m_Server != null;
			menuItemStopServer.Checked = m_Server == null;
		}

		private void menuItemStopServer_Click(object sender, System.EventArgs e)
		{
			// Both marks are set to the stopped state, whatever StopServer did.
			StopServer();
			menuItemStartServer.Checked = false;
			menuItemStopServer.Checked = true;
		}

		private void menuItemViewOnlineClient_Click(object sender, System.EventArgs e)
		{
			frmOnlineClient obj = new frmOnlineClient();
			obj.ShowDialog();
		}

		private void menuItemDirSetting_Click(object sender, System.EventArgs e)
		{
			frmDataExportDirSet  objfrmDataExportDirSet = new frmDataExportDirSet();
			objfrmDataExportDirSet.ShowDialog();
		}

		/// <summary>
		/// Same toggle pattern; the export directory item follows the Excel export flag.
		/// </summary>
		private void menuItemExport2Excel_Click(object sender, System.EventArgs e)
		{
			string filePath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),GUIPublic.settingsFileName);
				
			BaseTerm.dsrterm.settings.useDataExportExcel = !menuItemExport2Excel.Checked;
			Stream stream = new FileStream(filePath,FileMode.Create,FileAccess.ReadWrite);

			BaseTerm.dsrterm.settings.SaveAsXML(stream);
			stream.Close();

			menuItemExport2Excel.Checked = BaseTerm.dsrterm.settings.useDataExportExcel;

			
			if(!BaseTerm.dsrterm.settings.useDataExportExcel)
			{
				menuItemDirSetting.Visible = false;
			}
			else
			{
				menuItemDirSetting.Visible = true;
			}
		}

		/// <summary>
		/// Same toggle pattern; it only shows or hides LED Settings and neither opens nor closes
		/// the LED port.
		/// </summary>
		private void menuItemUseLED_Click(object sender, System.EventArgs e)
		{
			string filePath = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),GUIPublic.settingsFileName);
				
			BaseTerm.dsrterm.settings.useLed = !menuItemUseLED.Checked;
			Stream stream = new FileStream(filePath,FileMode.Create,FileAccess.ReadWrite);

			BaseTerm.dsrterm.settings.SaveAsXML(stream);
			stream.Close();

			menuItemUseLED.Checked = BaseTerm.dsrterm.settings.useLed;

			if(BaseTerm.dsrterm.settings.useLed)
			{
			
				menuItemLEDSettings.Visible = true;
			}
			else
			{
				
				menuItemLEDSettings.Visible = false;
			}
		}

		private void menuItemLEDSettings_Click(object sender, System.EventArgs e)
		{
			if(LEDDisTerm.ledterm == null)
			{
				LEDDisTerm.ledterm = new LEDDisTerm();
				
				// If Init fails, ledterm is dropped again, so later calls, including InitLEDCOM,
				// try Init anew.
				if(LEDDisTerm.ledterm.Init(ref GUIPublic.LedSettingsFileName) < 0)
				{
					LEDDisTerm.ledterm = null;
					return;
				}
			}
			LEDDisTerm.ledterm.Settings();
				
		}

		/// <summary>
		/// Returns false when the LED is disabled, Init fails, or the port is blank on first
		/// creation. It also returns false when the port clashes with an online device. The
		/// blank-port check runs only when the terminal is created here, not for one made earlier
		/// by menuItemLEDSettings_Click.
		/// </summary>
		private bool  InitLEDCOM()
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				
				if(BaseTerm.dsrterm.settings.useLed)
				{
					if(LEDDisTerm.ledterm == null)
					{
						LEDDisTerm.ledterm = new LEDDisTerm();

						if(LEDDisTerm.ledterm.Init(ref GUIPublic.LedSettingsFileName) < 0)
						{
							LEDDisTerm.ledterm = null;
							return false;
						}

						if(LEDDisTerm.ledterm.settings.port == "")
						{
							MessageBox.Show(GUIPublic.rm.GetString("TXT_ERROR_SMS_PORTERR"));
							return false;
						}
					}
				
					// A shared port blocks the LED only if the main device uses the serial port
					// and is online.
					if(BaseTerm.dsrterm.settings.port == LEDDisTerm.ledterm.settings.port)
					{
						if(BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort )
						{
							if(BaseTerm.dsrterm.Online)
							{
								MessageBox.Show(GUIPublic.rm.GetString("TXT_ERROR_SMS_PORTERR"));
								return false;
							}

						}
					}

					// The SMS terminal is checked only if one has been created, and then only
					// while it is online on the same port.
					if(SmsTerm.smsterm != null)
					{
						if(LEDDisTerm.ledterm.settings.port == SmsTerm.smsterm.settings.port)
						{
							if(SmsTerm.smsterm.Online)
							{
								MessageBox.Show(GUIPublic.rm.GetString("TXT_ERROR_SMS_PORTERR"));
								return false;
							}
						}
					}


					string strData = LEDDisTerm.ledterm.settings.port;
					int nBaud = LEDDisTerm.ledterm.settings.baudRate;

					// Drops the first three characters of the port name, so "COM5:" leaves "5:".
					strData = strData.Substring(3);
					// Index of the last character of what remains; the next step drops it when it
					// is the colon that the port list puts after each name.
					int nPointPos = strData.Length-1;

					// "COM12:" leaves "12", and "COM12" stays "12".
					if(nPointPos>0 && strData[nPointPos]==':')
					{
						strData = strData.Substring(0,nPointPos);
					}

				
					// A remainder that is not a number throws here. For example, "/dev/ttyS0"
					// leaves "v/ttyS0". The catch then logs it, shows the port error and returns
					// false.
					int nCom = Convert.ToInt32(strData) ;

					if(nCom>0 && nCom<128)
					{
						// InitPort is called only for port numbers 1 to 127. A result of 1 sets
						// bOnline, which ShowOnLed checks before sending.
						if(axLEDTerm1.InitPort(nCom, nBaud) == 1)
						{
							//打开串口
							LEDDisTerm.ledterm.bOnline = true;
						}
						else
						{
							LEDDisTerm.ledterm.bOnline = false;
							// Clears bOnline before throwing, so the catch below logs the text,
							// shows the localized port error and returns false.
							throw new Exception("打开串口失败!"+LEDDisTerm.ledterm.settings.port);
						}
					}
				
					return true;
				}
				else
				{
					return false;
				}
				}
			catch(Exception ex)
			{
				LogBase.log.WriteLog(ex.Message);

				this.Cursor = Cursors.Default;
				MessageBox.Show( GUIPublic.rm.GetString("TXT_ERROR_SMS_PORTERR"));
				return false;
			}
			finally
			{
				// The wait cursor set at the start is reset on every exit path.
				this.Cursor = Cursors.Default;
			}
		}

		public void  CloseLedComPort()
		{
			// No LED terminal is made when the LED is switched on after the start: nothing to close.
			if(BaseTerm.dsrterm.settings.useLed && LEDDisTerm.ledterm != null)
			{
				// Clearing bOnline first makes ShowOnLed drop any further updates.
				LEDDisTerm.ledterm.bOnline = false;
				// Under Mono the control is never made (frmMain.Designer.cs): there is nothing to release.
				if (Type.GetType("Mono.Runtime") == null) axLEDTerm1.FinalRelease();
			}
		}

		public void ShowOnLed(string strRoom,string strTemp,string strHumidity,int lAlarm)
		{
			if(BaseTerm.dsrterm.settings.useLed)
			{
				// Display updates are silently dropped while the LED port is not open (LED switched
				// on after the start, with no LED terminal made yet, included).
				if(LEDDisTerm.ledterm != null && LEDDisTerm.ledterm.bOnline)
				{
					// With bUseLedAddress set, data goes to the configured nAddress through the Ex
					// call; otherwise the call without an address is used.
					if(LEDDisTerm.ledterm.settings.bUseLedAddress)
					{
						axLEDTerm1.SetAlarmDispDataEx(LEDDisTerm.ledterm.settings.nAddress,strRoom,strTemp,strHumidity,lAlarm);
					}
					else
					{
						axLEDTerm1.SetAlarmDispData(strRoom,strTemp,strHumidity,lAlarm);
					}
				}
			}
			

		}

		private void menuItemMergeFile_Click(object sender, System.EventArgs e)
		{
			
			CFileMergeHelp objCFileMergeHelp = new CFileMergeHelp();

			objCFileMergeHelp.ProcessMergeFiles();

			// After merging, it reuses the Refresh menu handler with the same sender and args to
			// update the view.
			menuItemRefresh_Click(sender,e);
		}

		private void menuItemMergeFileParam_Click(object sender, System.EventArgs e)
		{
			frmMergeFileParam  objfrmMergeFileParam = new frmMergeFileParam();
			objfrmMergeFileParam.ShowDialog();
		}

		private void axLEDTerm1_TimeOut(object sender, AxLEDTERMLib._DLEDTermEvents_TimeOutEvent e)
		{
			// Only lEvent 0 writes a fixed failure text to the sbpComm status panel; other event
			// values are ignored.
			if(e.lEvent == 0)
			{
				sbpComm.Text = "设置LED屏幕数据失败！";
			}
		}

	}
}
