/*
 * Sends alarm mails on one low-priority background thread. The thread sleeps on an auto-reset
 * event and, when woken with sending switched on, drains the pending messages from the shared
 * alarm mail log. The constructor, SetMailAccount and the SetValue overloads copy the account,
 * content and proxy settings into fields and rebuild the MailParams that every send hands to
 * MailHelp. OpenEmailAlarm(true) raises the flag and signals the event, which starts one batch.
 * StopEmail lowers the flag, wakes and aborts the thread, and clears the static Objmail.
 */
using System;
using System.Text;
using System.Threading;
using ZALRERIX.LogBase;

namespace BelvoRia
{
    class EmailSupport
    {
        #region 属性变量定义
        //设置Email地址

        string strsmtpSrv;              //smtp服务器
        string strSendUser;             //发送者地址
        string strSendUserPassword;     //发送者密码
        string strRecMailAddress;       //收件人地址
        string strSendMailAddress;      //发送人地址
        string strAttachmentFile;       //附件情况
        string strMailHead;             //邮件头
        string strMailBody;             //邮件内容
        string strMailCC;               //抄送

        //邮件告警线程
         Thread mailThread = null;      //线程
        /// <summary>
        /// Raised by OpenEmailAlarm and lowered by the thread just before each batch, so the thread
        /// sends only when it finds this true after a wake-up.
        /// </summary>
        bool bStartSendMail = false;    //是否邮件告警

        //线程同步
        AutoResetEvent m_mailSendEvent = new AutoResetEvent(false);
        /// <summary>
        /// Shared by every instance. SendMailProc locks on it around each read and update, so it
        /// has to be assigned before a batch runs, or the lock throws and the batch ends with a
        /// logged error.
        /// </summary>
        public static AlarmMailManager myMailAlarmLog;
        /// <summary>
        /// Cleared by StopEmail; nothing else in this class assigns it.
        /// </summary>
        public static EmailSupport Objmail = null;
        public static MailFmtSettings myMailFmt;
        #endregion

        bool bUseProxyServer = false;               //使用代理服
        string strProxyServer = "";                 //代理服务器列表：IP:端口;IP:端口
        int intProxyPort;                            //端口
        string strProxyUserID = "";                 //代理服务器登录用户名
        string strProxyUserPwd = "";                //代理服务器登录用户名密码
        string strProxyType = "";                   //代理服务器类型

        //邮件发送参数
        MailParams objMailParam = new MailParams();

        /// <summary>
        /// Builds the send parameters from the account alone, so there is no proxy and no CC. The
        /// thread then starts, but it stays parked until OpenEmailAlarm(true) signals it.
        /// </summary>
        public EmailSupport(string smtpSrv,string SendUser,string SendUserPassword,string RecMailAddress,string SendMailAddress,string AttachmentFile,string MailHead,string MailBody)
    {
        strsmtpSrv=  smtpSrv;                 
        strSendUser= SendUser;           
        strSendUserPassword= SendUserPassword;     
        strSendMailAddress= SendMailAddress;       
        strRecMailAddress= RecMailAddress;     
        strAttachmentFile= AttachmentFile;     
        strMailHead= MailHead;           
        strMailBody= MailBody;
        SetMailParam();
        //发送线程启动
        StartEmailThread();
    }
        /// <summary>
        /// Starts the waiting thread with no account set. objMailParam stays a fresh MailParams
        /// until SetValue or SetMailAccount fills it.
        /// </summary>
        public EmailSupport()
        {
            //发送线程启动
            StartEmailThread();
        }
        /// <summary>
        /// 设置邮件内容
        /// </summary>
        /// <param name="AttachmentFile"></param>
        /// <param name="MailHead"></param>
        /// <param name="MailBody"></param>
        public void SetMailContent(string AttachmentFile, string MailHead, string MailBody)
        {
            // Only the fields change here. SendMailProc reads strMailHead as the subject at send
            // time, but it takes the body from the log and always passes an empty attachment.
            strAttachmentFile = AttachmentFile;
            strMailHead = MailHead;
            strMailBody = MailBody;
        }

