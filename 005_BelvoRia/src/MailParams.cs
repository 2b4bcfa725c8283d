using System;

namespace BelvoRia
{
    /// <summary>
    /// 邮件发送参数：MailHelp 按它连接 SMTP 服务器（或经代理）并发信，EmailSupport 由邮件格式设置填写。
    /// </summary>
    public class MailParams
    {
        /// <summary>是否经代理服务器发信</summary>
        public bool IsProxy { get; set; } = false;
        /// <summary>收件人地址，逗号分隔：第一个为收件人，其余抄送</summary>
        public string NoticeMailAddress { get; set; } = "";
        public string ProxyIP { get; set; } = "";
        public int ProxyPort { get; set; } = 0;
        public string ProxyUID { get; set; } = "";
        public string ProxyPWD { get; set; } = "";
        public MailProxyType ProxyType { get; set; } = MailProxyType.HTTP;
        /// <summary>发件帐户：SMTP 登录名，也是发件人地址</summary>
        public string SendMailAccount { get; set; } = "";
        public string SendMailPWD { get; set; } = "";
        /// <summary>SMTP 服务器地址</summary>
        public string SendMailSmtpAdd { get; set; } = "";
        public int SendMailSmtpPort { get; set; } = 25;
    }
}
