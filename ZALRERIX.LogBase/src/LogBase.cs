/*
 * Appends timestamped lines to a text log file and reads the whole file back as a list of lines,
 * opening and closing the file on each call.
 */
using System;
using System.Collections;
using System.IO;

namespace ZALRERIX.LogBase
{
	public class LogBase
	{
		public static LogBase log;

		public string	LogFileName = "ZALVOVIKLog.Log";

		public LogBase()
		{

		}

		public LogBase( string filename)
		{
			LogFileName = filename;
		}


		public void WriteLog( string sLog )
		{
			// Passing true appends to the file, creating it if it does not exist.
			StreamWriter writer = new StreamWriter( LogFileName, true );
            writer.WriteLine("{0} {1}", DateTime.Now.ToString(), sLog );
			writer.Close();
		}

		public ArrayList ReadLog()
		{
			StreamReader reader = new StreamReader( LogFileName );
			string	line = "";
			ArrayList lines = new ArrayList();

			while ( line != null )
			{
				// ReadLine returns null at end of file, which ends the loop without adding an
				// entry.
				line = reader.ReadLine();
				if ( line != null )
					lines.Add( line );
			}

			reader.Close();
			return lines;
		}
	}
}
