/*
 * Sends a plain-text mail, optionally with one attached file, to the comma-separated addresses in
 * MailInfoParam. Without a proxy, SendMail hands the message to System.Net.Mail.SmtpClient. With
 * an HTTP proxy, it opens a TcpClient to the proxy and tunnels to the SMTP server with CONNECT,
 * and MailScoketAlternation then speaks SMTP by hand over that one shared connection, sendTcp.
 * Every SMTP step goes through SendCommand, which writes one command, reads one full reply with
 * ReadFromNetStream and tests it for an expected code with CheckForError.
 */
using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;

namespace BelvoRia
{
    public class MailHelp
    {
        /// <summary>
        /// Connection used by the proxy path, or null; once MailScoketAlternation has been called,
        /// SendMail closes it and sets it back to null, so a later call opens a new tunnel.
        /// </summary>
        TcpClient sendTcp = null;
        /// <summary>
        /// Account, password, SMTP host and port, recipient list and proxy settings read by both
        /// sending paths; MailInfoParam replaces the whole object.
        /// </summary>
        private MailParams clsParam = new MailParams();

        public MailHelp()
        {
        }

        public MailParams MailInfoParam
        {
            get
            {
                return clsParam;
            }
            set
            {
                clsParam = value;
            }
        }

        #region 私有方法
        /// <summary>
        /// Precondition: sendTcp is connected and the server's 220 greeting has already been read,
        /// as SendMail does. Runs EHLO, AUTH LOGIN, user name, password, MAIL FROM, one RCPT TO per
        /// address, DATA and then the message text, throwing when a checked step still fails after
        /// its retries.
        /// </summary>
        private void MailScoketAlternation(string[] mailto,string subject,string msg,string attachpath)
        {
            bool bRet = false;
            NetworkStream netStream = sendTcp.GetStream();

            //----------ESMTP扩展协议
            string hostName = Dns.GetHostName();
            bRet = SendCommand(ref netStream, "EHLO " + hostName, "EHLO", "250");
            int flag = 0;
            // Each step is resent while its reply lacks the expected code, with flag counting
            // resends: at most 5, so 6 sends in all.
            while (!bRet && flag < 5)
            {
                flag = flag + 1;
                bRet = SendCommand(ref netStream, "EHLO " + hostName, "EHLO", "250");
            }
            //------------登录认证
            bRet = SendCommand(ref netStream, "AUTH LOGIN ", "AUTH LOGIN", "334");
            flag = 0;
            while (!bRet && flag < 5)
            {
                flag = flag + 1;
                bRet = SendCommand(ref netStream, "AUTH LOGIN ", "AUTH LOGIN", "334");
            }
            // AUTH LOGIN takes the user name and then the password as separate base64 lines, each
            // encoded from Encoding.Default bytes; a 334 reply asks for the next value.
            bRet = SendCommand(ref netStream, Convert.ToBase64String(Encoding.Default.GetBytes(clsParam.SendMailAccount)),
                "用户名", "334");
            flag = 0;
            while (!bRet && flag < 5)
            {
                flag = flag + 1;
                bRet = SendCommand(ref netStream, Convert.ToBase64String(Encoding.Default.GetBytes(clsParam.SendMailAccount)),
                    "用户名", "334");
            }
            if (!bRet)
            {
                throw new Exception("邮件帐户身份验证失败!");
            }
            // 235 is the reply that accepts the login.
            bRet = SendCommand(ref netStream, Convert.ToBase64String(Encoding.Default.GetBytes(clsParam.SendMailPWD)),
                "密码", "235"); //发送用户密码 
            flag = 0;
            // If the password step fails, the whole login is redone from EHLO up to 5 more times;
            // inside a round only EHLO is retried, and only the password reply decides whether the
            // loop ends or the throw below fires.
            while (!bRet && flag < 5)
            {
                flag = flag + 1;
                bRet = SendCommand(ref netStream, "EHLO " + hostName, "EHLO", "250");

                int flag2 = 0;
                while (!bRet && flag2 < 5)
                {
                    flag2 = flag2 + 1;
                    bRet = SendCommand(ref netStream, "EHLO " + hostName, "EHLO", "250");
                }
                bRet = SendCommand(ref netStream, "AUTH LOGIN ", "AUTH LOGIN", "334");
                bRet = SendCommand(ref netStream, Convert.ToBase64String(Encoding.Default.GetBytes(clsParam.SendMailAccount)),
                    "用户名", "334");
                bRet = SendCommand(ref netStream, Convert.ToBase64String(Encoding.Default.GetBytes(clsParam.SendMailPWD)),
                    "密码", "235"); //发送用户密码 
            }
            if (!bRet)
            {
                throw new Exception("邮件帐户身份验证失败!");
            }
            //-----------发送邮件过程
            bRet = SendCommand(ref netStream, "MAIL FROM:<" + clsParam.SendMailAccount + ">", "MAIL FROM", "250");
            flag = 0;
            while (!bRet && flag < 5)
            {
                flag = flag + 1;
                bRet = SendCommand(ref netStream, "MAIL FROM:<" + clsParam.SendMailAccount + ">", "MAIL FROM", "250");
            }
            if (!bRet)
            {
                throw new Exception("邮件发送失败!(MAIL FROM)");
            }
            // The first address gets its own RCPT TO and becomes the To header below; any further
            // addresses follow in the loop and go into Cc.
            bRet = SendCommand(ref netStream, "RCPT TO:<" + mailto[0] + ">", "RCPT TO", "250");
            flag = 0;
            while (!bRet && flag < 5)
            {
                flag = flag + 1;
                bRet = SendCommand(ref netStream, "RCPT TO:<" + mailto[0] + ">", "RCPT TO", "250");
            }
            if (!bRet)
            {
                throw new Exception("邮件发送失败!(RCPT TO:<" + mailto[0] + ">)");
            }
            if (mailto.Length > 1)
            {
                for (int i = 1; i < mailto.Length; i++)
                {
                    bRet = SendCommand(ref netStream, "RCPT TO:<" + mailto[i] + ">", "RCPT TO", "250");
                    flag = 0;
                    while (!bRet && flag < 5)
                    {
                        flag = flag + 1;
                        bRet = SendCommand(ref netStream, "RCPT TO:<" + mailto[i] + ">", "RCPT TO", "250");
                    }
                    if (!bRet)
                    {
                        throw new Exception("邮件发送失败!(RCPT TO:<" + mailto[i] + ">)");
                    }
                }
            }
            // 354 means the server now waits for the message text, ended by a line holding only a
            // dot.
            bRet = SendCommand(ref netStream, "DATA", "DATA", "354");//发送包含以回车换行[CRLF]序列结尾的数据 
            flag = 0;
            while (!bRet && flag < 5)
            {
                flag = flag + 1;
                bRet = SendCommand(ref netStream, "DATA", "DATA", "354");//发送包含以回车换行[CRLF]序列结尾的数据 
            }
            if (!bRet)
            {
                throw new Exception("邮件发送失败!(DATA)");
            }
            // Headers come first. Example: mailto {"a@x", "b@x", "c@x"} gives "To: a@x" and "Cc:
            // b@x;c@x;", with every extra address followed by a semicolon.
            StringBuilder buff = new StringBuilder();
            buff.Append("Subject: " + subject).Append("\r\nDate: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"))
                .Append("\r\nFrom: <" + clsParam.SendMailAccount + ">").Append("\r\nTo: " + mailto[0]);
            if (mailto.Length > 1)
            {
                buff.Append("\r\nCc: ");
                for (int i = 1; i < mailto.Length; i++)
                {
                    buff.Append(mailto[i] + ";");
                }
            }
            // The MIME headers and multipart body are added only when attachpath names an existing
            // file; otherwise msg goes out as the bare body. File.Exists returns false for null or
            // empty paths, so those send without an attachment.
            if (File.Exists(attachpath))
            {
                //附件：multipart/mixed，内容在前，附件以 Base64 在后
                string boundary = "=_Part_" + DateTime.Now.Ticks;
                buff.Append("\r\nMIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"" + boundary + "\"");
                // msg becomes the multipart body: the text part, then the file as base64 split
                // into lines by InsertLineBreaks, then the closing boundary with two trailing
                // dashes.
                msg = "--" + boundary + "\r\nContent-Type: text/plain\r\n\r\n" + msg
                    + "\r\n--" + boundary + "\r\nContent-Type: application/octet-stream; name=\"" + Path.GetFileName(attachpath)
                    + "\"\r\nContent-Transfer-Encoding: base64\r\nContent-Disposition: attachment; filename=\"" + Path.GetFileName(attachpath) + "\"\r\n\r\n"
                    + Convert.ToBase64String(File.ReadAllBytes(attachpath), Base64FormattingOptions.InsertLineBreaks)
                    + "\r\n--" + boundary + "--";
            }
            // The empty line after the last header is where the body begins.
            buff.Append("\r\n\r\n");
            // Every line ends in CR LF, and a line that starts with "." gets a second one, so no
            // line of the text ends the DATA phase early.
            string data = (buff.ToString() + msg).Replace("\r\n", "\n").Replace("\n", "\r\n").Replace("\r\n.", "\r\n..");
            // Sent once: a reply without 250 means the server refused the message, and outside
            // the DATA phase a second copy would be read as commands.
            bRet = SendCommand(ref netStream, data + "\r\n.\r\n", "信已发出,服务器", "250", false);
            if (!bRet)
            {
                throw new Exception("邮件发送失败!");
            }
        }

