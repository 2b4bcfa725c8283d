/*
 * Handler type a subscriber supplies to receive the TimeOut event value.
 */
namespace LEDTERMLib
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _DLEDTermEvents_TimeOutEventHandler(int lEvent);
}
