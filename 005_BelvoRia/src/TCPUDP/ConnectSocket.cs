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

			try
			{
				int iRecvCount;//实际Recieve 的字节数。

				//声明 byte 数组输送消息
				byte[] bytes = new byte[TCP_BUF_SIZE];

				//监听客户请求成功时返回一个对象 NetObj用于传输信息
                TcpClient  client =  SocketListen.AcceptTcpClient() ;
                // One object per accepted client; it is registered under its remote IP and port
                // and removed under the same pair after the read loop ends.
                NetObj m_NetObj = new NetObj(client);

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
                NetworkStream clientStream = m_NetObj.client.GetStream(); //管理服务器和客户端的连接
  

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

                    // The whole buffer is decoded as UTF-16, not just the iRecvCount bytes
                    // received, so the bytes past the read count are decoded along with the data.
                    string clientMessage = System.Text.Encoding.Unicode.GetString(bytes, 0, bytes.Length);
                    BelvoRia.LANProtocol.DecodeBuf(clientMessage, ref m_NetObj); //解析通讯数据


				}
                
                //清理数据集合和退出线程
                clientStream.Close();
                // Any exception on this thread is swallowed by the empty catch and skips this
                // cleanup.
                BelvoRia.GUIPublic.ClientConnectObj.RemoveObj(m_NetObj.ip, m_NetObj.port);
                m_NetObj.client.Close();
               
            }
			catch
			{
			}
		}

    }
}