        /// <summary>
        /// 发送命令。
        /// </summary>
        /// <param name="netstream">网络数据流</param>
        /// <param name="content">发送内容</param>
        /// <param name="rehead">协议头</param>
        /// <param name="reflag">判断条件标志</param>
        /// <returns>发送状态</returns>
        private bool SendCommand(ref NetworkStream netstream, string content, string rehead, string reflag)
        {
            // Single-line commands get CR LF appended.
            return SendCommand(ref netstream, content, rehead, reflag, true);
        }

        /// <summary>
        /// 发送命令。
        /// </summary>
        /// <param name="netstream">网络数据流</param>
        /// <param name="content">发送内容</param>
        /// <param name="rehead">协议头</param>
        /// <param name="reflag">判断条件标志</param>
        /// <returns>发送状态</returns>
        private bool SendCommand(ref NetworkStream netstream, string content, string rehead, string reflag, bool isNewLine)
        {
            // Writes content, reads exactly one reply and returns whether it contains reflag. Any
            // exception, such as a dropped connection, becomes false, so the callers' retry loops
            // treat network errors like a refused command.
            bool bRet = false;
            try
            {
                WriteToNetStream(ref netstream, content, isNewLine);
                // Reading right after writing keeps each reply paired with its command; a reply
                // left unread would be matched against the next one.
                string strMessage = ReadFromNetStream(ref netstream);
                bRet = CheckForError(strMessage, reflag);
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// 向网络数据流发送字节型命令。
        /// </summary>
        /// <param name="NetStream">网络数据流</param>
        /// <param name="Command">命令参数</param>
        private void WriteToNetStream(ref NetworkStream NetStream, string Command)
        {
            WriteToNetStream(ref NetStream, Command, true);
        }

        /// <summary>
        /// 向网络数据流发送字节型命令。
        /// </summary>
        /// <param name="NetStream">网络数据流</param>
        /// <param name="Command">命令参数</param>
        private void WriteToNetStream(ref NetworkStream NetStream, string Command, bool isNewLine)
        {
            // Without the newline the text is sent as is; the CONNECT request and the DATA text
            // carry their own line endings.
            string message = isNewLine ? Command + "\r\n" : Command;
            // Sending and reading both use Encoding.Default, the same encoding the base64
            // credentials are built from.
            byte[] smBuff = Encoding.Default.GetBytes(message.ToCharArray());
            NetStream.Write(smBuff, 0, smBuff.Length);
        }

        /// <summary>
        /// 从网络数据流中读取命令。
        /// </summary>
        /// <param name="NetStream">网络数据流</param>
        /// <returns>命令</returns>
        private string ReadFromNetStream(ref NetworkStream NetStream)
        {
            // Each read takes up to 512 bytes; longer replies are joined from several reads.
            byte[] RecvBuff = new byte[512];
            string strMessage = "";
            // A reply ends with a line that is a code followed by a space, e.g. "250 OK" after
            // "250-..." lines, or with an empty line (the proxy's HTTP reply); it may come in
            // several reads.
            do
            {
                int n = NetStream.Read(RecvBuff, 0, RecvBuff.Length);
                // Read returns 0 once the peer closes; the loop then stops with whatever arrived,
                // possibly nothing.
                if (n <= 0) break;
                strMessage += Encoding.Default.GetString(RecvBuff, 0, n);
            } while (!System.Text.RegularExpressions.Regex.IsMatch(strMessage, "(^|\n)(\\d{3}( [^\r\n]*)?)?\r\n$"));
            return strMessage;
        }

        /// <summary>
        /// 该函数根据用户送进的命令确认错误是否发生。
        /// </summary>
        /// <param name="strMessage">命令</param>
        /// <param name="check">验证参数</param>
        /// <returns>错误验证</returns>
        private bool CheckForError(string strMessage, string check)
        {
            // True when check occurs anywhere in the reply, not only as its leading code.
            if (strMessage.IndexOf(check) == -1) return false;
            else return true;
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 发送邮件
        /// </summary>
        /// <param name="subject">主题</param>
        /// <param name="msg">内容</param>
        /// <param name="attachpath">附件路径</param>
        /// <returns>true:成功</returns>
        public bool SendMail(string subject,string msg,string attachpath)
        {
            // The method never returns false: every failure reaches the caller as an exception
            // rethrown from the catch below.
            bool bRet = false;
            try
            {
                string[] mailto;
                //--------------邮件检查是否为空
                mailto = clsParam.NoticeMailAddress.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (mailto == null || mailto.Length == 0)
                {
                    throw new Exception("没有邮件接收人,发送动作停止");
                }

                // IsProxy chooses between the hand-written SMTP dialogue through a proxy and
                // SmtpClient's own connection.
                if (clsParam.IsProxy)
                {
                    //-------------使用代理
                    switch (clsParam.ProxyType)
                    {
                        case MailProxyType.HTTP:
                            // Proxy setup runs only when no connection is held; an existing
                            // sendTcp is reused with no new CONNECT or greeting check.
                            if (sendTcp == null)
                            {
                                //---------------代理初始化
                                string proxyinfo = clsParam.ProxyUID + ":" + clsParam.ProxyPWD;
                                // The CONNECT request names the SMTP host and port and carries
                                // Basic proxy credentials, the base64 of "ProxyUID:ProxyPWD"; it
                                // ends with an empty line, so it is written without an extra CR
                                // LF.
                                string mailinfo = "CONNECT " + clsParam.SendMailSmtpAdd + ":" + clsParam.SendMailSmtpPort + " HTTP/1.0\r\nProxy-Authorization: Basic "
                                    + Convert.ToBase64String(Encoding.Default.GetBytes(proxyinfo)) + "\r\n\r\n";
                                bool isuseproxy = true;
                                if (isuseproxy)
                                {
                                    sendTcp = new TcpClient(clsParam.ProxyIP, clsParam.ProxyPort);
                                }
                                else
                                {
                                    sendTcp = new TcpClient(clsParam.SendMailSmtpAdd, clsParam.SendMailSmtpPort);
                                }
                                NetworkStream netStream = sendTcp.GetStream();
                                if (isuseproxy)
                                {
                                    WriteToNetStream(ref netStream, mailinfo, false);
                                }
                                // The first read must hold the proxy's status line; 200 under
                                // HTTP/1.0 or HTTP/1.1 means the tunnel is open.
                                string res1 = ReadFromNetStream(ref netStream);
                                bool flag = false;
                                if (isuseproxy)
                                {
                                    flag = CheckForError(res1, "HTTP/1.0 200") || CheckForError(res1, "HTTP/1.1 200");
                                    if (flag) //验证代理
                                    { }
                                    else
                                    {
                                        throw new Exception("邮件代理连接失败\r\n");
                                    }
                                    // With the tunnel open, the next reply comes from the mail
                                    // server and must be its 220 greeting before EHLO may be sent.
                                    string res2 = ReadFromNetStream(ref netStream);
                                    flag = CheckForError(res2, "220");//验证smtp地址
                                    if (flag) //验证smtp地址
                                    { }
                                    else
                                    {
                                        throw new Exception("远端服务器连接失败\r\n");
                                    }
                                }
                                else
                                {

                                    flag = CheckForError(res1, "220");//验证smtp地址
                                    if (flag) //验证smtp地址
                                    { }
                                    else
                                    {
                                        throw new Exception("邮件服务器连接失败\r\n");
                                    }
                                }
                            }

                            // If the dialogue throws, the connection is closed and cleared before
                            // rethrowing, so the finally below finds null and sends no QUIT.
                            try { MailScoketAlternation(mailto, subject, msg, attachpath); }
                            catch (Exception ex) { sendTcp.Close(); sendTcp = null; throw ex; }
                            finally
                            {
                                if (sendTcp != null)
                                {
                                    try
                                    {
                                        NetworkStream netStream = sendTcp.GetStream();
                                        // On success QUIT ends the session; its reply is not read,
                                        // because the connection is closed straight after.
                                        WriteToNetStream(ref netStream, "QUIT");
                                    }
                                    catch (Exception ex)
                                    {
                                        throw ex;
                                    }
                                    finally
                                    {
                                        sendTcp.Close();
                                        sendTcp = null;
                                    }
                                }
                            }
                            break;
                        case MailProxyType.SOCKS4:
                            break;
                        case MailProxyType.SOCKS5:
                            break;
                    }
                }
                else
                {
                    //----------------直接连接邮件服务器
                    System.Net.Mail.MailMessage message = new System.Net.Mail.MailMessage();
                    // SmtpClient runs the whole handshake itself, logging in with the same account
                    // and password on the configured host and port, without SSL.
                    System.Net.Mail.SmtpClient smtp = new System.Net.Mail.SmtpClient();
                    //初始化SMTP的连接
                    smtp.Credentials = new NetworkCredential(clsParam.SendMailAccount, clsParam.SendMailPWD);
                    smtp.Port = clsParam.SendMailSmtpPort;
                    smtp.Host = clsParam.SendMailSmtpAdd;
                    smtp.EnableSsl = false;
                    //设置发件人的地址
                    message.From = new System.Net.Mail.MailAddress(clsParam.SendMailAccount, "", Encoding.Default);
                    //设置收件人地址
                    message.To.Add(mailto[0]);
                    if (mailto.Length > 1)
                    {
                        for (int i = 1; i < mailto.Length; i++)
                        {
                            message.CC.Add(mailto[i]);
                        }
                    }
                    // As on the proxy path, the file is attached only when it exists.
                    if (File.Exists(attachpath))
                    {
                        message.Attachments.Add(new System.Net.Mail.Attachment(attachpath));
                    }
                    message.IsBodyHtml = false;
                    message.BodyEncoding = Encoding.Default;
                    message.SubjectEncoding = Encoding.Default;
                    // Asks the server for a delivery notice only if delivery fails.
                    message.DeliveryNotificationOptions = System.Net.Mail.DeliveryNotificationOptions.OnFailure;
                    message.Subject = subject;
                    message.Body = msg;
                    smtp.Send(message);
                }

                bRet = true;
            }
            catch (Exception ex)
            {
                bRet = false;
                throw ex;
            }
            finally
            {
            }
            return bRet;
        }

        #endregion
    }
}
