/*
 * Keeps user accounts in a three-column string DataTable: the name as the unique primary key, the
 * password, and the level as a number in text. The table is stored as an XML file with its schema,
 * with password and level encrypted on save and decrypted on load. Init sets the file path under
 * the startup folder's DSRTree\Config and builds the empty table once. GetUserInfoTable loads the
 * file, or seeds a default administrator when the file is missing or empty. Login checks and
 * password changes reload from the file, while Insert and AlterUser change memory only until
 * SaveToXml. LINESEG and LINE are plain value structs: two POINT ends, and three doubles.
 */
using System;
using System.Text;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using DORMETRO.Encrypt;

namespace BelvoRia
{
    /// <summary>
    /// Holds the segment's ends s and e exactly as passed.
    /// </summary>
    public struct LINESEG    
    {
        public  POINT s  ;
        public  POINT e ;
        public LINESEG(POINT a, POINT b)
        { s = a; e = b;}   
        } ;

        /// <summary>
        /// Holds the three doubles a, b and c exactly as passed.
        /// </summary>
        public struct LINE    
        {
        public  double a;
        public  double b;
        public double c;
        public LINE(double d1, double d2, double d3)
        { a = d1; b = d2; c = d3;}
        } ;

    #region 数据文件处理
    public class UserInfoFileManager
    {
        //数据文件
        private string UserFileName;
        /// <summary>
        /// Holds passwords and levels as plain text between calls. SaveToXml encrypts it only
        /// around the write, and GetUserInfoTable and SetUserInfoTable replace it with a copy.
        /// </summary>
        private DataTable dtUserInfoDataFile = new DataTable();
        /// <summary>
        /// Set once Init succeeds; later Init calls return 0 at once without rebuilding the path or
        /// clearing the table.
        /// </summary>
        private bool IsActived = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UserInfoFileManager()
        { }

