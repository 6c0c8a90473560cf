/*
 * Holds a flat set of license attributes (counts, file hash, identifier, product key, type and
 * version) as settable properties and renders them as text with one labeled line per property.
 */
namespace MIVEZA.License.Core.HelpClasses
{
    using System;
    using System.Text;

    internal class AddLicenseParameter
    {
        public int AxisCount { get; set; }
        public int ChannelCount { get; set; }
        public int Count { get; set; }
        public int LicenseFileHash { get; set; }
        public string LicenseIdent { get; set; }
        public uint ProductKey { get; set; }
        public string Type { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// The ToString override.
        /// </summary>
        /// <returns>A string containing the relevant information about the AddLicenseParameter class.</returns>
        public override string ToString()
        {
            // Lines are written in a fixed order that differs from the property order, each ends
            // with Environment.NewLine so the text ends with a line break, and a null string
            // property prints as an empty value after its label.
            var stringBuilder = new StringBuilder();

            stringBuilder.AppendFormat("LicenseFileHash: {0}{1}", LicenseFileHash, Environment.NewLine);
            stringBuilder.AppendFormat("LicenseIdent: {0}{1}", LicenseIdent, Environment.NewLine);
            stringBuilder.AppendFormat("ProductKey: {0}{1}", ProductKey, Environment.NewLine);
            stringBuilder.AppendFormat("Count: {0}{1}", Count, Environment.NewLine);
            stringBuilder.AppendFormat("AxisCount: {0}{1}", AxisCount, Environment.NewLine);
            stringBuilder.AppendFormat("ChannelCount: {0}{1}", ChannelCount, Environment.NewLine);
            stringBuilder.AppendFormat("Type: {0}{1}", Type, Environment.NewLine);
            stringBuilder.AppendFormat("Version: {0}{1}", Version, Environment.NewLine);

            return stringBuilder.ToString();
        }
    }
}
