/*
 * Starts the application and connects the main form to a recorder over a serial port or the LAN.
 * Main loads settings, sets the UI culture, may ask for a login, then runs the shared frameWork
 * form, and its finally closes the serial link and the SMS terminal however startup ends.
 * ConnectDSR and AutoDownLoadConnectDSR follow the same order: open the link, read the state until
 * it is no longer 无效, read record info, read product info only in 待机, merge with any saved
 * collector file, then read the record and parameter sets. Both leave their results in
 * GUIPublic.objCollector and GUIPublic.objDSRState. frmMain_Load copies each settings flag into
 * the menus, and the toolbar routes each click by button Tag to a menu handler.
 */
using System;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using System.IO;
using System.Net.Sockets;
using System.Configuration;
using System.Data.OleDb;
using System.Data;

using ZALRERIX.LogBase;

namespace BelvoRia
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Entry point; Windows Forms needs a single-threaded apartment for dialogs such as Login
		/// and the file dialogs. Every early return below still passes through the finally.
		/// </summary>
		[STAThread]
		static void Main( string[] args )
		{
            try
            {
				System.Windows.Forms.Application.EnableVisualStyles();
                // A false result from InitVar ends startup at once, and no window is shown.
                if (!GUIPublic.InitVar()) return;

                // Registration errors are shown inside RegisterOwnerFileType, so startup goes on
                // either way.
                RegisterOwnerFileType();
				
                // dsrterm is the one shared terminal whose settings every later step reads.
                // settingsFileName is passed by ref, so Init can change the stored name, and a
                // negative result ends startup.
                BaseTerm.dsrterm = new BaseTerm();
                if (BaseTerm.dsrterm.Init(ref GUIPublic.settingsFileName) < 0) return;
                // An empty Language setting makes the UI culture follow the thread's current
                // culture. Any other value must be a name CultureInfo accepts, or the constructor
                // throws and startup stops.
                if(BaseTerm.dsrterm.settings.Language=="")
                    Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
                else
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(BaseTerm.dsrterm.settings.Language);

                BaseTerm.CommBaseTermSettings setting = BaseTerm.dsrterm.settings;

                // The Login form is always created, so its DialogResult can be tested below even
                // when it is never shown.
                Login frm = new Login();
                // The Login dialog is shown only when user management is on.
                if (setting.useManagment)
                {
                    frm.ShowDialog();
                }
                // A form that was never shown keeps DialogResult None, so the second test is what
                // lets startup go on with management off. A cancelled login skips straight to the
                // finally and the program exits.
                if (frm.DialogResult == DialogResult.OK || setting.useManagment != true)
                {
                    // A progress message covers log and framework setup and is hidden once the
                    // version is known.
                    GUIPublic.frmpro.ShowMsg("PMT_GUAGE_INITING", "PMT_GUAGE_COMPORT");
                    // The log file sits beside the executable and stays in the static LogBase.log
                    // for the rest of the run.
                    LogBase.log = new LogBase(Path.Combine(Application.StartupPath, "ZALVOVIKLog.Log"));
                    GUIPublic.frameWork.ResetDSRState(true);
                    // AppVersion comes from the app config and is trimmed. A missing or blank key
                    // falls back to "3.61", which frmMain_Load puts into the window title.
                    GUIPublic.AppVersion = System.Configuration.ConfigurationManager.AppSettings["AppVersion"];
                    if (GUIPublic.AppVersion != null)
                        GUIPublic.AppVersion = GUIPublic.AppVersion.Trim();
                    if (GUIPublic.AppVersion == null || GUIPublic.AppVersion == "")
                        GUIPublic.AppVersion = "3.61";
                    GUIPublic.frmpro.HideMsg();
                    // Command-line arguments are treated as the path of a chart file to open
                    // before the window appears.
                    if (args != null && args.Length > 0)
                    {
                        string strFileName = "";
                        for (int i = 0; i < args.Length; i++)
                        {
                            // Joining with single spaces rebuilds a path that the command line
                            // split at its spaces. For example, args "C:\My" and "run.dsrf" give "
                            // C:\My run.dsrf", which Trim turns into "C:\My run.dsrf".
                            strFileName = strFileName + " " + args[i];
                        }
                        System.IO.FileInfo file = new System.IO.FileInfo(strFileName.Trim());
                        // The chart is opened before Run, so it is already showing when the main
                        // window first appears.
                        GUIPublic.frameWork.OpenChartView(file);
                    }
                    // Run blocks until frameWork closes; control then falls into the finally
                    // below.
                    System.Windows.Forms.Application.Run(GUIPublic.frameWork);
                }
            }
            finally
            {
                // This runs even when startup returned early or threw, so the serial link is
                // closed on every exit path. In LAN mode the port is left as it is. A start that
                // ended before dsrterm was made (e.g. no X display), or whose settings file did not
                // load, has no link, and its error goes on from here unchanged.
                if (BaseTerm.dsrterm != null && BaseTerm.dsrterm.settings != null && BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
                    BaseTerm.dsrterm.Close();
                }

                // The SMS terminal is closed only when it exists and reports Online.
                if (SmsTerm.smsterm != null)
                    if (SmsTerm.smsterm.Online) SmsTerm.smsterm.Close();
            }
		}

        /// <summary>
        /// Associates the .dsrf extension with this executable, an icon from the startup folder and
        /// a description, through FileTypeRegister. Any exception is shown as a message and not
        /// rethrown.
        /// </summary>
        public static void RegisterOwnerFileType()
        {
            try
            {
                FileTypeRegInfo reginfo = new FileTypeRegInfo(".dsrf");
                reginfo.ExePath = Application.ExecutablePath;
                reginfo.IcoPath = Application.StartupPath + @"\icon\app.icon\App_11.ico";
                reginfo.Description = "dsr file Type";
                FileTypeRegister.RegisterFileType(reginfo);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

		/// <summary>
		/// Opens the terminal settings dialog, placed using GetClientRectangle, then reloads the
		/// Config branch of the file tree.
		/// </summary>
		private void menuItemComConfig_Click(object sender, System.EventArgs e)
		{
            BaseTerm.dsrterm.Settings(GetClientRectangle());
            RefreshTree(DSRPathType.Config);
		}

		/// <summary>
		/// Loads toolbar and status-bar icons from the icon folder, fills the file tree, and sets
		/// each menu item's Checked and Visible state from dsrterm.settings. It relies on Main
		/// having created dsrterm before the form loads.
		/// </summary>
		private void frmMain_Load(object sender, System.EventArgs e)
		{
            this.imageList1.Images.Clear();
            string Iconfilename;
            string strIconExt = ".png";
            int NumberofIcon = 0;
            string iconDir = Path.Combine(Application.StartupPath,"icon");
            // When the icon folder is missing it is created and a message is shown, and the
            // toolbar gets no images for this run.
            if (!(Directory.Exists(iconDir)))
            {
                Directory.CreateDirectory(iconDir);
                LocalMsgBox.Show("MSG_TXT_ToolbarIconNotExist");
            }
            else
            {
                foreach (System.Windows.Forms.ToolBarButton ChildButton in this.toolBar1.Buttons)
                {
                    // Separators have no Tag and get no icon.
                    if (ChildButton.Style != ToolBarButtonStyle.Separator)
                    {
                        {
                            // Each button's Tag names its icon file; for example, Tag "Connect"
                            // loads icon\Connect.png. The same Tag strings drive
                            // toolBar1_ButtonClick.
                            Iconfilename =Path.Combine(iconDir, ChildButton.Tag + strIconExt);
                            if (File.Exists(Iconfilename))
                            {
                                FileStream fs_ikon = new FileStream(Iconfilename, FileMode.Open, FileAccess.Read, FileShare.None);
                                imageList1.Images.Add(Image.FromStream(fs_ikon));
                                fs_ikon.Close();
                                // The index counts only icons actually added. If the second of
                                // three buttons has no file, it gets no image and the third button
                                // gets index 1.
                                ChildButton.ImageIndex = NumberofIcon++;
                            }
                        }
                    }
                }
            }

            // Status-bar icons are optional; a missing real01 or real02 file leaves that field as
            // it was.
            string iconScPath = Path.Combine(Application.StartupPath, "icon\\StatusBar");
            if (!System.IO.Directory.Exists(iconScPath))
            {
                System.IO.Directory.CreateDirectory(iconScPath);
            }
            Iconfilename = Path.Combine(iconScPath , "real01.ico");
            if (System.IO.File.Exists(Iconfilename))
                iconReal01 = new Icon(Iconfilename);
            Iconfilename = Path.Combine(iconScPath, "real02.ico");
            if (System.IO.File.Exists(Iconfilename))
                iconReal02 = new Icon(Iconfilename);
            this.treeFileFold.Nodes.Clear();
            RefreshTree(DSRPathType.Root);
            // Calling the FileFold handler directly shows the file panel at start, as if its
            // toolbar button had been pressed.
            this.menuItemFileFold_Click(sender, e);
            // Passing false clears the route panes, since no device is connected yet.
            SetMonitorView(false);

            // LAN startup runs here, before InitLEDCOM and before any LAN connection made by
            // ConnectDSR.
            LanBase.DLLStartup();
            InitLEDCOM();
            // LicenseKeyDay is fixed at 1, so the register menu item is hidden and the title below
            // takes the non-trial form.
            int LicenseKeyDay = 1;
            if (LicenseKeyDay == 0)
            {
                this.menuItemRegister.Visible = true;
            }
            else if (LicenseKeyDay == 1)
            {
                this.menuItemRegister.Visible = false;
            }

            this.timer1.Enabled = true;
            // Title strings come from GUIPublic.rm, so they follow the UI culture set in Main.
            if (LicenseKeyDay == 0)
                this.Text = GUIPublic.rm.GetString("ABOUT_ProductName") + "(" + GUIPublic.rm.GetString("ABOUT_VersionType") + GUIPublic.AppVersion + " " + GUIPublic.rm.GetString("ABOUT_VersionType_Trial") + ")";
            else
                this.Text = GUIPublic.rm.GetString("ABOUT_ProductName") + "(" + GUIPublic.rm.GetString("ABOUT_VersionType") + " " + GUIPublic.AppVersion + ")";


            if (BaseTerm.dsrterm.settings.useSms == true)
            {
                this.menuItemUseSms.Checked = true;
                this.menuItemSMSSettings.Visible = true;
                this.menuItemSmsFmt.Visible = true;
            }
            else
            {
                this.menuItemUseSms.Checked = false;
                this.menuItemSMSSettings.Visible = false;
                this.menuItemSmsFmt.Visible = false;
            }

            // The telephone menu serves both SMS and calls, so it is shown when either is on.
            if (BaseTerm.dsrterm.settings.useSms == true || BaseTerm.dsrterm.settings.useCall == true)
            {
                this.menuItemTelephone.Visible = true;
            }
            else
            {
                this.menuItemTelephone.Visible = false;
            }

            if (BaseTerm.dsrterm.settings.useSound == true)
            {
                this.menuItemPCSound.Checked = true;
            }
            else
            {
                this.menuItemPCSound.Checked = false;
            }

            if (BaseTerm.dsrterm.settings.useCall == true)
            {
                this.menuItemUsePhone.Checked = true;
            }
            else
            {
                this.menuItemUsePhone.Checked = false;
            }
            
            // When mail is off, only the format item is hidden; the Checked state of the use-mail
            // item is not touched.
            if (BaseTerm.dsrterm.settings.useMail == true)
            {
                this.menuItemMailFmt.Visible = true;
                this.menuItemUseMail.Checked = true;
            }
            else
            {
                this.menuItemMailFmt.Visible = false;
            }
            if (BaseTerm.dsrterm.settings.useManagment == true)
            {
                this.menuItemUseUserManagment.Checked = true;
            }

            // With management off, both the user-management item and menuItem12 are hidden.
            if (BaseTerm.dsrterm.settings.useManagment == false)
            {
                this.menuItemUserManagermant.Visible = false;
                this.menuItem12.Visible = false;
            }

            if (BaseTerm.dsrterm.settings.useWebPublish == true)
            {
                this.menuItemUseWebPublish.Checked = true;
            }
            if (BaseTerm.dsrterm.settings.useWebPublish == false)
            {
                this.menuItemWEBPublishParam.Visible = false;
            }

            // For operator accounts the user-management item is disabled. With management on, the
            // management toggle itself is hidden, so the operator has no menu item to switch it
            // off.
            if (GUIPublic.gCurrentUserInfo.UserLevel == UserAccountType.ENUM_ACCOUNT_OPERATOR)
            {
                this.menuItemUserManagermant.Enabled = false;
                if (BaseTerm.dsrterm.settings.useManagment)
                {
                    this.menuItemUseUserManagment.Visible = false;
                }
                else
                {
                    this.menuItemUserManagermant.Visible = false;
                }
               
            }
            else
            {
                this.menuItemUserManagermant.Enabled = true;
                if (BaseTerm.dsrterm.settings.useManagment)
                {
                    this.menuItemUseUserManagment.Visible = true;
                }
            }



            if (BaseTerm.dsrterm.settings.useBeep == false)
            {
                this.menuItemBeep.Checked = false;
            }
            else
            {
                this.menuItemBeep.Checked = true;
            }

            if (BaseTerm.dsrterm.settings.useDataExportExcel == false)
            {
                this.menuItemDirSetting.Visible = false;
                this.menuItemExport2Excel.Checked = false;
            }
            else
            {
                this.menuItemDirSetting.Visible = true;
                this.menuItemExport2Excel.Checked = true;
            }

            // With net view off, both the net view menu item and its toolbar button are hidden.
            if (BaseTerm.dsrterm.settings.useNetView)
            {
                this.menuItemUseNet.Checked = true;
            }
            else
            {
                this.menuItemUseNet.Checked = false;
                this.menuItemNetView.Visible = false;
                this.toolBarButtonNetView.Visible = false;
            }

            if (BaseTerm.dsrterm.settings.useBeep)
            {
                this.menuItemBeep.Checked = true;
            }
            else
            {
                this.menuItemBeep.Checked = false;
            }

            // This item is only ever set to checked here; when the setting is off, it keeps its
            // designer state.
            if (BaseTerm.dsrterm.settings.useRealTimeDataCollect)
            {
                this.menuItemUseRealTimeDataSave.Checked = true;
            }
            
            // The four LAN server items are shown or hidden together with the setting.
            if (BaseTerm.dsrterm.settings.useLANServerPublish)
            {
                this.menuItemUseLANServer.Checked = true;
                this.menuItemLANPublish.Visible = true;
                this.menuItemServerParam.Visible = true;
                this.menuItemStartServer.Visible = true;
                this.menuItemStopServer.Visible = true;
            }
            else
            {
                this.menuItemUseLANServer.Checked = false;
                this.menuItemLANPublish.Visible = false;
                this.menuItemServerParam.Visible = false;
                this.menuItemStartServer.Visible = false;
                this.menuItemStopServer.Visible = false;
            }

            if (BaseTerm.dsrterm.settings.useLed)
            {
                this.menuItemUseLED.Checked = true;
                this.menuItemLEDSettings.Visible = true;
            }
            else
            {
                this.menuItemUseLED.Checked = false;
                this.menuItemLEDSettings.Visible = false;
            }

            
		}

        /// <summary>
        /// Only the false branch has any effect: it clears the route icon and the three route
        /// texts.
        /// </summary>
        private void SetMonitorView(bool bIsMonitor)
        {
            if (bIsMonitor)
            {
            
            }
            else
            {
                sbpRoute01.Icon = null;
                sbpRoute01.Text = "";
                sbpRoute02.Text = "";
                sbpRoute03.Text = "";
                
            }

        }

        /// <summary>
        /// Dispatches a toolbar click to the matching menu handler by the button's Tag. StopRecord
        /// and Wake both go to menuItemBackStandby_Click, and an unknown tag does nothing.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            switch (e.Button.Tag.ToString())
            {
                case "OpenFile":
                    this.menuItemOpenFile_Click(sender, e);
                    break;

                case "SaveFile":
                    this.menuItemSaveFile_Click(sender, e);
                    break;

                case "Property":
                    this.menuItemProperty_Click(sender, e);
                    break;

                case "FileFold":
                    this.menuItemFileFold_Click(sender, e);
                    break;

                case "Connect":
                    this.menuItemConnect_Click(sender, e);
                    break;

                case "DisConnect":
                    this.menuItemDisconnect_Click(sender, e);
                    break;

                case "StartRecord":
                    this.menuItemStartRecord_Click(sender, e);
                    break;

                case "StopRecord":
                    this.menuItemBackStandby_Click(sender, e);
                    break;

                case "Download":
                    this.menuItemDownload_Click(sender, e);
                    break;

                case "DelRecord":
                    this.menuItemDelRecord_Click(sender, e);
                    break;

                case "StartWatch":
                    this.menuItemStartWatch_Click(sender, e);
                    break;

                case "StopWatch":
                    this.menuItemStopWatch_Click(sender, e);
                    break;

                case "Config":
                    this.menuItemComConfig_Click(sender, e);
                    break;

                case "DSRClock":
                    this.menuItemDSRClock_Click(sender, e);
                    break;

                case "ScantyMode":
                    this.menuItemScantyMode_Click(sender, e);
                    break;

                case "SleepMode":
                    this.menuItemSleepMode_Click(sender, e);
                    break;

                case "Wake":
                    this.menuItemBackStandby_Click(sender, e);
                    break;

                case "NetView":
                    this.menuItemNetView_Click(sender, e);
                    break;

                case "Guide":
                    this.menuItemGuide_Click(sender, e);
                    break;

                case "QueryView":
                    this.menuItemQueryView_Click(sender, e);
                    break;

                case "MonitorView":
                    this.menuItemMonitorView_Click(sender, e);
                    break;

                case "ExitSystem":
                    this.menuItemExitSystem_Click(sender, e);
                    break;

                default:
                    break;
            }			
		}

        /// <summary>
        /// Shows frmSelectDSR and builds a DSRIDInfo from the chosen row: sub-items 1 to 4 give SN,
        /// Space, IP and port, and the mode is always LAN. It returns null on cancel, or on any
        /// exception after showing its message.
        /// </summary>
        public DSRIDInfo SelectDSR()
        {
            try
            {
                DSRIDInfo info = new DSRIDInfo();
                frmSelectDSR frmdsr = new frmSelectDSR();
                if (frmdsr.ShowDialog() == DialogResult.OK)
                {
                    info.SN = frmdsr.ivCurDSR.SubItems[1].Text;
                    info.Space = frmdsr.ivCurDSR.SubItems[2].Text;
                    info.strIP = frmdsr.ivCurDSR.SubItems[3].Text;
                    info.strPort = frmdsr.ivCurDSR.SubItems[4].Text;
                    info.eCommMode = CommMode.LAN;
                    return info;
                }
                else return null;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return null;
            }
        }

        /// <summary>
        /// Connects to the current recorder and loads its description into GUIPublic.objCollector.
        /// It returns 1 on success and -1 on failure, and reports failures to the user here. The
        /// counter i carries over to the finally, where a value above 2 (a failed open, or a state
        /// that stayed 无效) keeps the state timer from starting.
        /// </summary>
        public int ConnectDSR()
		{
			int i=0;
            bool bWasRecording = false;
            try
            {
#pragma region //连接记录仪

            if(BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
            {
                GUIPublic.frmpro.ShowMsg("PMT_GUAGE_OPENING","PMT_GUAGE_COMPORT");
                // The post-increment allows two opens. If the port stays closed, i becomes 1 and
                // then 2 with an Open each time, then the test 2<2 fails with i at 3, which the
                // next line turns into an exception. If the first Open succeeds, i stays 1.
                while( !BaseTerm.dsrterm.Online && i++<2 )
                    BaseTerm.dsrterm.Open() ;
                if(i>2) throw new Exception(GUIPublic.rm.GetString("EXP_CHT_COMMOpenFailed"));
            }

			GUIPublic.frmpro.HideMsg();
			GUIPublic.frmpro.ShowMsg("PMT_GUAGE_READING","PMT_GUAGE_WORKSTATUS");

            if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
            {
                CommandSet.TakeSysState(ref GUIPublic.objDSRState);
            }
            else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
            {
                // LAN needs an IP and a port from the chosen device. Without them the method
                // returns -1 without opening anything.
                if (GUIPublic.CurDSR.strIP == "" || GUIPublic.CurDSR.strPort == "")
                {
                    LocalMsgBox.ShowEx("MSG_TXT_ConnectDSRFailed");
                    return -1;
                }
                // The link string carries the IP and the port separated by CR LF.
                string strNetInfoEx = GUIPublic.CurDSR.strIP + "\r\n" + GUIPublic.CurDSR.strPort;
                LANCommandSet.OpenLanConnect(strNetInfoEx);
                LANCommandSet.TakeSysState(ref GUIPublic.objDSRState);
            }

			// i is reset so the state loop gets its own two tries. Because the state is tested
			// first, a valid state leaves i at 0, and i ends at 3 only when both re-reads leave
			// the state 无效.
			i=0;
              
            while(GUIPublic.objDSRState.工作状态==CWorkState.无效 && i++<2)
            {
                // A failed read tries to bring the device back. On the serial link it sends
                // TakeStopDown first, and AT+BackStandby only if that throws; every failure here
                // is swallowed so the loop can read again. In LAN mode the first inner try makes
                // no call, so a failed LAN read goes straight to the next pass.
                try
                {
                    if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                    {
                        CommandSet.TakeSysState(ref GUIPublic.objDSRState);
                    }
                    else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                    {
                        LANCommandSet.TakeSysState(ref GUIPublic.objDSRState);
                    }
                }
                catch
                {
                    try
                    {
                        if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                        {
                            CommandSet.TakeStopDown();
                        }
                    }

                    catch
                    {
                        try
                        {

                            if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                            {
                                CommandSet.SendAutoFinishCommand("AT+BackStandby", "");
                            }
                            else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                            {
                                LanBase.TakePcCommand((Int32)tagDSRCMDID.enumCmd_BackStandby, GUIPublic.CurDSR.SN, 0);
                            }
                        }
                        catch
                        {
                            
                        }
                    }
                }

            }
			
            // i is 3 here only when both re-reads left the state 无效; the exception goes to the
            // catch below.
            if (i > 2) throw new Exception(GUIPublic.rm.GetString("EXP_CHT_NotConnect"));
			GUIPublic.frmpro.ShowMsg("PMT_GUAGE_READING","PMT_GUAGE_STOREPARA");

            // Record info is read into the same state object that the 待机 check below tests.
            if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
            {
                CommandSet.TakeRecordInfo(ref GUIPublic.objDSRState);
            }
            else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
            {
                LANCommandSet.TakeRecordInfo(ref GUIPublic.objDSRState);
            }
            
#pragma endregion


			GUIPublic.frmpro.HideMsg();
            //2.读入采集器信息
            Collector objCollector = new Collector();
            // Product info is read only in 待机. Any other state leaves the device alone, clears the
            // shared collector's 序列号, warns the user and returns -1 without closing the link.
            if(GUIPublic.objDSRState.工作状态==CWorkState.待机)
            {
                if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
                    CommandSet.TakeProductInfo(ref objCollector);
                }
                else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                {
                    LANCommandSet.TakeProductInfo(ref objCollector);
                }
            }
			else
			{
                GUIPublic.objCollector.序列号 = null;
				LocalMsgBox.Show("MSG_TXT_DSRRecording");
				return -1;
			}
			//如果以前传上来记录信息，就读出来，合并
            string filename=uoWindow1.GetFileName(objCollector.序列号);
			// A saved file for this 序列号 is loaded when present. Its channels are kept only when
			// its 标识信息 matches the device; otherwise the identity is replaced, 通道集合 is cleared and
			// InitRouteSettings rebuilds the routes. With net view on, 用户名称 takes the chosen
			// device's Space in either case.
			if(System.IO.File.Exists(filename))
			{
                GUIPublic.objCollector = uoWindow1.ReadCollectorFromFile(filename);
                if (objCollector.标识信息 != GUIPublic.objCollector.标识信息)
				{
                    GUIPublic.objCollector.标识信息 = objCollector.标识信息;
                    GUIPublic.objCollector.序列号 = objCollector.序列号;
                    GUIPublic.objCollector.通道集合.Clear();
                    if (BaseTerm.dsrterm.settings.useNetView)
                    {
                        GUIPublic.objCollector.用户名称 = GUIPublic.CurDSR.Space;
                    }
                    uoWindow1.InitRouteSettings(ref GUIPublic.objCollector);
				}
                else
                {
                    if (BaseTerm.dsrterm.settings.useNetView)
                    {
                        GUIPublic.objCollector.用户名称 = GUIPublic.CurDSR.Space;
                    }
                }
			}
			else//实在不认识的仪器？？
			{
                // With no saved file, the existing shared collector object is reused: its identity
                // is overwritten, its channels are cleared and its routes are rebuilt.
                GUIPublic.objCollector.标识信息 = objCollector.标识信息;
                GUIPublic.objCollector.序列号 = objCollector.序列号;
                GUIPublic.objCollector.通道集合.Clear();
                if (BaseTerm.dsrterm.settings.useNetView)
                {
                    GUIPublic.objCollector.用户名称 = GUIPublic.CurDSR.Space;
                }
                uoWindow1.InitRouteSettings(ref GUIPublic.objCollector);
			}
            // The record and parameter sets are read only after the merge, so they go into
            // whichever collector object the merge settled on.
            if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
            {
                CommandSet.TakeRecordSet(ref GUIPublic.objCollector);
                CommandSet.TakeParamSet(ref GUIPublic.objCollector);
            }
            else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
            {
                LANCommandSet.TakeRecordSet(ref GUIPublic.objCollector);
                LANCommandSet.TakeParamSet(ref GUIPublic.objCollector);
            }
			
			//3.同步仪器时钟
			//yyMMddHHmmss
			// The format yields four-digit years. Dropping the first two characters leaves
			// "yy-MM-dd HH:mm:ss", which is the two-digit-year form the SetTime command receives.
			string t = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Substring(2);
            // The same time string goes to either link; the last argument is the resource label
            // for the command.
            if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
            {
                CommandSet.SetCommonParam("AT+SetTime={0}", t, GUIPublic.rm.GetString("CMD_SET_Time"));
            }
			else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
            {
                LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetTime, GUIPublic.CurDSR.SN,t,GUIPublic.rm.GetString("CMD_SET_Time"));
            }

            //显示通道组织
            uoWindow1.SetCollector( GUIPublic.objCollector );
            // realDataFile is set up from the same collector object that uoWindow1 now shows.
            GUIPublic.realDataFile.Init(GUIPublic.objCollector);
            
            // Watch commands become usable only when the active link reports online. Start is
            // enabled and Stop disabled, since watching has not begun.
            if( BaseTerm.dsrterm.Online && BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort )
            {
                menuItemStartWatch.Enabled = true;
                menuItemStopWatch.Enabled = false;
                toolBarButtonStartWatch.Enabled = true;
                toolBarButtonStopWatch.Enabled = false;
            }
            else if (LANCommandSet.LanOnLine && BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
            {
                menuItemStartWatch.Enabled = true;
                menuItemStopWatch.Enabled = false;
                toolBarButtonStartWatch.Enabled = true;
                toolBarButtonStopWatch.Enabled = false;
            }

            return 1;
            }
            catch (Exception err)
            {
                // On failure the serial port is closed unless the device is in 记录, in which case
                // the link is left open. LAN links are not closed here.
                if (GUIPublic.objDSRState.工作状态 != CWorkState.记录)
                {
                    if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                    {
                        if (BaseTerm.dsrterm.Online) BaseTerm.dsrterm.Close();
                    }
                }
               
                GUIPublic.frmpro.HideMsg();
                LocalMsgBox.ShowEx("MSG_TXT_ConnectDSRFailed", err.Message);
                return -1;
            }
            finally
            {
                // This runs after success and after most failures. The state timer is reset and
                // started at the device's 记录间隔, so 5 seconds gives an Interval of 5000. It is
                // skipped when i is 3, that is, when the port open or the state read failed.
                if (GUIPublic.objCollector != null && i <= 2 && !bWasRecording)
                {
                    ResetDSRState(true);
                    timerDSRState.Interval = (int)GUIPublic.objCollector.记录间隔.TotalMilliseconds;
                    timerDSRState.Start();
                }
                GUIPublic.frmpro.HideMsg();
            }
		}

        /// <summary>
        /// Runs the same connect sequence for automatic download, with more retries, no clock sync
        /// and no message when the state is not 待机. Its finally stops the state timer instead of
        /// starting it. It returns 1 on success and -1 on failure.
        /// </summary>
        public int AutoDownLoadConnectDSR()
        {
            int i = 0;
            int iConnectCount = 0;
            bool bWasRecording = false;
            try
            {
#pragma region //连接记录仪

                // The same two-open rule as ConnectDSR applies: i reaches 3 only if both Opens
                // leave the port closed.
                if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
                    GUIPublic.frmpro.ShowMsg("PMT_GUAGE_OPENING", "PMT_GUAGE_COMPORT");
                    while (!BaseTerm.dsrterm.Online && i++ < 2)
                    {
                        BaseTerm.dsrterm.Open();
                    }
                    if (i > 2) throw new Exception(GUIPublic.rm.GetString("EXP_CHT_COMMOpenFailed"));
                }

                GUIPublic.frmpro.HideMsg();
                GUIPublic.frmpro.ShowMsg("PMT_GUAGE_READING", "PMT_GUAGE_WORKSTATUS");

                //保证currentState不是无效状态
                try
                {
                    // First state read; on LAN it also opens the connection, without checking that
                    // the IP and port are filled. If it throws, one more read is tried and its
                    // failure is ignored, leaving the loop below to retry.
                    if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                    {
                        CommandSet.TakeSysState(ref GUIPublic.objDSRState);
                    }
                    else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                    {
                        string strNetInfoEx = GUIPublic.CurDSR.strIP + "\r\n" + GUIPublic.CurDSR.strPort;
                        LANCommandSet.OpenLanConnect(strNetInfoEx);
                        LANCommandSet.TakeSysState(ref GUIPublic.objDSRState);
                    }
                }
                catch
                {
                    try
                    {
                        if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                        {
                            CommandSet.TakeSysState(ref GUIPublic.objDSRState);
                        }
                        else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                        {
                            LANCommandSet.TakeSysState(ref GUIPublic.objDSRState);
                        }
                    }
                    catch
                    { }
                }

                // The loop runs only while the state is 无效, and the count is tested after the
                // state, so a valid state exits without raising it. Each failed read sends the
                // BackStandby command for the active link and, if that throws, sends it once more.
                for (iConnectCount = 0; GUIPublic.objDSRState.工作状态 == CWorkState.无效 && iConnectCount++ < 3; )
                {
                    try
                    {
                        if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                        {
                            CommandSet.TakeSysState(ref GUIPublic.objDSRState);
                        }
                        else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                        {
                            LANCommandSet.TakeSysState(ref GUIPublic.objDSRState);
                        }
                    }
                    catch
                    {
                        try
                        {
                            if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                            {
                                CommandSet.SendAutoFinishCommand("AT+BackStandby", "");
                            }
                            else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                            {
                                LanBase.TakePcCommand((Int32)tagDSRCMDID.enumCmd_BackStandby, GUIPublic.CurDSR.SN, 0);
                            }
                        }
                        catch
                        {
                            try
                            {
                                if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                                {
                                    CommandSet.SendAutoFinishCommand("AT+BackStandby", "");
                                }
                                else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                                {
                                    LanBase.TakePcCommand((Int32)tagDSRCMDID.enumCmd_BackStandby, GUIPublic.CurDSR.SN, 0);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }

                // The state reads above end with iConnectCount 4 when all three failed.
                if (iConnectCount > 3) throw new Exception(GUIPublic.rm.GetString("EXP_CHT_NotConnect"));
                GUIPublic.frmpro.ShowMsg("PMT_GUAGE_READING", "PMT_GUAGE_STOREPARA");

                //保证 设备工作状态 正常
                for (iConnectCount = 0; iConnectCount++ < 3; )
                {
                    try
                    {
                        if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                        {
                            CommandSet.TakeRecordInfo(ref GUIPublic.objDSRState);
                        }
                        else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                        {
                            LANCommandSet.TakeRecordInfo(ref GUIPublic.objDSRState);
                        }
                        iConnectCount = 3;
                    }
                    catch
                    {
                    }
                }



#pragma endregion


                GUIPublic.frmpro.HideMsg();
                //2.读入采集器信息
                Collector objCollector = new Collector();
                //1,2保证状态获取正常
                for (iConnectCount = 0; iConnectCount++ < 3; )
                {
                    // Product info follows the same pattern in 待机, and after three failed reads
                    // the code goes on with the collector as it was created. Any other state
                    // returns -1 at once, without a message.
                    if (GUIPublic.objDSRState.工作状态 == CWorkState.待机)
                    {
                        try
                        {
                            if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                            {
                                CommandSet.TakeProductInfo(ref objCollector);
                            }
                            else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                            {
                                LANCommandSet.TakeProductInfo(ref objCollector);
                            }
                            iConnectCount = 3;
                        }
                        catch
                        {
                            continue;
                        }
                    }
                    else
                    {
                        GUIPublic.objCollector.序列号 = null;
                        return -1;
                    }
                }
                
                //如果以前传上来记录信息，就读出来，合并
                string filename = uoWindow1.GetFileName(objCollector.序列号);
                // Merges with any saved file exactly as ConnectDSR does, keyed by the 序列号 just
                // read.
                if (System.IO.File.Exists(filename))
                {
                    GUIPublic.objCollector = uoWindow1.ReadCollectorFromFile(filename);
                    if (objCollector.标识信息 != GUIPublic.objCollector.标识信息)
                    {
                        GUIPublic.objCollector.标识信息 = objCollector.标识信息;
                        GUIPublic.objCollector.序列号 = objCollector.序列号;
                        GUIPublic.objCollector.通道集合.Clear();
                        if (BaseTerm.dsrterm.settings.useNetView)
                        {
                            GUIPublic.objCollector.用户名称 = GUIPublic.CurDSR.Space;
                        }
                        uoWindow1.InitRouteSettings(ref GUIPublic.objCollector);
                    }
                    else
                    {
                        if (BaseTerm.dsrterm.settings.useNetView)
                        {
                            GUIPublic.objCollector.用户名称 = GUIPublic.CurDSR.Space;
                        }
                    }
                }
                else//实在不认识的仪器？？
                {
                    GUIPublic.objCollector.标识信息 = objCollector.标识信息;
                    GUIPublic.objCollector.序列号 = objCollector.序列号;
                    GUIPublic.objCollector.通道集合.Clear();
                    if (BaseTerm.dsrterm.settings.useNetView)
                    {
                        GUIPublic.objCollector.用户名称 = GUIPublic.CurDSR.Space;
                    }
                    uoWindow1.InitRouteSettings(ref GUIPublic.objCollector);
                }
                if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
                    CommandSet.TakeRecordSet(ref GUIPublic.objCollector);
                    CommandSet.TakeParamSet(ref GUIPublic.objCollector);
                }
                else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                {
                    LANCommandSet.TakeRecordSet(ref GUIPublic.objCollector);
                    LANCommandSet.TakeParamSet(ref GUIPublic.objCollector);
                }

                //显示通道组织
                uoWindow1.SetCollector(GUIPublic.objCollector);
                GUIPublic.realDataFile.Init(GUIPublic.objCollector);

                // The watch buttons are enabled under the same link checks as in ConnectDSR.
                if (BaseTerm.dsrterm.Online && BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
                    menuItemStartWatch.Enabled = true;
                    menuItemStopWatch.Enabled = false;
                    toolBarButtonStartWatch.Enabled = true;
                    toolBarButtonStopWatch.Enabled = false;
                }
                else if (LANCommandSet.LanOnLine && BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                {
                    menuItemStartWatch.Enabled = true;
                    menuItemStopWatch.Enabled = false;
                    toolBarButtonStartWatch.Enabled = true;
                    toolBarButtonStopWatch.Enabled = false;
                }

                return 1;
            }
            catch (Exception err)
            {
                // The serial port is closed here unless the device is in 记录.
                if (GUIPublic.objDSRState.工作状态 != CWorkState.记录)
                {
                    if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                    {
                        if (BaseTerm.dsrterm.Online) BaseTerm.dsrterm.Close();
                    }
                }

                GUIPublic.frmpro.HideMsg();
                LocalMsgBox.ShowEx("MSG_TXT_ConnectDSRFailed", err.Message);
                return -1;
            }
            finally
            {
                // Same guard as in ConnectDSR, but the timer ends up stopped; here i counts only
                // serial opens.
                if (GUIPublic.objCollector != null && i <= 2 && !bWasRecording)
                {
                    ResetDSRState(true);
                    timerDSRState.Interval = (int)GUIPublic.objCollector.记录间隔.TotalMilliseconds;
                    timerDSRState.Stop();
                }
                GUIPublic.frmpro.HideMsg();
            }
        }

		/// <summary>
		/// In net view mode the user picks a device every time, and a cancel aborts. After a
		/// successful ConnectDSR, the property view and the monitor view open.
		/// </summary>
		private void menuItemConnect_Click(object sender, System.EventArgs e)
		{
            if (BaseTerm.dsrterm.settings.useNetView)
            {
                DSRIDInfo myDSR = SelectDSR();
                if (myDSR == null)
                {
                    return;
                }
                GUIPublic.CurDSR = myDSR;
            }
            
            if (ConnectDSR()!=-1)
            {
                menuItemProperty_Click(sender, e);
                menuItemMonitorView_Click(sender, e);
            }
		}

        /// <summary>
        /// Works like the connect handler, but keeps GUIPublic.CurDSR when one is already set and
        /// asks for a device only when none has been chosen.
        /// </summary>
        private void ReConnect(object sender, System.EventArgs e)
        {

            if (BaseTerm.dsrterm.settings.useNetView)
            {
                if (GUIPublic.CurDSR == null)
                {
                    DSRIDInfo myDSR = SelectDSR();
                    if (myDSR == null)
                    {
                        return;
                    }
                    GUIPublic.CurDSR = myDSR;
                }
            }

            if (ConnectDSR() != -1)
            {
                menuItemProperty_Click(sender, e);
                menuItemMonitorView_Click(sender, e);
            }
        }


        /// <summary>
        /// Connects to a given device without prompting. On success it shows the file tree,
        /// refreshes the Download branch, rebuilds route settings on the shared collector and saves
        /// through MyuoWindow1_SaveToDBClick. It returns -1 for a null device or a failed connect;
        /// the ref parameter is only read.
        /// </summary>
        public int NetConnectDsrSvr(ref DSRIDInfo myDSR)
        {
            if (myDSR == null)
            {
                return -1;
            }
            GUIPublic.CurDSR = myDSR;

            if (ConnectDSR() != -1)
            {
                // The four lines end with uoWindow1 hidden and treeFileFold shown.
                uoWindow1.Visible = true;
                treeFileFold.Visible = false;
                uoWindow1.Visible = false;
                treeFileFold.Visible = true;

                RefreshTree(DSRPathType.Download);
                uoWindow1.InitRouteSettings(ref GUIPublic.objCollector);
                this.MyuoWindow1_SaveToDBClick();

                return 1;
            }
            else return -1;
        }

		/// <summary>
		/// Saves the current collector's parameters to a .dsrp file the user chooses; the shared
		/// dialog is set up afresh each time.
		/// </summary>
		private void menuItemSaveFile_Click(object sender, System.EventArgs e)
		{
			// Download and stop watch leave the shared dialog on .dsrf and their file name.
			saveFileDialog.DefaultExt = ".dsrp";
			saveFileDialog.Filter = "DSR parameter files|*.dsrp|All files|*.*";
			saveFileDialog.FileName = "";
			// Cancel does nothing; the result of SaveCollectorToFile picks the success or failure
			// message.
			if(saveFileDialog.ShowDialog()==DialogResult.OK)
			{
                if (uoWindow1.SaveCollectorToFile(saveFileDialog.FileName))
					LocalMsgBox.Show("MSG_TXT_ParaSavedSuccess");
				else
					LocalMsgBox.Show("MSG_TXT_ParaSavedFailed");
			}
		}

		/// <summary>
		/// Opens a .dsrf chart, starting in the Download root. Errors while opening are shown
		/// instead of being thrown.
		/// </summary>
		private void menuItemOpenFile_Click(object sender, System.EventArgs e)
		{
			try
			{
				openFileDialog.InitialDirectory = GUIPublic.GetRootPath( DSRPathType.Download );
                openFileDialog.DefaultExt = ".dsrf";
				openFileDialog.Filter = "DSRFile files|*.dsrf";
			
				if(openFileDialog.ShowDialog()==DialogResult.OK)
				{
					System.IO.FileInfo file=new System.IO.FileInfo(openFileDialog.FileName);
					// Uses the same OpenChartView that Main calls for a file given on the command
					// line.
					OpenChartView(file);
				}
			}
			catch(Exception ex)
			{
				LocalMsgBox.ShowEx(ex.Message);
			}

		}

		/// <summary>
		/// Close raises the form's closing events. When this form is the one given to
		/// Application.Run, the run ends and Main's finally closes the links.
		/// </summary>
		private void menuItemExitSystem_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
