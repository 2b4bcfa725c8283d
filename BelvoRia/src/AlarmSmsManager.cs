/*
 * Keeps one day's alarm SMS records in memory and saves them as one XML file per day under
 * DSRTree\Alarm\SMS beside the executable. Init must be called first to set that folder and to
 * load the starting day's file or build the table. Insert stores each alarm sample with its limits
 * and an SMS text built from the template, shortening channel names along the way. Before storing,
 * it writes out and clears the table when the sample's day differs from the first row's day. Two
 * queues run over the same rows, each with its own count and flag columns: GetNextNeedSendMsg with
 * SetRecordSendedCnt for messages, and GetNextNeedCall with SetRecordCalledCnt for calls.
 */
using System;
using System.IO;
using System.Data;
using System.Resources;
using System.Windows.Forms;

namespace BelvoRia
{
    /// <summary>
    /// AlarmSmsManager 的摘要说明。
    /// </summary>
    public class AlarmSmsManager
    {


        /// <summary>
        /// Folder for the daily files. It is null until Init assigns it, so file naming and Insert
        /// need Init to have run.
        /// </summary>
        private string isAlarmLogFilePath;												/// 报警文件目录
        /// <summary>
        /// The only record store shared by every method. It has no columns until Init either reads
        /// a file or calls InitDataFileTable.
        /// </summary>
        private DataTable dtDataFile = new DataTable();								/// 当前记录集
        /// <summary>
        /// Start time used only while the table is empty. It begins as the construction time and
        /// follows the first row's TIME once rows exist.
        /// </summary>
        private DateTime BeginRecordTime = System.DateTime.Now;						/// 记录开始时间



        // 获取开始记录时间
        public DateTime GetBegTime()
        {
            try
            {
                if (dtDataFile != null)
                {
                    // The first row is the oldest record of the current batch, so its day names
                    // the file even if the clock has moved on.
                    if (dtDataFile.Rows.Count > 0)
                        BeginRecordTime = (DateTime)dtDataFile.Rows[0]["TIME"];
                    return BeginRecordTime;
                }
                else
                    return System.DateTime.Now;
            }
            catch
            {
                // Any failure, such as a null TIME value that cannot be cast, falls back to the
                // current time rather than throwing.
                return System.DateTime.Now;
            }

        }//end of function


        /// <summary>
        /// 获取当前记录个数
        /// </summary>
        /// <returns></returns> 
        public int RowCount()
        {
            return dtDataFile.Rows.Count;
        }// end of function

        /// <summary>
        /// Empties the table without saving it, so the records are lost unless SaveToXml has
        /// already written them.
        /// </summary>
        public void RowsClear()
        {
            dtDataFile.Rows.Clear();
        }



        /// <summary>
        /// 初始化记录文件，如果记录文件已存在，则读取表，如果不存在，则初始化记录表
        /// </summary>
        /// <returns></returns> 
        public int Init()
        {
            try
            {
                //取得当前应用程序路径
                String lsAlarmSmsLogPath = Path.Combine(Application.StartupPath, "DSRTree\\Alarm\\SMS");
                // The folder is created if missing, so later WriteXml calls have a place to write.
                if (!Directory.Exists(lsAlarmSmsLogPath))
                {
                    Directory.CreateDirectory(lsAlarmSmsLogPath);
                }
                // The folder must be set before GetSaveFileName runs. With the table still empty
                // here, the file checked is the one for the construction day.
                isAlarmLogFilePath = lsAlarmSmsLogPath;
                //记录文件名
                String lsSaveFileName = GetSaveFileName();

                //如果导入文件已经存在，则读取
                if (File.Exists(lsSaveFileName))
                {
                    DataSet ds1;
                    // Reading the day's file back keeps its records in memory. Otherwise the next
                    // SaveToXml for that day would overwrite the file with only the newer rows.
                    ds1 = ReadFromXml(lsSaveFileName);
                    // The copy is a standalone table whose columns come from the file's schema.
                    // Later saves can add copies of it to new DataSets.
                    dtDataFile = ds1.Tables[0].Copy();
                }
                else
                {
                    // No file yet for this day, so the columns and the No primary key are built.
                    InitDataFileTable(ref dtDataFile);
                }
                return 0;
            }
            catch (Exception e)
            {
                // The caller receives a plain Exception that keeps only the original message.
                throw new Exception(e.Message);
            }
        }// end of function



