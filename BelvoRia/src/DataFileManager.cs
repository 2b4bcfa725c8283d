/*
 * Keeps an in-memory table of sampled readings for one Collector (one row per sample with 记录序号,
 * 采集时间 and one column per channel) plus a property table describing a saved recording. Init must
 * run first: it stores the collector and builds both schemas from its channel list, and Insert,
 * Insert2Xls and UpdateData then fill channel columns by index from rtVals. Insert appends rows
 * and can upsert the latest values into a Jet database through OLE DB. Insert2Xls appends and
 * rewrites an Excel export. SaveToXml writes the tables as XML with schema plus a binary copy of
 * the collector. CompressRows thins a data set for display.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace BelvoRia
{
	/// <summary>
	/// DataFileManager 的摘要说明。
	/// </summary>
	public class DataFileManager
	{
		//转换后的配置参数定义
		private DataTable dtDataFile=new DataTable();
		/// <summary>
		/// Holds the recording description; SaveToXml clears it and adds a single row before each
		/// save, and InitPropertyTable builds its columns.
		/// </summary>
		private DataTable dtProperty=new DataTable();
		/// <summary>
		/// Replaced by Init; the order of its 通道集合 defines both the channel columns and which
		/// rtVals entry fills each one.
		/// </summary>
		private Collector objCollector=new Collector();
		//数据文件的开始时间
		private DateTime BeginRecordTime=DateTime.Now;
        /// <summary>
        /// 构造函数
        /// </summary>
		public DataFileManager()
		{			
		}
        /// <summary>
        /// 记录表
        /// </summary>
		public DataTable MydtDataFileProp
		{
			// Returns the live table, not a copy, so rows a caller adds or removes change the 记录序号
			// that later inserts compute from the row count.
			get{return dtDataFile;}
		}

		//创建conn对象
		private OleDbConnection CreateConn() 
		{
			string strFilePath=BaseTerm.dsrterm.settings.strWebPublishDataBase;
			string strConn="Provider=Microsoft.Jet.OLEDB.4.0;"+"Data Source="+strFilePath;
			// Mono has no OLE DB: the finalizer of its half-made connection would end the process.
			if (Type.GetType("Mono.Runtime") != null) throw new NotSupportedException("OLE DB");
			// The caller owns the returned connection and must dispose it, as SaveData2DB does in
			// its finally block.
			return new OleDbConnection(strConn);
		}
        /// <summary>
        /// 获取数据文件的开始时间
        /// </summary>
        /// <returns></returns>
		public DateTime GetBegTime()
		{
			try
			{
				// With rows present the first row's time is cached in BeginRecordTime; otherwise
				// the value set by Init or the field initializer is returned. After UpdateData has
				// inserted at the top, row 0 is the newest sample.
				if(dtDataFile.Rows.Count>0)
				 BeginRecordTime=(DateTime)dtDataFile.Rows[0]["采集时间"];
				return BeginRecordTime;				
			}
			catch
			{
				// A failed cast (for example a null 采集时间) returns the current time and leaves
				// BeginRecordTime unchanged.
				return DateTime.Now;
			}
		}
        /// <summary>
        /// 记步表中一共有几行数据
        /// </summary>
        /// <returns></returns>
        public int RowCount()
		{
			return dtDataFile.Rows.Count;
		}
        /// <summary>
        /// 清空数据表数据
        /// </summary>
        public void RowsClear()
		{
			// Columns are kept, so the next insert numbers its row 1 again.
			dtDataFile.Rows.Clear();

		}
        /// <summary>
        /// 根据通道生成对应的表结构
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
		public int Init(Collector obj)
		{
			
			try
			{
				// InitDataFileTable only builds columns when the table has none, so a later Init
				// with a collector whose channels differ keeps the first column set.
				BeginRecordTime=DateTime.Now;
				objCollector=obj;
				InitDataFileTable(ref dtDataFile);
				InitPropertyTable(ref dtProperty);
				return 0;
			}
			catch(Exception exp)
			{
				// The original exception's message is appended to a localized prefix.
				throw (new Exception(GUIPublic.rm.GetString("EXP_DAT_InitDatafileFailed")+exp.Message));
			}
		}
		//插入一条记录
        /// <summary>
        /// 插入一条记录
        /// </summary>
        /// <param name="rtVals"></param>
        /// <param name="dt"></param>
        /// <param name="bDownLoadsave"></param>
        /// <returns></returns>
		public int Insert(RouteValueObject[] rtVals,DateTime dt,bool bDownLoadsave)
		{
			try
			{
                // The in-memory row is added only for real-time collection or a download save; the
                // database publish below runs either way.
                if (BaseTerm.dsrterm.settings.useRealTimeDataCollect || bDownLoadsave)//非实时采集时不要保存实时数据
                {
                    //生成实时臜显示所需的临时DataTable对象
                    DataRow dr = dtDataFile.NewRow();
                    // 记录序号 is row count + 1 (3 rows give 4) and is the unique primary key, so a
                    // number already present makes Rows.Add throw, which is rethrown below.
                    dr["记录序号"] = dtDataFile.Rows.Count + 1;
                    dr["采集时间"] = dt;
                    // rtVals needs at least as many entries as there are channels, in channel
                    // order; a shorter array throws and becomes an insert failure.
                    for (int i = 0; i < objCollector.通道集合.Count; i++)
                    {
                        string myName = objCollector.通道集合[i].通道类型.ToString();
                        dr[myName] = rtVals[i].Val;
                    }
                    dtDataFile.Rows.Add(dr);
                }
                // Database errors are swallowed here so a failed publish does not stop collection;
                // the row above is already in the table.
                try
                {
                    if (BaseTerm.dsrterm.settings.useWebPublish)
                        SaveData2DB(rtVals, dt);//保存记录到数据库中
                }
                catch//出错时不影响继续
                {
                }

					// Returns 1 whether or not a row was added.
					return (1);
			}
			catch(Exception exp)
			{
                throw (new Exception(GUIPublic.rm.GetString("EXP_DAT_InsertedDataFailed") + exp.Message));//插入数据失败
			}
		}

        /// <summary>
        /// 插入数据到指定的excel文件
        /// </summary>
        /// <param name="rtVals"></param>
        /// <param name="dt"></param>
        /// <param name="bDownLoadsave"></param>
        /// <returns></returns>
        public int Insert2Xls(RouteValueObject[] rtVals, DateTime dt, bool bDownLoadsave)
        {
            try
            {
                // With export disabled nothing is added and 0 is returned.
                if (BaseTerm.dsrterm.settings.useDataExportExcel)
                {
                    //生成实时显示所需的临时DataTable对象
                    DataRow dr = dtDataFile.NewRow();
                    dr["记录序号"] = dtDataFile.Rows.Count + 1;
                    dr["采集时间"] = dt;
                    for (int i = 0; i < objCollector.通道集合.Count; i++)
                    {
                        string myName = objCollector.通道集合[i].通道类型.ToString();
                        dr[myName] = rtVals[i].Val;
                    }
                    //首先更新内存中的数据表
                    dtDataFile.Rows.Add(dr);
                    //未设置序列号时使用当前采集器的序列号
                    if (GUIPublic.objCollector.序列号 == null)
                    {
                        // The shared collector only receives this serial number when it has none
                        // yet.
                        GUIPublic.objCollector.序列号 = objCollector.序列号;
                    }
                    //开始保存数据到文件，删除上一次保存的文件后按当前采集时间重新保存
                    try
                    {
                        string strPath = BaseTerm.dsrterm.settings.strDataExportPath;//数据保存路径
                        if (!Directory.Exists(strPath))
                        {
                            Directory.CreateDirectory(strPath);                            
                        }
                        //文件名为：序列号_当前采集时间.xls
                        string strFileName = objCollector.序列号.ToString() + "_" + dt.ToString("yyyyMMddHHmmss") + ".xls";
                        // The file is named from the serial number and the sample time to the
                        // second, inside the export directory created above if missing.
                        strFileName = Path.Combine(strPath, strFileName);
                        DataSet objSent = new DataSet();
                        objSent.Tables.Add(dtDataFile.Copy());
                        // Each export writes the whole table, so the file named after the previous
                        // row's time is deleted, leaving one workbook that holds every row so far.
                        if (dtDataFile.Rows.Count > 1)
                        {
                            string strFileName1 = objCollector.序列号.ToString() + "_" + DateTime.Parse(dtDataFile.Rows[dtDataFile.Rows.Count - 2]["采集时间"].ToString()).ToString("yyyyMMddHHmmss") + ".xls";
                            strFileName1 = Path.Combine(strPath, strFileName1);
                            DelFileName(strFileName1);
                        }
                        // The exporter receives a copy, so the live table is not shared with it.
                        GUIPublic.exportToExcel(objSent, strFileName, objCollector);
                        
                    }
                    catch (Exception ex)
                    {
                    }
                    // Export errors are ignored above; 1 means the row was added to memory.
                    return (1);
                }
                return 0;
            }
            catch (Exception exp)
            {
                throw (new Exception(GUIPublic.rm.GetString("EXP_DAT_InsertedDataFailed") + exp.Message));//插入数据失败
            }
        }
        /// <summary>
        /// 删除指定的文件
        /// </summary>
        /// <param name="FullPathName"></param>
        protected void DelFileName(string FullPathName)
        {
            // File.Delete does not throw when the file is absent, so a missing previous export is
            // not an error.
            File.Delete(FullPathName);
        }

        /// <summary>
        /// 在第一行更新数据
        /// </summary>
        /// <param name="rtVals"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
		public int UpdateData(RouteValueObject[] rtVals,DateTime dt)
		{
			try
			{
				//生成实时显示所需的临时DataTable对象
				DataRow dr;
				// Both branches build the same row; an empty table gets it appended, otherwise it
				// goes to position 0 so the newest sample is first. With rows numbered 1 and 2,
				// the new top row gets 3.
				if(dtDataFile.Rows.Count==0)
				{
					dr=dtDataFile.NewRow();
					dr["记录序号"]=dtDataFile.Rows.Count+1;
					dr["采集时间"]=dt;
					for(int i=0;i<objCollector.通道集合.Count;i++)
					{
						string myName=objCollector.通道集合[i].通道类型.ToString();
						dr[myName]=rtVals[i].Val;
					}
					dtDataFile.Rows.Add(dr);
				}
				else
				{
					dr=dtDataFile.NewRow();
					dr["记录序号"]=dtDataFile.Rows.Count+1;
					dr["采集时间"]=dt;
					for(int i=0;i<objCollector.通道集合.Count;i++)
					{
						string myName=objCollector.通道集合[i].通道类型.ToString();
						dr[myName]=rtVals[i].Val;
					}
					dtDataFile.Rows.InsertAt(dr,0);
				}
                return 1;
			}
			catch
			{
				// Unlike Insert, any failure is reported as 0 instead of an exception.
				return 0;
			}

		}
		//保存数据到数据库
		private void SaveData2DB(RouteValueObject[] rtVals,DateTime dt)
		{
			// Upserts one row per device serial in tbl_Data: a TOP 1 select by strDSRSN decides
			// between UPDATE and INSERT.
			OleDbConnection conn = null;
			OleDbDataReader objRead = null;
			try
			{
				//测试临时数据库是否开通
				if (!BaseTerm.dsrterm.settings.useWebPublish)
					return;
                
					// OLE DB binds ? placeholders by position, not by name, so each AddWithValue
					// order below must match the ? order in its SQL.
					string strsql="select TOP 1 strDSRSN,strDSRName,strDateTime,strTemp,strHUM,strAirPress,strEquipmentType  from tbl_Data where strDSRSN=?";
					//打开连接
                    conn = CreateConn();
					conn.Open();

					OleDbCommand cmd1 = new OleDbCommand(strsql, conn);
					// A null serial is sent as an empty string, so such devices share one row.
					cmd1.Parameters.AddWithValue("@strDSRSN", objCollector.序列号 ?? "");
					// CloseConnection makes closing the reader also close the connection; both are
					// still released in finally.
					objRead = cmd1.ExecuteReader( CommandBehavior.CloseConnection);

					string strEquipmentType =GUIPublic.DSRNameToType( objCollector.标识信息);
					string strTemp="";//温度
					string strHUM="";//湿度
					string strAirPress="";//气压
                    // Used when the collector has no 用户名称.
                    string strUserName="仓库";
                    if (objCollector.用户名称 != null)
                    {
                        strUserName = objCollector.用户名称.ToString();
                    }
					// Channels are mapped to three text columns; 气压, 差压 and 温度2 all write
					// strAirPress, so when several exist the last in channel order wins.
					for(int i=0;i<objCollector.通道集合.Count;i++)
					{
						if(objCollector.通道集合[i].通道类型==CRouteType.温度)
						{
							strTemp=rtVals[i].Val.ToString();
						}
						else if(objCollector.通道集合[i].通道类型==CRouteType.湿度)
						{
							strHUM=rtVals[i].Val.ToString();
						}
						else if(objCollector.通道集合[i].通道类型==CRouteType.气压)
						{
							strAirPress=rtVals[i].Val.ToString();
						}
                        else if (objCollector.通道集合[i].通道类型 == CRouteType.差压)//温压计的标签会使用差压通道
                        {
                            strAirPress = rtVals[i].Val.ToString();
                        }
                        else if (objCollector.通道集合[i].通道类型 == CRouteType.温度2)
                        {
                            strAirPress = rtVals[i].Val.ToString();
                        }
					}

					OleDbCommand cmd2;
					// A row read means this serial already exists, so its values are updated;
					// otherwise a new row is inserted.
					if(objRead.Read()==true)
					{
						strsql="UpDate tbl_Data  set strDSRName=?,strDateTime=?,strTemp=?,strHUM=?, strAirPress=?,strEquipmentType=? where strDSRSN=?";
						cmd2 = new OleDbCommand(strsql, conn);
						// The update stores strDSRName, strDateTime and strTemp with a trailing
						// space appended; the insert path stores them without it.
						cmd2.Parameters.AddWithValue("@strDSRName", strUserName + " ");
						cmd2.Parameters.AddWithValue("@strDateTime", dt.ToString("yyyy-MM-dd HH:mm:ss") + " ");
						cmd2.Parameters.AddWithValue("@strTemp", strTemp + " ");
						cmd2.Parameters.AddWithValue("@strHUM", strHUM);
						cmd2.Parameters.AddWithValue("@strAirPress", strAirPress);
						cmd2.Parameters.AddWithValue("@strEquipmentType", strEquipmentType ?? "");
						// The serial is bound last because it fills the WHERE placeholder.
						cmd2.Parameters.AddWithValue("@strDSRSN", objCollector.序列号 ?? "");
					}
					else
					{
						strsql="insert into tbl_Data(strDSRSN,strDSRName,strDateTime,strTemp,strHUM,strAirPress,strEquipmentType) values(?,?,?,?,?,?,?)";
						cmd2 = new OleDbCommand(strsql, conn);
						cmd2.Parameters.AddWithValue("@strDSRSN", objCollector.序列号 ?? "");
						cmd2.Parameters.AddWithValue("@strDSRName", strUserName);
						cmd2.Parameters.AddWithValue("@strDateTime", dt.ToString("yyyy-MM-dd HH:mm:ss"));
						cmd2.Parameters.AddWithValue("@strTemp", strTemp);
						cmd2.Parameters.AddWithValue("@strHUM", strHUM);
						cmd2.Parameters.AddWithValue("@strAirPress", strAirPress);
						cmd2.Parameters.AddWithValue("@strEquipmentType", strEquipmentType ?? "");
					}
					cmd2.ExecuteNonQuery();
					//关闭连接和reader
					objRead.Close();
					cmd1.Dispose();
					cmd2.Dispose();

					conn.Dispose();
                    // Cleared so the finally block does not dispose the connection a second time.
                    conn = null;

			}
			catch(Exception exp)
			{
				// Rethrown to Insert, which ignores it.
				throw (new Exception(GUIPublic.rm.GetString("EXP_DAT_InsertedDataFailed")+exp.Message));
			}
			finally
			{
				// Closed here also when a command above fails.
				if (objRead != null) objRead.Close();
				if (conn != null) conn.Dispose();
			}
		}
		//从文件导入数据
		public DataSet ReadFromXml(string filename)
		{
			try
			{
				DataSet objDataSet=new DataSet();
				// ReadSchema restores the column types written by SaveToXml with WriteSchema.
				objDataSet.ReadXml(filename,XmlReadMode.ReadSchema);
				return objDataSet;
			}
			catch(Exception exp)
			{
				throw (new Exception(GUIPublic.rm.GetString("EXP_DAT_ReadFromXMLFailed")+exp.Message));

			}
		
		}
		//获取数据集合
		public DataSet GetDataSet()
		{
			try
			{
				// Tables are copied so callers cannot change the live ones; data comes first and
				// properties second, the order CompressRows reads with Tables[0] and Tables[1].
				DataSet objDataSet=new DataSet();
				DataTable dt = dtDataFile.Copy();
				objDataSet.Tables.Add(dt);
				dt = dtProperty.Copy();
				objDataSet.Tables.Add(dt);
				return objDataSet;
			}
			catch(Exception exp)
			{
				throw (new Exception(GUIPublic.rm.GetString("EXP_DAT_ObtainDataFailed")+exp.Message));
			}


		}
		//得到实时数据集合
		public void SaveRealDataToXml(string asFileName,DateTime endtime)
		{
			// Stamps start and end as text, which SaveToXml parses back with DateTime.Parse before
			// writing.
			objCollector.记录开始时间=BeginRecordTime.ToString("yyyy-MM-dd HH:mm:ss");
			objCollector.记录结束时间=endtime.ToString("yyyy-MM-dd HH:mm:ss");
			SaveToXml(asFileName);
		}
		public void SaveRealDataToXml(ref Collector objColl,string asFileName,DateTime endtime)
		{
			// Same as above for a caller-supplied collector.
			objColl.记录开始时间=BeginRecordTime.ToString("yyyy-MM-dd HH:mm:ss");
			objColl.记录结束时间=endtime.ToString("yyyy-MM-dd HH:mm:ss");
			SaveToXml(ref objColl,asFileName);
		}
		//保存到XML文件
		public void SaveToXml(string asFileName)
		{
			try
			{
				DataSet objDataSet=new DataSet();
				DataTable dt = dtDataFile.Copy();
				objDataSet.Tables.Add(dt);

				//保存路径中没有路径时，默认保存到当前路径
				string strFileNameOnly=Path.GetFileNameWithoutExtension(asFileName);
				string strPath=Path.GetDirectoryName(asFileName);
				string strFileFullPath=Path.Combine(strPath,strFileNameOnly);

				// The row is created detached, so clearing the table below does not remove it; 场所
				// stays null. A null or unparsable start or end time throws here and is rethrown
				// as a save failure.
				DataRow dr=dtProperty.NewRow();
				dr["仪器编号"]=objCollector.序列号;
				dr["开始时间"]=DateTime.Parse(objCollector.记录开始时间);
				dr["结束时间"]=DateTime.Parse(objCollector.记录结束时间);
				dr["记录间隔"]=objCollector.记录间隔;
				
				dtProperty.Rows.Clear();
				dtProperty.Rows.Add(dr);
				dt = dtProperty.Copy();
				objDataSet.Tables.Add(dt);
				objDataSet.WriteXml(strFileFullPath+".dsrf",XmlWriteMode.WriteSchema);
			
				// BinaryFormatter needs Collector to be serializable; FileMode.Create overwrites
				// an existing .dsrpp.
				IFormatter formatter=new BinaryFormatter ();
				Stream serializationStream=new FileStream (strFileFullPath+".dsrpp",System.IO.FileMode.Create,System.IO.FileAccess.Write,System.IO.FileShare.ReadWrite);
				formatter.Serialize(serializationStream,objCollector);
				serializationStream.Close();
			}
			catch(Exception exp)
			{
				throw (new Exception(GUIPublic.rm.GetString("EXP_DAT_SaveXMLFailed")+exp.Message));//保存XML文件失败
			}



		}
		//保存到XML文件
		public void SaveToXml(ref Collector objColl,string asFileName)
		{
			// Identical to the overload above except that the passed collector, not the stored
			// one, fills the property row and is serialized.
			try
			{
				DataSet objDataSet=new DataSet();
				DataTable dt = dtDataFile.Copy();
				objDataSet.Tables.Add(dt);

				//保存路径中没有路径时，默认保存到当前路径
				string strFileNameOnly=Path.GetFileNameWithoutExtension(asFileName);
				string strPath=Path.GetDirectoryName(asFileName);
				string strFileFullPath=Path.Combine(strPath,strFileNameOnly);

				DataRow dr=dtProperty.NewRow();
				dr["仪器编号"]=objColl.序列号;
				dr["开始时间"]=DateTime.Parse(objColl.记录开始时间);
				dr["结束时间"]=DateTime.Parse(objColl.记录结束时间);
				dr["记录间隔"]=objColl.记录间隔;
				
				dtProperty.Rows.Clear();
				dtProperty.Rows.Add(dr);
				dt = dtProperty.Copy();
				objDataSet.Tables.Add(dt);
				objDataSet.WriteXml(strFileFullPath+".dsrf",XmlWriteMode.WriteSchema);

				IFormatter formatter=new BinaryFormatter ();
				Stream serializationStream=new FileStream (strFileFullPath+".dsrpp",System.IO.FileMode.Create,System.IO.FileAccess.Write,System.IO.FileShare.ReadWrite);
				formatter.Serialize(serializationStream,objColl);
				serializationStream.Close();
			}
			catch(Exception exp)
			{
				throw (new Exception(GUIPublic.rm.GetString("EXP_DAT_SaveXMLFailed")+exp.Message));//保存XML文件失败
			}
		}
		//初始化数据库表格
		private void InitDataFileTable(ref DataTable dt)
		{
			// Rows are always cleared; columns are built only on the first call.
			dt.Rows.Clear();
			if(dt.Columns.Count<=0)
			{
				DataColumn myCol=new DataColumn();
				myCol.DataType=System.Type.GetType("System.Int32");
				myCol.ColumnName="记录序号";
				myCol.ReadOnly=true;
				// 记录序号 is unique and becomes the primary key below; ReadOnly only blocks changes
				// after a row is added, so NewRow values can still be set.
				myCol.Unique=true;
				dt.Columns.Add(myCol);
				myCol=new DataColumn();
				myCol.DataType=System.Type.GetType("System.DateTime");
				myCol.ColumnName="采集时间";
				myCol.AutoIncrement=false;
				myCol.ReadOnly=true;
				myCol.Unique=false;
				dt.Columns.Add(myCol);
				for(int i=0;i<objCollector.通道集合.Count;i++)
				{
					myCol=new DataColumn();
					// The column name is the channel type's text, which is how inserts find it;
					// two channels of the same type give a duplicate name and Columns.Add throws.
					myCol.ColumnName=objCollector.通道集合[i].通道类型.ToString();
					switch(objCollector.通道集合[i].通道类型)
					{

						case CRouteType.气压:
							myCol.DataType=System.Type.GetType("System.Double");
							break;
                        case CRouteType.差压:
                            myCol.DataType = System.Type.GetType("System.Double");
                            break;
						case CRouteType.温度:
							myCol.DataType=System.Type.GetType("System.Double");
							break;
						case CRouteType.湿度:
							// 湿度 is stored as Double only for high-resolution devices, otherwise
							// as Int32.
							if (GUIPublic.IsHighResolutionDSR(objCollector.标识信息))
								myCol.DataType = System.Type.GetType("System.Double");
							else
								myCol.DataType = System.Type.GetType("System.Int32");
							break;
                        case CRouteType.温度2:
							myCol.DataType=System.Type.GetType("System.Double");
							break;
					
						default:
							myCol.DataType=System.Type.GetType("System.Double");
							break;
					}
					myCol.AutoIncrement=false;
					myCol.ReadOnly=true;
					myCol.Unique=false;
					dt.Columns.Add(myCol);
				}
				//添加主键
				DataColumn[] cols=new DataColumn[1];
				cols[0]=dt.Columns["记录序号"];
				dt.PrimaryKey=cols;
			}			
		}
		//初始化属性
		private void InitPropertyTable(ref DataTable dt)
		{
			// The key is the composite of 仪器编号, 开始时间 and 结束时间.
			dt.Rows.Clear();
			if(dt.Columns.Count<=0)
			{
				DataColumn myCol=new DataColumn();
				myCol.DataType=System.Type.GetType("System.String");
				myCol.ColumnName="仪器编号";
				myCol.ReadOnly=true;
				myCol.Unique=false;
				myCol.AutoIncrement=false;
				dt.Columns.Add(myCol);
				myCol=new DataColumn();
				myCol.DataType=System.Type.GetType("System.DateTime");
				myCol.ColumnName="开始时间";
				myCol.AutoIncrement=false;
				myCol.ReadOnly=true;
				myCol.Unique=false;
				dt.Columns.Add(myCol);
				myCol=new DataColumn();
				myCol.DataType=System.Type.GetType("System.DateTime");
				myCol.ColumnName="结束时间";
				myCol.AutoIncrement=false;
				myCol.ReadOnly=true;
				myCol.Unique=false;
				dt.Columns.Add(myCol);
				myCol=new DataColumn();
				myCol.DataType=System.Type.GetType("System.String");
				myCol.ColumnName="场所";
				myCol.AutoIncrement=false;
				myCol.ReadOnly=true;
				myCol.Unique=false;
				dt.Columns.Add(myCol);
                myCol = new DataColumn();
                myCol.DataType = System.Type.GetType("System.TimeSpan");
                myCol.ColumnName = "记录间隔";
                myCol.AutoIncrement = false;
                myCol.ReadOnly = true;
                myCol.Unique = false;
                dt.Columns.Add(myCol);
                //添加主键
                DataColumn[] cols = new DataColumn[3];
				cols[0]=dt.Columns["仪器编号"];
				cols[1]=dt.Columns["开始时间"];
				cols[2]=dt.Columns["结束时间"];
				dt.PrimaryKey=cols;
			}			
		}
        /// <summary>
        /// 数据压缩
        /// </summary>
        /// <param name="dsOriginal"></param>
        /// <param name="nReservePoints"></param>
        /// <param name="times"></param>
        /// <returns></returns>
		public static DataSet CompressRows(DataSet dsOriginal,int nReservePoints ,ref int times)
		{
			// Keeps every times-th row starting at row 0 when there are more rows than
			// nReservePoints. With 1000 rows and 300 points, times = 3 and rows 0, 3, …, 999 are
			// kept, 334 in all, so the result can exceed nReservePoints. Otherwise the original
			// set is returned and times is left unchanged.
			DataTable dtNew=new DataTable();
			dtNew=dsOriginal.Tables[0].Clone();
			int nRows=dsOriginal.Tables[0].Rows.Count;
			if(nRows>nReservePoints)
			{
				// nReservePoints must be positive; zero makes this integer division throw.
				times=nRows/nReservePoints;
				for(int i=0;i<nRows;i++)
				{
					// Same as i % times.
					if(decimal.Remainder(i,times)==0)
					{
						dtNew.Rows.Add(dsOriginal.Tables[0].Rows[i].ItemArray);
					}
				}
				DataSet dsNew=new DataSet();
				dsNew.Tables.Add(dtNew.Copy());
				// Requires a second table, such as GetDataSet supplies; the property table is
				// copied unchanged.
				dsNew.Tables.Add(dsOriginal.Tables[1].Copy());
				return dsNew;
			}
			else
				return dsOriginal;
		}
	}
}
