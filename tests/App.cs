using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelvoRia.Tests
{
    /// <summary>
    /// Runs the program as a user starts it: frmMain.Main on its own UI thread, the main window
    /// in Application.Run. Test steps run on that thread through the main window.
    /// </summary>
    public static class App
    {
        static Thread uiThread;
        public static Exception MainError;

        // The run ends by closing the program, as a user does, before the test domain is unloaded.
        static App()
        {
            AppDomain.CurrentDomain.DomainUnload += (s, e) => Stop();
        }

        public static string Dir { get { return Application.StartupPath; } }

        public static bool Running { get { return uiThread != null && uiThread.IsAlive; } }

        /// <summary>
        /// Starts Main with a new DSRTree folder when asked, and waits for the main window.
        /// </summary>
        public static void Start(bool newFolder = false, params string[] args)
        {
            if (Running) Stop();
            // Mono's file dialogs open on ~/Desktop and complain when a new machine has none.
            Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "Desktop"));
            if (newFolder && Directory.Exists(Path.Combine(Dir, "DSRTree")))
                Directory.Delete(Path.Combine(Dir, "DSRTree"), true);
            GUIPublic.frameWork = null;
            MainError = null;
            MethodInfo main = typeof(frmMain).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            uiThread = new Thread(() =>
            {
                try { main.Invoke(null, new object[] { args }); }
                catch (Exception e) { MainError = e; }
            });
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.IsBackground = true;
            uiThread.Start();
            Wait(() => GUIPublic.frameWork != null && GUIPublic.frameWork.IsHandleCreated && GUIPublic.frameWork.Visible, 30000, "main window shown");
        }

        public static void Ensure()
        {
            if (!Running || GUIPublic.frameWork == null || GUIPublic.frameWork.IsDisposed) Start();
        }

        /// <summary>
        /// Closes the main window; Main returns.
        /// </summary>
        public static void Stop()
        {
            if (!Running) return;
            try { GUIPublic.frameWork.BeginInvoke(new MethodInvoker(() => GUIPublic.frameWork.Close())); } catch { }
            uiThread.Join(15000);
        }

        /// <summary>
        /// Runs f on the UI thread; a message box or dialog left open is closed when it times out.
        /// </summary>
        public static T Run<T>(Func<T> f, int timeoutMs = 60000)
        {
            Ensure();
            IAsyncResult r = GUIPublic.frameWork.BeginInvoke(f);
            if (!WaitHandle(r, timeoutMs))
            {
                CloseDialogs();
                throw new TimeoutException("UI step did not finish");
            }
            return (T)GUIPublic.frameWork.EndInvoke(r);
        }

        static bool WaitHandle(IAsyncResult r, int timeoutMs)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!r.AsyncWaitHandle.WaitOne(100))
                if (!Running || DateTime.Now > end) return false;
            return true;
        }

        public static void Run(Action a, int timeoutMs = 60000)
        {
            Run<object>(() => { a(); return null; }, timeoutMs);
        }

        /// <summary>
        /// Closes every open form but the main window (message boxes, dialogs), from any thread.
        /// </summary>
        public static void CloseDialogs()
        {
            foreach (Form f in Application.OpenForms)
                if (f != GUIPublic.frameWork && f != GUIPublic.frmpro && f.Visible)
                    try { f.BeginInvoke(new MethodInvoker(f.Close)); } catch { }
        }

        /// <summary>
        /// Runs a handler of the main window (a menu item's Click, by its method name) as a user's
        /// click does.
        /// </summary>
        public static void Click(string handler, int timeoutMs = 60000)
        {
            MethodInfo m = typeof(frmMain).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            Run(() => m.Invoke(GUIPublic.frameWork, new object[] { GUIPublic.frameWork, EventArgs.Empty }), timeoutMs);
        }

        /// <summary>
        /// A form's or control's field by name (the designer's controls are private).
        /// </summary>
        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// A file of the program's DSRTree\Config folder.
        /// </summary>
        public static string Config(string name)
        {
            return Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config), name);
        }

        /// <summary>
        /// The recorder list (NetDSRList.xml) holding these recorders (serial number, port) on
        /// 127.0.0.1, as the list's Add does.
        /// </summary>
        public static void List(params object[] snPort)
        {
            NetFileManager list = new NetFileManager();
            list.Init();
            for (int i = 0; i < snPort.Length; i += 2)
                list.Insert(new DSRIDInfo((string)snPort[i], "Room " + snPort[i], "127.0.0.1", snPort[i + 1].ToString(), CommMode.LAN, "", 0, 0, 0));
            list.SaveToXml(list.GetNetDSRFileName());
        }

        /// <summary>
        /// The scheduled download due this minute, then five ticks of its timer: the schedule
        /// runs once, as a run lets five ticks pass before the next.
        /// </summary>
        public static void ScheduledDownload()
        {
            Run(() =>
            {
                BaseTerm.dsrterm.settings.useAutoDownloadData = true;
                BaseTerm.dsrterm.settings.gStartDownLoadTime = DateTime.Now.ToString("yyyy-MM-dd ");
                BaseTerm.dsrterm.settings.gStartDownLoadTimeHour = DateTime.Now.ToString("HH:mm");
                for (int i = 0; i < 5; i++)
                    typeof(frmMain).GetMethod("timer1_Tick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(GUIPublic.frameWork, new object[] { null, EventArgs.Empty });
                BaseTerm.dsrterm.settings.useAutoDownloadData = false;
            });
        }

        /// <summary>
        /// A port of 127.0.0.1 that nothing listens on.
        /// </summary>
        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static void Wait(Func<bool> cond, int timeoutMs, string what)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!cond())
            {
                if (MainError != null) throw new Exception("Main failed", MainError);
                if (DateTime.Now > end) throw new TimeoutException(what);
                Thread.Sleep(50);
            }
        }
    }
}
