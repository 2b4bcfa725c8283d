/*
 * Keeps a bounded list of connected TCP clients, each wrapped in a NetObj holding its ip, port,
 * TcpClient and optional worker thread. m_iCurrentCount tracks the list's size and every add or
 * remove here changes both together; adds past the limit are dropped silently. Lookups by ip and
 * port scan in order and act on the first match. RemoveAllObj also aborts each entry's live thread
 * and closes its client, while the RemoveObj overloads only drop entries. Writes lock on the list
 * object itself, while Peek and FindObj read without the lock.
 */
using System.Collections;
using System.Net.Sockets;
using System.Threading;

namespace TCPUDP
{
    public class MyClientList
    {
        private ArrayList m_ClientList;
        private int m_iMaxConnect;
        private int m_iCurrentCount = 0;

        public MyClientList(int nMaxConnect)
        {
            // Zero, negative or int.MaxValue means no practical limit, stored as int.MaxValue - 1;
            // so 0 gives a cap of 2147483646, while 10 gives a cap of 10.
            if (nMaxConnect >= int.MaxValue || nMaxConnect <= 0)
                m_iMaxConnect = int.MaxValue - 1;
            else
                m_iMaxConnect = nMaxConnect;
            // With no limit the list starts at the ArrayList's default capacity.
            m_ClientList = nMaxConnect > 0 ? new ArrayList(nMaxConnect) : new ArrayList();
            m_iCurrentCount = 0;
        }

        public bool IsFull()
        {
            return m_iCurrentCount >= m_iMaxConnect;
        }

        public ArrayList GetClientList()
        {
            // Returns the live list, not a copy, so changes made through it do not update
            // m_iCurrentCount.
            return m_ClientList;
        }

        public void AddObj(object o)
        {
            if (m_iCurrentCount >= m_iMaxConnect)
                return;
            lock (this)
            {
                m_ClientList.Add(o);
                m_iCurrentCount++;
            }
        }

        public object Peek(int nPos)
        {
            object obj;
            // Positions at or beyond the count give null rather than an exception.
            if (nPos < m_iCurrentCount)
                obj = m_ClientList[nPos];
            else
                obj = null;
            return obj;
        }

        public bool RemoveObj(int nPos)
        {
            if (m_iCurrentCount <= 0)
                return false;
            // Valid positions run from 0 to count - 1; with 3 entries, positions 0, 1 and 2 are
            // removed and 3 returns false.
            if (nPos < 0 || nPos > m_iCurrentCount - 1)
                return false;
            lock (this)
            {
                m_ClientList.RemoveAt(nPos);
                m_iCurrentCount--;
            }
            return true;
        }

        public bool RemoveAllObj()
        {
            if (m_iCurrentCount <= 0)
                return false;
            NetObj netObj;
            lock (this)
            {
                // Works from the last entry backwards, so no RemoveAt has to shift later entries;
                // null entries are removed without any cleanup.
                while (m_iCurrentCount > 0)
                {
                    netObj = (NetObj)m_ClientList[m_iCurrentCount - 1];
                    if (netObj != null)
                    {
                        if (netObj.ThisThread != null)
                        {
                            if (netObj.ThisThread.IsAlive)
                                netObj.ThisThread.Abort();
                        }
                        if (netObj.client != null)
                            netObj.client.Close();
                    }
                    m_ClientList.RemoveAt(m_iCurrentCount - 1);
                    m_iCurrentCount--;
                }
            }
            return true;
        }

        public bool RemoveObj(string strIp, int port)
        {
            if (m_iCurrentCount <= 0)
                return false;
            int nFound = -1;
            NetObj netObj = null;
            // The lookup and the removal hold the lock together, so another thread's removal
            // cannot move the entry in between.
            lock (this)
            {
                for (int i = 0; i < m_iCurrentCount; i++)
                {
                    if (m_ClientList[i] != null)
                    {
                        netObj = (NetObj)m_ClientList[i];
                        // Matches on both port and the exact ip string; only the first match is
                        // removed.
                        if (netObj.port == port && netObj.ip == strIp)
                        {
                            nFound = i;
                            break;
                        }
                    }
                }
                if (nFound < 0)
                    return false;
                m_ClientList.RemoveAt(nFound);
                m_iCurrentCount--;
            }
            return true;
        }

        public object FindObj(string strIp, int port)
        {
            object obj = null;
            for (int i = 0; i < m_iCurrentCount; i++)
            {
                if (m_ClientList[i] != null)
                {
                    NetObj netObj = (NetObj)m_ClientList[i];
                    if (netObj.port == port && netObj.ip == strIp)
                    {
                        // Returns the entry's TcpClient rather than the NetObj, or null when
                        // nothing matches.
                        obj = netObj.client;
                        break;
                    }
                }
            }
            return obj;
        }
    }

    public class NetObj
    {
        public string ip;
        public int port;
        public TcpClient client;
        public Thread ThisThread = null;

        public NetObj(TcpClient tcpConn)
        {
            // ip and port start as empty and 0, so they must be set before address lookups can
            // match this entry.
            ip = "";
            port = 0;
            client = tcpConn;
        }
    }
}
