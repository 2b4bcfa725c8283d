/*
 * Drives an SMS modem on a serial port through CommBase. SendSMSCmd writes each command as a CR LF
 * terminated line and keeps it in sendedQueue while its reply is pending. OnRxChar splits incoming
 * bytes into lines and end markers on revQueue. The reader thread started in AfterOpen collects
 * those lines and, on an end marker, stores the reply, runs the command's handler and pops the
 * command. Init must load settings first, as the receive path reads them.
 */
using System;
using System.IO ;
using System.Text ;
using System.Threading;
using System.Windows.Forms;
using JH.CommBase ;
using ZALRERIX.FifoBase ;
using System.Data;
using System.Data.OleDb;
using System.Xml.Serialization;

namespace BelvoRia
{
  public class SmsTerm : JH.CommBase.CommBase
  {

    public static SmsTerm smsterm;
    public SmsTerm.SmsTermSettings settings ;

    /// <summary>
    /// 配置 short message service 设备参数
    /// </summary>
    public void Settings()
    {
      smsSettingsForm frm = new smsSettingsForm();
      frm.ShowDialog () ;
    }

    /// <summary>
    /// 短信终端通讯初始化
    /// </summary>
    /// <param name="strCommCfgFile"></param>
    /// <returns></returns>
    public int Init(ref string strCommCfgFile)
    {
      try
      {
        // A missing file gives defaults and 0, and unreadable XML gives -1 with settings null. Any
        // exception gives defaults and 0.
        FileInfo cfgFile=new FileInfo(Path.Combine(GUIPublic.GetRootPath(DSRPathType.Config),strCommCfgFile));
        if(!cfgFile.Exists)
        {
          settings = new SmsTerm.SmsTermSettings() ;
          return 0 ;
        }
        strCommCfgFile=cfgFile.Name ;
        //打开文件读配置信息
        Stream cfgStream = cfgFile.OpenRead();
        settings = SmsTerm.SmsTermSettings.LoadFromXML(cfgStream);
        cfgStream.Close();
        if(settings==null)
        {
          return -1;
        }
      }
      catch
      {
        settings = new SmsTerm.SmsTermSettings() ;
      }
      return 0 ;
    }

    //与模块交互命令数据缓冲区
    private string	 lastWord="";
    private	string	 lineWord="";
    private	string	 breakWord="";
    /// <summary>
    /// Lines and end markers pass from OnRxChar to the reader thread here. sendedQueue holds the
    /// commands still in flight, and Peek gives the one replies are matched to.
    /// </summary>
    private Fifo     revQueue=new Fifo(10);
    private Fifo     sendedQueue=new Fifo(3);
    /// <summary>
    /// retSingleObject gathers the lines of the current reply; retList gets one ArrayList per
    /// finished reply.
    /// </summary>
    private System.Collections.ArrayList retSingleObject = new System.Collections.ArrayList(20000) ;
    private System.Collections.ArrayList retList=new System.Collections.ArrayList() ;
    private string _lasterror="" ;
    protected virtual void OnRdException(Exception e)
    {
      return ;
    }

    /// <summary>
    /// 显示通讯异常.
    /// </summary>
    /// <param name="e"></param>
    public void ShowException(CommPortException e)
    {
      LocalMsgBox.ShowEx("MSG_TXT_NULL",e.Message,"MSG_CAP_SerialCommError",MessageBoxButtons.OK);
      if (e.InnerException != null )
      {
        LocalMsgBox.ShowEx("MSG_TXT_NULL",e.InnerException.Message,"MSG_CAP_SerialCommError",MessageBoxButtons.OK);
      }
      return ;
    }

    /// <summary>
    /// 上次发送命令返回代码
    /// </summary>
    /// <returns>SendCmdRet</returns>
    public SendCmdRet GetLastSendRet()
    {
      return LastCmdRet ;
    }

