using System;
using System.Threading;
using System.Collections;

namespace BelvoRia
{
	/// <summary>
	/// This queue is bounded by a counter kept beside a synchronized Queue. Pushes beyond the bound
	/// are dropped silently.
	/// </summary>
	public class MyQueue
	{
		private Queue m_queue;
		private int m_iCurrentCount; // the actual queue count size can be smaller but not greater than this
		private int m_iMaxCount; // maximum size of the queue 

		public MyQueue() 
		{
			this.m_iCurrentCount	= 0;
			this.m_iMaxCount		= Int32.MaxValue - 1;
			this.m_queue			= Queue.Synchronized(new Queue());
		}
		public MyQueue(int iMaxCount) 
		{
			this.m_iCurrentCount	= 0;			
			this.m_iMaxCount		= iMaxCount;
			// A maximum below 1 is treated as unbounded, that is Int32.MaxValue - 1.
			if(this.m_iMaxCount < 1 || this.m_iMaxCount >= Int32.MaxValue)
				this.m_iMaxCount	= Int32.MaxValue - 1;

			this.m_queue			= Queue.Synchronized(new Queue());
		}
		public void Push(object o) 
		{
			// The bound is checked and the count raised under the queue's lock, so concurrent
			// pushes cannot pass the bound together.
			lock (m_queue.SyncRoot)
			{
				if (m_iCurrentCount < m_iMaxCount)
				{
					m_queue.Enqueue(o);
					Interlocked.Increment(ref m_iCurrentCount); // thread-safe
				}
			}
		}
		/// <summary>
		/// This returns null when empty, which looks the same as a pushed null item.
		/// </summary>
		public object Pop()
		{
			// Checked and taken under the lock, so two threads never both take the last item.
			lock (m_queue.SyncRoot)
			{
				if(m_iCurrentCount > 0)
				{
					object o = m_queue.Dequeue();
					Interlocked.Decrement(ref m_iCurrentCount); // thread-safe
					return(o);
				}
				else
					return(null);
			}
		}
		public object Peek()
		{
			if (m_iCurrentCount > 0)
				return(m_queue.Peek());
			else
				return(null);		
		}
		// Read only
		public int Count
		{
			// The count comes from the separate counter rather than from the inner queue.
			get { return(this.m_iCurrentCount);}
		}
		public bool IsEmpty()
		{
			return( (m_iCurrentCount <= 0) );
		}

	}
}
