/*
 * Turns a downloaded list of data-logger packets into timestamped channel readings, stores them
 * through DataFileManager, saves them as XML and reports the path and record count to
 * GUIPublic.frameWork.DownFinish. DownLoadSave gets an ArrayList of strings: element 0 is the
 * server reply, and each later element is a packet whose first char gives its record count,
 * followed by six chars per record. Timestamps start from the collector's start or end time,
 * depending on its stop mode, and step by the record interval. Progress goes to GUIPublic.frmpro
 * throughout. AutoCollector has an empty body.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using System.Data;
using System.Text;

namespace BelvoRia
{
	/// <summary>
	/// CommandDelegate 的摘要说明。
	/// </summary>
	public class CommandDelegate
	{
		public CommandDelegate()
		{
			
		}

		/// <summary>
		/// 记录仪的铺助采集
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="param"></param>
        public static void AutoCollector(object obj,object param) 
		{
		}

		/// <summary>
		/// 下载并保存数据
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="param"></param>
		public static void DownLoadSave(object obj,object param) 
		{
			//调用下载文件
			try
			{
				string filePath=param.ToString();
				int iRecordCnt=0;
				DataFileManager fm=new DataFileManager();
				fm.Init(GUIPublic.objCollector);

				//从下载文件中获取数据 开始下载文件
				ArrayList arl=(ArrayList)obj;
				string data=(string)arl[0];
				
				if((data.IndexOf("No Record Data!")>=0)||"No Record Data!".IndexOf(data)>=0)//数据服务器响应的报文
				{

				}
				// Progress starts at 0 out of the expected record count held in objDSRState.
				GUIPublic.frmpro.ShowProgressNotCancel(GUIPublic.rm.GetString("PMT_GUAGE_SAVING")+"[0/"+GUIPublic.objDSRState.记录次数.ToString()+"]",(int)GUIPublic.objDSRState.记录次数,0);
				
				DateTime dt;
				// In this stop mode the stored end time belongs to the last record, so the first
				// time is end minus interval × (count − 1). Example: end 12:00:00, 60 s interval,
				// 5 records gives a start of 11:56:00.
				if(GUIPublic.objCollector.结束方式==CStopMode.先进先出)
				{
                    dt= DateTime.Parse(GUIPublic.objCollector.记录结束时间);
					dt=dt.Subtract(TimeSpan.FromSeconds(GUIPublic.objCollector.记录间隔.TotalSeconds*(GUIPublic.objDSRState.记录次数-1)));
				}
				else
				{
					dt= DateTime.Parse(GUIPublic.objCollector.记录开始时间);
				}

				// Starts at 1 because element 0 is the server reply checked above.
				for(int i=1;i<arl.Count;i++)
				{
					data=(string)arl[i];
					// Any of these marker strings ends the packet list: the progress window is
					// hidden and later elements are skipped.
					if(data.Equals("AT+BackStandby")||data.Equals("\r\nOK!")||data.Equals("Break Send"))
					{
						GUIPublic.frmpro.HideMsg() ;
						break;
					}
					// Record j takes chars 6j+1 through 6j+6. Each char is cast to byte, which
					// keeps only its low 8 bits.
					int nPacketRecords=(int)data[0];
					for(int j=0,l=1;j<nPacketRecords;j++,l++)
					{
						double metervalue ;

						//CO2记录仪   转换数据
						if(GUIPublic.IsCO2DSR(GUIPublic.objCollector.标识信息))
						{
							// BitConverter uses the machine's byte order, so on little-endian
							// machines the first char is the low byte. For example, chars 0x2C and
							// 0x01 give 300, which CO2 loggers keep as is and other loggers divide
							// to 30.0.
							metervalue=(double)System.BitConverter.ToInt16(new byte[]{(byte)data[6*j+1],(byte)data[6*j+2]},0);
						}
						else
						//非CO2记录仪
						{
							metervalue=(double)((decimal)System.BitConverter.ToInt16(new byte[]{(byte)data[6*j+1],(byte)data[6*j+2]},0)/10);
						}
						// Temperature is a signed count of tenths. Chars 0xFB and 0xFF give −5,
						// which becomes −0.5.
						double tempvalue=(double)((decimal)System.BitConverter.ToInt16(new byte[]{(byte)data[6*j+3],(byte)data[6*j+4]},0)/10);
						
						double humvalue ;
						// High-resolution loggers send humidity in tenths across bytes 5–6. Other
						// loggers send a signed whole number in byte 5 alone, and byte 6 is not
						// read.
						if(GUIPublic.IsHighResolutionDSR(GUIPublic.objCollector.标识信息))
						{
							//高分辨率记录仪
							humvalue=((double)((decimal)System.BitConverter.ToInt16(new byte[]{(byte)data[6*j+5],(byte)data[6*j+6]},0)/10));
						}
						else
						{
							//常规分辨率记录仪
							humvalue=(double)((sbyte)data[6*j+5]);
						}

						// Builds one value per channel of the collector, chosen by channel type.
						// Pressure, differential pressure, the second temperature and CO2 all take
						// the same first reading.
						RouteValueObject[] ri=new RouteValueObject[GUIPublic.objCollector.通道集合.Count];
						for(int k=0;k<ri.Length;k++)
						{
							switch(GUIPublic.objCollector.通道集合[k].通道类型)
							{
								case CRouteType.气压 :
									ri[k]=new RouteValueObject(metervalue,"hPa");
									break;
								case CRouteType.差压 :
									ri[k]=new RouteValueObject(metervalue,"Pa");
									break;
								case CRouteType.温度 :
									ri[k]=new RouteValueObject(tempvalue,GUIPublic.GetTempUnitByCulture());
									break;
                                 case CRouteType.温度2:
                                    ri[k]=new RouteValueObject(metervalue,GUIPublic.GetTempUnitByCulture());
                                    break;
								case CRouteType.湿度 :
									ri[k]=new RouteValueObject(humvalue,"%");
									break;
								case CRouteType.CO2 :
									ri[k]=new RouteValueObject(metervalue,"ppm");
									break;
								default:
									ri[k]=new RouteValueObject(0d,GUIPublic.rm.GetString("TXT_WWD_Unknow"));
									break;
							}
						}

						fm.Insert(ri,dt,true);
						// The time advances by one interval after each insert, so records are
						// evenly spaced from the start time.
						dt=dt.AddSeconds(GUIPublic.objCollector.记录间隔.TotalSeconds);
						iRecordCnt++;
						GUIPublic.frmpro.ShowProgressNotCancel(GUIPublic.rm.GetString("PMT_GUAGE_SAVING")+"["+iRecordCnt.ToString()+"/"+GUIPublic.objDSRState.记录次数.ToString()+"]",(int)GUIPublic.objDSRState.记录次数,iRecordCnt);
					}
				}
				
				//保存到文件
				fm.SaveToXml(filePath);

				//调用保存完毕
				GUIPublic.frameWork.DownFinish(filePath,iRecordCnt);
			}
			catch(Exception ex)
			{
				// No file is written: the error is logged and shown, and DownFinish with no records
				// ends the download (the state timer runs again).
				ZALRERIX.LogBase.LogBase.log.WriteLog("Process handle failed,reason:"+ex.Message);
				GUIPublic.frmpro.HideMsg();
				LocalMsgBox.ShowEx("MSG_TXT_DownloadFailed", ex.Message);
				GUIPublic.frameWork.DownFinish(param.ToString(), 0);
			}
		}


	
	}
}
