using System;
using System.Text.RegularExpressions;

namespace VALVINOR.Core.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string instance)
        {
            return string.IsNullOrEmpty(instance);
        }

        public static bool IsNullOrEmpty(this Array instance)
        {
            return instance == null || instance.Length == 0;
        }

        /// <summary>
        /// Replaces every occurrence of oldValue; with ignoreCase, in any letter case.
        /// </summary>
        public static string Replace(this string instance, string oldValue, string newValue, bool ignoreCase)
        {
            if (!ignoreCase)
                return instance.Replace(oldValue, newValue);
            return Regex.Replace(instance, Regex.Escape(oldValue), (newValue ?? string.Empty).Replace("$", "$$"), RegexOptions.IgnoreCase);
        }
    }
}
