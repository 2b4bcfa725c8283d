using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace BelvoRia.Tests
{
    /// <summary>
    /// The GSM modem stand-in (stubs/GsmModem) on one end of a socat pty pair; Pty is the end the
    /// program opens, Messages the lines of what it was sent.
    /// </summary>
    public sealed class ModemStandIn : PtyStandIn
    {
        public ModemStandIn() : base("GsmModem.exe", "--log sms.log")
        {
        }

        public string[] Messages { get { string log = Path.Combine(dir, "sms.log"); return File.Exists(log) ? File.ReadAllLines(log) : new string[0]; } }
    }

    /// <summary>
    /// The SMS alarm through the modem stand-in.
    /// </summary>
    public class SmsAlarmTests : IDisposable
    {
        static T Find<T>(Form f, string name) where T : Control { return (T)f.Controls.Find(name, true)[0]; }

        public SmsAlarmTests()
        {
            App.Ensure();
            Dispose();
        }

        /// <summary>
        /// No SMS port open, no SMS settings, format or phone book.
        /// </summary>
        public void Dispose()
        {
            App.Run(() =>
            {
                if (SmsTerm.smsterm != null && SmsTerm.smsterm.Online) SmsTerm.smsterm.Close();
                SmsTerm.smsterm = null;
                GUIPublic.mobileDataFile.Init();
                foreach (string f in new string[] { GUIPublic.smsSettingsFileName, GUIPublic.smsFmtSettingsFileName, "NetMobileList.xml" })
                    File.Delete(App.Config(f));
                GUIPublic.mobileDataFile.GetMobileTable().Rows.Clear();
            });
        }

        /// <summary>
        /// The SMS port on the modem, as the settings' Open does: AT+CMGF for the mode.
        /// </summary>
        static void OpenPort(ModemStandIn modem, int cmgf)
        {
            SmsTerm.smsterm = new SmsTerm();
            SmsTerm.smsterm.settings = new SmsTerm.SmsTermSettings();
            SmsTerm.smsterm.settings.port = modem.Pty;
            Assert.True(SmsTerm.smsterm.Open());
            SmsCommandSet.SetCommonParam(SMSCOMMAND.SetSendMode, cmgf, "");
        }

        [Fact]
        public void AnAlarmInTheNetworkViewReachesEachNumberOfThePhoneBookAsAnSms()
        {
            using (RecorderStandIn rec = new RecorderStandIn("DSR0012:THDP"))
            using (ModemStandIn modem = new ModemStandIn())
            {
                File.WriteAllText(App.Config(GUIPublic.smsSettingsFileName), "<SmsTermSettings><port>" + modem.Pty + "</port></SmsTermSettings>");
                // The format through its dialog: an own template, one SMS on the first alarm.
                string preview = null;
                using (Answers.Do(f =>
                {
                    // The template starts with a channel's slot.
                    Find<TextBox>(f, "txtSmsContextFmt").Text = "{" + GUIPublic.rm.GetString("TXT_MSG_Route") + "1} ALARM {" + GUIPublic.rm.GetString("TXT_MSG_Room") + "}";
                    Find<CheckBox>(f, "cbxFirst").Checked = true;
                    Find<NumericUpDown>(f, "numFirstSendCnt").Value = 1;
                    preview = Find<TextBox>(f, "txtContextPriview").Text;
                    Find<Button>(f, "btnOK").PerformClick();
                }))
                    App.Click("menuItemSmsFmt_Click");
                Assert.Contains(GUIPublic.rm.GetString("TXT_MSG_OVERUPLIMIT"), preview);
                // The phone book through its dialog: two numbers get the SMS, one does not.
                using (Answers.Do(f =>
                {
                    foreach (object[] n in new object[][] { new object[] { "Duty", "13912345678", true }, new object[] { "Quiet", "13700000002", false }, new object[] { "Boss", "13800000001", true } })
                    {
                        Find<TextBox>(f, "txtName").Text = (string)n[0];
                        Find<TextBox>(f, "txtNumber").Text = (string)n[1];
                        Find<CheckBox>(f, "chkSend").Checked = (bool)n[2];
                        Find<Button>(f, "btnAdd").PerformClick();
                    }
                    Find<Button>(f, "btnOK").PerformClick();
                }))
                    App.Click("menuItemTelephone_Click");

                string smsLogDir = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Alarm), "SMS");
                if (Directory.Exists(smsLogDir)) Directory.Delete(smsLogDir, true);
                NetFileManager list = new NetFileManager();
                list.Init();
                list.RowsClear();
                list.Insert(new DSRIDInfo("DSR0012", "Room 12", "127.0.0.1", rec.TcpPort.ToString(), CommMode.LAN, "", 1, 0, 0));
                list.SaveToXml(list.GetNetDSRFileName());
                rec.Send("@DSR0012!AT+StandInValue=Temperature,99");
                BaseTerm.CommBaseTermSettings st = BaseTerm.dsrterm.settings;
                object[] old = { st.useSms, st.useCall, st.useMail, st.NetScanInterval };
                try
                {
                    App.Run(() => { st.useSms = true; st.useCall = st.useMail = false; st.NetScanInterval = 1; });
                    App.Click("menuItemNetView_Click");
                    App.Wait(() => modem.Messages.Length >= 2, 30000, "alarm SMS");
                }
                finally
                {
                    App.Run(() =>
                    {
                        if (GUIPublic.netView != null) GUIPublic.netView.Close();
                        st.useSms = (bool)old[0];
                        st.useCall = (bool)old[1];
                        st.useMail = (bool)old[2];
                        st.NetScanInterval = (decimal)old[3];
                    });
                    list.RowsClear();
                    list.SaveToXml(list.GetNetDSRFileName());
                }

                // The alarm log saved when the view closed holds the row, sent; each PDU the
                // modem got decodes to its text and a number of the phone book.
                DataRow row = new AlarmSmsManager().ReadFromXml(Directory.GetFiles(smsLogDir)[0]).Tables[0].Rows[0];
                Assert.True((bool)row["SENDFLAG"]);
                string sms = (string)row["SMS"];
                Assert.EndsWith(" ALARM Room 12", sms);
                Assert.Contains("99.0", sms);
                Assert.Equal(new[] { "PDU\t+8613912345678\t" + sms, "PDU\t+8613800000001\t" + sms }, modem.Messages);
            }
        }

        [Fact]
        public void TheSmsSettingsAreSavedAndTextModeSendsTheTextToTheNumber()
        {
            using (ModemStandIn modem = new ModemStandIn())
            {
                // The port is open in PDU mode; OK applies the text mode to it.
                App.Run(() => OpenPort(modem, 0));
                using (Answers.Do(f =>
                {
                    Find<ComboBox>(f, "cboPort").Text = modem.Pty;
                    Find<ComboBox>(f, "cboMode").SelectedIndex = 1;
                    Find<TextBox>(f, "txtCountry").Text = "1";
                    Find<Button>(f, "btnOK").PerformClick();
                }))
                    App.Click("menuItemSMSSettings_Click");
                SmsTerm.SmsTermSettings saved;
                using (Stream s = File.OpenRead(App.Config(GUIPublic.smsSettingsFileName)))
                    saved = SmsTerm.SmsTermSettings.LoadFromXML(s);
                Assert.Equal(modem.Pty, saved.port);
                Assert.Equal("TEXT", saved.strSMSMode);
                Assert.Equal("1", saved.strCountryCode);

                App.Run(() => SmsCommandSet.SendContext(saved.SmsCenterNO, "2065550123", "Room 7: Temp 30.5 C", saved.strSMSMode, saved.strCountryCode));
                Assert.Equal(new[] { "TEXT\t2065550123\tRoom 7: Temp 30.5 C" }, modem.Messages);
            }
        }

        [Fact]
        public void AModemErrorIsReported()
        {
            using (ModemStandIn modem = new ModemStandIn())
            {
                string error = GUIPublic.rm.GetString("CMD_ERR_RetValError");
                App.Run(() =>
                {
                    OpenPort(modem, 0);
                    // A number without digits: the modem refuses the PDU after its body.
                    Assert.Equal(error, Assert.ThrowsAny<Exception>(() => SmsCommandSet.SendContext("", "Duty", "x", "PDU", "86")).Message);
                    // A PDU while the modem is in text mode: it refuses AT+CMGS=<length>.
                    SmsCommandSet.SetCommonParam(SMSCOMMAND.SetSendMode, 1, "");
                    Assert.Equal(error, Assert.ThrowsAny<Exception>(() => SmsCommandSet.SendContext("", "13912345678", "x", "PDU", "86")).Message);
                    SmsCommandSet.SendContext("", "13912345678", "y", "TEXT", "86");
                });
                Assert.Equal(new[] { "TEXT\t13912345678\ty" }, modem.Messages);

                // The modem's line gone: the failed write is reported, not a reply's time-out.
                modem.Dispose();
                string timeOut = GUIPublic.rm.GetString("CMD_ERR_TimeOut");
                App.Run(() => Assert.NotEqual(timeOut, Assert.ThrowsAny<Exception>(() => SmsCommandSet.SendContext("", "13912345678", "z", "TEXT", "86")).Message));
            }
        }
    }
}
