/*
 * Serves the main window's LAN server side and hosts the window itself. StartServer and StopServer
 * manage a single TCP listener held in m_Server. Two handlers answer client requests by writing a
 * Unicode-encoded string to the client's network stream. RequestDSRSNMethod checks a user's name
 * and password and lists that user's devices. RequestRealDataMethod returns the current data of
 * one device, found by serial. The constructor loads the status-bar battery icons and binds the
 * handlers to public delegate fields, so other code can invoke them through those fields.
 */
using System;
using System.Windows;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using System.IO;
using System.Security.Cryptography;

using System.Net;
using System.Net.Sockets;




using BelvoRia.Controls;

namespace BelvoRia {
    /// <summary>
    /// mainfrm 的摘要说明。
    /// </summary>
    public partial class frmMain : Form {
        /// <summary>
        /// Signature for the real-data request handler: the request string plus the client
        /// connection, passed by ref, whose stream receives the reply.
        /// </summary>
        public delegate void RequestRealData(string myString, ref TCPUDP.NetObj clientObj);
        public delegate void RequestDSRSN(string myString, ref TCPUDP.NetObj clientObj);

        public delegate void AddReceiveString(string myString);
        public delegate void AddClientIp(string myString, int port);

        /// <summary>
        /// Each handler allocates a buffer of this size, but then replaces it with the encoded
        /// reply before writing, so a reply is not limited to this length.
        /// </summary>
        public const int TCP_BUF_SIZE = 4096;

