using System;
using System.Collections.Generic;
using System.Text;

namespace VALVINOR.TechnologyGuarding.Utility.Interop
{
    /// <summary>
    /// Provides static methods for ini file access.
    /// </summary>
    public static class IniFile
    {
        #region Fields

        /// <summary>
        /// Buffer length for section and key name lists. Longer lists are cut off at this size.
        /// </summary>
        private const int MaxBufferSize = 64 * 1024; // kernel32.dll seems to have a 64kb limit

        #endregion

        #region Methods

        public static uint GetIntValue(string iniFile, string sectionName, string keyName, int defaultValue)
        {
           // Windows parses the value as an integer and returns defaultValue when the key or file
           // is missing.
           return Windows.GetPrivateProfileInt(sectionName, keyName, defaultValue, iniFile);
        }

        /// <summary>
        /// Returns all keys of a section.
        /// </summary>
        /// <param name="sectionName"></param>
        /// <returns></returns>
        public static List<string> GetKeys(string iniFile, string sectionName)
        {
            string buffer = new string(' ', MaxBufferSize);
            Windows.GetPrivateProfileString(sectionName, null, null, buffer, MaxBufferSize, iniFile);

            // Names come back separated by '\0' and ended by a double '\0'. Split therefore leaves
            // an empty entry and the space padding as the last two items, which are dropped. For
            // example, "a\0b\0\0   " gives a, b.
            List<string> list = new List<string>(buffer.Split('\0'));
            list.RemoveRange(list.Count - 2, 2);
            return list;
        }

        /// <summary>
        /// Returns all defined sections in the ini file.
        /// </summary>
        /// <returns>Sections</returns>
        public static List<string> GetSections(string iniFile)
        {
            string buffer = new string(' ', MaxBufferSize);
            Windows.GetPrivateProfileString(null, null, null, buffer, MaxBufferSize, iniFile);

            // Same layout as in GetKeys: the last two split entries are the terminator and the
            // padding.
            List<string> list = new List<string>(buffer.Split('\0'));
            list.RemoveRange(list.Count - 2, 2);
            return list;
        }

        /// <summary>
        /// Returns value for the defined key and section.
        /// </summary>
        /// <param name="iniFile">Path to the INI-file.</param>
        /// <param name="sectionName">Section to retrieve key value from.</param>
        /// <param name="keyName">Key to retrieve value from.</param>
        /// <param name="defaultValue">Value to return if no key is found.</param>
        /// <returns>Key value</returns>
        public static string GetValue(string iniFile, string sectionName, string keyName, string defaultValue = "")
        {
            var builder = new StringBuilder(255);
            // The buffer holds 255 characters including the terminator, so at most 254 come back.
            // Trim then strips surrounding whitespace.
            Windows.GetPrivateProfileString(sectionName, keyName, defaultValue, builder, 255, iniFile);

            return builder.ToString().Trim();
        }
        #endregion
    }
}
