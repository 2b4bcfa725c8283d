/*
 * Declares the dispatch interface the control calls back on; its single TimeOut method, id 1,
 * carries one int event value.
 */
namespace LEDTERMLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("6B1CC11E-929E-4519-A0DD-C1FBBFECD05E"), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _DLEDTermEvents
    {
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void TimeOut(int lEvent);
    }
}
