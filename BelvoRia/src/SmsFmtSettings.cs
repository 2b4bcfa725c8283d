using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;	//TypeConvert

namespace BelvoRia
{
	/// <summary>
	/// SmsFmtSettings 的摘要说明。
	/// </summary>
	public class SmsFmtSettings
	{
		/// <summary>
		/// 短信路格式
		/// </summary>
		public string SmsRouteFmt = "{"+GUIPublic.rm.GetString("TXT_MSG_RouteName")+"} {"+GUIPublic.rm.GetString("TXT_MSG_AlarmState")+"}:{"+GUIPublic.rm.GetString("TXT_MSG_RouteValue")+"} {"+GUIPublic.rm.GetString("TXT_MSG_RouteUnit")+"}";
		/// <summary>
		/// 时间格式
		/// </summary>
		public string SmsDateFmt = "yyyy-MM-dd HH:mm:ss";
		/// <summary>
		/// 是否首次发送报警
		/// </summary>
		public bool   NeedFirstAlarm = false;
		/// <summary>
		/// 是否后续发送报警
		/// </summary>
		public bool   NeedNextAlarm = false;
		/// <summary>
		/// 是否需要发送复位
		/// </summary>
		public bool   NeedReset = false;
		/// <summary>
		/// 首次发送次数
		/// </summary>
		public int    FirstSendCnt = 0;
        /// <summary>
		/// 后续发送间隔
		/// </summary>
		public int    NextSendInterval = 0;
		/// <summary>
		/// 后续发送次数
		/// </summary>
		public int    NextSendCnt = 0;
        /// <summary>
		/// 正常发送间隔
		/// </summary>
		public int    NormalInterval = 0;
		
		/// <summary>
		/// 短信格式
		/// </summary>
		public string SmsContextFmt = "["+"{"+GUIPublic.rm.GetString("TXT_MSG_Room")+"}]"+" "+"{"+GUIPublic.rm.GetString("TXT_MSG_DateTime")+"}"+" "+"{"+GUIPublic.rm.GetString("TXT_MSG_Route")+"0}"+" "+"{"+GUIPublic.rm.GetString("TXT_MSG_Route")+"1}"+" "+"{"+GUIPublic.rm.GetString("TXT_MSG_Route")+"2}";
		public SmsFmtSettings()
		{
		}
		/// <summary>
		/// 设置为标准值
		/// </summary>
		public void SetStandard()
		{
		}
		/// <summary>
		/// 保存为XML文件
		/// </summary>
		/// <param name="s"></param>
		public void SaveAsXML(Stream s)
		{
			XmlSerializer serializer=new XmlSerializer(this.GetType());
			serializer.Serialize(s,this);			
		}
		/// <summary>
		/// 从XML文件加载值
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		static SmsFmtSettings LoadFromXML(System.IO.Stream s)
		{
			return LoadFromXML(s,typeof(SmsFmtSettings));
		}
		/// <summary>
		/// 从XML中取值
		/// </summary>
		/// <param name="asfile"></param>
		/// <returns></returns>
		public static SmsFmtSettings LoadFromXML(string asfile)
		{
			try
			{
                FileInfo fi=new FileInfo(asfile);
				SmsFmtSettings fmt;
				if(fi.Exists)
				{
					FileStream fs=fi.OpenRead();
					fmt=SmsFmtSettings.LoadFromXML(fs);

					if(fmt==null)
					{
						fs.Close();
						// A file that cannot be deserialized throws here, but the catch below
						// turns that into defaults, so callers never see an error from this
						// method.
						throw new Exception("SMS Format Error!");
					}

					fs.Close();
					return fmt;
				}
				else
				{
					fmt=new SmsFmtSettings();
				}
				return fmt;
			}
			catch
			{
				// Any failure, including an unreadable file, yields default settings: all flags
				// false and all counts zero.
				return new SmsFmtSettings();
			}
		}
		/// <summary>
		/// 从XML文件加载值
		/// </summary>
		/// <param name="s"></param>
		/// <param name="t"></param>
		/// <returns></returns>
		protected static SmsFmtSettings LoadFromXML(System.IO.Stream s,System.Type  t)
		{
			// Deserialize errors return null here, and the string overload above relies on that to
			// detect a bad file.
			XmlSerializer serializer=new XmlSerializer(t);
			try
			{
				return (SmsFmtSettings)serializer.Deserialize(s);
			}
			catch
			{
				return null;
			}
		}
		/// <summary>
		/// 弹出设置框
		/// </summary>
		/// <param name="oldfmt"></param>
		/// <param name="title"></param>
		/// <param name="asfilename"></param>
		/// <returns></returns>
		public static SmsFmtSettings Settings(SmsFmtSettings oldfmt,string title,string asfilename)
		{
			try
			{
				SmsFmtSettings newfmt;
				//新建一个
				BelvoRia.frmSmsFmtSettings sSetting=new frmSmsFmtSettings();
				sSetting.SetFmtSettings(oldfmt);
				sSetting.Text=title;
				if(sSetting.ShowDialog()==DialogResult.OK)
				{
					newfmt=sSetting.GetFmtSettings();
					// An empty file name means the result is returned without saving; only OK both
					// saves and returns the new settings.
					if (asfilename!="")
					{
						Stream s=new FileStream(asfilename,FileMode.Create,System.IO.FileAccess.ReadWrite );
						newfmt.SaveAsXML(s);
						s.Close();
					}
					return newfmt;
				}
				else
				{
					return oldfmt;
				}
			}
			catch(Exception ee)
			{
				// On error the old settings come back unchanged after a message box.
				MessageBox.Show(ee.Message);
				return oldfmt;
			}
		}

	}
}
