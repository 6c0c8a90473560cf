/*
 * Plain settings classes grouping what the license UI is given: online connection details, project
 * details, general options, ticket ids, a license file path and a server URL.
 */
using System.Xml.Serialization;

namespace MIVEZA.License.UI
{
    public class OnlineConnectionParameter
    {
        public string DeviceParameters { get; set; }

        public string ConnectionParameters { get; set; }

        public string RemoteServer { get; set; }

        public int RemotePort { get; set; }
    }

    public class AsProjectParameter
    {
        public string ApjFullFileName { get; set; }

        public string ProjectName { get; set; }

        public string ActiveConfiguationName { get; set; }

        public string LicenseDataFolder { get; set; }
    }

    public class GeneralParameter
    {
        public bool DeleteParameterFile { get; set; }
    }

    public class LicenseParameter
    {
        /// <summary>
        /// The three nested groups are created here so callers can set their members without null
        /// checks; TicketIds and the string properties stay null until assigned.
        /// </summary>
        public LicenseParameter()
        {
            OnlineConnection = new OnlineConnectionParameter();
            AsProject = new AsProjectParameter();
            General = new GeneralParameter();
        }

        public OnlineConnectionParameter OnlineConnection { get; set; }

        public AsProjectParameter AsProject { get; set; }

        public GeneralParameter General { get; set; }

        /// <summary>
        /// Null unless assigned; the constructor does not create an empty array.
        /// </summary>
        public string[] TicketIds { get; set; }

        public string SoftwareLicenseFile { get; set; }

        public string ServerUrl { get; set; }
    }
}
