using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BelvoRia.Controls;
using Xunit;

namespace BelvoRia.Tests
{
    /// <summary>
    /// The network view (Net view menu): LAN recorders of the stand-in as tiles, polled, with
    /// their alarms, live save and Excel snapshot.
    /// </summary>
    public class NetViewTests
    {
        static string Text(uoScreen tile, string label)
        {
            return ((Label)typeof(uoScreen).GetField(label, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tile)).Text;
        }

        /// <summary>
        /// Runs body with the view open over the given settings, then closes the view (it saves
        /// the live data) and puts the settings back.
        /// </summary>
        static void WithView(decimal scan, bool save, Action<frmNetView> body)
        {
            BaseTerm.CommBaseTermSettings s = BaseTerm.dsrterm.settings;
            object[] old = { s.NetScanInterval, s.useRealTimeDataCollect, s.useDataExportExcel, s.useLed, s.useSms, s.useCall, s.useMail, s.useBeep, s.useSound };
            App.Run(() =>
            {
                s.NetScanInterval = scan;
                s.useRealTimeDataCollect = s.useDataExportExcel = save;
                // LED switched on after the start: the tiles' LED calls must not stop them.
                s.useLed = true;
                s.useSms = s.useCall = s.useMail = s.useBeep = s.useSound = false;
            });
            try
            {
                App.Click("menuItemNetView_Click");
                body(GUIPublic.netView);
            }
            finally
            {
                App.Run(() =>
                {
                    if (GUIPublic.netView != null) GUIPublic.netView.Close();
                    s.NetScanInterval = (decimal)old[0];
                    s.useRealTimeDataCollect = (bool)old[1];
                    s.useDataExportExcel = (bool)old[2];
                    s.useLed = (bool)old[3];
                    s.useSms = (bool)old[4];
                    s.useCall = (bool)old[5];
                    s.useMail = (bool)old[6];
                    s.useBeep = (bool)old[7];
                    s.useSound = (bool)old[8];
                });
                App.List();
            }
        }

        [Fact]
        public void TilesShowTwoRecordersLiveAndTheirRowsAreSavedAndExported()
        {
            using (RecorderStandIn rec = new RecorderStandIn("NV0001:TH", "NV0002:TH-HIGH"))
            {
                App.Ensure();
                string export = Path.Combine(Path.GetTempPath(), "nvx" + Guid.NewGuid().ToString("N").Substring(0, 8));
                string saved = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Download), "NV0001");
                if (Directory.Exists(saved)) Directory.Delete(saved, true);
                App.List("NV0001", rec.TcpPort, "NV0009", App.FreePort(), "NV0002", rec.TcpPort);
                rec.Send("@NV0001!AT+StandInValue=Temperature,21.5");
                rec.Send("@NV0001!AT+StandInValue=Humidity,40");
                rec.Send("@NV0002!AT+StandInValue=Temperature,-5.5");
                using (Answers.Do(f => { f.Controls["txtPath"].Text = export; ((Button)f.Controls["btnOK"]).PerformClick(); }))
                    App.Click("menuItemDirSetting_Click");
                Assert.Equal(export, BaseTerm.dsrterm.settings.strDataExportPath);
                try
                {
                    WithView(0.5m, true, view =>
                    {
                        uoScreen one = view.GetObjbySN("NV0001"), two = view.GetObjbySN("NV0002"), dead = view.GetObjbySN("NV0009");
                        // A recorder that does not answer three polls shows offline; the others go on.
                        App.Wait(() => App.Run(() => Text(one, "lblWD") == "21.5" && Text(two, "lblWD") == "-5.5" && dead.LastErrorCode == CScreenCode.尝试连接), 30000, "tiles");
                        Assert.Equal("40.0", App.Run(() => Text(one, "lblSD")));
                        Assert.Equal(CCommState.断开, dead.DSRCurState.通信状态);
                        Assert.Equal(CCommState.在线, one.DSRCurState.通信状态);
                    });
                    // Closing the view saved the rows received as a .dsrf; the export folder holds
                    // one growing snapshot per recorder with the same rows.
                    string[] dsrf = Directory.GetFiles(saved, "*.dsrf");
                    Assert.Single(dsrf);
                    DataTable rows = new DataFileManager().ReadFromXml(dsrf[0]).Tables[0];
                    Assert.NotEqual(0, rows.Rows.Count);
                    foreach (DataRow r in rows.Rows)
                        Assert.Equal(21.5, Convert.ToDouble(r["温度"]));
                    string[] xls = Directory.GetFiles(export, "NV0001_*.xls");
                    Assert.Single(xls);
                    Assert.Equal(rows.Rows.Count, Regex.Matches(File.ReadAllText(xls[0]), @"21\.5").Count);
                    Assert.Single(Directory.GetFiles(export, "NV0002_*.xls"));
                }
                finally
                {
                    if (Directory.Exists(export)) Directory.Delete(export, true);
                }
            }
        }

        [Fact]
        public void AValuePastItsLimitThreeTimesRaisesTheTilesAlarmUntilItIsBack()
        {
            using (RecorderStandIn rec = new RecorderStandIn("NV0003:TH"))
            {
                App.Ensure();
                App.List("NV0003", rec.TcpPort);
                // The timer waits ten minutes: each poll below is one tick.
                WithView(600, false, view =>
                {
                    uoScreen tile = view.GetObjbySN("NV0003");
                    MethodInfo tick = typeof(frmNetView).GetMethod("timerScan_Tick", BindingFlags.NonPublic | BindingFlags.Instance);
                    Func<bool> poll = () => App.Run(() => { tick.Invoke(view, new object[] { view, EventArgs.Empty }); return tile.IsAlarmed(); });
                    Assert.False(poll());
                    rec.Send("@NV0003!AT+StandInValue=Temperature,95");
                    Assert.False(poll());
                    Assert.False(poll());
                    Assert.True(poll());
                    Assert.Equal("95.0", App.Run(() => Text(tile, "lblWD")));
                    // The alarm lasts while the value stays past the limit.
                    Assert.True(poll());
                    Assert.True(poll());
                    rec.Send("@NV0003!AT+StandInValue=Temperature");
                    Assert.False(poll());

                    // The scan interval: OK keeps the one typed, Cancel does not.
                    Button scan = App.Field<Button>(view, "btnScan");
                    foreach (string button in new[] { "btnOK", "btnCancel" })
                        using (Answers.Do(f => { App.Field<NumericUpDown>(f, "numScan").Value = button == "btnOK" ? 5 : 9; App.Field<Button>(f, button).PerformClick(); }))
                            App.Run(() => scan.PerformClick());
                    Assert.Equal(5, BaseTerm.dsrterm.settings.NetScanInterval);
                });
                App.Run(() => BaseTerm.CommBaseTermSettings.SaveSetting2File());
            }
        }
    }
}
