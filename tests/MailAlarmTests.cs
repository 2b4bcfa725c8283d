/*
 * Raises a recorder alarm in the network view and checks the resulting mail at a small SMTP server
 * run in-process, both direct and through an HTTP proxy, and checks the mail-format dialog's save.
 * AlarmInTheNetworkView writes the mail format, a one-recorder device list and a reading of 99,
 * opens the view with a scan interval of 1, waits for the caller's condition, then closes the view
 * and reads the alarm log that closing wrote. SmtpSink serves each connection in turn on a
 * background thread. Failures are counted from the program's log file, so tests compare counts
 * taken before and after.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace BelvoRia.Tests
{
    public class MailAlarmTests
    {
        /// <summary>
        /// Base format used by every test: server, sender, one recipient and one copy, a subject,
        /// and a first alarm mail sent once.
        /// </summary>
        static MailFmtSettings Format(string smtpServer)
        {
            MailFmtSettings fmt = new MailFmtSettings();
            fmt.strsmtpSrv = smtpServer;
            fmt.strSendMailAddress = "dsr@example.org";
            fmt.strRecMailAddress = "keeper@example.org";
            fmt.strCC = "boss@example.org";
            fmt.strMailHead = "DSR alarm";
            fmt.NeedFirstAlarm = true;
            fmt.FirstSendCnt = 1;
            return fmt;
        }

        /// <summary>
        /// Serializes with the settings' own SaveAsXML, so two settings objects are compared by
        /// their XML text, which covers every saved field.
        /// </summary>
        static string Xml(MailFmtSettings fmt)
        {
            MemoryStream s = new MemoryStream();
            fmt.SaveAsXML(s);
            return Encoding.UTF8.GetString(s.ToArray());
        }

        /// <summary>
        /// The stand-in's recorder (SN:TYPE) at 99 C in the network view, with Send E-mail and the
        /// mail alarm on and the mails to smtpServer; the view stays open until done() holds.
        /// Returns the row of the alarm log that closing the view saved.
        /// </summary>
        static DataRow AlarmInTheNetworkView(string recorder, string room, string smtpServer, Func<bool> done, Action<MailFmtSettings> more = null)
        {
            // The serial is the part before the colon; the part after names the recorder type for
            // RecorderStandIn.
            string sn = recorder.Split(':')[0];
            using (RecorderStandIn rec = new RecorderStandIn(recorder))
            {
                App.Ensure();
                MailFmtSettings fmt = Format(smtpServer);
                if (more != null) more(fmt);
                File.WriteAllText(App.Config(GUIPublic.mailFmtSettingsFileName), Xml(fmt));
                string mailLogDir = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Alarm), "Mail");
                // The log folder is emptied so the one file read at the end comes from this run.
                if (Directory.Exists(mailLogDir)) Directory.Delete(mailLogDir, true);
                NetFileManager list = new NetFileManager();
                list.Init();
                // Clearing the list first leaves this recorder as the only one that can raise the
                // alarm.
                list.RowsClear();
                list.Insert(new DSRIDInfo(sn, room, "127.0.0.1", rec.TcpPort.ToString(), CommMode.LAN, "", 0, 0, 1));
                list.SaveToXml(list.GetNetDSRFileName());
                rec.Send("@" + sn + "!AT+StandInValue=Temperature,99");

                BaseTerm.CommBaseTermSettings st = BaseTerm.dsrterm.settings;
                // The mail switch and scan interval are kept to be restored in finally, since the
                // settings object is shared across tests.
                bool useMail = st.useMail;
                decimal interval = st.NetScanInterval;
                try
                {
                    // A scan interval of 1 makes the view scan soon after opening, so the alarm
                    // mail can go out within the wait.
                    App.Run(() => { st.useMail = true; st.NetScanInterval = 1; });
                    App.Click("menuItemNetView_Click");
                    App.Wait(done, 30000, "alarm mail");
                }
                finally
                {
                    App.Run(() =>
                    {
                        // Closing the view writes the alarm log read below, so it comes first; the
                        // device list is then emptied again.
                        if (GUIPublic.netView != null) GUIPublic.netView.Close();
                        st.useMail = useMail;
                        st.NetScanInterval = interval;
                    });
                    list.RowsClear();
                    list.SaveToXml(list.GetNetDSRFileName());
                }
                // The first file of the fresh log folder, its first table and first row, is this
                // run's alarm.
                return new AlarmMailManager().ReadFromXml(Directory.GetFiles(mailLogDir)[0]).Tables[0].Rows[0];
            }
        }

        [Fact]
        public void AnAlarmInTheNetworkViewArrivesAsAMail()
        {
            // The mail's port is 25: the server listens on a loopback address of its own.
            using (SmtpSink smtp = new SmtpSink("127.0.0.25"))
            {
                // The wait ends as soon as the sink holds one mail.
                DataRow row = AlarmInTheNetworkView("DSR0013:TH", "Room 13", "127.0.0.25", () => smtp.Count > 0);
                // The alarm log holds the row, sent, with the mail's text.
                Assert.True((bool)row["发送标志"]);
                SmtpSink.Mail m = smtp.Mails[0];
                Assert.Equal("DSR alarm", m.Subject);
                // The copy recipient arrives as a second RCPT, so it follows the main recipient.
                Assert.Equal(new[] { "keeper@example.org", "boss@example.org" }, m.To);
                // The logged text and the text on the wire must match; it starts with the room in
                // brackets and carries the reading with one decimal.
                Assert.Equal(row["邮件内容"], m.Body);
                Assert.StartsWith("[Room 13] ", m.Body);
                Assert.Contains("99.0", m.Body);
            }
        }

        [Fact]
        public void AMailThroughTheHttpProxyKeepsItsTextAndARefusedRecipientIsNotSent()
        {
            int port = App.FreePort();
            // The sink on a free loopback port acts as the proxy; the mail server name reaches it
            // only in the CONNECT line.
            using (SmtpSink smtp = new SmtpSink("127.0.0.1", port, true))
            {
                // The server's EHLO reply comes in two parts; a line of the text is a lone dot.
                Action<MailFmtSettings> proxy = f =>
                {
                    f.bUseProxyServer = true;
                    f.strProxyServer = "127.0.0.1";
                    f.intProxyPort = port;
                    f.strSendUserPassword = "secret";
                    // The room goes in braces, and a line holding only a dot must be escaped by
                    // the sender and is unescaped by the sink.
                    f.MailContextFmt = "Alarm in {" + GUIPublic.rm.GetString("TXT_MSG_Room") + "}\n.\nend";
                };
                DataRow row = AlarmInTheNetworkView("DSR0014:TH", "Room 14", "smtp.example.org", () => smtp.Count > 0, proxy);
                Assert.True((bool)row["发送标志"]);
                // The proxy receives a CONNECT for the named server on port 25.
                Assert.Equal("CONNECT smtp.example.org:25 HTTP/1.0", smtp.Connect);
                // The lone dot comes through intact.
                Assert.Equal("Alarm in Room 14\n.\nend", smtp.Mails[0].Body);
                Assert.Equal(new[] { "keeper@example.org", "boss@example.org" }, smtp.Mails[0].To);

                // The server refuses the copy's recipient: the mail is not sent, and the log says so.
                smtp.Reject = "boss@example.org";
                // Counting errors first lets the wait end on either a second mail or a new error
                // line.
                int failed = Errors();
                row = AlarmInTheNetworkView("DSR0015:TH", "Room 15", "smtp.example.org", () => smtp.Count > 1 || Errors() > failed, proxy);
                // The refused RCPT was seen, no second mail reached DATA, and the log row is
                // marked not sent.
                Assert.True(smtp.Refused > 0);
                Assert.Single(smtp.Mails);
                Assert.False((bool)row["发送标志"]);
            }
        }

        [Fact]
        public void TheMailFormatIsSavedThroughItsDialogAndReadBack()
        {
            App.Ensure();
            MailFmtSettings fmt = Format("127.0.0.1");
            fmt.strSendUser = "dsr";
            fmt.strSendUserPassword = "secret";
            fmt.MailDateFmt = "dd.MM.yyyy HH:mm";
            fmt.MailRouteFmt = "{" + GUIPublic.rm.GetString("TXT_MSG_RouteName") + "}";
            fmt.MailContextFmt = "Alarm in {" + GUIPublic.rm.GetString("TXT_MSG_Room") + "}";
            fmt.bUseProxyServer = true;
            fmt.strProxyServer = "127.0.0.1";
            fmt.intProxyPort = 8080;
            fmt.strProxyType = "SOCKS5";
            fmt.strProxyUserID = "proxyuser";
            fmt.strProxyUserPwd = "proxypwd";
            fmt.NeedNextAlarm = fmt.NeedReset = true;
            fmt.FirstSendCnt = 0;
            fmt.NextSendInterval = 5;
            fmt.NextSendCnt = 2;
            fmt.NormalInterval = 7;
            File.WriteAllText(App.Config(GUIPublic.mailFmtSettingsFileName), Xml(fmt));
            // Backdating the file by a minute lets the newer write time be seen even where file
            // times are coarse.
            File.SetLastWriteTime(App.Config(GUIPublic.mailFmtSettingsFileName), DateTime.Now.AddMinutes(-1));
            DateTime written = File.GetLastWriteTime(App.Config(GUIPublic.mailFmtSettingsFileName));
            // The menu loads the file into frmMailSetting; OK saves what the dialog holds, and a
            // count typed into a box still at its first value is what the box shows.
            using (Answers.Do(f =>
            {
                foreach (Control c in App.Field<NumericUpDown>(f, "numFirstSendCnt").Controls)
                    if (c is TextBox) c.Text = "1";
                f.DialogResult = DialogResult.OK;
            }))
                App.Click("menuItemMailFmt_Click");
            // The expected settings differ from the written ones only in this count.
            fmt.FirstSendCnt = 1;
            Assert.True(File.GetLastWriteTime(App.Config(GUIPublic.mailFmtSettingsFileName)) > written);
            // Comparing XML text checks that every field, proxy and intervals included, survived
            // the dialog and the file.
            Assert.Equal(Xml(fmt), Xml(MailFmtSettings.LoadFromXML(App.Config(GUIPublic.mailFmtSettingsFileName))));
        }

        [Fact]
        public void AMailThatCannotBeSentIsLoggedAndTriedTwice()
        {
            App.Ensure();
            // A THDP recorder (差压 channel) in alarm; nothing listens on port 25 of this address.
            int lines = Log().Length, failed = Errors();
            // Nothing listens at that address, so each try fails; the wait ends once two new mail
            // errors are logged.
            DataRow row = AlarmInTheNetworkView("DSR0026:THDP", "Room 26", "127.0.0.26", () => Errors() >= failed + 2);
            Assert.False((bool)row["发送标志"]);
            string[] added = Log();
            // Exactly two lines were added, and the first of them names the mail error.
            Assert.Equal(lines + 2, added.Length);
            Assert.Contains(GUIPublic.rm.GetString("TXT_MSG_MailError"), added[lines]);
        }

        /// <summary>
        /// The lines of the program's log, and how many tell of a mail that was not sent.
        /// </summary>
        static string[] Log()
        {
            string file = Path.Combine(App.Dir, "ZALVOVIKLog.Log");
            // A missing log counts as no lines, so counts taken before the first error start at 0.
            return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        }

        static int Errors()
        {
            // Counts lines holding the localized mail-error text.
            return Array.FindAll(Log(), l => l.Contains(GUIPublic.rm.GetString("TXT_MSG_MailError"))).Length;
        }
    }

    /// <summary>
    /// A minimal SMTP server on port 25 (the mail's) of a loopback address: it keeps each mail's
    /// recipients, subject and text. As an HTTP proxy it first takes the CONNECT request, then
    /// serves as the SMTP server behind it, with AUTH LOGIN and a two-part EHLO reply; it refuses
    /// the recipient Reject.
    /// </summary>
    sealed class SmtpSink : IDisposable
    {
        /// <summary>
        /// One received mail; To keeps only the recipients that were accepted.
        /// </summary>
        public class Mail { public List<string> To = new List<string>(); public string Subject, Body; }
        /// <summary>
        /// Filled on the server thread and read by tests, so both Count and the add lock the list.
        /// </summary>
        public List<Mail> Mails = new List<Mail>();
        public int Count { get { lock (Mails) return Mails.Count; } }
        /// <summary>
        /// Connect holds the first line the proxy received; Reject names a recipient refused with
        /// 550, and Refused counts those refusals.
        /// </summary>
        public string Connect, Reject;
        public int Refused;
        TcpListener listener;
        Thread thread;
        bool proxy;

        /// <summary>
        /// Listening starts before the thread runs, so a client connecting right after construction
        /// waits in the backlog rather than being refused.
        /// </summary>
        public SmtpSink(string ip, int port = 25, bool proxy = false)
        {
            this.proxy = proxy;
            listener = new TcpListener(IPAddress.Parse(ip), port);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        void Serve()
        {
            try
            {
                // Clients are served one at a time; the using closes each after QUIT or the end of
                // its stream.
                while (true)
                    using (TcpClient c = listener.AcceptTcpClient())
                    {
                        StreamReader r = new StreamReader(c.GetStream(), Encoding.ASCII);
                        StreamWriter w = new StreamWriter(c.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
                        if (proxy)
                        {
                            // Keeps the CONNECT line, skips header lines up to the blank one, and
                            // answers success; the pause lets the proxy reply arrive apart from
                            // the 220 greeting.
                            Connect = r.ReadLine();
                            while (r.ReadLine() != "") { }
                            w.Write("HTTP/1.0 200 Connection established\r\n\r\n");
                            Thread.Sleep(200);
                        }
                        w.WriteLine("220 sink");
                        Mail m = new Mail();
                        int login = 0;
                        for (string l = r.ReadLine(); l != null && !l.StartsWith("QUIT"); l = r.ReadLine())
                        {
                            // The reply comes as 250-sink, a pause, then 250 AUTH LOGIN, so the
                            // client must read on to the line without a hyphen.
                            if (proxy && l.StartsWith("EHLO"))
                            {
                                w.WriteLine("250-sink");
                                Thread.Sleep(200);
                                w.WriteLine("250 AUTH LOGIN");
                                continue;
                            }
                            // login counts the exchange: the command gives 1 and 334, the user
                            // name 2 and 334, the password 3 and 235, then it returns to 0.
                            if (proxy && (l.StartsWith("AUTH LOGIN") || login > 0))
                            {
                                w.WriteLine(++login < 3 ? "334 go on" : "235 ok");
                                if (login == 3) login = 0;
                                continue;
                            }
                            if (l.StartsWith("RCPT TO:"))
                            {
                                // Cuts RCPT TO: and the angle brackets, so RCPT TO:<x> gives x.
                                string to = l.Substring(8).Trim('<', '>', ' ');
                                if (to == Reject)
                                {
                                    // A refused recipient is not added and skips the 250 reply.
                                    Refused++;
                                    w.WriteLine("550 no such user");
                                    continue;
                                }
                                m.To.Add(to);
                            }
                            // Every other line, such as MAIL FROM, gets 250 ok at the end of the
                            // loop; after DATA that same reply accepts the message.
                            if (l == "DATA")
                            {
                                w.WriteLine("354 go on");
                                StringBuilder data = new StringBuilder();
                                // Reads up to the lone dot, dropping one leading dot from each
                                // line, and joins lines with a newline.
                                for (l = r.ReadLine(); l != null && l != "."; l = r.ReadLine())
                                    data.Append(l.StartsWith(".") ? l.Substring(1) : l).Append('\n');
                                string text = data.ToString();
                                // Headers end at the first blank line and only Subject is kept;
                                // the body is base64-decoded as UTF-8 if the message names that
                                // transfer encoding, else its trailing newlines are cut.
                                int split = text.IndexOf("\n\n");
                                foreach (string h in text.Substring(0, split).Split('\n'))
                                    if (h.StartsWith("Subject: ")) m.Subject = h.Substring(9);
                                string body = text.Substring(split + 2);
                                m.Body = text.Contains("Content-Transfer-Encoding: base64")
                                    ? Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\n", ""))) : body.TrimEnd('\n');
                                // Published under the lock, then a new Mail starts for any next
                                // message on this connection.
                                lock (Mails) Mails.Add(m);
                                m = new Mail();
                            }
                            w.WriteLine("250 ok");
                        }
                        w.WriteLine("221 bye");
                    }
            }
            catch (Exception) { } // the listener stopped
        }

        public void Dispose()
        {
            // Stopping the listener makes AcceptTcpClient throw and ends Serve; the join waits at
            // most 2 s, and a background thread cannot keep the process alive.
            listener.Stop();
            thread.Join(2000);
        }
    }
}
