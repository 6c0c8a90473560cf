/*
 * Flags an entry whose Ctrl bits above the low 16 equal 250.
 */
using CodeMeter;


namespace MIVEZA.License.Core.Extensions
{
    internal static class CmEntryDataExtensions
    {
        public static bool IsColiInformation(this CmEntryData instance)
        {
            return (instance.Ctrl >> 16) == 250;
        }
    }
}
