namespace ZALRERIX.FifoBase
{
	using System;
	using System.Collections;
	using System.Threading;

	public class Fifo
	{
		Queue		m_queue;

		AutoResetEvent m_eventReadAsync;
		AutoResetEvent m_eventWriteAsync;

		int			m_iCurrentCount;
		int			m_iMaxCount;

		public Fifo()
		{
			m_iCurrentCount = 0;
			m_iMaxCount = Int32.MaxValue - 1;
		
			m_queue = Queue.Synchronized(new Queue());

			m_eventReadAsync = new AutoResetEvent(false);
			m_eventWriteAsync = new AutoResetEvent(false);
		}

		public Fifo(int iMaxCount)
		{
			m_iCurrentCount = 0;

			m_iMaxCount = iMaxCount;

			// Zero, negative or int.MaxValue limits become Int32.MaxValue - 1, meaning effectively
			// unbounded.
			if (m_iMaxCount < 1 || m_iMaxCount >= int.MaxValue)
				m_iMaxCount = Int32.MaxValue - 1;
		
			m_queue = Queue.Synchronized(new Queue());

			m_eventReadAsync = new AutoResetEvent(false);
			m_eventWriteAsync = new AutoResetEvent(false);
		}

		public void Push(Object o)
		{
			// Blocks only at the limit; the write event is set by each Pop, so one Pop can release
			// one waiting producer. The limit is checked and the count raised under the lock, so
			// producers never pass the limit together.
			while (true)
			{
				lock (this)
				{
					if (m_iCurrentCount < m_iMaxCount)
					{
						m_queue.Enqueue(o);

						// With room left, another waiting producer goes on too (an event set twice
						// in a row may wake one thread only).
						if (Interlocked.Increment(ref m_iCurrentCount) >= m_iMaxCount)
							m_eventWriteAsync.Reset();
						else
							m_eventWriteAsync.Set();

						m_eventReadAsync.Set();
						return;
					}
				}
				m_eventWriteAsync.WaitOne();
			}
		}

		public Object Pop()
		{
			Object o;

			// Blocks while the count is zero or below; a read event left set by an earlier Push
			// (its item already taken) only makes it look again. The count is checked and taken
			// down under the lock, so two consumers never take the same last item.
			while (true)
			{
				lock(this)
				{
					if (m_iCurrentCount > 0)
					{
						o = m_queue.Dequeue();

						// With items left, another waiting consumer takes one too.
						if (Interlocked.Decrement(ref m_iCurrentCount) <= 0)
							m_eventReadAsync.Reset();
						else
							m_eventReadAsync.Set();

						m_eventWriteAsync.Set();
						return o;
					}
				}
				m_eventReadAsync.WaitOne();
			}
		}

		public Object Peek()
		{
			// Returns null when empty instead of blocking or throwing; under the lock, so a Pop
			// cannot take the last item between the check and the look.
			lock (this)
			{
				if (m_iCurrentCount <= 0)
					return null;

				return m_queue.Peek();
			}
		}

		public int Count
		{
			get { return m_iCurrentCount; }
		}

		public bool IsEmpty()
		{
			return m_iCurrentCount <= 0;
		}
	}
}
