/*
 * Keeps one day's alarm mail records in memory and saves them as one XML file per day under
 * DSRTree\Alarm\Mail beside the executable. Init must run first: it sets that folder, then either
 * loads the file for the starting day or builds the empty table schema. Insert adds one row per
 * alarm sample, with channel values, limits and a mail text filled in from the template. Before
 * adding, Insert writes out and clears the table whenever the sample's day differs from the day of
 * the first stored row. A sender then alternates GetNextNeedSendMsg and SetRecordSendedCnt, which
 * pick unsent rows and count attempts through the send-count and send-flag columns.
 */
using System;
using System.IO;
using System.Data;
using System.Resources;
using System.Windows.Forms;

namespace BelvoRia
{
    /// <summary>
    /// AlarmMailManager 的摘要说明。
    /// </summary>
    public class AlarmMailManager
    {


        /// <summary>
        /// Folder for the daily XML files. It stays null until Init sets it, so GetSaveFileName and
        /// Insert depend on Init having run first.
        /// </summary>
        private string isAlarmLogFilePath;												/// 报警文件目录
        /// <summary>
        /// The current day's records. The table has no columns until Init loads a file or
        /// InitDataFileTable builds them, and every other method reads or writes this one table.
        /// </summary>
        private DataTable dtDataFile = new DataTable();								/// 当前记录集
        /// <summary>
        /// Start time used to name the file while the table is empty. It starts as the construction
        /// time and is overwritten with the first row's time whenever rows exist.
        /// </summary>
        private DateTime BeginRecordTime = System.DateTime.Now;						/// 记录开始时间



