using System;
using System.Runtime.InteropServices;

namespace MIVEZA.License.Core.Invoke
{
    /// <summary>The message loop functions of user32.</summary>
    internal static class User32
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct WindowMessage
        {
            public IntPtr hwnd;
            public uint message;
            public IntPtr wParam;
            public IntPtr lParam;
            public uint time;
            public int pt_x;
            public int pt_y;
        }

        [DllImport("user32.dll")]
        public static extern sbyte GetMessage(out WindowMessage lpMsg, IntPtr hWnd, uint wMsgFilterMin, uint wMsgFilterMax);

        [DllImport("user32.dll")]
        public static extern bool TranslateMessage([In] ref WindowMessage lpMsg);

        [DllImport("user32.dll")]
        public static extern IntPtr DispatchMessage([In] ref WindowMessage lpMsg);
    }
}
