/*
 * Holds the element and attribute names for the server configuration XML, grouped by section:
 * server settings, communication paths, alarm lists, the tag tree, custom properties, the OPC, PVI
 * and PV parts of a tag, and alarm definitions. Every member is a compile-time constant, so its
 * value is copied into callers when they compile. Attribute names such as Name, Type, Value,
 * Enabled and Message repeat across sections because each one applies only within its own element.
 */
namespace VALVINOR.OPC.Declaration.Model.Parser.Dom.Building
{
    public class OpcsBuildXmlKeys
    {
        // Global and general server configuration
        public const string XML_OPCS_SERVERCONFIG = "ServerConfig";
        /// <summary>
        /// Several keys share the value "Name" and differ only in the element that carries them, so
        /// changing one key leaves the others as they are.
        /// </summary>
        public const string XML_OPCS_SERVERCONFIG_NAME = "Name";
        public const string XML_OPCS_SERVERCONFIG_TAGPWD = "TagPwd";
        public const string XML_OPCS_SERVERCONFIG_TAGPWD_PWD = "Pwd"; 
        public const string XML_OPCS_SERVERCONFIG_BUILDDATE = "BuildDate";
        public const string XML_OPCS_SERVERCONFIG_VERSION = "Version";
        public const string XML_OPCS_SERVERCONFIG_DATE = "VersionDate";
        public const string XML_OPCS_SERVERCONFIG_NR_OF_TAGS = "NrOfTags";

        // Communication path Parameters
        public const string XML_OPCS_COMMUNICATION_TIMEOUT = "CommunicationTimeout";
        public const string XML_OPCS_RETRY_TIME = "RetryTime";
        public const string XML_OPCS_INIT_PARAM = "InitParam";
        public const string XML_OPCS_COMMUNICATION_PATHS = "CommunicationPaths";
        public const string XML_OPCS_CONNECTION = "Connection";
        public const string XML_OPCS_CONNECTION_NAME = "Name";
        public const string XML_OPCS_CONNECTION_TYPE = "Type";
        public const string XML_OPCS_CONNECTION_OBJECTDESCRIPTOR = "ObjectDescriptor";
        /// <summary>
        /// This value is a whole descriptor fragment with embedded quotes and a %name% token,
        /// rather than a single XML name.
        /// </summary>
        public const string XML_OPCS_CONNECTION_STATION_OBJECTDESCRIPTOR = "CD=\"/CN=%name% \"";

        // Alarms (Limit, Digital)
        public const string XML_OPCS_LIMITALARMS = "LimitAlarms";
        public const string XML_OPCS_DIGITALALARMS = "DigitalAlarms";
        /// <summary>
        /// XML_OPCS_ALARM and XML_OPCS_TAG_ALARM both equal "Alarm". The second one names the child
        /// that AddAlarmData appends under a tag's Item.
        /// </summary>
        public const string XML_OPCS_ALARM = "Alarm";

        // Tags
        public const string XML_OPCS_TAGS = "OpcItems";
        public const string XML_OPCS_NODE_NAME = "Name";
        /// <summary>
        /// BuildTagObjectParser.CreateSubBranches writes the literals "Group", "Item" and "Name"
        /// directly instead of using these keys. Editing these values alone therefore does not
        /// change the tag tree it builds.
        /// </summary>
        public const string XML_OPCS_GROUP = "Group";
        public const string XML_OPCS_ITEM = "Item";
        public const string XML_OPCS_TAG = "Tag";

        //Custom Properties
        public const string XML_OPCS_CUSTOM_PROPERTIES = "CustomProperties";
        public const string XML_OPCS_CUSTOM_PROPERTY = "CustomPropertyTemplate";
        public const string XML_OPCS_TAG_CUSTOM_PROPERTY = "CustomProperty";
        public const string XML_OPCS_CUSTOM_PROPERTY_NAME = "Name";
        public const string XML_OPCS_CUSTOM_PROPERTY_DESC = "Description";
        public const string XML_OPCS_CUSTOM_PROPERTY_TYPE = "Type";
        public const string XML_OPCS_CUSTOM_PROPERTY_VALUE = "Value";
        public const string XML_OPCS_CUSTOM_PROPERTY_SCOPE = "Scope";

