namespace LEDTERMLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of _DLEDTermEvents; _DLEDTermEvents_EventProvider connects its TimeOut
    /// event to the control's connection point. It declares no member, as LEDTermClass declares
    /// no event.
    /// </summary>
    [ComEventInterface(typeof(_DLEDTermEvents), typeof(_DLEDTermEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _DLEDTermEvents_Event
    {
    }
}
