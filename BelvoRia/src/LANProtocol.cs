/*
 * Parses a command text from the LAN server and hands it to the main frame on the UI thread. A
 * ReadRealData command yields the recorder serial number for myRecvRealDataDelegate; a ReadDSRSN
 * command is passed whole to myRecvReadDSRSNDelegate; other text is ignored. Any failure is
 * logged, not thrown.
 */
using System;

namespace BelvoRia
{
    public class LANProtocol
    {
        //解析服务端通讯信息
        public static void DecodeBuf(string strCmd, ref TCPUDP.NetObj oClient)
        {
            try
            {
                int bangIndex;
                int atIndex;
                string dsrsn;
                // The escaped pattern matches a literal backslash-r-backslash-n in the text, not a
                // CRLF.
                if (strCmd.IndexOf("ReadRealData\\r\\n", 0) != -1)
                {
                    bangIndex = strCmd.IndexOf("!", 0);
                    atIndex = strCmd.IndexOf("@", 0);
                    if (bangIndex == -1 || atIndex == -1)
                    {
                        return;
                    }
                    // The serial number lies between '@' and the first '!', so "x@AB12!..." yields
                    // AB12; an '@' after the '!' makes Substring throw, and the catch logs that.
                    dsrsn = strCmd.Substring(0, bangIndex);
                    dsrsn = dsrsn.Substring(atIndex + 1);
                    strCmd = strCmd.Substring(bangIndex + 1);
                    // Invoke runs the handler on the frame's thread and blocks until it returns.
                    GUIPublic.frameWork.Invoke(GUIPublic.frameWork.myRecvRealDataDelegate, new object[]{dsrsn, oClient});
                }
                else if (strCmd.IndexOf("ReadDSRSN\\r\\n", 0) != -1)
                {
                    GUIPublic.frameWork.Invoke(GUIPublic.frameWork.myRecvReadDSRSNDelegate, new object[]{strCmd, oClient});
                }
            }
            catch (Exception e)
            {
                // The command is lost; the log keeps why.
                ZALRERIX.LogBase.LogBase.log.WriteLog("LAN server command failure,Reason:" + e.Message);
            }
        }
    }
}
