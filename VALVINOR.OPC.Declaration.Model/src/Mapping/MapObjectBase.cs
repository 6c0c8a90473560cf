/*
 * Builds parameter strings of the form "/NAME=value " for station and CPU settings, and provides a
 * tree-node base for mapping objects. StationSettings and CpuSettings each pick an ordered list of
 * their own property names from the line type, and for CPUs also the device type. They then read
 * those properties by reflection, skip the ones whose text is empty, and append the free text held
 * in Others at the end. Their SetXFromString methods parse text, apply the shown ranges and fall
 * back to fixed values on bad input, reporting success as a bool. MapObjectBase links nodes
 * through Parent and a Children list that stays null while empty, and derives sibling lookups and
 * detachment from that list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VALVINOR.OPC.Declaration.Model.Mapping;

namespace VALVINOR.OPC.Declaration.Model.Mapping
{
    /// <summary>
    /// Braceket sur LinieSettings.Types, Pour acces des parametres specifique aux types de liens,  inclure using VALVINOR.OPC.Declaration.Model.Mapping;
    /// </summary>
    public class StationSettings
    {
        /// <summary>
        /// Each emitted entry is ParameterPrefix, the property name, ParameterIs and the value,
        /// followed by a space, e.g. "/MODE=SPS ".
        /// </summary>
        public const string ParameterPrefix = "/";
        public const string ParameterIs = "=";
        /// <summary>
        /// These strings go to Type.GetProperty, which by default matches public property names
        /// case-sensitively, so each must equal a property name below exactly or
        /// GetObjectDescription gets a null PropertyInfo.
        /// </summary>
        public const string CN_propertyName = "CN";
        public const string MODE_propertyName = "MODE";
        public const string DAIP_propertyName = "DAIP";
        public const string PN_propertyName = "PN";
        public const string Others_propertyName = "Others";

        /// <summary>
        /// Applied by SetParametersToDefault and therefore by the constructor.
        /// </summary>
        public const string STATION_MODE_DEFAULT = "SPS";
        public const string STATION_DAIP_DEFAULT = "";
        public const uint STATION_PN_DEFAULT = 502;
        public const string STATION_CN_DEFAULT = "Station";
        /// <summary>
        /// Only SetStationParametersFromLinieType applies this value, and only for LNMINI;
        /// SetParametersToDefault uses STATION_CN_DEFAULT instead.
        /// </summary>
        public const string STATION_CN_MINI_DEFAULT = "17";
        /// <summary>
        /// GetAllMODEValues returns these two in this order, and STATION_MODE_DEFAULT equals the
        /// first.
        /// </summary>
        public const string STATION_MODE_1 = "SPS";
        public const string STATION_MODE_2 = "SPOIO";


        /// <summary>
        /// Ordered property names for the last line type passed to FillStationParameters;
        /// GetObjectDescription rebuilds it on each call, so what it held before does not matter
        /// there.
        /// </summary>
        private List<string> stationParameters;

        private string cN;
        private string mODE;
        private string dAIP;
        private uint pN;
        /// <summary>
        /// Free text appended verbatim after the generated pairs, with no prefix or separator
        /// added; both reset methods clear it.
        /// </summary>
        private string others;

        public StationSettings()
        {
            // The list must exist before any Fill call, because FillStationParameters clears it
            // rather than creating it.
            stationParameters = new List<string>();
            SetParametersToDefault();
        }

        /// <summary>
        /// True for LNMINI, LNNET2 and LNMODBUS only.
        /// </summary>
        public bool Exist(LinieSettings.Types lineType)
        {
            return (lineType == LinieSettings.Types.LNMINI) || (lineType == LinieSettings.Types.LNNET2) || (lineType == LinieSettings.Types.LNMODBUS);
        }


        public string GetObjectDescription(LinieSettings.Types lineType)
        {
            // The name list is refreshed first, so the output depends on lineType and not on any
            // earlier call.
            FillStationParameters(lineType);
            StringBuilder stationParamssb = new StringBuilder();

            System.Reflection.PropertyInfo pi;
            System.Reflection.MethodInfo miGet;
            foreach (string stationParameter in stationParameters)
            {
                // Each listed name is read through its getter and turned into text with ToString,
                // so every listed property must be non-null; PN, a uint, always yields text and is
                // never skipped, while string properties holding "" are left out.
                pi = typeof(StationSettings).GetProperty(stationParameter);
                miGet = pi.GetGetMethod();
                // Example: LNMINI right after construction gives "/CN=Station /MODE=SPS ";
                // LNMODBUS gives "/PN=502 " because DAIP defaults to "" and is skipped.
                if (miGet.Invoke(this, null).ToString() != "")
                {
                    stationParamssb.Append(StationSettings.ParameterPrefix);
                    stationParamssb.Append(pi.Name);
                    stationParamssb.Append(StationSettings.ParameterIs);
                    stationParamssb.Append(miGet.Invoke(this, null).ToString());
                    stationParamssb.Append(" ");
                }
            }
            // Others follows the trailing space of the last pair, so with Others empty the result
            // ends in a space, and with no pairs emitted it is Others alone.
            stationParamssb.Append(others);
            return stationParamssb.ToString();

        }

        public void SetParametersToDefault()
        {
            // Resets every setting, including MODE, which SetStationParametersFromLinieType leaves
            // untouched.
            CN = StationSettings.STATION_CN_DEFAULT;
            MODE = StationSettings.STATION_MODE_DEFAULT;
            DAIP = StationSettings.STATION_DAIP_DEFAULT;
            PN = StationSettings.STATION_PN_DEFAULT;
            others = "";
        }


        /// <summary>
        /// Applies line-type specific values to a subset: LNMINI gets CN "17", LNMODBUS resets CN,
        /// DAIP and PN, and any other type only resets CN; MODE keeps its value in all cases and
        /// Others is always cleared.
        /// </summary>
        public void SetStationParametersFromLinieType(LinieSettings.Types linieType)
        {
            switch (linieType)
            {
                case LinieSettings.Types.LNMINI:
                    CN = StationSettings.STATION_CN_MINI_DEFAULT;
                    break;

                case LinieSettings.Types.LNMODBUS:
                    {
                        CN = StationSettings.STATION_CN_DEFAULT;
                        DAIP = StationSettings.STATION_DAIP_DEFAULT;
                        PN = StationSettings.STATION_PN_DEFAULT;
                        break;
                    }
                default:
                    CN = StationSettings.STATION_CN_DEFAULT;
                    break;
            }
            others = "";
        }


        /// <summary>
        /// Chooses which properties GetObjectDescription emits and in what order: CN then MODE for
        /// LNMINI, DAIP then PN for LNMODBUS, and only CN for every other type, LNNET2 included.
        /// </summary>
        public void FillStationParameters(LinieSettings.Types linieType)
        {
            // Clearing keeps names from a previous line type out of the result; it mutates
            // whichever list StationParameters currently refers to.
            this.stationParameters.Clear();

            switch (linieType)
            {

                case LinieSettings.Types.LNMINI:
                    this.stationParameters.Add(StationSettings.CN_propertyName);
                    this.stationParameters.Add(StationSettings.MODE_propertyName);
                    break;
                case LinieSettings.Types.LNMODBUS:
                    {
                        this.stationParameters.Add(StationSettings.DAIP_propertyName);
                        this.stationParameters.Add(StationSettings.PN_propertyName);
                        break;
                    }
                default:
                    this.stationParameters.Add(StationSettings.CN_propertyName);
                    break;
            }
        }

        /// <summary>
        /// Exposes the live list, not a copy; a list assigned here is the one cleared and refilled
        /// by the next FillStationParameters call.
        /// </summary>
        public List<string> StationParameters
        {
            get { return stationParameters; }
            set { stationParameters = value; }
        }


        /// <summary>
        /// A new array is built on each call, so callers may change the result without affecting
        /// later calls.
        /// </summary>
        public static string[] GetAllMODEValues()
        {
            string[] val = null;
            val = new string[] { STATION_MODE_1,STATION_MODE_2};
            return val;
        }


        /// <summary>
        /// Convert.ToUInt32 throws on non-numeric text and on values outside the uint range such as
        /// "-1", and those cases reset PN to 502 and return false; there is no further range check,
        /// so "0" is accepted, and null converts to 0 and also succeeds.
        /// </summary>
        public bool SetStationPNFromString(string strValue)
        {
            uint val;
            try
            {
                val = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.PN = STATION_PN_DEFAULT;
                return false;
            }
            this.PN = val;
            return true;
        }





        public string CN
        {
            get { return this.cN; }
            set { this.cN = value; }
        }

        public string MODE
        {
            get { return this.mODE; }
            set { this.mODE = value; }
        }

        public string DAIP
        {
            get { return this.dAIP; }
            set { this.dAIP = value; }
        }

        public uint PN
        {
            get { return this.pN; }
            set { this.pN = value; }
        }

        public string Others
        {
            get { return this.others; }
            set { this.others = value; }
        }

    }
    /// <summary>
    /// Braceket sur LinieSettings.Types, Pour acces des parametres specifique aux types de liens,  inclure using VALVINOR.OPC.Declaration.Model.Mapping;
    /// </summary>
    public class CpuSettings
    {
        /// <summary>
        /// Same "/NAME=value " format as StationSettings; the *_propertyName strings must match the
        /// property names below exactly for the reflection lookup.
        /// </summary>
        public const string ParameterPrefix = "/";
        public const string ParameterIs = "=";
        public const string Name_propertyName = "Name";
        public const string CN_propertyName = "CN";
        public const string SP_propertyName = "SP";
        public const string RT_propertyName = "RT";
        public const string DA_propertyName = "DA";
        public const string DAIP_propertyName = "DAIP";
        public const string RW_propertyName = "RW";
        public const string REPO_propertyName = "REPO";
        public const string CKDA_propertyName = "CKDA";
        public const string Others_propertyName = "Others";

        /// <summary>
        /// The empty-string defaults mean CN, SP, DA and DAIP are left out of the description until
        /// given text.
        /// </summary>
        public const string CPU_NAME_DEFAULT = "CPU";
        public const string CPU_CN_DEFAULT = "";
        public const string CPU_SP_DEFAULT = "";
        public const uint CPU_RT_DEFAULT = 500;
        public const string CPU_DA_DEFAULT = "";
        public const string CPU_DAIP_DEFAULT = "";
        public const uint CPU_RW_DEFAULT = 0;
        public const uint CPU_REPO_DEFAULT = 11159;
        public const uint CPU_CKDA_DEFAULT = 1;

        /// <summary>
        /// Inclusive bounds checked by the SetCpuXFromString methods; a uint can never be below
        /// CPU_RW_MIN or CPU_CKDA_MIN, so for those two only the upper bound rejects anything.
        /// </summary>
        public const uint CPU_RT_MIN = 1;
        public const uint CPU_RT_MAX = 65535;
        public const uint CPU_DA_MIN = 1;
        public const uint CPU_DA_MAX = 255;
        public const uint CPU_RW_MIN = 0;
        public const uint CPU_RW_MAX = 10000;
        public const uint CPU_REPO_MIN = 1025;
        public const uint CPU_REPO_MAX = 32767;
        public const uint CPU_CKDA_MIN =0;
        public const uint CPU_CKDA_MAX = 1;



        /// <summary>
        /// Property names chosen by FillCpuParameters; Name and Others are never added to it.
        /// </summary>
        private List<string> cpuParameters;

        private string name;
        private string cN;
        private string sP;
        private uint rT;
        private string dA;
        private string dAIP;
        private uint rW;
        private uint rEPO;
        private uint cKDA;
        private string others;

        public CpuSettings()
        {
            // The list must exist before FillCpuParameters clears it.
            this.CpuParameters = new List<string>();
            SetParametersToDefault();
        }

        public bool Exist(LinieSettings.Types lineType)
        {
            // Matches the only line type for which FillCpuParameters selects any names.
            return (lineType == LinieSettings.Types.LNINA2);
        }

        public void SetParametersToDefault()
        {
            this.Name = CPU_NAME_DEFAULT;
            this.CN = CPU_CN_DEFAULT;
            this.SP = CPU_SP_DEFAULT;
            this.RT = CPU_RT_DEFAULT;
            this.DA = CPU_DA_DEFAULT;
            this.RW = CPU_RW_DEFAULT;
            this.DAIP = CPU_DAIP_DEFAULT;
            this.REPO = CPU_REPO_DEFAULT;
            this.CKDA = CPU_CKDA_DEFAULT;
            others = "";
        }
        /// <summary>
        /// Works like StationSettings.GetObjectDescription but selects the names by both line and
        /// device type.
        /// </summary>
        public string GetObjectDescription(LinieSettings.Types linieType, DeviceSettings.Types deviceType)
        {
            FillCpuParameters(linieType, deviceType);

            StringBuilder cpuParamssb = new StringBuilder();
            System.Reflection.PropertyInfo pi;
            System.Reflection.MethodInfo miGet;
            foreach (string cpuParameter in cpuParameters)
            {
                pi = typeof(CpuSettings).GetProperty(cpuParameter);
                miGet = pi.GetGetMethod();
                // Example: LNINA2 with Tcpip right after construction skips CN, SP, DA and DAIP,
                // all "", and yields "/RT=500 /REPO=11159 /CKDA=1 "; with COMx it yields "/RT=500
                // ".
                if (miGet.Invoke(this, null).ToString() != "")
                {
                    cpuParamssb.Append(CpuSettings.ParameterPrefix);
                    cpuParamssb.Append(pi.Name);
                    cpuParamssb.Append(CpuSettings.ParameterIs);
                    cpuParamssb.Append(miGet.Invoke(this, null).ToString());
                    cpuParamssb.Append(" ");
                }
            }
            // For any line type other than LNINA2 the list is empty, so the result is Others
            // alone.
            cpuParamssb.Append(others);
            return cpuParamssb.ToString();

        }

        /// <summary>
        /// The order of the Add calls is the order in the output; RT appears for each listed device
        /// type, so those always produce at least one pair, while unlisted device types add
        /// nothing.
        /// </summary>
        public void FillCpuParameters(LinieSettings.Types linieType, DeviceSettings.Types deviceType)
        {
            this.cpuParameters.Clear();
            // Clearing happens before this test, so a call for another line type leaves the list
            // empty instead of keeping the previous selection.
            if (linieType == LinieSettings.Types.LNINA2)
            {
                switch (deviceType)
                {
                    case DeviceSettings.Types.COMx:
                        this.cpuParameters.Add(CpuSettings.CN_propertyName);
                        this.cpuParameters.Add(CpuSettings.SP_propertyName);
                        this.cpuParameters.Add(CpuSettings.RT_propertyName);
                        break;
                    case DeviceSettings.Types.CAN:
                        this.cpuParameters.Add(CpuSettings.CN_propertyName);
                        this.cpuParameters.Add(CpuSettings.SP_propertyName);
                        this.cpuParameters.Add(CpuSettings.DA_propertyName);
                        this.cpuParameters.Add(CpuSettings.RT_propertyName);
                        this.cpuParameters.Add(CpuSettings.RW_propertyName);
                        break;
                    case DeviceSettings.Types.Tcpip:
                        this.cpuParameters.Add(CpuSettings.CN_propertyName);
                        this.cpuParameters.Add(CpuSettings.SP_propertyName);
                        this.cpuParameters.Add(CpuSettings.DA_propertyName);
                        this.cpuParameters.Add(CpuSettings.DAIP_propertyName);
                        this.cpuParameters.Add(CpuSettings.RT_propertyName);
                        this.cpuParameters.Add(CpuSettings.REPO_propertyName);
                        this.cpuParameters.Add(CpuSettings.CKDA_propertyName);
                        break;
                    case DeviceSettings.Types.Modem:
                        this.cpuParameters.Add(CpuSettings.CN_propertyName);
                        this.cpuParameters.Add(CpuSettings.SP_propertyName);
                        this.cpuParameters.Add(CpuSettings.RT_propertyName);
                        break;
                    case DeviceSettings.Types.ProfibusFDl:
                        this.cpuParameters.Add(CpuSettings.CN_propertyName);
                        this.cpuParameters.Add(CpuSettings.SP_propertyName);
                        this.cpuParameters.Add(CpuSettings.DA_propertyName);
                        this.cpuParameters.Add(CpuSettings.RT_propertyName);
                        break;
                    case DeviceSettings.Types.LS251:
                        this.cpuParameters.Add(CpuSettings.CN_propertyName);
                        this.cpuParameters.Add(CpuSettings.SP_propertyName);
                        this.cpuParameters.Add(CpuSettings.RT_propertyName);
                        break;
                    default:
                        break;
                }
            }
        }

        public List<string> CpuParameters
        {
            get { return cpuParameters; }
            set { cpuParameters = value; }
        }


        /// <summary>
        /// Rejected input, either unparsable or outside 1..65535, sets RT to 500 rather than
        /// keeping the old value; "0" and "70000" both end that way and return false, and null
        /// converts to 0 and fails likewise.
        /// </summary>
        public bool SetCpuRTFromString(string strValue)
        {
            uint val;
            try
            {
                val = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.RT = CPU_RT_DEFAULT;
                return false;
            }
            if ((val < CPU_RT_MIN) || (val > CPU_RT_MAX))
            {
                this.RT = CPU_RT_DEFAULT;
                return false;
            }
            this.RT = val;
            return true;
        }



        /// <summary>
        /// This stores the text itself, not the parsed number, so "007" passes as 7 and is kept as
        /// "007"; bad or out-of-range text such as "256" clears DA and returns false.
        /// </summary>
        public bool SetCpuDAFromString(string strValue)
        {
            uint val;
            // Only the empty string takes this path and counts as success; null goes on to
            // Convert.ToUInt32, becomes 0 and is rejected by the minimum of 1.
            if (strValue == "")
            {
                this.DA = "";
                return true;
            }
            try
            {
                val = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.DA = "";
                return false;
            }
            if ((val < CPU_DA_MIN) || (val > CPU_DA_MAX))
            {
                this.DA = "";
                return false;
            }
            this.DA = strValue;
            return true;
        }




        /// <summary>
        /// Failures reset RW to 0, the same value as CPU_RW_DEFAULT; since the minimum is 0, only
        /// unparsable text or values above 10000, e.g. "10001", fail.
        /// </summary>
        public bool SetCpuRWFromString(string strValue)
        {
            uint val;
            try
            {
                val = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.RW = 0;
                return false;
            }
            if ((val < CPU_RW_MIN) || (val > CPU_RW_MAX))
            {
                this.RW = 0;
                return false;
            }
            this.RW = val;
            return true;
        }



        /// <summary>
        /// Accepts 1025..32767; anything else, including null which converts to 0, sets REPO to
        /// 11159 and returns false.
        /// </summary>
        public bool SetCpuREPOFromString(string strValue)
        {
            uint val;
            try
            {
                val = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.REPO = CPU_REPO_DEFAULT;
                return false;
            }
            if ((val < CPU_REPO_MIN) || (val > CPU_REPO_MAX))
            {
                this.REPO = CPU_REPO_DEFAULT;
                return false;
            }
            this.REPO = val;
            return true;
        }



        /// <summary>
        /// Only values 0 and 1 succeed, so "2" sets CKDA to 1 and returns false; null converts to 0
        /// and is accepted.
        /// </summary>
        public bool SetCpuCKDAFromString(string strValue)
        {
            uint val;
            try
            {
                val = Convert.ToUInt32(strValue);
            }
            catch
            {
                this.CKDA = 1;
                return false;
            }
            if ((val < CPU_CKDA_MIN) || (val > CPU_CKDA_MAX))
            {
                this.CKDA = 1;
                return false;
            }
            this.CKDA = val;
            return true;
        }


        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public string CN
        {
            get { return this.cN; }
            set { this.cN = value; }
        }

        public string SP
        {
            get { return this.sP; }
            set { this.sP = value; }
        }

        public uint RT
        {
            get { return this.rT; }
            set { this.rT = value; }
        }

        public string DA
        {
            get { return this.dA; }
            set { this.dA = value; }
        }

        public string DAIP
        {
            get { return this.dAIP; }
            set { this.dAIP = value; }
        }

        public uint RW
        {
            get { return this.rW; }
            set { this.rW = value; }
        }

        public uint REPO
        {
            get { return this.rEPO; }
            set { this.rEPO = value; }
        }

        public uint CKDA
        {
            get { return this.cKDA; }
            set { this.cKDA = value; }
        }

        public string Others
        {
            get { return this.others; }
            set { this.others = value; }
        }
    }

    /// <summary>
    /// Description is left to subclasses, and the base constructor tags each instance with
    /// OpcTypes.MAPOBJECT.
    /// </summary>
    public abstract class MapObjectBase : OpcObject
    {
        private string name;
        private MapObjectBase parent;
        /// <summary>
        /// Null while the node has no children; RemoveFromParent restores null when the last child
        /// leaves, so readers of Children must handle null.
        /// </summary>
        private List<MapObjectBase> children;

        public abstract string Description
        {
            get;
        }

        public MapObjectBase() : base(OpcTypes.MAPOBJECT)
        {
            Name = "";
            Parent = null; ;
            children = null;
        }

        /// <summary>
        /// Chains to the parameterless constructor so Parent and children are initialised before
        /// Name is replaced.
        /// </summary>
        public MapObjectBase(string aName)
            : this()
        {
            Name = aName;
        }

       
        public string Name
        {
            get { return name; }
            set { name = value; }
        }


        /// <summary>
        /// The setter only stores the reference; it neither adds this node to the new parent's
        /// Children nor removes it from the old one's, so callers must keep both links in step.
        /// </summary>
        public MapObjectBase Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent = value;
            }
        }

        /// <summary>
        /// Returns the live list or null; HasChildren treats null and empty alike.
        /// </summary>
        public List<MapObjectBase> Children
        {
            get
            {

                return children;
            }
        }

        public bool HasChildren()
        {
            return (Children != null) && (Children.Count != 0);
        }

        /// <summary>
        /// Scans the parent's list from the front with == and returns the next item; null when
        /// there is no parent, the list is null, this node is last or is not in the list. For [A,
        /// B, C], B gives C and C gives null.
        /// </summary>
        public MapObjectBase NextSibling
        {
            get
            {
                if (this.parent == null) { return null; }
                List<MapObjectBase> m_list = parent.Children;
                if (m_list == null) { return null; }
                MapObjectBase item = null;
                int count = m_list.Count;
                for (int i = 0; i < count; i++)
                {
                    item = m_list[i];
                    if (item == this)
                    {
                        if (i < count - 1) { return m_list[(i + 1)]; }
                        else { return null; }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Mirror of NextSibling that scans from the back; for [A, B, C], B gives A and A gives
        /// null. If a node appears twice, this matches its last occurrence while NextSibling
        /// matches the first.
        /// </summary>
        public MapObjectBase PreviousSibling
        {
            get
            {
                if (this.parent == null) { return null; }
                List<MapObjectBase> m_list = parent.Children;
                if (m_list == null) { return null; }
                MapObjectBase item = null;
                int count = m_list.Count;
                for (int i = count - 1; i >= 0; i--)
                {
                    item = m_list[i];
                    if (item == this)
                    {
                        if (i > 0) { return m_list[(i - 1)]; }
                        else { return null; }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Returns true only if this node was found and removed from the parent's list; otherwise
        /// Parent stays set.
        /// </summary>
        public bool RemoveFromParent()
        {
            bool result = false;
            if (this.Parent == null)
            {
                return false;
            }
            if (this.Parent.Children == null || this.Parent.Children.Count == 0)
            {
                return false;
            }
            foreach (MapObjectBase item in this.Parent.Children)
            {
                if (item == this)
                {
                    // List.Remove deletes the first element that Equals considers equal to item.
                    result = this.Parent.Children.Remove(item);
                    // Leaving the loop right after Remove is needed, since continuing a foreach
                    // over a List changed during enumeration throws InvalidOperationException.
                    break;
                }
            }
            if (result)
            {
                // Keeps the rule that an empty child list is stored as null; this must run before
                // Parent is cleared, because it reaches the parent through this.Parent.
                if (this.Parent.Children.Count == 0)
                {
                    this.Parent.children = null;
                }
                this.Parent = null;
            }
            return result;
        }
    }

}
