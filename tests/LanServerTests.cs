/*
 * Drives the program's LAN server from outside, through its menu handlers and raw TCP requests,
 * with App running setup on the program's side and clicking menu items. The first test writes a
 * user list and a device list, starts the server and checks the sign-in answers. It then checks
 * live readings once the network view is open, the online-client list, and that Stop drops every
 * client and closes the port. The second shows a start on an occupied port fails, and the third
 * edits LAN users through their dialogs and reads the saved file back. Each test puts its settings
 * and files back in finally blocks.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using BelvoRia.Controls;
using BelvoRia.Forms;
using Xunit;

namespace BelvoRia.Tests
{
    /// <summary>
    /// The program's LAN server (Start/Stop server, online clients, LAN users). A client sends the
    /// requests as UTF-16 text in the form LANProtocol.DecodeBuf reads.
    /// </summary>
    public class LanServerTests
    {
        [Fact]
        public void ServerAnswersRecordersOfAUserAndLiveDataAndStopClosesItsClients()
        {
            // The recorder gets two serial numbers, each with the TH type after the colon, and
            // both are served on the one TCP port the device list below points at.
            using (RecorderStandIn rec = new RecorderStandIn("DSR0001:TH", "DSR0002:TH"))
            {
                App.Ensure();
                int port = App.FreePort();
                App.Run(() =>
                {
                    // Any open network view is closed first, so the view opened below starts from
                    // the lists written here.
                    if (GUIPublic.netView != null) GUIPublic.netView.Close();
                    LANUserFileManager users = new LANUserFileManager();
                    users.Init();
                    users.Insert(new LANUserIDInfo("alice", "pw1", ""));
                    users.SaveToXml(users.GetLANUserFileName());
                    NetFileManager dsrs = new NetFileManager();
                    dsrs.Init();
                    dsrs.Insert(new DSRIDInfo("DSR0001", "Lab", 50, -20, 100, 0, 2000, 0, "127.0.0.1", rec.TcpPort.ToString(), CommMode.LAN, "alice"));
                    // The second recorder belongs to another user, so the sign-in answer below
                    // must list only the first one; this shows the server filters recorders by
                    // user.
                    dsrs.Insert(new DSRIDInfo("DSR0002", "Hall", 50, -20, 100, 0, 2000, 0, "127.0.0.1", rec.TcpPort.ToString(), CommMode.LAN, "bob"));
                    dsrs.SaveToXml(dsrs.GetNetDSRFileName());
                    BaseTerm.dsrterm.settings.strLANServerIP = "127.0.0.1";
                    BaseTerm.dsrterm.settings.strLANServerPort = port.ToString();
                });
                // The first recorder's temperature is set to 40.5 before the server starts, so the
                // live-data answer has a known value to wait for.
                rec.Send("@DSR0001!AT+StandInValue=Temperature,40.5");
                TcpClient held = null;
                try
                {
                    App.Click("menuItemStartServer_Click");
                    // Each Ask opens a new connection. A right password yields SN,OK followed by
                    // the serial and room of each of that user's recorders, each ended by a comma;
                    // a wrong password gets the NG text even though the user exists.
                    Assert.Equal("SN,OK,DSR0001,Lab,", Ask(port, @"alice,pw1,ReadDSRSN\r\n"));
                    Assert.Equal("SN,NG,Server Not Support this User!", Ask(port, @"alice,wrong,ReadDSRSN\r\n"));

                    // Live data is asked for only after the network view is open; the wait repeats
                    // the request for up to 30 s until the reading shows up, keeping the last
                    // answer in live.
                    App.Click("menuItemNetView_Click");
                    string live = "";
                    App.Wait(() => (live = Ask(port, @"@DSR0001!ReadRealData\r\n")).Contains("Temp:40.5"), 30000, "live data of DSR0001");
                    Assert.StartsWith("DSR0001\r\nTemp:40.5,", live);
                    // A serial that is in no list gets its own name back with Not Exist!.
                    Assert.Equal("DSR9999\r\nNot Exist!", Ask(port, @"@DSR9999!ReadRealData\r\n"));

                    // The clients of the Ask calls closed their sockets; the server must drop them
                    // from its list before the counts below mean anything.
                    App.Wait(() => GUIPublic.ClientConnectObj.GetClientList().Count == 0, 10000, "closed clients gone");
                    // A client that resets its connection goes too.
                    using (TcpClient reset = new TcpClient("127.0.0.1", port))
                    {
                        App.Wait(() => GUIPublic.ClientConnectObj.GetClientList().Count == 1, 10000, "client online");
                        // A zero linger time makes Close reset the connection instead of ending it
                        // normally, so this covers the server dropping a client on a reset, not
                        // only on a clean close.
                        reset.Client.LingerState = new LingerOption(true, 0);
                        reset.Client.Close();
                    }
                    App.Wait(() => GUIPublic.ClientConnectObj.GetClientList().Count == 0, 10000, "reset client gone");
                    // This client stays open through the online-client check and the stop.
                    held = new TcpClient("127.0.0.1", port);
                    App.Wait(() => GUIPublic.ClientConnectObj.GetClientList().Count == 1, 10000, "client online");
                    string rows = "";
                    // The handler runs on the dialog the menu opens, collects the second and third
                    // columns of each row as address:port, then closes the dialog.
                    using (Answers.Do(f => { foreach (ListViewItem i in App.Field<ListView>(f, "lvClient").Items) rows += i.SubItems[1].Text + ":" + i.SubItems[2].Text + ";"; f.Close(); }))
                        App.Click("menuItemViewOnlineClient_Click");
                    // The server sees the client's local port as its remote port, so the single
                    // row must be the loopback address with that port.
                    Assert.Equal("127.0.0.1:" + ((IPEndPoint)held.Client.LocalEndPoint).Port + ";", rows);

                    App.Click("menuItemStopServer_Click");
                    // A read of 0 bytes means the server closed the connection; the five-second
                    // timeout turns a socket left open into an exception instead of a hang.
                    held.ReceiveTimeout = 5000;
                    Assert.Equal(0, held.GetStream().Read(new byte[16], 0, 16));
                    Assert.Equal(0, GUIPublic.ClientConnectObj.GetClientList().Count);
                    // With the listener gone, a new connection is refused.
                    Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", port));
                }
                finally
                {
                    // Clean-up repeats the stop in case an assertion failed while the server ran,
                    // then removes the list files the setup saved.
                    if (held != null) held.Close();
                    App.Click("menuItemStopServer_Click");
                    App.Run(() => { if (GUIPublic.netView != null) GUIPublic.netView.Close(); });
                    File.Delete(Path.Combine(App.Dir, "DSRTree", "NetFile", "NetDSRList.xml"));
                    File.Delete(Path.Combine(App.Dir, "DSRTree", "NetFile", "NetUserList.xml"));
                }
            }
        }

        [Fact]
        public void StartOnABusyPortFailsAndCanBeStartedAgain()
        {
            App.Ensure();
            int port = App.FreePort();
            // The port is taken on the loopback address before the server tries it.
            TcpListener busy = new TcpListener(IPAddress.Loopback, port);
            busy.Start();
            try
            {
                App.Run(() =>
                {
                    BaseTerm.dsrterm.settings.strLANServerIP = "127.0.0.1";
                    BaseTerm.dsrterm.settings.strLANServerPort = port.ToString();
                });
                // Answers counts the dialogs it answers; the failed start must show exactly one,
                // answered OK.
                using (Answers a = new Answers(DialogResult.OK))
                {
                    App.Click("menuItemStartServer_Click");
                    Assert.Equal(1, a.Answered);
                }
                // The Start menu item stays unchecked after the failure.
                Assert.False(App.Field<MenuItem>(GUIPublic.frameWork, "menuItemStartServer").Checked);
                busy.Stop();
                // Once the port is free, Start works again; any SN answer, here an NG for an
                // unknown user, shows the server is listening.
                App.Click("menuItemStartServer_Click");
                Assert.StartsWith("SN,NG,", Ask(port, @"nobody,x,ReadDSRSN\r\n"));
            }
            finally
            {
                // Stopping is repeated here so a failed assertion still frees the port.
                busy.Stop();
                App.Click("menuItemStopServer_Click");
            }
        }

        [Fact]
        public void LanUsersAddedModifiedAndDeletedAreSavedAndReadBack()
        {
            App.Ensure();
            string file = Path.Combine(App.Dir, "DSRTree", "NetFile", "NetUserList.xml");
            // Starting with no file makes the final rows depend only on the edits below.
            File.Delete(file);
            try
            {
                // The first handler drives the user-list dialog; the others answer, in turn, the
                // two Add dialogs, the Modify dialog and the Delete confirmation with Yes.
                using (Answers.Do(
                    m =>
                    {
                        LANUserList list = App.Field<LANUserList>(m, "LANUserList1");
                        Press(m, "btnAdd");
                        Press(m, "btnAdd");
                        // Modify edits the selected row: its handler leaves the name as it is and
                        // changes password and serial.
                        list.SelectRow("alice");
                        Press(m, "btnModify");
                        list.SelectRow("bob");
                        Press(m, "btnDelete");
                        Press(m, "btnOK");
                    },
                    f => User(f, "alice", "pw1", "DSR0001"),
                    f => User(f, "bob", "pw2", "DSR0002"),
                    f => User(f, null, "pw9", "DSR0003"),
                    f => f.DialogResult = DialogResult.Yes))
                    App.Click("menuItemLANPublish_Click");

                // The rows come from a fresh LANUserList made after the dialog closed.
                LANUserIDInfo[] read = App.Run(() =>
                {
                    LANUserList list = new LANUserList();
                    LANUserIDInfo[] rows = new LANUserIDInfo[list.GetCount()];
                    for (int i = 0; i < rows.Length; i++) rows[i] = list.GetRow(i);
                    return rows;
                });
                // One row remains: the first user with the edited password and serial, the second
                // having been deleted.
                Assert.Single(read);
                Assert.Equal("alice", read[0].strUserName);
                Assert.Equal("pw9", read[0].strUserPWD);
                Assert.Equal("DSR0003", read[0].DSRSN);
                // The file does not hold the password as it is.
                Assert.DoesNotContain("pw9", File.ReadAllText(file));
            }
            finally
            {
                // Any dialog left open by a failed assertion is closed before the file is removed.
                App.CloseDialogs();
                File.Delete(file);
            }
        }

        /// <summary>
        /// Fills a frmLANUserInfo and sets DialogResult OK, which closes the modal dialog; a null
        /// name keeps the name box as it is, as the Modify step needs.
        /// </summary>
        static void User(Form f, string name, string pwd, string sn)
        {
            frmLANUserInfo info = (frmLANUserInfo)f;
            if (name != null) info.UserName = name;
            info.UserPwd = pwd;
            info.DSRSN = sn;
            info.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clicks the button held in the form's field of that name, running its Click handler.
        /// </summary>
        static void Press(Form f, string button)
        {
            App.Field<Button>(f, button).PerformClick();
        }

        /// <summary>
        /// Opens a connection for one request and closes it after the answer.
        /// </summary>
        static string Ask(int port, string request)
        {
            using (TcpClient c = new TcpClient("127.0.0.1", port))
                return Ask(c, request);
        }

        /// <summary>
        /// Sends the request as UTF-16 little-endian and returns what a single read gets, up to
        /// 4096 bytes or 2048 characters, waiting at most 10 s.
        /// </summary>
        static string Ask(TcpClient c, string request)
        {
            NetworkStream s = c.GetStream();
            // A verbatim request such as the ones above carries the characters backslash, r,
            // backslash, n rather than a CR LF pair, and they are sent as they stand.
            byte[] b = Encoding.Unicode.GetBytes(request);
            s.Write(b, 0, b.Length);
            c.ReceiveTimeout = 10000;
            byte[] r = new byte[4096];
            int n = s.Read(r, 0, r.Length);
            return Encoding.Unicode.GetString(r, 0, n);
        }
    }
}
