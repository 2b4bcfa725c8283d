/*
 * A plain set of SMTP and proxy connection values for sending alarm mail, with SMTP port 25 and an
 * HTTP proxy type as defaults; no field is checked here.
 */
using System;

namespace BelvoRia
{
    /// <summary>
    /// 邮件发送参数：MailHelp 按它连接 SMTP 服务器（或经代理）并发信，EmailSupport 由邮件格式设置填写。
    /// </summary>
    public class MailParams
    {
        public bool IsProxy = false;                        //是否经代理服务器发信
        public string NoticeMailAddress = "";               //收件人地址，逗号分隔：第一个为收件人，其余抄送
        public string ProxyIP = "";
        public int ProxyPort = 0;
        public string ProxyUID = "";
        public string ProxyPWD = "";
        public MailProxyType ProxyType = MailProxyType.HTTP;
        public string SendMailAccount = "";                 //发件帐户：SMTP 登录名，也是发件人地址
        public string SendMailPWD = "";
        public string SendMailSmtpAdd = "";                 //SMTP 服务器地址
        public int SendMailSmtpPort = 25;
    }
}