    /// <summary>
    /// 发服务短信命令
    /// 返回是否发送成功.
    /// </summary>
    /// <param name="cmd">ZALVOVIKCmd</param>
    /// <returns>bool</returns>
    public SendCmdRet SendSMSCmd(ZALVOVIKCmd cmd)
    {
      // With a command pending, one that forbids a next command blocks everything. A SendOffCmd
      // style one admits only its m_OverCmdStr. Any other lets the new command queue behind it.
      // The result then comes from the command's m_OverStyle below.
      string sCmd = cmd.m_CmdStr;
      bool SuccendOfSend=false ;
      //发送命令
      try
      {
        //如果有未处理命令 测试该命令是否可以发送
        if (!sendedQueue.IsEmpty())  //显然，如果sendQueue中还有Cmd，那么是没有处理完毕的，这时，如果是自动结束的命令，才让其发送出去，否则全部返回NotAllowSendNext
        {
          ZALVOVIKCmd sendc=(ZALVOVIKCmd)sendedQueue.Peek();       //only for compare, but not remove in the buffer
          if (!sendc.m_AllowSendNextCmd)		//在未收到回应前,上次命令不允许发送下一个
          {
            return SendCmdRet.NotAllowSendNext;
          }
          if (sendc.m_OverStyle==ZALVOVIKCmdOverStyle.SendOffCmd)       //如果是SendOffCmd，在收到offcmd前不允许再发送其他所有的命令
          {
            if ((sendc.m_OverCmdStr==cmd.m_CmdStr))                //只能发送OffCmd
            {
              sendedQueue.Push(cmd) ;
              try
              {
                SendString(sCmd);
              }
              catch
              {
                // Neither the pending command nor its off command can go on.
                sendedQueue.Pop();
                sendedQueue.Pop();
                throw;
              }
              // Marks the command sent so the general push and send below are skipped.
              SuccendOfSend=true;
              sendedQueue.Pop();
            }
            else
            {
              return SendCmdRet.OnlyAllowSendOffCmd;
            }
          }
        }
        //发送命令
        if (!SuccendOfSend)
        {
          sendedQueue.Push(cmd) ;    //压入队列准备处理命令
          try
          {
            SuccendOfSend=true;
            SendString(sCmd) ;
          }
          catch(Exception e)
          {
            sendedQueue.Pop() ;
            throw e;
          }
        }
        //处理完成命令维护
        cmd.m_TimeOut=(cmd.m_TimeOut==0)?settings.SendCmdTimeOut:cmd.m_TimeOut ;
        switch(cmd.m_OverStyle)
        {
          case ZALVOVIKCmdOverStyle.AutoFinish:                    //写入cmd, readcmd, sendstaion_cmd 发送成功后结束
            // AutoFinish commands leave the queue right after sending; their replies are not
            // waited for.
            sendedQueue.Pop();
            return SendCmdRet.OK ;
          case ZALVOVIKCmdOverStyle.WaitRetValue:
            int count=0;
            int perTiming=100 ;
            // Example: 3000 / 100 gives 30 polls of 100 ms, and 250 truncates to 2. Under 100
            // gives 0, so a still-pending command times out at once. The loop ends early when the
            // reader thread pops the command.
            int totCount = (int)(cmd.m_TimeOut/perTiming);
            //等待终端处理完毕
            while(!sendedQueue.IsEmpty() && count++<totCount)
            {
              Thread.Sleep(perTiming);
            }
            // After a full wait, count is totCount+1, so the test holds. A queue emptied on the
            // last poll still counts as answered.
            if(count>=totCount && !sendedQueue.IsEmpty())
            {
              sendedQueue.Pop();
              return SendCmdRet.TimeOut ;
            }
            //读返回代码
            // The echoed command line is dropped so the first remaining line is the result code.
            System.Collections.ArrayList revS= (System.Collections.ArrayList)GetRetObject(cmd.m_CmdStr); //去除第一个串 (和命令一样的那个)
            // GetRetObject reads the first stored reply and clears retList; an empty reply gives
            // RetValNotDefine.
            if(revS.Count<1)return SendCmdRet.RetValNotDefine ;
            string realRev=(string)revS[0] ;
            if(realRev=="OK")return SendCmdRet.OK ;
            if(realRev=="ERROR")return SendCmdRet.RetValError ;
            // "> " is the modem's prompt for the message body and counts as success.
            if(realRev=="> ")return SendCmdRet.OK ;
            return SendCmdRet.RetValNotDefine ;
          case ZALVOVIKCmdOverStyle.WaitSingObject:
            count=0;
            perTiming=100 ;
            totCount = (int)(cmd.m_TimeOut/perTiming);
            //等待终端处理完毕
            while(!sendedQueue.IsEmpty() && count++<totCount)
            {
              Thread.Sleep(perTiming);
            }
            if(count>=totCount  && !sendedQueue.IsEmpty())
            {
              sendedQueue.Pop();
              return SendCmdRet.TimeOut ;
            }
            //读返回代码
            // This command's reply is the last stored one; ERROR ends it, after the echo.
            System.Collections.ArrayList revSg=(System.Collections.ArrayList)this.retList[this.retList.Count-1] ;
            if(revSg.Count>=1 && revSg[revSg.Count-1].ToString()=="ERROR")
            {
              this.retList.Clear() ;
              return SendCmdRet.RetValError ;
            }
            return SendCmdRet.OK ;
          case ZALVOVIKCmdOverStyle.SendOffCmd:                //上一个自动结束类型的命令, 如果发送了SendOffCmd命令，那么前一个命令就认为处理完毕，然后等待本次SendOffCmd返回来的值，这样，如果sendqueue中有值，也一定是SendOffCmd，同时本次如果不是OffCmd命令，那么前边肯定是错误，不会发送出去
            // Its reply is handled entirely by the reader thread and the command's handler.
            return SendCmdRet.OK      ;
          default:
            return SendCmdRet.NotDefinedOverStyle;
        }
      }
      finally
      {
      }
    }