        //返回行数
        public int RowCount()
        {
            return dtUserInfoDataFile.Rows.Count;
        }
        //返回文件路径及名称
        public string GetFilelName()
        {
            return UserFileName;
        }
        //清理
        public void RowsClear()
        {
            dtUserInfoDataFile.Rows.Clear();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public int Init()
        {
            try
            {
                if (IsActived) return 0;

                string strPath = Path.Combine(System.Windows.Forms.Application.StartupPath, "DSRTree\\Config");
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
                // UserFileName is what GetUserInfoTable checks and reads. SaveToXml writes the
                // same path with its extension changed to .dat.
                UserFileName = Path.Combine(strPath, GUIPublic.UserSettingsFileName);

                InitDataFileTable();
                IsActived = true;
                return 0;
            }
            catch (Exception ex)
            {
                // Any failure, including the directory creation, is rethrown as a plain Exception
                // whose message is the localized prefix followed by the original message.
                throw new Exception(GUIPublic.rm.GetString("EXP_DAT_InitDatafileFailed") + ex.Message);
            }
        }

        //移除
        public int Remove(string strUserName)
        {
            // Returns 1 and rewrites the file at once when a name in column 0 matches exactly,
            // case-sensitive. Returns 0 when nothing matches. The name is the primary key, so at
            // most one row can match.
            int iRet = 0;
            try
            {
                for (int i = 0; i < dtUserInfoDataFile.Rows.Count; i++)
                {
                    string strName = (string)dtUserInfoDataFile.Rows[i][0];
                    if (strUserName == strName)
                    { //找到记录
                        dtUserInfoDataFile.Rows.RemoveAt(i);
                        //保存文件
                        SaveToXml(UserFileName);
                        return 1;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return iRet;
        }

        //插入
        public int Insert(UserLoginInfo UserInfoVal)
        {
            try
            {
                // The row exists only in memory until SaveToXml. A duplicate name breaks the
                // unique key, so Rows.Add throws and the error is rethrown with its message. The
                // level is stored as its numeric value in text, so a level valued 1 is stored as
                // "1".
                DataRow dr = dtUserInfoDataFile.NewRow();
                dr["用户名称"] = UserInfoVal.userName;
                dr["用户密码"] = UserInfoVal.UserPwd;
                dr["用户身份"] = ((int)UserInfoVal.UserLevel).ToString();
                dtUserInfoDataFile.Rows.Add(dr);
                return 1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //数据从XML文件中读取
        public DataSet ReadFromXml(string filename)
        {
            try
            {
                DataSet ds = new DataSet();
                // ReadSchema takes the column names and types from the schema that SaveToXml
                // writes into the file.
                ds.ReadXml(filename, XmlReadMode.ReadSchema);

                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(GUIPublic.rm.GetString("EXP_DAT_ReadFromXMLFailed") + ex.Message);
            }
        }

        /// <summary>
        /// 是否有效的用户
        /// </summary>
        /// <param name="strUserName"></param>
        /// <param name="strPwd"></param>
        /// <returns></returns>
        public bool IsValidateUser(string strUserName, string strPwd, ref UserLoginInfo UserInfo)
        {
            // Reloads the table from the file on every call, which replaces rows that were
            // inserted but not saved. A user matches only when both name and password are equal.
            // The level text is parsed back with Convert.ToInt32, and the loop stops at the first
            // match. Any error is shown in a message box and false is returned.
            bool blnflag = false;
            try
            {
                dtUserInfoDataFile.Clear();
                dtUserInfoDataFile = GetUserInfoTable();
                for (int i = 0; i < dtUserInfoDataFile.Rows.Count; i++)
                {
                    string strName, strPsw = "", strlevel;
                    strName = (string)dtUserInfoDataFile.Rows[i][0];
                    strPsw = (string)dtUserInfoDataFile.Rows[i][1];

                    if (strUserName == strName && strPsw == strPwd)
                    { //找到记录
                        blnflag = true;
                        strlevel = (string)dtUserInfoDataFile.Rows[i][2];
                        UserInfo.UserLevel = (UserAccountType)Convert.ToInt32(strlevel);
                        UserInfo.userName = strName;
                        UserInfo.UserPwd = strPsw;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
            return blnflag;
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="strUserName"></param>
        /// <param name="strPwd"></param>
        /// <param name="strNewPwd"></param>
        /// <returns></returns>
        public bool AlterUser(string strUserName, string strPwd, string strNewPwd)
        {
            // Reloads from the file and changes the password of the first row where both name and
            // old password match. The change stays in memory until SaveToXml is called.
            bool blnflag = false;
            try
            {
                dtUserInfoDataFile.Clear();
                dtUserInfoDataFile = GetUserInfoTable();
                for (int i = 0; i < dtUserInfoDataFile.Rows.Count; i++)
                {
                    string strName, strPsw = "";
                    strName = (string)dtUserInfoDataFile.Rows[i][0];
                    strPsw = (string)dtUserInfoDataFile.Rows[i][1];

                    if (strUserName == strName && strPsw == strPwd)
                    { //找到记录
                        blnflag = true;
                        dtUserInfoDataFile.Rows[i][1] = strNewPwd;
                        break;
                    }
                }

            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
                return blnflag;
            }
            return blnflag;
        }

        /// <summary>
        /// 检测用户是否存在
        /// </summary>
        /// <param name="strUserName"></param>
        /// <returns></returns>
        public bool IsUserExitst(string strUserName)
        {
            try
            {
                // Checks the table as it is in memory now, without reloading the file.
                for (int i = 0; i < dtUserInfoDataFile.Rows.Count; i++)
                {
                    string strName = (string)dtUserInfoDataFile.Rows[i][0];

                    if (strUserName == strName)
                    { //找到记录
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
                return false;
            }
            return false;
        }
        /// <summary>
        /// 对用户密码进行安全加密
        /// </summary>
        public void SecurityUserPwd()
        {
            // Encrypts each password and level in place. A second call would encrypt the values
            // again, so each call is paired with UnSecurityUserPwd, as SaveToXml does.
            Encrypt encry = new Encrypt();

            for (int i = 0; i < dtUserInfoDataFile.Rows.Count; i++)
            {
                string strPsw = (string)dtUserInfoDataFile.Rows[i]["用户密码"];
                dtUserInfoDataFile.Rows[i]["用户密码"] = encry.EncryptString(strPsw);

                string strLevel = (string)dtUserInfoDataFile.Rows[i]["用户身份"];
                dtUserInfoDataFile.Rows[i]["用户身份"] = encry.EncryptString(strLevel);
            }
        }

        /// <summary>
        /// 对用户密码进行解密
        /// </summary>
        public void UnSecurityUserPwd()
        {
            Encrypt encry = new Encrypt();

            for (int i = 0; i < dtUserInfoDataFile.Rows.Count; i++)
            {
                string strPsw = (string)dtUserInfoDataFile.Rows[i]["用户密码"];
                dtUserInfoDataFile.Rows[i]["用户密码"] = encry.DecryptString(strPsw);

                string strLevel = (string)dtUserInfoDataFile.Rows[i]["用户身份"];
                dtUserInfoDataFile.Rows[i]["用户身份"] = encry.DecryptString(strLevel);
            }
        }

        //数据保存到XML文件-加密
        public void SaveToXml(string asFileName)
        {
            try
            {
                //对用户密码进行安全加密
                DataSet ds = new DataSet();//Copy后使用
                ds.Tables.Add(dtUserInfoDataFile.Copy());
                // Encrypts the live table in place; the copy added below holds the encrypted
                // values and is what gets written.
                SecurityUserPwd();

                //临时先加密到内存中保存基础数据
                ds.Clear();
                ds = new DataSet();
                ds.Tables.Add(dtUserInfoDataFile.Copy());

                //==加密==
                string strFileName = Path.GetFileNameWithoutExtension(asFileName);
                string strPath = Path.GetDirectoryName(asFileName);
                string strSaveFileName = Path.Combine(strPath, strFileName);
                ds.WriteXml(strSaveFileName + ".dat", XmlWriteMode.WriteSchema);
                //内存中的数据恢复明文，再次保存不会重复加密
                UnSecurityUserPwd();
            }
            catch (Exception ex)
            {
                throw new Exception(GUIPublic.rm.GetString("EXP_DAT_SaveXMLFailed") + ex.Message);
            }
        }

        #region 私有函数

        //初始化文件数据集合
        private void InitDataFileTable()
        {
            // Rows are cleared on every call, but the columns and key are created only the first
            // time.
            dtUserInfoDataFile.Rows.Clear();

            if (dtUserInfoDataFile.Columns.Count > 0)
            { //已经创建表了
                return; //
            }
            DataColumn dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "用户名称"; //列名
            dc.ReadOnly = true;		//只读
            // Together with the primary key set below, this makes a duplicate name fail on add.
            // ReadOnly means a name cannot be edited once its row is in the table.
            dc.Unique = true;		//惟一
            dtUserInfoDataFile.Columns.Add(dc);
            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "用户密码"; //列名
            dc.AutoIncrement = false;		//自增长列
            dc.ReadOnly = false;		//只读
            dc.Unique = false;		//惟一
            dtUserInfoDataFile.Columns.Add(dc); //加入到列集合

            dc = new DataColumn();
            dc.DataType = System.Type.GetType("System.String");
            dc.ColumnName = "用户身份"; //列名
            dc.AutoIncrement = false;		//自增长列
            dc.ReadOnly = false;		//只读
            dc.Unique = false;		//惟一
            dtUserInfoDataFile.Columns.Add(dc); //加入到列集合

            //设置主键列
            DataColumn[] dcKeys = new DataColumn[1];
            dcKeys[0] = dtUserInfoDataFile.Columns["用户名称"];
            dtUserInfoDataFile.PrimaryKey = dcKeys;
        }

        #endregion

        public DataTable GetUserInfoTable()
        {
            // With no file, one administrator account with a built-in name and password is added
            // to the current table and saved, and that table is returned.
            if (!File.Exists(UserFileName))
            {
                UserLoginInfo UserInfo = new UserLoginInfo();
                UserInfo.UserLevel = UserAccountType.ENUM_ACCOUNT_ADMIN;
                UserInfo.userName = "Admin";
                UserInfo.UserPwd = "123456";
                this.Insert(UserInfo);
                this.SaveToXml(UserFileName);
                return dtUserInfoDataFile;
            }
            DataSet ds = ReadFromXml(UserFileName);
            // A file with no tables gives null, and the in-memory table is left unchanged.
            if (ds.Tables.Count > 0)
            {
                DataTable dt = ds.Tables[0];
                if (dt.Rows.Count <= 0)
                {
                    UserLoginInfo UserInfo = new UserLoginInfo();
                    UserInfo.UserLevel = UserAccountType.ENUM_ACCOUNT_ADMIN;
                    UserInfo.userName = "Admin";
                    UserInfo.UserPwd = "123456";
                    this.Insert(UserInfo);
                    this.SaveToXml(UserFileName);
                    // The table just saved holds the default account; the empty one read stays
                    // unused.
                    return dtUserInfoDataFile;
                }

                dtUserInfoDataFile.Clear();
                // The copy's columns come from the file's schema, not from InitDataFileTable.
                dtUserInfoDataFile = dt.Copy();

                // Values read from the file are encrypted, so they are decrypted here and the
                // table holds plain text.
                UnSecurityUserPwd();
                return dtUserInfoDataFile;
            }
            else
                return null;
        }

        public void SetUserInfoTable(DataTable dt)
        {
            // Stores a copy, so later edits to the caller's table do not reach this one.
            dtUserInfoDataFile = dt.Copy();
        }
    }
    #endregion
}
