/*
 * Runs the recorder jobs of the main window end to end: connect, port settings, choosing a
 * networked recorder, writing parameters, record control, download, live watch and the scheduled
 * download. It also covers time-out, mismatched and error replies. A RecorderStandIn answers on a
 * pty and a TCP port. Tests set BaseTerm.dsrterm.settings on the UI thread through App.Run, click
 * handlers by name with App.Click, and answer the dialogs those open with Answers. Value reads
 * back what the recorder holds, so each test checks both the GUIPublic state and the recorder's
 * own, and disconnects in finally because the connection is shared.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BelvoRia.Tests
{
    /// <summary>
    /// The serial recorder jobs through the main window's handlers against the recorder stand-in
    /// on a pty.
    /// </summary>
    public class SerialRecorderTests
    {
        [Fact]
        public void ConnectReadsTheRecordersStateAndIdentity()
        {
            using (RecorderStandIn rec = new RecorderStandIn("DSR0001:TH"))
            {
                App.Ensure();
                // The recorder type's picture in the program's icon folder.
                string icon = Path.Combine(App.Dir, "icon", "app.icon", "TH.png");
                // The icon folder may not exist yet in a fresh application directory.
                Directory.CreateDirectory(Path.GetDirectoryName(icon));
                // A 3 by 2 size, so the panel picture's size shows it was read from this file.
                using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(3, 2))
                    b.Save(icon, System.Drawing.Imaging.ImageFormat.Png);
                App.Run(() =>
                {
                    // Settings are changed on the UI thread; with net view off, the connect talks
                    // to the recorder on the pty directly.
                    BaseTerm.dsrterm.settings.port = rec.Pty;
                    BaseTerm.dsrterm.settings.useNetView = false;
                    BaseTerm.dsrterm.settings.eCommMode = CommMode.SerialPort;
                });
                App.Click("menuItemConnect_Click");
                // A good connect leaves the state online and idle, and copies into objCollector
                // the serial number and type DSR0001:TH reports.
                Assert.Equal(CCommState.在线, GUIPublic.objDSRState.通信状态);
                Assert.Equal(CWorkState.待机, GUIPublic.objDSRState.工作状态);
                Assert.Equal("DSR0001", GUIPublic.objCollector.序列号);
                Assert.Equal("TH", GUIPublic.objCollector.标识信息);
                // The property panel's state grid shows the state read, its title the picture.
                Assert.Same(GUIPublic.objDSRState, App.Run(() => App.Field<uoWindow>(GUIPublic.frameWork, "uoWindow1").GetDSRState()));
                System.Drawing.Image picture = App.Run(() => App.Field<uoWindow>(GUIPublic.frameWork, "uoWindow1").WDSRIcon);
                // The icon is removed before the size check so it is not left behind for other
                // tests.
                File.Delete(icon);
                Assert.Equal(new System.Drawing.Size(3, 2), picture.Size);
                App.Click("menuItemDisconnect_Click");
            }
        }

        /// <summary>
        /// A dialog step: its OK/Save/Open button, as the user clicks it.
        /// </summary>
        static void Accept(Form f)
        {
            (f.AcceptButton ?? App.Field<Button>(f, "btnOK")).PerformClick();
        }

        /// <summary>
        /// The connect shared by the tests below: it points the port at the pty and asserts the
        /// connect reached the online state. With netView on, the connect opens the net list
        /// dialog, which the caller must answer.
        /// </summary>
        static void Connect(RecorderStandIn rec, bool netView = false)
        {
            App.Ensure();
            App.Run(() =>
            {
                BaseTerm.dsrterm.settings.port = rec.Pty;
                BaseTerm.dsrterm.settings.useNetView = netView;
                BaseTerm.dsrterm.settings.eCommMode = CommMode.SerialPort;
            });
            App.Click("menuItemConnect_Click");
            Assert.Equal(CCommState.在线, GUIPublic.objDSRState.通信状态);
        }

        static string Value(RecorderStandIn rec, string cmd, string key)
        {
            // Commands go to DSR0001 only; the reply is scanned line by line for key=value, giving
            // null when the key is absent.
            foreach (string line in rec.Send("@DSR0001!" + cmd).Split('\n'))
                if (line.StartsWith(key + "="))
                    return line.Substring(key.Length + 1);
            return null;
        }

        [Fact]
        public void ComConfigSavesThePortSettings()
        {
            App.Ensure();
            // The port dialog saves the settings to this file in the Config folder, where the
            // asserts read them back.
            string file = Path.Combine(App.Dir, "DSRTree", "Config", GUIPublic.settingsFileName);
            // The current port is read first so the finally block can put it back; the baud rate
            // and time-out are set there to 9600 and 3000.
            string port = App.Run(() => BaseTerm.dsrterm.settings.port);
            try
            {
                using (Answers.Do(f =>
                {
                    App.Field<ComboBox>(f, "cboPort").Text = "/tmp/ttyH8";
                    App.Field<ComboBox>(f, "cboBaud").Text = "19200";
                    App.Field<NumericUpDown>(f, "numTimeOut").Value = 4000;
                    Accept(f);
                }))
                    App.Click("menuItemComConfig_Click");
                // Each value appears as an XML element named after its settings field.
                string xml = File.ReadAllText(file);
                Assert.Contains("<port>/tmp/ttyH8</port>", xml);
                Assert.Contains("<baudRate>19200</baudRate>", xml);
                Assert.Contains("<SendCmdTimeOut>4000</SendCmdTimeOut>", xml);
            }
            finally
            {
                App.Run(() =>
                {
                    BaseTerm.dsrterm.settings.port = port;
                    BaseTerm.dsrterm.settings.baudRate = 9600;
                    BaseTerm.dsrterm.settings.SendCmdTimeOut = 3000;
                    // Saving again leaves the settings file holding the restored values.
                    BaseTerm.CommBaseTermSettings.SaveSetting2File();
                });
            }
        }

        [Fact]
        public void NetViewConnectAddressesTheChosenRecorderAndStateIsRefreshed()
        {
            using (RecorderStandIn rec = new RecorderStandIn("DSR0001:TH", "DSR0002:TH-HIGH"))
            {
                App.Ensure();
                App.Run(() =>
                {
                    NetFileManager list = new NetFileManager();
                    list.Init();
                    // Deleted before the insert so repeated runs do not list DSR0002 twice.
                    list.Delete("DSR0002");
                    // DSR0002 is reached over TCP on the RecorderStandIn's port; its Space is
                    // expected as the collector's 用户名称 after the connect.
                    list.Insert(new DSRIDInfo { SN = "DSR0002", Space = "Store", strIP = "127.0.0.1", strPort = rec.TcpPort.ToString() });
                    list.SaveToXml(list.GetNetDSRFileName());
                });
                try
                {
                    using (Answers.Do(f =>
                    {
                        // The net list dialog is answered by selecting DSR0002, so the connect
                        // addresses it and not DSR0001.
                        App.Field<Controls.uoNetList>(f, "uoNetList1").SelectRow("DSR0002");
                        Accept(f);
                    }))
                        Connect(rec, netView: true);
                    Assert.Equal("DSR0002", GUIPublic.objCollector.序列号);
                    Assert.Equal("TH-HIGH", GUIPublic.objCollector.标识信息);
                    Assert.Equal("Store", GUIPublic.objCollector.用户名称);

                    // The state timer and the refresh menu read the recorder's state again.
                    rec.Send("@DSR0002!AT+StandInValue=Battery,2");
                    App.Click("timerDSRState_Tick");
                    Assert.Equal(CBatterState.低电, GUIPublic.objDSRState.电池状态);
                    // Recording is started on the recorder directly; the menuItem11 handler must
                    // read the new work state, and the status bar panel shows its text.
                    rec.Send("@DSR0002!AT+StartRecord");
                    App.Click("menuItem11_Click");
                    Assert.Equal(CWorkState.记录, GUIPublic.objDSRState.工作状态);
                    Assert.Contains(GUIPublic.GetStringFromEnum(CWorkState.记录), App.Run(() => App.Field<StatusBarPanel>(GUIPublic.frameWork, "sbpWorkState").Text));
                }
                finally
                {
                    // Disconnect runs even after a failed assert, so the next test can connect
                    // again.
                    App.Click("menuItemDisconnect_Click");
                }
                // After disconnect, both the terminal and the shared state report the connection
                // closed.
                Assert.False(BaseTerm.dsrterm.Online);
                Assert.Equal(CCommState.断开, GUIPublic.objDSRState.通信状态);
            }
        }

        /// <summary>
        /// The recorder's download folder, emptied (kept: file dialogs remember it).
        /// </summary>
        static string DownloadDir(string sn)
        {
            // Files are deleted but the folder stays, so tests can count the files a download
            // adds.
            string dir = Path.Combine(App.Dir, "DSRTree", "Download", sn);
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir))
                    File.Delete(f);
            return dir;
        }

        /// <summary>
        /// The rows of a .dsrf file as the program reads it back.
        /// </summary>
        static DataTable Rows(string file)
        {
            DataSet ds = new DataSet();
            // ReadSchema applies the schema stored in the file, so columns come back typed, as the
            // double and DateTime casts in the tests need.
            ds.ReadXml(file, XmlReadMode.ReadSchema);
            return ds.Tables[0];
        }

        static Collector Shown()
        {
            // The collector the property panel is editing, which Confirm sends to the recorder.
            return App.Run(() => App.Field<uoWindow>(GUIPublic.frameWork, "uoWindow1").GetCollector());
        }

        [Fact]
        public void ConfirmWritesTheSettingsToTheRecorderAndTheParameterFiles()
        {
            using (RecorderStandIn rec = new RecorderStandIn("DSR0001:TH"))
            {
                // The stored parameter file is removed first, so the reconnect check below shows
                // Confirm wrote it.
                File.Delete(Path.Combine(App.Dir, "DSRTree", "DSRProperty", "DSR0001.dsrp"));
                Connect(rec);
                string saved = Path.Combine(Path.GetTempPath(), "h8params.dsrp");
                try
                {
                    Collector c = Shown();
                    // Edits go into the panel's collector on the UI thread; nothing reaches the
                    // recorder until Confirm.
                    App.Run(() =>
                    {
                        c.记录间隔 = TimeSpan.FromSeconds(30);
                        c.用户名称 = "Cold room";
                        c.通道集合[0].报警上限 = 8.5;
                    });
                    // Confirm asks before writing; Yes lets it send the settings.
                    using (new Answers(DialogResult.Yes))
                        App.Run(() => App.Field<Button>(App.Field<uoWindow>(GUIPublic.frameWork, "uoWindow1"), "btnConfirm").PerformClick());
                    // 30 seconds becomes the recorder's StoreTime 00:00:30, and the first
                    // channel's 报警上限 becomes TemperatureUpLimit 8.5.
                    Assert.Equal("00:00:30", Value(rec, "AT+TakeRecordSet", "StoreTime"));
                    Assert.Equal("8.5", Value(rec, "AT+TakeParamSet", "TemperatureUpLimit"));

                    // File > Save writes the parameters where the user says.
                    File.Delete(saved);
                    // The Save dialog gets the path and the next form is closed with OK;
                    // ReadCollectorFromFile then shows the user name was written.
                    using (Answers.Do(Answers.SaveAs(saved), f => f.DialogResult = DialogResult.OK))
                        App.Click("menuItemSaveFile_Click");
                    Assert.Equal("Cold room", App.Run(() => App.Field<uoWindow>(GUIPublic.frameWork, "uoWindow1").ReadCollectorFromFile(saved).用户名称));
                }
                finally
                {
                    File.Delete(saved);
                    App.Click("menuItemDisconnect_Click");
                }
                // The next connect opens the parameters Confirm saved for this recorder.
                App.Run(() => GUIPublic.objCollector.用户名称 = "");
                Connect(rec);
                Assert.Equal("Cold room", GUIPublic.objCollector.用户名称);
                Assert.Equal(TimeSpan.FromSeconds(30), GUIPublic.objCollector.记录间隔);
                App.Click("menuItemDisconnect_Click");
                // The parameter file is removed again so later tests connect without it.
                File.Delete(Path.Combine(App.Dir, "DSRTree", "DSRProperty", "DSR0001.dsrp"));
            }
        }

        [Fact]
        public void RecorderOperationsReachTheRecorder()
        {
            using (RecorderStandIn rec = new RecorderStandIn("DSR0001:TH"))
            {
                // A one-second interval, so records pile up during the short sleeps.
                rec.Send("AT+SetStoreTime=00:00:01");
                Connect(rec);
                try
                {
                    // The recorder clock is set far back; the clock dialog is accepted as shown,
                    // and the record start time below must then carry today's date.
                    rec.Send("AT+SetTime=10-01-01 00:00:00");
                    using (Answers.Do(Accept))
                        App.Click("menuItemDSRClock_Click");
                    App.Click("menuItemStartRecord_Click");
                    Assert.Equal(CWorkState.记录, GUIPublic.objDSRState.工作状态);
                    // The recorder reports WorkState 2 while recording, matching CWorkState.记录 in
                    // the program.
                    Assert.Equal("2", Value(rec, "AT+TakeSysState", "WorkState"));
                    Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd"), Value(rec, "AT+TakeRecordSet", "RecordStartTime"));
                    // 1.5 seconds at a one-second interval gives at least 2 records by the time of
                    // standby.
                    Thread.Sleep(1500);
                    App.Click("menuItemBackStandby_Click");
                    Assert.Equal(CWorkState.待机, GUIPublic.objDSRState.工作状态);
                    Assert.True(GUIPublic.objDSRState.记录次数 >= 2);
                    // The program's end time must equal the recorder's own RecordEndTime after
                    // standby.
                    Assert.Equal(Value(rec, "AT+TakeRecordSet", "RecordEndTime"), GUIPublic.objCollector.记录结束时间);

                    // Clearing asks for confirmation; afterwards both sides count 0 and the start
                    // time reads 0000-00-00 00:00:00.
                    using (new Answers(DialogResult.Yes))
                        App.Click("menuItemDelRecord_Click");
                    Assert.Equal("0", Value(rec, "AT+TakeRecordInfo", "RecordCount"));
                    Assert.Equal(0, GUIPublic.objDSRState.记录次数);
                    Assert.Equal("0000-00-00 00:00:00", GUIPublic.objCollector.记录开始时间);

                    // The energy-saving preset only fills the property panel; Confirm sends it.
                    App.Click("menuItemScantyMode_Click");
                    Assert.Equal(TimeSpan.FromSeconds(600), Shown().记录间隔);
                    Assert.Equal(CPowerMode.节能, Shown().供电方式);
                    Assert.Equal("00:00:01", Value(rec, "AT+TakeRecordSet", "StoreTime"));

                    // Sleep mode asks first; after Yes the connection is offline.
                    using (new Answers(DialogResult.Yes))
                        App.Click("menuItemSleepMode_Click");
                    Assert.False(BaseTerm.dsrterm.Online);
                }
                finally
                {
                    App.Click("menuItemDisconnect_Click");
                }
            }
        }

        [Fact]
        public void DownloadWritesTheRecordersRecordsAndOpensThemAsAChart()
        {
            using (RecorderStandIn rec = new RecorderStandIn("DSR0001:TH"))
            {
                string dir = DownloadDir("DSR0001");
                // Fixed channel values, so every downloaded row can be checked against 40.5 and
                // 66.
                rec.Send("AT+SetStoreTime=00:00:01");
                rec.Send("AT+StandInValue=Temperature,40.5");
                rec.Send("AT+StandInValue=Humidity,66");
                Connect(rec);
                try
                {
                    App.Click("menuItemStartRecord_Click");
                    // 2.5 seconds at one record per second gives n >= 2, read from the recorder
                    // itself.
                    Thread.Sleep(2500);
                    App.Click("menuItemBackStandby_Click");
                    int n = int.Parse(Value(rec, "AT+TakeRecordInfo", "RecordCount"));
                    Assert.True(n >= 2);
                    using (Answers.Do(Accept))
                        App.Click("menuItemDownload_Click");
                    // The click returns before the results are in, so the test polls for the
                    // .dsrpp and then for the chart in QueryMode.
                    App.Wait(() => Directory.Exists(dir) && Directory.GetFiles(dir, "*.dsrpp").Length == 1, 20000, "downloaded file");
                    App.Wait(() => App.Run(() => GUIPublic.chartQuery.Visible && GUIPublic.chartQuery.ChartMode == ShowChartMode.QueryMode), 10000, "chart of the download");
                    // The status bar reports the same n the recorder counted.
                    Assert.StartsWith("Downloaded " + n + " point(s).", App.Run(() => App.Field<StatusBarPanel>(GUIPublic.frameWork, "sbpComm").Text));
                    string file = Directory.GetFiles(dir, "*.dsrf")[0];
                    DataTable rows = Rows(file);
                    Assert.Equal(n, rows.Rows.Count);
                    foreach (DataRow r in rows.Rows)
                    {
                        Assert.Equal(40.5, (double)r["温度"]);
                        Assert.Equal(66, Convert.ToInt32(r["湿度"]));
                    }
                    // The new file appears as a node in the file tree, and the state timer runs
                    // again after the download.
                    Assert.NotNull(App.Run(() => GUIPublic.frameWork.SeekNode(App.Field<TreeView>(GUIPublic.frameWork, "treeFileFold").Nodes, Path.GetFileNameWithoutExtension(file))));
                    Assert.True(App.Run(() => App.Field<System.Windows.Forms.Timer>(GUIPublic.frameWork, "timerDSRState").Enabled));

                    // Saving the parameters next does not reuse the download's file name and type.
                    using (Answers.Do(Answers.SaveAs(Path.Combine(dir, "params")), f => f.DialogResult = DialogResult.OK))
                        App.Click("menuItemSaveFile_Click");
                    Assert.True(File.Exists(Path.Combine(dir, "params.dsrp")));
                    Assert.Equal(n, Rows(file).Rows.Count);

                    // A file that cannot be written: the failure is shown, and the state timer
                    // runs again.
                    Func<Form, string> text = f => App.Field<string>(f, "msgbox_text");
                    Func<bool> timerOn = () => App.Run(() => App.Field<System.Windows.Forms.Timer>(GUIPublic.frameWork, "timerDSRState").Enabled);
                    string shown = null;
                    // A path under /proc cannot be written, so the save fails; the message box
                    // text is captured and the box closed.
                    using (Answers.Do(Answers.SaveAs("/proc/dsr.dsrf"), f => { shown = text(f); f.DialogResult = DialogResult.OK; }))
                    {
                        App.Click("menuItemDownload_Click");
                        App.Wait(() => shown != null, 20000, "failed download shown");
                    }
                    Assert.StartsWith(LocalMsgBox.GetText("MSG_TXT_DownloadFailed"), shown);
                    // After the failed save, the state timer must be enabled again within 10
                    // seconds.
                    App.Wait(timerOn, 10000, "state timer");

                    // The recorder gone before the next download: the same.
                    rec.Dispose();
                    shown = null;
                    using (Answers.Do(f => { shown = text(f); f.DialogResult = DialogResult.OK; }))
                        App.Click("menuItemDownload_Click");
                    Assert.StartsWith(LocalMsgBox.GetText("MSG_TXT_DownloadFailed"), shown);
                    Assert.True(timerOn());
                }
                finally
                {
                    App.Run(() => { if (!GUIPublic.chartQuery.IsDisposed) GUIPublic.chartQuery.Close(); });
                    App.Click("menuItemDisconnect_Click");
                }
            }
        }

        [Fact]
        public void WatchAddsLivePointsAndSavesThemOnStop()
        {
            using (RecorderStandIn rec = new RecorderStandIn("DSR0001:TH"))
            {
                string dir = DownloadDir("DSR0001");
                rec.Send("AT+StandInValue=Temperature,40.5");
                Connect(rec);
                try
                {
                    // With web publish on, the Access write fails under Mono and the watch goes on.
                    App.Run(() => BaseTerm.dsrterm.settings.useRealTimeDataCollect = BaseTerm.dsrterm.settings.useWebPublish = true);
                    App.Click("menuItemStartWatch_Click");
                    // Each monitor tick adds one live row, so two ticks give 2 rows in
                    // realDataFile and 2 chart points.
                    App.Click("timerMonitor_Tick");
                    App.Click("timerMonitor_Tick");
                    GC.Collect();
                    Assert.Equal(2, GUIPublic.realDataFile.RowCount());
                    Assert.Equal(ShowChartMode.MonitorMode, GUIPublic.chartQuery.ChartMode);
                    Assert.Equal(2, App.Run(() => App.Field<Dundas.Charting.WinControl.Chart>(GUIPublic.chartQuery, "chart1").Series[0].Points.Count));
                    // The limit-line button draws the monitor chart again and keeps its live rows.
                    App.Run(() => typeof(frmChart).GetMethod("toolBarLimitLine_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(GUIPublic.chartQuery, new object[] { null, EventArgs.Empty }));
                    App.Click("timerMonitor_Tick");
                    Assert.Equal(3, GUIPublic.realDataFile.RowCount());
                    Assert.Equal(3, App.Run(() => App.Field<Dundas.Charting.WinControl.Chart>(GUIPublic.chartQuery, "chart1").Series[0].Points.Count));
                    // Status bar panel 9 shows the live temperature.
                    Assert.Contains("40.5", App.Run(() => App.Field<StatusBar>(GUIPublic.frameWork, "statusBar1").Panels[9].Text));
                    // Stop asks whether to save (Yes) and the next dialog is accepted; the live
                    // rows go to a .dsrf in the download folder and realDataFile is emptied.
                    using (Answers.Do(f => f.DialogResult = DialogResult.Yes, Accept))
                        App.Click("menuItemStopWatch_Click");
                    string file = Directory.GetFiles(dir, "*.dsrf")[0];
                    DataTable rows = Rows(file);
                    Assert.Equal(3, rows.Rows.Count);
                    // Row 1 holds the value set on the recorder, 40.5.
                    Assert.Equal(40.5, (double)rows.Rows[1]["温度"]);
                    // Whole seconds, as the recorder's records: the query view's cursor finds them.
                    foreach (DataRow r in rows.Rows)
                        Assert.Equal(0, ((DateTime)r["采集时间"]).Ticks % TimeSpan.TicksPerSecond);
                    Assert.Equal(0, GUIPublic.realDataFile.RowCount());
                }
                finally
                {
                    App.Run(() => BaseTerm.dsrterm.settings.useRealTimeDataCollect = BaseTerm.dsrterm.settings.useWebPublish = false);
                    App.Click("menuItemDisconnect_Click");
                }
            }
        }

        [Fact]
        public void ScheduledDownloadFetchesEveryListedRecorderAndRestartsIt()
        {
            using (RecorderStandIn rec = new RecorderStandIn("DSR0001:TH", "DSR0002:TH-HIGH"))
            {
                string dir1 = DownloadDir("DSR0001"), dir2 = DownloadDir("DSR0002");
                // DownLoadSave logs a fault of its own or of DownFinish as "Process handle failed".
                string log = Path.Combine(App.Dir, "ZALVOVIKLog.Log");
                // Counts occurrences of the fault text: a Split around k occurrences gives k + 1
                // pieces, and a missing log counts as 0.
                Func<int> faults = () => File.Exists(log) ? File.ReadAllText(log).Split(new[] { "Process handle failed" }, StringSplitOptions.None).Length - 1 : 0;
                App.Ensure();
                // The count taken before the run, so only faults logged by this test break the
                // comparison below.
                int logged = faults();
                foreach (string sn in new[] { "DSR0001", "DSR0002" })
                {
                    // Both recorders record every second before the schedule runs, so each has at
                    // least 2 records after the 2.5 second sleep.
                    rec.Send("@" + sn + "!AT+SetStoreTime=00:00:01");
                    rec.Send("@" + sn + "!AT+StartRecord");
                }
                App.Run(() =>
                {
                    NetFileManager list = new NetFileManager();
                    list.Init();
                    // The list holds exactly these two recorders, both on the RecorderStandIn's
                    // TCP port.
                    list.RowsClear();
                    list.Insert(new DSRIDInfo { SN = "DSR0001", Space = "Lab", strIP = "127.0.0.1", strPort = rec.TcpPort.ToString() });
                    list.Insert(new DSRIDInfo { SN = "DSR0002", Space = "Store", strIP = "127.0.0.1", strPort = rec.TcpPort.ToString() });
                    list.SaveToXml(list.GetNetDSRFileName());
                    BaseTerm.dsrterm.settings.port = rec.Pty;
                    BaseTerm.dsrterm.settings.useNetView = true;
                    BaseTerm.dsrterm.settings.eCommMode = CommMode.SerialPort;
                });
                Thread.Sleep(2500);
                try
                {
                    // One scheduled pass downloads every listed recorder, then sets the next start
                    // to tomorrow's date followed by a space.
                    App.ScheduledDownload();
                    Assert.Equal(DateTime.Now.AddDays(1).ToString("yyyy-MM-dd "), BaseTerm.dsrterm.settings.gStartDownLoadTime);
                    foreach (string dir in new[] { dir1, dir2 })
                    {
                        Assert.True(Directory.Exists(dir) && Directory.GetFiles(dir, "*.dsrf").Length == 1, dir);
                        Assert.True(Rows(Directory.GetFiles(dir, "*.dsrf")[0]).Rows.Count >= 2);
                    }
                    // Both recorders are recording again after their download.
                    Assert.Contains("WorkState=2", rec.Send("@DSR0001!AT+TakeSysState"));
                    Assert.Contains("WorkState=2", rec.Send("@DSR0002!AT+TakeSysState"));
                    Assert.Equal(logged, faults());

                    // A save that fails (a folder stands at the file's name) is shown, and that
                    // recorder is left stopped; the other one records again.
                    Thread.Sleep(2500);
                    // DSR0001 is stopped so its record times stay fixed while the expected file
                    // name is worked out.
                    rec.Send("@DSR0001!AT+BackStandby");
                    // Turns a DSR0001 record time into the yyyyMMddHHmmss form used in .dsrf
                    // names.
                    Func<string, string> at = k => DateTime.Parse(Value(rec, "AT+TakeRecordSet", k)).ToString("yyyyMMddHHmmss");
                    // A folder at the exact path the download would write to makes the save for
                    // DSR0001 fail.
                    string taken = Directory.CreateDirectory(Path.Combine(dir1, at("RecordStartTime") + "_" + at("RecordEndTime") + ".dsrf")).FullName;
                    string shown = null;
                    using (Answers.Do(f => { shown = App.Field<string>(f, "msgbox_text"); f.DialogResult = DialogResult.OK; }))
                        App.ScheduledDownload();
                    // Removed right after the pass so it does not remain for later runs.
                    Directory.Delete(taken);
                    Assert.StartsWith(LocalMsgBox.GetText("MSG_TXT_DownloadFailed"), shown);
                    // After the failed save DSR0001 stays at WorkState 1, while DSR0002 is at 2
                    // again.
                    Assert.Contains("WorkState=1", rec.Send("@DSR0001!AT+TakeSysState"));
                    Assert.Contains("WorkState=2", rec.Send("@DSR0002!AT+TakeSysState"));
                }
                finally
                {
                    App.Run(() =>
                    {
                        // Net view is turned off and saved, so later connects go to the pty
                        // directly.
                        BaseTerm.dsrterm.settings.useNetView = false;
                        BaseTerm.CommBaseTermSettings.SaveSetting2File();
                        if (!GUIPublic.chartQuery.IsDisposed) GUIPublic.chartQuery.Close();
                    });
                    App.Click("menuItemDisconnect_Click");
                }
            }
        }

        /// <summary>
        /// A pty pair with no recorder on its far end; the test reads and answers there itself.
        /// </summary>
        sealed class MuteLine : PtyStandIn
        {
            /// <summary>
            /// The far end of the pty pair, read and written by the test itself.
            /// </summary>
            FileStream far;

            public MuteLine() : base(null, null)
            {
                // A buffer size of 1, so each byte is read and written through at once instead of
                // being held in a buffer.
                far = new FileStream(Far, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            }

            /// <summary>
            /// Answers the next command line with reply (in a thread of its own).
            /// </summary>
            public void Answer(string reply)
            {
                // Reads to the end of the next command line, or to the end of the stream, then
                // writes the reply. It has its own thread so the caller can send its command while
                // this waits.
                new Thread(() =>
                {
                    int c;
                    while ((c = far.ReadByte()) >= 0 && c != '\n') { }
                    byte[] b = Encoding.ASCII.GetBytes(reply);
                    far.Write(b, 0, b.Length);
                    far.Flush();
                }) { IsBackground = true }.Start();
            }

            public override void Dispose()
            {
                // The base pair is closed first, then the far stream; any error from closing that
                // stream is ignored.
                base.Dispose();
                try { far.Close(); } catch { }
            }
        }

        [Fact]
        public void NoRecorderTimesOutAndTheConnectFailsClosed()
        {
            using (MuteLine line = new MuteLine())
            {
                App.Ensure();
                App.Run(() =>
                {
                    BaseTerm.dsrterm.settings.port = line.Pty;
                    BaseTerm.dsrterm.settings.useNetView = false;
                    BaseTerm.dsrterm.settings.eCommMode = CommMode.SerialPort;
                });
                // With nothing answering, the connect shows exactly one message, answered with OK
                // and counted by Answered.
                using (Answers a = new Answers(DialogResult.OK))
                {
                    App.Click("menuItemConnect_Click");
                    Assert.Equal(1, a.Answered);
                }
                // The last send ended in a time-out, and the terminal stays offline.
                Assert.Equal(SendCmdRet.TimeOut, BaseTerm.dsrterm.GetLastSendRet());
                Assert.False(BaseTerm.dsrterm.Online);
            }
        }

        [Fact]
        public void AReplyForAnotherCommandIsRefused()
        {
            using (MuteLine line = new MuteLine())
            {
                App.Ensure();
                string error = App.Run(() =>
                {
                    BaseTerm.dsrterm.settings.port = line.Pty;
                    BaseTerm.dsrterm.settings.useNetView = false;
                    // The port is opened directly, without the connect handler, so only the single
                    // command below is exchanged.
                    BaseTerm.dsrterm.Open();
                    // The reply echoes AT+TakeRecordInfo while the command sent is TakeSysState,
                    // so the echo does not match the command.
                    line.Answer("AT+TakeRecordInfo\r\nTotalMem=1000\r\nRemainMem=1000\r\nRecordCount=0\r\nOK!\r\n");
                    try
                    {
                        CommandSet.TakeSysState(ref GUIPublic.objDSRState);
                        return null;
                    }
                    catch (Exception e)
                    {
                        return e.Message;
                    }
                    finally
                    {
                        // Closed in finally, whether the command threw or not.
                        BaseTerm.dsrterm.Close();
                    }
                });
                // The mismatch surfaces as an exception carrying the EXP_CMD_ResultMismatch text.
                Assert.Equal(GUIPublic.rm.GetString("EXP_CMD_ResultMismatch"), error);
            }
        }

        [Fact]
        public void AnErrorReplyIsReported()
        {
            using (RecorderStandIn rec = new RecorderStandIn("DSR0001:TH"))
            {
                rec.Send("AT+SetStoreTime=00:00:01");
                Connect(rec);
                try
                {
                    // Recording started on the recorder itself: it refuses to clear its records.
                    rec.Send("AT+StartRecord");
                    // At a one-second interval this wait leaves at least one record that the
                    // delete is refused.
                    Thread.Sleep(1200);
                    string shown = null;
                    // The first dialog, the delete question, gets Yes; the second, the error
                    // message, is read and closed with OK.
                    using (Answers.Do(f => f.DialogResult = DialogResult.Yes, f =>
                    {
                        shown = App.Field<string>(f, "msgbox_text");
                        f.DialogResult = DialogResult.OK;
                    }))
                        App.Click("menuItemDelRecord_Click");
                    // The message contains CMD_ERR_RetValError, the recorder keeps its records,
                    // and the program still shows CWorkState.记录.
                    Assert.Contains(GUIPublic.rm.GetString("CMD_ERR_RetValError"), shown);
                    Assert.NotEqual("0", Value(rec, "AT+TakeRecordInfo", "RecordCount"));
                    Assert.Equal(CWorkState.记录, GUIPublic.objDSRState.工作状态);
                }
                finally
                {
                    App.Click("menuItemDisconnect_Click");
                }
            }
        }

        [Fact]
        public void TheReceiveQueueHandsEveryLineToTheReaderUnderLoad()
        {
            // BaseTerm's queue of received lines, filled by the receive thread and emptied by
            // the reader thread.
            ZALRERIX.FifoBase.Fifo q = new ZALRERIX.FifoBase.Fifo(10);
            const int n = 100000;
            int got = 0;
            Exception err = null;
            Thread reader = new Thread(() =>
            {
                try
                {
                    // One writer and one reader: each popped value must equal its index, which
                    // checks both order and loss. A failing Assert throws inside the thread and is
                    // kept in err.
                    for (; got < n; got++)
                        Assert.Equal(got, (int)q.Pop());
                }
                catch (Exception e)
                {
                    err = e;
                }
            }) { IsBackground = true };
            Thread writer = new Thread(() => { for (int i = 0; i < n; i++) q.Push(i); }) { IsBackground = true };
            reader.Start();
            writer.Start();
            // If the reader is still waiting after 20 seconds, got is below n and the last assert
            // fails.
            reader.Join(20000);
            Assert.Null(err);
            Assert.Equal(n, got);
        }
    }
}
