/*
 * Manages the record-file tree, manual and scheduled downloads of instrument records, and the
 * periodic display of instrument state and live channel values. A manual download starts in
 * menuItemDownload_Click, which pauses timerDSRState by setting its Tag to "Pause" before the
 * transfer. DownFinish later logs the result, rebuilds the Download branch, selects the new file
 * and restarts the timer if the Tag is still "Pause". Timer ticks call ResetDSRState, which reads
 * the instrument over serial or LAN and passes the shared GUIPublic.objDSRState to SetDSRState to
 * enable or disable menus and fill the status bar. Tree menu handlers all act on
 * GUIPublic.SelectedTreeNode, which the MouseDown and AfterSelect handlers keep current. The
 * scheduled path, AutoDownLoadAllDsrRecordData, runs when the clock minute matches the saved
 * schedule and downloads each networked instrument in turn.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Resources.Tools;
using System.Resources;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Text;

using Dundas.Charting.WinControl;

using ZALRERIX.LogBase;


namespace BelvoRia
{
    /// <summary>
    /// @@frmMain 的摘要说明。
    /// </summary>	
	public partial class frmMain : System.Windows.Forms.Form
	{
        #region 文件管理部分
        /// <summary>
        /// 创建收纳夹
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void menuItemCreateFold_Click(object sender, System.EventArgs e)
		{
			// The cast throws if the selected node's Tag is a file. menuFileManger_Popup shows
			// this item only when the selected node's text is the Download branch name.
			DirectoryInfo objInfo = ( DirectoryInfo )(GUIPublic.SelectedTreeNode.Tag);
			Rectangle rect = this.GetClientRectangle();
			frmCreateFold frm = new frmCreateFold();
			// This centres the dialog in the client rectangle. For example, an 800x600 rectangle
			// at the origin and a 300x200 dialog give a location of (250,200).
			frm.Location = new Point( rect.X + (rect.Width-frm.Width)/2 , rect.Y + (rect.Height-frm.Height)/2 );
			DialogResult rValue = frm.ShowDialog();
			if(rValue == DialogResult.OK)
			{
				// The folder name is read from GUIPublic.CreateFoldName only after the dialog
				// returns OK.
				string strNewFoldPath =  Path.Combine( objInfo.FullName , GUIPublic.CreateFoldName ); 
				// An existing folder is reused instead of raising an error. A node is added for it
				// either way.
				if(!Directory.Exists(strNewFoldPath))
				{
					objInfo = Directory.CreateDirectory( strNewFoldPath );
				}
				else objInfo = new DirectoryInfo( strNewFoldPath );
				TreeNode objNode = new TreeNode();
				objNode.Text = GUIPublic.CreateFoldName;
				// These image indexes match the folder nodes built by CreateTree, so new and
				// rebuilt folders look the same.
				objNode.ImageIndex = 1;
				objNode.SelectedImageIndex = 2;
				objNode.Tag = objInfo;
				//创建一个节点
				GUIPublic.SelectedTreeNode.Nodes.Add( objNode );
				GUIPublic.SelectedTreeNode.Expand();
			}			
		}
        /// <summary>
        /// 双击打开图形数据文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeFileFold_DoubleClick(object sender, System.EventArgs e) 
		{
			// Only file nodes open a chart. Double-clicking a folder or the root does nothing
			// here.
			FileSystemInfo objInfo = ( FileSystemInfo )(GUIPublic.SelectedTreeNode.Tag);
			if( objInfo is FileInfo )
			{
				OpenChartView( ( FileInfo )objInfo );
			}
		}

		private void treeFileFold_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// This keeps the shared selection current when the node is chosen with the keyboard.
			// treeFileFold_MouseDown covers mouse clicks.
			GUIPublic.SelectedTreeNode = this.treeFileFold.SelectedNode;
		}
        
		/// <summary>
		/// 下载完成之后的处理动作
		/// </summary>
		/// <param name="dataFileName">记录文件路径</param>
		/// <param name="nDownRowCnt">下载记录数</param>
		public void DownFinish(string dataFileName , int nDownRowCnt)
		{
			// DownLoadOneDsrRecordData reads this count to decide whether to restart recording
			// after a scheduled download.
			m_nDownRowCnt = nDownRowCnt;
			try
			{
				string strFileName = Path.GetFileNameWithoutExtension(dataFileName);

				string strTimeSpan = "";

				string strLogInfo = "本次总共下载了["+nDownRowCnt.ToString()+"]条记录！\r\n";
				// The elapsed time is measured from GUIPublic.dtBegDown, which
				// menuItemDownload_Click sets just before the transfer starts. Only non-zero hour,
				// minute and second parts are added, so 1h 0m 5s becomes "1小时5秒". The Days part is
				// not used, and a download under one second gives an empty string.
				TimeSpan dsp = DateTime.Now.Subtract(GUIPublic.dtBegDown);
				if(dsp.Hours>0)strTimeSpan+=dsp.Hours.ToString()+"小时";
				if(dsp.Minutes>0)strTimeSpan+=dsp.Minutes.ToString()+"分钟";
				if(dsp.Seconds>0)strTimeSpan+=dsp.Seconds.ToString()+"秒";
				strLogInfo += "Total spending:" + strTimeSpan + "\r\n";
				strLogInfo += "Time frame:" + strFileName + "\r\n";
				strLogInfo += "Records interval:" + GUIPublic.objCollector.记录间隔.ToString();
				LogBase.log.WriteLog( strLogInfo  );
				// The resource text holds a "{count}" placeholder, which is replaced with the
				// record count.
				this.sbpComm.Text = GUIPublic.rm.GetString("TXT_PHS_DownData").Replace("{count}", nDownRowCnt.ToString());
				RefreshTree(DSRPathType.Download);
				// The new file's node is found by its name without the extension. SeekNode
				// searches the whole tree depth-first and returns the first node whose text
				// matches exactly.
				TreeNode obj = this.SeekNode( treeFileFold.Nodes , strFileName );
				if(obj != null)
				{
					// 下载后，选中下载的记录文件并显示其数据
					this.treeFileFold.SelectedNode = obj;
					// With the node selected, the query-view handler is reused to show the
					// downloaded data. Its sender and event arguments are passed as null.
					this.menuItemQueryView_Click(null , null);
				}
			}
			finally
			{
				// This runs in finally, so the running flag is cleared and the timer resumed even
				// if logging or rebuilding the tree throws.
				m_nDownLoadCommandRunningFlag = false;
				// The Tag is "Pause" only while a manual download holds the state timer stopped.
				// Setting it back to "Running" stops a later DownFinish from restarting the timer
				// a second time.
				if(timerDSRState.Tag.ToString()=="Pause")
				{
					//需要下载,这里不直接设置timer为允许状态,因为如果下载失败,这里将永不被执行, 直接到最后一句统一处理//
					timerDSRState.Tag = "Running";
					timerDSRState.Start();
				}
                
				// The collector may have been updated during the download, so the property view is
				// refreshed from it.
				this.uoWindow1.SetCollector( GUIPublic.objCollector );
			}
		}
        /// <summary>
        /// 显示瞬时值
        /// </summary>
        /// <param name="rtVals"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
		public int SetRealPoint(  RouteValueObject[] rtVals , DateTime dt )
		{
			try
			{
				// Each channel in 通道集合 writes to status panel 9-i. Channel 0 fills panel 9,
				// channel 1 fills panel 8, and so on, filling panels from right to left. rtVals
				// must have at least as many entries as there are channels.
				for(int i = 0 ; i<GUIPublic.objCollector.通道集合.Count ; i++)
				{
					string strUnit;
						
					// The channel type selects a localized label. Unlisted types fall back to the
					// "Unknown" resource string.
					switch(GUIPublic.objCollector.通道集合[i].通道类型)
					{
						case CRouteType.气压:
							strUnit = GUIPublic.rm.GetString("ENUM_CRouteType_Airpress");
							break;
						case CRouteType.差压:
							strUnit = GUIPublic.rm.GetString("ENUM_CRouteType_DiffAirpress");
							break;
						case CRouteType.温度:
							strUnit = GUIPublic.rm.GetString("ENUM_CRouteType_Temperature");
							break;
						case CRouteType.温度2:
							strUnit = GUIPublic.rm.GetString("ENUM_CRouteType_Temperature2");
							break;
						case CRouteType.湿度:
							strUnit = GUIPublic.rm.GetString("ENUM_CRouteType_Humidity");
							break;
						case CRouteType.CO2:
							strUnit = GUIPublic.rm.GetString("ENUM_CRouteType_CO2");
							break;
						default:
							strUnit = GUIPublic.rm.GetString("ENUM_CRouteType_Unknown");
							break;
					}
					// The value is shown with exactly one decimal place, so 23.46 appears as
					// "23.5", and is followed by the channel's 度量单位.
					this.statusBar1.Panels[9-i].Text = strUnit + ":" + rtVals[i].Val.ToString("#######0.0") + GUIPublic.objCollector.通道集合[i].度量单位.ToString();
				}
				// The route icon alternates between two images on each call, giving a visible
				// heartbeat. iconRealIndex records which image is showing, and a null icon starts
				// the cycle at image 1.
				if(this.sbpRoute01.Icon == null)
				{
					sbpRoute01.Icon = iconReal01;
					iconRealIndex = 1;
				}
				else
				{
					if(iconRealIndex == 1)
					{
						sbpRoute01.Icon = iconReal02;
						iconRealIndex = 2;
					}
					else
					{
						sbpRoute01.Icon = iconReal01;
						iconRealIndex = 1;
					}
				}

				return 0;
			}
			catch(Exception exp)
			{
				// Any failure, such as a panel or rtVals index out of range, is raised again with
				// a localized prefix added to the original message.
				throw new Exception( GUIPublic.rm.GetString("EXP_CHT_RealtimeShowFailed") + exp.Message);
			}
		}
		#endregion

		#region 菜单命令部分
        /// <summary>
        /// 显示属性界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemProperty_Click(object sender, System.EventArgs e)
		{
			// The property view and the file tree share the same area, so showing one hides the
			// other.
			this.uoWindow1.Visible = true;
			this.treeFileFold.Visible = false;			
		}
        /// <summary>
        /// 显示记录文件界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemFileFold_Click(object sender, System.EventArgs e)
		{
			this.uoWindow1.Visible = false;
			this.treeFileFold.Visible = true;
			// The Download branch is rebuilt each time the tree is shown, so files added since the
			// last visit appear.
			RefreshTree( DSRPathType.Download);
		}
        /// <summary>
        /// 刷新文件管理目录树
        /// </summary>
        /// <param name="tp"></param>
		public void RefreshTree(DSRPathType tp)
		{
			TreeNode objNode;
			DirectoryInfo objInfo;
			// Root rebuilds the whole tree. The other cases find an existing branch by its enum
			// name and rebuild only that branch. If the branch is not found, nothing changes.
			switch(tp)
			{
				case DSRPathType.Root:
					//删除根目录下面的所有节点,创建一个新的节点
					this.treeFileFold.Nodes.Clear();
					objInfo = new DirectoryInfo(GUIPublic.GetRootPath(DSRPathType.Root) );
					objNode = new TreeNode();
					objNode.Text = DSRPathType.Root.ToString();
					objNode.ImageIndex = 0;
					objNode.SelectedImageIndex = 0;
					objNode.Tag = objInfo ;
					this.treeFileFold.Nodes.Add( objNode );
					// The root branch is built with CreateTree, which is unsorted and accepts
					// several file types. The Download branch is built with CreateSortTree
					// instead.
					this.CreateTree( objInfo , objNode.Nodes );
					objNode.ExpandAll();
					break;
				case DSRPathType.Download:
					objNode = this.SeekNode( this.treeFileFold.Nodes , DSRPathType.Download.ToString() );
					if( objNode != null)
					{
						objNode.Nodes.Clear();
						objInfo = ( DirectoryInfo )(objNode.Tag);
						// Download uses the sorted builder, so record files appear in file-name
						// order under their folders.
						this.CreateSortTree( objInfo , objNode.Nodes );
					}
					if(objNode!=null)objNode.ExpandAll();
					break;
				case DSRPathType.Config:
					objNode = this.SeekNode( this.treeFileFold.Nodes , DSRPathType.Config.ToString() );
					if( objNode != null)
					{
						objNode.Nodes.Clear();
						objInfo = ( DirectoryInfo )(objNode.Tag);
						this.CreateTree( objInfo , objNode.Nodes );
					}
					if(objNode!=null)objNode.ExpandAll();
					break;
				case DSRPathType.DSRProperty:
					objNode = this.SeekNode( this.treeFileFold.Nodes , DSRPathType.DSRProperty.ToString() );
					if( objNode != null)
					{
						objNode.Nodes.Clear();
						objInfo = ( DirectoryInfo )(objNode.Tag);
						this.CreateTree( objInfo , objNode.Nodes );
					}
					if(objNode!=null)objNode.ExpandAll();
					break;
				case DSRPathType.Alarm:
					objNode = this.SeekNode( this.treeFileFold.Nodes , DSRPathType.DSRProperty.ToString() );
					if( objNode != null)
					{
						objNode.Nodes.Clear();
						objInfo = ( DirectoryInfo )(objNode.Tag);
						this.CreateTree( objInfo , objNode.Nodes );
					}
					if(objNode!=null)objNode.ExpandAll();
					break;
			}
		}
        /// <summary>
        /// 用递归方式创建文件树
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="Nodes"></param>
        public void CreateTree( DirectoryInfo dir , TreeNodeCollection Nodes )
		{
			// Entries appear in the order the file system returns them; this method does not sort
			// them.
			FileSystemInfo[] infos = dir.GetFileSystemInfos();
			for(int i = 0 ; i<infos.Length ; i++)
			{
				FileSystemInfo fileSystemInfo = infos[i];
				TreeNode tn = new TreeNode();
				// Folder names equal to these enum names are skipped at every depth, not only
				// directly under the root.
				if( fileSystemInfo is DirectoryInfo )
				{
					// 为了管理用户配置文件所创建的文件夹（如属性文件夹及配置文件夹）不是用户能操作的文件夹
					if( fileSystemInfo.Name == DSRPathType.DSRProperty.ToString() 
						|| fileSystemInfo.Name == DSRPathType.Config.ToString()
						|| fileSystemInfo.Name == DSRPathType.Alarm.ToString()
						|| fileSystemInfo.Name == DSRPathType.NetFile.ToString()
						)
					{
						continue;
					}
					tn.Text = fileSystemInfo.Name;
					tn.ImageIndex = 1;
					tn.SelectedImageIndex = 2;
					tn.Tag = fileSystemInfo;
					// The folder's children are built before the folder node is added, so each
					// subtree is complete when it is attached.
					this.CreateTree( fileSystemInfo as DirectoryInfo , tn.Nodes );
					Nodes.Add( tn );
				}
				else
				{
					//收纳夹中只显示 .comg 及 .dsrp  .dsrf .XML 文件
					if(fileSystemInfo.Extension == ".comg" || fileSystemInfo.Extension == ".dsrp" || fileSystemInfo.Extension == ".dsrf" || fileSystemInfo.Extension == ".XML" )
					{
						tn.Text = Path.GetFileNameWithoutExtension(fileSystemInfo.Name);
						tn.ImageIndex = 3;
						tn.SelectedImageIndex = 3;
						tn.Tag = fileSystemInfo;
						Nodes.Add( tn );
					}
				}
			}	//end for
		}
        // 根据时间排序的树，其实现需要借助DATAVIEW对象,否则只能采用快速排序。
        /// <summary>
        /// 排序文件，并创建文件树
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="Nodes"></param>
		public void CreateSortTree( DirectoryInfo dir , TreeNodeCollection Nodes )
		{
			// Folders are added as soon as they are found. .dsrf files are gathered into a table
			// and added only after the loop, so they always come after the subfolders at each
			// level.
			bool bFileExist = false;
			DataTable dtTemp = new DataTable("FilesTable");
			dtTemp.Columns.Add("FileName" , typeof(string));
			dtTemp.Columns.Add("LastUpdated" , typeof(System.DateTime));
			// The FileSystemInfo column holds the object itself, so the sorted rows can put it
			// straight into each node's Tag.
			dtTemp.Columns.Add("FileSystemInfo" , typeof(FileSystemInfo));
			DataSet dsTemp = new DataSet("FileList");
			dsTemp.Tables.Add(dtTemp);
			DataView dv = new DataView(dsTemp.Tables[0]);

			FileSystemInfo[] infos = dir.GetFileSystemInfos();
			for(int i = 0 ; i<infos.Length ; i++)
			{
				FileSystemInfo fileSystemInfo = infos[i];
				if( fileSystemInfo is DirectoryInfo )
				{
					TreeNode tn = new TreeNode();
					// 为了管理用户配置文件所创建的文件夹（如属性文件夹及配置文件夹）不是用户能操作的文件夹
					if( fileSystemInfo.Name == DSRPathType.DSRProperty.ToString() 
						|| fileSystemInfo.Name == DSRPathType.Config.ToString()
						|| fileSystemInfo.Name == DSRPathType.Alarm.ToString()
						|| fileSystemInfo.Name == DSRPathType.NetFile.ToString()
						)
					{
						continue;
					}
					tn.Text = fileSystemInfo.Name;
					tn.ImageIndex = 1;
					tn.SelectedImageIndex = 2;
					tn.Tag = fileSystemInfo;
					// Subfolders are built recursively with the same sorted rule.
					this.CreateSortTree( fileSystemInfo as DirectoryInfo , tn.Nodes );
					Nodes.Add( tn );
				}
				else
				{
					//收纳夹中只显示 .dsrf
					if(fileSystemInfo.Extension == ".dsrf")
					{
						bFileExist = true;
						DataRow dr = dtTemp.NewRow();
						dr[0] = fileSystemInfo.FullName;
						dr[1] = fileSystemInfo.LastWriteTime;
						dr[2] = fileSystemInfo;
						dtTemp.Rows.Add(dr);

					}
				}
			}	//end for
			// Sorting is skipped when no .dsrf file was found, so an empty folder adds no file
			// nodes.
			if(bFileExist )
			{
				// The sort uses the full path, not the LastUpdated column. Within one folder this
				// equals name order, and names built from yyyyMMddHHmmss start times therefore
				// sort by start time.
				dv.Sort = "FileName ASC";
				for(int j=0;j<dv.Count;j++)
				{
					TreeNode tn = new TreeNode();
					tn.Text = System.IO.Path.GetFileNameWithoutExtension( ((FileSystemInfo)dv[j][2]).Name );
					tn.ImageIndex = 3;
					tn.SelectedImageIndex = 3;
					tn.Tag = (FileSystemInfo)dv[j][2] ;
					Nodes.Add( tn );
				}
			}				
		}

        /// <summary>
        /// 查寻节点
        /// </summary>
        /// <param name="Nodes">节点集合</param>
        /// <param name="seektext">要查寻的文本</param>
        /// <returns></returns>
		public TreeNode SeekNode( TreeNodeCollection Nodes , string seektext)
		{
			// The search is depth-first preorder: each node is tested before its children, and the
			// first exact text match wins. It returns null when no node matches.
			foreach(TreeNode objNode in Nodes)
			{
				if( objNode.Text == seektext) return objNode;
				TreeNode nd = SeekNode( objNode.Nodes , seektext );
				if( nd != null) return nd;
			}
			return null;
		}
        /// <summary>
        /// 实时刷新文件树
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void menuFileManger_Popup(object sender, System.EventArgs e)
		{
			// The menu is adjusted only when it was opened over the file tree.
			if( this.menuFileManger.SourceControl == treeFileFold)
			{
				if(GUIPublic.SelectedTreeNode != null)
				{
					this.treeFileFold.SelectedNode = GUIPublic.SelectedTreeNode;
				}
				else return ;
				// Creating a folder is offered only on the node whose text is the Download branch
				// name. This matches the DirectoryInfo cast in menuItemCreateFold_Click.
				if( GUIPublic.SelectedTreeNode.Text == DSRPathType.Download.ToString() )
				{
					menuItemCreateFold.Visible = true;
				}
				else menuItemCreateFold.Visible = false;

				FileSystemInfo objInfo = ( FileSystemInfo )(GUIPublic.SelectedTreeNode.Tag);
				if( objInfo is DirectoryInfo )
				{
					// A folder can be deleted only when it sits directly under the Download
					// branch. The branch itself and deeper folders cannot be deleted from here.
					if(GUIPublic.SelectedTreeNode.Parent!=null && GUIPublic.SelectedTreeNode.Parent.Text == DSRPathType.Download.ToString())
					{
						menuItemDelete.Enabled = true;
					}
					else menuItemDelete.Enabled = false;
					// Operator accounts can never delete, and this check runs after the rule above
					// so it overrides it.
					if (GUIPublic.gCurrentUserInfo.UserLevel == UserAccountType.ENUM_ACCOUNT_OPERATOR)
					{
						menuItemDelete.Enabled = false;
					}
					// Refresh is enabled only for folders, because menuItemRefresh_Click casts the
					// Tag to DirectoryInfo.
					menuItemRefresh.Enabled = true;
				}
				else
				{
					// Files can always be deleted, unless the operator check below disables it.
					menuItemDelete.Enabled = true;
					menuItemRefresh.Enabled = false;
					if (GUIPublic.gCurrentUserInfo.UserLevel == UserAccountType.ENUM_ACCOUNT_OPERATOR)
					{
						menuItemDelete.Enabled = false;
					}
				}
			}
		}
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				FileSystemInfo objInfo = ( FileSystemInfo )(GUIPublic.SelectedTreeNode.Tag);
				if( objInfo is FileInfo )
				{
					objInfo.Delete();
					// The companion file shares the record file's folder and base name but uses
					// the .dsrpp extension. File.Delete does not throw when that file is absent.
					string strPropFile = Path.Combine(Path.GetDirectoryName(objInfo.FullName),Path.GetFileNameWithoutExtension(objInfo.Name));
					strPropFile += ".dsrpp";
					File.Delete(strPropFile);
					// The node is removed only after both deletes succeed. A failure goes to the
					// catch and leaves the tree unchanged.
					GUIPublic.SelectedTreeNode.Remove();
				}
				else
				{
					DirectoryInfo objDirInfo = ( DirectoryInfo )(GUIPublic.SelectedTreeNode.Tag);
					// Folders are confirmed before deletion, while files are deleted without
					// asking. The delete is recursive and removes all contents.
					DialogResult rValue = LocalMsgBox.ShowEx("MSG_TXT_ConfirmDeleteFold", "["+GUIPublic.SelectedTreeNode.Text+"]", "MSG_CAP_Prompt", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if(rValue == DialogResult.Yes)
					{
						objDirInfo.Delete( true );
						GUIPublic.SelectedTreeNode.Remove();
					}
				}
			}
			catch(Exception exp)
			{
				LocalMsgBox.ShowEx("MSG_TXT_DeleteFailed", exp.Message);
			}
				
		}

        /// <summary>
        /// 记录当前选择的节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void treeFileFold_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// GetNodeAt returns null over empty space, and menuFileManger_Popup relies on that to
			// leave the menu as it is.
			GUIPublic.SelectedTreeNode = treeFileFold.GetNodeAt( e.X , e.Y );
		}
        /// <summary>
        /// 刷新选择的节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemRefresh_Click(object sender, System.EventArgs e)
		{
			try
			{
			if(GUIPublic.SelectedTreeNode != null)
			{
				// The children are rebuilt with the unsorted CreateTree, which lists all four
				// accepted extensions, even under the Download branch.
				GUIPublic.SelectedTreeNode.Nodes.Clear();
				DirectoryInfo objDirInfo = ( DirectoryInfo )GUIPublic.SelectedTreeNode.Tag;
				CreateTree( objDirInfo ,GUIPublic.SelectedTreeNode.Nodes );
			}
			GUIPublic.SelectedTreeNode.Expand();
			}
			catch{}
		}
        #endregion

        #region 主菜单命令
        /// <summary>
        /// 刷新瞬时状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItem11_Click(object sender, System.EventArgs e)
		{
			// Passing true also reads the record information, not only the system state.
			this.ResetDSRState( true );
		}
        /// <summary>
        /// 显示关于对话框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			frmAbout.About();
		}
		
        /// <summary>
        /// 启动瞬时启动定时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemStartDSRStateRefresh_Click(object sender, System.EventArgs e)
		{
			// Only the timer is started here. The Tag used by the download pause logic is left
			// unchanged.
			this.timerDSRState.Start();
		}
        /// <summary>
        /// 停止瞬时状态定时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemStopDSRStateRefresh_Click(object sender, System.EventArgs e)
		{
			this.timerDSRState.Stop();
		}
        /// <summary>
        /// 下载数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void menuItemDownload_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The state is read first so 记录次数 is current before it is checked.
				ResetDSRState(true);
				// Setting the Tag to "Pause" tells DownFinish to restart the timer. Every early
				// return below sets it back to "Running" and restarts the timer itself.
				timerDSRState.Tag = "Pause";
				timerDSRState.Stop();
				if( GUIPublic.objDSRState.记录次数 == 0)
				{
					LocalMsgBox.Show("MSG_TXT_NoRecordDownload");
					timerDSRState.Tag = "Running";
					timerDSRState.Start();
					return ;
				}
				// The record settings are read through the channel chosen by the communication
				// mode. Any other mode skips this step.
				if(BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
				{
					CommandSet.TakeRecordSet(ref GUIPublic.objCollector);
				}
				else if(BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
				{
					LANCommandSet.TakeRecordSet(ref GUIPublic.objCollector);
				}
				if(GUIPublic.objCollector.记录开始时间 == "0000-00-00 00:00:00" || GUIPublic.objCollector.记录结束时间 == "0000-00-00 00:00:00")
				{
					LocalMsgBox.Show("MSG_TXT_RecordTimeNotSet");
					timerDSRState.Tag = "Running";
					timerDSRState.Start();
					return ;
				}
				// A zero recording interval is refused, so DownFinish never logs a download taken
				// with no interval set.
				if(GUIPublic.objCollector.记录间隔.TotalSeconds == 0)
				{
					LocalMsgBox.Show("MSG_TXT_RecordIntervalNotSet");
					timerDSRState.Tag = "Running";
					timerDSRState.Start();
					return ;
				}

				//打开记录文件保存对话框
				saveFileDialog.InitialDirectory = GUIPublic.GetDataFilePath();
				saveFileDialog.DefaultExt = ".dsrf";
				saveFileDialog.Filter = "DSRDownFile files|*.dsrf|All files|*.*";
				// The suggested file name is the start and end times, each in yyyyMMddHHmmss,
				// joined by an underscore. If either time cannot be parsed, DateTime.Parse throws
				// and the catch restarts the timer.
				string strFileName =	System.DateTime.Parse(GUIPublic.objCollector.记录开始时间).ToString("yyyyMMddHHmmss")+ "_" + System.DateTime.Parse(GUIPublic.objCollector.记录结束时间).ToString("yyyyMMddHHmmss");
                
				saveFileDialog.FileName = strFileName;
				if(saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					strFileName = saveFileDialog.FileName;
				}
				else
				{
					// A cancelled save dialog counts as an early return and resumes polling.
					timerDSRState.Tag = "Running";
					timerDSRState.Start();
					return;
				}
				if(BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
				{
					// In LAN mode, pending window messages are processed before the progress
					// window and transfer start.
					Application.DoEvents();
				}

				GUIPublic.frmpro.StartProgress("MSG_TXT_DownLoading", 1000, 0);
				// The start time is set after the dialog closes, so the duration logged by
				// DownFinish covers only the transfer.
				GUIPublic.dtBegDown = System.DateTime.Now;
				if(BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
				{
					CommandSet.TakeRecordData( strFileName , GUIPublic.objCollector);		
				}
				else if(BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
				{
					LANCommandSet.TakeRecordData( strFileName , GUIPublic.objCollector);		
				}
			}
			catch(Exception exp)
			{
				// DownFinish does not run for a download that failed to start, so the state timer
				// is restarted here as on the early returns.
				LocalMsgBox.ShowEx("MSG_TXT_DownloadFailed", exp.Message);
				timerDSRState.Tag = "Running";
				timerDSRState.Start();
			}
			finally
			{
			}
		}

		#endregion

		#region 程序主体
        /// <summary>
        /// 下载一台DSR仪器的数据
        /// </summary>
        /// <param name="sn">序列号</param>
        /// <param name="strSpace">场所</param>
        /// <param name="strIp">IP地址</param>
        /// <param name="strPort">端口号</param>
		private void DownLoadOneDsrRecordData(ref string sn, ref string strSpace, ref string strIp, ref string strPort)
		{
			// Stopping the recording is tried up to three times, and the loop ends early on the
			// first success. The connection is attempted afterwards whether or not stopping
			// succeeded.
			int nTryConnectDSRCnt = 3;
			try
			{
				// The target instrument is stored in the shared GUIPublic.CurDSR before any
				// command is sent.
				GUIPublic.CurDSR.strIP = strIp;
				GUIPublic.CurDSR.strPort = strPort;
				GUIPublic.CurDSR.SN = sn;//序列号
				GUIPublic.CurDSR.Space = strSpace;//场所
				while(nTryConnectDSRCnt>0)
				{
					if(this.StopRecordProc())break;
					nTryConnectDSRCnt--;
				}
				if(AutoDownLoadConnectDSR() == -1)
				{
					//连接失败
					return;
				}
			
				// The flag and count are reset just before DownLoadProc, so the condition below
				// reflects only this download.
				m_nDownLoadCommandRunningFlag = true;
				m_nDownRowCnt = 0;
			
				//下载仪器数据
				int nDownLoadDataCnt =  this.DownLoadProc();
				// Recording is restarted only when at least one record was downloaded and saved. A
				// failed or empty download leaves the logger stopped. A serial download is still
				// running here; AutoStartRecord waits for its DownFinish.
				if(nDownLoadDataCnt>0 && (m_nDownLoadCommandRunningFlag || m_nDownRowCnt>0))
				{
					//顺利下载仪器数据
					//启动仪器记录
					AutoStartRecord();
				}
                
			}
			catch
			{
			}
		}


        /// <summary>
        /// 自动下载所有保存在NETFILE中的DSR的记录
        /// </summary>
		private void AutoDownLoadAllDsrRecordData()
		{
			bool bNetWatchStateFlag = false;
			try
			{
				// 判断是否到设置时间
				if(BaseTerm.dsrterm.settings.useAutoDownloadData==false)
					return;
				// While a scheduled run is marked active, each call decrements
				// m_nAutoDownLoadCount and returns. From 5, the calls return at 4, 3, 2 and 1, and
				// the fifth call reaches 0, clears the mark, resets the count to 5 and goes on to
				// the time check.
				if(m_bDownLoadingNow==true)//如果正在下载，则计数
				{
					m_nAutoDownLoadCount--;
					if(m_nAutoDownLoadCount>0)
					{
						//继续等待
						return;
					}
					//恢复下载状态
					m_bDownLoadingNow = false;
					m_nAutoDownLoadCount = 5;
				}
				DateTime dt=System.DateTime.Now;

				// strings for formatted dates for comparing values currently in memory.
				string strTimeNow = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
				// The saved date part is 11 characters (date plus a space) and the hour part is 5
				// characters ("HH:mm"). Together they make the 16-character "yyyy-MM-dd HH:mm"
				// form.
				string strDateTime=BaseTerm.dsrterm.settings.gStartDownLoadTime+BaseTerm.dsrterm.settings.gStartDownLoadTimeHour;
				if (strTimeNow.Length < 16 || strDateTime.Length<16)
					return;
				// Both strings are cut to 16 characters, so the schedule matches to the minute and
				// seconds are ignored.
				if (strTimeNow.Length > 16)
				{
					strTimeNow = strTimeNow.Remove(16);
				}
				if (strDateTime.Length > 16)
				{
					strDateTime = strDateTime.Remove(16);
				}
				if ( strTimeNow != strDateTime)
					return;

				// 得到下一次下载时间
				dt=dt.AddDays(Convert.ToDouble(BaseTerm.dsrterm.settings.gDownLoadInterValTime));
				string strDownPlantime = dt.ToString("yyyy-MM-dd HH:mm:ss");
				BaseTerm.dsrterm.settings.gStartDownLoadTime = strDownPlantime.Substring(0, 11);
				BaseTerm.dsrterm.settings.gStartDownLoadTimeHour = strDownPlantime.Substring(11, 5);
				BaseTerm.CommBaseTermSettings.SaveSetting2File();
				m_bDownLoadingNow = true;//设置正在下载
				// This flag is set only once the schedule fires, so finally resumes network
				// monitoring only on runs that reached this point.
				bNetWatchStateFlag = true;
				
				if(GUIPublic.NetWatchState)
				{
					//暂停自动监视
					if(GUIPublic.netView != null)
					{
						GUIPublic.netView.PauseMonitorTime(true);
					}
				}
				// Both timers are stopped so polling does not run during the batch.
				this.timerDSRState.Stop();
				this.timer1.Stop();
				NetFileManager objNetManager = new NetFileManager();
				objNetManager.Init();
				System.Data.DataTable dtNetDsr = objNetManager.GetNetDSRList();
				if(dtNetDsr == null)
					return;
				objNetManager.SetDataFile(dtNetDsr);
				// Each row supplies serial number, location, IP address and port from its columns
				// (序列, 场所, IP地址, 端口号), and the instruments are downloaded one after another.
				for(int i=0;i<dtNetDsr.Rows.Count;i++)
				{
					string strSn    = dtNetDsr.Rows[i]["序列"].ToString();
					string strSpace = dtNetDsr.Rows[i]["场所"].ToString();
					string strIp    = dtNetDsr.Rows[i]["IP地址"].ToString();
					string strPort  = dtNetDsr.Rows[i]["端口号"].ToString();
					DownLoadOneDsrRecordData(ref strSn , ref strSpace , ref strIp , ref strPort);
				}
			}
			catch
			{
			}
			finally
			{
				if(GUIPublic.NetWatchState&&bNetWatchStateFlag)
				{
					if(GUIPublic.netView != null)
					{
						//开启监视
						GUIPublic.netView.PauseMonitorTime(false);
					}
				}
				// This runs in finally on every path, including the early returns before the
				// schedule check, so both timers are restarted whenever this method runs.
				this.timer1.Start();
				this.timerDSRState.Start();
			}

		}
        /// <summary>
        /// 执行定时器,获取仪器当前记录状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void timerDSRState_Tick(object sender, System.EventArgs e)
		{
			try
			{
				// Passing false means the record information is read only when the instrument is
				// recording or its work state has changed, as decided in ResetDSRState.
				this.ResetDSRState( false );
			}
			catch( Exception exp)
			{
				sbpComm.Text = GUIPublic.rm.GetString("TXT_PHS_ReadStateFailed") + exp.Message;
			}
			finally{}
		}
        /// <summary>
        /// 在界面上显示仪器状态
        /// </summary>
        /// <param name="dsrState">仪器状态</param>
		public void SetDSRState(DSRState dsrState)
		{
            //显示画面
			uoWindow1.SetDSRState(dsrState);
			// The battery icon switches only between the low and high images, so any state other
			// than 低电 shows the high-battery icon.
			if(dsrState.电池状态 == CBatterState.低电)
			{
				sbpBatterState.Icon = iconLowBattery;
			}
			else
			{
				sbpBatterState.Icon = iconHighBattery;
			}
			// The disconnected state disables every instrument command in both the menu and the
			// toolbar.
			if(dsrState.工作状态 == CWorkState.断开)
			{
				menuItemDownload.Enabled = false;
				menuItemDSRClock.Enabled = false;
				menuItemScantyMode.Enabled = false;
				menuItemSleepMode.Enabled = false;
				menuItemStartRecord.Enabled = false;
				menuItemDelRecord.Enabled = false;
				menuItemStartCalibrate.Enabled = false;
				menuItemStartWatch.Enabled = false;
				menuItemStopWatch.Enabled = false;
				menuItemMonitorView.Enabled = false;

				toolBarButtonDownload.Enabled = false;
				toolBarButtonDSRClock.Enabled = false;
				toolBarButtonScantyMode.Enabled = false;
				toolBarButtonSleepMode.Enabled = false;
				toolBarButtonDelRecord.Enabled = false;
				toolBarButtonStartRecord.Enabled = false;
				toolBarButtonStopRecord.Enabled = false;
				toolBarButtonStartWatch.Enabled = false;
				toolBarButtonStopWatch.Enabled = false;
				toolBarButtonMonitorView.Enabled = false;
			}
			else if(dsrState.工作状态 == CWorkState.记录)
			{
				menuItemDownload.Enabled = false;
				menuItemDSRClock.Enabled = false;
				menuItemScantyMode.Enabled = false;
				menuItemSleepMode.Enabled = false;
				menuItemStartRecord.Enabled = false;
				menuItemBackStandby.Enabled = true;
				menuItemDelRecord.Enabled = false;
				menuItemStartCalibrate.Enabled = false;
				menuItemMonitorView.Enabled = false;

				toolBarButtonDownload.Enabled = false;
				toolBarButtonDSRClock.Enabled = false;
				toolBarButtonScantyMode.Enabled = false;
				toolBarButtonSleepMode.Enabled = false;
				toolBarButtonDelRecord.Enabled = false;
				toolBarButtonStartRecord.Enabled = false;
				toolBarButtonStopRecord.Enabled = true;
				toolBarButtonMonitorView.Enabled = false;
			}
			else
			{
				menuItemDownload.Enabled = true;
                // In any other work state, commands are enabled, except that the clock and
                // delete-record commands are kept off for operator accounts.
                if (GUIPublic.gCurrentUserInfo.UserLevel == UserAccountType.ENUM_ACCOUNT_OPERATOR)
				{
					menuItemDSRClock.Enabled = false;
					toolBarButtonDSRClock.Enabled = false;
				}
				else
				{
					menuItemDSRClock.Enabled = true;
					toolBarButtonDSRClock.Enabled = true;
				}
				menuItemScantyMode.Enabled = true;
				menuItemSleepMode.Enabled = true;
				menuItemStartRecord.Enabled = true;
				menuItemBackStandby.Enabled = true;

				if (GUIPublic.gCurrentUserInfo.UserLevel == UserAccountType.ENUM_ACCOUNT_OPERATOR)
				{
					menuItemDelRecord.Enabled = false;
					toolBarButtonDelRecord.Enabled = false;
				}
				else
				{
					menuItemDelRecord.Enabled = true;
					toolBarButtonDelRecord.Enabled = true;
				}
				menuItemStartCalibrate.Enabled = true;
				menuItemMonitorView.Enabled = true;
				toolBarButtonDownload.Enabled = true;
				toolBarButtonScantyMode.Enabled = true;
				toolBarButtonSleepMode.Enabled = true;
				toolBarButtonStartRecord.Enabled = true;
				toolBarButtonStopRecord.Enabled = true;
				toolBarButtonMonitorView.Enabled = true;
			}	//end  工作状态如果为 0 的相反逻辑

			// Each status label is a display name taken from the DSRState property, followed by
			// its value.
			this.sbpCommState.Text = GUIPublic.GetStringFromProp( dsrState.GetType() , "通信状态" ) + ":"  + GUIPublic.GetStringFromEnum( dsrState.通信状态 );
			// When disconnected, the work-state panel shows only its label with no value.
			if( dsrState.工作状态 != CWorkState.断开)
			{
				this.sbpWorkState.Text = GUIPublic.GetStringFromProp( dsrState.GetType() , "工作状态" ) + ":"  + GUIPublic.GetStringFromEnum( dsrState.工作状态 );
			}
			else
			{
				this.sbpWorkState.Text = GUIPublic.GetStringFromProp( dsrState.GetType() , "工作状态" ) + ":";
			}

			this.sbpTotleMem.Text =  GUIPublic.GetStringFromProp( dsrState.GetType() , "总空间" )+ ":" + dsrState.总空间	;
			// 剩余空间 is shown with no decimal places.
			this.sbpUsedMem.Text = GUIPublic.GetStringFromProp( dsrState.GetType() , "剩余空间") + ":" + dsrState.剩余空间.ToString("#######0"); 
			this.sbpRecordNum.Text = GUIPublic.GetStringFromProp( dsrState.GetType() , "记录次数" ) + ":" + dsrState.记录次数 .ToString();
			this.sbpBatterState.Text = GUIPublic.GetStringFromProp( dsrState.GetType() , "电池状态" )+ ":"+ GUIPublic.GetStringFromEnum( dsrState.电池状态 );
		
		}

        /// <summary>
        /// 读取仪器状态
        /// </summary>
        /// <param name="bGetMemory">是否读取存储单元</param>
        public void ResetDSRState(bool bGetMemory)
		{
			try
			{
				// The serial and LAN branches do the same steps through different command sets.
				// Any other mode reads nothing, and the last state is simply shown again.
				if(BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
				{
					if(BaseTerm.dsrterm.Online)
					{
						GUIPublic.objDSRState.通信状态 = CCommState.在线;
						CommandSet.TakeSysState( ref GUIPublic.objDSRState );
						// The record information is read only when asked, when the instrument is
						// recording, or when the work state differs from the previous call. This
						// keeps the regular timer polls short.
						if(bGetMemory || GUIPublic.objDSRState.工作状态 == CWorkState.记录 || GUIPublic.LastWorkState != GUIPublic.objDSRState.工作状态)
						{
							CommandSet.TakeRecordInfo( ref GUIPublic.objDSRState );
						}
					}
					else
					{
						// Going offline marks both the communication state and the work state as
						// 断开, which makes SetDSRState disable all commands.
						GUIPublic.objDSRState.通信状态 = CCommState.断开;
						GUIPublic.objDSRState.工作状态 = CWorkState.断开;
					}
				}
				else if(BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
				{
					if(LANCommandSet.LanOnLine)
					{
						GUIPublic.objDSRState.通信状态 = CCommState.在线;
						LANCommandSet.TakeSysState( ref GUIPublic.objDSRState );
						
						if(bGetMemory || GUIPublic.objDSRState.工作状态 == CWorkState.记录|| GUIPublic.LastWorkState != GUIPublic.objDSRState.工作状态)
						{
							LANCommandSet.TakeRecordInfo( ref GUIPublic.objDSRState );
						}

					}
					else
					{
						GUIPublic.objDSRState.通信状态 = CCommState.断开;
						GUIPublic.objDSRState.工作状态 = CWorkState.断开;
					}
				}
				this.SetDSRState( GUIPublic.objDSRState );
				// The last work state is saved after the display is updated, so the next call can
				// detect a change. A call that throws does not update it.
				GUIPublic.LastWorkState = GUIPublic.objDSRState.工作状态;
			}
			catch(Exception exp)
			{
				// Errors are shown in the communication panel instead of being raised again, so
				// timer ticks keep running after a failed read.
				if(BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
				{
					sbpComm.Text = exp.Message;
					if( BaseTerm.dsrterm.GetLastSendRet() == SendCmdRet.TimeOut)
					{	
					}
				}
				else if(BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
				{
					sbpComm.Text = exp.Message;
					if( LANCommandSet.m_LastSendRet == CCommandExecuteResult.ENUM_COMMANDEXE_TIMEOUT)
					{	
					}

				}
			}
		}
        /// <summary>
        /// 节能方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemScantyMode_Click(object sender, System.EventArgs e)
        {
            try
            {
                // This sets a 600-second recording interval, a 刷新间隔 of 60 and 供电方式 节能 on the
                // shared collector, then shows the collector in uoWindow1.
                GUIPublic.objCollector.记录间隔 = TimeSpan.FromSeconds(600);
                GUIPublic.objCollector.刷新间隔 = 60;
                GUIPublic.objCollector.供电方式 = CPowerMode.节能;
                uoWindow1.SetCollector(GUIPublic.objCollector);
            }
            catch (Exception exp)
            {
                LocalMsgBox.ShowEx("MSG_TXT_EnergySaving", exp.Message);
            }
        }
        /// <summary>
        /// 睡眠方式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemSleepMode_Click(object sender, System.EventArgs e)
        {
            try
            {
                DialogResult rValue = LocalMsgBox.Show("MSG_TXT_StopAllWork", "MSG_CAP_Prompt", MessageBoxButtons.YesNo, MessageBoxIcon.Question); //暂停所有操作并进入睡眠方式,需要直接关机。要继续操作吗？
                if (rValue == DialogResult.No) return;
                // Polling is stopped before the sleep command is sent and is not restarted here.
                this.timerDSRState.Stop();
                if (BaseTerm.dsrterm.settings.eCommMode == CommMode.SerialPort)
                {
                    CommandSet.SendCommandOperator("AT+EnterSleep" , GUIPublic.rm.GetString("CMD_OPT_EnterSleep"));
                }
                else if (BaseTerm.dsrterm.settings.eCommMode == CommMode.LAN)
                {
                    string str = "";
                    LANCommandSet.TakeCommand(tagDSRCMDID.enumCmd_EnterSleep, GUIPublic.CurDSR.SN, GUIPublic.rm.GetString("CMD_OPT_EnterSleep"), ref str);
                }
                // After the command is sent, the existing disconnect handler is reused to close
                // the connection.
                this.menuItemDisconnect_Click(sender, e);
            }
            catch (Exception exp)
            {
                LocalMsgBox.ShowEx("MSG_TXT_SetSleepModeFailed", exp.Message);
            }
        }
        #endregion
    }
}
