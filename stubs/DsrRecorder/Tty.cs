// Part of the device stand-ins of stubs/ (DsrRecorder, and GsmModem, which compiles this file too).
using System.Diagnostics;
using System.IO;

namespace DsrRecorder
{
	static class Tty
	{
		/// <summary>
		/// SerialPort.Open fails on a pty under Mono, so stty sets the line and a FileStream reads.
		/// </summary>
		public static FileStream Open(string dev)
		{
			ProcessStartInfo psi = new ProcessStartInfo("stty", "-F " + dev + " raw -echo 9600");
			psi.UseShellExecute = false;
			Process p = Process.Start(psi);
			p.WaitForExit();
			if (p.ExitCode != 0)
				throw new IOException("stty failed on " + dev);
			return new FileStream(dev, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
		}
	}
}
