/*
 * Defines a message-handler signature that carries a data length and a ResponseInfo by reference,
 * but no data pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace VALVINOR.AN.PviServices
{
    /// <summary>
    /// Here info comes before dataLen, the reverse of PviCallback's order, so a handler cannot
    /// reuse PviCallback's parameter layout.
    /// </summary>
    internal delegate Boolean PviMessageFunction
    (
        [In                                                   ] Int32  wParam, 
        [In                                                   ] Int32  lParam,
                                                                ref ResponseInfo info,
        [In                                                   ] UInt32 dataLen
    );
}
