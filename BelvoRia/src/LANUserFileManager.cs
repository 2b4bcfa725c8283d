/*
 * Keeps an in-memory table of network users, each a name, a password and a serial, and saves it to
 * or loads it from an XML file under the application's startup folder. Init must run first: it
 * fixes the file path and builds the three string columns, and does both only once. Insert,
 * Delete, Modify and GetRow work on that table and find users by exact name, first match only.
 * SaveToXml writes a copy with passwords encrypted, and GetLANUserList reads the file back into a
 * new, decrypted table that SetDataFile can take in.
 */
using System;
using System.Data;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using DORMETRO.Encrypt;

namespace BelvoRia
{
    public class LANUserFileManager
    {
        public LANUserFileManager()
        {
        }

        private DataTable dtLANUserList = new DataTable();

        private string isLANUserFileName;


        /// <summary>
        /// Set once Init has succeeded; later Init calls return 0 at once and keep the rows.
        /// </summary>
        private bool IsActived = false;
        public int RowCount()
        {
            return dtLANUserList.Rows.Count;
        }


        /// <summary>
        /// 数据列清除
        /// </summary>
        public void RowsClear()
        {
            dtLANUserList.Rows.Clear();
        }


        public int Init()
        {
            try
            {
                if (IsActived) return 0;
                string saveBaseFilePath = Path.Combine(Application.StartupPath, @"DSRTree\NetFile");
                // The folder is created when missing, so the list file under it can be written
                // later.
                if (!Directory.Exists(saveBaseFilePath))
                {
                    Directory.CreateDirectory(saveBaseFilePath);
                }
                isLANUserFileName = Path.Combine(saveBaseFilePath, "NetUserList.xml");

                InitDataFileTable();
                IsActived = true;
                return 0;
            }
            catch (Exception eD)
            {
                // The error is rethrown with only the inner message attached; IsActived stays
                // false, so Init can be tried again.
                throw new Exception("初始化数据文件类失败！" + "\n" + eD.Message);
            }
        }


        private void InitDataFileTable()
        {
            dtLANUserList.Rows.Clear();
            // Columns are built only once; a second call only empties the rows.
            if (dtLANUserList.Columns.Count > 0) return;

            DataColumn pColumn = new DataColumn();
            pColumn.DataType = System.Type.GetType("System.String");
            pColumn.ColumnName = "用户名称";
            pColumn.Unique = false;
            dtLANUserList.Columns.Add(pColumn);

            pColumn = new DataColumn();
            pColumn.DataType = System.Type.GetType("System.String");
            pColumn.ColumnName = "密码";
            pColumn.Unique = false;
            dtLANUserList.Columns.Add(pColumn);

            pColumn = new DataColumn();
            pColumn.DataType = System.Type.GetType("System.String");
            pColumn.ColumnName = "DSR序列号";
            pColumn.Unique = false;
            dtLANUserList.Columns.Add(pColumn);
          
        }

        public int Insert(LANUserIDInfo userInfo)
        {
            try
            {
                // Names are not checked for duplicates: a second row with the same name is added,
                // and name lookups then see only the first one.
                DataRow dr = dtLANUserList.NewRow();
                dr["用户名称"] = userInfo.strUserName;
                dr["密码"] = userInfo.strUserPWD;
                dr["DSR序列号"] = userInfo.DSRSN;
                dtLANUserList.Rows.Add(dr);
                return 1;
            }
            catch (Exception e)
            {
                throw new Exception("插入数据失败！" + "\n" + e.Message);
            }
        }


        public int Delete(string asName)
        {
            try
            {
                for (int i = 0; i < dtLANUserList.Rows.Count ; i++)
                {
                    // Exact, case-sensitive comparison on the user-name column; only the first
                    // match is removed, giving 1, and -1 means no row matched.
                    if (dtLANUserList.Rows[i]["用户名称"].ToString() == asName)
                    {
                        dtLANUserList.Rows.RemoveAt(i);
                        return 1;
                    }
                }
                return -1;
            }
            catch (Exception e)
            {
                throw new Exception("删除数据失败！" + "\n" + e.Message);
            }
        }

      
        public int Modify(LANUserIDInfo aoInfo)
        {
            try
            {
                for (int i = 0; i < dtLANUserList.Rows.Count ; i++)
                {
                    if (dtLANUserList.Rows[i]["用户名称"].ToString() == aoInfo.strUserName)
                    {
                        // The name is the lookup key, so writing it back leaves it as it was; only
                        // password and serial actually change.
                        DataRow dr = dtLANUserList.Rows[i];
                        dr["用户名称"] = aoInfo.strUserName;
                        dr["密码"] = aoInfo.strUserPWD;
                        dr["DSR序列号"] = aoInfo.DSRSN;
                        return 1;
                    }
                }
                return -1;
            }
            catch (Exception e)
            {
                throw new Exception("修改数据失败！" + "\n" + e.Message);
            }
        }

