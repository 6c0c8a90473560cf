/*
 * Holds the connection settings for a PVI instance: a name, two timeouts, a remote flag, an IP
 * address, a port and extra text. The constructor sets each of these to the class defaults except
 * the extra text. GetInitParam turns the process timeout and, only in remote mode, the address and
 * port into one space-separated string of KEY=value pairs. CommunicationPath uses Name as the
 * first segment of its path.
 */
using System;
using System.Text;
using System.Xml.Serialization;


namespace VALVINOR.OPC.Declaration.Model.Mapping
{
    public class PviSettings
    {
        #region constants

        public const String CommunicationTimeout_propertyName = "CommunicationTimeout";
        public const String ProcessTimeout_propertyName = "ProcessTimeout";
        public const String RemoutePvi_propertyName = "RemoutePvi";
        public const String IpAddress_propertyName = "IpAddress";
        public const String PortNumber_propertyName = "PortNumber";
        public const String Others_propertyName = "Others";

        /// <summary>
        /// Contains a slash of its own, so it adds two segments at the front of
        /// CommunicationPath.GetFullCommunicationPath.
        /// </summary>
        public const String NAME_DEFAULT = "@/Pvi";
        /// <summary>
        /// Used for both the communication and the process timeout.
        /// </summary>
        public const uint TIMEOUT_DEFAULT = 0;
        public const String IP_ADDRESS_DEFAULT = "127.0.0.1";
        public const uint PORT_NUMBER_DEFAULT = 20000;

        /// <summary>
        /// Bounds for the timeout and port values; PORT_NUMBER_DEFAULT 20000 lies inside the port
        /// range.
        /// </summary>
        public const uint TIMEOUT_MIN = 0;
        public const uint TIMEOUT_MAX = 3600;
        public const uint PORT_NUMBER_MIN = 1024;
        public const uint PORT_NUMBER_MAX = 32767;

        #endregion constants

        #region members

        private String name;
        private uint communicationTimeout;
        private uint processTimeout;
        /// <summary>
        /// Decides whether GetInitParam includes the address and port; false after construction.
        /// </summary>
        private Boolean remoutePvi;
        private String ipAddress;
        private uint portNumber;
        /// <summary>
        /// Null after construction and never read by GetInitParam.
        /// </summary>
        private String others;

        #endregion members

        public PviSettings()
        {
            this.name = NAME_DEFAULT;
            this.communicationTimeout = TIMEOUT_DEFAULT;
            this.processTimeout = TIMEOUT_DEFAULT;
            this.remoutePvi = false;
            this.ipAddress = IP_ADDRESS_DEFAULT;
            this.portNumber = PORT_NUMBER_DEFAULT;
        }

        /// <summary>
        /// Get PVI init parameters
        /// </summary>
        public String GetInitParam()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("PT=");
            builder.Append(this.processTimeout);
            // In local mode the stored address and port are ignored entirely.
            if (this.remoutePvi)
            {
                builder.Append(" IP=");
                builder.Append(this.ipAddress);
                builder.Append(" PN=");
                builder.Append(this.portNumber);
            }
            return builder.ToString();
        }

        #region properties

        public String Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public uint CommunicationTimeout
        {
            get
            {
                return communicationTimeout;
            }
            set
            {
                communicationTimeout = value;
            }
        }

        public uint ProcessTimeout
        {
            get
            {
                return processTimeout;
            }
            set
            {
                processTimeout = value;
            }
        }

        public Boolean RemoutePvi
        {
            get
            {
                return remoutePvi;
            }
            set
            {
                remoutePvi = value;
            }
        }

        public String IpAddress
        {
            get
            {
                return ipAddress;
            }
            set
            {
                ipAddress = value;
            }
        }

        public uint PortNumber
        {
            get
            {
                return portNumber;
            }
            set
            {
                portNumber = value;
            }
        }

        public String Others
        {
            get
            {
                return others;
            }
            set
            {
                others = value;
            }
        }
        #endregion properties
    }
}
