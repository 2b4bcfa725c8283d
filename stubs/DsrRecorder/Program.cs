// DsrRecorder: a device stand-in for the DSR temperature/humidity data recorder, which is hardware
// on a serial port or on the LAN and is not here. This plain program plays one or more recorders so
// that the program's serial side (BaseTerm, CommandSet) and its LAN side (stubs/DsrLanProxy under
// LANCommandSet) have a recorder to talk to. It is a stand-in with no tests of its own.
//
//   mono DsrRecorder.exe [--tty DEVICE] [--tcp PORT] [--recorder SN[:TYPE]]...
//
//   --tty DEVICE    serve one end of a pty pair made by socat, e.g.
//                   socat pty,raw,echo=0,link=/tmp/dsrA pty,raw,echo=0,link=/tmp/dsrB
//                   and --tty /tmp/dsrA; the program's port setting names /tmp/dsrB.
//   --tcp PORT      listen on 127.0.0.1:PORT for LAN clients (several, one thread each); 0 picks a
//                   free port. --tty and --tcp may both be given, at least one must be.
//   --recorder      one recorder per option, e.g. --recorder DSR0002:TH-HIGH (TYPE defaults to TH).
//                   Without the option there is one recorder, DSR0001 of type TH.
// When all is open it prints one line "ready tcp=PORT tty=DEVICE recorders=SN:TYPE,..." on stdout.
//
// Wire protocol (serial and LAN alike): a line "[@SN!]AT+<Name>[=<value>]" CR LF addresses the
// recorder with that serial number (no prefix: the first recorder; an unknown one: no reply). The
// reply is the echo "AT+<Name>", "Key=Value" lines, then "OK!" or "ERROR!", each ending in CR LF.
// AT+TakeRecordData answers the echo, packets (a count byte of 1..10, then 6 bytes per record) and
// "\r\nOK!\r\n"; AT+StopDownload during it ends the stream at once. Lines that do not start with
// "AT+" (such as the "OK" BaseTerm sends after a download) get no reply.
//
// Each recorder keeps its identity, settings (every Set* value, kept as written and read back by
// TakeRecordSet and TakeParamSet), work state (1 standby, 2 record, 3 calibrate), battery, clock
// (SetTime moves it) and records. From StartRecord on it takes a record every StoreTime, stamped by
// its clock, until its memory is full. While recording, the Set commands (but SetTime, which the
// program sends at every connect) and ClearRecord get ERROR!. EnterSleep stops work like
// BackStandby and the stand-in still answers. The live reading is a slow sine of time around
// 22.0 C, 55 % and a third channel (air pressure 990 hPa, 20 Pa for THDP types, 800 ppm for CO2
// types, 21.0 C for TT types).
//
// Tests force a reading with one extra line, sent like any command (on the tty or over TCP):
//   [@SN!]AT+StandInValue=Temperature,40.5   (Meter, Temperature or Humidity; "Battery,2" = low)
//   [@SN!]AT+StandInValue=Temperature        (back to the sine)
// The value holds, in live readings and in new records, until it is changed or cleared.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DsrRecorder
{
	/// <summary>
	/// One stored record: the recorder's clock time and the three readings in units.
	/// </summary>
	class Record
	{
		public DateTime Time;
		public double Meter, Temperature, Humidity;
	}

	/// <summary>
	/// One recorder's state; every member runs under the object's lock.
	/// </summary>
	class Recorder
	{
		/// <summary>
		/// The memory in records; StoreNum may not be more.
		/// </summary>
		const int TotalMem = 1000;
		const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		static readonly string[] RecordSetKeys = { "Refresh", "StoreTime", "StartMode", "FinishMode", "StartTime", "FinishTime", "StoreNum", "StartDelayTime", "DelAfterSend" };
		static readonly string[] ParamSetKeys = { "LcdMode", "TemperUnit", "BackLight", "BLTime", "BeepTime", "PowerMode",
			"TemperatureUpLimit", "TemperatureLowLimit", "Temperature2UpLimit", "Temperature2LowLimit",
			"HumidityUpLimit", "HumidityLowLimit", "AirPressUpLimit", "AirPressLowLimit" };

		public readonly string SN, Type;
		readonly Dictionary<string, string> settings = new Dictionary<string, string>();
		readonly List<Record> records = new List<Record>();
		readonly Dictionary<string, double> forced = new Dictionary<string, double>();
		readonly double phase;
		int workState = 1, battery = 1;
		TimeSpan clockOffset;
		DateTime nextTake;

		public Recorder(string sn, string type)
		{
			SN = sn;
			Type = type;
			// Recorders with other serial numbers read apart.
			phase = sn.Length + sn[sn.Length - 1];
			string now = Clock().ToString(TimeFormat, Inv);
			string meterLimits = IsCO2 ? "50000,0" : Type.StartsWith("THDP") ? "100,-100" : "1000,400";
			string[] values = ("1,00:01:00,0,0," + now + "," + now + ",1000,0,0,0,0,1,10,0,1,85.5,-15.5,85.5,-15.5,95,20," + meterLimits).Split(',');
			for (int i = 0; i < values.Length; i++)
				settings[i < RecordSetKeys.Length ? RecordSetKeys[i] : ParamSetKeys[i - RecordSetKeys.Length]] = values[i];
		}

		bool IsCO2 { get { return Type.IndexOf("CO2") >= 0; } }

		DateTime Clock()
		{
			return DateTime.Now + clockOffset;
		}

		/// <summary>
		/// A forced value, or a slow sine (ten-minute period) rounded as the recorder shows it.
		/// </summary>
		double Reading(string channel)
		{
			double x;
			if (forced.TryGetValue(channel, out x))
				return x;
			double s = Math.Sin(DateTime.Now.Ticks / (double)TimeSpan.TicksPerSecond * 2 * Math.PI / 600 + phase);
			if (channel == "Temperature")
				return Math.Round(22.0 + s, 1);
			if (channel == "Humidity")
				return Math.Round(55.0 + 5 * s, 1);
			if (IsCO2)
				return Math.Round(800 + 50 * s);
			if (Type.StartsWith("THDP"))
				return Math.Round(20 + 5 * s, 1);
			return Math.Round(Type.StartsWith("TT") ? 21.0 + s : 990 + 3 * s, 1);
		}

		string Span(int index)
		{
			return records.Count == 0 ? "0000-00-00 00:00:00" : records[index < 0 ? records.Count - 1 : index].Time.ToString(TimeFormat, Inv);
		}

		/// <summary>
		/// "yy-MM-dd HH:mm:ss" (two-digit years are 20yy) or "yyyy-MM-dd HH:mm:ss".
		/// </summary>
		static bool ParseTime(string value, out DateTime time)
		{
			return DateTime.TryParseExact(value.IndexOf('-') == 2 ? "20" + value : value, TimeFormat, Inv, DateTimeStyles.None, out time);
		}

		/// <summary>
		/// Runs command Name (the word after "AT+") with its value (null when none); fills the
		/// reply's Key=Value lines and returns true for OK!, false for ERROR!.
		/// </summary>
		public bool Execute(string name, string value, List<string> reply)
		{
			lock (this)
			{
				DateTime time;
				switch (name)
				{
					case "TakeProductInfo":
						reply.Add("Type=" + Type);
						reply.Add("SN=" + SN);
						return true;
					case "TakeSysState":
						reply.Add("WorkState=" + workState);
						reply.Add("Battery=" + battery);
						return true;
					case "TakeRecordInfo":
						reply.Add("TotalMem=" + TotalMem);
						reply.Add("RemainMem=" + (TotalMem - records.Count));
						reply.Add("RecordCount=" + records.Count);
						return true;
					case "TakeRecordSet":
					case "TakeParamSet":
						foreach (string key in name == "TakeRecordSet" ? RecordSetKeys : ParamSetKeys)
							reply.Add(key + "=" + settings[key]);
						if (name == "TakeRecordSet")
						{
							reply.Add("RecordStartTime=" + Span(0));
							reply.Add("RecordEndTime=" + Span(-1));
						}
						return true;
					case "TakeRealData":
						reply.Add("Meter=" + Reading("Meter").ToString(Inv));
						reply.Add("Temperature=" + Reading("Temperature").ToString(Inv));
						reply.Add("Humidity=" + Reading("Humidity").ToString(Inv));
						return true;
					case "StartRecord":
						records.Clear();
						workState = 2;
						DateTime now = Clock();
						nextTake = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond));
						Tick();
						return true;
					case "BackStandby":
					case "EnterSleep":
						// Sleep stops all work like standby; the stand-in keeps answering.
						workState = 1;
						return true;
					case "StartCalibrate":
						workState = 3;
						return true;
					case "ClearRecord":
						if (workState == 2)
							return false;
						records.Clear();
						return true;
					case "StopDownload":
					case "DownLoadAck":
					case "ConnectHost":
						return true;
					case "SetTime":
						// The clock is set at every connect, while recording too.
						if (value == null || !ParseTime(value, out time))
							return false;
						clockOffset = time - DateTime.Now;
						return true;
					case "StandInValue":
						string[] p = (value ?? "").Split(',');
						double x;
						int b;
						if (p[0] == "Battery" && p.Length == 2 && int.TryParse(p[1], out b))
						{
							battery = b;
							return true;
						}
						if (p[0] != "Meter" && p[0] != "Temperature" && p[0] != "Humidity")
							return false;
						if (p.Length == 1)
							forced.Remove(p[0]);
						else if (double.TryParse(p[1], NumberStyles.Float, Inv, out x))
							forced[p[0]] = x;
						else
							return false;
						return true;
				}
				// The other Set commands: settings stay as they are while recording.
				string k = name.StartsWith("Set") ? name.Substring(3) : "";
				if (!settings.ContainsKey(k) || value == null || workState == 2)
					return false;
				string text = null;
				TimeSpan span;
				decimal d;
				int i;
				if (k == "StoreTime")
				{
					if (TimeSpan.TryParse(value, Inv, out span) && span > TimeSpan.Zero)
						text = span.ToString();
				}
				else if (k == "StartTime" || k == "FinishTime")
				{
					if (ParseTime(value, out time))
						text = time.ToString(TimeFormat, Inv);
				}
				else if (k.EndsWith("Limit"))
				{
					if (decimal.TryParse(value, NumberStyles.Number, Inv, out d))
						text = d.ToString(Inv);
				}
				else if (int.TryParse(value, NumberStyles.Integer, Inv, out i) && (k != "StoreNum" || i >= 1 && i <= TotalMem))
					text = i.ToString(Inv);
				if (text == null)
					return false;
				settings[k] = text;
				return true;
			}
		}

		/// <summary>
		/// Takes the record that is due while recording; called every 100 ms.
		/// </summary>
		public void Tick()
		{
			lock (this)
			{
				DateTime now = Clock();
				if (workState != 2 || now < nextTake || records.Count >= TotalMem)
					return;
				records.Add(new Record { Time = nextTake, Meter = Reading("Meter"), Temperature = Reading("Temperature"), Humidity = Reading("Humidity") });
				TimeSpan interval = TimeSpan.Parse(settings["StoreTime"], Inv);
				nextTake += interval;
				// After the clock was set ahead, go on from now.
				if (nextTake <= now)
					nextTake = now + interval;
			}
		}

		public List<Record> Records()
		{
			lock (this)
				return new List<Record>(records);
		}

		/// <summary>
		/// A record's 6 bytes: meter Int16 LE in tenths (CO2: whole ppm), temperature Int16 LE in
		/// tenths, humidity Int16 LE in tenths (-HIGH types) or a signed byte in whole % and a 0.
		/// </summary>
		public void Encode(Record r, byte[] buf, int at)
		{
			short meter = (short)Math.Round(IsCO2 ? r.Meter : r.Meter * 10);
			short temp = (short)Math.Round(r.Temperature * 10);
			short hum = Type.EndsWith("-HIGH") ? (short)Math.Round(r.Humidity * 10) : (short)(byte)(sbyte)Math.Round(r.Humidity);
			buf[at] = (byte)meter;
			buf[at + 1] = (byte)(meter >> 8);
			buf[at + 2] = (byte)temp;
			buf[at + 3] = (byte)(temp >> 8);
			buf[at + 4] = (byte)hum;
			buf[at + 5] = (byte)(hum >> 8);
		}
	}

	/// <summary>
	/// One connection (the tty or a TCP client): reads lines, writes the replies.
	/// </summary>
	class Link
	{
		readonly Stream output;
		Thread download;
		volatile bool stopDownload;

		public Link(Stream output)
		{
			this.output = output;
		}

		/// <summary>
		/// Serves lines until the input ends.
		/// </summary>
		public void Run(Stream input)
		{
			StringBuilder line = new StringBuilder();
			byte[] buf = new byte[256];
			int n;
			while ((n = input.Read(buf, 0, buf.Length)) > 0)
				for (int i = 0; i < n; i++)
				{
					if (buf[i] != '\n')
						line.Append((char)buf[i]);
					else
					{
						Handle(line.ToString().Trim());
						line.Length = 0;
					}
				}
		}

		void Write(byte[] bytes)
		{
			lock (output)
			{
				output.Write(bytes, 0, bytes.Length);
				output.Flush();
			}
		}

		void Handle(string line)
		{
			string sn = null;
			if (line.StartsWith("@"))
			{
				int end = line.IndexOf('!');
				if (end < 0)
					return;
				sn = line.Substring(1, end - 1);
				line = line.Substring(end + 1);
			}
			Recorder r = Program.Find(sn);
			if (!line.StartsWith("AT+") || r == null)
				return;
			int eq = line.IndexOf('=');
			string name = (eq < 0 ? line : line.Substring(0, eq)).Substring(3);
			string value = eq < 0 ? null : line.Substring(eq + 1);
			if (download != null && download.IsAlive)
			{
				if (name == "StopDownload")
				{
					stopDownload = true;
					return;
				}
				download.Join();
			}
			if (name == "TakeRecordData")
			{
				stopDownload = false;
				download = new Thread(() => Download(r));
				download.IsBackground = true;
				download.Start();
				return;
			}
			List<string> reply = new List<string>();
			bool ok = r.Execute(name, value, reply);
			StringBuilder text = new StringBuilder("AT+" + name + "\r\n");
			foreach (string s in reply)
				text.Append(s + "\r\n");
			text.Append(ok ? "OK!\r\n" : "ERROR!\r\n");
			Write(Encoding.ASCII.GetBytes(text.ToString()));
		}

		/// <summary>
		/// Streams the records, oldest first, at most 10 to a packet.
		/// </summary>
		void Download(Recorder r)
		{
			try
			{
				List<Record> recs = r.Records();
				Write(Encoding.ASCII.GetBytes("AT+TakeRecordData\r\n"));
				for (int i = 0; i < recs.Count && !stopDownload; i += 10)
				{
					int n = Math.Min(10, recs.Count - i);
					byte[] packet = new byte[1 + 6 * n];
					packet[0] = (byte)n;
					for (int k = 0; k < n; k++)
						r.Encode(recs[i + k], packet, 1 + 6 * k);
					Write(packet);
					Thread.Sleep(5);
				}
				Write(Encoding.ASCII.GetBytes("\r\nOK!\r\n"));
			}
			catch (Exception)
			{
				// The client went away.
			}
		}
	}

	static class Program
	{
		static readonly List<Recorder> recorders = new List<Recorder>();

		/// <summary>
		/// The recorder with serial number sn; the first one when sn is null.
		/// </summary>
		public static Recorder Find(string sn)
		{
			return sn == null ? recorders[0] : recorders.Find(r => r.SN == sn);
		}

		static int Main(string[] args)
		{
			string tty = null;
			int port = -1;
			bool bad = args.Length % 2 != 0;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				string[] p = args[i + 1].Split(':');
				if (args[i] == "--tty")
					tty = args[i + 1];
				else if (args[i] == "--tcp")
					bad |= !int.TryParse(args[i + 1], out port);
				else if (args[i] == "--recorder" && p[0] != "")
					recorders.Add(new Recorder(p[0], p.Length > 1 ? p[1] : "TH"));
				else
					bad = true;
			}
			if (bad || tty == null && port < 0)
			{
				Console.Error.WriteLine("usage: mono DsrRecorder.exe [--tty DEVICE] [--tcp PORT] [--recorder SN[:TYPE]]...");
				return 1;
			}
			if (recorders.Count == 0)
				recorders.Add(new Recorder("DSR0001", "TH"));

			if (port >= 0)
			{
				TcpListener listener = new TcpListener(IPAddress.Loopback, port);
				listener.Start();
				port = ((IPEndPoint)listener.LocalEndpoint).Port;
				Start(() => Accept(listener));
			}
			if (tty != null)
			{
				FileStream rx = Tty.Open(tty);
				Start(() => ServeTty(tty, rx));
			}
			Start(() =>
			{
				while (true)
				{
					foreach (Recorder r in recorders)
						r.Tick();
					Thread.Sleep(100);
				}
			});
			Console.WriteLine("ready tcp=" + (port >= 0 ? port.ToString() : "") + " tty=" + tty + " recorders=" + string.Join(",", recorders.ConvertAll(r => r.SN + ":" + r.Type)));
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		static void Start(ThreadStart body)
		{
			Thread t = new Thread(body);
			t.IsBackground = true;
			t.Start();
		}

		static void Accept(TcpListener listener)
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				Start(() =>
				{
					try
					{
						using (client)
						{
							NetworkStream s = client.GetStream();
							new Link(s).Run(s);
						}
					}
					catch (Exception)
					{
						// The client went away.
					}
				});
			}
		}

		/// <summary>
		/// Serves the tty; when it fails (socat gone) it opens it again every second.
		/// </summary>
		static void ServeTty(string dev, FileStream rx)
		{
			while (true)
			{
				try
				{
					if (rx == null)
						rx = Tty.Open(dev);
					using (FileStream tx = new FileStream(dev, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
						new Link(tx).Run(rx);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(dev + ": " + e.Message);
				}
				if (rx != null)
					rx.Close();
				rx = null;
				Thread.Sleep(1000);
			}
		}
	}
}
