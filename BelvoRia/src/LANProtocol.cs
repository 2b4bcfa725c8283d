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
                int findIndex;
                int findIndex2;
                string dsrsn;
                object[] args;
                if (strCmd.IndexOf("ReadRealData\\r\\n", 0) != -1)
                {
                    findIndex = strCmd.IndexOf("!", 0);
                    findIndex2 = strCmd.IndexOf("@", 0);
                    if (findIndex == -1 || findIndex2 == -1)
                    {
                        return;
                    }
                    dsrsn = strCmd.Substring(0, findIndex);
                    dsrsn = dsrsn.Substring(findIndex2 + 1);
                    strCmd = strCmd.Substring(findIndex + 1);
                    args = new object[]{dsrsn, oClient};
                    GUIPublic.frameWork.Invoke(GUIPublic.frameWork.myRecvRealDataDelegate, args);
                }
                else if (strCmd.IndexOf("ReadDSRSN\\r\\n", 0) != -1)
                {
                    args = new object[]{strCmd, oClient};
                    GUIPublic.frameWork.Invoke(GUIPublic.frameWork.myRecvReadDSRSNDelegate, args);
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