        // 获取开始记录时间
        public DateTime GetBegTime()
        {
            try
            {
                if (dtDataFile != null)
                {
                    // Reading the first row ties the start time to the oldest record, so the file
                    // name follows the day the records began rather than the current clock.
                    if (dtDataFile.Rows.Count > 0)
                        BeginRecordTime = (DateTime)dtDataFile.Rows[0]["采集时间"];
                    return BeginRecordTime;
                }
                else
                    return System.DateTime.Now;
            }
            catch
            {
                // Any failure, such as a null value in the time column, returns the current time
                // instead of throwing.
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
        /// Drops every record without writing it anywhere, unlike SaveToXml, which writes the rows
        /// before clearing them.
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
                String lsAlarmMailLogPath = Path.Combine(Application.StartupPath, "DSRTree\\Alarm\\Mail");
                // The folder is created on first use, so a fresh install starts without it.
                if (!Directory.Exists(lsAlarmMailLogPath))
                {
                    Directory.CreateDirectory(lsAlarmMailLogPath);
                }
                // The folder must be stored before GetSaveFileName combines it into a path. The
                // table is still empty here, so GetBegTime returns the construction time and the
                // file looked up is the one for that day.
                isAlarmLogFilePath = lsAlarmMailLogPath;
                //记录文件名
                String lsSaveFileName = GetSaveFileName();

                //如果导入文件已经存在，则读取
                if (File.Exists(lsSaveFileName))
                {
                    DataSet ds1;
                    // Loading the day's existing file matters because SaveToXml overwrites that
                    // file with the whole table. Without the loaded rows, earlier records of the
                    // same day would be lost at the next save.
                    ds1 = ReadFromXml(lsSaveFileName);
                    // Copying detaches the table from the DataSet read from disk, so later saves
                    // can add copies of it to new DataSets. The schema then comes from the file,
                    // not from InitDataFileTable.
                    dtDataFile = ds1.Tables[0].Copy();
                }
                else
                {
                    // No file exists for the day yet, so the columns and primary key are built in
                    // place.
                    InitDataFileTable(ref dtDataFile);
                }
                return 0;
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception that carries only the original
                // message.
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
            // The name is the start day as eight digits in yyyyMMdd order followed by
            // _Alarm_Log.xml. Records whose first row falls on the same day therefore share one
            // file.
            return lsSaveFileName;
        }//end of function



        /// <summary>
        /// 根据时间，判断是否要保存当前数据到记录文件
        /// </summary>
        /// <param name="adt"></param> 
        public bool NeedSave(System.DateTime adt)
        {
            string lsFileName = GetBegTime().ToString("yyyyMMdd");
            // Only the calendar day is compared. A sample just before midnight and one just after
            // it differ, while two samples hours apart on the same day do not.
            if (adt.ToString("yyyyMMdd") != lsFileName)
            {
                // An empty table never needs saving, so a day change with no records writes no
                // file.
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
        public int Insert(Collector obj, DSRIDInfo aoInfo, RouteValueObject[] rtVals, DateTime dt, MailFmtSettings fmt)
        {
            // The day check runs before the new row is added. Otherwise the first sample of a new
            // day would go into the file named after the previous day.
            try
            {
                //检查当前日时间是否已发生变化,需要保存当前数据到文件
                if (NeedSave(dt)) SaveToXml(GetSaveFileName());

                //配置数据插入字段赋值
                DataRow insertRow = dtDataFile.NewRow();
                // This time also drives GetBegTime, NeedSave and the 23-hour window in
                // GetNextNeedSendMsg.
                insertRow["采集时间"] = dt;
                int i = 0;
                // rtVals is indexed in step with the channel collection, so it needs at least as
                // many entries as there are channels.
                for (i = 0; i < obj.通道集合.Count; i++)
                {
                    // The value column is named after the channel type's enum text, matching the
                    // names given in InitDataFileTable. A type with no such column fails here,
                    // before the switch is reached.
                    insertRow[obj.通道集合[i].通道类型.ToString()] = rtVals[i].Val;
                    switch (obj.通道集合[i].通道类型)
                    {
                        case CRouteType.气压:
                        case CRouteType.差压:   // THDP: its 差压 channel keeps its limits in the 气压 columns
                            insertRow["气压上限"] = obj.通道集合[i].报警上限;
                            insertRow["气压下限"] = obj.通道集合[i].报警下限;
                            break;
                        case CRouteType.温度:
                            insertRow["温度上限"] = obj.通道集合[i].报警上限;
                            insertRow["温度下限"] = obj.通道集合[i].报警下限;
                            break;
                        case CRouteType.温度2:
                            insertRow["温度2上限"] = obj.通道集合[i].报警上限;
                            insertRow["温度2下限"] = obj.通道集合[i].报警下限;
                            break;
                        case CRouteType.湿度:
                            insertRow["湿度上限"] = obj.通道集合[i].报警上限;
                            insertRow["湿度下限"] = obj.通道集合[i].报警下限;
                            break;
                        case CRouteType.CO2:
                            insertRow["CO2UP"] = obj.通道集合[i].报警上限;
                            insertRow["CO2LOW"] = obj.通道集合[i].报警下限;
                            break;
                        default:
                            // Any other channel type aborts the whole insert, so no row is added
                            // for that sample.
                            throw new Exception("Route Type Not Support");
                    }
                }
                insertRow["仪器编号"] = aoInfo.SN;
                insertRow["场所"] = aoInfo.Space;
                //---------------------------------------------------------------------
                string strMsg = fmt.MailContextFmt;
                //场所替换
                strMsg = strMsg.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_Room") + "}", aoInfo.Space);
                //DateTime替换
                strMsg = strMsg.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_DateTime") + "}", dt.ToString(fmt.MailDateFmt));

                //通道 Route替换
                for (i = 0; i < obj.通道集合.Count; i++)
                {
                    // 处理模板中通道描述替换
                    string strTmpRoute = fmt.MailRouteFmt;
                    // Placeholder names come from resource strings, so a template must use the
                    // localized tags. With a route tag T, channel i fills {Ti}: the first channel
                    // fills {T0}. If the template lacks that placeholder, no route text is built
                    // and the Replace below finds nothing.
                    if (strMsg.IndexOf("{" + GUIPublic.rm.GetString("TXT_MSG_Route") + i.ToString() + "}") >= 0)
                    {
                        strTmpRoute = strTmpRoute.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_RouteName") + "}", GUIPublic.GetStringFromEnum(obj.通道集合[i].通道类型));
                        // The "####0.0" format keeps one decimal and at least one integer digit:
                        // 23.46 becomes "23.5" and 0.04 becomes "0.0".
                        strTmpRoute = strTmpRoute.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_RouteValue") + "}", rtVals[i].Val.ToString("####0.0"));
                        double ldUp = obj.通道集合[i].报警上限,
                            ldLow = obj.通道集合[i].报警下限;
                        strTmpRoute = strTmpRoute.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_RouteUnit") + "}", obj.通道集合[i].度量单位);
                        // The limits are strict. With an upper limit of 30, a value of 30.0 leaves
                        // the alarm state blank, while 30.1 reads as over the limit.
                        if (rtVals[i].Val > ldUp)
                        {
                            strTmpRoute = strTmpRoute.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_AlarmState") + "}",
                                GUIPublic.rm.GetString("TXT_MSG_OVERUPLIMIT"));
                        }
                        else if (rtVals[i].Val < ldLow)
                        {
                            strTmpRoute = strTmpRoute.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_AlarmState") + "}",
                                GUIPublic.rm.GetString("TXT_MSG_BELOWLowerLIMIT"));
                        }
                        else
                        {
                            strTmpRoute = strTmpRoute.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_AlarmState") + "}", "");
                        }
                    }
                    // 模板中通道进行实际替换
                    strMsg = strMsg.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_Route") + i.ToString() + "}", strTmpRoute);
                }
                // The loop only replaces indices below the channel count, so a two-channel device
                // leaves {T2} in the text; here it becomes a space. Higher leftovers such as {T3}
                // are not touched.
                if (strMsg.IndexOf("{" + GUIPublic.rm.GetString("TXT_MSG_Route") + "2}") >= 0)
                {
                    strMsg = strMsg.Replace("{" + GUIPublic.rm.GetString("TXT_MSG_Route") + "2}", " ");
                }
                //---------------------------------------------------------------------
                //保存信息
                insertRow["邮件内容"] = strMsg;

                //添加到表中
                dtDataFile.Rows.Add(insertRow);
                // Returns 1 on success; every failure surfaces as an exception instead.
                return 1;

            }
            catch (Exception e)
            {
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
                // Prohibiting DTDs and clearing the resolver stop the file from pulling in
                // external entities or documents.
                settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(filename, settings))
                {
                    // ReadSchema takes column names and types from the inline schema that
                    // SaveToXml writes with WriteSchema.
                    dsdata.ReadXml(reader, XmlReadMode.ReadSchema);
                }
                // The caller gets a copy of the DataSet, and Init copies its first table once
                // more.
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
                // A DataTable can belong to only one DataSet. Adding dtDataFile itself would tie
                // it to this DataSet and make the next save's Add fail, so a copy is added
                // instead.
                ds.Tables.Add(dtDataFile.Copy());
                // WriteXml replaces any existing file of that name. The inline schema lets
                // ReadFromXml restore the typed columns.
                ds.WriteXml(asFileName, XmlWriteMode.WriteSchema);

                // The clear runs only after the write succeeds, so an exception keeps the rows.
                // Once cleared, unsent rows also leave the send queue, since GetNextNeedSendMsg
                // only searches this table.
                dtDataFile.Rows.Clear();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }// end of function


        public long GetNextNeedSendMsg(ref string asMsg)
        {
            try
            {
                // Only records collected within the last 23 hours are offered, so an older alarm
                // is never mailed, even if it was never sent.
                DateTime dt = DateTime.Now.Subtract(new TimeSpan(23, 0, 0));	// 23小时内的有效
                // The filter keeps rows not yet sent successfully and tried fewer than two times.
                // For example, a row with count 1, flag false and collected two hours ago
                // qualifies; after a second failed try its count is 2 and it drops out.
                DataRow[] drs = dtDataFile.Select("发送标志 = false AND 发送次数 < 2 AND 采集时间 > '" + dt.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                if (drs.Length > 0)
                {
                    DataRow dr = drs[0];
                    asMsg = dr["邮件内容"].ToString();
                    // The record number is the key that SetRecordSendedCnt needs to report the
                    // outcome.
                    return long.Parse(dr["记录序号"].ToString());
                }
                // With no candidate, the method returns an empty text and -1, a number no record
                // uses because numbering starts at 1.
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
            // Find uses the primary key on 记录序号 and returns null for a number no longer in the
            // table, for example one cleared by a save. Callers should pass a number just returned
            // by GetNextNeedSendMsg.
            DataRow dr = dtDataFile.Rows.Find(alRecordIndex);
            long llCntOld = long.Parse(dr["发送次数"].ToString());
            // The count rises on every attempt, whether it succeeded or not; at 2 the row stops
            // being offered.
            dr["发送次数"] = ++llCntOld;
            //第一次发送成功的邮件，需要记录信息
            if (abSuccess)
            {
                // A success sets the flag, so the row is skipped in later searches even with an
                // attempt left.
                dr["发送标志"] = true;
            }
            else
            {
                dr["发送标志"] = 0;
            }
            // The Int32 column converts the stored long, so the value reads back as int: 1 after
            // the first try, 2 after the second.
            return (int)dr["发送次数"];
        }

        /// <summary>
        /// 初始化记录文件结构
        /// </summary>
        /// <param name="dt"></param>
        //			序号	SN	场所	温度上限	温度下限	温度2上限	温度2下限	湿度上限	湿度下限	气压上限	气压下限	时间	温度	温度2	湿度	气压	CO2
        private void InitDataFileTable(ref DataTable dt)
        {
            // Rows are cleared even when the columns already exist.
            dt.Rows.Clear();
            // Columns are built only once, so a table that already has a schema keeps it.
            if (dt.Columns.Count > 0) return;

            //记录序号字段
            System.Data.DataColumn dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Int32");
            dataCol.ColumnName = "记录序号";
            dataCol.ReadOnly = true;
            dataCol.Unique = true;
            // Auto-increment numbers rows from 1, and this column becomes the primary key below.
            // Rows.Find and the -1 "none" value of GetNextNeedSendMsg both rely on this.
            dataCol.AutoIncrement = true;
            dataCol.AutoIncrementSeed = 1;
            dt.Columns.Add(dataCol);

            //仪器编号字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.String");
            dataCol.ColumnName = "仪器编号";
            dataCol.ReadOnly = true;
            dataCol.Unique = false;
            dataCol.AutoIncrement = false;
            dt.Columns.Add(dataCol);

            //场所字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.String");
            dataCol.ColumnName = "场所";
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //温度Up字段
            dataCol = new DataColumn();
            // Limit columns are Decimal while value columns are Double, so the table converts each
            // limit Insert assigns to Decimal.
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "温度上限";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //温度Low字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "温度下限";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //温度2Up字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "温度2上限";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //温度2Low字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "温度2下限";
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
            dataCol.ColumnName = "湿度上限";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //湿度Low字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "湿度下限";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //气压UP字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "气压上限";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            //气压Low字段
            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.Decimal");
            dataCol.ColumnName = "气压下限";
            dataCol.AutoIncrement = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            dataCol = new DataColumn();
            dataCol.DataType = System.Type.GetType("System.DateTime");
            // Holds each record's sample time, which GetBegTime, NeedSave and the send filter all
            // read.
            dataCol.ColumnName = "采集时间";
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            dt.Columns.Add(dataCol);

            dataCol = new DataColumn();
            // Value columns take their names from the enum text so Insert can address them by
            // channel type. Renaming an enum member changes the column name Insert looks for.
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

            dataCol = new DataColumn();
            // 差压 has its own value column, even though Insert writes its limits into the 气压 limit
            // columns.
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
            dataCol.ColumnName = "发送次数";
            dataCol.DataType = System.Type.GetType("System.Int32");
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            // New rows start with zero attempts, which is where the "< 2" send filter counts from.
            dataCol.DefaultValue = 0;
            dt.Columns.Add(dataCol);

            //发送标志
            dataCol = new DataColumn();
            dataCol.ColumnName = "发送标志";
            dataCol.DataType = System.Type.GetType("System.Boolean");
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            // The default 0 converts to false, so a new row counts as unsent.
            dataCol.DefaultValue = 0;
            dt.Columns.Add(dataCol);

            //生成的邮件
            dataCol = new DataColumn();
            dataCol.ColumnName = "邮件内容";
            dataCol.DataType = System.Type.GetType("System.String");
            dataCol.AutoIncrement = false;
            dataCol.ReadOnly = false;
            dataCol.Unique = false;
            dataCol.DefaultValue = 0;
            dt.Columns.Add(dataCol);


            DataColumn[] PrimaryKeys = new DataColumn[1];
            PrimaryKeys[0] = dt.Columns["记录序号"];
            // The primary key on the record number is what lets Rows.Find work in
            // SetRecordSendedCnt.
            dt.PrimaryKey = PrimaryKeys;

        }// end of function

    }
}
