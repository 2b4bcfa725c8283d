/*
 * Receives TimeOut callbacks from the control and forwards each one to the delegate held in
 * m_TimeOutDelegate.
 */
namespace LEDTERMLib
{
    using System.Runtime.InteropServices;

    [TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
    public sealed class _DLEDTermEvents_SinkHelper : _DLEDTermEvents
    {
        public _DLEDTermEvents_TimeOutEventHandler m_TimeOutDelegate;

        public int m_dwCookie;

        public void TimeOut(int lEvent)
        {
            // With no delegate attached, the callback is ignored rather than throwing.
            if (this.m_TimeOutDelegate != null)
            {
                this.m_TimeOutDelegate(lEvent);
                return;
            }
        }

        internal _DLEDTermEvents_SinkHelper()
        {
            // The cookie starts at zero; nothing in this class changes it.
            this.m_dwCookie = 0;
            this.m_TimeOutDelegate = null;
        }
    }
}
