// Stand-in for JH.CommBase, the third-party Win32 serial library that BaseTerm and SmsTerm derive
// from. That library is not here and would not run on Linux. This is a small replacement with
// only the members those two classes use. It works on Linux serial devices: stty sets the line
// up, a FileStream reads and writes the device.
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Serialization;

namespace JH.CommBase
{
	public class CommPortException : Exception
	{
		public CommPortException(string desc) : base(desc) {}
		public CommPortException(Exception e) : base("Serial port error", e) {}
	}

	public abstract class CommBase
	{
		/// <summary>
		/// The control characters by name, so OnRxChar turns CR then LF into "&lt;CR&gt;&lt;LF&gt;".
		/// </summary>
		public enum ASCII : byte
		{
			NUL = 0x00, SOH = 0x01, STX = 0x02, ETX = 0x03, EOT = 0x04, ENQ = 0x05, ACK = 0x06, BEL = 0x07,
			BS = 0x08, HT = 0x09, LF = 0x0A, VT = 0x0B, FF = 0x0C, CR = 0x0D, SO = 0x0E, SI = 0x0F,
			DLE = 0x10, DC1 = 0x11, DC2 = 0x12, DC3 = 0x13, DC4 = 0x14, NAK = 0x15, SYN = 0x16, ETB = 0x17,
			CAN = 0x18, EM = 0x19, SUB = 0x1A, ESC = 0x1B, FS = 0x1C, GS = 0x1D, RS = 0x1E, US = 0x1F,
			DEL = 0x7F
		}

		/// <summary>
		/// Send writes straight to the device, so nothing is ever left queued.
		/// </summary>
		public struct QueueStatus
		{
		}

		/// <summary>
		/// The modem lines are not read here, so OnStatusChange is never raised.
		/// </summary>
		public struct ModemStatus
		{
		}

		public class CommBaseSettings
		{
			/// <summary>
			/// A device path, or "COMn:" for /dev/ttyS(n-1).
			/// </summary>
			public string port = "COM1:";
			public int baudRate = 9600;
			public int dataBits = 8;
			public Parity parity = Parity.None;
			public StopBits stopBits = StopBits.One;

			public void SaveAsXML(Stream s)
			{
				XmlSerializer ser = new XmlSerializer(this.GetType());
				ser.Serialize(s, this);
			}

			/// <summary>
			/// Returns null when the stream does not hold a t.
			/// </summary>
			public static CommBaseSettings LoadFromXML(Stream s, Type t)
			{
				XmlSerializer ser = new XmlSerializer(t);
				try
				{
					return (CommBaseSettings)ser.Deserialize(s);
				}
				catch
				{
					return null;
				}
			}
		}

		private volatile bool online = false;
		private volatile bool stopRx = false;
		private FileStream rxStream = null;
		private FileStream txStream = null;
		private Thread rxThread = null;
		private bool rts = false;
		private bool dtr = false;
		private bool brk = false;

		/// <summary>
		/// True after a good Open, false after a failed Open or a Close.
		/// </summary>
		protected bool bCommPortValidate = false;

		public bool Online
		{
			get { return online; }
		}