        /// <summary>
        /// 返回当前存储文件的名称
        /// </summary>
        /// <returns></returns> 
        public string GetSaveFileName()
        {
            //以当前记录的开始时间来命名记录文件
            string lsFileName = GetBegTime().ToString("yyyyMMdd");
            //得到当前完整文件名
            string lsSaveFileName = System.IO.Path.Combine(isAlarmLogFilePath, lsFileName + "_Alarm_Log.xml");
            // The result is the start day in yyyyMMdd form plus _Alarm_Log.xml inside the SMS
            // folder. A second save for the same day replaces the first file.
            return lsSaveFileName;
        }//end of function



        /// <summary>
        /// 根据时间，判断是否要保存当前数据到记录文件
        /// </summary>
        /// <param name="adt"></param> 
        public bool NeedSave(System.DateTime adt)
        {
            string lsFileName = GetBegTime().ToString("yyyyMMdd");
            // Only the date part is compared. Samples on the same day never trigger a save, while
            // any sample on a different day does once rows exist.
            if (adt.ToString("yyyyMMdd") != lsFileName)
            {
                // With no rows there is nothing to write, so a day change alone produces no file.
                if (dtDataFile.Rows.Count > 0)
                    return true;
            }

            return false;
        }//end of function




        /// <summary>
        /// 插入一条新记录
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="aoInfo"></param>
        /// <param name="rtVals"></param>
        /// <param name="dt"></param>
        /// <param name="fmt"></param>
        /// <returns></returns> 
        public int Insert(Collector obj, DSRIDInfo aoInfo, RouteValueObject[] rtVals, DateTime dt, SmsFmtSettings fmt)
        {
            // The save check must come before the new row is added. Otherwise the first sample of
            // a new day would be saved under the previous day's name.
            try
            {
                //检查当前日时间是否已发生变化,需要保存当前数据到文件
                if (NeedSave(dt)) SaveToXml(GetSaveFileName());

                //配置数据插入字段赋值
                DataRow insertRow = dtDataFile.NewRow();
                // TIME feeds GetBegTime, NeedSave and the one-hour window of both queues.
                insertRow["TIME"] = dt;
                int i = 0;
                // Channel i is paired with rtVals[i], so rtVals must be at least as long as the
                // channel collection.
                for (i = 0; i < obj.通道集合.Count; i++)
                {
                    // The value lands in the column named by the channel type's enum text. A type
                    // with no such column throws here, before the switch runs.
                    insertRow[obj.通道集合[i].通道类型.ToString()] = rtVals[i].Val;
                    switch (obj.通道集合[i].通道类型)
                    {
                        case CRouteType.气压:
                        // Both pressure kinds write into the same PUP and PLOW limit columns,
                        // although each has its own value column.
                        case CRouteType.差压:
                            insertRow["PUP"] = obj.通道集合[i].报警上限;
                            insertRow["PLOW"] = obj.通道集合[i].报警下限;
                            break;
                        case CRouteType.温度:
                            insertRow["TUP"] = obj.通道集合[i].报警上限;
                            insertRow["TLOW"] = obj.通道集合[i].报警下限;
                            break;
                        case CRouteType.湿度:
                            insertRow["HUP"] = obj.通道集合[i].报警上限;
                            insertRow["HLOW"] = obj.通道集合[i].报警下限;
                            break;
                        case CRouteType.温度2:
                            insertRow["T2UP"] = obj.通道集合[i].报警上限;
                            insertRow["T2LOW"] = obj.通道集合[i].报警下限;
                            break;
                        case CRouteType.CO2:
                            insertRow["CO2UP"] = obj.通道集合[i].报警上限;
                            insertRow["CO2LOW"] = obj.通道集合[i].报警下限;
                            break;
                        default:
                            // An unlisted channel type aborts the insert, so no row is stored for
                            // this sample.
                            throw new Exception("Route Type Not Support");
                    }
                }
                insertRow["SN"] = aoInfo.SN;
                insertRow["ROOM"] = aoInfo.Space;
                //---------------------------------------------------------------------
                String strMsg = fmt.SmsContextFmt;
                //场所替换
                strMsg = strMsg.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_Room") + "}", aoInfo.Space);
                //DateTime替换
                strMsg = strMsg.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_DateTime") + "}", dt.ToString(fmt.SmsDateFmt));

