using System;
using System.Runtime.InteropServices;
namespace AxLEDTERMLib
{
	/// <summary>Wraps the COM 2.0 event interface and redispatches<br />     each event as a .NET Multicast eventTo hook a specific Event, simply specify the event with the<br />     follow statement: yourObjectName.Event += new EventHandler(yourEventName)<br />     within the if statement to obtain events for the AxLEDTerm control.</summary>

	[ClassInterface(ClassInterfaceType.None)]
	public class AxLEDTermEventMulticaster : LEDTERMLib._DLEDTermEvents
	{
		AxLEDTerm parent;

		/// <summary>
		/// parent must be non-null; TimeOut uses it unchecked.
		/// </summary>
		public AxLEDTermEventMulticaster(AxLEDTerm parent)
		{
			this.parent = parent;
		}
		public virtual void TimeOut(int lEvent)
		{
			// Passes the control as sender, so handlers see the AxLEDTerm, not this multicaster,
			// as the source.
			parent.RaiseOnTimeOut(parent, new _DLEDTermEvents_TimeOutEvent(lEvent));
		}

	}
}