        public LANUserIDInfo GetRow(string asUserName)
        {
            try
            {
                for (int i = 0; i < dtLANUserList.Rows.Count ; i++)
                {
                    if (dtLANUserList.Rows[i]["用户名称"].ToString() == asUserName)
                    {
                        return GetRow(i);
                       
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                throw new Exception("修改数据失败！" + "\n" + e.Message);
            }
        }

        public LANUserIDInfo GetRow(int i)
        {
            try
            {
                LANUserIDInfo lanUser = new LANUserIDInfo();
                // An index outside the rows makes the indexer throw, and that comes back wrapped
                // in a new exception.
                DataRow dr = dtLANUserList.Rows[i];
                lanUser.strUserName =  dr["用户名称"].ToString();
                lanUser.strUserPWD = dr["密码"].ToString();
                lanUser.DSRSN = dr["DSR序列号"].ToString();
                return lanUser;
            }
            catch (Exception e)
            {
                throw new Exception("取数据失败！" + "\n" + e.Message);
            }
        }


        /// <summary>
        /// 将XML文件中的数据读入数据集
        /// </summary>
        /// <param name="filename">文件名</param>
        /// <returns>读取的数据集</returns>
        public DataSet ReadFromXml(string filename)
        {
            try
            {
                DataSet ds = new DataSet();
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTD processing is forbidden and no resolver is set, so the reader does not fetch
                // external entities.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(filename, settings))
                {
                    // ReadSchema uses the inline schema that SaveToXml writes, so the columns come
                    // back with their names and string types.
                    ds.ReadXml(reader, XmlReadMode.ReadSchema);
                }
                return ds;
            }
            catch (Exception e)
            {
                throw new Exception("从XML读取网络版数据失败！" + "\n" + e.Message);
            }
        }

        /// <summary>
        /// 以XML格式保存
        /// </summary>
        /// <param name="asFileName">文件名</param>
        public void SaveToXml(string asFileName)
        {
            try
            {
                DataSet ds = new DataSet();
                // The encryption is done on a copy, so the live table keeps plain passwords after
                // saving.
                DataTable dt = dtLANUserList.Copy();
                // The passwords go to the file encrypted (GetLANUserList decrypts them).
                Encrypt encry = new Encrypt();
                foreach (DataRow dr in dt.Rows)
                    dr["密码"] = encry.EncryptString(dr["密码"].ToString());
                ds.Tables.Add(dt);
                // WriteSchema puts the schema in the file, which ReadFromXml needs for
                // XmlReadMode.ReadSchema.
                ds.WriteXml(asFileName, XmlWriteMode.WriteSchema);
            }
            catch (Exception e)
            {
                throw new Exception("保存XML失败！" + "\n" + e.Message);
            }
        }

        public void SetDataFile(DataTable dt)
        {
            // A copy is stored, so later changes to the caller's table do not reach this list.
            dtLANUserList = dt.Copy();
        }

        public DataTable GetDataFile()
        {
            // The live table is returned, not a copy: changes made to it change the list.
            return dtLANUserList;
        }
        /// <summary>
        /// 加载网络用户列表
        /// </summary>
        public DataTable GetLANUserList()
        {
            // Before Init the path is null and File.Exists gives false, so null comes back; null
            // also means the file is missing or holds no table.
            if (!File.Exists(isLANUserFileName)) return null;
            DataSet ds = ReadFromXml(isLANUserFileName);
            if (ds.Tables.Count <= 0) return null;
            DataTable tb = ds.Tables[0];
            // Passwords are stored encrypted as in the user file. A list saved before that holds
            // them as plain text, which DecryptString refuses; they are taken as they are.
            Encrypt encry = new Encrypt();
            foreach (DataRow dr in tb.Rows)
            {
                try { dr["密码"] = encry.DecryptString(dr["密码"].ToString()); }
                catch { }
            }
            // A copy is returned and the manager's own table is not replaced; SetDataFile is what
            // loads a table into it.
            return tb.Copy();
        }

        public string GetLANUserFileName()
        {
            return isLANUserFileName;
        }
    }
}