                //通道 Route替换
                for (i = 0; i < obj.通道集合.Count; i++)
                {
                    // 处理模板中通道描述替换
                    String strTmpRoute = fmt.SmsRouteFmt;
                    // The template's route placeholders are {T0}, {T1} and so on, where T is the
                    // localized route tag. A channel whose placeholder is absent gets no route
                    // text built.
                    if (strMsg.IndexOf("{" + GUIPublic.rm.GetString("TXT_MSG_Route") + i.ToString() + "}") >= 0)
                    {
                        // Channel names are shortened only when longer than four characters. For
                        // example, a name such as "Temperature" becomes "Temp", "Temperature2"
                        // becomes "Temp2", and "Humidity" becomes "Hum". Names of four characters
                        // or fewer, and any 差压 name, stay as they are.
                        String strName = GUIPublic.GetStringFromEnum(obj.通道集合[i].通道类型);
                        if (obj.通道集合[i].通道类型 == CRouteType.温度)
                        {
                            if (strName.Length > 4) strName = strName.Substring(0, 4);
                        }
                        else if (obj.通道集合[i].通道类型 == CRouteType.温度2)
                        {
                            if (strName.Length > 4) strName = strName.Substring(0, 4) + "2";
                        }
                        else if (obj.通道集合[i].通道类型 == CRouteType.湿度)
                        {
                            if (strName.Length > 4) strName = strName.Substring(0, 3);
                        }
                        else if (obj.通道集合[i].通道类型 == CRouteType.气压)
                        {
                            if (strName.Length > 4) strName = strName.Substring(0, 3);
                        }
                        else if (obj.通道集合[i].通道类型 == CRouteType.CO2)
                        {
                            if (strName.Length > 4) strName = strName.Substring(0, 3);
                        }
                        strTmpRoute = strTmpRoute.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_RouteName") + "}", strName);
                        // One decimal place with at least one integer digit: 5.25 becomes "5.3"
                        // and 0.04 becomes "0.0".
                        strTmpRoute = strTmpRoute.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_RouteValue") + "}", rtVals[i].Val.ToString("####0.0"));
                        double ldUp = obj.通道集合[i].报警上限,
                            ldLow = obj.通道集合[i].报警下限;
                        strTmpRoute = strTmpRoute.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_RouteUnit") + "}", obj.通道集合[i].度量单位);

