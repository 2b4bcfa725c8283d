/*
 * Turns serial bytes into text lines and command replies, and sends text commands that can wait
 * for a reply. OnRxChar gets each received byte and builds lines. Each finished line goes into
 * revQueue, and after an OK! or ERROR! line it also pushes the CmdBreakStr marker. ReadDataThread,
 * started in AfterOpen, pops revQueue and collects lines while a command sits in sendedQueue. At
 * each marker it hands them to the command's handler or stores them in retList. SendZALVOVIKCmd
 * pushes and writes a command, then polls every 100 ms until the reader pops it or time runs out.
 * sendedQueue is shared by the caller's thread and the reader thread.
 */
using System;

using System.IO;
using System.Collections;
using System.Threading;
using System.Windows.Forms;



using JH.CommBase;

namespace BelvoRia {
   /// <summary>
   /// Received bytes become lines in OnRxChar and go into revQueue. ReadDataThread groups those
   /// lines into one reply per pending command. SendZALVOVIKCmd queues a command in sendedQueue and
   /// polls until the reader removes it.
   /// </summary>
   public class BaseTerm:JH.CommBase.CommBase 
    {
		/// <summary>
		/// Set by IsSucceedOfCmdRet and returned by GetLastSendRet; SendZALVOVIKCmd does not set it
		/// itself.
		/// </summary>
		private SendCmdRet LastCmdRet;
		public BaseTerm.CommBaseTermSettings settings;
		/// <summary>
		/// SaveSetting2File saves this instance's settings, so it must be assigned before that
		/// call.
		/// </summary>
		public static BaseTerm dsrterm;
		#region public,protected 声明部分

		#region 类外提供的异常事件声明
		/// <summary>
		/// Called from ReadDataThread when its loop fails with anything but ThreadAbortException,
		/// after the exception is kept in rdException; it is empty here, so the reader thread just
		/// ends.
		/// </summary>
		protected virtual void OnRdException(Exception e)
		{
		}
		#endregion

		#region public function-类外提供的方法
		/// <summary>
		/// Rewrites the ref argument to the bare file name, e.g. "sub\comm.xml" becomes "comm.xml".
		/// Returns -1 only when the XML loads as null, after a message box. A missing file or any
		/// exception gives default settings and returns 0.
		/// </summary>
		public  int Init(ref string strCommCfgFile)
		{
			FileStream fs = null;
			try
			{
                // If strCommCfgFile is an absolute path, Path.Combine returns it unchanged and the
                // config root is ignored.
                string strFileName = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config), strCommCfgFile);
                FileInfo finfo = new FileInfo(strFileName);
                if (finfo.Exists)
                {
                    strCommCfgFile = finfo.Name;
                    fs = finfo.OpenRead();
                    settings = CommBaseTermSettings.LoadFromXML(fs);
                    if (settings == null)
                    {
                        fs.Close();

                        LocalMsgBox.Show("MSG_TXT_CommSettingError", "MSG_CAP_CommSetting", MessageBoxButtons.OK);
                        return -1;
                    }
                    fs.Close();
                }
                else
                {
                    settings = new CommBaseTermSettings();  //实例化串口变量
                    settings.lineBreakStr = "<CR><LF>";
                    settings.breakLineOnStr = true;
                    settings.CmdBreakStr = "<CR><LF><CR><LF>";
                    settings.breakCmdOnStr = true;
                }
			}
			catch
			{
				if (fs != null) fs.Close();
				settings = new CommBaseTermSettings();  //实例化串口变量,使用默认值
				settings.lineBreakStr = "<CR><LF>";
				settings.breakLineOnStr = true;
				settings.CmdBreakStr = "<CR><LF><CR><LF>";
				settings.breakCmdOnStr = true;
			}

