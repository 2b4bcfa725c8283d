/*
 * Drives a data recorder from the main form over either a serial port or a LAN link, with most
 * handlers branching on BaseTerm.dsrterm.settings.eCommMode and doing nothing for a mode they
 * don't handle. Settings edited in uoWindow1 go to the recorder as one command per parameter.
 * Handlers for start, stop, standby, delete and download change the recorder's state, and several
 * call ResetDSRState(true) afterwards so GUIPublic.objDSRState follows the result. Real-time
 * watching runs timerMonitor at the record interval and feeds GUIPublic.realDataFile, which
 * stopping the watch may save to a .dsrf file and then clears. Stored files or live data open in
 * the shared GUIPublic.chartQuery window, recreated whenever it has been disposed, and
 * DownLoadProc and AutoStartRecord share m_nDownLoadCommandRunningFlag.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using System.Data;
using System.Threading;
using System.Runtime.InteropServices;
using ZALRERIX.LogBase;
using ZALRERIX.FifoBase;

namespace BelvoRia
{
	public partial class frmMain : System.Windows.Forms.Form
	{
        /// <summary>
        /// Pushes the settings edited in uoWindow1 to a LAN recorder. The checks before the try
        /// return without touching the timer, while every return inside the try, such as either No
        /// answer, still runs the finally block. Each parameter is its own command sent in a fixed
        /// order; if one command throws, the later ones are not sent, so the recorder keeps only
        /// the settings sent before it.
        /// </summary>
        private void MyuoWindow1_ConfirmClick_LAN()
        {
            Collector objCollector = uoWindow1.GetCollector();
            // With no collector the user is told to connect; an invalid collector returns with no
            // message shown here.
            if (objCollector == null) { LocalMsgBox.Show("MSG_TXT_ConnectDSR"); return; }
            if (!objCollector.IsValid()) return;
            // Configuration is refused while the recorder is in the 记录 state or in the 无连接 state.
            if (GUIPublic.objDSRState.工作状态 == CWorkState.记录)
            {
                LocalMsgBox.Show("MSG_TXT_RecordingDSR");
                return;
            }
            else if (GUIPublic.objDSRState.工作状态 == CWorkState.无连接)
            {
                LocalMsgBox.Show("MSG_TXT_DisconnectDSR");
                return;
            }
            try
            {
                #region 初始化1
                {
                    // The address is passed as IP and port joined by a CR LF pair, the same form
                    // the stop and standby handlers build.
                    string Ip_Port = GUIPublic.CurDSR.strIP + "\r\n" + GUIPublic.CurDSR.strPort;
                    LANCommandSet.OpenLanConnect(Ip_Port);
                    string strOptData = "";
                    //对话框询问是否继续配置;
                    DialogResult ret = LocalMsgBox.Show("MSG_TXT_SetParameter", "MSG_CAP_Prompt",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (ret == DialogResult.No) { return; }
                    // ResetDSRState runs before 记录次数 is read, so the record-count check below sees
                    // the state it leaves.
                    ResetDSRState(true);
                    // Existing records are cleared only after a second Yes; a No here leaves both
                    // the records and every setting unchanged.
                    if (GUIPublic.objDSRState.记录次数 > 0)
                    {
                        ret = LocalMsgBox.Show("MSG_TXT_ResetWillClearAllData", "MSG_CAP_Prompt",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (ret == DialogResult.No) { return; }
                        // ClearRecord goes out before any setting is sent.
                        LANCommandSet.TakeCommand(tagDSRCMDID.enumCmd_ClearRecord, GUIPublic.CurDSR.SN,
                            GUIPublic.rm.GetString("CMD_OPT_ClearRecord"), ref strOptData);
                    }
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetRefresh, GUIPublic.CurDSR.SN,
                        objCollector.刷新间隔.ToString(), GUIPublic.rm.GetString("CMD_SET_Refresh"));
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetStoreTime, GUIPublic.CurDSR.SN,
                        objCollector.记录间隔.ToString(), GUIPublic.rm.GetString("CMD_SET_StoreTime"));
                    // Enumerated settings are sent as their integer value in text, e.g. an enum
                    // value whose underlying number is 1 is sent as "1".
                    int nT = (int)objCollector.启动方式;
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetStartMode, GUIPublic.CurDSR.SN,
                        nT.ToString(), GUIPublic.rm.GetString("CMD_SET_StartMode"));
                    nT = (int)objCollector.结束方式;
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetFinishMode, GUIPublic.CurDSR.SN,
                        nT.ToString(), GUIPublic.rm.GetString("CMD_SET_FinishMode"));
                    // Start and finish times are sent only in 定时启动 mode; Substring(2) drops the
                    // first two characters of each stored time string and throws if a string is
                    // null or shorter than two characters.
                    if (objCollector.启动方式 == CStartMode.定时启动)
                    {
                        string strBegtime, strEndtime;
                        strBegtime = objCollector.定时开始时间.Substring(2);
                        strEndtime = objCollector.定时结束时间.Substring(2);
                        LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetStartTime, GUIPublic.CurDSR.SN,
                            strBegtime, GUIPublic.rm.GetString("CMD_SET_StartTime"));
                        LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetFinishTime, GUIPublic.CurDSR.SN,
                            strEndtime, GUIPublic.rm.GetString("CMD_SET_FinishTime"));
                    }
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetStoreNum, GUIPublic.CurDSR.SN,
                        objCollector.存储点数.ToString(), GUIPublic.rm.GetString("CMD_SET_StoreNum"));
                    nT = (int)objCollector.显示模式;
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetLcdMode, GUIPublic.CurDSR.SN,
                        nT.ToString(), GUIPublic.rm.GetString("CMD_SET_LCDMode"));
                    nT = (int)objCollector.温度显示;
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetTemperUnit, GUIPublic.CurDSR.SN,
                        nT.ToString(), GUIPublic.rm.GetString("CMD_SET_TemperUnit"));
                    nT = (int)objCollector.背光控制;
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetBackLight, GUIPublic.CurDSR.SN,
                        nT.ToString(), GUIPublic.rm.GetString("CMD_SET_BackLight"));
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetBLTime, GUIPublic.CurDSR.SN,
                        objCollector.背光延时.ToString(), GUIPublic.rm.GetString("CMD_SET_BLTime"));
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetBeepTime, GUIPublic.CurDSR.SN,
                        objCollector.声音告警.ToString(), GUIPublic.rm.GetString("CMD_SET_BeepTime"));
                    nT = (int)objCollector.供电方式;
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetPowerMode, GUIPublic.CurDSR.SN,
                        nT.ToString(), GUIPublic.rm.GetString("CMD_SET_PowerMode"));
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetStartDelayTime, GUIPublic.CurDSR.SN,
                        objCollector.延时存储.ToString(), GUIPublic.rm.GetString("CMD_SET_StartDelayTime"));
                    // Alarm limits are sent per channel, with the command pair chosen by 通道类型; a
                    // channel type with no case sends nothing.
                    for (int i = 0; i < objCollector.通道集合.Count; i++)
                    {
                        switch (objCollector.通道集合[i].通道类型)
                        {
                            case CRouteType.温度:
                                {
                                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetTemperatureUpLimit, GUIPublic.CurDSR.SN,
                                        objCollector.通道集合[i].报警上限.ToString(), GUIPublic.rm.GetString("CMD_SET_TemperatureUpLimit"));
                                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetTemperatureLowLimit, GUIPublic.CurDSR.SN,
                                        objCollector.通道集合[i].报警下限.ToString(), GUIPublic.rm.GetString("CMD_SET_TemperatureLowLimit"));
                                    break;
                                }
                            case CRouteType.温度2:
                                {
                                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetTemperature2UpLimit, GUIPublic.CurDSR.SN,
                                        objCollector.通道集合[i].报警上限.ToString(), GUIPublic.rm.GetString("CMD_SET_Temperature2UpLimit"));
                                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetTemperature2LowLimit, GUIPublic.CurDSR.SN,
                                        objCollector.通道集合[i].报警下限.ToString(), GUIPublic.rm.GetString("CMD_SET_Temperature2LowLimit"));
                                    break;
                                }
                            case CRouteType.湿度:
                                {
                                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetHumidityUpLimit, GUIPublic.CurDSR.SN,
                                        objCollector.通道集合[i].报警上限.ToString(), GUIPublic.rm.GetString("CMD_SET_HumidityUpLimit"));
                                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetHumidityLowLimit, GUIPublic.CurDSR.SN,
                                        objCollector.通道集合[i].报警下限.ToString(), GUIPublic.rm.GetString("CMD_SET_HumidityLowLimit"));
                                    break;
                                }
                            case CRouteType.气压:
                                {
                                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetAirPressUpLimit, GUIPublic.CurDSR.SN,
                                        objCollector.通道集合[i].报警上限.ToString(), GUIPublic.rm.GetString("CMD_SET_AirPressUpLimit"));
                                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetAirPressLowLimit, GUIPublic.CurDSR.SN,
                                        objCollector.通道集合[i].报警下限.ToString(), GUIPublic.rm.GetString("CMD_SET_AirPressLowLimit"));
                                    break;
                                }
                            // 差压 channels send exactly the same command IDs and labels as 气压
                            // channels.
                            case CRouteType.差压:
                                {
                                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetAirPressUpLimit, GUIPublic.CurDSR.SN,
                                        objCollector.通道集合[i].报警上限.ToString(), GUIPublic.rm.GetString("CMD_SET_AirPressUpLimit"));
                                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetAirPressLowLimit, GUIPublic.CurDSR.SN,
                                        objCollector.通道集合[i].报警下限.ToString(), GUIPublic.rm.GetString("CMD_SET_AirPressLowLimit"));
                                    break;
                                }
                            // CO2 channels use the 气压 command IDs and differ only in the CO2
                            // labels passed with them.
                            case CRouteType.CO2:
                                {
                                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetAirPressUpLimit, GUIPublic.CurDSR.SN,
                                           objCollector.通道集合[i].报警上限.ToString(), GUIPublic.rm.GetString("CMD_SET_CO2UpLimit"));
                                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetAirPressLowLimit, GUIPublic.CurDSR.SN,
                                        objCollector.通道集合[i].报警下限.ToString(), GUIPublic.rm.GetString("CMD_SET_CO2LowLimit"));
                                    break;
                                }
                            default:
                                break;
                        }
                    }
                    // 下载处理 is sent last, after every channel's limits.
                    nT = (int)objCollector.下载处理;
                    LANCommandSet.TakeCommonParamCommand(tagDSRCMDID.enumCmd_SetDelAfterSend, GUIPublic.CurDSR.SN,
                        nT.ToString(), GUIPublic.rm.GetString("CMD_SET_DelAfterSend"));
                }
                #endregion
            }
            catch (Exception x)
            {
                LocalMsgBox.ShowEx(x.Message);
            }
            finally
            {
                // The interval comes from GUIPublic.objCollector, not from the local objCollector
                // taken from the window; TotalMilliseconds is truncated to int, so a 60-second
                // interval gives 60000.
                timerDSRState.Interval = (int)GUIPublic.objCollector.记录间隔.TotalMilliseconds;
                // Runs after success, failure or a No answer, so the shown state is refreshed
                // however the sequence ended.
                ResetDSRState(true);
            }
        }

        /// <summary>
        /// Routes the window's Confirm event to the serial or LAN handler by comm mode; any other
        /// mode is ignored.
        /// </summary>
        private void uoWindow1_ConfirmClick(object sender, System.EventArgs e)
        {
            if(BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
            {
                 uoWindow1_ConfirmClick_SerialPort(sender,e);
            }
            else if(BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
            {
                uoWindow1_ConfirmClick_LAN(sender, e);
            }
        }
        /// <summary>
        /// Parameterless counterpart used by MyuoWindow1_SaveToDBClick, with the same routing by
        /// comm mode.
        /// </summary>
        private void MyuoWindow1_ConfirmClick()
        {
            if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
            {
                MyuoWindow1_ConfirmClick_SerialPort();
            }
            else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
            {
                MyuoWindow1_ConfirmClick_LAN();
            }
        } 



		/// <summary>
		/// Writes GUIPublic.objCollector to the file that GetFileName builds from its 序列号. With no
		/// collector or no serial number it returns with no message, and the status bar text is set
		/// only after a successful write.
		/// </summary>
		private void uoWindow1_SaveToDBClick(object sender, System.EventArgs e)
		{
			try
			{
				if (GUIPublic.objCollector == null || GUIPublic.objCollector.序列号 == null) return;
				uoWindow1.SaveCollectorToFile(uoWindow1.GetFileName(GUIPublic.objCollector.序列号));
				sbpComm.Text = GUIPublic.rm.GetString("TXT_PHS_SavePropOK");
			}
			catch (Exception x)
			{
				LocalMsgBox.ShowEx(x.Message);
			}
		}
		/// <summary>
		/// Sends the settings to the recorder first, then writes them to file.
		/// MyuoWindow1_ConfirmClick_LAN catches its own exceptions and returns normally on a No
		/// answer, so in LAN mode the file is still written in those cases.
		/// </summary>
		private void MyuoWindow1_SaveToDBClick()
		{
			try
			{
                MyuoWindow1_ConfirmClick();
				if (GUIPublic.objCollector == null || GUIPublic.objCollector.序列号 == null) return;
				uoWindow1.SaveCollectorToFile(uoWindow1.GetFileName(GUIPublic.objCollector.序列号));
				sbpComm.Text = GUIPublic.rm.GetString("TXT_PHS_SavePropOK");
			}
			catch (Exception x)
			{
				LocalMsgBox.ShowEx(x.Message);
			}
		}
	
		
		/// <summary>
		/// The LAN link is released only if it is marked online, and the flag is cleared;
		/// DLLCleanup, StopServer and CloseLedComPort then run in every mode, in that order.
		/// </summary>
		private void frmMain_Closed(object sender, System.EventArgs e)
		{
            if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
            {
                if (LANCommandSet.LanOnLine)
                {
                    LanBase.ReleaseConnection();
                    LANCommandSet.LanOnLine = false;
                }
            }
            LanBase.DLLCleanup();
            StopServer();
            CloseLedComPort();

		}

		/// <summary>
		/// Starts real-time polling. It does nothing while GUIPublic.NetWatchState is set, and in
		/// serial mode it requires an open port, while LAN mode has no connection check here. The
		/// timer period equals the record interval, e.g. 30 seconds gives 30000 ms.
		/// </summary>
		private void  menuItemStartWatch_Click(object sender, System.EventArgs e)
		{
			try
			{
                // nEndDialFlag is reset even when one of the early returns below is taken.
                SmsCommandSet.nEndDialFlag = 0;
				if(GUIPublic.NetWatchState) 
				{
					return;
				}
                if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
                    if (!BaseTerm.dsrterm.Online)
                    {
                        LocalMsgBox.Show("MSG_TXT_SerialNotConnect");
                        return ;
                    }
                }
                timerMonitor.Interval = (int)(GUIPublic.objCollector.记录间隔.TotalMilliseconds);
                SetMonitorView(true);
                timerMonitor.Start();
                // ChartWatchState is what the disconnect handler checks to decide whether to stop
                // watching first.
                GUIPublic.ChartWatchState = true;
			}
			catch (Exception x)
			{
                // On failure in serial mode the port is closed, so a later start begins from a
                // closed port.
                if(BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
				    BaseTerm.dsrterm.Close(); 
                }
				LocalMsgBox.Show(x.ToString());
			}
		}
        /// <summary>
        /// Public entry that passes its arguments straight to the Stop Watch menu handler.
        /// </summary>
        public void StopWatchProc(object sender,System.EventArgs e)
        {
             menuItemStopWatch_Click(sender,e);
        }
		/// <summary>
		/// Stops the timer and the monitor view first, then offers to save the collected rows; the
		/// finally block clears the rows and resets the menu and toolbar whatever path is taken.
		/// </summary>
		private void menuItemStopWatch_Click(object sender, System.EventArgs e)
		{
			try
			{
				GUIPublic.ChartWatchState = false;
				timerMonitor.Stop();
				SetMonitorView(false);
                if (BaseTerm.dsrterm.settings.useRealTimeDataCollect)
                {
                    // The save prompt appears only when real-time collection is enabled and at
                    // least one row exists.
                    if ((GUIPublic.realDataFile.RowCount()) > 0)
                    {
                        if (LocalMsgBox.Show("MSG_TXT_NeedSaveRealtimeData", "MSG_CAP_Prompt", MessageBoxButtons.YesNo) == DialogResult.No)
                        {                            
                            return;
                        }
                        saveFileDialog.InitialDirectory = GUIPublic.GetDataFilePath();
                        saveFileDialog.DefaultExt = ".dsrf";
                        saveFileDialog.Filter = "DSRDownFile files|*.dsrf|All files|*.*";
                        DateTime endtime = DateTime.Now;
                        // The suggested name is the first row's time and the stop time, each as 14
                        // digits, joined by an underscore; the stop time captured here is also the
                        // one SaveRealDataToXml receives.
                        string strFileName = GUIPublic.realDataFile.GetBegTime().ToString("yyyyMMddHHmmss") + "_" +
                            endtime.ToString("yyyyMMddHHmmss");
                        saveFileDialog.FileName = strFileName;
                        // Cancelling the dialog returns without saving, and the finally block
                        // still runs.
                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            strFileName = saveFileDialog.FileName;
                        }
                        else return;
                        GUIPublic.realDataFile.SaveRealDataToXml(strFileName, endtime);
                    }
                }
            }
			catch (Exception x)
			{
				LocalMsgBox.ShowEx(x.ToString());
			}
			finally 
			{
                // Rows are cleared in every case, including a No answer or a cancelled dialog, so
                // unsaved real-time data is dropped here.
                GUIPublic.realDataFile.RowsClear();
				// Only a chart in monitor mode has its points cleared; a chart showing a stored
				// file keeps its data.
				if(!GUIPublic.chartQuery.IsDisposed && GUIPublic.chartQuery.ChartMode == ShowChartMode.MonitorMode) 
				{
					GUIPublic.chartQuery.ClearPoint();
				}

				// The menu and toolbar are set back to the idle state here; timerMonitor_Tick is
				// what switches them to the watching state.
				menuItemStartWatch.Enabled = true;
				menuItemStopWatch.Enabled = false;
				toolBarButtonStartWatch.Enabled = true;
				toolBarButtonStopWatch.Enabled = false;
			}
		}

		/// <summary>
		/// Stops watching first if active, closes the link, disposes the shared chart, then calls
		/// menuItemFileFold_Click and menuItemQueryView_Click; ResetDSRState runs in every case.
		/// </summary>
		private void menuItemDisconnect_Click(object sender, System.EventArgs e)
		{
            try
            {
                if (GUIPublic.ChartWatchState)
                {
                    menuItemStopWatch_Click(sender, e);
                }
                if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
                    // Close is called again and again until Online reports false.
                    while (BaseTerm.dsrterm.Online) 
                    {
                        BaseTerm.dsrterm.Close(); 
                    }
                }
                else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                {
                    if (LANCommandSet.LanOnLine)
                    {
                        LanBase.ReleaseConnection();
                        LANCommandSet.LanOnLine = false;
                    }
                }
				// This leaves GUIPublic.chartQuery disposed; the chart openers create a new
				// frmChart when they find it that way.
				if (!GUIPublic.chartQuery.IsDisposed) GUIPublic.chartQuery.Dispose();
				
				menuItemFileFold_Click(sender,e);
				menuItemQueryView_Click(sender,e);
            }
			catch(Exception x)
			{
                LocalMsgBox.ShowEx("MSG_TXT_CloseSerialFailed",x.Message);
			}
			finally 
			{
                ResetDSRState(true);
			}
		}
		/// <summary>
		/// Opens a stored data file in the shared chart in query mode. A missing file shows a
		/// message and refreshes the tree from the root; only the ".dsrf" extension, compared with
		/// exact case, is loaded, and any other file does nothing.
		/// </summary>
		private void OpenChartView(FileInfo fi)
		{
			try
			{
				Collector objQueryCollector = new Collector();
                if (!File.Exists(fi.FullName))
                {
                    LocalMsgBox.Show("MSG_TXT_SelectedFileNotExist");
                    RefreshTree(DSRPathType.Root);
                    return;                 
                }
				if(fi.Extension == ".dsrf")
				{
					DataSet objDataSet;
					string strPropFile;
					// 读通道属性文件
					try
					{
						// The settings file sits beside the data file: Replace swaps every ".dsrf"
						// in the full path for ".dsrpp", so a.dsrf reads a.dsrpp.
						strPropFile = fi.FullName.Replace(fi.Extension, ".dsrpp");
                        GUIPublic.frmpro.ShowMsg("PMT_GUAGE_LOADING", "PMT_GUAGE_DSRPROP");
						objQueryCollector = uoWindow1.ReadCollectorFromFile(strPropFile);
					}
					catch
					{	
						// If the settings file cannot be read, default route settings are used and
						// the serial number is set to "未知", so the data can still be charted.
						uoWindow1.InitRouteSettings(ref objQueryCollector);
						objQueryCollector.序列号 = "未知";
					}
					// 读原始数据文件
					DataFileManager objDataMgr = new DataFileManager();
					objDataMgr.Init(objQueryCollector);
					objDataSet = objDataMgr.ReadFromXml(fi.FullName);
					if(GUIPublic.chartQuery.IsDisposed) GUIPublic.chartQuery = new frmChart();
					// A failed Init or a negative uf_Refresh disposes the chart instead of showing
					// it, and the next open creates a fresh one.
					if(GUIPublic.chartQuery.Init(objQueryCollector, objDataSet, ShowChartMode.QueryMode))
					{
						if(GUIPublic.chartQuery.uf_Refresh() < 0) 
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
			}
			catch(Exception x)
			{
				LocalMsgBox.ShowEx(x.Message);
			}
			finally 
			{
				// HideMsg runs even on paths where ShowMsg was never called, such as a missing
				// file or a non-.dsrf file.
				GUIPublic.frmpro.HideMsg();
			}
		}
		/// <summary>
		/// Opens the selected tree node's file. Folder nodes and a null tag do nothing, and a tag
		/// that is not a FileSystemInfo raises an InvalidCastException that is shown to the user.
		/// </summary>
		private void menuItemQueryView_Click(object sender, System.EventArgs e)
		{
			// Get the selected node's tag
			try
			{
				FileSystemInfo objInfo = (FileSystemInfo)(GUIPublic.SelectedTreeNode.Tag);
				if (objInfo is FileInfo)
				{
					OpenChartView((FileInfo)objInfo);
				}
			}
			catch(Exception x)
			{
				LocalMsgBox.ShowEx(x.Message);
			}
			
		}

		/// <summary>
		/// Shows the live rows of GUIPublic.realDataFile in the shared chart in monitor mode, using
		/// GUIPublic.objCollector; failure handling matches OpenChartView.
		/// </summary>
		private void menuItemMonitorView_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(GUIPublic.chartQuery.IsDisposed) GUIPublic.chartQuery = new frmChart();
				DataSet objDataSet = GUIPublic.realDataFile.GetDataSet();
				if(GUIPublic.chartQuery.Init(GUIPublic.objCollector, objDataSet, ShowChartMode.MonitorMode))
				{
					if(GUIPublic.chartQuery.uf_Refresh() < 0) 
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
			catch(Exception x)
			{
				LocalMsgBox.ShowEx(x.Message);
			}
			finally 
			{
				GUIPublic.frmpro.HideMsg();
			}
		}

		#region 监测仪停止后自动启动
        /// <summary>
        /// Restarts recording after a download. In serial mode it first polls every 500 ms until
        /// m_nDownLoadCommandRunningFlag clears; count runs from 0 to 3600, so there are at most
        /// 3601 polls, about 30 minutes, before it goes on regardless. LAN mode sends one start
        /// command with no wait and no state check.
        /// </summary>
        private void AutoStartRecord()
        {
            try
            {
                if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
                    int count = 0;
                    do
                    {
                        Thread.Sleep(500);
                        // DoEvents keeps the form's message loop running during the wait.
                        Application.DoEvents();
                        if (!m_nDownLoadCommandRunningFlag)
                        {
                            break;
                        }
                    } while (count++ < 3600);
                    // A download that ended with no record saved leaves the logger stopped.
                    if (!m_nDownLoadCommandRunningFlag && m_nDownRowCnt == 0)
                        return;
                    // Up to three attempts: each reads the state and stops once it is 记录,
                    // otherwise it sends the start command. The next pass reads the state again to
                    // confirm, so a start sent on the third pass is not checked.
                    count = 0;
                    while (count++ < 3)
                    {
                        try
                        {
                            if (!BaseTerm.dsrterm.Online)
                            {
                                BaseTerm.dsrterm.Open();
                            }
                            CommandSet.TakeSysState(ref GUIPublic.objDSRState);
                            if (GUIPublic.objDSRState.工作状态 == CWorkState.记录)
                            {
                                break;
                            }
                            CommandSet.SendCommandOperator("AT+StartRecord", GUIPublic.rm.GetString("CMD_OPT_StartRecord"));
                        }
                        catch
                        {
                            // When the last error matches the CMD_ERR_RetValError text, the port
                            // is closed so the next attempt reopens it.
                            if (BaseTerm.dsrterm.GetLastError() == GUIPublic.rm.GetString("CMD_ERR_RetValError"))
                            {
                                if (BaseTerm.dsrterm.Online) BaseTerm.dsrterm.Close();
                            }
                        }
                        finally
                        {
                        }
                        continue;
                    }
                }
                else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                {
                    string strOptData = "";
                    LANCommandSet.TakeCommand(tagDSRCMDID.enumCmd_StartRecord, GUIPublic.CurDSR.SN,
                        GUIPublic.rm.GetString("CMD_OPT_StartRecord"), ref strOptData);
                }
            }
            catch (Exception x)
            {
                // As the Start Record menu does: the recorder did not start again.
                LocalMsgBox.ShowEx("MSG_TXT_StartFailed", x.Message);
            }
            finally { }
        }
		#endregion

		#region 主菜单  采集器--启动记录
		/// <summary>
		/// Starts recording, asking first when records already exist. ResetDSRState runs before the
		/// count check and again at the end, so the shown state follows the command; a No answer
		/// still reaches the finally block.
		/// </summary>
		private void menuItemStartRecord_Click(object sender, System.EventArgs e)
		{
			try
			{
                ResetDSRState(true);
                if (GUIPublic.objDSRState.记录次数 > 0)
                {
                    DialogResult ret = LocalMsgBox.Show("MSG_TXT_RestartEmptied", "MSG_CAP_Prompt",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (ret == DialogResult.No) return;
                }
                string strOptData = "";
                if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
                    CommandSet.SendCommandOperator("AT+StartRecord", GUIPublic.rm.GetString("CMD_OPT_StartRecord"));
                }
                else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                {
                    LANCommandSet.TakeCommand(tagDSRCMDID.enumCmd_StartRecord, GUIPublic.CurDSR.SN,
                        GUIPublic.rm.GetString("CMD_OPT_StartRecord"), ref strOptData);
                }
			}
			catch(Exception x)
			{
				LocalMsgBox.ShowEx("MSG_TXT_StartFailed",x.Message);
			}
			finally
			{
                ResetDSRState(true);
			}
		}

		#endregion

		#region 主菜单 采集器--停止记录
		/// <summary>
		/// Returns the recorder to standby, retrying up to three times, and reports whether a state
		/// read confirmed standby. A failed port open, a failed send, or a failed or non-待机 state
		/// read each move on to the next attempt.
		/// </summary>
		private bool StopRecordProc()
		{
			int count = 0;
			while (count++ < 3)
			{
				try
				{
                    if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                    {
                        if (!BaseTerm.dsrterm.Online)
                        {
                            BaseTerm.dsrterm.Open();
                        }
                    }
				}
				catch
				{
					// An open failure uses up one of the three attempts.
					continue;
				}
				try
				{
                    if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                    {
                        CommandSet.SendCommandOperator("AT+BackStandby", GUIPublic.rm.GetString("CMD_OPT_BackStandby"));
                    }
                    else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                    {
                        string strOptData = "";
                        string Ip_Port = GUIPublic.CurDSR.strIP + "\r\n" + GUIPublic.CurDSR.strPort;
                        LANCommandSet.OpenLanConnect(Ip_Port);
                        LANCommandSet.TakeCommand(tagDSRCMDID.enumCmd_BackStandby, GUIPublic.CurDSR.SN, 
                            GUIPublic.rm.GetString("CMD_OPT_BackStandby"), ref strOptData);
                    }
					// A fresh DSRState is filled here rather than GUIPublic.objDSRState, so the
					// shared state is not changed by this check.
					DSRState objDSRState = new DSRState();
					try
					{
                        if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                        {
                            CommandSet.TakeSysState(ref objDSRState);
                        }
                        else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                        {
                            LANCommandSet.TakeSysState(ref objDSRState);
                        }
						if (objDSRState.工作状态 == CWorkState.待机)
						{
                            break;
						}
					}
					catch
					{
						// In serial mode a CMD_ERR_RetValError reply closes the port so the next
						// attempt reopens it.
						if((BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort
                            && BaseTerm.dsrterm.GetLastError() == GUIPublic.rm.GetString("CMD_ERR_RetValError")))
						{
							BaseTerm.dsrterm.Close();
						}
                        continue;
					}
				}
				catch{}
			}

			// After a break count is 1 to 3, but once the loop condition fails it is 4 (the test 3
			// < 3 is false and still increments), so only a confirmed standby returns true.
			if (count > 3)
			{
				return false;
			}
			return true;
		}
		#endregion

		#region 主菜单  采集器_返回待机状态
		/// <summary>
		/// Sends the standby command, then reloads settings. Errors from the send are swallowed,
		/// while an open failure or an error during the reload is shown. With no serial number
		/// known, the state is set to 无连接 and the connect handler runs instead of a reload.
		/// </summary>
		private void menuItemBackStandby_Click(object sender, System.EventArgs e)
		{
            try
            {
                if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
                    if (!BaseTerm.dsrterm.Online)
                    {
                        BaseTerm.dsrterm.Open();
                    }
                }
                try
                {
                    if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                    {
                        CommandSet.SendCommandOperator("AT+BackStandby", GUIPublic.rm.GetString("CMD_OPT_BackStandby"));
                    }
                    else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                    {
                        string strOptData = "";
                        string Ip_Port = GUIPublic.CurDSR.strIP + "\r\n" + GUIPublic.CurDSR.strPort;
                        LANCommandSet.OpenLanConnect(Ip_Port);
                        LANCommandSet.TakeCommand(tagDSRCMDID.enumCmd_BackStandby, GUIPublic.CurDSR.SN, 
                            GUIPublic.rm.GetString("CMD_OPT_BackStandby"), ref strOptData);
                    }
                }
                catch { }
                if (GUIPublic.objCollector.序列号 == null)
                {
                    GUIPublic.objDSRState.工作状态 = CWorkState.无连接;
                    menuItemConnect_Click(sender,e);
                }
                else
                {
                    if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                    {
                        // Reloads the recorder's record settings into GUIPublic.objCollector, and
                        // the next lines show them in the window.
                        CommandSet.TakeRecordSet(ref GUIPublic.objCollector);
                    }
                    else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                    {
                        LANCommandSet.TakeRecordSet(ref GUIPublic.objCollector);
                    }
                    uoWindow1.SetCollector(GUIPublic.objCollector);
                    ResetDSRState(true);
                }
            }
            catch(Exception x)
            {
                LocalMsgBox.ShowEx("MSG_TXT_ReturnDesignatedState", x.Message);
            }
		}

		#endregion

		#region 主菜单  采集器_删除记录

		/// <summary>
		/// Deletes the recorder's records after a Yes and reloads its record settings. The finally
		/// block refreshes the state and pushes GUIPublic.objCollector into the window even after a
		/// No answer or a failed command.
		/// </summary>
		private void menuItemDelRecord_Click(object sender, System.EventArgs e)
		{
			try
			{
                #region 删除数据前提示
                {
                    DialogResult ret = LocalMsgBox.Show("MSG_TXT_WhetherDeleteRecord", "MSG_CAP_Prompt",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (ret == DialogResult.No) return;
                    if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                    {
                        CommandSet.SendCommandOperator("AT+ClearRecord", GUIPublic.rm.GetString("CMD_OPT_ClearRecord"));
                        CommandSet.TakeRecordSet(ref GUIPublic.objCollector);
                    }
                    else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                    {
                        string strOptData = "";
                        LANCommandSet.TakeCommand(tagDSRCMDID.enumCmd_ClearRecord, GUIPublic.CurDSR.SN,
                            GUIPublic.rm.GetString("CMD_OPT_ClearRecord"), ref strOptData);
                        LANCommandSet.TakeRecordSet(ref GUIPublic.objCollector);
                    }
                }
                #endregion
			}
			catch(Exception x)
			{
				LocalMsgBox.ShowEx("MSG_TXT_DeleteRecordFailed", x.Message);
			}
			finally
			{
                ResetDSRState(true);
                uoWindow1.SetCollector(GUIPublic.objCollector);
			}
		}
		#endregion
        #region 主菜单 采集器 校准

		private void menuItemStartCalibrate_Click(object sender, System.EventArgs e)
		{
		}
        #endregion
        #region 定时器  获取数据
        /// <summary>
        /// Fetches one real-time sample per tick. The menu and toolbar switch to the watching state
        /// only after a successful fetch; a failure is only logged, and the timer keeps running.
        /// </summary>
        private void timerMonitor_Tick(object sender, System.EventArgs e)
        {
            try
            {
                if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
                    CommandSet.TakeRealData(GUIPublic.objCollector);
                }
                else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                {
                    LANCommandSet.TakeRealData(GUIPublic.objCollector);
                }

                menuItemStartWatch.Enabled = false;
                menuItemStopWatch.Enabled = true;
                toolBarButtonStartWatch.Enabled = false;
                toolBarButtonStopWatch.Enabled = true;
            }
            catch (Exception x)
            {
                ZALRERIX.LogBase.LogBase.log.WriteLog("Real-time data retrieval failure,Reason:" + x.Message);
            }
        }

        #endregion

        #region 主菜单 采集时钟校准
        /// <summary>
        /// Centres the modal clock dialog in the client area: an 800-wide area and a 300-wide
        /// dialog place it at rect.X + 250, and the same is done vertically.
        /// </summary>
        private void menuItemDSRClock_Click(object sender, System.EventArgs e)
        {
            Rectangle rect = GetClientRectangle();
            frmCollectorClock frm = new frmCollectorClock();
            frm.Location = new Point(rect.X + (rect.Width - frm.Width) / 2, rect.Y + (rect.Height - frm.Height) / 2);
            frm.ShowDialog();
        }
        #endregion
        /// <summary>
        /// Downloads the stored records into a .dsrf file and returns the download's result. It
        /// returns -1 and clears m_nDownLoadCommandRunningFlag when there are no records, when
        /// either record time is the zero time text, or when the record interval is zero. The
        /// success path leaves the flag as it is, and an exception clears it and returns 0.
        /// </summary>
        private int DownLoadProc()
        {
            int nRet = 0;
            try
            {
                ResetDSRState(true);
                if (GUIPublic.objDSRState.记录次数 == 0)
                {
                    m_nDownLoadCommandRunningFlag = false;
                    return -1;
                }
                if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
                    CommandSet.TakeRecordSet(ref GUIPublic.objCollector);
                }
                else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                {
                    LANCommandSet.TakeRecordSet(ref GUIPublic.objCollector);
                }
                if (GUIPublic.objCollector.记录开始时间 == "0000-00-00 00:00:00"
                    || GUIPublic.objCollector.记录结束时间 == "0000-00-00 00:00:00")
                {
                    m_nDownLoadCommandRunningFlag = false;
                    return -1;
                }
                if (GUIPublic.objCollector.记录间隔.TotalSeconds == 0)
                {
                    m_nDownLoadCommandRunningFlag = false;
                    return -1;
                }
                string strPath = GUIPublic.GetDataFilePath();
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                // The name is the record start and end times, each formatted as 14 digits, joined
                // by an underscore, plus .dsrf; text that DateTime.Parse cannot read throws, and
                // the catch turns that into a 0 return.
                string strFileName = DateTime.Parse(GUIPublic.objCollector.记录开始时间).ToString("yyyyMMddHHmmss") + "_"
                    + DateTime.Parse(GUIPublic.objCollector.记录结束时间).ToString("yyyyMMddHHmmss") + ".dsrf";
                strFileName = Path.Combine(strPath, strFileName);
                // In LAN mode pending UI messages are processed before the progress display
                // starts.
                if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN) // 开始下载:
                {
                    Application.DoEvents();
                }
                GUIPublic.frmpro.StartProgress("MSG_TXT_DownLoading", 1000, 0);
                GUIPublic.dtBegDown = System.DateTime.Now;
                if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
                    nRet = CommandSet.TakeRecordData(strFileName, GUIPublic.objCollector);
                }
                else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                {
                    nRet = LANCommandSet.TakeRecordData(strFileName, GUIPublic.objCollector);
                }
                return nRet;
            }
            catch
            {
                m_nDownLoadCommandRunningFlag = false;
                return nRet;
            }
        }
	}
}