                        // Here a value equal to a limit counts as an alarm. With an upper limit of
                        // 30, a reading of 30.0 already reads as over the limit, and with a lower
                        // limit of 10, a reading of 10.0 reads as below it.
                        if (rtVals[i].Val >= ldUp)
                        {
                            strTmpRoute = strTmpRoute.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_AlarmState") + "}",
                                GUIPublic.rm.GetString("TXT_MSG_OVERUPLIMIT"));
                        }
                        else if (rtVals[i].Val <= ldLow)
                        {
                            strTmpRoute = strTmpRoute.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_AlarmState") + "}",
                                GUIPublic.rm.GetString("TXT_MSG_BELOWLowerLIMIT"));
                        }
                        else
                        {
                            // Within the limits, the alarm-state placeholder is removed.
                            strTmpRoute = strTmpRoute.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_AlarmState") + "}", "");
                        }
                    }
                    // 模板中通道进行实际替换
                    strMsg = strMsg.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_Route") + i.ToString() + "}", strTmpRoute);
                }

                // A device with fewer than three channels leaves {T2} unreplaced by the loop, and
                // it is turned into a space here. Other leftover indices stay in the text.
                if (strMsg.IndexOf("{" + GUIPublic.rm.GetString("TXT_MSG_Route") + "2}") >= 0)
                {
                    strMsg = strMsg.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_Route") + "2}", " ");
                }
                //---------------------------------------------------------------------
                //保存信息
                insertRow["SMS"] = strMsg;

                //添加到表中
                dtDataFile.Rows.Add(insertRow);
                // Returns 1 when the row is added; errors are thrown instead.
                return 1;

            }
            catch (Exception e)
            {
                // Errors reach the caller as a plain Exception holding only the message text.
                throw new Exception(e.Message);
            }
        }// end of function


        /// <summary>
        /// 从文件读取数据表
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns> 
        public DataSet ReadFromXml(string filename)
        {
            try
            {
                //读取数据文件
                System.Data.DataSet dsdata = new DataSet();
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                // DTD processing is prohibited and no resolver is set, so reading the file cannot
                // fetch external entities.
                settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(filename, settings))
                {
                    // ReadSchema rebuilds the columns and their types from the schema that
                    // SaveToXml embeds with WriteSchema.
                    dsdata.ReadXml(reader, XmlReadMode.ReadSchema);
                }
                // A copy is returned, and Init copies its first table again.
                return dsdata.Copy();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }// end of function



        /// <summary>
        /// 将当前记录样本写入记录文件
        /// </summary>
        /// <param name="asFileName"></param> 
        public void SaveToXml(string asFileName)
        {
            try
            {
                DataSet ds = new DataSet();
                // A copy goes into the new DataSet because a DataTable can belong to only one
                // DataSet. Adding dtDataFile itself would make the next save fail.
                ds.Tables.Add(dtDataFile.Copy());
                // The file is overwritten as a whole, with its schema inline so it can be read
                // back typed.
                ds.WriteXml(asFileName, XmlWriteMode.WriteSchema);

                // The clear is reached only after a successful write. Unsent or uncalled rows drop
                // out of both queues, which search only this table.
                dtDataFile.Rows.Clear();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }// end of function


        public long GetNextNeedCall(ref string asMsg)
        {
            try
            {
                // When the setting this check reads is false, no call is offered, and the method
                // returns -1 with an empty text.
                if (!BaseTerm.dsrterm.settings.useCall)
                {
                    asMsg = "";
                    return -1;
                }
                // Calls, like messages, are offered only for records from the last hour.
                DateTime dt = DateTime.Now.Subtract(new TimeSpan(1, 0, 0));	// 1小时内的有效
                // A row qualifies when it has no successful call, fewer than two call attempts and
                // a TIME within the last hour. For example, a row with CALLNUM 1 and CALLFLAG
                // false from ten minutes ago qualifies; after a second failed call its CALLNUM is
                // 2 and it stops qualifying.
                DataRow[] drs = dtDataFile.Select("CALLFLAG = false AND CALLNUM < 2 AND TIME > '" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                if (drs.Length > 0)
                {
                    DataRow dr = drs[0];
                    asMsg = dr["SMS"].ToString();
                    // The call uses the same SMS text; the returned No is the key that
                    // SetRecordCalledCnt needs.
                    return long.Parse(dr["No"].ToString());
                }
                // -1 means nothing to call, since No values start at 1.
                asMsg = "";
                return -1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 取下一个等待发送数据
        /// </summary>
        /// <param name="asMsg"></param>
        /// <returns></returns>
        public long GetNextNeedSendMsg(ref string asMsg)
        {
            try
            {
                DateTime dt = DateTime.Now.Subtract(new TimeSpan(1, 0, 0));	// 1小时内的有效
                // Uses the same rules as the call queue but reads SENDFLAG and SENDNUM, so sending
                // and calling progress independently on the same row.
                DataRow[] drs = dtDataFile.Select("SENDFLAG = false AND SENDNUM < 2 AND TIME > '" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                if (drs.Length > 0)
                {
                    DataRow dr = drs[0];
                    asMsg = dr["SMS"].ToString();
                    // The returned No identifies the row for SetRecordSendedCnt.
                    return long.Parse(dr["No"].ToString());
                }
                // An empty text and -1 mean there is no pending message.
                asMsg = "";
                return -1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public int SetRecordSendedCnt(long alRecordIndex, bool abSuccess)
        {
            // Find looks up the No primary key and gives null for a number no longer in the table,
            // for example after a save cleared it. Pass a number just returned by
            // GetNextNeedSendMsg.
            DataRow dr = dtDataFile.Rows.Find(alRecordIndex);
            long llCntOld = long.Parse(dr["SENDNUM"].ToString());
            // Every attempt adds one, successful or not, so a row is offered at most twice.
            dr["SENDNUM"] = ++llCntOld;
            //第一次发生成功的短信，需要记录信息
            if (abSuccess)
            {
                // Once set, the row leaves the send queue even if it still has an attempt left.
                dr["SENDFLAG"] = true;
            }
            else
            {
                dr["SENDFLAG"] = false;
            }
            // The Int32 column converts the assigned long, so this cast yields the new attempt
            // count, for example 2 after the second try.
            return (int)dr["SENDNUM"];
        }

        public int SetRecordCalledCnt(long alRecordIndex, bool abSuccess)
        {
            // Same lookup as SetRecordSendedCnt, but for a number returned by GetNextNeedCall.
            DataRow dr = dtDataFile.Rows.Find(alRecordIndex);
            long llCntOld = long.Parse(dr["CALLNUM"].ToString());
            // Counts call attempts separately from SENDNUM; at 2 the row leaves the call queue.
            dr["CALLNUM"] = ++llCntOld;
            //第一次呼叫成功，需要记录信息
            if (abSuccess)
            {
                // A successful call marks the row so GetNextNeedCall no longer offers it.
                dr["CALLFLAG"] = true;
            }
            else
            {
                dr["CALLFLAG"] = 0;
            }
            // Returns the updated call count, read back as int from the Int32 column.
            return (int)dr["CALLNUM"];
        }

        /// <summary>
        /// 初始化记录文件结构
        /// </summary>
        /// <param name="dt"></param>
        //			序号	SN	场所	温度上限	温度下限	温度2上限	温度2下限	湿度上限	湿度下限	气压上限	气压下限	时间	温度	温度2	湿度	气压	CO2
        private void InitDataFileTable(ref DataTable dt)
        {
            // Existing rows are always discarded, even when the schema is already present.
            dt.Rows.Clear();
            // The schema is built only once; a table that already has columns keeps them.
            if (dt.Columns.Count > 0) return;

            //No字段
            System.Data.DataColumn dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Int32");
            dataCol.ColumnName = "No";
            dataCol.ReadOnly = true;
            dataCol.Unique = true;
            // No numbers rows from 1 and becomes the primary key below. This lets Rows.Find locate
            // rows, and lets -1 stand for "none" in both queues.
            dataCol.AutoIncrement = true;
            dataCol.AutoIncrementSeed = 1;
            dt.Columns.Add(dataCol);

            //SN字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.String");
            dataCol.ColumnName = "SN";
            dataCol.ReadOnly = true;
            dataCol.Unique = false;
            dataCol.AutoIncrement = false;
            dt.Columns.Add(dataCol);

            //场所字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.String");
            dataCol.ColumnName = "ROOM";
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //温度Up字段
            dataCol = new DataColumn();
            // Limits are stored as Decimal while readings are Double. The table converts the
            // limits that Insert assigns.
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "TUP";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //温度Low字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "TLOW";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //温度2Up字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "T2UP";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //温度2Low字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "T2LOW";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //CO2Up字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "CO2UP";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //CO2Low字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "CO2LOW";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //湿度Up字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "HUP";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //湿度Low字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "HLOW";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //气压UP字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "PUP";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //气压Low字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "PLOW";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.DateTime");
            // Each record's sample time, compared by GetBegTime, NeedSave and both queue filters.
            dataCol.ColumnName = "TIME";
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            dataCol = new DataColumn();
            // Reading columns are named by the enum text, which is exactly how Insert addresses
            // them; renaming an enum member changes which column Insert expects.
            dataCol.ColumnName = CRouteType.温度.ToString();
            dataCol.DataType = System.Type.GetType("System.Double");
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            dataCol = new DataColumn();
            dataCol.ColumnName = CRouteType.温度2.ToString();
            dataCol.DataType = System.Type.GetType("System.Double");
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            dataCol = new DataColumn();
            dataCol.ColumnName = CRouteType.湿度.ToString();
            dataCol.DataType = System.Type.GetType("System.Double");
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            dataCol = new DataColumn();
            dataCol.ColumnName = CRouteType.气压.ToString();
            dataCol.DataType = System.Type.GetType("System.Double");
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            // 差压 has its own reading column but shares the pressure limit columns with 气压.
            dataCol = new DataColumn();
            dataCol.ColumnName = CRouteType.差压.ToString();
            dataCol.DataType = System.Type.GetType("System.Double");
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            dataCol = new DataColumn();
            dataCol.ColumnName = CRouteType.CO2.ToString();
            dataCol.DataType = System.Type.GetType("System.Double");
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //发送次数
            dataCol = new DataColumn();
            dataCol.ColumnName = "SENDNUM";
            dataCol.DataType = System.Type.GetType("System.Int32");
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            // New rows start with no send attempts, the base for the "SENDNUM < 2" filter.
            dataCol.DefaultValue = 0;
            dt.Columns.Add(dataCol);

            //发送标志
            dataCol = new DataColumn();
            dataCol.ColumnName = "SENDFLAG";
            dataCol.DataType = System.Type.GetType("System.Boolean");
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            // The default 0 converts to false, so a new row is pending for sending.
            dataCol.DefaultValue = 0;
            dt.Columns.Add(dataCol);

            //呼叫次数
            dataCol = new DataColumn();
            dataCol.ColumnName = "CALLNUM";
            dataCol.DataType = System.Type.GetType("System.Int32");
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            // Call attempts also start at 0, counted against the "CALLNUM < 2" filter.
            dataCol.DefaultValue = 0;
            dt.Columns.Add(dataCol);

            //呼叫标志
            dataCol = new DataColumn();
            dataCol.ColumnName = "CALLFLAG";
            dataCol.DataType = System.Type.GetType("System.Boolean");
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            // A new row is likewise pending for a call until a successful one sets this flag.
            dataCol.DefaultValue = 0;
            dt.Columns.Add(dataCol);

            //生成的短信
            dataCol = new DataColumn();
            dataCol.ColumnName = "SMS";
            dataCol.DataType = System.Type.GetType("System.String");
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            dataCol.DefaultValue = 0;
            dt.Columns.Add(dataCol);

            DataColumn[] PrimaryKeys = new DataColumn[1];
            // The primary key on No is what Rows.Find in SetRecordSendedCnt and SetRecordCalledCnt
            // depends on.
            PrimaryKeys[0] = dt.Columns["No"];
            dt.PrimaryKey = PrimaryKeys;

        }// end of function

    }
}