        public void SetMailAccount(string smtpSrv, string SendUser, string SendUserPassword, string RecMailAddress, string SendMailAddress)
        {
            strsmtpSrv = smtpSrv;
            strSendUser = SendUser;
            strSendUserPassword = SendUserPassword;
            strSendMailAddress = SendMailAddress;
            strRecMailAddress = RecMailAddress;
            // SetMailParam changes fields of the existing objMailParam, so proxy settings left by
            // an earlier SetValue(ref) call stay in place.
            SetMailParam();
        }
        //外部接口
        public void SetValue(string smtpSrv, string SendUser, string SendUserPassword, string RecMailAddress, string SendMailAddress, string AttachmentFile, string MailHead, string MailBody)
        {
            strsmtpSrv = smtpSrv;
            strSendUser = SendUser;
            strSendUserPassword = SendUserPassword;
            strSendMailAddress = SendMailAddress;
            strRecMailAddress = RecMailAddress;
            strAttachmentFile = AttachmentFile;
            strMailHead = MailHead;
            strMailBody = MailBody;
            SetMailParam();
        }

        /// <summary>
        /// 由帐户设置得到发送参数（如 GetMailParam 由邮件设置）
        /// </summary>
        private void SetMailParam()
        {
            // Only the recipient, the sender address, the password and the SMTP host are written.
            // strSendUser is not copied, and every other MailParams member keeps its previous
            // value.
            objMailParam.NoticeMailAddress = strRecMailAddress;
            objMailParam.SendMailAccount = strSendMailAddress;
            objMailParam.SendMailPWD = strSendUserPassword;
            objMailParam.SendMailSmtpAdd = strsmtpSrv;
        }
        /// <summary>
        /// Takes every setting from the format, clears the attachment, and uses MailContextFmt as
        /// the body and strCC as the copy list. It then replaces objMailParam with a new object, so
        /// values set earlier by SetMailParam are dropped.
        /// </summary>
        public void SetValue(ref MailFmtSettings mailFmt)
        {
            strsmtpSrv = mailFmt.strsmtpSrv;
            strSendUser = mailFmt.strSendUser;
            strSendUserPassword = mailFmt.strSendUserPassword;
            strSendMailAddress = mailFmt.strSendMailAddress;
            strRecMailAddress = mailFmt.strRecMailAddress;
            strAttachmentFile  ="";
            strMailHead = mailFmt.strMailHead;
            strMailBody = mailFmt.MailContextFmt;
            strMailCC = mailFmt.strCC;

            bUseProxyServer=mailFmt.bUseProxyServer  ;               //使用代理服
            strProxyServer=mailFmt.strProxyServer  ;                 //代理服务器列表：IP:端口;IP:端口
            intProxyPort=mailFmt.intProxyPort  ;                            //端口
            strProxyUserID= mailFmt.strProxyUserID;                 //代理服务器登录用户名
            strProxyUserPwd = mailFmt.strProxyUserPwd;                //代理服务器登录用户名密码
            strProxyType = mailFmt.strProxyType; 

            //更改值
            objMailParam = GetMailParam(mailFmt);
        }

        /// <summary>
        /// 由邮件设置得到发送参数（邮件设置的测试邮件也用它）
        /// </summary>
        public static MailParams GetMailParam(MailFmtSettings mailFmt)
        {
            MailParams objMailParam = new MailParams();
            objMailParam.IsProxy = mailFmt.bUseProxyServer;
            // Recipients and CC are joined by a comma. For example, "a@x" and "b@y" give
            // "a@x,b@y", and an empty CC gives "a@x,".
            objMailParam.NoticeMailAddress = mailFmt.strRecMailAddress + "," + mailFmt.strCC;
            objMailParam.ProxyIP = mailFmt.strProxyServer;
            objMailParam.ProxyPort = mailFmt.intProxyPort;
            objMailParam.ProxyPWD = mailFmt.strProxyUserPwd;
            // The proxy type is always HTTP, whatever the format's strProxyType holds.
            objMailParam.ProxyType = MailProxyType.HTTP;
            objMailParam.ProxyUID = mailFmt.strProxyUserID;
            objMailParam.SendMailAccount = mailFmt.strSendMailAddress;
            objMailParam.SendMailPWD = mailFmt.strSendUserPassword;
            objMailParam.SendMailSmtpAdd = mailFmt.strsmtpSrv;
            // The port is always 25, for every format.
            objMailParam.SendMailSmtpPort = 25 ;
            return objMailParam;
        }

