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
			// Opens in append mode, creating the file if absent; each call reopens and closes it,
			// so no handle stays held between writes.
			StreamWriter m_w = new StreamWriter( LogFileName, true );
            m_w.WriteLine("{0} {1}", DateTime.Now.ToString(), sLog );
			m_w.Close();
		}

		public ArrayList ReadLog()
		{
			StreamReader m_sr = new StreamReader( LogFileName );
			string	Line = "";
			ArrayList l = new ArrayList();

			// Loop ends when ReadLine returns null at end of file; that null is not added, so an
			// empty file yields an empty list.
			while ( Line != null )
			{
				Line = m_sr.ReadLine();
				if ( Line != null )
					l.Add( Line );
			}

			m_sr.Close();
			return l;
		}
	}
}