    private void SendFile(FileStream fs)
    {
      byte[] s = new byte[fs.Length];
      fs.Read(s,0, (int)fs.Length);
      this.Send (s);
    }

    private void SendString(string s)
    {
      int i;
      // Each char is cast to a byte, keeping only its low 8 bits, and CR LF is appended as the
      // line end; "AT" becomes 41 54 0D 0A.
      char[] cs = new char[s.Length];
      byte[] bs = new byte[s.Length+2];
      cs = s.ToCharArray(0,s.Length);
      for(i=0;i<s.Length;i++)
      {
        bs[i] = (byte)cs[i] ;
      }
      bs[i++]=0x0d ;
      bs[i++]=0x0a ;
      try
      {
        this.Send (bs) ;
      }
      catch(Exception e)
      {
        // The caller takes its command back from the queue.
        throw;
      }

    }


    /// <summary>
    /// 最近一次执行命令结果解析后，返回描述
    /// </summary>
    /// <returns></returns>
    public string GetLastError()
    {
      return _lasterror;
    }



    public object GetRetObject(string strCmdWord)
    {
      try
      {
        // Removes the first line equal to the command, the modem's echo. The finally clears
        // retList whether or not this succeeds, so an empty retList throws yet still ends cleared.
        System.Collections.ArrayList t_ret=(System.Collections.ArrayList)this.retList[0];

        int index;
        index=t_ret.IndexOf(strCmdWord);
        if(index >=0)
        {
          t_ret.RemoveAt(index);
        }
        return t_ret.Clone();
      }
      finally
      {
        this.retList.Clear();
      }
    }

    private SendCmdRet LastCmdRet ;

