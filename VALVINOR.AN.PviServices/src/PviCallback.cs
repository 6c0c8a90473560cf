/*
 * Defines the signature of a callback that passes a data pointer, its byte length and a
 * ResponseInfo by reference.
 */
using System;
using System.Runtime.InteropServices;

namespace VALVINOR.AN.PviServices
{
    internal delegate Boolean PviCallback(
        [In] Int32 wParam,                    [In] Int32 lParam, 
        [In] [MarshalAs(UnmanagedType.SysInt)] IntPtr data, [In] UInt32 dataLen, ref ResponseInfo info

    );
}