        // OPC Tags
        public const string XML_OPCS_TAG_OPC = "OPC";
        public const string XML_OPCS_TAG_OPC_NAME = "Name";
        public const string XML_OPCS_TAG_OPC_TYPE = "Type";
        public const string XML_OPCS_TAG_OPC_AR = "AccessRights";
        public const string XML_OPCS_TAG_OPC_EM = "EventMode";
        public const string XML_OPCS_TAG_OPC_WR = "WriteResponse";
        public const string XML_OPCS_TAG_OPC_RT = "RefreshTime";
        public const string XML_OPCS_TAG_OPC_IS_VECTOR = "IsVector";
        public const string XML_OPCS_TAG_OPC_ELEMENT_COUNT = "ElementCount";
        /// <summary>
        /// AddOpcData writes the tag's IsArrayElement flag under this name, as "true" or "false".
        /// </summary>
        public const string XML_OPCS_TAG_OPC_ELEMENT_ADDRESS = "ElementAddress";
        public const string XML_OPCS_TAG_OPC_IS_MANUAL = "IsManual";
        public const string XML_OPCS_TAG_OPC_MANUAL_VALUE = "ManualValue";
        public const string XML_OPCS_TAG_OPC_IS_PROTECTED = "IsProtected";

        // Mapping by PVI
        public const string XML_OPCS_TAG_PVI = "PVI";
        public const string XML_OPCS_TAG_PVI_NAME = "Name";
        public const string XML_OPCS_TAG_PVI_TYPE = "Type";
        public const string XML_OPCS_TAG_PVI_OD = "ObjectDescriptor";
        public const string XML_OPCS_TAG_PVI_LD = "LinkDescriptor";
        public const string XML_OPCS_TAG_PVI_ACCESS_TYPE = "AccessType";

        // Mapping by PV
        public const string XML_OPCS_TAG_PV = "PV";
        public const string XML_OPCS_TAG_PV_NAME = "Name";
        public const string XML_OPCS_TAG_PV_TASK = "Task";
        public const string XML_OPCS_TAG_PV_LENGTH = "Length";
        public const string XML_OPCS_TAG_PV_DATA_TYPE = "DataType";
        public const string XML_OPCS_TAG_PV_BIT_NUMBER = "BitNumber";

        // Alarms
        public const string XML_OPCS_TAG_ALARM = "Alarm";
        /// <summary>
        /// The value comes from BuildTagObjectParser.GetAlarmTypeAsString, so it is "Digital" or
        /// "Limit".
        /// </summary>
        public const string XML_OPCS_TAG_ALARM_TYPE = "Type";
        public const string XML_OPCS_TAG_ALARM_NAME = "Name";
        public const string XML_OPCS_TAG_ALARM_MESSAGE_PREFIX = "MessagePrefix";
        // Base Attributes
        public const string XML_OPCS_ALARM_BASE = "Base";
        public const string XML_OPCS_ALARM_BASE_NAME = "Name";
        public const string XML_OPCS_ALARM_BASE_DESCRIPTION = "Description";
        public const string XML_OPCS_ALARM_BASE_UPDATERATE = "UpdateRate";
        public const string XML_OPCS_ALARM_BASE_DEADBAND = "Deadband";
        // "Limit alarm specific attributes 
        public const string XML_OPCS_ALARM_HIHI = "HiHi";
        public const string XML_OPCS_ALARM_HI = "Hi";
        public const string XML_OPCS_ALARM_LO = "Lo";
        public const string XML_OPCS_ALARM_LOLO = "LoLo";
        /// <summary>
        /// This value matches the string that the alarm-type dictionary maps Digital to.
        /// </summary>
        public const string XML_OPCS_ALARM_DIGIT = "Digital";
        // Common internal limit alarm attributes
        public const string XML_OPCS_ALARM_DATASET_ENABLED = "Enabled";
        public const string XML_OPCS_ALARM_DATASET_VALUE = "Value";
        public const string XML_OPCS_ALARM_DATASET_MSGBODY = "Message";
        public const string XML_OPCS_ALARM_DATASET_SEVERITY = "Severity";
        public const string XML_OPCS_ALARM_DATASET_REQACKN = "AcknowledgeRequired";
        public const string XML_OPCS_ALARM_RETTONORMAL = "ReturnToNormal";
        public const string XML_OPCS_ALARM_RETTONORMAL_ENABLED = "Enabled";
        public const string XML_OPCS_ALARM_RETTONORMAL_MESSAGE = "Message";
        public const string XML_OPCS_ALARM_DEADBAND_VALUE = "Value";
    }
}