    /// <summary>
    /// 解析返回值
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    public bool IsSucceedOfCmdRet(SendCmdRet e )
    {
      // Maps the code to a localized message kept for GetLastError. Returns true when the message
      // is empty, which OK gives.
      LastCmdRet = e ;
      switch (e)
      {
        case SendCmdRet.OK:
          _lasterror="";
          break;
        case SendCmdRet.NotAllowSendNext:
          _lasterror=GUIPublic.rm.GetString("CMD_ERR_NotAllowSendNext");
          break ;
        case SendCmdRet.NotDefinedOverStyle:
          _lasterror=GUIPublic.rm.GetString("CMD_ERR_NotDefinedOverStyle");
          break ;
        case SendCmdRet.TimeOut:
          _lasterror=GUIPublic.rm.GetString("CMD_ERR_TimeOut");
          break ;
        case SendCmdRet.OnlyAllowSendOffCmd:
          _lasterror=GUIPublic.rm.GetString("CMD_ERR_OnlyAllowSendOffCmd");
          break ;
        case SendCmdRet.RetValNotDefine:
          _lasterror=GUIPublic.rm.GetString("CMD_ERR_RetValNotDefine");
          break ;
        case SendCmdRet.RetValError:
          _lasterror=GUIPublic.rm.GetString("CMD_ERR_RetValError");
          break ;
        case SendCmdRet.MustSelectCurrentDSR:
          _lasterror=GUIPublic.rm.GetString("CMD_ERR_MustSelectCurrentDSR");
          break ;
        default:
          _lasterror=GUIPublic.rm.GetString("CMD_ERR_ResultNotDefined");
          break ;
      }
      if (_lasterror=="")	return true ;
      else			        return false ;
    }

    private Thread rdThread=null;
    private Exception rdException=null;

    public SmsTerm()
    {

    }

    protected override CommBase.CommBaseSettings CommSettings()
    {
      // Returned to CommBase as the port settings; null until Init has run.
      return settings;
    }

    protected override void OnRxChar(byte c)
    {
      //数据处理
      CommBase.ASCII e=(CommBase.ASCII)c ;
      // Bytes outside printable ASCII, except 26 (Ctrl-Z), become <NAME> tokens from
      // CommBase.ASCII, so CR then LF builds "<CR><LF>". Any printable byte clears the run and
      // extends the line.
      if((c<32 ||c>126) && c!=26)
      {
        breakWord=breakWord+"<"+e.ToString()+">" ;
      }
      else
      {
        breakWord="" ;
        lineWord=lineWord+(char)c ;
      }

      // Example: OK then CR LF makes breakWord "<CR><LF>", so OK is pushed and CmdBreakStr follows
      // as the end marker. A following blank line reaches "<CR><LF><CR><LF>" with lineWord empty
      // and pushes nothing. With breakLineOnStr false nothing is ever pushed.
      if(settings.breakLineOnStr && ((breakWord==settings.CmdBreakStr)||  
                               (breakWord==settings.lineBreakStr)   ||  
                               (breakWord==settings.lineBreakStr2)  ||  
                               (lineWord=="> ")) )
      {
        lastWord=lineWord ;
        if(lineWord!="")
        {
          revQueue.Push(lineWord);
          if((lineWord == "OK") ||
             (lineWord == "ERROR")||
             (lineWord == "\r\nOK")||
             (lineWord == "> ")
             )
            revQueue.Push(settings.CmdBreakStr);
        }
        lineWord="" ;
      }
    }

    protected override void OnBreak()
    {

    }	

    protected override bool AfterOpen()
    {
      rdThread=new Thread( new ThreadStart(ReadDataThread) ) ;
      rdThread.Name = "BaseSmsTermRd" ;
      rdThread.Priority = ThreadPriority.AboveNormal ;
      rdThread.Start();
      return true;
    }

    protected override void BeforeClose(bool e)
    {
      // Pending commands are dropped, so SendSMSCmd wait loops stop polling.
      if(rdThread!=null && rdThread.IsAlive)rdThread.Abort();
      if(!sendedQueue.IsEmpty())
      {
        while(!sendedQueue.IsEmpty())
        {
          sendedQueue.Pop() ;
        }
      }
    }

    protected override void OnStatusChange(ModemStatus c , ModemStatus v )
    {}

