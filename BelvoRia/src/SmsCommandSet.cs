/*----------------------------------------
功能：与短信相关的AT指令集
部分指令参考资料：
http://tldp.org/HOWTO/Text-Messaging-Howto/ ；
http://www.smssolutions.net/tutorials/gsm/sendsmsat/；
http://www.smssolutions.net/tutorials/gsm/
---------------------------------------*/
using System;
using System.Text;
using System.Collections;

namespace BelvoRia
{
    public class SmsCommandSet
    {
        /// <summary>
        /// Upper bound on the 50 ms waits in CallMobile between dialling and hanging up; the
        /// default 500 allows about 25 seconds.
        /// </summary>
        public static int nDialCount = 500;
        /// <summary>
        /// Any nonzero value ends CallMobile's wait loop early; within this class it is only read,
        /// never reset, so after a nonzero value later calls skip the wait.
        /// </summary>
        public static int nEndDialFlag = 0;
        //<summary>
        //功能：设置短信服务参数
        //<summary>
        //<param name="strCmdWord">指令</param>
        //<param name="val">参数值</param>
        //<param name="propertyname">指令名称</param>
        //<returns>true表示修改成功，否则为false</returns>
        public static bool SetCommonParam(string strCmdWord, Object val, string propertyname)
        {
            String strCmd = "";
            try
            {
                // Fails with a localized message when the port is offline, before any command is
                // built.
                if (SmsTerm.smsterm.Online == false)
                    throw new Exception(GUIPublic.rm.GetString("TXT_EXP_SMSPORTClosing"));
                // A null value is the only case that returns false; every device failure throws
                // instead.
                if (val == null)
                    return false;
                // Enum values are formatted by their integer, so with SetSendMode an enum value of
                // 1 becomes "AT+CMGF=1"; other values go through ToString.
                if (val is Enum)
                    strCmd = String.Format(strCmdWord, (int)val);
                else
                    strCmd = String.Format(strCmdWord, val.ToString());
                // The description joins a localized prefix with propertyname, and this call uses
                // WaitRetValue where the other methods use WaitSingObject.
                ZALVOVIKCmd requestCmdset1 = new ZALVOVIKCmd(strCmd, GUIPublic.rm.GetString("TXT_EXP_SETSMS") + propertyname, ZALVOVIKCmdOverStyle.WaitRetValue, false, null);
                // IsSucceedOfCmdRet judges SendSMSCmd's result; on failure the terminal's last
                // error text becomes the exception message.
                if (!SmsTerm.smsterm.IsSucceedOfCmdRet(SmsTerm.smsterm.SendSMSCmd(requestCmdset1)))
                {
                    throw new Exception(SmsTerm.smsterm.GetLastError());
                }
                return true;
            }
            catch (Exception em)
            {
                // Every failure, the offline check included, reaches the caller as a plain
                // Exception carrying just the message.
                throw new Exception(em.Message);
            }
        }

        //取得本机短信息中心的号码
        public static void TakeCenterNo(ref string ascenterno)
        {
            try
            {
                // Unlike the other methods, no Online check precedes this query.
                ZALVOVIKCmd requestCmdset1 = new ZALVOVIKCmd(SMSCOMMAND.GetCenterNO, GUIPublic.rm.GetString("TXT_MSG_ReadCSCA"), ZALVOVIKCmdOverStyle.WaitSingObject, false, null);
                if (!SmsTerm.smsterm.IsSucceedOfCmdRet(SmsTerm.smsterm.SendSMSCmd(requestCmdset1)))
                {
                    throw new Exception(SmsTerm.smsterm.GetLastError());
                }
                // The reply is fetched with the command string and cast to an ArrayList whose
                // first entry is taken as the response line.
                ArrayList array = (System.Collections.ArrayList)SmsTerm.smsterm.GetRetObject(SMSCOMMAND.GetCenterNO);
                ascenterno = array[0].ToString();
                // A non-empty line is cut to 13 characters starting at index 9; a line shorter
                // than 22 characters makes Substring throw, which the catch reports under the
                // read-center prefix.
                if (ascenterno.Length > 0)
                    ascenterno = ascenterno.Substring(9, 13);
                else
                    ascenterno = "";
            }
            catch (Exception em)
            {
                // Errors here are prefixed with the localized read-center text and a colon, unlike
                // the other methods.
                throw new Exception(GUIPublic.rm.GetString("TXT_MSG_ReadCSCA") + ":" + em.Message);
            }
        }

