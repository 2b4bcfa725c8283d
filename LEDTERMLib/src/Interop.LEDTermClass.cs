/*
 * Declares the creatable COM class for an LED terminal control, so .NET code can construct it and
 * call its methods by dispatch id. The runtime carries each call on an extern member to the COM
 * object. Its TimeOut event arrives through the events interface named in ComSourceInterfaces.
 */
namespace LEDTERMLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TypeLibType marks the class as creatable and as a control; ClassInterfaceType.None means
    /// callers reach its methods only through the interfaces it implements.
    /// </summary>
    [ComImport, ComSourceInterfaces("LEDTERMLib._DLEDTermEvents\x0000\x0000"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), Guid("FC9397B3-2E20-4557-B23B-BAD10469CEDC")]
    public class LEDTermClass : _DLEDTerm, LEDTerm, _DLEDTermEvents_Event
    {
        /// <summary>
        /// PreserveSig hands back the native int result unchanged instead of turning a failing
        /// HRESULT into an exception, so callers must check it themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
        public virtual extern int InitPort(int nPort, int nBaud);
        [DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int SetAlarmDispData([MarshalAs(UnmanagedType.BStr)] string lpszHead, [MarshalAs(UnmanagedType.BStr)] string lpszTemp, [MarshalAs(UnmanagedType.BStr)] string lpszHumidity, int lAlarm);
        [DispId(5), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int SetDispDataEx(int lpszAddress, [MarshalAs(UnmanagedType.BStr)] string lpszHead, [MarshalAs(UnmanagedType.BStr)] string lpszT, [MarshalAs(UnmanagedType.BStr)] string lpszH);
        [DispId(6), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int SetAlarmDispDataEx(int lpszAddress, [MarshalAs(UnmanagedType.BStr)] string lpszHead, [MarshalAs(UnmanagedType.BStr)] string lpszT, [MarshalAs(UnmanagedType.BStr)] string lpszH, int lAlarm);
        [DispId(3), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int FinalRelease();
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int SetDispData([MarshalAs(UnmanagedType.BStr)] string lpszHead, [MarshalAs(UnmanagedType.BStr)] string lpszTemp, [MarshalAs(UnmanagedType.BStr)] string lpszHumidity);
        /// <summary>
        /// -552 is the standard dispatch id for showing a control's about box.
        /// </summary>
        [DispId(-552), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void AboutBox();
    }
}