    private void ReadDataThread()
    {
      try
      {
        while(true)
        {
          // An end marker closes the reply of the command at the head of sendedQueue.
          string s=(string)revQueue.Pop();
          if(s==settings.CmdBreakStr)
          {
            if(!(sendedQueue.IsEmpty() )    )
            {
              ZALVOVIKCmd revc=(ZALVOVIKCmd)sendedQueue.Peek();
              if((object)revc.m_Processor!=null)
              {
                CmdHandler cm=revc.m_Processor;
                // The handler gets a copy of the reply lines and m_ProcessorParm, called through
                // frameWork.Invoke.
                System.Collections.ArrayList sro =(System.Collections.ArrayList)retSingleObject.Clone();
                // A SendOffCmd is popped before its handler runs on the UI thread, so callers
                // polling sendedQueue see it finished; the other styles are popped below.
                if(!sendedQueue.IsEmpty() && revc.m_OverStyle==ZALVOVIKCmdOverStyle.SendOffCmd)sendedQueue.Pop();
                GUIPublic.frameWork.Invoke(cm,sro.Clone(),revc.m_ProcessorParm) ;
              }
              // The switch uses the peeked command even if it was just popped for SendOffCmd; that
              // case only clears the lines.
              switch(revc.m_OverStyle)
              {
                case ZALVOVIKCmdOverStyle.WaitSingObject:
                case ZALVOVIKCmdOverStyle.WaitRetValue:
                  if(!sendedQueue.IsEmpty())
                  {
                    // Adding to retList before the pop matters, because SendSMSCmd reads retList
                    // as soon as the queue is empty.
                    this.retList.Add(this.retSingleObject.Clone()) ;
                    this.retSingleObject.Clear();
                    this.sendedQueue.Pop() ;
                  }
                  break ;
                case ZALVOVIKCmdOverStyle.SendOffCmd:   //Send offCmd  不用处理  收到offcmd后,两个状态都清0
                  this.retSingleObject.Clear();
                  break ;
                default:              //others     not be processed  若没有定义命令类型，则弹出命令，若仍然有单值，则清空
                  if(!sendedQueue.IsEmpty())sendedQueue.Pop();
                  retSingleObject.Clear();
                  break ;
              }  //switch
            }
            else
            {
              retSingleObject.Clear() ;
            }           
          } //if
          else
          {    //增加单值缓冲区
            if(!sendedQueue.IsEmpty())       //是否等待返回值
            {                                //同样道理，根据前边的分析，这里当sendedqueue不为空时，要么有offcmd，要么有需要等待返回值的命令
              // Lines are kept only while a command is pending; unsolicited lines are dropped.
              this.retSingleObject.Add(s) ;
            }  
          }
        }//while(true)
      }
      catch(Exception e)
      {
        // An abort from BeforeClose ends the thread quietly. Any other exception is stored in
        // rdException and passed to OnRdException, which does nothing unless overridden. The
        // thread then stops processing replies.
        if(!(e is ThreadAbortException))
        {
          rdException=e;
          OnRdException(e);
        }
      }
    }

    #region SMS通讯配置类型
    public class SmsTermSettings : CommBase.CommBaseSettings
    {
      /// <summary> 响应换行符</summary>
      public bool breakLineOnStr=true        ;
      /// <summary>
      /// Break strings use the &lt;NAME&gt; token form built by OnRxChar.
      /// </summary>
      public string lineBreakStr="<CR><LF>"  ;
      public string lineBreakStr2="<CR><CR><LF>"  ;
      /// <summary> 响应命令结束符</summary>
      public bool breakCmdOnStr=true        ;
      public string CmdBreakStr="<CR><LF><CR><LF>" ;
      /// <summary>
      /// Default command timeout in milliseconds, used when a command's own timeout is zero.
      /// </summary>
      public decimal SendCmdTimeOut=3000;
      public bool debugMode=false ;
      public string SmsCenterNO="";
			public string strSMSMode="PDU";
			public string strCountryCode="86";//86代表中国，1代表北美

      public SmsTermSettings()
      {
        this.port="COM2:";
      }
      public static SmsTerm.SmsTermSettings LoadFromXML(System.IO.Stream s)
      {
        return (SmsTerm.SmsTermSettings)CommBase.CommBaseSettings.LoadFromXML(s,typeof(SmsTerm.SmsTermSettings));
      }
    } 
    #endregion
  }

}
