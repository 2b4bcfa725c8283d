using System;
using System.Collections;
using System.Threading;
using System.Net;
using System.Net.Sockets;

namespace TCPUDP
{
	/// <summary>
	/// The program's LAN server. A listening thread watches the TcpListener and, whenever a client
	/// is waiting, starts one thread running ConnectSocket.HandleConnection, which accepts that
	/// client and serves it until it leaves.
	/// </summary>
	public class ListenSocket
	{
		private TcpListener m_Listener = null;
		private Thread m_ListenThread = null;
		private ArrayList m_ClientThreads = new ArrayList();
		private volatile bool m_bRunning = false;

		public void StartServer(IPAddress ip, int port)
		{
			m_Listener = new TcpListener(ip, port);
			m_Listener.Start();
			m_bRunning = true;
			m_ListenThread = new Thread(new ThreadStart(ListenThread));
			m_ListenThread.IsBackground = true;
			m_ListenThread.Start();
		}

		/// <summary>
		/// A thread started while its client is still pending accepts that client; a spare one
		/// simply waits for the next client.
		/// </summary>
		private void ListenThread()
		{
			try
			{
				while (m_bRunning)
				{
					if (m_Listener.Pending())
					{
						ConnectSocket conn = new ConnectSocket();
						conn.SocketListen = m_Listener;
						Thread t = new Thread(new ThreadStart(conn.HandleConnection));
						t.IsBackground = true;
						lock (m_ClientThreads)
						{
							for (int i = m_ClientThreads.Count - 1; i >= 0; i--)
							{
								if (!((Thread)m_ClientThreads[i]).IsAlive)
									m_ClientThreads.RemoveAt(i);
							}
							m_ClientThreads.Add(t);
						}
						t.Start();
					}
					Thread.Sleep(100);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Stops listening (threads waiting to accept then end), closes every client and ends its
		/// thread.
		/// </summary>
		public void StopServer()
		{
			m_bRunning = false;
			if (m_Listener != null)
				m_Listener.Stop();
			if (m_ListenThread != null)
				m_ListenThread.Join(1000);
			BelvoRia.GUIPublic.ClientConnectObj.RemoveAllObj();
			lock (m_ClientThreads)
			{
				foreach (Thread t in m_ClientThreads)
				{
					if (t.IsAlive)
						t.Abort();
				}
				m_ClientThreads.Clear();
			}
			m_Listener = null;
			m_ListenThread = null;
		}
	}
}
