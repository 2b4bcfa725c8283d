/*
 * Keeps an in-memory table of device records keyed by the 序列 text column and moves it to and from
 * XML files that carry an embedded schema. Init must run first: it creates a DSRTree\NetFile
 * folder under the startup path, fixes the path of NetDSRList.xml and builds the table's columns;
 * later calls return at once. Insert, Modify, Delete and GetRow work on rows matched by that
 * serial string, converting between DataRow and DSRIDInfo. SaveToXml writes a copy of the table,
 * GetNetDSRList reads the fixed file back as a separate table, and SetDataFile swaps in a copy of
 * a caller's table.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace BelvoRia
{
	public class NetFileManager
	{
        /// <summary>
        /// Full path of NetDSRList.xml, set by Init and null until then, so GetNetDSRFileName
        /// returns null and GetNetDSRList finds no file before Init has run.
        /// </summary>
        private string isNetDSRFileName;

        private DataTable dtDSRList = new DataTable();
        private DataTable dtMobile = new DataTable();

        /// <summary>
        /// Becomes true only after Init has finished, so repeat calls skip rebuilding the folder
        /// and table.
        /// </summary>
        private bool IsActived = false;

		public NetFileManager()
		{
            
        }
        public int RowCount()
        { 
            return dtDSRList.Rows.Count;
        }
        public void RowsClear()
        { 
            dtDSRList.Rows.Clear();
        }
        /// <summary>
		/// 初始化数据文件
		/// </summary>
		public int Init()
		{
			try
			{
                if (this.IsActived)
					return 0;

                string sDSRTreeSaveDir = Path.Combine(Application.StartupPath,"DSRTree\\NetFile");//二代网络版用
				if (!Directory.Exists(sDSRTreeSaveDir))
				{
					// CreateDirectory also creates any missing parent, so the DSRTree folder need
					// not exist beforehand.
					Directory.CreateDirectory(sDSRTreeSaveDir);
				}

				this.isNetDSRFileName = Path.Combine(sDSRTreeSaveDir,"NetDSRList.xml");

                this.InitDataFileTable();
				this.IsActived = true;
				return 0;
			}
			catch(Exception err)
			{
				// Any failure is rethrown as a plain Exception carrying only the inner message, so
				// the original type and stack trace are lost and IsActived stays false.
				throw new Exception("初始化数据文件类失败！\n" + err.Message);
			}
		}
        
        /// <summary>
		/// 初始化数据文件
		/// </summary>
		private void InitDataFileTable()
		{
            //-----------------------------------------------------------------
            // 初始化终端设备列表
            dtDSRList.Rows.Clear();
            // Rows are cleared before this check, so a second call empties the table while keeping
            // its columns and key.
            if (dtDSRList.Columns.Count > 0)//如果已经创建，则直接返回。
                return;
            // Builds fourteen columns in a fixed order: serial and place as strings, six Decimal
            // limits in upper/lower pairs, address, port and user as strings, then three Int32
            // flags; Insert, Modify and GetRow rely on these exact names and types.
            DataColumn dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "序列";
            // Unique on the serial makes adding a second row with an existing serial throw a
            // ConstraintException.
            dc.Unique = true;
            dtDSRList.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "场所";
            dc.AutoIncrement = false;
            dc.Unique = false;
            dtDSRList.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Decimal");
            dc.ColumnName = "温度上限";
            dc.AutoIncrement = false;
            dc.Unique = false;
            dtDSRList.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Decimal");
            dc.ColumnName = "温度下限";
            dc.AutoIncrement = false;
            dc.Unique = false;
            dtDSRList.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Decimal");
            dc.ColumnName = "湿度上限";
            dc.AutoIncrement = false;
            dc.Unique = false;
            dtDSRList.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Decimal");
            dc.ColumnName = "湿度下限";
            dc.AutoIncrement = false;
            dc.Unique = false;
            dtDSRList.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Decimal");
            dc.ColumnName = "气压上限";
            dc.AutoIncrement = false;
            dc.Unique = false;
            dtDSRList.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Decimal");
            dc.ColumnName = "气压下限";
            dc.AutoIncrement = false;
            dc.Unique = false;
            dtDSRList.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "IP地址";
            dc.AutoIncrement = false;
            dc.Unique = false;
            dtDSRList.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "端口号";
            dc.AutoIncrement = false;
            dc.Unique = false;
            dtDSRList.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "网络用户";
            dc.AutoIncrement = false;
            dc.Unique = false;
            dtDSRList.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Int32");
            dc.ColumnName = "启用短息";
            dc.AutoIncrement = false;
            dc.Unique = false;
            dtDSRList.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Int32");
            dc.ColumnName = "启用声卡";
            dc.AutoIncrement = false;
            dc.Unique = false;
            dtDSRList.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.Int32");
            dc.ColumnName = "启用邮件";
            dc.AutoIncrement = false;
            dc.Unique = false;
            dtDSRList.Columns.Add(dc);
    
            // Making the serial the primary key also disallows null in that column.
            DataColumn[] PrimaryColumnDSR = new DataColumn[1];
            PrimaryColumnDSR[0] = dtDSRList.Columns["序列"];
            dtDSRList.PrimaryKey = PrimaryColumnDSR;
        }
        public int Insert(DSRIDInfo aoInfo)
        {
            try
            {
                // NewRow follows the table's current columns, so without Init having run the named
                // assignments below throw.
                DataRow dr = dtDSRList.NewRow();
                dr["序列"] = aoInfo.SN;
                dr["场所"] = aoInfo.Space;
                dr["温度上限"] = aoInfo.TUplimit;
                dr["温度下限"] = aoInfo.TLowlimit;
                dr["湿度上限"] = aoInfo.HUplimit;
                dr["湿度下限"] = aoInfo.HLowlimit;
                dr["气压上限"] = aoInfo.AUplimit;
                dr["气压下限"] = aoInfo.ALowlimit;
                dr["IP地址"] = aoInfo.strIP;
                dr["端口号"] = aoInfo.strPort;
                dr["网络用户"] = aoInfo.strLANUserName;

                dr["启用短息"] = aoInfo.m_bUseSmsAlarm;
                dr["启用声卡"] = aoInfo.m_bUseSoundAlarm;
                dr["启用邮件"] = aoInfo.m_bUseMailAlarm;
                // Rows.Add is where a duplicate serial is rejected; that error is rewrapped below,
                // and 1 is returned only on success.
                dtDSRList.Rows.Add(dr);
                return 1;
            }
            catch (System.Exception e)
            {
                throw new System.Exception("插入数据失败！\n" + e.Message);
            }

        }
        public int Delete(string asSN)
        {
            try
            {
                // Linear scan comparing each serial as text; only the first match is removed
                // outright, returning 1, while -1 means no row had that serial.
                for (int i = 0; i < dtDSRList.Rows.Count; i++)
                {
                    if (dtDSRList.Rows[i]["序列"].ToString() == asSN)
                    {
                        dtDSRList.Rows.RemoveAt(i);
                        return 1;
                    }
                }
                return -1;
            }
            catch (System.Exception e)
            {
                throw new System.Exception("删除数据失败！\n" + e.Message);
            }

        }
        public int Modify(DSRIDInfo aoInfo)
        {
            try
            {
                for (int i = 0; i < dtDSRList.Rows.Count; i++)
                {
                    // Because the row is found by SN, every field except the serial can change;
                    // writing the same SN back leaves the key as it was.
                    if (dtDSRList.Rows[i]["序列"].ToString() == aoInfo.SN)
                    {
                        DataRow dr = dtDSRList.Rows[i];
                        dr["序列"] = aoInfo.SN;
                        dr["场所"] = aoInfo.Space;
                        dr["温度上限"] = aoInfo.TUplimit;
                        dr["温度下限"] = aoInfo.TLowlimit;
                        dr["湿度上限"] = aoInfo.HUplimit;
                        dr["湿度下限"] = aoInfo.HLowlimit;
                        dr["气压上限"] = aoInfo.AUplimit;
                        dr["气压下限"] = aoInfo.ALowlimit;
                        dr["IP地址"] = aoInfo.strIP;
                        dr["端口号"] = aoInfo.strPort;
                        dr["网络用户"] = aoInfo.strLANUserName;

                        dr["启用短息"] = aoInfo.m_bUseSmsAlarm;
                        dr["启用声卡"] = aoInfo.m_bUseSoundAlarm;
                        dr["启用邮件"] = aoInfo.m_bUseMailAlarm;
                        return 1;
                    }
                }
                return -1;
            }
            catch (System.Exception e)
            {
                throw new System.Exception("修改数据失败！\n" + e.Message);
            }
        }
        /// <summary>
        /// Finds the first row with this serial and converts it through GetRow(int); returns null
        /// when no row matches.
        /// </summary>
        public DSRIDInfo GetRow(string asSN)
        {
            try
            {
                for (int i = 0; i < dtDSRList.Rows.Count; i++)
                {
                    if (dtDSRList.Rows[i]["序列"].ToString() == asSN)
                    {
                        return GetRow(i);
                    }
                }
                return null;
            }
            catch (System.Exception e)
            {
                throw new System.Exception("修改数据失败！\n" + e.Message);
            }
        
        }
        /// <summary>
        /// The index must lie in 0 to RowCount() - 1; an out-of-range index throws and is rewrapped
        /// with the message below.
        /// </summary>
        public DSRIDInfo GetRow(int i)
        {
            try
            {
                DSRIDInfo loInfo = new DSRIDInfo();
                DataRow dr = dtDSRList.Rows[i];
                loInfo.SN = dr["序列"].ToString();
                loInfo.Space = dr["场所"].ToString();
                // Direct decimal casts throw when a cell holds DBNull, which can happen for a
                // table loaded through SetDataFile with an empty limit.
                loInfo.TUplimit = (decimal)dr["温度上限"];
                loInfo.TLowlimit = (decimal)dr["温度下限"];
                loInfo.HUplimit = (decimal)dr["湿度上限"];
                loInfo.HLowlimit = (decimal)dr["湿度下限"];
                loInfo.AUplimit = (decimal)dr["气压上限"];
                loInfo.ALowlimit = (decimal)dr["气压下限"];
                loInfo.strIP = dr["IP地址"].ToString();
                loInfo.strPort = dr["端口号"].ToString();
                loInfo.strLANUserName = dr["网络用户"].ToString();
                // Flags are read through their text form, so a stored 1 becomes "1" and then 1; an
                // empty cell gives an empty string, which Convert.ToInt32 rejects with a
                // FormatException.
                loInfo.m_bUseSmsAlarm = Convert.ToInt32(dr["启用短息"].ToString());
                loInfo.m_bUseSoundAlarm = Convert.ToInt32(dr["启用声卡"].ToString());
                loInfo.m_bUseMailAlarm = Convert.ToInt32(dr["启用邮件"].ToString());
                return loInfo;
            }
            catch (System.Exception e)
            {
                throw new System.Exception("取数据失败！\n" + e.Message);
            }

        }
            
        /// <summary>
        /// 从XML文件读取数据 
        /// </summary>
        /// <param name="filename">要读取的数据文件名</param>
        public DataSet ReadFromXml(string filename)
		{
			try
			{
				DataSet dsTemp = new DataSet();
                XmlReaderSettings settings = new XmlReaderSettings();
                // Prohibiting DTDs and clearing the resolver stop the reader from processing
                // document type declarations or fetching external resources while loading.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(filename, settings))
                {
                    // ReadSchema applies the inline schema that SaveToXml writes, so columns such
                    // as the Decimal limits come back with their declared types rather than as
                    // strings.
                    dsTemp.ReadXml(reader, XmlReadMode.ReadSchema);
                }
				return dsTemp;
			}
			catch(Exception e)
			{
				throw new System.Exception("从XML读取网络版数据失败！\n"+e.Message);
			}

        }
       
        /// <summary>
		/// 保存为XML格式
		/// </summary>
		/// <param name="asFileName"></param>
		public void SaveToXml(string asFileName)
		{
			try
			{
                DataSet dsTemp = new DataSet();
                // A copy is added because a DataTable can belong to only one DataSet; adding
                // dtDSRList itself would fail once it already belongs to another one.
                dsTemp.Tables.Add(dtDSRList.Copy());
                // WriteSchema embeds the column definitions alongside the rows, which ReadFromXml
                // needs to restore the types.
                dsTemp.WriteXml(asFileName, XmlWriteMode.WriteSchema);
			}
			catch(Exception err)
			{
                throw new System.Exception("保存XML失败！\n" + err.Message);
			}
		}

        public void SetDataFile(DataTable dt)
        {
            // The field is replaced by a copy, so later edits here leave the caller's table
            // untouched; GetRow still expects the copy's columns to carry the names built by
            // InitDataFileTable.
            dtDSRList = dt.Copy();
        }
        public DataTable GetDataFile()
        {
            // Returns the live table rather than a copy, so changes made by the caller show up in
            // later Insert, Modify, GetRow and SaveToXml calls.
            return dtDSRList;
        }
        public DataTable GetNetDSRList()
        {
            // Returns null when no file has been saved at the fixed path yet, and likewise when
            // the loaded DataSet holds no tables.
            if (!File.Exists(isNetDSRFileName))
                return null;

            DataSet dsTemp = ReadFromXml(isNetDSRFileName);
            if (dsTemp.Tables.Count <= 0)
               return null;
            // Copy gives the caller a table that belongs to no DataSet, so it can be added to
            // another DataSet without error.
            return dsTemp.Tables[0].Copy(); 

        }
        public string GetNetDSRFileName()
        { 
            return this.isNetDSRFileName;
        }
	}
}
