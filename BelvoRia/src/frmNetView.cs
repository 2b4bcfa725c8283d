using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using BelvoRia.Controls;

namespace BelvoRia
{
	/// <summary>
	/// 网络监视：one uoScreen tile for each recorder of NetDSRList.xml (uoNetList), each polled
	/// over the LAN every NetScanInterval seconds. Watch polls; Set stops polling so the list can be
	/// edited (a double-clicked row connects the main window to that recorder).
	/// </summary>
	public class frmNetView : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel pnlTool;
		private System.Windows.Forms.Button btnWatch;
		private System.Windows.Forms.Button btnSet;
		private System.Windows.Forms.Button btnRefresh;
		private System.Windows.Forms.Button btnScan;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnModify;
		private System.Windows.Forms.Button btnDelete;
		private BelvoRia.Controls.uoNetList uoNetList1;
		private System.Windows.Forms.FlowLayoutPanel pnlScreens;
		private System.Windows.Forms.Timer timerScan;
		private System.ComponentModel.IContainer components = null;

		//失败几次后视为断开，断开后隔几个扫描周期再试（uoScreen 的初值）
		private const int CommErrorCnt = 3;
		private const int CommErrorRetryDlyCnt = 20;

		/// <summary>
		/// The tiles in list order; GetObjbySN is also called from the LAN server's threads.
		/// </summary>
		private ArrayList screens = new ArrayList();
		//上次通知列表的报警状态，按序列号
		private Hashtable alarmStates = new Hashtable();
		private bool bWatching = false;
		private bool bPaused = false;

		private SmsFmtSettings mySmsFmt = new SmsFmtSettings();
		/// <summary>
		/// Rows are added here on the UI thread and sent from smsThread, both under its lock.
		/// </summary>
		private AlarmSmsManager myAlarmSmsLog = null;
		private Thread smsThread = null;