        private Splitter spLeft;
        private MainMenu mainMenu1;

        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private MenuItem menuItem3;
        private MenuItem menuItem4;
        private MenuItem menuItem8;
        private MenuItem menuItem31;
        private MenuItem menuItemComConfig;
        private MenuItem menuItemDBConnConfig;
        public ImageList imageList1;
        private Panel pnlLeft;
        private MenuItem menuItemConnect;
        private MenuItem menuItemSaveFile;
        private SaveFileDialog saveFileDialog;
        private OpenFileDialog openFileDialog;
        private MenuItem menuItemOpenFile;
        private StatusBarPanel sbpComm;
        private StatusBar statusBar1;
        private MenuItem menuItemStartWatch;
        private MenuItem menuItemQueryView;
        private MenuItem menuItemDisconnect;
        private MenuItem menuItemStopWatch;
        private MenuItem menuItemHelp;
        private MenuItem menuItem5;
        private System.Windows.Forms.Timer timerSimulator;
        private MenuItem menuItemStartSimulator;
        private MenuItem menuItemStopSimulator;
        private ToolBar toolBar1;
        private ToolBarButton toolBarButtonOpenFile;
        private ToolBarButton toolBarButtonSaveFile;
        private ToolBarButton toolBarButtonConnect;
        private ToolBarButton toolBarButtonDisconnect;
        private ToolBarButton toolBarButtonComConfig;
        private ToolBarButton toolBarButtonGuide;
        private MenuItem menuItemExit;
        private ToolBarButton toolBarButtonExitSystem;
        private MenuItem menuItem6;
        private MenuItem menuItemStartRecord;
        private MenuItem menuItemBackStandby;
        private MenuItem menuItemDelRecord;
        private MenuItem menuItemStartCalibrate;
        private System.Windows.Forms.Timer timerMonitor;
        private System.ComponentModel.IContainer components;
        private MenuItem menuItem7;
        private MenuItem menuItemDownload;
        private System.Windows.Forms.Timer timerDSRState;
        private StatusBarPanel sbpWorkState;
        private StatusBarPanel sbpBatterState;
        private StatusBarPanel sbpCommState;
        private StatusBarPanel sbpTotleMem;
        private StatusBarPanel sbpRecordNum;
        private StatusBarPanel sbpUsedMem;
        private MenuItem menuItem9;
        private MenuItem menuItemStartDSRStateRefresh;
        private MenuItem menuItemStopDSRStateRefresh;
        private ToolBarButton toolBarButtonDownload;
        private ToolBarButton toolBarButtonDelRecord;
        private MenuItem menuItemAbout;
        private ToolBarButton toolBarButton1;
        private ToolBarButton toolBarButton2;
        private ToolBarButton toolBarButton3;
        private ToolBarButton toolBarButtonProperty;
        private ToolBarButton toolBarButtonFileFold;
        private ToolBarButton toolBarButton4;
        private TreeView treeFileFold;
        private uoWindow uoWindow1;
        private MenuItem menuItem10;
        private MenuItem menuItemProperty;
        private MenuItem menuItemFileFold;
        private ImageList imageListTreeView;
        private ContextMenu menuFileManger;
        private MenuItem menuItemDelete;
        private MenuItem menuItemRefresh;
        private MenuItem menuItemCreateFold;
        private StatusBarPanel sbpRoute01;
        private StatusBarPanel sbpRoute02;
        private StatusBarPanel sbpRoute03;
        private ToolBarButton toolBarButton5;
        private ToolBarButton toolBarButtonStartWatch;
        private ToolBarButton toolBarButtonStopWatch;
        private MenuItem menuItemMonitorView;
        private ToolBarButton toolBarButtonMonitorView;
        private ToolBarButton toolBarButton6;
        private ToolBarButton toolBarButtonDSRClock;
        private ToolBarButton toolBarButtonQueryView;
        private ToolBarButton toolBarButtonStartRecord;
        private ToolBarButton toolBarButtonStopRecord;
        private MenuItem menuItem11;
        private MenuItem menuItemSleepMode;
        private MenuItem menuItemScantyMode;
        private ToolBarButton toolBarButtonScantyMode;
        private ToolBarButton toolBarButtonSleepMode;
        private MenuItem menuItemOnlineHelp;
        private MenuItem menuItemGuide;
        private MenuItem menuItem13;
        private MenuItem menuItemDSRClock;
        private MenuItem menuItem14;
        private MenuItem menuItemLanguage;
        private MenuItem menuItemLogon;
        private MenuItem menuItem15;
        private ToolBarButton toolBarButtonBackStandby;
        private MenuItem menuItemTelephone;
        private MenuItem menuItemSMSSettings;
        private MenuItem menuItemSmsFmt;
        private MenuItem menuItemMailFmt;
        private MenuItem menuItemUseSms;
        private MenuItem menuItemUseMail;
        private MenuItem menuItem21;
        private ToolBarButton toolBarButtonNetView;
        private MenuItem menuItemNetView;
        private MenuItem menuItemUseNet;
        private MenuItem menuItemBeep;
        private MenuItem menuItemUserManagermant;
        private MenuItem menuItem12;
        private MenuItem menuItemPCSound;
        private MenuItem menuItemUsePhone;
        private MenuItem menuItemUseUserManagment;
        private System.Windows.Forms.Timer timer1;
        private MenuItem menuItemRegister;
        private MenuItem menuItemUseWebPublish;
        private MenuItem menuItemWEBPublishParam;
        private MenuItem menuItemUseRealTimeDataSave;
        private MenuItem menuItemLANPublish;
        private MenuItem menuItemUseLANServer;
        private MenuItem menuItemServerParam;
        public RequestRealData myRecvRealDataDelegate;

        private MenuItem menuItem16;
        private MenuItem menuItemStartServer;
        private MenuItem menuItemStopServer;
        private MenuItem menuItemViewOnlineClient;
        public RequestDSRSN myRecvReadDSRSNDelegate;
        public AddReceiveString myReceiveStringDelegate;
        private MenuItem menuItemExport2Excel;
        private MenuItem menuItemDirSetting;
        private MenuItem menuItemUseLED;
        private MenuItem menuItemLEDSettings;
        private AxLEDTERMLib.AxLEDTerm axLEDTerm1;
        private MenuItem menuItemMergeFile;
        private MenuItem menuItemMergeFileParam;

