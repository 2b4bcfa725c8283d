/*
 * Holds the serial settings of an LED display in the static ledterm instance. Init loads them from
 * an XML file under the config root, and Settings opens the settings dialog. LEDTermSettings reads
 * and writes itself with XmlSerializer.
 */
using System;
using System.IO ;
using System.Data.OleDb;
using System.Xml.Serialization;

namespace BelvoRia
{
	public class LEDDisTerm
	{
		public static LEDDisTerm ledterm ;
    public LEDDisTerm.LEDTermSettings settings ;
    public bool bOnline=false ;
		//程序初始化
		public LEDDisTerm()
		{
		}

    /// <summary>
    /// 配置 LED 显示设备参数
    /// </summary>
    public void Settings()
    {
      LEDSettingsForm frm = new LEDSettingsForm();
      frm.ShowDialog();
    }

    /// <summary>
    /// LED显示器终端通讯初始化
    /// </summary>
    /// <param name="strCommCfgFile"></param>
    /// <returns></returns>
		public int Init(ref string strCommCfgFile)
		{
			try
			{
				FileInfo Fileinfo=new FileInfo(Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),strCommCfgFile));
				if(Fileinfo.Exists)
				{
					// On success the caller's name is replaced by the bare file name, without the
					// directory.
					strCommCfgFile=Fileinfo.Name ;
					//打开文件读配置信息
					Stream s = Fileinfo.OpenRead();
					settings = LEDDisTerm.LEDTermSettings.LoadFromXML(s);
					// Returns -1 only for unreadable XML, leaving settings null. A missing file or
					// any exception falls back to defaults and returns 0.
					if(settings==null)
					{
						s.Close();
						return -1;
					}
		        
					s.Close();
				}
				else
				{
					settings = new LEDDisTerm.LEDTermSettings() ;
				}
			}
			catch
			{
				settings = new LEDDisTerm.LEDTermSettings() ;
			}
			return 0 ;
		}

    public class LEDTermSettings
    {
      public string port = "COM3" ;
      public int baudRate = 9600;
      public int nAddress = 0x30 ;
      public bool bUseLedAddress = true ;
      public LEDTermSettings()
      {}

      public void SaveAsXML(Stream s)
      {
        XmlSerializer ser = new XmlSerializer(this.GetType());
        ser.Serialize(s,this);
      }

      public static LEDDisTerm.LEDTermSettings LoadFromXML(Stream s)
      {
        return LoadFromXML(s,typeof(LEDDisTerm.LEDTermSettings));
      }

      protected static LEDDisTerm.LEDTermSettings LoadFromXML(Stream s,Type t)
      {
        XmlSerializer ser = new XmlSerializer(t);
        try
        {
          return (LEDDisTerm.LEDTermSettings)ser.Deserialize(s);
        }
        catch
        {
          // Any deserialization failure becomes null, which Init turns into -1.
          return null ;
        }
      }
    }

  }


}
