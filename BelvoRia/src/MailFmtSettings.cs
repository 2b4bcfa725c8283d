/*
 * Holds the mail alarm settings (SMTP account, recipients, message formats, sending rules and
 * proxy) as public fields, so XmlSerializer can write and read them. Settings opens frmMailSetting
 * seeded with the current object. On OK it takes the edited object and writes it to the given file
 * with SaveAsXML. LoadFromXML(string) reads such a file back and falls back to a new default
 * object whenever the file is missing or cannot be read.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace BelvoRia
{
	public class MailFmtSettings
	{
		public string strsmtpSrv;
		public string strSendUser;
		public string strSendUserPassword;
		public string strRecMailAddress;
		public string strSendMailAddress;
		public string strMailHead;
		public string strCC;
		public int		intProxyPort ;

		//报警信息格式
		public string MailRouteFmt			= "{"+GUIPublic.rm.GetString("TXT_MSG_RouteName")+"} {"+GUIPublic.rm.GetString("TXT_MSG_AlarmState")+"}:{"+GUIPublic.rm.GetString("TXT_MSG_RouteValue")+"} {"+GUIPublic.rm.GetString("TXT_MSG_RouteUnit")+"}";
		/// <summary>
		/// A standard .NET date pattern: year-month-day with a 24-hour clock and seconds.
		/// </summary>
		public string MailDateFmt			= "yyyy-MM-dd HH:mm:ss";

		//报警发送方式
		public bool	NeedFirstAlarm			= false;
		public bool	NeedNextAlarm			= false;
		public bool	NeedReset				= false;
		public int	FirstSendCnt			= 0;
		public int	NextSendInterval		= 0;
		public int	NextSendCnt				= 0;
		//普通报警间隔，非法成员
		public int	NormalInterval			= 0;
		//报警短信格式
		public string MailContextFmt			= "[{"+GUIPublic.rm.GetString("TXT_MSG_Room")+"}] {"+GUIPublic.rm.GetString("TXT_MSG_DateTime")+"} {"+GUIPublic.rm.GetString("TXT_MSG_Route")+ "0} {"+GUIPublic.rm.GetString("TXT_MSG_Route")+"1} {"+GUIPublic.rm.GetString("TXT_MSG_Route")+"2}";

		//邮件短信代理设置
		public bool bUseProxyServer					= false;
		public string strProxyServer				= "";
		public string strProxyUserID				= "";
		public string strProxyUserPwd				= "";
		public string strProxyType					= "";

		# region construct & functions
		public MailFmtSettings()
		{
		}

		public void SetStandard()
		{
		}

		public void SaveAsXML(Stream s)
		{
			// Serializing GetType() rather than the declared class means a derived instance writes
			// its own extra fields too.
			XmlSerializer Serializer = new XmlSerializer(GetType());
			Serializer.Serialize(s, this);
		}

		private static MailFmtSettings LoadFromXML(Stream s)
		{
			return LoadFromXML(s, typeof(MailFmtSettings));
		}

		public static MailFmtSettings LoadFromXML(string asfile)
		{
			
			// Every failure ends in a default-constructed object, so callers never get null: a
			// missing file, unreadable XML (turned into null below, then into an exception here)
			// and I/O errors.
			try
			{
				FileInfo fi = new FileInfo(asfile);
				if (fi.Exists)
				{
					FileStream fs = fi.OpenRead();
					MailFmtSettings ans = LoadFromXML(fs);
					if (ans == null)
					{
						fs.Close();
						throw new Exception("Mail Format Error!");
					}
					
					fs.Close();
					return ans;
				}
				else
				{
					return new MailFmtSettings();
				}
			}
			catch
			{
				return new MailFmtSettings();
			}
		}
		protected static MailFmtSettings LoadFromXML(Stream s, Type t)
		{
			XmlSerializer Serializer = new XmlSerializer(t);
			try
			{
				// A deserialization error, or a root element of a type that cannot be cast to
				// MailFmtSettings, gives null instead of an exception.
				return (MailFmtSettings) Serializer.Deserialize(s);
			}
			catch
			{
				return null;
			}
		}
		# endregion

		public static MailFmtSettings Settings(MailFmtSettings oldfmt,
			string title, string asfilename)
		{
			try
			{
				frmMailSetting fms			= new frmMailSetting();
				fms.SetFmtSettings(oldfmt);
				fms.Text					= title;
				// Only OK replaces the settings; Cancel returns oldfmt unchanged.
				if (fms.ShowDialog() == DialogResult.OK)
				{
					// 弹出对话框等待设置。
					MailFmtSettings fmt		= fms.GetFmtSettings();
					// 如果指定了文件名，保存它。
					if (asfilename		!= "") 
					{
						// An empty asfilename skips saving; FileMode.Create overwrites any
						// existing file of that name.
						Stream s			= 
							new FileStream(asfilename, 
							FileMode.Create, FileAccess.ReadWrite);
						fmt.SaveAsXML(s);
						s.Close();
					}
					return fmt;
				}
				else
				{
					return oldfmt;
				}
			}
			catch	(Exception EE)
			{
				// Any error, including a failed save, is shown in a message box and the old
				// settings are returned, even though the dialog's edits were accepted.
				MessageBox.Show(EE.Message);
				return oldfmt;
			}
		}

	}
}