			return 0;
		}

		/// <summary>
		/// Centers the modal dialog on p; e.g. p = (100, 100, 800, 600) with a 400x300 form gives
		/// location (300, 250). The form is handed the live settings object.
		/// </summary>
		public void Settings(System.Drawing.Rectangle p)
		{
			SettingsForm frm = new SettingsForm(settings);
			frm.Location = new System.Drawing.Point(p.X + (p.Width - frm.Width) / 2, p.Y + (p.Height - frm.Height) / 2);
			frm.ShowDialog();
		}
		#endregion

        public class CommBaseTermSettings : CommBase.CommBaseSettings
        {
            /// <summary>
            /// Passes the derived type to the base loader and casts its result back to this class.
            /// </summary>
            public static new CommBaseTermSettings LoadFromXML(System.IO.Stream s)
            {
                return (CommBaseTermSettings)CommBase.CommBaseSettings.LoadFromXML(s, typeof(BaseTerm.CommBaseTermSettings));
            }

            public bool breakLineOnStr = true;
            public string lineBreakStr = "<CR><LF>";
            
            public bool breakCmdOnStr = true;
            public string CmdBreakStr = "<CR><LF><CR><LF>";

            /// <summary>
            /// In milliseconds; used when a command's m_TimeOut is 0, and the default 3000 gives 30
            /// polls of 100 ms.
            /// </summary>
            public decimal SendCmdTimeOut = 3 * 1000;

            public bool debugMode = false;
            public bool useNetView = true;
            public bool useSms = false;
            public bool useMail = false;
            public bool useBeep = false;
            public bool useSound = false;
            public bool useCall = false;
            public bool useManagment = false;
            public decimal NetScanInterval = 3;
            public string Language = "";
            public CommMode eCommMode = CommMode.SerialPort;
            //不同与 gStartDownLoadTimeHour 
            //是在自动下载中显示的时间参数
            public string gStartDownLoadTime = "2008-01-01 ";
            public string gStartDownLoadTimeHour = "09:00";   //自动下载的开始时间
            public string gDownLoadInterValTime = "01";       //间隔时间加上去的那个值
            public bool useAutoDownloadData = false;        //从store database 到 directdatabase 是否自动下载
            public int gAutoDownLoadDataMode = 0;
            public bool useWebPublish = false;
            public string strWebPublishDataBase = "DSR_DB.mdb";
            public bool useRealTimeDataCollect = false;
            public bool useDataExportExcel = false;

            //紊流效应文件自动收集
            public string strDataExportPath = @"c:\";
            public string strMergeFileResultPath = @"c:\DataFileSaved";
            public string strFileBeginTime = "2010-01-01 00:00:00";
            public string strFileEndTime = "2010-01-01 00:00:00";
           //LAN SERVER
            public string strLANServerIP = "";
            public string strLANServerPort = "5002"; 
            public bool useLANServerPublish = false;  //启用LAN上传的服务功能

            //是否有LED大屏幕显示
            public bool useLed = false;
            /// <summary>
            /// FileMode.Create replaces any existing file. The target is
            /// GUIPublic.settingsFileName, which need not be the file name that Init read.
            /// </summary>
            public static void SaveSetting2File()
            {
                string strFileName = Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config), GUIPublic.settingsFileName);
                Stream s = new FileStream(strFileName, FileMode.Create, FileAccess.ReadWrite);
                BaseTerm.dsrterm.settings.SaveAsXML(s);
                s.Close();
            }
        }
		#region 命令回应所需函数集

		#region 解析串口返回数据
		/// <summary>
		/// Last completed line; cleared when IsPCWord reports isLastLineCmdStr.
		/// </summary>
		private string lastWord = "";
		/// <summary>
		/// The line being built from received bytes.
		/// </summary>
		private string lineWord = "";
		/// <summary>
		/// Control or non-ASCII bytes since the last printable byte, as "&lt;NAME&gt;" pieces,
		/// compared against lineBreakStr.
		/// </summary>
		private string breakWord = "";
		/// <summary>
		/// Lines and reply markers passed from OnRxChar to ReadDataThread.
		/// </summary>
		private ZALRERIX.FifoBase.Fifo revQueue = new ZALRERIX.FifoBase.Fifo(10);
		/// <summary>
		/// Commands waiting for a reply; the sender polls for the reader to pop them.
		/// </summary>
		private ZALRERIX.FifoBase.Fifo sendedQueue = new ZALRERIX.FifoBase.Fifo(3);
		/// <summary>
		/// Lines of the reply now being gathered; cleared at each marker.
		/// </summary>
		private System.Collections.ArrayList retSingleObject = new System.Collections.ArrayList(20000);
		//存储返回值
		private System.Collections.ArrayList retList = new System.Collections.ArrayList();
		/// <summary>
		/// Localized text from the last IsSucceedOfCmdRet; empty means success.
		/// </summary>
		private string _lasterror="";
		#endregion

		#region 发送命令
		private Thread rdThread = null;
		private Exception rdException=null;
		/// <summary>
		/// Runs until aborted. Lines that arrive while no command is pending are dropped, and a
		/// marker with nothing pending only clears the gathered lines.
		/// </summary>
		private void ReadDataThread()
		{
			try
			{
                while (true)
                {
                    string str = (string)revQueue.Pop();
                    if (str == this.settings.CmdBreakStr)
                    {
                        if (!sendedQueue.IsEmpty())
                        {
                            ZALVOVIKCmd obj = (ZALVOVIKCmd)sendedQueue.Peek();
                            if (obj.m_Processor != null)
                            {
                                CmdHandler ch = obj.m_Processor;
                                //将发送数据传出去
                                ArrayList al = (ArrayList)retSingleObject.Clone();
                                // Only a SendOffCmd ends here; the other styles are popped below.
                                if (!sendedQueue.IsEmpty() && obj.m_OverStyle == ZALVOVIKCmdOverStyle.SendOffCmd)
                                    sendedQueue.Pop();
                                GUIPublic.frameWork.Invoke(ch, new object[] { al.Clone(), obj.m_ProcessorParm });
                            }
                            // For the waiting styles the reply is added to retList before the
                            // command is popped. The sender stops polling as soon as the queue
                            // empties, so reversing the order would let it read retList too early.
                            switch (obj.m_OverStyle)
                            {
                                case (ZALVOVIKCmdOverStyle.WaitSingObject):
                                case (ZALVOVIKCmdOverStyle.WaitRetValue):
                                    if (!sendedQueue.IsEmpty())
                                    {
                                        retList.Add(retSingleObject.Clone());
                                        retSingleObject.Clear();
                                        sendedQueue.Pop();
                                    }
                                    break;
                                // Only the lines are cleared; a SendOffCmd with no handler stays
                                // pending until its off command is sent.
                                case (ZALVOVIKCmdOverStyle.SendOffCmd):
                                    retSingleObject.Clear();
                                    break;
                                default:
                                    if (!sendedQueue.IsEmpty())
                                        sendedQueue.Pop();
                                    retSingleObject.Clear();
                                    break;
                            }

                        }
                        else
                        {
                            retSingleObject.Clear();
                        }
                    }
                    else
                    {
                        // Reply lines are kept only while a command is pending.
                        if (!sendedQueue.IsEmpty())
                        {
                            retSingleObject.Add(str);
                        }
                        else
                        {
                        }
                    }
                }
			}
			catch (Exception e)
			{
				// The abort from BeforeClose is the normal way this thread stops, so it is not
				// reported.
				if(!(e is ThreadAbortException))
				{
					rdException=e;
					OnRdException(e);
				}
			}
		}

		public  SendCmdRet SendZALVOVIKCmd(ZALVOVIKCmd cmd)
		{
			string cmdStr;
			if(!this.settings.useNetView)
                cmdStr = cmd.m_CmdStr;
			else
			{
                if (GUIPublic.CurDSR == null || GUIPublic.CurDSR.SN == "")
                    return SendCmdRet.MustSelectCurrentDSR;
                cmdStr = "@" + GUIPublic.CurDSR.SN + "!" + cmd.m_CmdStr;
			}
            bool blShowMsg = false;
            try
            {
                if (bCommPortValidate == false)
                {
                    return SendCmdRet.RetValPortInValidate;
                }
                //串口数据处理
                ZALVOVIKCmd preCmd;
                // A pending command blocks new ones unless its m_AllowSendNextCmd is set. If it is
                // a SendOffCmd, only a command whose raw m_CmdStr equals its m_OverCmdStr may
                // pass; the prefixed string is not compared.
                if (!sendedQueue.IsEmpty())
                {
                    //禁止一次发送多条命令
                    preCmd = (ZALVOVIKCmd)sendedQueue.Peek();
                    if (!preCmd.m_AllowSendNextCmd)
                    {
                        return SendCmdRet.NotAllowSendNext;
                    }
                    if (preCmd.m_OverStyle == ZALVOVIKCmdOverStyle.SendOffCmd)
                    {
                        if (preCmd.m_OverCmdStr == cmd.m_CmdStr)
                        {
                            sendedQueue.Push(cmd);
                            try
                            {
                                SendString(cmdStr);
                            }
                            catch
                            {
                                // Neither the pending command nor its off command can go on.
                                sendedQueue.Pop();
                                sendedQueue.Pop();
                                throw;
                            }
                            // Marks the command as already sent so the normal push below is
                            // skipped; one entry is popped after the successful send.
                            blShowMsg = true;
                            sendedQueue.Pop();
                        }
                        else
                        {
                            return SendCmdRet.OnlyAllowSendOffCmd;
                        }
                    }

                }
                if (!blShowMsg)
                {
                    // Pushed before writing so that a reply arriving at once finds a pending
                    // command; on a failed send it is popped again and the exception goes to the
                    // caller.
                    sendedQueue.Push(cmd);
                    try
                    {
                        blShowMsg = true;
                        SendString(cmdStr);
                    }
                    catch (Exception e)
                    {
                        sendedQueue.Pop();
                        throw e;
                    }
                }
                // The progress message appears only when the command has a description; blShowMsg
                // makes the finally block hide it.
                if (cmd.m_CmdDesc != "")
                    GUIPublic.frmpro.ShowMsg("PMT_GUAGE_SENDING", cmd.m_CmdDesc, "PMT_GUAGE_COMMAND");
                // A timeout of 0 means use the settings default.
                cmd.m_TimeOut = cmd.m_TimeOut == 0 ? this.settings.SendCmdTimeOut : cmd.m_TimeOut;
                switch (cmd.m_OverStyle)
                {
                    // No reply is expected, so the command is released at once.
                    case (ZALVOVIKCmdOverStyle.AutoFinish):
                        sendedQueue.Pop();
                        return SendCmdRet.OK;
                    case (ZALVOVIKCmdOverStyle.WaitRetValue):
                        int count1 = 0;
                        int perTiming1 = 100;
                        // Poll count is the timeout divided by 100 ms, truncated: 3000 gives 30
                        // and 250 gives 2. With 50 it is 0, so the loop never sleeps and a
                        // still-pending command returns TimeOut at once.
                        int totCount1 = (int)(cmd.m_TimeOut / perTiming1);
                        while (!sendedQueue.IsEmpty() && count1++ < totCount1)
                        {
                            Thread.Sleep(perTiming1);
                        }
                        // Both conditions are checked so a reply that arrives on the last poll
                        // still counts as received.
                        if (count1 >= totCount1 && !sendedQueue.IsEmpty())
                        {
                            sendedQueue.Pop();
                            return SendCmdRet.TimeOut;
                        }
                        // The command word is the text before "=", e.g. "SET=5" gives "SET".
                        // GetRetObject strips the echo line and returns the rest; its first line
                        // decides the result.
                        int eStrIdx = cmd.m_CmdStr.IndexOf("=");
                        string invokeCmdStr = eStrIdx < 0 ? cmd.m_CmdStr : cmd.m_CmdStr.Substring(0, eStrIdx);
         

                        // GetRetObject consumes retList[0] and may throw on a mismatched reply;
                        // that exception leaves this method after the message is hidden.
                        ArrayList al1 = (ArrayList)GetRetObject(invokeCmdStr);

                        // An empty reply after the echo counts as undefined rather than as
                        // success.
                        if (al1.Count < 1)
                            return SendCmdRet.RetValNotDefine;
                        else
                        {
                            string retStr = (string)al1[0];
                            if (retStr == "OK!")
                                return SendCmdRet.OK;
                            else if (retStr == "ERROR!")
                                return SendCmdRet.RetValError;
                            else
                                return SendCmdRet.RetValNotDefine;
                        }
                    // Same polling as WaitRetValue. On success the reply is left at the head of
                    // retList for the caller to take with GetRetObject; only a lone ERROR! line is
                    // removed here.
                    case (ZALVOVIKCmdOverStyle.WaitSingObject):
                        int count = 0;
                        int perTiming = 100;
                        int totCount = (int)(cmd.m_TimeOut / perTiming);
                        while (!sendedQueue.IsEmpty() && count++ < totCount)
                        {
                            Thread.Sleep(perTiming);
                        }
                        if (count >= totCount && !sendedQueue.IsEmpty())
                        {
                            sendedQueue.Pop();
                            return SendCmdRet.TimeOut;
                        }
                        ArrayList al = (ArrayList)retList[0];
                        if (al.Count == 1 && al[0].ToString() == "ERROR!")
                        {
                            retList.RemoveAt(0);
                            return SendCmdRet.RetValError;
                        }
                        else
                        {
                            return SendCmdRet.OK;
                        }
                    // Returns at once and leaves the command pending, so the next send must be its
                    // off command.
                    case (ZALVOVIKCmdOverStyle.SendOffCmd):
                        return SendCmdRet.OK;
                    default:
                        return SendCmdRet.NotDefinedOverStyle;
                }
            }
            finally
            {
                // Runs on every exit after the send, including timeouts and exceptions.
                if (blShowMsg)
                {
                    GUIPublic.frmpro.HideMsg();
                }
            }

		}



		/// <summary>
		/// Sends the raw file bytes as read, with no CR LF added.
		/// </summary>
		private void SendFile(FileStream fs)
		{// Read a file and send it via serial port
			byte[] inputData = new byte[fs.Length];
			fs.Read(inputData, 0, (int)fs.Length);
			base.Send(inputData);
		}
		/// <summary>
		/// Each char is cut to its low byte and CR LF is appended, e.g. "RD" becomes 52 44 0D 0A.
		/// Exceptions from base.Send reach the caller, which takes its command back.
		/// </summary>
		private void SendString(string s)
		{ 
			// Convert a string to bytes to send
			int             i;
			char[]          ch = new char[s.Length];
			byte[]          Outputdata = new byte[s.Length+2];
			
			ch=s.ToCharArray(0, s.Length);
			for (i = 0; i < s.Length; i++)
			{
				Outputdata[i] = (byte)ch[i];
			}
                Outputdata[i++] = (byte)0x0D;
			Outputdata[i++] = (byte)0x0A;
            try
            {
                base.Send(Outputdata);
            }
            catch (Exception e)
            {
                throw;
            }
		}
		#endregion

		#endregion

		#region 输出端口控制
		/// <summary>
		/// The checkbox Tag selects the line: 0 is RTS, 1 is DTR and 2 is Break, which is always
		/// enabled. Other numbers leave the box unchanged, and a Tag that is not an integer makes
		/// int.Parse throw.
		/// </summary>
		public void setOPTicks(System.Windows.Forms.CheckBox chk)
		{
			switch(int.Parse(chk.Tag.ToString()))
			{
				case 0:
					chk.Enabled=base.RTSavailable; chk.Checked=base.RTS;break;
				case 1:
					chk.Enabled=base.DTRavailable; chk.Checked=base.DTR;break;
				case 2:
					chk.Enabled=true; chk.Checked=base.Break;break;
				default:break;
			}
		}
		/// <summary>
		/// Uses the same Tag mapping as setOPTicks; only CommPortException is caught and shown.
		/// </summary>
		public void OPClick(System.Windows.Forms.CheckBox chk)
		{
			try
			{
				switch(int.Parse( chk.Tag.ToString()))
				{
					case 0:
						base.RTS = chk.Checked;break;
					case 1:
						base.DTR = chk.Checked;break;
					case 2:
						base.Break=chk.Checked;break;
				}
			}
			catch(CommPortException ex)
			{
				ShowException(ex);
			}
		}

		/// <summary>
		/// Shows the outer message, then the inner exception's message in a second box if there is
		/// one.
		/// </summary>
		public void ShowException(CommPortException e)
		{
			LocalMsgBox.ShowEx("MSG_TXT_NULL",e.Message,"MSG_CAP_SerialCommError",MessageBoxButtons.OK);
			if(e.InnerException !=null)
			{
				LocalMsgBox.ShowEx("MSG_TXT_NULL",e.InnerException.Message,"MSG_CAP_SerialCommError",MessageBoxButtons.OK);

			}
		}
		#endregion
	

		#region  状态定义函数

		public CommBase.QueueStatus GetQueueStatus()
		{
			return base.GetQueueStatus();
		}

		public bool IsCongested()
		{
			return base.IsCongested();

		}
		#endregion
		//获得命令执行后的返回结果(SingleObject或是RetValue)
		public SendCmdRet GetLastSendRet()
		{
			return LastCmdRet;
		}
		/// <summary>
		/// Records e and looks up its localized text. Returns true for OK, and for other codes only
		/// if the looked-up text is empty.
		/// </summary>
		public bool IsSucceedOfCmdRet(SendCmdRet e)
		{
			LastCmdRet=e;
			switch(e)
			{
				case(SendCmdRet.OK):_lasterror="";
					break;
				case(SendCmdRet.NotAllowSendNext):
					_lasterror=GUIPublic.rm.GetString("CMD_ERR_NotAllowSendNext");
					break;
				case(SendCmdRet.NotDefinedOverStyle):
					_lasterror=GUIPublic.rm.GetString("CMD_ERR_NotDefinedOverStyle");
					break;
				case(SendCmdRet.TimeOut):
					_lasterror=GUIPublic.rm.GetString("CMD_ERR_TimeOut");
					break;
				case(SendCmdRet.OnlyAllowSendOffCmd):
					_lasterror=GUIPublic.rm.GetString("CMD_ERR_OnlyAllowSendOffCmd");
					break;
				case(SendCmdRet.RetValNotDefine):
					_lasterror=GUIPublic.rm.GetString("CMD_ERR_RetValNotDefine");
					break;
				case(SendCmdRet.RetValError):
					_lasterror=GUIPublic.rm.GetString("CMD_ERR_RetValError");
					break;
                case (SendCmdRet.MustSelectCurrentDSR):
                    _lasterror = GUIPublic.rm.GetString("CMD_ERR_MustSelectCurrentDSR");
                    break;
                case (SendCmdRet.RetValPortInValidate):
                    _lasterror = GUIPublic.rm.GetString("CMD_ERR_PORTINVALID");
                    break;
                default:
					_lasterror=GUIPublic.rm.GetString("CMD_ERR_ResultNotDefined");
					break;
			}
			if(_lasterror=="") return true; else return false;
		}
		/// <summary>
		/// Text set by the last IsSucceedOfCmdRet call.
		/// </summary>
		public string GetLastError()
		{
			return _lasterror;
		}
		//根據傳送命令字符串取得返回值
		public object GetRetObject(string strCmdWord)
		{
			try
			{
				ArrayList cur = (ArrayList)retList[0];
				int beginIdx = strCmdWord.IndexOf(cur[0].ToString());
				// The first line is the echo of the command word: it is the one removed.
				if (beginIdx >= 0)
					cur.RemoveAt(0);
				else
				{
					// A reply that is only ERROR! carries no echo and is returned as it is, so the
					// caller can see the error.
					if (cur.Count==1 && cur[0].ToString()=="ERROR!")
					{

					}
					else
					{
                        //带自身返回值的返回时错误的
						 throw new Exception(GUIPublic.rm.GetString("EXP_CMD_ResultMismatch"));
					}
				}
				// A copy is returned because the entry is removed from retList on the way out.
				return cur.Clone();
			}
			finally
			{
				retList.RemoveAt(0);
			}
		}

		/// <summary>
		/// The base class reads the port settings here, so Init must have run before the port is
		/// opened.
		/// </summary>
		protected override CommBase.CommBaseSettings CommSettings()
		{
			return settings;
		}
		/// <summary>
		/// Called with each received byte. When IsPCWord reports a head byte with isLastLineCmdStr
		/// set and isBreakCmdEnd clear, the byte goes to the direct-reply branch; all other bytes
		/// take the line-building path.
		/// </summary>
		protected override void OnRxChar(byte c)
		{
			//基本数据处理
            CommBase.ASCII cas = (CommBase.ASCII)c;
            bool isLastLineCmdStr = false;
			bool isBreakCmdEnd=false;
            bool isHead = CommandSet.IsPCWord(lastWord, breakWord, lineWord, c, ref isLastLineCmdStr,ref isBreakCmdEnd);
            if (!isHead || (isHead && isLastLineCmdStr == false || isBreakCmdEnd))
            {
                // Head bytes are appended raw, control bytes included, and a last-line head clears
                // the break and last-line state.
                if (isHead)
                {
                    lineWord += (char)c;
                    if (isLastLineCmdStr)
                    {
                        breakWord = "";
                        lastWord = "";
                    }
                }
                else
                {
                    // An unprintable byte is named by the ASCII enum, e.g. 0x0D gives "<CR>", so
                    // CR then LF builds "<CR><LF>". A value with no enum name shows as its number.
                    // A printable byte resets breakWord, so a break only matches when its bytes
                    // come in a row.
                    if (c < 0x20 || c > 0x7e)
                    {
                        breakWord += "<" + cas.ToString() + ">";
                    }
                    else
                    {
                        breakWord = "";
                        lineWord += (char)c;
                    }
                }
                // A blank line does not end a second line: after "<CR><LF>" matches, the next CR
                // LF makes breakWord "<CR><LF><CR><LF>", which no longer equals lineBreakStr.
                if (this.settings.breakLineOnStr && breakWord == this.settings.lineBreakStr)
                {
                    //遇上lnebreak串 处理本行数据，入列
                    lastWord = lineWord;
                    // Empty lines are not queued.
                    if (lineWord != "")
                    {
                        revQueue.Push(lineWord);
                        // OK! and ERROR! end a reply, so the marker follows them and lets
                        // ReadDataThread close the gathered lines.
                        if (lineWord == "OK!" || lineWord == "ERROR!" || lineWord == "\r\nOK!")
                            revQueue.Push(this.settings.CmdBreakStr);
                    }

                    lineWord = "";
                }
            }
            else //是帶命令的直接回應的處理方式
            {
                // Bytes here are appended as received, control bytes included, with no break
                // matching.
                lineWord = lineWord + (char)c;
				if (isBreakCmdEnd)
				{
					if (lineWord !="" )
					{
						revQueue.Push(lineWord);
					}
                    //设置返回标志位。。。。。。
                    //暂时用OK服务器端识别再次回复
                    SendString("OK");
                    lineWord = "";
				}
            }
		}

		protected override void OnBreak()
		{
		}


        /// <summary>
        /// Stops the reader first, which swallows the abort, and then pops every pending command
        /// whatever its over style. A sender still polling will then see an empty queue.
        /// </summary>
        protected override void BeforeClose(bool isException)
        {
            if (rdThread != null && rdThread.IsAlive)
            {
                rdThread.Abort();
            }
            if (!sendedQueue.IsEmpty())
            {
                while (!sendedQueue.IsEmpty())
                {

                    ZALVOVIKCmd cmd = (ZALVOVIKCmd)sendedQueue.Peek();
                    switch (cmd.m_OverStyle)
                    {
                        case ZALVOVIKCmdOverStyle.AutoFinish:
                            sendedQueue.Pop();
                            break;
                        case ZALVOVIKCmdOverStyle.WaitSingObject:
                            //直接强制退出;
                            sendedQueue.Pop();
                            break;
                        case ZALVOVIKCmdOverStyle.SendOffCmd:
                            //直接强制退出;
                            sendedQueue.Pop();
                            break;
                        default:
                            sendedQueue.Pop();
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Starts the reader each time the port opens; as a background thread it does not keep the
        /// process alive.
        /// </summary>
        protected override bool AfterOpen()
        {
            rdThread = new Thread(new ThreadStart(ReadDataThread));
            rdThread.Name = "BaseTermRd";
            rdThread.Priority = ThreadPriority.Lowest;
            rdThread.IsBackground = true;
            rdThread.Start();
            return true;
        }
        protected override void OnStatusChange(CommBase.ModemStatus c, CommBase.ModemStatus v)
		{
		}
		#endregion
	}
}