        private int m_nAutoDownLoadCount = 5;
        private bool m_bDownLoadingNow = false;
        private bool m_nDownLoadCommandRunningFlag = false;
        // The records that the last download saved, as DownFinish gives them (0 when it failed).
        private int m_nDownRowCnt = 0;

        public AddClientIp myDelegateIp;

        /// <summary>
        /// Null whenever no listener is running. StartServer creates it only while null and clears
        /// it again on failure. StopServer clears it after stopping, so a later StartServer builds
        /// a fresh listener.
        /// </summary>
        private TCPUDP.ListenSocket m_Server = null;

        System.Drawing.Icon iconReal01 = null;
        System.Drawing.Icon iconReal02 = null;

        /// <summary>
        /// Both stay null when their .ico file is missing at construction, so code that uses them
        /// has to allow for null.
        /// </summary>
        Icon iconLowBattery = null;
        Icon iconHighBattery = null;

        private int iconRealIndex = 0;

        /// <summary>
        /// Answers a device-list request whose text starts "name,password,". Every reply begins
        /// "SN,", followed by either "NG,&lt;reason&gt;" or "OK," and a serial/locale pair per
        /// device, each value ending in a comma. For example, user ann owning A1 at Lab and B2 at
        /// Hall gets "SN,OK,A1,Lab,B2,Hall,". Any exception is only logged, so the client then
        /// receives nothing.
        /// </summary>
        public void RequestDSRSNMethod(string strRecvData, ref TCPUDP.NetObj clientObj) {
            NetworkStream mystream = clientObj.client.GetStream();
            byte[] bytes = new byte[TCP_BUF_SIZE];
            try {
                string strSend = "SN,";
                LANUserFileManager objLANUserManager = new LANUserFileManager();
                objLANUserManager.Init();
                DataTable dt = objLANUserManager.GetLANUserList();
                // With no user table there is nothing to check the login against, so the request
                // is refused.
                if (dt == null) {
                    strSend += "NG,Server Not Support this User!";
                    bytes = System.Text.Encoding.Unicode.GetBytes(strSend);
                    mystream.Write(bytes, 0, bytes.Length);
                    return;
                }
                objLANUserManager.SetDataFile(dt);
                string strRealData = strRecvData;
                // The name is the text before the first comma. A request with no comma at all is
                // rejected as a parameter error.
                int nIndex = strRealData.IndexOf(",", 0, strRealData.Length);
                if (nIndex == -1) {
                    strSend += "NG,Param Error!";
                    bytes = System.Text.Encoding.Unicode.GetBytes(strSend);
                    mystream.Write(bytes, 0, bytes.Length);
                    return;
                }

                string strName = strRealData.Substring(0, nIndex);

                strRealData = strRealData.Substring(nIndex + 1);
                // The password must also end in a comma. "ann,pw" fails with Param Error, while
                // "ann,pw," or "ann,pw,extra" passes, and anything after the second comma is
                // ignored.
                nIndex = strRealData.IndexOf(",", 0, strRealData.Length);
                if (nIndex == -1) {
                    strSend += "NG,Param Error!";
                    bytes = System.Text.Encoding.Unicode.GetBytes(strSend);
                    mystream.Write(bytes, 0, bytes.Length);
                    return;
                }
                string strPass = strRealData.Substring(0, nIndex);

                bool bCorrectPass = false;
                // Scans the user rows for one whose name and password columns both equal the
                // request's values exactly, case included. The loop stops at the first match.
                for (int j = 0; j < dt.Rows.Count; j++) {
                    string strname = dt.Rows[j]["用户名称"].ToString();
                    string strpassword = dt.Rows[j]["密码"].ToString();
                    if ((strName == strname) && (strPass == strpassword)) {
                        bCorrectPass = true;
                        break;
                    }
                }

                if (!bCorrectPass) {
                    strSend += "NG,Server Not Support this User!";
                    bytes = System.Text.Encoding.Unicode.GetBytes(strSend);
                    mystream.Write(bytes, 0, bytes.Length);
                    return;
                }

                NetFileManager objNetManager = new NetFileManager();
                objNetManager.Init();
                // The device table is read only after the login succeeds, so a bad login never
                // reveals whether devices exist.
                DataTable listNetDSR = objNetManager.GetNetDSRList();
                if (listNetDSR == null) {
                    strSend += "NG,Server Not Having DSR!";
                    bytes = System.Text.Encoding.Unicode.GetBytes(strSend);
                    mystream.Write(bytes, 0, bytes.Length);
                    return;
                }

                objNetManager.SetDataFile(listNetDSR);

                // Restarts the reply from this fixed header. The check after the loop compares
                // against it to tell whether any device was added.
                strSend = "SN,OK,";

                // Only rows whose network-user column equals the login name are added. Rows are
                // kept in table order, and a serial appears once per matching row.
                for (int i = 0; i < listNetDSR.Rows.Count; i++) {
                    string strSN = listNetDSR.Rows[i]["序列"].ToString();
                    string locale = listNetDSR.Rows[i]["场所"].ToString();
                    string netuser = listNetDSR.Rows[i]["网络用户"].ToString();
                    if (netuser == strName) {
                        strSend += strSN + "," + locale + ",";
                        continue;
                    }
                }
                // An unchanged header means the user owns no device, so the whole reply becomes a
                // refusal instead of an empty list.
                if (strSend == "SN,OK,") {
                    strSend = "SN,NG,Server Not Having DSR for this User!";
                }

                // Unicode here is UTF-16 little-endian, two bytes per character, so "SN,NG," is 12
                // bytes. The client must decode with the same encoding.
                bytes = System.Text.Encoding.Unicode.GetBytes(strSend);
                mystream.Write(bytes, 0, bytes.Length);
            } catch (Exception x) {
                ZALRERIX.LogBase.LogBase.log.WriteLog("LAN server reply failure,Reason:" + x.Message);
            }
        }

