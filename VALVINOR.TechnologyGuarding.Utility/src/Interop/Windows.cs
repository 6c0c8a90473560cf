namespace VALVINOR.TechnologyGuarding.Utility.Interop
{
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// The kernel32 functions that read INI files.
    /// </summary>
    internal static class Windows
    {
        [DllImport("kernel32", CharSet = CharSet.Ansi, EntryPoint = "GetPrivateProfileIntA")]
        internal static extern uint GetPrivateProfileInt(string sectionName, string keyName, int defaultValue, string fileName);

        [DllImport("kernel32", CharSet = CharSet.Ansi, EntryPoint = "GetPrivateProfileStringA")]
        internal static extern int GetPrivateProfileString(string sectionName, string keyName, string defaultValue, StringBuilder returnedString, int size, string fileName);

        /// <summary>
        /// Writes into the given string's own characters, as the section and key lists need ("a\0b\0\0").
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode, EntryPoint = "GetPrivateProfileStringW")]
        internal static extern int GetPrivateProfileString(string sectionName, string keyName, string defaultValue, string returnedString, int size, string fileName);
    }
}
