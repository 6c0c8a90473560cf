/*
 * Holds the element and attribute names used in mapping XML files, so the code that writes the
 * files and the code that reads them spell every name the same way. The values are compile-time
 * constants, which C# copies into each assembly that uses them; changing one takes effect in other
 * assemblies only after they are rebuilt. Several strings repeat across groups, such as Name,
 * Type, CastMode, CN and DA. They do not collide, because each one is looked up as an attribute of
 * a specific element.
 */
namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Mapping
{
  /// <summary>
  /// Contains only constants; no instance state exists.
  /// </summary>
  public class OpcMappingXmlKeys
  {
    /// <summary>
    /// Name of the root element that SaveToXmlFile creates. The CommunicationPath, RootFolder and
    /// Tag elements are all written beneath it.
    /// </summary>
    public const string XML_OPC_MAP_TAGS = "Map";
    /// <summary>
    /// Used both when writing ordinary tags and when the loader searches for them, so renaming it
    /// stops files written with the old name from loading.
    /// </summary>
    public const string XML_OPC_MAP_TAG = "Tag";
    /// <summary>
    /// OPC and PVI are the names of child elements that the loader matches exactly and
    /// case-sensitively with string.Equals.
    /// </summary>
    public const string XML_OPC_MAP_OPC = "OPC";
    public const string XML_OPC_MAP_PVI = "PVI";
    public const string XML_OPC_MAP_PV = "PV";

    /// <summary>
    /// Element name written instead of Tag for a monitored tag object. Its Source attribute holds
    /// the Pvi or Pv name, depending on the object's config type.
    /// </summary>
    public const string XML_OPC_MONITORED = "Supervised";
    public const string XML_OPC_MONITORED_SOURCE = "Source";

    public const string XML_OPC_MAP_CUSTOM_PROPS = "CustomProperties";
    public const string XML_OPC_MAP_CUSTOM_PROPERTY = "CustomProperty";
    public const string XML_OPC_MAP_CUSTOM_PROPERTY_NAME = "Name";
    public const string XML_OPC_MAP_CUSTOM_PROPERTY_VALUE = "Value";

    /// <summary>
    /// Name and Scope are attributes of the Tag element itself. The scope is stored with every '/'
    /// replaced by '.'.
    /// </summary>
    public const string XML_OPC_MAP_TAG_NAME = "Name";
    public const string XML_OPC_MAP_TAG_SCOPE = "Scope";
    public const string XML_OPC_MAP_TAG_VT_TYPE = "OpcDataType";
    public const string XML_OPC_MAP_TAG_TAGTYPE = "DataType";
    public const string XML_OPC_MAP_TAG_AR = "AccessRights";
    public const string XML_OPC_MAP_TAG_WR = "WriteResponse";
    public const string XML_OPC_MAP_TAG_RT = "RefreshTime";
    public const string XML_OPC_MAP_TAG_MONITORED = "IsMonitored";
    public const string XML_OPC_MAP_TAG_SOURCE_VARIABLE = "SourceVariable";
    public const string XML_OPC_MAP_TAG_SOURCE_PROGRAM = "SourceProgram";
    
    public const string XML_OPC_MAP_PVI_NAME = "Name";
    public const string XML_OPC_MAP_PVI_TYPE = "Type";
    public const string XML_OPC_MAP_PVI_Path = "Path";
    public const string XML_OPC_MAP_PVI_ACCESS_TYPE = "AccessType";

    public const string XML_OPC_MAP_PV_NAME = "Name";
    public const string XML_OPC_MAP_PV_TASK = "Task";
    public const string XML_OPC_MAP_PV_BIT_NUMBER = "BitNumber";
    public const string XML_OPC_MAP_PV_DATATYPE = "DataType";
    public const string XML_OPC_MAP_PV_IS_VECTOR = "IsVector";

    
    public const string XML_OPC_MAP_TAG_ALARMNAME = "Name";
    
    public const string XML_OPC_MAP_HOLDER = "Folder";
    public const string XML_OPC_MAP_HOLDER_NAME = "Name";
    public const string XML_OPC_MAP_HOLDER_TYPE = "Type";

    /// <summary>
    /// The ObjectDescriptor and LinkDescriptor groups share the spellings VT, VN, VL, AL and FS.
    /// The LinkDescriptor group adds BitNumber, EV and LT.
    /// </summary>
    public const string XML_OPC_MAP_PVI_OD = "ObjectDescriptor";
    public const string XML_OPC_MAP_PVI_OD_VT = "VT";
    public const string XML_OPC_MAP_PVI_OD_VN = "VN";
    public const string XML_OPC_MAP_PVI_OD_VL = "VL";
    public const string XML_OPC_MAP_PVI_OD_AL = "AL";
    public const string XML_OPC_MAP_PVI_OD_FS = "FS";
    public const string XML_OPC_MAP_PVI_OD_CD = "CD";
    public const string XML_OPC_MAP_PVI_OD_AT = "AT";
    public const string XML_OPC_MAP_PVI_OD_RF = "RF";
    public const string XML_OPC_MAP_PVI_OD_DV = "DV";
    public const string XML_OPC_MAP_PVI_OD_WR = "WR";
    public const string XML_OPC_MAP_PVI_OD_OTHERS = "Others";

    public const string XML_OPC_MAP_PVI_OD_CM = "CastMode";
    public const string XML_OPC_MAP_PVI_OD_CM_PG2000 = "Pg2000";
    public const string XML_OPC_MAP_PVI_OD_CM_DECIMAL = "Decimal";
    public const string XML_OPC_MAP_PVI_OD_CM_RANGE = "Range";
    public const string XML_OPC_MAP_PVI_OD_CM_ROUNDING = "Rounding";
    public const string XML_OPC_MAP_PVI_OD_CM_TERMINATE_STRINGS = "TerminateStrings";

    /// <summary>
    /// The LD cast-mode names repeat the OD ones string for string, so both groups refer to
    /// identical attribute names.
    /// </summary>
    public const string XML_OPC_MAP_PVI_LD_CM = "CastMode";
    public const string XML_OPC_MAP_PVI_LD_CM_PG2000 = "Pg2000";
    public const string XML_OPC_MAP_PVI_LD_CM_DECIMAL = "Decimal";
    public const string XML_OPC_MAP_PVI_LD_CM_RANGE = "Range";
    public const string XML_OPC_MAP_PVI_LD_CM_ROUNDING = "Rounding";
    public const string XML_OPC_MAP_PVI_LD_CM_TERMINATE_STRINGS = "TerminateStrings";

    public const string XML_OPC_MAP_PVI_LD = "LinkDescriptor";
    public const string XML_OPC_MAP_PVI_LD_VT = "VT";
    public const string XML_OPC_MAP_PVI_LD_VN = "VN";
    public const string XML_OPC_MAP_PVI_LD_VL = "VL";
    public const string XML_OPC_MAP_PVI_LD_AL = "AL";
    public const string XML_OPC_MAP_PVI_LD_FS = "FS";
    public const string XML_OPC_MAP_PVI_LD_BIT_NUMBER = "BitNumber";
    public const string XML_OPC_MAP_PVI_LD_EV = "EV";
    public const string XML_OPC_MAP_PVI_LD_LT = "LT";

    //----------------------------------------------------------------------
    //Communication Path
    public const string XML_CP_COMMUNICATION_PATH = "CommunicationPath";
    /// <summary>
    /// Child elements of CommunicationPath, which CommunicationPathDomParser appends in the order
    /// Pvi, Linie, Device, Station, Cpu.
    /// </summary>
    public const string XML_CP_PVI = "Pvi";
    public const string XML_CP_LINIE = "Linie";
    public const string XML_CP_DEVICE = "Device";
    public const string XML_CP_STATION = "Station";
    public const string XML_CP_CPU = "Cpu";

    public const string XML_CP_ALL_NAME = "Name"; //ALL ELEMENTS
      
    //PVI
    public const string XML_CP_PVI_COMTIMEOUT = "CommunicationTimeout";
    public const string XML_CP_PVI_PROTIMEOUT = "ProcessTimeout";
    /// <summary>
    /// CommunicationPathDomParser writes the value from the RemoutePvi property under
    /// XML_CP_PVI_REMOTEPVI, not under this key.
    /// </summary>
    public const string XML_CP_PVI_REMOTEPVI_OLD = "RemoutePvi";       //this the old spelling of the remote pvi, that is still used by some of the mapping xml files
    public const string XML_CP_PVI_REMOTEPVI = "RemotePvi";
    public const string XML_CP_PVI_IPADDRESS = "IpAddress";
    public const string XML_CP_PVI_PORTNUMBER = "PortNumber";
    public const string XML_CP_PVI_OTHERS = "Others";

    //LINIE
    public const string XML_CP_LINIE_TYPE = "Type";
    public const string XML_CP_LINIE_NAME = "Name";
    public const string XML_CP_LINIE_OTHERS = "Others";
    public const string XML_CP_LINIE_CFG = "CFG";

    //DEVICE
    public const string XML_CP_DEVICE_NAME = "Name";
    /// <summary>
    /// Each Device attribute name is the short code itself. Because XML attribute order carries no
    /// meaning, the order listed here does not need to match the order in which AddDeviceData
    /// writes them.
    /// </summary>
    public const string XML_CP_DEVICE_TYPE       = "Type";
    public const string XML_CP_DEVICE_IF         = "IF";
    public const string XML_CP_DEVICE_BD         = "BD";
    public const string XML_CP_DEVICE_RS         = "RS";
    public const string XML_CP_DEVICE_PA         = "PA";
    public const string XML_CP_DEVICE_CNO        = "CNO";
    public const string XML_CP_DEVICE_IT         = "IT";
    public const string XML_CP_DEVICE_BI         = "BI";
    public const string XML_CP_DEVICE_MDA        = "MDA";
    public const string XML_CP_DEVICE_SA         = "SA";
    public const string XML_CP_DEVICE_CMODE      = "CMODE";
    public const string XML_CP_DEVICE_CT         = "CT";
    public const string XML_CP_DEVICE_MC         = "MC";
    public const string XML_CP_DEVICE_LOPO       = "LOPO";
    public const string XML_CP_DEVICE_MO         = "MO";
    public const string XML_CP_DEVICE_TN         = "TN";
    public const string XML_CP_DEVICE_MR         = "MR";
    public const string XML_CP_DEVICE_RI         = "RI";
    public const string XML_CP_DEVICE_FF         = "FF";
    public const string XML_CP_DEVICE_FC         = "FC";
    public const string XML_CP_DEVICE_CB         = "CB";
    public const string XML_CP_DEVICE_RC         = "RC";
    public const string XML_CP_DEVICE_TE         = "TE";
    public const string XML_CP_DEVICE_TQ         = "TQ";
    public const string XML_CP_DEVICE_SR         = "SR";
    public const string XML_CP_DEVICE_RETRY      = "RETRY";
    public const string XML_CP_DEVICE_DA         = "DA";
    public const string XML_CP_DEVICE_TO         = "TO";
    public const string XML_CP_DEVICE_BA         = "BA";
    public const string XML_CP_DEVICE_TT         = "TT";
    public const string XML_CP_DEVICE_OTHERS     = "Others";

    //STATION
    public const string XML_CP_STATION_CN = "CN";
    public const string XML_CP_STATION_MODE = "MODE";
    public const string XML_CP_STATION_DAIP = "DAIP";
    public const string XML_CP_STATION_PN = "PN";
    public const string XML_CP_STATION_OTHERS = "Others";

    //CPU
    public const string XML_CP_CPU_NAME    = "Name";
    public const string XML_CP_CPU_CN      = "CN";
    public const string XML_CP_CPU_SP      = "SP";
    public const string XML_CP_CPU_RT      = "RT";
    public const string XML_CP_CPU_DA      = "DA";
    public const string XML_CP_CPU_DAIP    = "DAIP";
    public const string XML_CP_CPU_RW      = "RW";
    public const string XML_CP_CPU_REPO    = "REPO";
    public const string XML_CP_CPU_CKDA    = "CKDA";
    public const string XML_CP_CPU_OTHERS  = "Others";


    /// <summary>
    /// RootFolder is written under Map only when a non-empty root folder is given. Its Value
    /// attribute holds the folder text, and all top-level tag elements become its children.
    /// </summary>
    public const string XML_OPC_MAP_ROOT_FOLDER = "RootFolder";
    public const string XML_OPC_MAP_ROOT_FOLDER_VALUE = "Value";
    
  }
}