        /// <summary>
        /// Answers a real-data request for one device serial. The reply is the serial, a CR LF,
        /// then the device screen's current data, or "Not Exist!" when no screen has that serial.
        /// For example, an unknown serial A9 gets "A9\r\nNot Exist!". When the network view is not
        /// open, the reply is a bare message without the serial prefix.
        /// </summary>
        public void RequestRealDataMethod(string strDSRSN, ref TCPUDP.NetObj clientObj) {
            // The stream is fetched outside the try block, so an exception from GetStream reaches
            // the caller instead of the log.
            NetworkStream mystream = clientObj.client.GetStream();
            byte[] bytes = new byte[TCP_BUF_SIZE];
            try {
                if (GUIPublic.netView != null) {
                    // Screens are looked up by serial in the open network view, so only devices
                    // currently shown there can answer.
                    uoScreen screen = GUIPublic.netView.GetObjbySN(strDSRSN);
                    if (screen != null) {
                        string strSend = screen.GetRealData();
                        strSend = strDSRSN + "\r\n" + strSend;
                        bytes = System.Text.Encoding.Unicode.GetBytes(strSend);
                        mystream.Write(bytes, 0, bytes.Length);
                    } else {
                        string strError = "Not Exist!";
                        string strSend = strDSRSN + "\r\n" + strError;
                        bytes = System.Text.Encoding.Unicode.GetBytes(strSend);
                        mystream.Write(bytes, 0, bytes.Length);
                    }
                } else {
                    string message = "Server Not Running On NetWorks RealDataTrace!";
                    bytes = System.Text.Encoding.Unicode.GetBytes(message);
                    mystream.Write(bytes, 0, bytes.Length);
                }
            } catch (Exception x) {
                ZALRERIX.LogBase.LogBase.log.WriteLog("LAN server reply failure,Reason:" + x.Message);
            }
        }

        public void AddReceiveStringMethod(string myString) {

        }
        public void AddClientIpMethod(string myString, int port) {
        }