        /// <summary>
        /// 开启自动发送邮件功能
        /// </summary>
        /// <param name="bflag"></param>
        public void OpenEmailAlarm(bool bflag)
        {
            bStartSendMail = bflag;
            // The event is signalled only when turning sending on. Turning it off lowers the flag
            // but does not stop a batch that is already draining the log.
            if(bflag)
             m_mailSendEvent.Set(); 
        }

        public void StartEmailThread()
        {
            // Keeps one thread per instance; a call while the thread exists does nothing.
            if (mailThread == null)
            {
                mailThread = new Thread(new ThreadStart(SendMailThread));
                mailThread.Name = "SendMailThread";
                mailThread.Priority = ThreadPriority.Lowest;
                // As a background thread it does not keep the process alive at exit.
                mailThread.IsBackground = true;
                mailThread.Start();
            }
        }
        //停止邮件告警
        public void StopEmail()
        {
            if (mailThread != null)
            {
                // The flag is lowered and the event set first, so a thread parked in WaitOne wakes
                // with nothing to send.
                bStartSendMail = false;                
                m_mailSendEvent.Set();
                if (mailThread.IsAlive)
                {
                    mailThread.Abort();
                    // Waits at most 120 ms, and mailThread is cleared whether or not the thread
                    // has ended by then.
                    mailThread.Join(120);
                    mailThread = null;
                }
                // Runs even when the thread had already ended.
                Objmail = null;
            }
        }


        /// <summary>
        /// Loops until GetNextNeedSendMsg returns -1. Each pass takes the next message, sends it
        /// through a new MailHelp with the current objMailParam and strMailHead as subject, and
        /// records the outcome with SetRecordSendedCnt.
        /// </summary>
        private void SendMailProc()
        {
            string strMsg = "";
            long lMsgId = 0;
                
            try
            {
                while (lMsgId != -1)
                {
                    // The network view inserts rows into the same log on the UI thread.
                    lock (myMailAlarmLog)
                        lMsgId = myMailAlarmLog.GetNextNeedSendMsg(ref strMsg);
                        // Only the read above is inside the lock, because the lock statement has
                        // no braces. This check and the network send run after the lock is
                        // released, so the log is never held during a send. An empty message is
                        // skipped and no count is recorded for it.
                        if (strMsg != "")
                        {
                            // A failed send is logged and counted as a try, so the mail is tried
                            // at most twice and the next ones still go.
                            bool bSended = false;
                            try
                            {
                                MailHelp objMailHelp = new MailHelp();
                                objMailHelp.MailInfoParam = objMailParam;
                                bSended = objMailHelp.SendMail(strMailHead, strMsg, "");
                                objMailHelp = null;
                            }
                            catch (Exception ex)
                            {
                                // A ThreadAbortException comes from StopEmail aborting the thread,
                                // so it is not logged as a mail error.
                                if (!(ex is ThreadAbortException))
                                    ZALRERIX.LogBase.LogBase.log.WriteLog(GUIPublic.rm.GetString("TXT_MSG_MailError") + ex.Message);
                            }
                            // bSended is still false here when SendMail threw.
                            lock (myMailAlarmLog)
                                myMailAlarmLog.SetRecordSendedCnt(lMsgId, bSended);
                        }
                };
            }
            catch (Exception ex)
            {
                // An error outside the per-mail try ends the whole batch, and the remaining
                // messages wait for the next wake-up.
                if (!(ex is ThreadAbortException))
                {
                    ZALRERIX.LogBase.LogBase.log.WriteLog(GUIPublic.rm.GetString("TXT_MSG_MailError") + ex.Message);
                }
            }
        }
        /// <summary>
        /// Loops forever. Because the event is auto-reset, one Set releases exactly one WaitOne and
        /// then the event is closed again.
        /// </summary>
        private void SendMailThread()
        {
            while (true)
            {
                m_mailSendEvent.WaitOne();
                if (bStartSendMail)
                {
                    // Cleared before the batch, so a request made while it runs starts another.
                    bStartSendMail = false;
                    SendMailProc();
                }
                else
                {
                    // A wake-up with the flag down, as StopEmail gives, only pauses 200 ms before
                    // waiting again.
                    System.Threading.Thread.Sleep(200);
                }
            }
        }
    }
}