		/// <summary>
		/// Returns false and leaves Online false when the port cannot be opened or AfterOpen
		/// refuses; it does not throw.
		/// </summary>
		public bool Open()
		{
			if (online) return true;
			CommBaseSettings cs = CommSettings();
			try
			{
				string dev = DevicePath(cs.port);
				SetLine(dev, cs);
				rxStream = new FileStream(dev, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
				txStream = new FileStream(dev, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
			}
			catch
			{
				CloseStreams();
				bCommPortValidate = false;
				return false;
			}
			stopRx = false;
			online = true;
			bCommPortValidate = true;
			rxThread = new Thread(new ThreadStart(ReceiveThread));
			rxThread.Name = "CommBaseRx";
			rxThread.IsBackground = true;
			rxThread.Start();
			if (!AfterOpen())
			{
				Close();
				return false;
			}
			return true;
		}

		public void Close()
		{
			if (online)
			{
				BeforeClose(false);
				stopRx = true;
				if (rxThread != null && rxThread != Thread.CurrentThread) rxThread.Join();
				rxThread = null;
				CloseStreams();
			}
			online = false;
			bCommPortValidate = false;
		}

		protected void Send(byte[] tosend)
		{
			if (!online) throw new CommPortException("Port not open");
			try
			{
				lock (txStream)
				{
					txStream.Write(tosend, 0, tosend.Length);
					txStream.Flush();
				}
			}
			catch (Exception e)
			{
				throw new CommPortException(e);
			}
		}

		#region 输出端口控制
		// The modem lines are not driven (a pty has none): the values are only kept.
		protected bool RTS
		{
			get { return rts; }
			set { rts = value; }
		}

		protected bool DTR
		{
			get { return dtr; }
			set { dtr = value; }
		}

		protected bool Break
		{
			get { return brk; }
			set { brk = value; }
		}

		protected bool RTSavailable
		{
			get { return false; }
		}

		protected bool DTRavailable
		{
			get { return false; }
		}
		#endregion

		protected QueueStatus GetQueueStatus()
		{
			return new QueueStatus();
		}

		protected bool IsCongested()
		{
			return false;
		}

		protected virtual CommBaseSettings CommSettings()
		{
			return new CommBaseSettings();
		}

		protected virtual void OnRxChar(byte ch)
		{
		}

		protected virtual void OnBreak()
		{
		}

		protected virtual bool AfterOpen()
		{
			return true;
		}

		protected virtual void BeforeClose(bool error)
		{
		}

		protected virtual void OnStatusChange(ModemStatus mask, ModemStatus state)
		{
		}

		/// <summary>
		/// A path is used as it is; "COMn:" (colon optional, any case) is /dev/ttyS(n-1), so
		/// "COM1:" is /dev/ttyS0.
		/// </summary>
		private static string DevicePath(string port)
		{
			Match m = Regex.Match(port, @"^COM(\d+):?$", RegexOptions.IgnoreCase);
			if (m.Success) return "/dev/ttyS" + (int.Parse(m.Groups[1].Value) - 1);
			return port;
		}

		/// <summary>
		/// Raw line at the settings' speed and frame. "min 0 time 1" makes a read return after
		/// 0.1 s without data, so the receive thread sees a Close.
		/// </summary>
		private static void SetLine(string dev, CommBaseSettings cs)
		{
			string par;
			switch (cs.parity)
			{
				case Parity.Odd: par = "parenb parodd -cmspar"; break;
				case Parity.Even: par = "parenb -parodd -cmspar"; break;
				case Parity.Mark: par = "parenb parodd cmspar"; break;
				case Parity.Space: par = "parenb -parodd cmspar"; break;
				default: par = "-parenb"; break;
			}
			string stop = cs.stopBits == StopBits.One ? "-cstopb" : "cstopb";
			ProcessStartInfo psi = new ProcessStartInfo("stty", "-F " + dev + " raw -echo clocal min 0 time 1 cs" + cs.dataBits + " " + par + " " + stop + " " + cs.baudRate);
			psi.UseShellExecute = false;
			psi.RedirectStandardError = true;
			Process p = Process.Start(psi);
			string err = p.StandardError.ReadToEnd();
			p.WaitForExit();
			if (p.ExitCode != 0) throw new CommPortException(err.Trim());
		}

		private void CloseStreams()
		{
			if (rxStream != null) rxStream.Close();
			if (txStream != null) txStream.Close();
			rxStream = null;
			txStream = null;
		}

		/// <summary>
		/// Ends on Close, or when the device fails (e.g. the other end of a pty goes away).
		/// </summary>
		private void ReceiveThread()
		{
			byte[] buf = new byte[256];
			try
			{
				while (!stopRx)
				{
					int n = rxStream.Read(buf, 0, buf.Length);
					for (int i = 0; i < n; i++) OnRxChar(buf[i]);
				}
			}
			catch
			{
			}
		}
	}
}
