using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;

namespace TCPUDP
{
	class ConnectSocket
	{ 


        public const int TCP_BUF_SIZE = 4096 ;
        

        //声明 TcpListener 实例用于监听输送请求
        public TcpListener  SocketListen = null ;
        public void HandleConnection()
		{ 
			NetObj m_NetObj = null;
			NetworkStream clientStream = null;
			try
			{
				int iRecvCount;//实际Recieve 的字节数。

				//声明 byte 数组输送消息
				byte[] bytes = new byte[TCP_BUF_SIZE];

				//监听客户请求成功时返回一个对象 NetObj用于传输信息
                TcpClient  client =  SocketListen.AcceptTcpClient() ;
                // One object per accepted client; it is registered under its remote IP and port
                // and removed under the same pair after the read loop ends.
                m_NetObj = new NetObj(client);

                //取得IP地址
                IPEndPoint pt = (IPEndPoint)client.Client.RemoteEndPoint;
                String strIP = pt.Address.ToString();
                int iPort = pt.Port;

                m_NetObj.ip = strIP;
                m_NetObj.port = iPort;
                
                m_NetObj.client = client;
                m_NetObj.ThisThread = Thread.CurrentThread;
                //添加ID
                BelvoRia.GUIPublic.ClientConnectObj.AddObj(m_NetObj);

                //取得一个从客户端连接对象NetObj传输的 byte  流 。
                clientStream = m_NetObj.client.GetStream(); //管理服务器和客户端的连接
  

                bool loopAcceptClients = true;

                //对TCP监听到的信息进行处理
                while (loopAcceptClients)
				{

                    
					//声明 byte 数组输送消息
					bytes = new byte[TCP_BUF_SIZE];
					/****************************************************************/
					iRecvCount = clientStream.Read(bytes, 0, bytes.Length);    //从客户端接收信息
					// A zero-byte read means the client closed the connection, which ends the loop
					// and leads to cleanup.
					if(iRecvCount == 0)
					{
                        break;
					}

                    // Only the iRecvCount bytes received are decoded as UTF-16.
                    string clientMessage = System.Text.Encoding.Unicode.GetString(bytes, 0, iRecvCount);
                    BelvoRia.LANProtocol.DecodeBuf(clientMessage, ref m_NetObj); //解析通讯数据


				}
            }
			catch (Exception e)
			{
				// A reset connection or a failed read or decode ends this client; the server goes
				// on. StopServer aborts the thread (that exception goes on past this catch, and
				// RemoveAllObj takes the client).
				if (m_NetObj != null && !(e is ThreadAbortException))
					ZALRERIX.LogBase.LogBase.log.WriteLog("LAN server client failure,Reason:" + e.Message);
			}
            //清理数据集合和退出线程，连接出错时也清理
			if (m_NetObj != null)
			{
				if (clientStream != null) clientStream.Close();
				BelvoRia.GUIPublic.ClientConnectObj.RemoveObj(m_NetObj.ip, m_NetObj.port);
				m_NetObj.client.Close();
			}
		}

    }
}
