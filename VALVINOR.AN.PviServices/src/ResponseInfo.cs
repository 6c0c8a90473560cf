using System;
using System.Runtime.InteropServices;

namespace VALVINOR.AN.PviServices
{
    /// <summary>
    /// What the native layer reports with each response: the link, the kind of response and its error.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct ResponseInfo
    {
        public Int32 LinkId;
        public Int32 Mode;
        public Int32 Type;
        public Int32 Error;
        public Int32 Status;
    }
}
