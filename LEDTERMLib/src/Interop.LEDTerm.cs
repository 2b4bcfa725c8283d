namespace LEDTERMLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The control's class interface: the dispatch methods of _DLEDTerm and the events of
    /// _DLEDTermEvents_Event; new LEDTerm() creates LEDTermClass.
    /// </summary>
    [ComImport, Guid("8F337B24-D4A0-4079-8798-B59D7E11F2EC"), CoClass(typeof(LEDTermClass))]
    public interface LEDTerm : _DLEDTerm, _DLEDTermEvents_Event
    {
    }
}
