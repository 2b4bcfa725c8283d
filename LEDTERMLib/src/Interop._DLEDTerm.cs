/*
 * Defines the dispatch-only interface through which the control's methods are invoked by number
 * via IDispatch. The DispId numbers pick the native method each call reaches, not the order the
 * members are declared in.
 */
namespace LEDTERMLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FHidden keeps the interface out of object browsers; InterfaceIsIDispatch makes every call go
    /// through IDispatch::Invoke.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable), Guid("8F337B24-D4A0-4079-8798-B59D7E11F2EC")]
    public interface _DLEDTerm
    {
        /// <summary>
        /// nPort and nBaud go to the native control unchanged; the int result is its status code
        /// and is not checked here.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int InitPort(int nPort, int nBaud);
        [DispId(4), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int SetAlarmDispData([MarshalAs(UnmanagedType.BStr)] string lpszHead, [MarshalAs(UnmanagedType.BStr)] string lpszTemp, [MarshalAs(UnmanagedType.BStr)] string lpszHumidity, int lAlarm);
        /// <summary>
        /// lpszAddress is passed as a plain int, unlike the string parameters, which are marshaled
        /// as BSTRs.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int SetDispDataEx(int lpszAddress, [MarshalAs(UnmanagedType.BStr)] string lpszHead, [MarshalAs(UnmanagedType.BStr)] string lpszT, [MarshalAs(UnmanagedType.BStr)] string lpszH);
        [DispId(6), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int SetAlarmDispDataEx(int lpszAddress, [MarshalAs(UnmanagedType.BStr)] string lpszHead, [MarshalAs(UnmanagedType.BStr)] string lpszT, [MarshalAs(UnmanagedType.BStr)] string lpszH, int lAlarm);
        [DispId(3), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int FinalRelease();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        int SetDispData([MarshalAs(UnmanagedType.BStr)] string lpszHead, [MarshalAs(UnmanagedType.BStr)] string lpszTemp, [MarshalAs(UnmanagedType.BStr)] string lpszHumidity);
        [DispId(-552), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void AboutBox();
    }
}
