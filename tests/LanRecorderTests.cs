using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using BelvoRia.Controls;
using Xunit;

namespace BelvoRia.Tests
{
    /// <summary>
    /// The recorder jobs in LAN mode (settings eCommMode LAN, recorders picked from the list):
    /// through LANCommandSet and the DsrLanProxy replacement against the stand-in's TCP port.
    /// </summary>
    public class LanRecorderTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Runs body in LAN mode with the list picking the recorder, then disconnects, empties
        /// the list and puts the settings back; the library's one connection is left closed.
        /// </summary>
        static void InLanMode(Action body)
        {
            App.Ensure();
            BaseTerm.CommBaseTermSettings s = BaseTerm.dsrterm.settings;
            CommMode mode = s.eCommMode;
            bool net = s.useNetView;
            DSRIDInfo cur = GUIPublic.CurDSR;
            App.Run(() => { s.eCommMode = CommMode.LAN; s.useNetView = true; });
            try
            {
                body();
            }
            finally
            {
                using (new Answers())
                    App.Click("menuItemDisconnect_Click");
                App.Run(() => { s.eCommMode = mode; s.useNetView = net; GUIPublic.CurDSR = cur; BaseTerm.CommBaseTermSettings.SaveSetting2File(); });
                App.List();
            }
            Assert.False(LANCommandSet.LanOnLine);
        }

        /// <summary>
        /// The row of sn as read back from NetDSRList.xml, or null.
        /// </summary>
        static DataRow Saved(string sn)
        {
            NetFileManager list = new NetFileManager();
            list.Init();
            foreach (DataRow r in list.GetNetDSRList().Rows)
                if ((string)r["序列"] == sn) return r;
            return null;
        }

        static uoNetList NetList(Form f)
        {
            return (uoNetList)typeof(frmSelectDSR).GetField("uoNetList1", Any).GetValue(f);
        }

        /// <summary>
        /// Connect menu: sn picked in frmSelectDSR, then OK; returns the dialogs answered (an
        /// error message is closed).
        /// </summary>
        static int Connect(string sn)
        {
            using (Answers a = Answers.Do(f => { NetList(f).SelectRow(sn); f.DialogResult = DialogResult.OK; }))
            {
                App.Click("menuItemConnect_Click");
                return a.Answered;
            }
        }

        [Fact]
        public void ConnectThroughTheListReadsTheStateOverTcp()
        {
            using (RecorderStandIn rec = new RecorderStandIn("LAN0001:TH"))
                InLanMode(() =>
                {
                    App.List("LAN0001", rec.TcpPort);
                    Assert.Equal(1, Connect("LAN0001"));
                    Assert.True(LANCommandSet.LanOnLine);
                    Assert.Equal(CCommState.在线, GUIPublic.objDSRState.通信状态);
                    Assert.Equal(CWorkState.待机, GUIPublic.objDSRState.工作状态);
                    Assert.Equal(1000d, GUIPublic.objDSRState.总空间);
                    Assert.Equal("LAN0001", GUIPublic.objCollector.序列号);
                    Assert.Equal("TH", GUIPublic.objCollector.标识信息);
                });
            Assert.Equal(CCommState.断开, GUIPublic.objDSRState.通信状态);
        }

        [Fact]
        public void SettingsDownloadAndLiveWatchOverTcp()
        {
            using (RecorderStandIn rec = new RecorderStandIn("LAN0002:TH-HIGH"))
                InLanMode(() =>
                {
                    App.List("LAN0002", rec.TcpPort);
                    Connect("LAN0002");
                    string dir = App.Run(() => GUIPublic.GetDataFilePath());
                    if (Directory.Exists(dir)) Directory.Delete(dir, true);
                    // Property panel Confirm sends each setting as its Set command.
                    App.Run(() => { GUIPublic.objCollector.刷新间隔 = 2; GUIPublic.objCollector.记录间隔 = TimeSpan.FromSeconds(2); });
                    using (new Answers(DialogResult.Yes))
                        App.Click("uoWindow1_ConfirmClick");
                    string set = rec.Send("@LAN0002!AT+TakeRecordSet");
                    Assert.Contains("Refresh=2\n", set);
                    Assert.Contains("StoreTime=00:00:02\n", set);
                    // Records with the humidity in tenths (high resolution), then the download as
                    // the automatic download runs it.
                    rec.Send("@LAN0002!AT+StandInValue=Humidity,55.5");
                    App.Click("menuItemStartRecord_Click");
                    App.Wait(() => rec.Send("@LAN0002!AT+TakeRecordInfo").Contains("RecordCount=3"), 10000, "three records");
                    App.Click("menuItemBackStandby_Click");
                    int n = App.Run(() => (int)typeof(frmMain).GetMethod("DownLoadProc", Any).Invoke(GUIPublic.frameWork, null));
                    Assert.True(n >= 3);
                    string[] files = Directory.GetFiles(dir, "*.dsrf");
                    Assert.Single(files);
                    DataTable rows = new DataFileManager().ReadFromXml(files[0]).Tables[0];
                    Assert.Equal(n, rows.Rows.Count);
                    foreach (DataRow r in rows.Rows)
                        Assert.Equal(55.5, Convert.ToDouble(r["湿度"]));
                    // Live watch reads the recorder every record interval; the reading shows in
                    // the status bar.
                    rec.Send("@LAN0002!AT+StandInValue=Temperature,30.5");
                    App.Click("menuItemStartWatch_Click");
                    StatusBar bar = (StatusBar)typeof(frmMain).GetField("statusBar1", Any).GetValue(GUIPublic.frameWork);
                    App.Wait(() => App.Run(() => bar.Panels[9].Text).Contains("30.5"), 15000, "live reading");
                    App.Click("menuItemStopWatch_Click");
                    Assert.False(GUIPublic.ChartWatchState);

                    // The scheduled download, when its file cannot be saved (a folder stands at its
                    // name): the failure is shown and the recorder is left stopped. The file is set
                    // aside and put back, as the file tree still selects it.
                    File.Move(files[0], files[0] + ".kept");
                    Directory.CreateDirectory(files[0]);
                    string shown = null;
                    using (Answers.Do(f => { shown = App.Field<string>(f, "msgbox_text"); f.DialogResult = DialogResult.OK; }))
                        App.ScheduledDownload();
                    Directory.Delete(files[0]);
                    File.Move(files[0] + ".kept", files[0]);
                    Assert.StartsWith(LocalMsgBox.GetText("MSG_TXT_DownloadFailed"), shown);
                    Assert.Contains("WorkState=1", rec.Send("@LAN0002!AT+TakeSysState"));
                });
        }