        //发送短信
        public static bool SendContext(string strcenterno, string strmobile, string strcontext, string strSMSMode, string strCountryCode)
        {
            String strCmd = "";
            try
            {
                if (SmsTerm.smsterm.Online == false)
                    throw new Exception(GUIPublic.rm.GetString("TXT_EXP_SMSPORTClosing"));
                string strContent;
                ZALVOVIKCmd requestCmdset1;
                // Only the exact string "PDU" selects PDU mode; any other value, null included,
                // takes the text-mode branch.
                if (strSMSMode == "PDU")
                {
                    strContent = GUIPublic.sms.EncodePdu(strcenterno, strmobile, strcontext, strCountryCode);
                    // The AT+CMGS length comes from GUIPublic.sms.nLength, read after EncodePdu
                    // has produced the payload for this message, so these two steps must stay in
                    // this order.
                    strCmd = string.Format(SMSCOMMAND.SetContextLen, GUIPublic.sms.nLength);
                    requestCmdset1 = new ZALVOVIKCmd(strCmd, GUIPublic.rm.GetString("TXT_MSG_SETSMSContentLength"), ZALVOVIKCmdOverStyle.WaitSingObject, false, null);
                    if (!SmsTerm.smsterm.IsSucceedOfCmdRet(SmsTerm.smsterm.SendSMSCmd(requestCmdset1)))
                    {
                        throw new Exception(SmsTerm.smsterm.GetLastError());
                    }
                    // Character 0x1A (Ctrl+Z) ends message input after the AT+CMGS prompt; this
                    // send passes a larger 20000 timeout value than the prompt step.
                    strCmd = String.Format("{0}" + '\x1a', strContent);
                    requestCmdset1 = new ZALVOVIKCmd(strCmd, GUIPublic.rm.GetString("TXT_MSG_SendSMSContent"), ZALVOVIKCmdOverStyle.WaitSingObject, false, null, 20000);
                    if (!SmsTerm.smsterm.IsSucceedOfCmdRet(SmsTerm.smsterm.SendSMSCmd(requestCmdset1)))
                    {
                        throw new Exception(SmsTerm.smsterm.GetLastError());
                    }
                    // The reply is fetched with the command text and not used; reaching here means
                    // both steps succeeded, so true is returned.
                    SmsTerm.smsterm.GetRetObject(strCmd);
                    return true;
                }
                else
                {
                    // The text goes out unchanged; strcenterno and strCountryCode are unused in
                    // this branch.
                    strContent = strcontext;
                    // In text mode AT+CMGS takes the destination number, quoted, instead of a length.
                    strCmd = string.Format(SMSCOMMAND.SetContextLen, "\"" + strmobile + "\"");
                    requestCmdset1 = new ZALVOVIKCmd(strCmd, GUIPublic.rm.GetString("TXT_MSG_SETSMSContentLength"), ZALVOVIKCmdOverStyle.WaitSingObject, false, null);
                    if (!SmsTerm.smsterm.IsSucceedOfCmdRet(SmsTerm.smsterm.SendSMSCmd(requestCmdset1)))
                    {
                        throw new Exception(SmsTerm.smsterm.GetLastError());
                    }
                    // Same Ctrl+Z terminated send with the 20000 timeout value as in the PDU
                    // branch.
                    strCmd = String.Format("{0}" + '\x1a', strContent);
                    requestCmdset1 = new ZALVOVIKCmd(strCmd, GUIPublic.rm.GetString("TXT_MSG_SendSMSContent"), ZALVOVIKCmdOverStyle.WaitSingObject, false, null, 20000);
                    if (!SmsTerm.smsterm.IsSucceedOfCmdRet(SmsTerm.smsterm.SendSMSCmd(requestCmdset1)))
                    {
                        throw new Exception(SmsTerm.smsterm.GetLastError());
                    }
                    SmsTerm.smsterm.GetRetObject(strCmd);
                    return true;
                }
            }
            catch (Exception em)
            {
                throw new Exception(em.Message);
            }
        }

        public static bool CallMobile(string strmobile)
        {
            String strCmd = "";
            try
            {
                if (SmsTerm.smsterm.Online == false)
                    throw new Exception(GUIPublic.rm.GetString("TXT_EXP_SMSPORTClosing"));
                // In the AT command set, ATD with a trailing semicolon places a voice call rather
                // than a data call.
                strCmd = "ATD" + strmobile + ";" + "\r\n";
                //人为超时控制不应低于2000
                ZALVOVIKCmd requestCmdset1 = new ZALVOVIKCmd(strCmd, GUIPublic.rm.GetString("TXT_MSG_SendSMSContent"), ZALVOVIKCmdOverStyle.WaitSingObject, false, null, 5000);
                // A failed dial is not reported: the method still waits and hangs up, and the
                // reply is fetched only when the dial succeeded.
                if (!SmsTerm.smsterm.IsSucceedOfCmdRet(SmsTerm.smsterm.SendSMSCmd(requestCmdset1)))
                {
                }
                else SmsTerm.smsterm.GetRetObject(strCmd);

                // The post-increment test lets the body run at most nDialCount times, so 500 gives
                // 500 sleeps of 50 ms, about 25 seconds; nDialCount 0 gives no wait, and a nonzero
                // nEndDialFlag stops sooner.
                for (int j = 0; j++ < SmsCommandSet.nDialCount && SmsCommandSet.nEndDialFlag == 0;)
                {
                    System.Threading.Thread.Sleep(50);
                }
                // ATH hangs up; if this first attempt fails, it is sent once more and that second
                // result is ignored.
                strCmd = "ATH" + "\r\n";
                //人为超时控制不应低于2000
                requestCmdset1 = new ZALVOVIKCmd(strCmd, GUIPublic.rm.GetString("TXT_MSG_SendSMSContent"), ZALVOVIKCmdOverStyle.WaitSingObject, false, null, 2000);
                if (!SmsTerm.smsterm.IsSucceedOfCmdRet(SmsTerm.smsterm.SendSMSCmd(requestCmdset1)))
                {
                    strCmd = "ATH" + "\r\n";
                    //人为超时控制不应低于2000
                    requestCmdset1 = new ZALVOVIKCmd(strCmd, GUIPublic.rm.GetString("TXT_MSG_SendSMSContent"), ZALVOVIKCmdOverStyle.WaitSingObject, false, null, 2000);
                    SmsTerm.smsterm.IsSucceedOfCmdRet(SmsTerm.smsterm.SendSMSCmd(requestCmdset1));
                }
                else
                    SmsTerm.smsterm.GetRetObject(strCmd);
                // Returns true whether or not the dial or hang-up succeeded; failures reach the
                // caller only as exceptions.
                return true;
            }
            catch (Exception em)
            {
                throw new Exception(em.Message);
            }
        }
    }
}
