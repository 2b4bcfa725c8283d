/*
 * Lists the network recorders held by a NetFileManager in one details-mode ListView and keeps the
 * two in step. The constructor builds the designer layout and then calls Init, which adds nine
 * columns and adds one row per record loaded from the data file. The dialog-driven add, modify and
 * delete methods, and ResetDataFile, change the list and the data file together and then save the
 * file as XML. Rows are found by the serial text in sub-item 1. The ListView's selection change
 * and double-click are passed on as RowFocusChanged and RowDoubleClicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace BelvoRia.Controls
{
	public class uoNetList : System.Windows.Forms.UserControl
	{
        
        /// <summary>
        /// InitializeComponent must run first because Init fills lvDSRList, which exists only after
        /// it. Init's return value is ignored here, so a data file that yields no table leaves a
        /// list with headers and no rows.
        /// </summary>
        public uoNetList()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();			
            
            Init();
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only an explicit Dispose releases the components container; a finalizer call goes
			// straight to the base class.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvDSRList = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// lvDSRList
			// 
			this.lvDSRList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvDSRList.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(134)));
			this.lvDSRList.FullRowSelect = true;
			this.lvDSRList.Location = new System.Drawing.Point(0, 0);
			this.lvDSRList.MultiSelect = false;
			this.lvDSRList.Name = "lvDSRList";
			this.lvDSRList.Size = new System.Drawing.Size(224, 448);
			this.lvDSRList.TabIndex = 0;
			this.lvDSRList.View = System.Windows.Forms.View.Details;
			this.lvDSRList.DoubleClick += new System.EventHandler(this.lvDSRList_DoubleClick);
			this.lvDSRList.SelectedIndexChanged += new System.EventHandler(this.lvDSRList_SelectedIndexChanged);
			// 
			// uoNetList
			// 
			this.Controls.Add(this.lvDSRList);
			this.Name = "uoNetList";
			this.Size = new System.Drawing.Size(224, 448);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Sub-item 0 holds the 1-based row number and 1 the serial that every lookup compares.
		/// They are followed by place, IP, port and LAN user, with the three alarm flags in
		/// sub-items 6 to 8.
		/// </summary>
		private System.Windows.Forms.ListView lvDSRList;
		private System.ComponentModel.Container components = null;


        #region RowFocusChanged     "聚焦改变后触发"
		/// <summary>
		/// Backing delegate for RowFocusChanged. It stays null until a handler is added, which is
		/// why the raising code tests it first.
		/// </summary>
		private System.EventHandler RowFocusChangedEvent;		
		public event System.EventHandler RowFocusChanged
		{ 

			// Synchronized locks on this control instance, so handlers added or removed from
			// different threads are not lost.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add 
			{
				RowFocusChangedEvent +=   value; 
			} 

			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove 
			{ 
				RowFocusChangedEvent -= value; 
			} 
		}
		#endregion
        #region RowDoubleClicked   "双击某行触发"
        /// <summary>
        /// Backing delegate for RowDoubleClicked, guarded the same way as RowFocusChanged.
        /// </summary>
        private System.EventHandler RowDoubleClickedEvent;
        public event System.EventHandler RowDoubleClicked
        {

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                RowDoubleClickedEvent += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                RowDoubleClickedEvent -= value;
            }
        }
        #endregion



        /// <summary>
        /// Holds the records behind the list. Each method that changes rows through a dialog, and
        /// ResetDataFile, also changes this object and saves it with SaveToXml to the path from
        /// GetNetDSRFileName.
        /// </summary>
        NetFileManager  netDataFile = new NetFileManager(); //记录仪文件列表，系统启动加载到列表，对系统中的网络记录仪进行管理、设置

        #region 初始化         "初始化函数"

        /// <summary>
        /// Returns 0 only when GetNetDSRList gives null, after the columns are added but before any
        /// row. Otherwise it returns 1, even when an exception was caught and shown; rows added
        /// before the failure stay listed.
        /// </summary>
        public int Init()
        {
            try
            {
                lvDSRList.Items.Clear();

                lvDSRList.View = System.Windows.Forms.View.Details;
                // The nine headers come from the resource manager in GUIPublic. Their order
                // matches the sub-item order that AddRow writes and ModifyRow reads.
                lvDSRList.Columns.Add(GUIPublic.rm.GetString("TXT_NETLIST_NUM"), 50, HorizontalAlignment.Left);		//序号
                lvDSRList.Columns.Add(GUIPublic.rm.GetString("TXT_NETLIST_SN"), 100, HorizontalAlignment.Left);		//唯一标识
                lvDSRList.Columns.Add(GUIPublic.rm.GetString("TXT_NETLIST_NAME"), 80, HorizontalAlignment.Left);		//记录仪名称
                lvDSRList.Columns.Add(GUIPublic.rm.GetString("TXT_NETLIST_IP"), 80, HorizontalAlignment.Left);			//IP地址
                lvDSRList.Columns.Add(GUIPublic.rm.GetString("TXT_NETLIST_PORT"), 80, HorizontalAlignment.Left);			//端口号
                lvDSRList.Columns.Add(GUIPublic.rm.GetString("TXT_NETLIST_LANUSER"), 80, HorizontalAlignment.Left);	//网络用户
                lvDSRList.Columns.Add(GUIPublic.rm.GetString("TXT_NETLIST_USESMSALARM"), 80, HorizontalAlignment.Left);		//启用短信
                lvDSRList.Columns.Add(GUIPublic.rm.GetString("TXT_NETLIST_USESOUNDALARM"), 80, HorizontalAlignment.Left);		//启用声卡
                lvDSRList.Columns.Add(GUIPublic.rm.GetString("TXT_NETLIST_USEMAILALARM"), 80, HorizontalAlignment.Left);		//启用邮件

                netDataFile.Init();

                //载入配置文件
                System.Data.DataTable dt = netDataFile.GetNetDSRList();
                // The loaded table is handed to netDataFile, so later Insert, Delete and Modify
                // calls work on the same rows that get listed.
                if (dt != null)
                    netDataFile.SetDataFile(dt);
                else
                    return 0;

                string strSN, strSpace;
                string strIP, strPort, strLANUserName;

                int iSmsAlarm, iSoundAlarm, iMailAlarm;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Column names must match the table exactly; a missing column throws, and the
                    // catch below ends the load.
                    strSN = dt.Rows[i]["序列"].ToString();
                    strSpace = dt.Rows[i]["场所"].ToString();

                    strIP = dt.Rows[i]["IP地址"].ToString();
                    strPort = dt.Rows[i]["端口号"].ToString();
                    strLANUserName = dt.Rows[i]["网络用户"].ToString();

                    // Alarm flags go through text and then Convert.ToInt32, so a cell of "1" lists
                    // as 1. An empty or non-numeric cell throws FormatException and stops the loop
                    // at that row.
                    iSmsAlarm = Convert.ToInt32(dt.Rows[i]["启用短息"].ToString());
                    iSoundAlarm = Convert.ToInt32(dt.Rows[i]["启用声卡"].ToString());
                    iMailAlarm = Convert.ToInt32(dt.Rows[i]["启用邮件"].ToString());


                    // Uses the eight-value overload, so each loaded row gets all nine cells that
                    // ModifyRow reads.
                    AddRow(strSN, strSpace,strIP,strPort,strLANUserName, iSmsAlarm,iSoundAlarm,iMailAlarm);
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            return 1;
        }
        #endregion 

        #region ClearRows   "清空所有行"
        public void ClearRows()
        {
            lvDSRList.Items.Clear();
        }
        #endregion
        #region AddRow      "列出指定的记录仪信息"
        /// <summary>
        /// 列出指定的记录仪信息
        /// </summary>
        /// <param name="sn">记录仪SN</param>
        /// <param name="space">场所</param>
        public void AddRow(string sn, string space)
        {
            // This short form fills only the number, serial and place cells; the later columns
            // have no cells for such a row.
            ListViewItem item;
            // The row number is the count before adding plus one, so with three rows listed the
            // new row shows "4"; DeleteRow renumbers to keep this sequence.
            int iCount = lvDSRList.Items.Count + 1;

            item = lvDSRList.Items.Add(iCount.ToString());
            item.SubItems.Add(sn);
            item.SubItems.Add(space);
            
        }

        /// <summary>
        /// 通讯类型文本
        /// </summary>
        /// <param name="eCommMode"></param>
        /// <returns></returns>
        private string GetCommModeText(CommMode eCommMode)
        {
            // Any CommMode other than LAN, SerialPort or USB maps to the empty string.
            string strReturn = "";
            if (eCommMode == CommMode.LAN)
            {
                strReturn = "LAN";
            }
            else if (eCommMode == CommMode.SerialPort)
            {
                strReturn = "COM";
            }     
            else if (eCommMode == CommMode.USB)
            {
                strReturn = "USB";
            }    

            return strReturn;
        }

        /// <summary>
        /// 列出指定的LAN记录仪信息
        /// </summary>
        /// <param name="sn">记录仪序列</param>
        /// <param name="space">场所</param>
        /// <param name="strIP">记录仪IP地址</param>
        /// <param name="strPort">记录仪端口号</param>
        /// <param name="strNetUser">记录仪网络用户</param>
        /// 

        public void AddRow(string sn, string space,string strIP,string strPort, string strNetUser)
        {
            // Five-value form: fills cells 0 to 5 and gives the row no cells for the three alarm
            // columns.
            ListViewItem item;
            int iCount = lvDSRList.Items.Count + 1;

            item = lvDSRList.Items.Add(iCount.ToString());
            item.SubItems.Add(sn);
            item.SubItems.Add(space);
            item.SubItems.Add(strIP);
            item.SubItems.Add(strPort); 
            item.SubItems.Add(strNetUser);
        }
        /// <summary>
        /// Full form used by Init, AddDSR and ResetDataFile. The flags are written as their decimal
        /// text, so 0 and 1 show as "0" and "1".
        /// </summary>
        public void AddRow(string sn, string space, string strIP, string strPort, string strNetUser,int iSmsAlarm, int iSoundAlarm, int iMailAlarm)
        {
            ListViewItem item;
            int iCount = lvDSRList.Items.Count + 1;

            item = lvDSRList.Items.Add(iCount.ToString());
            item.SubItems.Add(sn);
            item.SubItems.Add(space);
            item.SubItems.Add(strIP);
            item.SubItems.Add(strPort);
            item.SubItems.Add(strNetUser);

            item.SubItems.Add(iSmsAlarm.ToString());
            item.SubItems.Add(iSoundAlarm.ToString());
            item.SubItems.Add(iMailAlarm.ToString()); 
        }
        #endregion
        #region GetCount    "取得记录数"
        /// <summary>
        /// 取得已列出记录仪的总数
        /// </summary>
        /// <returns></returns>
        public int GetCount()
        {
            return lvDSRList.Items.Count;
        }
        #endregion
        #region DeleteRow   "删除指定的行"

        /// <summary>
        /// 根据指定的记录仪序列删除相应的行
        /// </summary>
        /// <param name="sn">记录仪序列</param>
        public void DeleteRow(string sn)
        {
            // -1 means not found. Only the first row whose serial matches is removed before the
            // search stops, so a serial listed twice keeps its later row.
            int iIndex=-1;
            for (int i = 0; i < lvDSRList.Items.Count; i++)
            {
                if (lvDSRList.Items[i].SubItems[1].Text == sn)
                {
                    iIndex=i;
                    lvDSRList.Items.Remove(lvDSRList.Items[iIndex]);
                    break;
                }
            }

            if (iIndex == -1) return;

            // Only rows from the removed position on need new numbers. With rows 1 to 4 and the
            // second removed, the rows now at indices 1 and 2 get "2" and "3".
            for (int i = iIndex; i < lvDSRList.Items.Count; i++)
            {
                lvDSRList.Items[i].Text = (i + 1).ToString();
            }
        }

        #endregion
        #region ModifyRow   "修改指定的行信息"
        /// <summary>
        /// 修改指定序列号的记录仪信息
        /// </summary>
        /// <param name="index">行索引</param>
        /// <param name="avItem">列表对象</param>
        public void ModifyRow(int index, ListViewItem avItem)
        {
            // index must be a valid row, and both items need at least nine sub-items, or the
            // indexer throws ArgumentOutOfRangeException. Cell 0, the row number, is left
            // unchanged.
            ListViewItem item = lvDSRList.Items[index];

            item.SubItems[1].Text = avItem.SubItems[1].Text;
            item.SubItems[2].Text = avItem.SubItems[2].Text;
            item.SubItems[3].Text = avItem.SubItems[3].Text;
            item.SubItems[4].Text = avItem.SubItems[4].Text;
            item.SubItems[5].Text = avItem.SubItems[5].Text;
            item.SubItems[6].Text = avItem.SubItems[6].Text;
            item.SubItems[7].Text = avItem.SubItems[7].Text;
            item.SubItems[8].Text = avItem.SubItems[8].Text;

        }
        #endregion
        #region SelectRow   "选择指定的行"

        /// <summary>
        /// 选择指定的记录仪序列的行
        /// </summary>
        /// <param name="sn">记录仪序列</param>
        public void SelectRow(string sn)
        {
            // Only the first matching row is selected; an unknown serial leaves the selection as
            // it was.
            for (int i = 0; i < lvDSRList.Items.Count; i++)
            {
                if (lvDSRList.Items[i].SubItems[1].Text == sn)
                {
                    lvDSRList.SelectedItems.Clear();
                    lvDSRList.Items[i].Selected = true;
                    return;
                }

            }
        }
        #endregion
        #region AlarmRow    "报警指定的记录仪序列"
        /// <summary>
        /// 报警指定序列的记录仪
        /// </summary>
        /// <param name="sn">记录仪序列</param>
        /// <param name="isAlarm">是否报警</param>
        public void AlarmRow(string sn,bool isAlarm)
        {
            // Like SelectRow, it moves the selection to the first matching row. It then paints
            // that row red while alarming and back to black otherwise; an unknown serial changes
            // nothing.
            for (int i = 0; i < lvDSRList.Items.Count; i++)
            {
                if (lvDSRList.Items[i].SubItems[1].Text == sn)
                {
                    lvDSRList.SelectedItems.Clear();
                    lvDSRList.Items[i].Selected = true;
                    if (isAlarm) lvDSRList.Items[i].ForeColor = Color.Red;
                    else lvDSRList.Items[i].ForeColor = Color.Black;
                    return;
                }
            }
        }

        #endregion
        #region 当前选择项

        /// <summary>
        /// 当前列表控件选择的行项目
        /// </summary>
        /// <returns></returns>
        public ListViewItem GetSelectedItem()
        {
            // MultiSelect is false, so at most one item is selected; null means nothing is
            // selected.
            if (lvDSRList.SelectedItems.Count > 0)
                return lvDSRList.SelectedItems[0];
            else
                return null;
        }

        /// <summary>
        /// 取得当前选中的记录仪序列
        /// </summary>
        /// <returns></returns>
        public string GetSelectedSN()
        {
            // Gives the empty string, not null, when nothing is selected.
            ListViewItem item = GetSelectedItem();
            if (item != null)
            {
                return item.SubItems[1].Text;
            }
            return "";
        }
        #endregion
        #region IsExists    "判断指定序列是否存在"
        /// <summary>
        /// 判断序列号是否已经存在
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public bool IsExists(string sn)
        {
            // Linear search over sub-item 1 using C# string equality, which is ordinal and
            // case-sensitive, so "ab" and "AB" count as different serials.
            for (int i = 0; i < lvDSRList.Items.Count; i++)
            {
                if (lvDSRList.Items[i].SubItems[1].Text == sn)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region IsDuple     "重复添加检测"

        /// <summary>
        /// 重复添加检测
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public bool IsDuple(string sn)
        {
            // Counts every match instead of stopping at the first. The result is true only when
            // the serial appears in two or more rows, so a single row holding it, such as one just
            // edited, gives false.
            int iCount=0;
            for (int i = 0; i < lvDSRList.Items.Count; i++)
            {
                if (lvDSRList.Items[i].SubItems[1].Text == sn)
                {
                    iCount++;
                }
            }

            if(iCount>1) return true;
            else return false;
        }
        #endregion


        /// <summary>
        /// Handlers receive the inner ListView as sender, not this control, and the same holds for
        /// RowDoubleClicked below.
        /// </summary>
        private void lvDSRList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // SelectRow and AlarmRow also raise this by setting Selected.
            if (RowFocusChangedEvent != null)
                RowFocusChangedEvent(sender, e);
        }

        private void lvDSRList_DoubleClick(object sender, EventArgs e)
        { 
            if (RowDoubleClickedEvent != null)
                RowDoubleClickedEvent(sender, e);
        }
     
        #region 操作按钮

        /// <summary>
        /// 添加记录仪
        /// </summary>
        public DSRIDInfo AddDSR()
        {
            // Every exception, including the duplicate-serial one below, goes back to the caller,
            // so in that case nothing is listed, inserted or saved.
            try
            {
                frmDSRSN frm = new frmDSRSN();
                frm.SN = "";
                frm.Space = "";
                // Mode 1 opens the dialog for adding, with serial and place cleared above.
                frm.SetShowMode(1);

                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The duplicate check runs against the listed rows, before anything reaches
                    // the data file.
                    if (IsExists(frm.SN))
                    {
                        throw new Exception("您输入的记录仪序列已经存在!");
                    }

                    DSRIDInfo PDSRID = new DSRIDInfo();
                    PDSRID.SN = frm.SN;
                    PDSRID.Space = frm.Space;
                    PDSRID.strIP = frm.IP;
                    PDSRID.strPort = frm.PORT;
                    PDSRID.strLANUserName = frm.LANUser;



                    PDSRID.m_bUseSmsAlarm = frm.useSMSAlarm;
                    PDSRID.m_bUseSoundAlarm = frm.useSoundAlarm;
                    PDSRID.m_bUseMailAlarm = frm.useMailAlarm;


                    // The row goes into the list first, then the record into netDataFile, and the
                    // file is written last so it holds the inserted record.
                    AddRow( PDSRID.SN, PDSRID.Space, PDSRID.strIP, PDSRID.strPort, PDSRID.strLANUserName,PDSRID.m_bUseSmsAlarm, PDSRID.m_bUseSoundAlarm, PDSRID.m_bUseMailAlarm);
                    
                    netDataFile.Insert(PDSRID);
                    netDataFile.SaveToXml(netDataFile.GetNetDSRFileName());

                    return PDSRID;
                }
                // Null tells the caller that the dialog closed without OK.
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 删除记录仪
        /// </summary>
        public string DeleteDSR()
        {
            try
            {
                // Returns the empty string when nothing is selected or the user answers No, so
                // only a non-empty result means a row was deleted.
                ListViewItem item = GetSelectedItem();
                if (item == null)
                {
                    MessageBox.Show(GUIPublic.rm.GetString("TXT_MSG_SELECT_LINE"));
                    return "";
                }

                DialogResult dr = MessageBox.Show(GUIPublic.rm.GetString("TXT_MSG_DELETE_SELECTDSR"), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.No) return "";

                // The serial is read before DeleteRow removes the item.
                string strSN = item.SubItems[1].Text;

                DeleteRow(strSN);
                // The same serial removes the record from netDataFile, and the save that follows
                // writes the deletion to the file.
                netDataFile.Delete(strSN);
                netDataFile.SaveToXml(netDataFile.GetNetDSRFileName());
                return strSN;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 修改记录仪
        /// </summary>
        public DSRIDInfo ModifyDSR()
        {
            try
            {
                ListViewItem item = GetSelectedItem();
                if (item == null)
                {
                    MessageBox.Show(GUIPublic.rm.GetString("TXT_MSG_SELECT_LINEForModify"));
                    return null;
                }

                frmDSRSN frm;
                DSRIDInfo PDSRID = new DSRIDInfo();


                //网络记录仪配置弹出窗口
                frm = new frmDSRSN();
                // Mode 2 opens the dialog for editing. The record is fetched by the selected row's
                // serial before the dialog can change that serial.
                frm.SetShowMode(2);
                frm.SN = item.SubItems[1].Text;
                PDSRID = netDataFile.GetRow(frm.SN);//取得旧记录仪对象

                // A listed row with no matching record in netDataFile is reported, and nothing
                // changes.
                if (PDSRID == null)
                {
                    MessageBox.Show(GUIPublic.rm.GetString("TXT_MSG_SELECTDSRNotExist"));
                    return null;
                }

                // Pre-fills the dialog from the stored record.
                frm.SetDSRIDInfo(PDSRID);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The selected row's cells are overwritten in place from the dialog, in the
                    // same order as the columns.
                    item.SubItems[1].Text = frm.SN;
                    item.SubItems[2].Text = frm.Space;
                    item.SubItems[3].Text = frm.IP;
                    item.SubItems[4].Text = frm.PORT;
                    item.SubItems[5].Text = frm.LANUser;

                    item.SubItems[6].Text = frm.useSMSAlarm.ToString();
                    item.SubItems[7].Text = frm.useSoundAlarm.ToString();
                    item.SubItems[8].Text = frm.useMailAlarm.ToString();





                    // The record returned by GetRow is updated field by field, including
                    // eCommMode, which has no column in the list.
                    PDSRID.SN = frm.SN;
                    PDSRID.Space = frm.Space;

                    PDSRID.strIP = frm.IP;
                    PDSRID.strPort = frm.PORT;
                    PDSRID.eCommMode = frm.ENUMCommMode;
                    PDSRID.strLANUserName = frm.LANUser;

                    PDSRID.m_bUseSmsAlarm = frm.useSMSAlarm;
                    PDSRID.m_bUseSoundAlarm = frm.useSoundAlarm;
                    PDSRID.m_bUseMailAlarm = frm.useMailAlarm;


                    ModifyRow(item.Index, item);
                    // Modify receives the updated record and the save writes it. The caller gets
                    // that record, or null when the dialog was cancelled.
                    netDataFile.Modify(PDSRID);
                    netDataFile.SaveToXml(netDataFile.GetNetDSRFileName());
                    return PDSRID;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region 数据文件管理

        #region 重新数据文件
        /// <summary>
        /// 根据指定的表重置数据文件
        /// </summary>
        /// <param name="dt"></param>
        public void ResetDataFile(System.Data.DataTable dt)
        {
            /*添加列表显示*/

            lvDSRList.Items.Clear();
            // Both the list and the rows in netDataFile are emptied before rebuilding, so only
            // rows of dt remain; dt must not be null.
            netDataFile.RowsClear();


            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DSRIDInfo PDSRID = new DSRIDInfo();
                System.Data.DataRow dr = dt.Rows[i];
                PDSRID.SN = dr["序列"].ToString();
                PDSRID.Space = dr["场所"].ToString();
                PDSRID.strIP = dr["IP地址"].ToString();
                PDSRID.strPort = dr["端口号"].ToString();
                PDSRID.strLANUserName = dr["网络用户"].ToString();
                // These are unboxing casts, so each alarm column must hold Int32 values. Any other
                // type, or DBNull, throws InvalidCastException, which this method does not catch.
                PDSRID.m_bUseSmsAlarm = (int)dr["启用短息"];
                PDSRID.m_bUseSoundAlarm = (int)dr["启用声卡"];
                PDSRID.m_bUseMailAlarm = (int)dr["启用邮件"];

               
                //列出对应的记录仪列表
                AddRow(PDSRID.SN, PDSRID.Space,PDSRID.strIP,PDSRID.strPort,PDSRID.strLANUserName, PDSRID.m_bUseSmsAlarm, PDSRID.m_bUseSoundAlarm, PDSRID.m_bUseMailAlarm);
            }
            
            
            /*同步数据文件*/
            netDataFile.SetDataFile(dt);
            // SetDataFile above hands dt to netDataFile, and this save writes it as XML.
            netDataFile.SaveToXml(netDataFile.GetNetDSRFileName());
        }
        #endregion

        #region 取得数据文件
        public System.Data.DataTable GetDataFile()
        {
            return netDataFile.GetDataFile();
        }
        #region 保存数据文件
        /// <summary>
        /// Saves netDataFile to the same path that every editing method uses, without touching the
        /// list.
        /// </summary>
        public void SaveDataFile()
        {
            netDataFile.SaveToXml(netDataFile.GetNetDSRFileName());
        }
        #endregion
        #endregion
        #endregion
        #region 取得指定行记录仪信息
        /// <summary>
        /// Looks the record up by position in netDataFile, unlike ModifyDSR, which looks it up by
        /// serial.
        /// </summary>
        public DSRIDInfo GetRow(int i)
        {
            return netDataFile.GetRow(i);
        } 
        #endregion
    }
}