        [Fact]
        public void ListAddModifyDeleteAreSavedAndTheTestButtonConnects()
        {
            using (RecorderStandIn rec = new RecorderStandIn("LAN0003:TH"))
                InLanMode(() =>
                {
                    App.List();
                    frmSelectDSR sel = App.Run(() => { frmSelectDSR f = new frmSelectDSR(); f.Show(); return f; });
                    Action<string> press = name => App.Run(() => ((Button)typeof(frmSelectDSR).GetField(name, Any).GetValue(sel)).PerformClick());
                    try
                    {
                        using (Answers.Do(f => { frmDSRSN d = (frmDSRSN)f; d.SN = "LAN0003"; d.Space = "Lab"; d.IP = "127.0.0.1"; d.PORT = "1"; d.DialogResult = DialogResult.OK; }))
                            press("btnAdd");
                        Assert.Equal("1", Saved("LAN0003")["端口号"]);
                        // Add selected the new row; Modify opens it with its values.
                        using (Answers.Do(f => { frmDSRSN d = (frmDSRSN)f; d.Space = "Hall"; d.PORT = rec.TcpPort.ToString(); d.DialogResult = DialogResult.OK; }))
                            press("btnModify");
                        DataRow row = Saved("LAN0003");
                        Assert.Equal("Hall", row["场所"]);
                        Assert.Equal(rec.TcpPort.ToString(), row["端口号"]);
                        Assert.Equal("127.0.0.1", row["IP地址"]);
                        using (Answers a = new Answers(DialogResult.OK))
                        {
                            press("btnTest");
                            Assert.Equal(1, a.Answered);
                        }
                        Assert.True(LANCommandSet.LanOnLine);
                        using (new Answers(DialogResult.Yes))
                            press("btnDelete");
                        Assert.Null(Saved("LAN0003"));
                        Assert.Equal(0, App.Run(() => NetList(sel).GetCount()));
                    }
                    finally
                    {
                        App.Run(() => sel.Close());
                    }
                });
        }

        [Fact]
        public void NothingListeningAndAnErrorReplyAreReported()
        {
            using (RecorderStandIn rec = new RecorderStandIn("LAN0004:TH"))
                InLanMode(() =>
                {
                    App.List("LAN0004", App.FreePort());
                    // The pick, then the connect failure's message.
                    Assert.Equal(2, Connect("LAN0004"));
                    Assert.False(LANCommandSet.LanOnLine);
                    Assert.Equal(CCommState.断开, GUIPublic.objDSRState.通信状态);
                    // A recorder that started recording by itself refuses to clear (ERROR!): the
                    // failure is shown, the link stays.
                    App.List("LAN0004", rec.TcpPort);
                    Assert.Equal(1, Connect("LAN0004"));
                    rec.Send("@LAN0004!AT+StartRecord");
                    using (Answers a = new Answers(DialogResult.Yes, DialogResult.OK))
                    {
                        App.Click("menuItemDelRecord_Click");
                        Assert.Equal(2, a.Answered);
                    }
                    Assert.True(LANCommandSet.LanOnLine);
                    Assert.Equal(CWorkState.记录, GUIPublic.objDSRState.工作状态);
                    Assert.Contains("RecordCount=1\n", rec.Send("@LAN0004!AT+TakeRecordInfo"));
                });
        }
    }
}
