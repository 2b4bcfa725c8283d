/*----------------------------------------
功能：网络记录仪的指令集（经 LanBase / DsrLanProxy，与串口相同的指令）
---------------------------------------*/
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace BelvoRia
{
    public class LANCommandSet
    {
        /// <summary>
        /// True while the connection made by OpenLanConnect is usable.
        /// </summary>
        public static bool LanOnLine = false;
        /// <summary>
        /// 上一条命令的执行结果
        /// </summary>
        public static CCommandExecuteResult m_LastSendRet = CCommandExecuteResult.ENUM_COMMANDEXE_IDLE;
        //当前连接的 "ip\r\nport"
        private static string strConnected = "";

        /// <summary>
        /// 连接记录仪："ip\r\nport". An open connection to the same address is kept.
        /// </summary>
        public static void OpenLanConnect(string strNetInfo)
        {
            // An open link to the same ip\r\nport is reused without reconnecting; a link to
            // another address is released first.
            if (LanOnLine && strConnected == strNetInfo)
                return;
            if (LanOnLine)
                LanBase.ReleaseConnection();
            // CreateConnect returns nonzero on success. On failure LanOnLine and strConnected are
            // cleared, and the message shows the address as ip:port, with \r\n replaced by ':'.
            LanOnLine = LanBase.CreateConnect(strNetInfo) != 0;
            strConnected = LanOnLine ? strNetInfo : "";
            if (!LanOnLine)
                throw new Exception(String.Format(GUIPublic.rm.GetString("EXP_CHT_COMMOpenFailed"), strNetInfo.Replace("\r\n", ":")));
        }

        /// <summary>
        /// Records the result; a failed command throws, and a time-out drops the connection.
        /// </summary>
        private static void CheckResult(int nRet, string strDesc)
        {
            // The raw result is stored before any throw, so callers can read m_LastSendRet after
            // catching.
            m_LastSendRet = (CCommandExecuteResult)nRet;
            switch (m_LastSendRet)
            {
                case CCommandExecuteResult.ENUM_COMMANDEXE_OK:
                // A finished download also counts as success.
                case CCommandExecuteResult.ENUM_COMMANDEXE_DOWNLOADFINISHED:
                    return;
                case CCommandExecuteResult.ENUM_COMMANDEXE_TIMEOUT:
                    // After a time-out the link is released and LanOnLine is false, so the next
                    // OpenLanConnect reconnects even to the same address.
                    LanOnLine = false;
                    LanBase.ReleaseConnection();
                    throw new Exception(strDesc + GUIPublic.rm.GetString("CMD_ERR_TimeOut"));
                default:
                    throw new Exception(strDesc + GUIPublic.rm.GetString("CMD_ERR_RetValError"));
            }
        }

        /// <summary>
        /// 执行命令，strData 取得应答数据
        /// </summary>
        public static void TakeCommand(tagDSRCMDID cmdId, string strSN, string strDesc, ref string strData)
        {
            // The resolution flag comes from the type of GUIPublic.objCollector, not from the
            // recorder strSN.
            CheckResult(LanBase.TakePcCommand((int)cmdId, strSN, GUIPublic.IsHighResolutionDSR(GUIPublic.objCollector.标识信息) ? 1 : 0), strDesc);
            IntPtr p = LanBase.TakeCommandData();
            // A null data pointer gives an empty reply; PtrToStringAnsi copies the library's text
            // into a managed string.
            strData = p == IntPtr.Zero ? "" : Marshal.PtrToStringAnsi(p);
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        public static void TakeCommonParamCommand(tagDSRCMDID cmdId, string strSN, string strValue, string strDesc)
        {
            CheckResult(LanBase.SetCommonParam((int)cmdId, strSN, strValue), strDesc);
        }

        private static Hashtable TakeValues(tagDSRCMDID cmdId, string strDesc)
        {
            // This overload addresses the current recorder, GUIPublic.CurDSR.
            return TakeValues(cmdId, GUIPublic.CurDSR.SN, strDesc);
        }

        /// <summary>
        /// The Key=Value pairs of the reply of the recorder strSN (the network view polls several).
        /// </summary>
        public static Hashtable TakeValues(tagDSRCMDID cmdId, string strSN, string strDesc)
        {
            string strData = "";
            TakeCommand(cmdId, strSN, strDesc, ref strData);
            // The reply is CRLF-separated text; empty lines are dropped, and the rest go through
            // the same Key=Value parsing as serial replies.
            return CommandSet.ParseValues(strData.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
        }

        public static void TakeSysState(ref DSRState state)
        {
            // Each Take method fills its object through the shared CommandSet Fill method, so the
            // network and serial links set the same fields from the same keys.
            CommandSet.FillSysState(TakeValues(tagDSRCMDID.enumCmd_TakeSysState, GUIPublic.rm.GetString("CMD_TAK_SysState")), state);
        }

        public static void TakeRecordInfo(ref DSRState state)
        {
            CommandSet.FillRecordInfo(TakeValues(tagDSRCMDID.enumCmd_cmdTakeRecordInfo, GUIPublic.rm.GetString("CMD_TAK_RecordInfo")), state);
        }

        public static void TakeProductInfo(ref Collector obj)
        {
            CommandSet.FillProductInfo(TakeValues(tagDSRCMDID.enumCmd_TakeProductInfo, GUIPublic.rm.GetString("CMD_TAK_ProductInfo")), obj);
        }

        public static void TakeRecordSet(ref Collector obj)
        {
            CommandSet.FillRecordSet(TakeValues(tagDSRCMDID.enumCmd_cmdTakeRecordSet, GUIPublic.rm.GetString("CMD_TAK_RecordSet")), obj);
        }

        public static void TakeParamSet(ref Collector obj)
        {
            CommandSet.FillParamSet(TakeValues(tagDSRCMDID.enumCmd_cmdTakeParamSet, GUIPublic.rm.GetString("CMD_TAK_ParamSet")), obj);
        }

        public static void TakeRealData(Collector obj)
        {
            CommandSet.AddRealData(TakeValues(tagDSRCMDID.enumCmd_cmdTakeRealData, ""), obj);
        }

        /// <summary>
        /// 下载记录：the library gives one "meter,temperature,humidity" line of raw values per
        /// record; they are packed as the serial packets and saved by CommandDelegate.DownLoadSave.
        /// Returns the number of records.
        /// </summary>
        public static int TakeRecordData(string strFileName, Collector obj)
        {
            string strData = "";
            TakeCommand(tagDSRCMDID.enumCmd_cmdTakeRecordData, GUIPublic.CurDSR.SN, "", ref strData);
            bool bHigh = GUIPublic.IsHighResolutionDSR(obj.标识信息);
            ArrayList arl = new ArrayList();
            // The list mimics a serial download: the echo of DownloadCmd first, then one packet
            // per record, then \r\nOK!, so DownLoadSave handles both links alike.
            arl.Add(CommandSet.DownloadCmd);
            string[] lines = strData.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                string[] v = line.Split(',');
                // A line with fewer than three fields throws, and each value must parse as a
                // 16-bit integer.
                short h = short.Parse(v[2]);
                byte[] m = BitConverter.GetBytes(short.Parse(v[0]));
                byte[] t = BitConverter.GetBytes(short.Parse(v[1]));
                // High-resolution recorders keep humidity as two bytes; the others store one
                // signed byte and a zero, so -5 becomes 251, 0 and 45 becomes 45, 0. BitConverter
                // uses the machine's byte order.
                byte[] hb = bHigh ? BitConverter.GetBytes(h) : new byte[] { (byte)(sbyte)h, 0 };
                // Each record becomes a one-record packet: a count of 1 and six bytes, the 7 = 1 +
                // 6*1 bytes IsPCWord expects on the serial link.
                arl.Add(new string(new char[] { (char)1, (char)m[0], (char)m[1], (char)t[0], (char)t[1], (char)hb[0], (char)hb[1] }));
            }
            arl.Add("\r\nOK!");
            CommandDelegate.DownLoadSave(arl, strFileName);
            // The count is the number of reply lines passed on as records, and zero for an empty
            // reply.
            return lines.Length;
        }
    }
}
