/*
 * Each check passes if its pattern appears anywhere in the string; a null string makes Regex.Match
 * throw.
 */
using System.Text.RegularExpressions;

namespace MIVEZA.License.Core.Extensions
{
    public static class StringExtensions
    {
        public static bool IsWibuTicket(this string instance)
        {
            // There is no trailing word boundary, so a final group longer than five characters
            // still matches.
            var match = Regex.Match(instance, @"\b(\w{5}-\w{5}-\w{5}-\w{5}-\w{5})");
            return match.Success;
        }

        public static bool IsOldSerialNumber(this string instance)
        {
            var match = Regex.Match(instance, @"\b(\w{11})\b");
            return match.Success;
        }
    }
}