        /// <summary>
        /// The designer controls are built first. Then the status-bar icon folder under the startup
        /// directory is created if absent, and an icon is loaded only when its file exists. Finally
        /// the three delegate fields are bound to this window's handler methods.
        /// </summary>
        public frmMain() {
            InitializeComponent();
            string iconFilePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "icon\\StatusBar");
            if (!System.IO.Directory.Exists(iconFilePath)) {
                System.IO.Directory.CreateDirectory(iconFilePath);
            }
            string strIconFileName = System.IO.Path.Combine(iconFilePath, "BatterState.ico");
            if (System.IO.File.Exists(strIconFileName)) iconHighBattery = new Icon(strIconFileName);
            strIconFileName = System.IO.Path.Combine(iconFilePath, "DSRLowBatter.ico");
            if (System.IO.File.Exists(strIconFileName)) iconLowBattery = new Icon(strIconFileName);

            // Binding the delegates here means they are ready as soon as the window exists, before
            // any server is started.
            myRecvRealDataDelegate = new RequestRealData(RequestRealDataMethod);
            myDelegateIp = new AddClientIp(AddClientIpMethod);
            myRecvReadDSRSNDelegate = new RequestDSRSN(RequestDSRSNMethod);
        }

        #region End Socket
        public void StartServer(string strServerIP, string strServerPort) {
            try {
                if (m_Server == null) {
                    m_Server = new TCPUDP.ListenSocket();
                    IPAddress[] ipadrlist;
                    if (strServerIP == "") {
                        // The host's own address list is resolved through DNS. A resolution
                        // failure lands in the catch block like any other start error.
                        ipadrlist = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
                        // The first IPv4 address, which IPv4 clients can reach.
                        for (int i = 0; i < ipadrlist.Length; i++) {
                            if (strServerIP == "" && ipadrlist[i].AddressFamily == AddressFamily.InterNetwork)
                                strServerIP = ipadrlist[i].ToString();
                        }
                    }

                    if (strServerIP == "") {
                        strServerIP = "127.0.0.1";
                    }
                    if (strServerPort == "") {
                        strServerPort = "5002";
                    }
                    // A non-numeric port makes Convert.ToInt32 throw, and an invalid address makes
                    // IPAddress.Parse throw. Both are reported by the catch block below.
                    int nPort = Convert.ToInt32(strServerPort);
                    m_Server.StartServer(IPAddress.Parse(strServerIP), nPort);
                }
            } catch (Exception E) {
                // Clearing the half-built listener lets the next StartServer call try again from
                // scratch; the message box shows the reason to the user.
                m_Server = null;
                MessageBox.Show(E.Message);
            }
        }

        /// <summary>
        /// Stops and drops the listener. A second call does nothing, because m_Server is already
        /// null.
        /// </summary>
        public void StopServer() {
            if (m_Server != null) {
                m_Server.StopServer();
                m_Server = null;
            }
        }

        /// <summary>
        /// Returns, in screen coordinates, the area right of the left splitter and above the status
        /// bar. The width removes uoWindow1 and the splitter, and the height removes the status
        /// bar, the toolbar and 3 pixels. For example, with a 1000×700 client area, uoWindow1 200
        /// wide, a 3-wide splitter at (200,28), a 22-high status bar and a 28-high toolbar, the
        /// client rectangle is (203,28) sized 797×647 before conversion.
        /// </summary>
        public Rectangle GetClientRectangle() {
            Point pt = new Point(spLeft.Location.X + spLeft.Width, spLeft.Location.Y);

            Size size = new Size(ClientSize.Width - uoWindow1.Width - spLeft.Width
                , ClientSize.Height - statusBar1.Height - toolBar1.Height - 3);
            Rectangle rc = new Rectangle(pt, size);
            // The rectangle is built in client coordinates and converted last, so callers get a
            // position relative to the screen rather than to this form.
            rc = this.RectangleToScreen(rc);
            return rc;
        }

        #endregion

        /// <summary>
        /// Disposes the designer's component container only on an explicit dispose, not during
        /// finalization, then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
