/*
 * Holds AT command templates for a GSM modem; those containing {0} get filled through
 * String.Format before sending.
 */
namespace BelvoRia
{
    public class SMSCOMMAND
    {
        public const string SetSendMode = "AT+CMGF={0}";  //文本格式0为PDU模式，1为文本模式
        public const string SetContextLen = "AT+CMGS={0}";  //短信内容的长度
        public const string GetCenterNO = "AT+CSCA?";  //短信中心号码
        public const string SetContextDest = "AT+CMGS={0}"; //目的手机号码
    }
}
