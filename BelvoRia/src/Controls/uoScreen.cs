/*
 * Drives one monitoring tile of the network view, whose designer layout holds labels for up to
 * three channel readings with their units, a date and time, and icons for communication, battery,
 * recording and memory. A host sets DSRProp first, which sizes the per-channel SMS and mail route
 * arrays, then DSRInfo and DSRCurState, and passes each sample to AddPoint. AddPoint formats and
 * range-checks every channel, debounces limit breaches by channel position, drives the LED output
 * and three data stores, and starts or stops the one-second flashing alarm timer. A label Tag of 1
 * marks a control in alarm; the timer tick, AlarmStop and GetRealData all read these tags.
 * SaveData flushes collected rows to a file, and the IsNeedSend and SetSendCnt pairs let the host
 * drive SMS and mail notification.
 */
using System;
using System.IO;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace BelvoRia.Controls
{
    public partial class uoScreen : UserControl
    {
        /// <summary>
        /// Exposes nCommErrorCnt, which starts at 3; this class only stores and returns it.
        /// </summary>
        public int CommError
        {
            get { return nCommErrorCnt; }
            set { nCommErrorCnt = value; }
        }
        /// <summary>
        /// Exposes nCommErrorRetryDlyCnt, which starts at 20; this class only stores and returns
        /// it.
        /// </summary>
        public int CommErrorRetryDlyCnt
        {
            get { return nCommErrorRetryDlyCnt; }
            set { nCommErrorRetryDlyCnt = value; }
        }        
        /// <summary>
        /// Reads and writes the same myDSRInfo field as DSRInfo, but without updating lblName or
        /// repainting, so the shown name keeps its old text until DSRInfo or RefreshScreen is used.
        /// </summary>
        public DSRIDInfo theDsrIdInfo
        {
            get { return myDSRInfo; }
            set { myDSRInfo = value; }
        }
        /// <summary>
        /// Loads the tile's state icons from the "icon\NetView" folder under the application start
        /// path, creating the folder if it is absent. Each image is loaded only if its file exists,
        /// so a missing file leaves that field null and the matching picture or background shows
        /// nothing. Returns 1 on success, or -1 after showing the exception message; the
        /// constructor ignores this result.
        /// </summary>
        public int Init()
        {

            try
            {
                string iconPath = Path.Combine(Application.StartupPath, "icon\\NetView");
                if (!Directory.Exists(iconPath))
                {
                    Directory.CreateDirectory(iconPath);
                }
                string tempPath = Path.Combine(iconPath, "DSRSel.png");
                if (File.Exists(tempPath))
                    imgDSRSel = Image.FromFile(tempPath);
                tempPath = Path.Combine(iconPath, "DSRBox.png");
                if (File.Exists(tempPath))
                    imgDSRBox = Image.FromFile(tempPath);
                tempPath = Path.Combine(iconPath, "DSRHighBatter.png");
                if (File.Exists(tempPath))
                    imgHighBatter = Image.FromFile(tempPath);
                tempPath = Path.Combine(iconPath, "DSRLowBatter.png");
                if (File.Exists(tempPath))
                    imgLowBatter = Image.FromFile(tempPath);
                tempPath = Path.Combine(iconPath, "DSRWorked.png");
                if (File.Exists(tempPath))
                    imgWorked = Image.FromFile(tempPath);
                tempPath = Path.Combine(iconPath, "DSRStoped.png");
                if (File.Exists(tempPath))
                    imgStoped = Image.FromFile(tempPath);
                tempPath = Path.Combine(iconPath, "DSRConnected.png");
                if (File.Exists(tempPath))
                    imgConnected = Image.FromFile(tempPath);
                tempPath = Path.Combine(iconPath, "DSRDisconnected.png");
                if (File.Exists(tempPath))
                    imgDisconnected = Image.FromFile(tempPath);
                tempPath = Path.Combine(iconPath, "DSRMemoty.PNG");
                if (File.Exists(tempPath))
                    imgMemory = Image.FromFile(tempPath);
                // Saved files go under the download root; SaveData adds a subfolder per serial
                // number below it.
                mySavePath = GUIPublic.GetRootPath(DSRPathType.Download);
                // Sets the flash and sound repeat rate of timAlarm_Tick.
                timAlarm.Interval = 1000;//1s
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// InitializeComponent has to run first because Init sets the interval on the
        /// designer-created timAlarm.
        /// </summary>
        public uoScreen()
        {
            InitializeComponent();
            Init();
        }
        /// <summary>
        /// Last value given to Selected; only 0 and 1 change the background.
        /// </summary>
        private int iiselectstate;
        private Image imgDSRSel;
        private Image imgDSRBox;
        private Image imgHighBatter;
        private Image imgLowBatter;
        private Image imgWorked;
        private Image imgStoped;
        private Image imgConnected;
        private Image imgDisconnected;
        private Image imgMemory;
        private string isLastError;
        private string mySavePath;
        private SMSRoute[] mySmsRoutes;
        private MailRoute[] myMailRoutes;
        /// <summary>
        /// Three separate row stores fed by AddPoint: myRealData for the .dsrf files written by
        /// SaveData, myExcelRealData through Insert2Xls, and myPublishRealData, whose first row
        /// GetRealData reports.
        /// </summary>
        private DataFileManager myRealData = new DataFileManager();
        private DataFileManager myExcelRealData = new DataFileManager();
        private NetDataFileManager myPublishRealData = new NetDataFileManager();
        /// <summary>
        /// Holds the enum member 没属性文件 until a caller sets LastErrorCode.
        /// </summary>
        private CScreenCode numLastErrorCode = CScreenCode.没属性文件;
        private DSRState myDSRState = new DSRState();
        private DSRIDInfo myDSRInfo = new DSRIDInfo();
        private Collector myDSRProp = new Collector();
        private SmsFmtSettings mySmsFmt=new SmsFmtSettings();
        private int nCommErrorCnt = 3;
        private int nCommErrorRetryDlyCnt = 20;
        /// <summary>
        /// Consecutive-breach counters for channel positions 0, 1 and 2 respectively, advanced and
        /// cleared in AddPoint; positions beyond 2 have no counter.
        /// </summary>
        private int nTempAlarmDlyCount = 0;
        private int nHumAlarmDlyCount = 0;
        private int nAirPressAlarmDlyCount = 0;
        /// <summary>
        /// Switches read by timAlarm_Tick and AlarmStop; for a wave file to play, ibUseSound also
        /// needs myDSRInfo.m_bUseSoundAlarm equal to 1.
        /// </summary>
        public bool ibUseBeep = false;
        public bool ibUseSound = false;
        public bool ibUseCall = false;

        public string LastError
        {
            get { return isLastError; }
            set { isLastError = value; }
        }

        /// <summary>
        /// Backed by the lblIndex text, so the getter throws a FormatException if that text is not
        /// an integer; the designer default is "1".
        /// </summary>
        public int Index
        {
            get { return int.Parse(lblIndex.Text); }
            set { lblIndex.Text = value.ToString(); }
        }

        /// <summary>
        /// Stores any value, but switches the background only for 1 (imgDSRSel) and 0 (imgDSRBox);
        /// other values keep the current background.
        /// </summary>
        public int Selected
        {
            get {
                    return  iiselectstate;
                }
            set
            {
                iiselectstate = value;
                if(value == 1)
                {
                    BackgroundImage = imgDSRSel;
                }
                else if(value == 0)
                {
                    BackgroundImage = imgDSRBox;
                }
            }
        }

        /// <summary>
        /// Shows the low-battery icon only for CBatterState.低电; every other state counts as normal.
        /// The tooltip is two localized resource strings joined by a colon.
        /// </summary>
        public void RefreshBatterState()
        {
            if (myDSRState.电池状态 == CBatterState.低电)
            {
                picBatterState.Image = imgLowBatter;
                toolTip.SetToolTip(picBatterState, GUIPublic.rm.GetString("LOC_BatteryState_Prop") + ":" + GUIPublic.rm.GetString("ENUM_CBatterState_LowBat"));
            }
            else
            {
                picBatterState.Image = imgHighBatter;
                toolTip.SetToolTip(picBatterState, GUIPublic.rm.GetString("LOC_BatteryState_Prop") + ":" + GUIPublic.rm.GetString("ENUM_CBatterState_Normal"));
            }
        }

        /// <summary>
        /// Only CWorkState.记录 shows the working icon; any other work state is shown as standby.
        /// </summary>
        public void RefreshRecordState()
        {
            if (myDSRState.工作状态 == CWorkState.记录)
            {
                picRecordState.Image = imgWorked;
                toolTip.SetToolTip(picRecordState, GUIPublic.rm.GetString("LOC_WorkState_Prop") + ":" + GUIPublic.rm.GetString("ENUM_CWorkState_Record"));
            }
            else
            {
                picRecordState.Image = imgStoped;
                toolTip.SetToolTip(picRecordState, GUIPublic.rm.GetString("LOC_WorkState_Prop") + ":" + GUIPublic.rm.GetString("ENUM_CWorkState_Standby"));
            }
        }

        /// <summary>
        /// Only CCommState.在线 counts as online; every other state shows the disconnected icon.
        /// </summary>
        public void RefreshCommState()
        {
            if (myDSRState.通信状态 == CCommState.在线)
            {
                picCommState.Image = imgConnected;
                toolTip.SetToolTip(picCommState, GUIPublic.rm.GetString("LOC_CommState_Prop") + ":" + GUIPublic.rm.GetString("ENUM_CCommState_Online"));
            }
            else
            {
                picCommState.Image = imgDisconnected;
                toolTip.SetToolTip(picCommState, GUIPublic.rm.GetString("LOC_CommState_Prop") + ":" + GUIPublic.rm.GetString("ENUM_CCommState_Offline"));
            }
        }

        /// <summary>
        /// Shows the used share of 总空间 as a percentage, rounded by the "####0" format to a whole
        /// number.
        /// </summary>
        public void RefreshMemory()
        {                     			
			picMemory.Image = imgMemory;		
            // A zero total would divide by zero, so it is shown as 0% instead.
            if(myDSRState.总空间 == 0)
                lblMemory.Text = "0%";
            else
            {
                double used = (myDSRState.总空间 - myDSRState.剩余空间)/myDSRState.总空间*100;
                // While recording, usage below 1 is raised to 1, so a device that is writing data
                // never reads 0%.
                if(myDSRState.工作状态 == CWorkState.记录)
                {
                    if(used <1)
                        used = 1;
                }                
                lblMemory.Text = used.ToString("####0")+"%";
            }			
        }

        /// <summary>
        /// Assigning refreshes all four status indicators; the getter returns the same object, so
        /// changing its fields directly leaves the icons as they are until it is assigned again.
        /// </summary>
        public DSRState DSRCurState
        {
            get { return myDSRState; }
            set
            {
                myDSRState = value;
                RefreshCommState();
                RefreshBatterState();
                RefreshRecordState();
                RefreshMemory();
            }
        }

        /// <summary>
        /// Assigning updates the name label from Space and repaints; RefreshScreen reuses this
        /// setter.
        /// </summary>
        public DSRIDInfo DSRInfo
        {
            get { return myDSRInfo; }
            set 
            { 
                myDSRInfo = value;
                lblName.Text = myDSRInfo.Space;
                Refresh();
            }
        }

        /// <summary>
        /// Must be set before AddPoint, GetDSRCurStateString and the SMS or mail checks, because it
        /// allocates one fresh SMSRoute and one MailRoute per entry of 通道集合, indexed by channel
        /// position. Reassigning discards any alarm or send state held by the previous routes.
        /// </summary>
        public Collector DSRProp
        {
            get { return myDSRProp; }
            set
            {
                myDSRProp = value;
                this.mySmsRoutes = new SMSRoute[this.myDSRProp.通道集合.Count];
                for (int i = 0; i < this.myDSRProp.通道集合.Count; i++)
                {
                    this.mySmsRoutes[i] = new SMSRoute();
                }
                this.myMailRoutes = new MailRoute[this.myDSRProp.通道集合.Count];
                for (int i = 0; i < this.myDSRProp.通道集合.Count; i++)
                {
                    this.myMailRoutes[i] = new MailRoute();
                }
            }
        }

        public CScreenCode LastErrorCode
        {
            get { return numLastErrorCode; }
            set
            {
                numLastErrorCode = value;
            }
        }

        /// <summary>
        /// This format is passed to every SMS route in AddPoint and IsNeedSendSms.
        /// </summary>
        public SmsFmtSettings SmsFmt
        {
            get { return mySmsFmt; }
            set { mySmsFmt = value; }
        }

        /// <summary>
        /// Writes the rows gathered by AddPoint to a .dsrf file when real-time collection is
        /// enabled in the BaseTerm settings; the file goes in a folder named after 序列号 under
        /// mySavePath.
        /// </summary>
        public void SaveData()
        {
            bool saved = true;
            try
            {
                if (myDSRProp.序列号 == null)
                    return;
                if (BaseTerm.dsrterm.settings.useRealTimeDataCollect)
                {
                    string datapath = Path.Combine(mySavePath, myDSRProp.序列号.ToString());
                    if (!Directory.Exists(datapath))
                    {
                        Directory.CreateDirectory(datapath);
                    }
                    DateTime now = DateTime.Now;
                    // The name runs from the stored begin time to now as
                    // "yyyyMMddHHmmss_yyyyMMddHHmmss", so saves made in different seconds get
                    // different names.
                    string fileName = myRealData.GetBegTime().ToString("yyyyMMddHHmmss") + "_" + now.ToString("yyyyMMddHHmmss");
                    fileName = Path.Combine(datapath, fileName + ".dsrf");
                    // Nothing is written when no rows were collected; the finally block still
                    // clears.
                    if(myRealData.RowCount()>0)
                        myRealData.SaveRealDataToXml(fileName, now);
                }
            }
            catch (Exception e)
            {
                saved = false;
                // The failure is shown to the user, and saved stays false so the rows remain for
                // the next call.
                MessageBox.Show(e.ToString());
            }
            finally
            {
                // Runs on every path, including the early return, but a failed save keeps the rows
                // for the next save. Rows collected while recording is switched off are discarded.
                if (saved)
                    myRealData.RowsClear();
            }
        }

        /// <summary>
        /// Builds a summary "SN:…;NAME:…;" followed by an upper and a lower limit entry per
        /// channel, each ending with ';'. Units come from the current text of the unit labels, so
        /// they reflect whatever AddPoint last set.
        /// </summary>
        public string GetDSRCurStateString()
        {
            string str = GUIPublic.rm.GetString("TXT_NETLIST_SN") + ":" + DSRInfo.SN + ";" +
                         GUIPublic.rm.GetString("TXT_NETLIST_NAME") + ":" + DSRInfo.Space + ";";
            int i;
            string uplimitval,lowlimitval;
            for (i = 0; i < this.myDSRProp.通道集合.Count;i++)
            {
                uplimitval = this.myDSRProp.通道集合[i].报警上限.ToString();
                lowlimitval = this.myDSRProp.通道集合[i].报警下限.ToString();
                // Both temperature types take the temperature unit label.
                if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.温度 || this.myDSRProp.通道集合[i].通道类型 == CRouteType.温度2)
                {
                    str = str + GUIPublic.rm.GetString("TXT_NETVIEW_TEMPERATURE") + GUIPublic.rm.GetString("TXT_NETVIEW_Uplimit") + uplimitval + this.lblWDDW.Text + ";"
                              + GUIPublic.rm.GetString("TXT_NETVIEW_TEMPERATURE") + GUIPublic.rm.GetString("TXT_NETVIEW_Lowerlimit") + lowlimitval + this.lblWDDW.Text + ";";
                }
                else if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.气压)
                {
                    str = str + GUIPublic.rm.GetString("TXT_NETVIEW_AIRPRESS") + GUIPublic.rm.GetString("TXT_NETVIEW_Uplimit") + uplimitval + this.lblAirDW.Text + ";"
                              + GUIPublic.rm.GetString("TXT_NETVIEW_AIRPRESS") + GUIPublic.rm.GetString("TXT_NETVIEW_Lowerlimit") + lowlimitval + this.lblAirDW.Text + ";";
                }
                else if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.差压)
                {
                    // Pressure, differential pressure and CO2 all take lblAirDW, so the unit
                    // written is whichever of hPa, Pa or ppm AddPoint set last.
                    str = str + GUIPublic.rm.GetString("TXT_NETVIEW_DP") + GUIPublic.rm.GetString("TXT_NETVIEW_Uplimit") + uplimitval + this.lblAirDW.Text + ";"
                              + GUIPublic.rm.GetString("TXT_NETVIEW_DP") + GUIPublic.rm.GetString("TXT_NETVIEW_Lowerlimit") + lowlimitval + this.lblAirDW.Text + ";";
                }
                else if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.CO2)
                {
                    str = str + GUIPublic.rm.GetString("TXT_NETVIEW_CO2") + GUIPublic.rm.GetString("TXT_NETVIEW_Uplimit") + uplimitval + this.lblAirDW.Text + ";"
                              + GUIPublic.rm.GetString("TXT_NETVIEW_CO2") + GUIPublic.rm.GetString("TXT_NETVIEW_Lowerlimit") + lowlimitval + this.lblAirDW.Text + ";";
                }
                else
                {
                    // Any type not matched above, 湿度 included, is reported with the humidity
                    // caption and the lblSDDW unit.
                    str = str + GUIPublic.rm.GetString("TXT_NETVIEW_HUMIDITY") + GUIPublic.rm.GetString("TXT_NETVIEW_Uplimit") + uplimitval + this.lblSDDW.Text + ";"
                              + GUIPublic.rm.GetString("TXT_NETVIEW_HUMIDITY") + GUIPublic.rm.GetString("TXT_NETVIEW_Lowerlimit") + lowlimitval + this.lblSDDW.Text + ";";
                }
            }


            return str;
        }
        
        /// <summary>
        /// Takes one sample with one value per channel, in 通道集合 order, so rtVals needs at least
        /// that many entries. Each channel is formatted into its label pair, checked against its
        /// value range and alarm limits, and debounced before setting SMS and mail alarm flags.
        /// Then the LED output, the three data stores and the alarm timer are updated and labels of
        /// absent channels are hidden. Returns 1; any exception is rethrown as a new Exception
        /// carrying only the original message.
        /// </summary>
        public int AddPoint(RouteValueObject[] rtVals, DateTime dt)
        {
            try
            {
                // Once any channel's value is out of range this stays false for the rest of the
                // sample, which blocks alarms for later channels and discards the whole sample.
                bool bAllvalueNormal = true;//数据是否正常
                bool bAllThresholdNormal = true;//数据是否在阈值之内
                bool bValueInUpperLimit = true;//数据是否没超上限值
                bool bAlarm = false;//是否报警
                for (int i = 0; i < this.myDSRProp.通道集合.Count; i++)
                {
                    // Per-channel result; SMS routes get this value, while mail routes get the
                    // running bAlarm.
                    CScreenState theScreenAlarmState = CScreenState.Normal;
                    // Only CRouteType.温度 takes this branch; 温度2 is handled together with humidity
                    // below.
                    if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.温度)
                    {
                        // One decimal place, e.g. 23.46 becomes "23.5".
                        string temp = rtVals[i].Val.ToString("#######0.0");
                        // A value that formats to "-999.9" skips the range check and is handled as
                        // an in-range reading.
                        if (temp == "-999.9")
                        {
                        }
                        else if (rtVals[i].Val < -100 || rtVals[i].Val>this.myDSRProp.通道集合[i].取值上限)
                        {
                            bAllvalueNormal = false;
                        }
                        // Labels change only while every channel so far was in range, so an
                        // out-of-range temperature leaves the previous reading on screen.
                        if (bAllvalueNormal)
                        {
                            this.lblWD.Text = temp;
                            this.lblWDDW.Text = GUIPublic.GetTempUnitByCulture();
                            // Limits are strict: a value equal to 报警上限 or 报警下限 does not alarm.
                            if (rtVals[i].Val > this.myDSRProp.通道集合[i].报警上限)
                            {
                                this.lblWD.Tag = 1;
                                this.lblWDDW.Tag = 1;
                                theScreenAlarmState = CScreenState.Alarm;
                            }
                            else
                            {
                                if (rtVals[i].Val < this.myDSRProp.通道集合[i].报警下限)
                                {
                                    this.lblWD.Tag = 1;
                                    this.lblWDDW.Tag = 1;
                                    theScreenAlarmState = CScreenState.Alarm;
                                }
                                else
                                {
                                    this.lblWD.Tag = 0;
                                    this.lblWDDW.Tag = 0;
                                }
                            }
                        }
                    }
                    else if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.湿度 || this.myDSRProp.通道集合[i].通道类型 == CRouteType.温度2)
                    {                        
                        // Humidity and the second temperature share the lblSD and lblSDDW pair.
                        string hum = rtVals[i].Val.ToString("#######0.0");
                        if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.温度2)
                        {
                            if (hum == "-999.9")
                            {
                            }
                            else if (rtVals[i].Val < -100 || rtVals[i].Val > this.myDSRProp.通道集合[i].取值上限)
                            {
                                bAllvalueNormal = false;
                            }
                        }
                        else
                        {
                            // For humidity the exempt text is "-99.0" and the range runs from 取值下限
                            // to 取值上限; 温度2 uses the temperature rule with -100 as a fixed lower
                            // bound.
                            if (hum == "-99.0")
                            {
                            }
                            else if (rtVals[i].Val < this.myDSRProp.通道集合[i].取值下限 || rtVals[i].Val > this.myDSRProp.通道集合[i].取值上限)
                            {
                                bAllvalueNormal = false;
                            }
                        }
                        // This guard tests bAllThresholdNormal rather than bAllvalueNormal, so the
                        // pair is updated even for an out-of-range reading.
                        if (bAllThresholdNormal)//温度2异常时，不影响其它通道的显示内容
                        {
                            this.lblSD.Text = hum;
                            if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.温度2)
                            {
                                this.lblSDDW.Text = GUIPublic.GetTempUnitByCulture();
                                this.lblSDDW.Width = 90;
                            }
                            else
                            {
                                this.lblSDDW.Text = "%RH";
                                this.lblSDDW.Width = 90;
                            }
                            if (rtVals[i].Val > this.myDSRProp.通道集合[i].报警上限)
                            {
                                this.lblSD.Tag = 1;
                                this.lblSDDW.Tag = 1;
                                theScreenAlarmState = CScreenState.Alarm;
                            }
                            else
                            {
                                if (rtVals[i].Val < this.myDSRProp.通道集合[i].报警下限)
                                {
                                    this.lblSD.Tag = 1;
                                    this.lblSDDW.Tag = 1;
                                    theScreenAlarmState = CScreenState.Alarm;
                                }
                                else
                                {
                                    this.lblSD.Tag = 0;
                                    this.lblSDDW.Tag = 0;
                                }
                            }
                        }
                    }
                    else if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.气压)
                    {
                        // Pressure, differential pressure and CO2 share lblAirpress and lblAirDW
                        // and skip the range check; only the alarm limits apply.
                        string Airval = rtVals[i].Val.ToString("#######0.0");
                        this.lblAirpress.Text = Airval;
                        this.lblAirDW.Text = "hPa";
                        this.lblAirDW.Width = 90;
                        if (rtVals[i].Val > this.myDSRProp.通道集合[i].报警上限 || rtVals[i].Val < this.myDSRProp.通道集合[i].报警下限)
                        {
                            this.lblAirpress.Tag = 1;
                            this.lblAirDW.Tag = 1;
                            theScreenAlarmState = CScreenState.Alarm;
                        }
                        else
                        {
                            this.lblAirpress.Tag = 0;
                            this.lblAirDW.Tag = 0;
                        }
                    }
                    else if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.差压)
                    {
                        string Airval = rtVals[i].Val.ToString("#######0.0");
                        this.lblAirpress.Text = Airval;
                        this.lblAirDW.Text = "Pa";
                        this.lblAirDW.Width = 90;
                        if (rtVals[i].Val > this.myDSRProp.通道集合[i].报警上限 || rtVals[i].Val < this.myDSRProp.通道集合[i].报警下限)
                        {
                            this.lblAirpress.Tag = 1;
                            this.lblAirDW.Tag = 1;
                            theScreenAlarmState = CScreenState.Alarm;
                        }
                        else
                        {
                            this.lblAirpress.Tag = 0;
                            this.lblAirDW.Tag = 0;
                        }
                    }
                    else if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.CO2)
                    {
                        // CO2 is shown without decimals, e.g. 412.6 becomes "413".
                        string Airval = rtVals[i].Val.ToString("#######0");
                        this.lblAirpress.Text = Airval;
                        this.lblAirDW.Text = "ppm";
                        this.lblAirDW.Width = 90;
                        if (rtVals[i].Val > this.myDSRProp.通道集合[i].报警上限 || rtVals[i].Val < this.myDSRProp.通道集合[i].报警下限)
                        {
                            this.lblAirpress.Tag = 1;
                            this.lblAirDW.Tag = 1;
                            theScreenAlarmState = CScreenState.Alarm;
                        }
                        else
                        {
                            this.lblAirpress.Tag = 0;
                            this.lblAirDW.Tag = 0;
                        }
                    }                    
                    // Date and time are rewritten for every channel with the same sample time.
                    lblDate.Text = dt.ToString("yyyy.MM.dd");
                    lblTime.Text = dt.ToString("HH:mm");
                    if (theScreenAlarmState == CScreenState.Alarm)
                    {
                        // Only samples whose channels are in range so far can count toward a real
                        // alarm.
                        if (bAllvalueNormal && bAllThresholdNormal && bValueInUpperLimit)
                        {
                            bool bRealAlarm = false;
                            // Counters follow position i, not channel type, e.g. a 温度2 channel at
                            // position 1 uses nHumAlarmDlyCount. A breach at position 3 or later
                            // never sets bRealAlarm.
                            if (i == 0)
                            {
                                // A channel has to breach its limits on 3 samples in a row before
                                // a real alarm is raised; it stays raised while the breach lasts.
                                if (++this.nTempAlarmDlyCount >= 3)
                                {
                                    bRealAlarm = true;
                                }
                            }
                            else if (i == 1)
                            {
                                if (++this.nHumAlarmDlyCount >= 3)
                                {
                                    bRealAlarm = true;
                                }
                            }
                            else if (i == 2)
                            {
                                if (++this.nAirPressAlarmDlyCount >= 3)
                                {
                                    bRealAlarm = true;
                                }
                            }
                            // Route flags set here stay set until that channel is back inside its
                            // limits.
                            if (bRealAlarm)
                            {
                                bAlarm = true;
                                this.mySmsRoutes[i].IsAlarm = true;
                                this.myMailRoutes[i].IsAlarm = true;
                            }
                        }
                        else
                        {
                            // An out-of-range value clears all three counters, so every channel
                            // restarts its three-sample count.
                            bAlarm = false;
                            nTempAlarmDlyCount = 0;
                            nHumAlarmDlyCount = 0;
                            nAirPressAlarmDlyCount = 0;                           
                        }
                    }
                    else
                    {
                        // A channel back inside its limits clears only its own counter and resets
                        // both of its routes, so a later breach starts afresh.
                        if (i == 0)
                        {
                            nTempAlarmDlyCount = 0;
                        }
                        else if (i == 1)
                        {
                            nHumAlarmDlyCount = 0;
                        }
                        else if (i == 2)
                        {
                            nAirPressAlarmDlyCount = 0;
                        }
                        mySmsRoutes[i].IsAlarm = false;
                        myMailRoutes[i].IsAlarm = false;
                        mySmsRoutes[i].Reset();
                        myMailRoutes[i].Reset();                        
                    }
                    // SMS routes receive this channel's own state, while mail routes receive
                    // bAlarm as accumulated over channels 0 to i, so a mail route can see an alarm
                    // raised by an earlier channel.
                    mySmsRoutes[i].SetState(this.SmsFmt, theScreenAlarmState);
                    myMailRoutes[i].SetState(EmailSupport.myMailFmt, bAlarm);
                }
                // The LED gets the name with the temperature and humidity label text; the last
                // argument is 1 when any channel raised a real alarm.
                if (!bAlarm)
                {
                    GUIPublic.frameWork.ShowOnLed(myDSRInfo.Space, lblWD.Text, lblSD.Text, 0);
                }                
                else
                {
                    GUIPublic.frameWork.ShowOnLed(myDSRInfo.Space, lblWD.Text, lblSD.Text, 1);
                }
                // Each store is initialised from DSRProp whenever it is empty, which covers the
                // first sample and every sample after SaveData cleared myRealData.
                if (myRealData.RowCount() == 0)
                    myRealData.Init(myDSRProp);
                if (myPublishRealData.RowCount() == 0)
		        {
                    // Falls back to the display name so the publish store has a user name when it
                    // is created.
                    if (myDSRProp.用户名称==null)
                    {
                        myDSRProp.用户名称 = myDSRInfo.Space;
                    }
                    myPublishRealData.Init(myDSRProp);
                }
                if (myExcelRealData.RowCount() == 0)
                {
                    myExcelRealData.Init(myDSRProp);
                }
                try
                {
                    // Space is copied into 用户名称 on every sample whenever it is set, replacing any
                    // earlier value.
                    if (myDSRInfo.Space != null)
                    {
                        myDSRProp.用户名称 = myDSRInfo.Space;
                    }
                }
                catch { }
                //数据正常且在阈值之内，则进行数据处理,否则丢弃数据
                if (bAllvalueNormal && bAllThresholdNormal && bValueInUpperLimit)
                {
                    // Only samples with every channel in range are stored; rejected samples have
                    // still updated the display above.
                    myPublishRealData.UpdateData(rtVals, dt, myDSRState);
                    myRealData.Insert(rtVals, dt, false);
                    myExcelRealData.Insert2Xls(rtVals, dt, false);
                }
                // Starting a timer that is already running keeps it running, so flashing carries
                // on across samples while the alarm lasts.
                if (bAlarm)//表示是否报警了
                    this.timAlarm.Start();
                else
                {
                    // Tags are set to 1 first so AlarmStop restores the normal green on these six
                    // labels, including any left red by the last flash; they are then set back to
                    // 0.
                    this.lblSD.Tag = 1;//为了消除屏幕的报警条件
                    this.lblSDDW.Tag = 1;
                    this.lblWD.Tag = 1;
                    this.lblWDDW.Tag = 1;
                    this.lblAirpress.Tag = 1;
                    this.lblAirDW.Tag = 1;
                    this.AlarmStop();
                    this.lblSD.Tag = 0;
                    this.lblSDDW.Tag = 0;
                    this.lblWD.Tag = 0;
                    this.lblWDDW.Tag = 0;
                    this.lblAirpress.Tag = 0;
                    this.lblAirDW.Tag = 0;
                }

                // Fewer than three channels hides the pressure pair, and fewer than two also hides
                // the humidity pair; the temperature pair stays visible.
                if (myDSRProp.通道集合.Count < 3)
                {
                    lblAirDW.Visible = false;
                    lblAirpress.Visible = false;
                    if (myDSRProp.通道集合.Count < 2)
                    {
                        this.lblSDDW.Visible = false;  
                        this.lblSD.Visible = false;  
                    }
                    else
                    {
                        this.lblSDDW.Visible = true;
                        this.lblSD.Visible = true;  
                    }
                }
                else
                {
                    lblAirDW.Visible = true;
                    lblAirpress.Visible = true;
                    this.lblSDDW.Visible = true;
                    this.lblSD.Visible = true;  
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }            
            return 1;
        }

        /// <summary>
        /// Reports the first row of the publish store as text lines such as "Temp:23.5,1", where
        /// the trailing digit is 1 when the matching label's Tag marks an alarm. Column names come
        /// from the channel type names; battery, work state, record count and space lines follow.
        /// Returns "No RealData!" when the store is empty or no channel type matched.
        /// </summary>
        public string GetRealData()
        {
            string returnstr = "";
            if (myPublishRealData.RowCount() == 0)
            {
                returnstr = "No RealData!";
                return returnstr;
            }
            string airstr = "";
            string humstr = "";
            string tempstr = "";
            for (int i = 0; i < this.myDSRProp.通道集合.Count; i++)
            {
                string columnstr = this.myDSRProp.通道集合[i].通道类型.ToString();                
                string value = myPublishRealData.MydtDataFileProp.Rows[0][columnstr].ToString();
                // Whole numbers get ".0" appended, e.g. "24" becomes "24.0".
                if (value.IndexOf('.') == -1)
                    value = value + ".0";
                if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.温度)
                {
                    tempstr = "Temp" + ":" + value;
                    // A null Tag throws on ToString and is reported as ",0".
                    try
                    {
                        if (lblWD.Tag.ToString() == "1")
                        {
                            tempstr = tempstr + ",1";
                        }
                        else
                        {
                            tempstr = tempstr + ",0";
                        }
                    }
                    catch
                    {
                        tempstr = tempstr + ",0";
                    }
                }
                else if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.湿度)
                {
                    humstr = "HUM" + ":" + value;
                    try
                    {
                        if (lblSD.Tag.ToString() == "1")
                        {
                            humstr = humstr + ",1";
                        }
                        else
                        {
                            humstr = humstr + ",0";
                        }
                    }
                    catch
                    {
                        humstr = humstr + ",0";
                    }
                }
                else if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.温度2)
                {
                    humstr = "Temp2" + ":" + value;
                    try
                    {
                        if (lblSD.Tag.ToString() == "1")
                        {
                            humstr = humstr + ",1";
                        }
                        else
                        {
                            humstr = humstr + ",0";
                        }
                    }
                    catch
                    {
                        humstr = humstr + ",0";
                    }
                }
                else if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.气压)
                {
                    airstr = "Air" + ":" + value;
                    try
                    {
                        if (lblAirpress.Tag.ToString() == "1")
                        {
                            airstr = airstr + ",1";
                        }
                        else
                        {
                            airstr = airstr + ",0";
                        }
                    }
                    catch
                    {
                        airstr = airstr + ",0";
                    }
                }
                else if (this.myDSRProp.通道集合[i].通道类型 == CRouteType.差压)
                {
                    airstr = "DAir" + ":" + value;
                    try
                    {
                        if (lblAirpress.Tag.ToString() == "1")
                        {
                            airstr = airstr + ",1";
                        }
                        else
                        {
                            airstr = airstr + ",0";
                        }
                    }
                    catch
                    {
                        airstr = airstr + ",0";
                    }
                }
            }
            // Fixed order: temperature, then humidity or Temp2, then air, each line ending with
            // CRLF.
            if (tempstr != "")
            {
                returnstr = tempstr+"\r\n";
            }
            if (humstr != "")
            {
                returnstr = returnstr + humstr+"\r\n";
            }
            if (airstr != "")
            {
                returnstr = returnstr + airstr+"\r\n";
            }
            if (returnstr == "")
            {
                returnstr = "No RealData!";
                return returnstr;
            }
            // These columns are read by fixed names, so the publish store's first row must hold
            // 电池状态, 工作状态, 记录次数, 剩余空间 and 总空间.
            string battstr = "BatterState" + ":" + myPublishRealData.MydtDataFileProp.Rows[0]["电池状态"].ToString() + "\r\n";
            string worktate = "WorkState" + ":" + myPublishRealData.MydtDataFileProp.Rows[0]["工作状态"].ToString() + "\r\n";
            string recordnum = "RecordNum" + ":" + myPublishRealData.MydtDataFileProp.Rows[0]["记录次数"].ToString() + "\r\n";
            string remspace = "RemSpace" + ":" + myPublishRealData.MydtDataFileProp.Rows[0]["剩余空间"].ToString() + "\r\n";
            string totalspace = "TotalSpace" + ":" + myPublishRealData.MydtDataFileProp.Rows[0]["总空间"].ToString() + "\r\n";
            returnstr = returnstr + battstr + worktate + recordnum + remspace + totalspace;
            return returnstr;
        }

        /// <summary>
        /// Reassigns DSRInfo to itself to rerun its setter, refreshing the name label and
        /// repainting.
        /// </summary>
        public void RefreshScreen()
        {
            DSRInfo = DSRInfo;
        }

        /// <summary>
        /// Each tick flips every control whose Tag is 1 from the normal green to red, and from any
        /// other colour back to green, giving a one-second flash.
        /// </summary>
        private void timAlarm_Tick(object sender, EventArgs e)
        {
            foreach(Control con in Controls)
            {
                if(con.Tag != null && con.Tag.ToString() == "1")
                {
                    if(con.BackColor == Color.FromArgb(140,202,149))
                        con.BackColor = Color.Red;
                    else
                        con.BackColor = Color.FromArgb(140,202,149);
                }
            }
            //告警声音
            if (this.ibUseBeep)
                BeepSound.Beep();
            // A wave file plays only if both the tile switch and the device's m_bUseSoundAlarm are
            // on; its name comes from GUIPublic under the config root.
            if (this.ibUseSound && myDSRInfo.m_bUseSoundAlarm == 1)
            {
                WaveSoundPlay.PlayWaveSound(Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config), GUIPublic.sAlarmWaveFileName));
            }            
        }

        /// <summary>
        /// Stops the flash timer and any sound, restores green on controls still tagged 1 and sets
        /// every control's Tag to 0. Because tags are cleared, GetRealData reports no alarm until
        /// AddPoint sets them again.
        /// </summary>
        public void AlarmStop()
        {
            this.timAlarm.Stop();
            if (this.ibUseSound)
            {
                WaveSoundPlay.StopPlay();
            }
            foreach (Control con in Controls)
            {
                if (con.Tag != null && con.Tag.ToString() == "1")
                {
                    con.BackColor = Color.FromArgb(140, 202, 149);
                }
                con.Tag = 0;
            }            
        }        

        /// <summary>
        /// Forward child clicks as the tile's own Click and DoubleClick events, so handlers on the
        /// tile fire wherever inside it the user clicks.
        /// </summary>
        private void MyDoubleClick(object o, EventArgs args)
        {
            this.OnDoubleClick(args);
        }
        private void MyClick(object o, EventArgs args)
        {            
            this.OnClick(args);
        }
        /// <summary>
        /// Falls back to the culture's temperature unit when no unit text is set, then hooks every
        /// child control present at load time to the forwarders above.
        /// </summary>
        private void uoScreen_Load(object sender, EventArgs e)
        {
            if (this.lblWDDW.Text == "")
            {
                this.lblWDDW.Text = GUIPublic.GetTempUnitByCulture();
            }
            foreach (Control con in Controls)
            {
                con.DoubleClick += new EventHandler(MyDoubleClick);
                con.Click += new EventHandler(MyClick);
            }
        }

        /// <summary>
        /// True from the moment AddPoint starts the timer until AlarmStop stops it.
        /// </summary>
        public bool IsAlarmed()
        {
            return this.timAlarm.Enabled;
        }

        /// <summary>
        /// Acts only on routes flagged by the previous IsNeedSendSms call, so that call must come
        /// first and this one after sending. Does nothing unless m_bUseSmsAlarm is 1.
        /// </summary>
        public void SetSmsSendCnt(DateTime dt)
        {
            if (this.myDSRInfo.m_bUseSmsAlarm == 1)
            {
                for (int i = 0; i < this.myDSRProp.通道集合.Count; i++)
                {
                    if (this.mySmsRoutes[i].IsLastNeedSend)
                        this.mySmsRoutes[i].SetSmsSendCnt(dt);
                }
            }
        }

        /// <summary>
        /// Asks each route, with the current SMS format, whether it needs a message, caches the
        /// answer in IsLastNeedSend for SetSmsSendCnt, and returns true if any route does. Returns
        /// false without touching the routes when SMS alarms are off.
        /// </summary>
        public bool IsNeedSendSms()
        {
            bool bNeedSendSms=false;
            if (this.myDSRInfo.m_bUseSmsAlarm == 1)
            {
                for (int i = 0; i < this.myDSRProp.通道集合.Count; i++)
                {
                    this.mySmsRoutes[i].IsLastNeedSend = this.mySmsRoutes[i].IsNeedSendSms(this.SmsFmt);
                    if (this.mySmsRoutes[i].IsLastNeedSend)
                        bNeedSendSms = true;
                }
            }
            return bNeedSendSms;
        }

        /// <summary>
        /// Mail counterpart of SetSmsSendCnt, gated on m_bUseMailAlarm and driven by the flags left
        /// by IsNeedSendMail.
        /// </summary>
        public void SetMailSendCnt(DateTime dt)
        {
            if (this.myDSRInfo.m_bUseMailAlarm == 1)
            {
                for (int i = 0; i < this.myDSRProp.通道集合.Count; i++)
                {
                    if (this.myMailRoutes[i].IsLastNeedSend)
                        this.myMailRoutes[i].SetMailSendCnt(dt);
                }
            }
        }

        /// <summary>
        /// Mail counterpart of IsNeedSendSms, using EmailSupport.myMailFmt and gated on
        /// m_bUseMailAlarm.
        /// </summary>
        public bool IsNeedSendMail()
        {
            bool bNeedSendMail = false;
            if (this.myDSRInfo.m_bUseMailAlarm == 1)
            {
                for (int i = 0; i < this.myDSRProp.通道集合.Count; i++)
                {
                    this.myMailRoutes[i].IsLastNeedSend = this.myMailRoutes[i].IsNeedSendMail(EmailSupport.myMailFmt);
                    if (this.myMailRoutes[i].IsLastNeedSend)
                        bNeedSendMail = true;
                }
            }
            return bNeedSendMail;
        }
    }
}