		public frmNetView()
		{
			InitializeComponent();
		}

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
			this.pnlTool = new System.Windows.Forms.Panel();
			this.btnWatch = new System.Windows.Forms.Button();
			this.btnSet = new System.Windows.Forms.Button();
			this.btnRefresh = new System.Windows.Forms.Button();
			this.btnScan = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnModify = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.uoNetList1 = new BelvoRia.Controls.uoNetList();
			this.pnlScreens = new System.Windows.Forms.FlowLayoutPanel();
			this.timerScan = new System.Windows.Forms.Timer(this.components);
			this.pnlTool.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlTool
			// 
			this.pnlTool.Controls.Add(this.btnWatch);
			this.pnlTool.Controls.Add(this.btnSet);
			this.pnlTool.Controls.Add(this.btnRefresh);
			this.pnlTool.Controls.Add(this.btnScan);
			this.pnlTool.Controls.Add(this.btnAdd);
			this.pnlTool.Controls.Add(this.btnModify);
			this.pnlTool.Controls.Add(this.btnDelete);
			this.pnlTool.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTool.Location = new System.Drawing.Point(0, 0);
			this.pnlTool.Name = "pnlTool";
			this.pnlTool.Size = new System.Drawing.Size(792, 32);
			this.pnlTool.TabIndex = 0;
			// 
			// btnWatch
			// 
			this.btnWatch.Location = new System.Drawing.Point(4, 4);
			this.btnWatch.Name = "btnWatch";
			this.btnWatch.Size = new System.Drawing.Size(80, 24);
			this.btnWatch.TabIndex = 0;
			this.btnWatch.Text = GUIPublic.rm.GetString("TXT_NETVIEW_WNDMODE_WATCH");
			this.btnWatch.Click += new System.EventHandler(this.btnWatch_Click);
			// 
			// btnSet
			// 
			this.btnSet.Location = new System.Drawing.Point(88, 4);
			this.btnSet.Name = "btnSet";
			this.btnSet.Size = new System.Drawing.Size(80, 24);
			this.btnSet.TabIndex = 1;
			this.btnSet.Text = GUIPublic.rm.GetString("TXT_NETVIEW_WNDMODE_SET");
			this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
			// 
			// btnRefresh
			// 
			this.btnRefresh.Location = new System.Drawing.Point(172, 4);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new System.Drawing.Size(80, 24);
			this.btnRefresh.TabIndex = 2;
			this.btnRefresh.Text = GUIPublic.rm.GetString("TXT_NETVIEW_RefreshDSR");
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// btnScan
			// 
			this.btnScan.Location = new System.Drawing.Point(256, 4);
			this.btnScan.Name = "btnScan";
			this.btnScan.Size = new System.Drawing.Size(96, 24);
			this.btnScan.TabIndex = 3;
			this.btnScan.Text = "Scan interval";
			this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(372, 4);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(80, 24);
			this.btnAdd.TabIndex = 4;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnModify
			// 
			this.btnModify.Location = new System.Drawing.Point(456, 4);
			this.btnModify.Name = "btnModify";
			this.btnModify.Size = new System.Drawing.Size(80, 24);
			this.btnModify.TabIndex = 5;
			this.btnModify.Text = "Modify";
			this.btnModify.Click += new System.EventHandler(this.btnModify_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(540, 4);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(80, 24);
			this.btnDelete.TabIndex = 6;
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// uoNetList1
			// 
			this.uoNetList1.Dock = System.Windows.Forms.DockStyle.Left;
			this.uoNetList1.Location = new System.Drawing.Point(0, 32);
			this.uoNetList1.Name = "uoNetList1";
			this.uoNetList1.Size = new System.Drawing.Size(260, 490);
			this.uoNetList1.TabIndex = 1;
			this.uoNetList1.RowDoubleClicked += new System.EventHandler(this.uoNetList1_RowDoubleClicked);
			this.uoNetList1.RowFocusChanged += new System.EventHandler(this.uoNetList1_RowFocusChanged);
			// 
			// pnlScreens
			// 
			this.pnlScreens.AutoScroll = true;
			this.pnlScreens.BackColor = System.Drawing.SystemColors.ControlDark;
			this.pnlScreens.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlScreens.Location = new System.Drawing.Point(260, 32);
			this.pnlScreens.Name = "pnlScreens";
			this.pnlScreens.Size = new System.Drawing.Size(532, 490);
			this.pnlScreens.TabIndex = 2;
			// 
			// timerScan
			// 
			this.timerScan.Tick += new System.EventHandler(this.timerScan_Tick);
			// 
			// frmNetView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(792, 522);
			this.Controls.Add(this.pnlScreens);
			this.Controls.Add(this.uoNetList1);
			this.Controls.Add(this.pnlTool);
			this.Name = "frmNetView";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Network View";
			this.Load += new System.EventHandler(this.frmNetView_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmNetView_FormClosed);
			this.pnlTool.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#region 供主窗体调用
		/// <summary>
		/// The tile of the recorder with this serial number, or null.
		/// </summary>
		public uoScreen GetObjbySN(string strSN)
		{
			lock (screens)
			{
				foreach (uoScreen screen in screens)
				{
					if (screen.DSRInfo.SN == strSN)
						return screen;
				}
			}
			return null;
		}

		/// <summary>
		/// true holds the polling (the automatic download uses the LAN meanwhile), false resumes it
		/// if watching.
		/// </summary>
		public void PauseMonitorTime(bool bPause)
		{
			bPaused = bPause;
			if (bPause)
				timerScan.Stop();
			else if (bWatching)
				timerScan.Start();
		}
		#endregion

		#region 监视
		private void frmNetView_Load(object sender, System.EventArgs e)
		{
			GUIPublic.frameWork.FormClosed += new FormClosedEventHandler(frameWork_FormClosed);
			try
			{
				GUIPublic.mobileDataFile.Init();
				AlarmSmsManager smsLog = new AlarmSmsManager();
				smsLog.Init();
				myAlarmSmsLog = smsLog;
			}
			catch (Exception ex)
			{
				LocalMsgBox.ShowEx(ex.Message);
			}
			CreateScreens();
			StartWatch();
		}

		/// <summary>
		/// The main window closing closes this view too, so the live data and alarm logs are saved.
		/// </summary>
		private void frameWork_FormClosed(object sender, FormClosedEventArgs e)
		{
			Close();
		}

		private void frmNetView_FormClosed(object sender, FormClosedEventArgs e)
		{
			GUIPublic.frameWork.FormClosed -= new FormClosedEventHandler(frameWork_FormClosed);
			StopWatch();
			// The log is emptied when saved: a send in progress finishes first (StopWatch ended a
			// call's wait).
			if (smsThread != null && smsThread.IsAlive)
				smsThread.Join(5000);
			try
			{
				if (myAlarmSmsLog != null)
				{
					lock (myAlarmSmsLog)
					{
						if (myAlarmSmsLog.RowCount() > 0)
							myAlarmSmsLog.SaveToXml(myAlarmSmsLog.GetSaveFileName());
					}
				}
				if (EmailSupport.myMailAlarmLog != null)
				{
					if (EmailSupport.Objmail != null)
						EmailSupport.Objmail.StopEmail();
					lock (EmailSupport.myMailAlarmLog)
					{
						if (EmailSupport.myMailAlarmLog.RowCount() > 0)
							EmailSupport.myMailAlarmLog.SaveToXml(EmailSupport.myMailAlarmLog.GetSaveFileName());
					}
					// SaveToXml empties the table: the next view reads the day's log again.
					EmailSupport.myMailAlarmLog = null;
				}
			}
			catch (Exception ex)
			{
				ZALRERIX.LogBase.LogBase.log.WriteLog(ex.Message);
			}
			foreach (uoScreen screen in screens)
				screen.Dispose();
			lock (screens)
				screens.Clear();
			if (GUIPublic.netView == this)
				GUIPublic.netView = null;
		}

		/// <summary>
		/// One tile per row of the list. The tile's properties come from the recorder's property
		/// file (DSRProperty\SN.dsrp) when there is one, else from the recorder at its first poll.
		/// </summary>
		private void CreateScreens()
		{
			foreach (uoScreen old in screens)
			{
				old.SaveData();
				old.AlarmStop();
				old.Dispose();
			}
			lock (screens)
				screens.Clear();
			alarmStates.Clear();
			pnlScreens.Controls.Clear();

			int nCount = uoNetList1.GetDataFile().Rows.Count;
			for (int i = 0; i < nCount; i++)
			{
				try
				{
					DSRIDInfo info = uoNetList1.GetRow(i);
					uoScreen screen = new uoScreen();
					screen.Name = info.SN;
					screen.Index = i + 1;
					screen.DSRInfo = info;
					screen.Selected = 0;
					screen.DSRCurState = new DSRState();
					Collector obj = ReadPropFile(info.SN);
					if (obj != null)
					{
						obj.用户名称 = info.Space;
						screen.DSRProp = obj;
						screen.LastErrorCode = CScreenCode.有属性文件;
					}
					else
						screen.LastErrorCode = CScreenCode.没属性文件;
					screen.Click += new EventHandler(screen_Click);
					screen.DoubleClick += new EventHandler(screen_DoubleClick);
					lock (screens)
						screens.Add(screen);
					alarmStates[info.SN] = false;
					pnlScreens.Controls.Add(screen);
				}
				catch (Exception ex)
				{
					LocalMsgBox.ShowEx(ex.Message);
				}
			}
		}

		private static Collector ReadPropFile(string strSN)
		{
			string fName = Path.Combine(GUIPublic.GetRootPath(DSRPathType.DSRProperty), strSN) + ".dsrp";
			if (!File.Exists(fName))
				return null;
			Stream fs = new FileStream(fName, FileMode.Open, FileAccess.Read, FileShare.Read);
			try
			{
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new CollectorBinder();
				return (Collector)bf.Deserialize(fs);
			}
			finally
			{
				fs.Close();
			}
		}

		/// <summary>
		/// Loads the alarm settings, opens what the enabled alarms send through, and starts polling.
		/// </summary>
		private void StartWatch()
		{
			BaseTerm.CommBaseTermSettings settings = BaseTerm.dsrterm.settings;
			string strConfig = GUIPublic.GetRootPath(DSRPathType.Config);
			mySmsFmt = SmsFmtSettings.LoadFromXML(Path.Combine(strConfig, GUIPublic.smsFmtSettingsFileName));
			// uoScreen.AddPoint reads the mail format whether mail alarms are on or not.
			EmailSupport.myMailFmt = MailFmtSettings.LoadFromXML(Path.Combine(strConfig, GUIPublic.mailFmtSettingsFileName));
			if (settings.useMail)
			{
				try
				{
					if (EmailSupport.myMailAlarmLog == null)
					{
						AlarmMailManager mailLog = new AlarmMailManager();
						mailLog.Init();
						EmailSupport.myMailAlarmLog = mailLog;
					}
					if (EmailSupport.Objmail == null)
						EmailSupport.Objmail = new EmailSupport();
					EmailSupport.Objmail.SetValue(ref EmailSupport.myMailFmt);
				}
				catch (Exception ex)
				{
					LocalMsgBox.ShowEx(ex.Message);
				}
			}
			if (settings.useSms || settings.useCall)
				OpenSmsPort();

			foreach (uoScreen screen in screens)
			{
				screen.SmsFmt = mySmsFmt;
				screen.ibUseBeep = settings.useBeep;
				screen.ibUseSound = settings.useSound;
				screen.ibUseCall = settings.useCall;
			}
			SmsCommandSet.nEndDialFlag = 0;
			bWatching = true;
			GUIPublic.NetWatchState = true;
			timerScan.Interval = (int)(settings.NetScanInterval * 1000);
			if (!bPaused)
				timerScan.Start();
			SetWndMode(true);
		}

		/// <summary>
		/// Stops polling, ends a voice alarm call in progress and saves each tile's live data.
		/// </summary>
		private void StopWatch()
		{
			timerScan.Stop();
			if (bWatching)
				SmsCommandSet.nEndDialFlag = 1;
			bWatching = false;
			GUIPublic.NetWatchState = false;
			foreach (uoScreen screen in screens)
			{
				screen.SaveData();
				screen.AlarmStop();
			}
			SetWndMode(false);
		}

		private void SetWndMode(bool bWatch)
		{
			btnWatch.Enabled = !bWatch;
			btnSet.Enabled = bWatch;
			btnAdd.Enabled = !bWatch;
			btnModify.Enabled = !bWatch;
			btnDelete.Enabled = !bWatch;
		}

		/// <summary>
		/// The timer is held while the tiles are polled, so a slow round never overlaps the next.
		/// </summary>
		private void timerScan_Tick(object sender, System.EventArgs e)
		{
			timerScan.Stop();
			try
			{
				PollAll();
			}
			finally
			{
				if (bWatching && !bPaused && !IsDisposed)
				{
					timerScan.Interval = (int)(BaseTerm.dsrterm.settings.NetScanInterval * 1000);
					timerScan.Start();
				}
			}
		}

		/// <summary>
		/// Polls every tile; returns false when one could not be read.
		/// </summary>
		private bool PollAll()
		{
			bool bAllOK = true;
			bool bNewSms = false;
			foreach (uoScreen screen in (ArrayList)screens.Clone())
			{
				if (!PollScreen(screen, ref bNewSms))
					bAllOK = false;
				bool bAlarmed = screen.IsAlarmed();
				if ((bool)alarmStates[screen.DSRInfo.SN] != bAlarmed)
				{
					alarmStates[screen.DSRInfo.SN] = bAlarmed;
					uoNetList1.AlarmRow(screen.DSRInfo.SN, bAlarmed);
				}
			}
			if (bNewSms && SmsTerm.smsterm != null && SmsTerm.smsterm.Online)
				StartSmsSend();
			return bAllOK;
		}

		/// <summary>
		/// One poll of one recorder: its state and reading go to the tile, and the tile's alarm
		/// decisions to the alarm logs. A recorder that fails CommErrorCnt polls in a row shows
		/// offline and is tried again only every CommErrorRetryDlyCnt polls, so a dead recorder
		/// does not hold up the others.
		/// </summary>
		private bool PollScreen(uoScreen screen, ref bool bNewSms)
		{
			if (screen.LastErrorCode == CScreenCode.尝试连接 && --screen.CommErrorRetryDlyCnt > 0)
				return false;
			DSRIDInfo info = screen.DSRInfo;
			RouteValueObject[] rtVals;
			DateTime now;
			try
			{
				LANCommandSet.OpenLanConnect(info.strIP + "\r\n" + info.strPort);
				if (screen.DSRProp.序列号 == null)
					screen.DSRProp = ReadPropDSR(info);
				DSRState state = new DSRState();
				CommandSet.FillSysState(LANCommandSet.TakeValues(tagDSRCMDID.enumCmd_TakeSysState, info.SN, GUIPublic.rm.GetString("CMD_TAK_SysState")), state);
				CommandSet.FillRecordInfo(LANCommandSet.TakeValues(tagDSRCMDID.enumCmd_cmdTakeRecordInfo, info.SN, GUIPublic.rm.GetString("CMD_TAK_RecordInfo")), state);
				Hashtable ht = LANCommandSet.TakeValues(tagDSRCMDID.enumCmd_cmdTakeRealData, info.SN, "");
				now = CommandSet.ReadingTime();
				rtVals = CommandSet.RealValues(ht, screen.DSRProp);
				screen.DSRCurState = state;
				screen.CommError = CommErrorCnt;
				screen.CommErrorRetryDlyCnt = CommErrorRetryDlyCnt;
				screen.LastErrorCode = CScreenCode.有属性文件;
				screen.LastError = "";
			}
			catch (Exception ex)
			{
				screen.LastError = info.SN + ": " + ex.Message;
				if (--screen.CommError <= 0)
				{
					screen.CommError = CommErrorCnt;
					screen.CommErrorRetryDlyCnt = CommErrorRetryDlyCnt;
					screen.LastErrorCode = CScreenCode.尝试连接;
					DSRState state = screen.DSRCurState;
					state.通信状态 = CCommState.断开;
					screen.DSRCurState = state;
				}
				return false;
			}
			try
			{
				screen.AddPoint(rtVals, now);
			}
			catch (Exception ex)
			{
				LogScreenError(screen, ex);
				return true;
			}
			BaseTerm.CommBaseTermSettings settings = BaseTerm.dsrterm.settings;
			try
			{
				if ((settings.useSms || settings.useCall) && myAlarmSmsLog != null && screen.IsNeedSendSms())
				{
					lock (myAlarmSmsLog)
					{
						myAlarmSmsLog.Insert(screen.DSRProp, info, rtVals, now, mySmsFmt);
					}
					screen.SetSmsSendCnt(now);
					bNewSms = true;
				}
			}
			catch (Exception ex)
			{
				LogScreenError(screen, ex);
			}
			try
			{
				if (settings.useMail && EmailSupport.myMailAlarmLog != null && screen.IsNeedSendMail())
				{
					// The mail thread reads and marks the log's rows under the same lock.
					lock (EmailSupport.myMailAlarmLog)
						EmailSupport.myMailAlarmLog.Insert(screen.DSRProp, info, rtVals, now, EmailSupport.myMailFmt);
					screen.SetMailSendCnt(now);
					EmailSupport.Objmail.OpenEmailAlarm(true);
				}
			}
			catch (Exception ex)
			{
				LogScreenError(screen, ex);
			}
			return true;
		}

		private static void LogScreenError(uoScreen screen, Exception ex)
		{
			screen.LastError = screen.DSRInfo.SN + ": " + ex.Message;
			ZALRERIX.LogBase.LogBase.log.WriteLog(screen.LastError);
		}

		/// <summary>
		/// The recorder's identity, its channels as the main window builds them, and its alarm
		/// limits.
		/// </summary>
		private static Collector ReadPropDSR(DSRIDInfo info)
		{
			Collector obj = new Collector();
			CommandSet.FillProductInfo(LANCommandSet.TakeValues(tagDSRCMDID.enumCmd_TakeProductInfo, info.SN, GUIPublic.rm.GetString("CMD_TAK_ProductInfo")), obj);
			GUIPublic.frameWork.InitObjRouteSettings(ref obj);
			CommandSet.FillParamSet(LANCommandSet.TakeValues(tagDSRCMDID.enumCmd_cmdTakeParamSet, info.SN, GUIPublic.rm.GetString("CMD_TAK_ParamSet")), obj);
			obj.用户名称 = info.Space;
			return obj;
		}

		#endregion

		#region 短信及语音报警
		/// <summary>
		/// Opens the modem port (SmsTerm settings) in its send mode, once.
		/// </summary>
		private bool OpenSmsPort()
		{
			try
			{
				if (SmsTerm.smsterm == null)
				{
					SmsTerm.smsterm = new SmsTerm();
					if (SmsTerm.smsterm.Init(ref GUIPublic.smsSettingsFileName) < 0)
						return false;
				}
				if (!SmsTerm.smsterm.Online)
				{
					if (!SmsTerm.smsterm.Open())
						throw new Exception(GUIPublic.rm.GetString("TXT_ERROR_SMS_PORTERR"));
					SmsCommandSet.SetCommonParam(SMSCOMMAND.SetSendMode, SmsTerm.smsterm.settings.strSMSMode == "PDU" ? 0 : 1, GUIPublic.rm.GetString("TXT_MSG_SendSMSMode"));
				}
				return true;
			}
			catch (Exception ex)
			{
				LocalMsgBox.ShowEx(ex.Message);
				return false;
			}
		}

		private void StartSmsSend()
		{
			if (smsThread == null || !smsThread.IsAlive)
			{
				smsThread = new Thread(new ThreadStart(SendSmsProc));
				smsThread.Name = "SendSmsThread";
				smsThread.IsBackground = true;
				smsThread.Start();
			}
		}

		/// <summary>
		/// Sends each waiting alarm to the numbers of the phone book marked for SMS, then calls
		/// those marked for a call (AlarmSmsManager offers calls only when calling is on).
		/// </summary>
		private void SendSmsProc()
		{
			try
			{
				DataTable dtMobile = GUIPublic.mobileDataFile.GetMobileTable();
				string strMsg = "";
				long lMsgId;
				while (BaseTerm.dsrterm.settings.useSms)
				{
					lock (myAlarmSmsLog)
					{
						lMsgId = myAlarmSmsLog.GetNextNeedSendMsg(ref strMsg);
					}
					if (lMsgId == -1)
						break;
					bool bOK = SendToMobiles(dtMobile, "发送标志", strMsg, false);
					lock (myAlarmSmsLog)
					{
						myAlarmSmsLog.SetRecordSendedCnt(lMsgId, bOK);
					}
				}
				while (true)
				{
					lock (myAlarmSmsLog)
					{
						lMsgId = myAlarmSmsLog.GetNextNeedCall(ref strMsg);
					}
					if (lMsgId == -1)
						break;
					bool bOK = SendToMobiles(dtMobile, "拨号标志", strMsg, true);
					lock (myAlarmSmsLog)
					{
						myAlarmSmsLog.SetRecordCalledCnt(lMsgId, bOK);
					}
				}
			}
			catch (Exception ex)
			{
				if (!(ex is ThreadAbortException))
					ZALRERIX.LogBase.LogBase.log.WriteLog(ex.Message);
			}
		}

		/// <summary>
		/// true when at least one number got the message or the call.
		/// </summary>
		private static bool SendToMobiles(DataTable dtMobile, string strFlagColumn, string strMsg, bool bCall)
		{
			bool bOK = false;
			SmsTerm.SmsTermSettings st = SmsTerm.smsterm.settings;
			foreach (DataRow dr in dtMobile.Rows)
			{
				if (!(dr[strFlagColumn] is bool) || !(bool)dr[strFlagColumn])
					continue;
				string strMobile = dr["分组号码"].ToString();
				try
				{
					if (bCall)
						SmsCommandSet.CallMobile(strMobile);
					else
						SmsCommandSet.SendContext(st.SmsCenterNO, strMobile, strMsg, st.strSMSMode, st.strCountryCode);
					bOK = true;
				}
				catch (Exception ex)
				{
					ZALRERIX.LogBase.LogBase.log.WriteLog(GUIPublic.rm.GetString("TXT_MSG_SMSSendFail") + " " + strMobile + ": " + ex.Message);
				}
			}
			return bOK;
		}
		#endregion

		#region 界面
		private void btnWatch_Click(object sender, System.EventArgs e)
		{
			// The list may have been edited in Set mode.
			CreateScreens();
			StartWatch();
		}

		private void btnSet_Click(object sender, System.EventArgs e)
		{
			StopWatch();
		}

		private void btnRefresh_Click(object sender, System.EventArgs e)
		{
			bool bWasWatching = bWatching;
			bool bOK = false;
			try
			{
				GUIPublic.frmpro.ShowMsg("TXT_NETVIEW_RefreshWaiting");
				StopWatch();
				CreateScreens();
				bOK = PollAll();
			}
			catch (Exception ex)
			{
				ZALRERIX.LogBase.LogBase.log.WriteLog(ex.Message);
			}
			finally
			{
				GUIPublic.frmpro.HideMsg();
			}
			if (bOK)
				LocalMsgBox.Show("TXT_NETVIEW_RefreshOK");
			else
			{
				string strErr = "";
				foreach (uoScreen screen in screens)
				{
					if (screen.LastError != null && screen.LastError != "")
						strErr = strErr + "\r\n" + screen.LastError;
				}
				LocalMsgBox.ShowEx("TXT_NETVIEW_RefreshFail", strErr);
			}
			if (bWasWatching)
				StartWatch();
		}

		private void btnScan_Click(object sender, System.EventArgs e)
		{
			// The next poll takes the new interval.
			frmNetScan objfrmNetScan = new frmNetScan();
			objfrmNetScan.ShowDialog();
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			try
			{
				DSRIDInfo did = uoNetList1.AddDSR();
				if (did != null)
					uoNetList1.SelectRow(did.SN);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void btnModify_Click(object sender, System.EventArgs e)
		{
			try
			{
				DSRIDInfo did = uoNetList1.ModifyDSR();
				if (did != null)
					uoNetList1.SelectRow(did.SN);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				uoNetList1.DeleteDSR();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// The selected row's tile is shown selected.
		/// </summary>
		private void uoNetList1_RowFocusChanged(object sender, System.EventArgs e)
		{
			string strSN = uoNetList1.GetSelectedSN();
			foreach (uoScreen screen in screens)
			{
				if (screen.DSRInfo.SN == strSN)
				{
					screen.Selected = 1;
					pnlScreens.ScrollControlIntoView(screen);
				}
				else
					screen.Selected = 0;
			}
		}

		/// <summary>
		/// In Set mode the main window connects to the recorder and saves its property file, which
		/// its tile reads.
		/// </summary>
		private void uoNetList1_RowDoubleClicked(object sender, System.EventArgs e)
		{
			if (bWatching)
				return;
			string strSN = uoNetList1.GetSelectedSN();
			for (int i = 0; i < uoNetList1.GetDataFile().Rows.Count; i++)
			{
				DSRIDInfo info = uoNetList1.GetRow(i);
				if (info.SN == strSN)
				{
					info.eCommMode = CommMode.LAN;
					GUIPublic.frameWork.NetConnectDsrSvr(ref info);
					return;
				}
			}
		}

		private void screen_Click(object sender, System.EventArgs e)
		{
			uoNetList1.SelectRow(((uoScreen)sender).DSRInfo.SN);
		}

		/// <summary>
		/// Silences the tile until its next alarm.
		/// </summary>
		private void screen_DoubleClick(object sender, System.EventArgs e)
		{
			((uoScreen)sender).AlarmStop();
		}
		#endregion
	}
}
