/*
 * Groups the five settings objects that make up one communication path (PVI, line, device,
 * station, CPU) with a root folder name, and joins their names into one path string. The
 * constructor gives each settings object a default instance, so GetFullCommunicationPath works on
 * a new object. The setters accept null, after which that method throws NullReferenceException.
 */
using System;
using System.Xml.Serialization;


namespace VALVINOR.OPC.Declaration.Model.Mapping
{
    public class CommunicationPath : OpcObject, ICloneable
    {
        public const String Objekt_name_CommunicationPath = "CommunicationPath";
        /// <summary>
        /// Devider between path settings
        /// </summary>
        public const String PathDevider = "/";

        private PviSettings pvi;
        private LinieSettings linie;
        private DeviceSettings device;
        private StationSettings station;
        private CpuSettings cpu;
        /// <summary>
        /// Starts as an empty string rather than null and is not part of the string built by
        /// GetFullCommunicationPath.
        /// </summary>
        private string rootFolderName = "";

        #region properties

        public PviSettings Pvi
        {
            get
            {
                return pvi;
            }
            set
            {
                pvi = value;
            }
        }

        public LinieSettings Linie
        {
            get
            {
                return linie;
            }
            set
            {
                linie = value;
            }
        }

        public DeviceSettings Device
        {
            get
            {
                return device;
            }
            set
            {
                device = value;
            }
        }

        public StationSettings Station
        {
            get
            {
                return station;
            }
            set
            {
                station = value;
            }
        }

        public CpuSettings Cpu
        {
            get
            {
                return cpu;
            }
            set
            {
                cpu = value;
            }
        }

        /// <summary>
        /// Gets or sets the root folder name.
        /// </summary>
        /// <value>The root folder name.</value>
        public string RootFolderName
        {
            get { return rootFolderName; }
            set { rootFolderName = value; }
        }

        #endregion properties


        /// <summary>
        /// Registers the object with the base as COMMUNICATION_PATH before creating the default
        /// settings.
        /// </summary>
        public CommunicationPath()
            : base(OpcTypes.COMMUNICATION_PATH)
        {
            pvi = new PviSettings();
            linie = new LinieSettings();
            device = new DeviceSettings();
            station = new StationSettings();
            cpu = new CpuSettings();
        }

        public void Init()
        {

        }

        /// <summary>
        /// Concatenates Pvi.Name, Linie.Name, Device.Name, Station.CN and Cpu.Name, each followed
        /// by "/", so the result always ends in a slash. With the default PVI and line names it
        /// starts "@/Pvi/LNINA2/", since the PVI default itself contains a slash. A null name
        /// becomes an empty segment, because string concatenation treats null as empty.
        /// </summary>
        public String GetFullCommunicationPath()
        {
            
            string builder = Pvi.Name + "/" + Linie.Name + "/" +
                             Device.Name + "/" + Station.CN + "/" + Cpu.Name + "/";
            return builder.ToString();
        }
    }
}
