// GsmModem: a device stand-in for the GSM modem ("SMS cat") of the SMS alarm, which is hardware on
// a serial port and is not here. This plain program answers the AT dialogue of SmsTerm and
// SmsCommandSet on one end of a socat pty pair, and keeps the messages it is sent so that a run can
// read them. Nothing is sent anywhere. It is a stand-in with no tests of its own.
//
//   mono GsmModem.exe --tty DEVICE [--log FILE] [--centre NUMBER]
//
//   --tty DEVICE    one end of a pty pair made by socat, e.g.
//                   socat pty,raw,echo=0,link=/tmp/smsA pty,raw,echo=0,link=/tmp/smsB
//                   and --tty /tmp/smsA; the program's SMS port setting names /tmp/smsB.
//   --log FILE      each message and call is appended to FILE as one UTF-8 line (default: stdout):
//                     PDU<TAB>+8613912345678<TAB>text     a PDU-mode message, number and UCS2 text
//                     TEXT<TAB>13912345678<TAB>text       a text-mode message (bytes as Latin-1)
//                     CALL<TAB>13912345678                a voice call (ATD...;)
//                   a CR or LF in the text is written as \r or \n.
//   --centre        the SMS centre number AT+CSCA? answers (default +8613800100500).
// When the tty is open it prints one line "ready tty=DEVICE" on stdout.
//
// The dialogue, as a modem with echo on answers it: each command line is echoed with
// CR LF (empty lines are not), the body after "> " byte by byte, then "\r\n<result>\r\n".
//   AT+CMGF=0 / AT+CMGF=1              -> OK (0 PDU mode, the default; 1 text mode)
//   AT+CSCA?                           -> +CSCA: "<centre>",145 then OK
//   AT+CMGS=<length>    (PDU mode)     -> "\r\n> ", then the PDU in hex ended by Ctrl-Z
//   AT+CMGS="<number>"  (text mode)    -> "\r\n> ", then the text ended by Ctrl-Z
//   after Ctrl-Z                       -> the body is echoed, then +CMGS: <reference> and OK
//   ATD<number>;                       -> OK (a voice call); ATH (hang up) -> OK
// Anything else gets ERROR: an unknown command, AT+CMGS in the other mode's form, a PDU that is not
// an SMS-SUBMIT in hex whose TPDU octets match the length, whose data coding is not UCS2 (08) or
// whose number is empty, and an empty text-mode number.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace GsmModem
{
	class Program
	{
		static string tty, logFile, centre = "+8613800100500";
		static FileStream tx;
		static bool textMode = false;
		static int reference = 0;

		static int Main(string[] args)
		{
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				if (args[i] == "--tty") tty = args[i + 1];
				else if (args[i] == "--log") logFile = args[i + 1];
				else if (args[i] == "--centre") centre = args[i + 1];
			}
			if (tty == null || args.Length % 2 != 0)
			{
				Console.Error.WriteLine("usage: mono GsmModem.exe --tty DEVICE [--log FILE] [--centre NUMBER]");
				return 1;
			}
			FileStream rx = DsrRecorder.Tty.Open(tty);
			Console.WriteLine("ready tty=" + tty);
			while (true)
			{
				try
				{
					if (rx == null)
						rx = DsrRecorder.Tty.Open(tty);
					using (tx = new FileStream(tty, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
						Serve(rx);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(tty + ": " + e.Message);
				}
				// The tty failed (socat gone): it is opened again every second.
				if (rx != null)
					rx.Close();
				rx = null;
				Thread.Sleep(1000);
			}
		}

		static void Write(string s)
		{
			byte[] b = Encoding.GetEncoding("ISO-8859-1").GetBytes(s);
			tx.Write(b, 0, b.Length);
			tx.Flush();
		}

		static void Result(string s)
		{
			Write("\r\n" + s + "\r\n");
		}

		/// <summary>
		/// Reads bytes until the input ends: command lines end in CR; after a "> " prompt the body
		/// ends in Ctrl-Z (26).
		/// </summary>
		static void Serve(Stream rx)
		{
			StringBuilder line = new StringBuilder();
			string pendingCmgs = null;
			bool afterCR = false;
			byte[] buf = new byte[256];
			int n;
			while ((n = rx.Read(buf, 0, buf.Length)) > 0)
				for (int i = 0; i < n; i++)
				{
					char c = (char)buf[i];
					bool wasCR = afterCR;
					afterCR = c == '\r';
					if (c == '\n' && wasCR)
						continue;
					if (pendingCmgs != null)
					{
						Write(c.ToString());
						if (c == (char)26)
						{
							Body(pendingCmgs, line.ToString());
							pendingCmgs = null;
							line.Length = 0;
						}
						else
							line.Append(c);
					}
					else if (c == '\r')
					{
						string cmd = line.ToString().Trim();
						line.Length = 0;
						if (cmd.Length == 0)
							continue;
						Write(cmd + "\r\n");
						pendingCmgs = Command(cmd);
					}
					else if (c != '\n')
						line.Append(c);
				}
		}

		/// <summary>
		/// Answers one command line; returns the AT+CMGS argument when the body is to follow.
		/// </summary>
		static string Command(string cmd)
		{
			string u = cmd.ToUpperInvariant();
			if (u == "ATH")
				Result("OK");
			else if (u == "AT+CMGF=0" || u == "AT+CMGF=1")
			{
				textMode = u.EndsWith("1");
				Result("OK");
			}
			else if (u == "AT+CSCA?")
			{
				Result("+CSCA: \"" + centre + "\",145");
				Result("OK");
			}
			else if (u.StartsWith("AT+CMGS="))
			{
				string arg = cmd.Substring(8);
				int len;
				bool quoted = arg.Length > 2 && arg[0] == '"' && arg[arg.Length - 1] == '"';
				if (textMode ? !quoted : !int.TryParse(arg, NumberStyles.None, CultureInfo.InvariantCulture, out len) || len < 1)
				{
					Result("ERROR");
					return null;
				}
				Write("\r\n> ");
				return textMode ? arg.Substring(1, arg.Length - 2) : arg;
			}
			else if (u.StartsWith("ATD") && u.EndsWith(";") && u.Length > 4)
			{
				Log("CALL\t" + cmd.Substring(3, cmd.Length - 4));
				Result("OK");
			}
			else
				Result("ERROR");
			return null;
		}

		/// <summary>
		/// Takes the body of an AT+CMGS: in text mode arg is the number, in PDU mode the length.
		/// </summary>
		static void Body(string arg, string body)
		{
			string entry;
			if (textMode)
				entry = "TEXT\t" + arg + "\t" + Escape(body);
			else
				entry = DecodePdu(body.Trim(), int.Parse(arg, CultureInfo.InvariantCulture));
			if (entry == null)
			{
				Result("ERROR");
				return;
			}
			Log(entry);
			Result("+CMGS: " + (++reference % 256));
			Result("OK");
		}

		/// <summary>
		/// "PDU\tnumber\ttext" of an SMS-SUBMIT PDU (GSM 03.40, SMSC part first), or null when it is
		/// malformed, its TPDU is not tpduLength octets, or its text is not UCS2.
		/// </summary>
		static string DecodePdu(string hex, int tpduLength)
		{
			byte[] b;
			try
			{
				if (hex.Length % 2 != 0) return null;
				b = new byte[hex.Length / 2];
				for (int i = 0; i < b.Length; i++)
					b[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				int p = 1 + b[0];						// past the SMSC part
				if (b.Length - p != tpduLength) return null;
				int first = b[p++];
				if ((first & 0x03) != 0x01) return null;	// not an SMS-SUBMIT
				p++;									// TP-MR
				int digits = b[p++];
				int toa = b[p++];
				if (digits == 0) return null;
				StringBuilder number = new StringBuilder((toa & 0x70) == 0x10 ? "+" : "");
				for (int i = 0; i < digits; i++)
				{
					int d = (b[p + i / 2] >> (i % 2 == 0 ? 0 : 4)) & 0x0F;
					if (d > 9) return null;
					number.Append((char)('0' + d));
				}
				p += (digits + 1) / 2;
				p++;									// TP-PID
				int dcs = b[p++];
				int vpf = (first >> 3) & 0x03;
				p += vpf == 2 ? 1 : vpf == 0 ? 0 : 7;	// TP-VP
				int udl = b[p++];
				if ((dcs & 0x0C) != 0x08 || udl % 2 != 0 || p + udl != b.Length) return null;
				string text = Encoding.BigEndianUnicode.GetString(b, p, udl);
				return "PDU\t" + number + "\t" + Escape(text);
			}
			catch (Exception)
			{
				return null;
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\r", "\\r").Replace("\n", "\\n");
		}

		static void Log(string entry)
		{
			if (logFile == null)
				Console.WriteLine(entry);
			else
				File.AppendAllText(logFile, entry + "\n", new UTF8Encoding(false));
		}
	}
}
