/*
 * Merges the recorder's downloaded data files, one folder at a time. ProcessMergeFiles visits each
 * immediate subfolder of the download root. In each folder, the .dsrf data files whose names fall
 * in the configured time range are read in name order. Each one is read through the Collector
 * deserialized from its .dsrpp companion, and all their rows are appended into one DataSet that is
 * written back as a single merged .dsrf. Only when that succeeds are the matching .dsrpp files
 * merged into one whose 记录结束时间 comes from the last file. After each merge the source files are
 * moved into a per-folder subdirectory of the configured merge result path, while the merged
 * output stays in the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Windows.Forms;

namespace BelvoRia
{

    /// <summary>
    /// Holds no state of its own; every call reads the time range and the result path afresh from
    /// BaseTerm.dsrterm.settings, so a change to those settings applies to the next run.
    /// </summary>
    public class CFileMergeHelp
    {
        #region Member Variable

        #endregion
        #region Constructor

        public CFileMergeHelp()
        {
        }
        #endregion

        #region Serializable

        /// <summary>
        /// Serializes obj with BinaryFormatter into fName, creating or overwriting it and denying
        /// other openers while writing; returns true once Serialize returns.
        /// </summary>
        private bool SaveCollectorToFile(string fName, Collector obj)
        {
            System.Runtime.Serialization.IFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            Stream s;
            s = new FileStream(fName, FileMode.Create, FileAccess.Write, FileShare.None);
            f.Serialize(s, obj);

            //Close the stream
            s.Close();
            return true;
        }
        /// <summary>
        /// Opens the file for shared reading and deserializes a Collector, with CollectorBinder set
        /// as the Binder so type resolution during deserialization goes through it; the finally
        /// closes the stream whether deserialization succeeds or throws, and any exception still
        /// reaches the caller.
        /// </summary>
        private Collector ReadCollectorFromFile(string fName)
        {
            Stream s;
            s = new FileStream(fName, FileMode.Open, FileAccess.Read, FileShare.Read);

            try
            {
                System.Runtime.Serialization.IFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                f.Binder = new CollectorBinder();
                return (Collector)f.Deserialize(s);
            }
            finally
            {
                s.Close();
            }
        }
        #endregion
        /// <summary>
        /// 处理或合并文件流程主程序：
        /// 1：读取所有文件夹
        /// 2：进入每一个文件夹处理
        /// </summary>
        public void ProcessMergeFiles()
        {
            // Only the immediate subfolders of the download root are merged; files lying directly
            // in the root are never touched.
            string path = GUIPublic.GetRootPath(DSRPathType.Download);

            DirectoryInfo dir = new DirectoryInfo(path);
            List<DirectoryInfo> directList = GetDirectList(dir);
            if (directList.Count > 0)
            {
                foreach (DirectoryInfo rec in directList)
                {
                    if (rec != null)
                        ProcessDirMergeFiles(rec);
                }
            }
        }
        /// <summary>
        /// 处理每一个具体文件夹下的所有文件
        /// </summary>
        /// <param name="dir">传入当前处理的文件目录</param>
        /// <returns></returns>
        private void ProcessDirMergeFiles(DirectoryInfo dir)
        {
            // The parameter files are merged and moved only when the data files were.
            if (ProcessDirMergeDsrfFiles(dir))
                ProcessDirMergeDsrppFiles(dir);
        }

        /// <summary>
        /// Builds the move target as strMergeFileResultPath plus the last segment of the file's
        /// folder, separator included: a file in ...\Download\X goes to strMergeFileResultPath +
        /// "\X". The folder is created when missing; if creating it throws, the fixed path "c:" is
        /// returned instead.
        /// </summary>
        private string GetSavedFilePath(FileInfo fo)
        {
            BaseTerm.CommBaseTermSettings settings = BaseTerm.dsrterm.settings;
            int i = fo.DirectoryName.LastIndexOf(Path.DirectorySeparatorChar);
            string strPath = settings.strMergeFileResultPath;
            if (i != -1)
                strPath += fo.DirectoryName.Substring(i);
            try
            {
                if (!Directory.Exists(strPath)) Directory.CreateDirectory(strPath);
            }
            catch (Exception ee) { strPath = "c:"; }
            return strPath;
        }
        /// <summary>
        /// 处理一个文件下的所有.dsrf文件
        /// </summary>
        /// <param name="dir"></param>
        private bool ProcessDirMergeDsrfFiles(DirectoryInfo dir)
        {
            BaseTerm.CommBaseTermSettings settings = BaseTerm.dsrterm.settings;
            DateTime dtBegin = DateTime.Parse(settings.strFileBeginTime);
            DateTime dtEnd = DateTime.Parse(settings.strFileEndTime);
            DataSet dsOut = null;
            List<FileInfo> fileList;
            fileList = SortDirectFile(dir, ".dsrf");
            // With zero or one matching file there is nothing to merge, so the folder is left as
            // it is and true is returned, which still lets the .dsrpp step run.
            if (fileList.Count > 1)
            {
                FileInfo fo;
                bool ok = true;
                foreach (FileInfo rec in fileList)
                {
                    fo = rec;
                    // The call is placed before && ok so every file is still read after a failure;
                    // the first file that loads becomes the base DataSet and later files are
                    // appended to it.
                    ok = ProcessDirMergeDsrfFiles(fo, ref dsOut) && ok;
                }
                // A file that could not be read or appended leaves the folder as it is: nothing
                // is written or moved, and the user is told.
                if (!ok)
                {
                    LocalMsgBox.ShowEx("MSG_TXT_MergeFailed", dir.FullName);
                    return false;
                }

                // The merged name is the first file's name up to its first '_' plus the last
                // file's name from its '_' onwards: 100_200.dsrf and 300_400.dsrf give
                // 100_400.dsrf. When the first name has no '_', nothing is written, but the files
                // are still moved.
                string strMergedFile = fileList[0].Name;
                string strLastFile = fileList[fileList.Count - 1].Name;
                int index = strMergedFile.IndexOf("_");
                if (index != -1)
                {
                    strMergedFile = strMergedFile.Substring(0, index);
                    index = strLastFile.IndexOf("_");
                    strLastFile = strLastFile.Substring(index);
                    strMergedFile += strLastFile;
                    strMergedFile = fileList[0].DirectoryName + "\\" + strMergedFile;
                    // WriteSchema stores the table schema along with the rows. The merged file is
                    // written into the source folder before the moves, and because it is not in
                    // fileList it stays there.
                    dsOut.WriteXml(strMergedFile, XmlWriteMode.WriteSchema);
                }
                //移动文件到Merge目录
                String strCurPath = GetSavedFilePath(fileList[0]);
                // One try wraps the whole loop, so the first failing move stops the remaining
                // moves and the exception is swallowed; the method still returns true.
                try
                {
                    foreach (FileInfo rec in fileList)
                    {
                        fo = rec;
                        string strFileName = strCurPath + "\\" + fo.Name;
                        fo.MoveTo(strFileName);
                    }
                }
                catch (Exception ex){}
            }
            return true;
        }
        /// <summary>
        /// Runs only after the .dsrf merge of the same folder has succeeded. It picks the .dsrpp
        /// files through the same time filter, merges only the first and last, then moves every
        /// listed .dsrpp file to the same result folder. Any exception, including one from reading
        /// a Collector, ends the step silently.
        /// </summary>
        private void ProcessDirMergeDsrppFiles(DirectoryInfo dir)
        {
            try
            {
                List<FileInfo> fileList = SortDirectFile(dir, ".dsrpp");
                if (fileList.Count > 1)
                {
                    FileInfo fo1 = fileList[0];
                    FileInfo fo2 = fileList[fileList.Count - 1];
                    ProcessDirMergeDsrppFiles(fo1, fo2);
                    String strCurPath = GetSavedFilePath(fileList[0]);
                    foreach (FileInfo rec in fileList)
                    {
                        string strFileName = strCurPath + "\\" + rec.Name;
                        rec.MoveTo(strFileName);
                    }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// The merged Collector is c1 itself, with its 记录结束时间 replaced by that of c2; every other
        /// field, such as 通道集合, comes from the first file. It is saved under the same first-prefix
        /// plus last-suffix name that the .dsrf merge builds, and nothing is written when file1's
        /// name has no '_'.
        /// </summary>
        private void ProcessDirMergeDsrppFiles(FileInfo file1, FileInfo file2)
        {
            string strFileName1 = file1.FullName.Replace(file1.Extension, ".dsrpp");
            string strFileName2 = file2.FullName.Replace(file2.Extension, ".dsrpp");
            Collector c1 = ReadCollectorFromFile(strFileName1);
            Collector c2 = ReadCollectorFromFile(strFileName2);
            Collector objCollector = new Collector();
            objCollector = c1;
            objCollector.记录结束时间 = c2.记录结束时间;

            string strMergedFile = file1.Name;
            string strLastFile = file2.Name;
            int index = strMergedFile.IndexOf("_");
            if (index != -1)
            {
                strMergedFile = strMergedFile.Substring(0, index);
                index = strLastFile.IndexOf("_");
                strLastFile = strLastFile.Substring(index);
                strMergedFile += strLastFile;
                strMergedFile = strMergedFile.Replace(".dsrf", ".dsrpp");
                strMergedFile = file1.DirectoryName + "\\" + strMergedFile;
                SaveCollectorToFile(strMergedFile, objCollector);
            }
        }

        /// <summary>
        /// Reads one .dsrf through a DataFileManager initialised with the Collector from the file's
        /// .dsrpp companion. On the first successful file ds is still null and takes the loaded
        /// DataSet; after that, rows are appended by AppendDataSet. Any exception, such as a
        /// missing companion file, yields false.
        /// </summary>
        private bool ProcessDirMergeDsrfFiles(FileInfo file1, ref DataSet ds)
        {
            bool bOK = false;
            try
            {
                Collector objCollector = new Collector();
                DataFileManager fileMan = new DataFileManager();
                string strFileName = file1.FullName.Replace(file1.Extension, ".dsrpp");
                objCollector = ReadCollectorFromFile(strFileName);
                fileMan.Init(objCollector);
                DataSet ds2 = fileMan.ReadFromXml(file1.FullName);
                if (ds == null)
                {
                    ds = ds2;
                    bOK = true;
                }
                else
                {
                    bOK = AppendDataSet(objCollector, ds2, ref ds);
                }

            }
            catch (Exception EE)
            {
                bOK = false;
            }
            return bOK;
        }
        /// <summary>
        /// 附加数据表方式合并数据集
        /// </summary>
        /// <param name="source"></param>
        /// <param name="dsOut"></param>
        /// <returns></returns>
        private bool AppendDataSet(Collector objCollector, DataSet ds, ref DataSet dsOut)
        {
            bool bOK = false;
            try
            {
                if (ds.Tables[0].Rows.Count < 1) return false;
                //添加数据表1中的记录
                DataTable dtSource = ds.Tables[0];
                DataTable dtDest = dsOut.Tables[0];
                DataRow newRow;
                foreach (DataRow row in dtSource.Rows)
                {
                    newRow = dtDest.NewRow();
                    newRow["记录序号"] = dtDest.Rows.Count  + 1;
                    newRow["采集时间"] = row["采集时间"];
                    for (int i = 0; i < objCollector.通道集合.Count; i++)
                    {
                        string strChType = objCollector.通道集合[i].通道类型.ToString();
                        newRow[strChType] = row[strChType];
                    }
                    dtDest.Rows.Add(newRow);
                }
                //更改数据表2中的记录
                DataTable dtSource2 = ds.Tables[1];
                DataTable dtDest2 = dsOut.Tables[1];
                dtDest2.Columns["结束时间"].ReadOnly = false;
                dtDest2.Rows[0]["结束时间"] = dtSource2.Rows[0]["结束时间"];
                bOK = true;
            }
            catch (Exception EE)
            {
                bOK = false;
            }
            return bOK;
        }
        private bool ProcessDirMergeDsrfFiles(FileInfo file1, FileInfo file2, ref DataSet dsOut)
        {
            try
            {
                Collector objCollector1 = new Collector();
                DataFileManager fileMan1 = new DataFileManager();
                Collector objCollector2 = new Collector();
                DataFileManager fileMan2 = new DataFileManager();

                string strFileName1 = file1.FullName.Replace(file1.Extension, ".dsrpp");
                objCollector1 = ReadCollectorFromFile(strFileName1);
                string strFileName2 = file2.FullName.Replace(file2.Extension, ".dsrpp");
                objCollector2 = ReadCollectorFromFile(strFileName2);

                fileMan1.Init(objCollector1);
                DataSet ds1 = fileMan1.ReadFromXml(file1.FullName);

                fileMan2.Init(objCollector2);
                DataSet ds2 = fileMan2.ReadFromXml(file2.FullName);

                ds1.Merge(ds2, true, MissingSchemaAction.AddWithKey);
                dsOut = ds1;
                return true;
            }
            catch (Exception EE)
            {
                return false;
            }
        }

        /// <summary>
        /// Parses a name of the form begin_end.ext. The text before the first '.' is split at its
        /// first '_' and both halves are converted to double, so "100_200.dsrf" gives 100 and 200.
        /// If a separator is missing or a part does not parse, the ref values stay as the caller
        /// set them.
        /// </summary>
        private void GetDivedTwoTimeString(string strFileName, ref double dbBegin, ref double dbEnd)
        {
            try
            {
                int pos = strFileName.IndexOf('.');
                if (pos == -1) return;
                string strFilterName = strFileName.Substring(0, pos);
                pos = strFilterName.IndexOf("_");
                if (pos == -1) return;
                string strBegin = strFilterName.Substring(0, pos);
                string strEnd = strFilterName.Substring(pos + 1);
                dbBegin = Convert.ToDouble(strBegin);
                dbEnd = Convert.ToDouble(strEnd);
            }
            catch (Exception ee)
            {
            }
        }

        /// <summary>
        /// Lists the directory's files whose extension equals strfileExt exactly and sorts them by
        /// full name through a DataView. A file is kept when either of the two numbers in its name
        /// lies within the configured begin and end, bounds included.
        /// </summary>
        private List<FileInfo> SortDirectFile(DirectoryInfo dir, string strfileExt)
        {
            List<FileInfo> result = new List<FileInfo>(50);
            BaseTerm.CommBaseTermSettings settings = BaseTerm.dsrterm.settings;
            string strBeginTime = settings.strFileBeginTime;
            string strEndTime = settings.strFileEndTime;
            double dbBeginTime = 0;
            double dbEndTime = 0;
            try
            {
                // Stripping '-', ':' and spaces turns each setting into one run of digits to
                // compare with the numbers in the file names; if either value does not parse, both
                // fall back to a fixed range.
                strBeginTime = strBeginTime.Replace("-", "");
                strBeginTime = strBeginTime.Replace(":", "");
                strBeginTime = strBeginTime.Replace(" ", "");

                strEndTime = strEndTime.Replace("-", "");
                strEndTime = strEndTime.Replace(":", "");
                strEndTime = strEndTime.Replace(" ", "");

                dbBeginTime = Convert.ToDouble(strBeginTime);
                dbEndTime = Convert.ToDouble(strEndTime);
            }
            catch (Exception ee)
            {
                dbBeginTime = 20100101000000;
                dbEndTime = 20101231000000;
            }

            #region 对传入的时间参数规范化

            bool bIsContinue = false;

            #endregion

            DataTable dtFileSysinfo = new DataTable("FilesTable");
            dtFileSysinfo.Columns.Add("FileName", typeof(string));
            dtFileSysinfo.Columns.Add("LastUpdated", typeof(DateTime));
            dtFileSysinfo.Columns.Add("FileSystemInfo", typeof(FileInfo));
            DataSet ds = new DataSet("FileList");
            ds.Tables.Add(dtFileSysinfo);
            //create a view for processing
            DataView dv = new DataView(ds.Tables[0]);

            FileInfo filePreview = null;
            foreach (FileInfo fo in dir.GetFiles())
            {
                filePreview = fo;
                if (filePreview.Extension == strfileExt)
                {
                    bIsContinue = true;
                    DataRow aRow;
                    aRow = dtFileSysinfo.NewRow();
                    aRow[0] = filePreview.FullName;
                    aRow[1] = filePreview.LastWriteTime;
                    aRow[2] = fo;
                    dtFileSysinfo.Rows.Add(aRow);
                }
            }
            if (bIsContinue)
            {
                dv.Sort = "FileName ASC";
                for (int i = 0; i < dv.Count; i++)
                {
                    filePreview = (FileInfo)dv[i][2];
                    double dbBOldTime = 0;
                    double dbBNewTime = 0;
                    GetDivedTwoTimeString(filePreview.Name, ref dbBOldTime, ref dbBNewTime);
                    // A file that straddles a bound is kept, because only one of its two numbers
                    // needs to be in range. Names that GetDivedTwoTimeString cannot parse keep 0
                    // and 0, so they are kept only when 0 lies in the range.
                    if ((dbBOldTime >= dbBeginTime && dbBOldTime <= dbEndTime) || (dbBNewTime >= dbBeginTime && dbBNewTime <= dbEndTime))
                    {
                        result.Add(filePreview);
                    }
                }
            }
            return result;
        }

        //获取指定路径下的文件夹序列
        private List<DirectoryInfo> GetDirectList(DirectoryInfo dir)
        {
            // Collects only the immediate subdirectories; deeper levels are not searched.
            List<DirectoryInfo> result = new List<DirectoryInfo>(20);

            foreach (FileSystemInfo fi in dir.GetFileSystemInfos())
            {
                if (fi is DirectoryInfo)
                {
                    result.Add((DirectoryInfo)fi);
                }
            }
            return result;
        }
    }
}
