/*
 * Holds one OPC tag: its data type and the length derived from it, name, description, deployment
 * flag, format/access/value sub-objects, alarm link, source references, custom properties and
 * "monitored" state. Static helpers turn IEC type names and display strings into OpcTagDataTypes
 * values and give each type its standard length. The DataType and LengthDataType setters work
 * together to keep the stored length consistent with the type, so the type must be set before any
 * custom length. Alarm eligibility and monitor eligibility are both derived from the data type
 * combined with the nullable vector flags of TagFormatData. Clone rebuilds a tag through Init,
 * then copies the remaining state, including recursively cloned child tags and custom properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using VALVINOR.OPC.Declaration.Model.Alarms;

namespace VALVINOR.OPC.Declaration.Model.Tags
{
    /// <summary>
    /// Serialized to XML under the element name "Tag"; Clone below overrides the base class member
    /// and also serves ICloneable.
    /// </summary>
    [Serializable, XmlType("Tag")]
    public class OpcTag : OpcObject, ICloneable
    {
        #region constants
        public const int LEFT_TREE_OPCTAG_ICON = 0;
        public const int LEFT_TREE_PARAMETER_ICON = 1;

        public const int LEFT_TREE_PKG_CLOSE_ICON = 2;
        public const int LEFT_TREE_PKG_OPEN_ICON = 3;

        public const int LEFT_TREE_IS_MONITORED = 4;
        public const int LEFT_TREE_IS_MONITORED_TAG = 5;

        // property names
        public const string DataType_propertyName = "DataType";
        public const string ReferenceType_propertyName = "ReferenceType";
        public const string LengthDataType_propertyName = "LengthDataType";
        public const string Name_propertyName = "Name";
        public const string Description_propertyName = "Description";
        public const string PviPath_propertyName = "PviPath";
        public const string TagAddress_propertyName = "TagAddress";
        public const string Deployed_propertyName = "Deployed";
        public const string SourceVarName_propertyName = "SourceVarName";
        public const string SourceProgramPath_propertyName = "SourceProgramPath";
        public const string TagFormatData_propertyName = "TagFormatData";
        public const string TagAccessData_propertyName = "TagAccessData";
        public const string TagValuesData_propertyName = "TagValuesData";
        public const string Alarm_propertyName = "Alarm";
        public const string AlarmPath_propertyName = "AlarmPath";
        public const string AlarmName_propertyName = "AlarmName";
        public const string Alarm_MessagePrefix_propertyName = "AlarmMessagePrefix";
        public const string Alarm_Type_propertyName = "AlarmType";
        public const string IsMonitored_propertyName = "IsMonitored";
        public const string IsMonitoredTag_propertyName = "IsMonitoredTag";
        public const string AutoSingularize_propertyName = "AutoSingularize";
        public const string CanBeMonitored_propertyName = "CanBeMonitored";
        public const string HasStandardDataType_propertyName = "HasStandardDataType";
        public const string CanAlarmBeAttached_propertyName = "CanAlarmBeAttached";
        public const string TagCustomProperty_propertyName = "CustomProperty";
        public const string TagCustomPropertyParentNode_propertyName = "CustomPropertyParentNode";

        // IEC data type names
        public const string IEC_DATA_TYPE_BOOL = "BOOL";
        public const string IEC_DATA_TYPE_SINT = "SINT";
        public const string IEC_DATA_TYPE_INT = "INT";
        public const string IEC_DATA_TYPE_DINT = "DINT";
        public const string IEC_DATA_TYPE_USINT = "USINT";
        public const string IEC_DATA_TYPE_UINT = "UINT";
        public const string IEC_DATA_TYPE_UDINT = "UDINT";
        public const string IEC_DATA_TYPE_REAL = "REAL";
        public const string IEC_DATA_TYPE_LREAL = "LREAL";
        public const string IEC_DATA_TYPE_TIME = "TIME";
        public const string IEC_DATA_TYPE_DT = "DT";
        public const string IEC_DATA_TYPE_DATE_AND_TIME = "DATE_AND_TIME";
        public const string IEC_DATA_TYPE_STRING = "STRING";
        public const string IEC_DATA_TYPE_BYTE = "BYTE";
        public const string IEC_DATA_TYPE_WORD = "WORD";
        public const string IEC_DATA_TYPE_DWORD = "DWORD";
        public const string IEC_DATA_TYPE_WSTRING = "WSTRING";
        public const string IEC_DATA_TYPE_TOD = "TIME_OF_DAY";
        public const string IEC_DATA_TYPE_DATE = "DATE";

        public static int NO_LENGTH = -100;

        //constant to identify the different data types of a tag
        public enum OpcTagDataTypes
        {
            /// <summary>
            /// The numeric values are explicit and SetDataType checks a raw integer against them,
            /// so renumbering a member changes which integer selects which type.
            /// </summary>
            NO_DATATYPE = -1,
            BOOLEAN = 0,
            INT8 = 1,
            INT16 = 2,
            INT32 = 3,
            UINT8 = 4,
            UINT16 = 5,
            UINT32 = 6,
            DATE = 7,
            FLOAT32 = 8,
            FLOAT64 = 9,
            STRING = 10,
            DATA = 11,
            STRUCT = 12
        }

        //constant to identify the different reference types to another object
        public enum RefTypes
        {
            NO_REF = 0,
            IEC_VAR = 1,
            PVI_VAR = 2,
            PROGRAM = 3
        }

        // Constant to associate OpcTagDataTypes to string
        private static Dictionary<OpcTagDataTypes, string> dictDataTypes = new Dictionary<OpcTagDataTypes, string>()
        {
            {OpcTagDataTypes.BOOLEAN, Properties.Resources.DataTypes_BOOLEAN},
            {OpcTagDataTypes.INT8, Properties.Resources.DataTypes_INT8},
            {OpcTagDataTypes.INT16, Properties.Resources.DataTypes_INT16},
            {OpcTagDataTypes.INT32, Properties.Resources.DataTypes_INT32},       
            {OpcTagDataTypes.UINT8, Properties.Resources.DataTypes_UINT8},
            {OpcTagDataTypes.UINT16, Properties.Resources.DataTypes_UINT16},
            {OpcTagDataTypes.UINT32, Properties.Resources.DataTypes_UINT32},       
            {OpcTagDataTypes.DATE, Properties.Resources.DataTypes_DATE},
            {OpcTagDataTypes.FLOAT32, Properties.Resources.DataTypes_FLOAT32},       
            {OpcTagDataTypes.FLOAT64, Properties.Resources.DataTypes_FLOAT64},
            {OpcTagDataTypes.STRING, Properties.Resources.DataTypes_STRING},
            {OpcTagDataTypes.DATA, Properties.Resources.DataTypes_DATA},
            {OpcTagDataTypes.STRUCT, Properties.Resources.DataTypes_STRUCT},
            {OpcTagDataTypes.NO_DATATYPE, ""},

        };

        /// <summary>
        /// Public and mutable, filled once by the static constructor;
        /// ContainsTagNameReservedKeyWords reads whatever it holds at call time, so entries added
        /// elsewhere are reserved too.
        /// </summary>
        public static StringCollection OPC_KEY_WORDS;

        static OpcTag()
        {
            OPC_KEY_WORDS = new StringCollection();

            OPC_KEY_WORDS.Add("$$password");
            OPC_KEY_WORDS.Add("$$config");
            OPC_KEY_WORDS.Add("$$reload");
            OPC_KEY_WORDS.Add("$$LastReload");
            OPC_KEY_WORDS.Add("$$status");
        }


        // default values for opcTag
        public readonly static OpcTagDataTypes DATATYPE_DEFAULT = OpcTagDataTypes.INT32;
        public readonly static string NAME_DEFAULT = Properties.Resources.OpcTag_Name_Default;
        public readonly static string DESCRIPTION_DEFAULT = "";
        public readonly static string ALARM_NAME_DEFAULT = "";
        public readonly static string ALARM_MESSAGE_PREFIX_DEFAULT = "";

        #endregion

        #region Member variables

        //data type of the tag
        private OpcTagDataTypes dataType;

        //tag's name
        private string name;

        //tag's description
        private string description;

        //deployed ? : does the tag has to be deployed to the target or only used locally (only in the PKG) ?
        private bool deployed;

        //overall tag formatting, IEC types only
        [XmlElement("Form")]
        private OpcTagFormatData tagFormatData;

        //access to tag
        [XmlElement("Acc")]
        private OpcTagAccessData tagAccessData;

        //current values
        [XmlElement("Val")]
        private OpcTagValuesData tagValuesData;

        //AlarmName
        private string alarmName;

        //AlarmMessagePrefix
        private string alarmMessagePrefix;

        // Length of data type 
        private int lengthDataType;

        // Source
        private string sourceVariable;
        /// <summary>
        /// Source references are plain storage: Clone copies them, but Equals and GetHashCode
        /// ignore them.
        /// </summary>
        private string sourceProgram;
        private string sourceDatatype;
        private string sourceDerivationBaseDatatype;

        // Custom Properties
        private List<OpcTagCustomProperty> customProperties;

        // monitored
        private bool isMonitored = false;
        /// <summary>
        /// Only set through AutoSingularize, which can force false; together with isMonitored it
        /// decides whether Clone copies child tags.
        /// </summary>
        private bool autoSingularize = false;
        /// <summary>
        /// When true, CanBeMonitored returns false, which blocks IsMonitored and AutoSingularize
        /// from being set to true on this tag.
        /// </summary>
        private bool isMonitoredTag = false;
        /// <summary>
        /// Only stored and copied by Clone; no logic in this class reads it.
        /// </summary>
        private bool monitoredNameChanged = false;

        #endregion

        #region Helper Methods
        /// <summary>
        /// Gets the OpcTagDataTypes for a given IEC DataType. If it does not exist, the datatype will be STRUCT. 
        /// </summary>
        /// <param name="dataTypeIEC">The dataType in the IEC-Representation</param>
        /// <returns></returns>
        public static OpcTagDataTypes CalculateOpcTagDataTypeByDataTypeIEC(string dataTypeIEC)
        {
            // Every switch branch, default included, overwrites this value, so NO_DATATYPE is
            // never returned.
            OpcTagDataTypes tagDatatype = OpcTagDataTypes.NO_DATATYPE;
            // An array suffix is cut from the first '[' on before matching, so "DINT[0..9]" is
            // looked up as "DINT" and yields INT32. A null argument throws here, because Contains
            // is called on it.
            if (dataTypeIEC.Contains("["))
            {
                dataTypeIEC = dataTypeIEC.Remove(dataTypeIEC.IndexOf('['));
            }

            // The match is exact and case-sensitive: "dint" is not recognised and falls through to
            // STRUCT.
            switch (dataTypeIEC)
            {
                case IEC_DATA_TYPE_BOOL:
                    tagDatatype = OpcTagDataTypes.BOOLEAN;
                    break;
                case IEC_DATA_TYPE_SINT:
                    tagDatatype = OpcTagDataTypes.INT8;
                    break;
                case IEC_DATA_TYPE_INT:
                    tagDatatype = OpcTagDataTypes.INT16;
                    break;
                case IEC_DATA_TYPE_DINT:
                    tagDatatype = OpcTagDataTypes.INT32;
                    break;
                case IEC_DATA_TYPE_USINT:
                case IEC_DATA_TYPE_BYTE:
                    tagDatatype = OpcTagDataTypes.UINT8;
                    break;
                case IEC_DATA_TYPE_UINT:
                case IEC_DATA_TYPE_WORD:
                    tagDatatype = OpcTagDataTypes.UINT16;
                    break;
                case IEC_DATA_TYPE_UDINT:
                case IEC_DATA_TYPE_DWORD:
                // TIME_OF_DAY, TIME and DATE all map to UINT32, not to DATE; only DT and
                // DATE_AND_TIME map to the DATE type.
                case IEC_DATA_TYPE_TOD:
                case IEC_DATA_TYPE_TIME:
                case IEC_DATA_TYPE_DATE:
                    tagDatatype = OpcTagDataTypes.UINT32;
                    break;
                case IEC_DATA_TYPE_REAL:
                    tagDatatype = OpcTagDataTypes.FLOAT32;
                    break;
                case IEC_DATA_TYPE_LREAL:
                    tagDatatype = OpcTagDataTypes.FLOAT64;
                    break;
                case IEC_DATA_TYPE_DT:
                    tagDatatype = OpcTagDataTypes.DATE;
                    break;
                case IEC_DATA_TYPE_DATE_AND_TIME:
                    tagDatatype = OpcTagDataTypes.DATE;
                    break;
                case IEC_DATA_TYPE_WSTRING:
                case IEC_DATA_TYPE_STRING:
                    tagDatatype = OpcTagDataTypes.STRING;
                    break;

                // Any unrecognised name, e.g. a user-defined structure type, becomes STRUCT.
                default:
                    tagDatatype = OpcTagDataTypes.STRUCT;
                    break;
            }

            // This test runs after the switch and overrides it: a name such as "STRING80", which
            // the switch sent to STRUCT, is reported as STRING. WSTRING does not start with
            // "STRING", so it depends on its own case above.
            if (dataTypeIEC.StartsWith(IEC_DATA_TYPE_STRING))
            {
                tagDatatype = OpcTagDataTypes.STRING;
            }

            return tagDatatype;
        }

        /// <summary>
        /// Calculate length of OpcTag.OpcTagDataTypes
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public static int CalculateLengthDataTypeDefault(OpcTagDataTypes dataType)
        {
            // Variable-length and unknown types return a negative value (-1, or int.MinValue for
            // NO_DATATYPE) and are replaced by 4. A STRING tag therefore has length 4 until
            // LengthDataType assigns another value.
            int result = GetStandardLengthDataType(dataType);
            if (result < 0)
            {
                result = 4;
            }
            return result;
        }
        #endregion

        #region constructor, init
        /// <summary>
        /// Standard constructor, all values set to default
        /// </summary>
        public OpcTag() : base(OpcTypes.TAG)
        {
            //intializes variables with default value
            this.DataType = DATATYPE_DEFAULT;
            this.Name = NAME_DEFAULT;
            this.Description = DESCRIPTION_DEFAULT;
            this.Deployed = false;
            // The three sub-objects are created here because ToString, Equals, GetHashCode, Clone
            // and the alarm and monitor checks call members on them without null checks.
            this.tagFormatData = new OpcTagFormatData();
            this.tagAccessData = new OpcTagAccessData();
            this.tagValuesData = new OpcTagValuesData();
            this.AlarmName = ALARM_NAME_DEFAULT;
            this.AlarmMessagePrefix = ALARM_MESSAGE_PREFIX_DEFAULT;
            // Length Data Type of STRING
            this.lengthDataType = CalculateLengthDataTypeDefault(this.DataType);

            // Custom Property
            this.customProperties = new List<OpcTagCustomProperty>();

        }


        /// <summary>
        /// Intialisation of the opcTag's attributes with the given parameters
        /// </summary>
        public void Init(OpcTagDataTypes aDataType, string aName, string aDescription, bool aDeployed, string anAlarmName, string anAlarmMessagePrefix, OpcTagFormatData aTagFormatData, OpcTagAccessData aTagAccessData, OpcTagValuesData aTagValuesData)
        {
            //intializes variables with the given parameters
            dataType = aDataType;
            // dataType is written to the field directly, bypassing the setter, so the length is
            // recomputed here. Any custom length is lost: a STRING tag of length 80 comes out of
            // Init with length 4. This is why Clone copies lengthDataType after calling Init.
            lengthDataType = CalculateLengthDataTypeDefault(dataType);
            Name = aName;
            Description = aDescription;
            Deployed = aDeployed;
            AlarmName = anAlarmName;
            AlarmMessagePrefix = anAlarmMessagePrefix;
            // A null argument keeps the sub-object the tag already holds (for a new tag, the
            // constructor's default) instead of clearing it. Non-null objects are stored by
            // reference, so the caller and the tag share them.
            if (aTagFormatData != null)
            {
                tagFormatData = aTagFormatData;
            }
            if (aTagAccessData != null)
            {
                tagAccessData = aTagAccessData;
            }
            if (aTagValuesData != null)
            {
                tagValuesData = aTagValuesData;
            }
        }
        #endregion

        #region data type management
        /// <summary>
        /// Gets/sets the datatype of the tag.
        /// </summary>
        public OpcTagDataTypes DataType
        {
            get
            {
                return dataType;
            }
            set
            {
                dataType = value;
                // Fixed-size types take their standard length, e.g. FLOAT64 gives 8. Other types
                // fall back to 4 through CalculateLengthDataTypeDefault, so assigning STRUCT
                // discards any custom length set earlier.
                int length = GetStandardLengthDataType(dataType);
                if (length >= 0)
                {
                    lengthDataType = length;
                }
                else
                {
                    lengthDataType = CalculateLengthDataTypeDefault(dataType);
                }
            }
        }
        /// <summary>
        /// Gets/sets length of the datatype
        /// </summary>
        public int LengthDataType
        {
            get
            {
                return lengthDataType;
            }
            set
            {
                // Only variable-length types and NO_DATATYPE accept a custom length. For
                // fixed-size types the assignment is ignored, so the length stays the one DataType
                // set. Set DataType first: a later DataType assignment resets the length.
                switch (this.DataType)
                {
                    case OpcTagDataTypes.NO_DATATYPE:
                    case OpcTagDataTypes.STRING:
                    case OpcTagDataTypes.DATA:
                    case OpcTagDataTypes.STRUCT:
                        {
                            // A negative value is replaced by the default, e.g. -5 gives 4; zero
                            // is stored as given.
                            if (value < 0)
                            {
                                lengthDataType = CalculateLengthDataTypeDefault(DataType);
                            }
                            else
                            {
                                lengthDataType = value;
                            }

                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Gets the flag, if the tag has a standard datatype, otherwise false
        /// </summary>
        public bool HasStandardDataType
        {
            get
            {
                return isStandardDataType(DataType);
            }
        }

        /// <summary>
        /// Determines if the data type is a standard data type
        /// </summary>
        /// <param name="aDataType"></param>
        /// <returns></returns>
        public static bool isStandardDataType(OpcTagDataTypes aDataType)
        {
            // These are the ten fixed-size types, exactly those for which
            // GetStandardLengthDataType returns a non-negative length; STRING, DATA, STRUCT and
            // NO_DATATYPE are not standard.
            switch (aDataType)
            {
                case OpcTagDataTypes.BOOLEAN:
                case OpcTagDataTypes.INT8:
                case OpcTagDataTypes.INT16:
                case OpcTagDataTypes.INT32:
                case OpcTagDataTypes.UINT8:
                case OpcTagDataTypes.UINT16:
                case OpcTagDataTypes.UINT32:
                case OpcTagDataTypes.DATE:
                case OpcTagDataTypes.FLOAT32:
                case OpcTagDataTypes.FLOAT64:
                    return true;
                default:
                    return false;
            }
        }
        /// <summary>
        /// Gets the length of the given data Type
        /// </summary>
        /// <param name="aDataType"></param>
        /// <returns></returns>
        public static int GetStandardLengthDataType(OpcTagDataTypes aDataType)
        {
            switch (aDataType)
            {
                case OpcTagDataTypes.NO_DATATYPE:
                    // Callers in this class only test the sign of the result, so this value and
                    // the -1 returned below are treated the same.
                    return int.MinValue;
                case OpcTagDataTypes.BOOLEAN:
                case OpcTagDataTypes.INT8:
                case OpcTagDataTypes.UINT8:
                    return 1;
                case OpcTagDataTypes.INT16:
                case OpcTagDataTypes.UINT16:
                    return 2;
                case OpcTagDataTypes.INT32:
                case OpcTagDataTypes.UINT32:
                case OpcTagDataTypes.DATE:
                case OpcTagDataTypes.FLOAT32:
                    return 4;
                case OpcTagDataTypes.FLOAT64:
                    return 8;
                case OpcTagDataTypes.STRING:
                case OpcTagDataTypes.DATA:
                case OpcTagDataTypes.STRUCT:
                    return -1;
                default:
                    // Also catches integers cast to the enum that are not declared members.
                    return -1;
            }
        }

        #endregion

        #region DataType
        /// <summary>
        /// Returns the datatype that fits to dataTypeName, NO_DATA_TYPE otherwise
        /// </summary>
        public static OpcTagDataTypes GetDataTypeFromString(string dataTypeName)
        {
            // This is a linear search over the display strings. The two-argument String.Compare is
            // culture-sensitive and case-sensitive, so a name that differs only in case finds
            // nothing and yields NO_DATATYPE.
            OpcTagDataTypes aType = OpcTagDataTypes.NO_DATATYPE;

            foreach (KeyValuePair<OpcTagDataTypes, string> pairs in dictDataTypes)
            {
                if (String.Compare(pairs.Value, dataTypeName) == 0)
                {
                    aType = pairs.Key;
                    break;
                }
            }

            return aType;
        }

        /// <summary>
        /// Gets the string value of this object's data type
        /// </summary>
        public string GetDataTypeAsString()
        {
            return GetDataTypeAsString(this.DataType);
        }

        /// <summary>
        /// Gets the string value of oTagdata type
        /// </summary>
        public static string GetDataTypeAsString(OpcTagDataTypes dType)
        {
            // The dictionary indexer throws KeyNotFoundException for an integer cast to the enum
            // that is not one of the declared members.
            return dictDataTypes[dType];
        }

        /// <summary>
        /// Gets the data type strings in a fixed order
        /// </summary>
        /// <returns></returns>
        public static List<string> GetOrderedDataTypes()
        {
            // The list follows the enum's numeric order from BOOLEAN to STRUCT; NO_DATATYPE is not
            // included.
            List<string> orderedDatatypes = new List<string>();
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.BOOLEAN));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.INT8));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.INT16));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.INT32));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.UINT8));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.UINT16));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.UINT32));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.DATE));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.FLOAT32));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.FLOAT64));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.STRING));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.DATA));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.STRUCT));
            return orderedDatatypes;
        }

        public static List<string> GetPropertyDataTypes()
        {
            // Same order as GetOrderedDataTypes but stops at STRING, leaving out DATA and STRUCT.
            List<string> orderedDatatypes = new List<string>();
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.BOOLEAN));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.INT8));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.INT16));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.INT32));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.UINT8));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.UINT16));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.UINT32));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.DATE));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.FLOAT32));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.FLOAT64));
            orderedDatatypes.Add(GetDataTypeAsString(OpcTag.OpcTagDataTypes.STRING));
            return orderedDatatypes;
        }

        #endregion

        #region accessors

        /// <summary>
        /// returns the name of the opcTag
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                // Null is coerced to an empty string, so Name is never null; Equals and
                // GetHashCode call members on Name, and on Description below, without checks.
                if (value == null)
                {
                    name = "";
                }
                else
                {
                    name = value;
                }
            }
        }


        /// <summary>
        ///  returns the description text of the opcTag
        /// </summary>
        public string Description
        {
            get { return description; }

            set
            {
                if (value == null)
                {
                    description = "";
                }
                else
                {
                    description = value;
                }
            }
        }


        /// <summary>
        /// returns true if the opc tag will be deployed to the target at startup
        /// </summary>
        public bool Deployed
        {
            get { return deployed; }
            set { deployed = value; }
        }

        /// <summary>
        /// Gets/sets format data for the tag
        /// </summary>
        public OpcTagFormatData TagFormatData
        {
            get
            {
                return tagFormatData;
            }
            set
            {
                if (tagFormatData != null)
                {
                    this.tagFormatData = value;
                }
            }
        }

        public OpcTagAccessData TagAccessData
        {
            get
            {
                return tagAccessData;
            }
            set
            {
                if (tagAccessData != null)
                {
                    this.tagAccessData = value;
                }
            }
        }

        public OpcTagValuesData TagValuesData
        {
            get
            {
                return tagValuesData;
            }
            set
            {
                if (tagValuesData != null)
                {
                    this.tagValuesData = value;
                }
            }
        }

        /// <summary>
        /// this property is used as the following:
        /// Aggregate tags: from Alarm control module are encoded as
        /// &lt;ArId&gt;?&lt;AlarmResourceName&gt;@&lt;Alarm_Config_Type&gt;
        /// e.g. R!MyResource@OPC_Alarm_Analog_3.1
        /// &lt;Alarm_Config_Type&gt; is &lt;AlarmCapabilities&gt;_Alarm_&lt;AlarmType&gt;_&lt;ConfigVersion&gt;
        /// </summary>
        public string AlarmName
        {
            get
            {
                return alarmName;
            }
            set
            {
                alarmName = value;
            }
        }

        /// <summary>
        /// The message prefix to be displayed for alarms that are returned by the server
        /// </summary>
        public string AlarmMessagePrefix
        {
            get
            {
                return alarmMessagePrefix;
            }
            set
            {
                alarmMessagePrefix = value;
            }
        }


        #region source
        /// <summary>
        /// Source references are not validated or interpreted in this class.
        /// </summary>
        public string SourceVariable
        {
            get { return this.sourceVariable; }
            set { sourceVariable = value; }
        }

        public string SourceProgram
        {
            get { return sourceProgram; }
            set { sourceProgram = value; }
        }

        public string SourceDatatype
        {
            get { return sourceDatatype; }
            set { sourceDatatype = value; }
        }

        public string SourceDerivationBaseDatatype
        {
            get { return sourceDerivationBaseDatatype; }
            set { sourceDerivationBaseDatatype = value; }
        }
        #endregion
        #endregion

        #region Alarm
        /// <summary>
        /// Returns true, if the alarm can be attached to the tag
        /// </summary>
        /// <returns></returns>
        public bool CanAlarmTypeBeAttached(OpcAlarm.OpcAlarmTypes? anAlarmType)
        {
            if (!anAlarmType.HasValue)
            {
                // Without an alarm type there is nothing to check, so the answer is true.
                return true;
            }
            // Both flags are nullable, and each branch below treats a null flag differently.
            bool? isVector = TagFormatData.IsVector;
            bool? isArrayElement = TagFormatData.IsArrayElement;
            bool value = false;
            switch (dataType)
            {
                case OpcTagDataTypes.BOOLEAN:
                    // BOOLEAN accepts only Digital, and only when the tag is not a vector; a null
                    // IsVector counts as not a vector.
                    if (anAlarmType == OpcAlarm.OpcAlarmTypes.Digital)
                    {
                        if (isVector != null && (bool)isVector)
                        {
                            value = false;
                        }
                        else
                        {
                            value = true;
                        }
                    }
                    else
                    {
                        value = false;
                    }
                    break;
                case OpcTagDataTypes.INT8:
                case OpcTagDataTypes.INT16:
                case OpcTagDataTypes.INT32:
                case OpcTagDataTypes.UINT8:
                case OpcTagDataTypes.UINT16:
                case OpcTagDataTypes.UINT32:
                    // Integer types never accept Digital. Any other type is rejected only when
                    // IsVector is true and IsArrayElement is explicitly false, e.g. INT16 with
                    // Limit, IsVector true and IsArrayElement null is accepted.
                    if (anAlarmType == OpcAlarm.OpcAlarmTypes.Digital)
                    {
                        value = false;
                    }
                    else if (isVector != null && (bool)isVector && (isArrayElement != null && !((bool)isArrayElement)))
                    {
                        value = false;
                    }
                    else
                    {
                        value = true;
                    }
                    break;
                case OpcTagDataTypes.DATE:
                case OpcTagDataTypes.FLOAT32:
                case OpcTagDataTypes.FLOAT64:
                    if (anAlarmType == OpcAlarm.OpcAlarmTypes.Digital)
                    {
                        value = false;
                    }
                    else if ((isVector != null && (bool)isVector && (isArrayElement != null && ((bool)isArrayElement))) || (isVector != null && !((bool)isVector)))
                    {
                        value = true;
                    }
                    else
                    {
                        value = false;
                    }
                    break;
                case OpcTagDataTypes.STRING:
                case OpcTagDataTypes.DATA:
                case OpcTagDataTypes.STRUCT:
                // STRING, DATA, STRUCT and any undeclared value never take an alarm.
                default:
                    value = false;
                    break;
            }
            return value;
        }
        public bool CanAlarmBeAttached
        {
            get
            {
                // Only Digital and Limit are tried. A scalar BOOLEAN qualifies through Digital,
                // and a scalar INT32 through Limit.
                return (CanAlarmTypeBeAttached(OpcAlarm.OpcAlarmTypes.Digital) || CanAlarmTypeBeAttached(OpcAlarm.OpcAlarmTypes.Limit));
            }
        }
        #region setters

        private void SetDataType(int aDataType)
        {

            // Enum.GetValues lists the declared members, so IndexOf tests membership: 12 gives
            // STRUCT, -1 gives NO_DATATYPE, and 13 or -2 falls back to INT32. Both branches assign
            // through DataType, so the length is recomputed.
            Array ary = Enum.GetValues(typeof(OpcTagDataTypes));

            int index = Array.IndexOf(ary, (OpcTagDataTypes)aDataType);
            if (index < 0)
            {
                DataType = OpcTagDataTypes.INT32;
            }
            else
            {
                DataType = (OpcTagDataTypes)aDataType;
            }
        }
        public void AttachAlarm(OpcAlarm alarm)
        {
            // Only the alarm's name is stored, not a reference to the alarm; a null alarm throws
            // NullReferenceException.
            AlarmName = alarm.Name;
        }
        #endregion

        #endregion

        #region Overridden methods

        public override string ToString()
        {
            // This is a diagnostic text built from the display type name, the flags and the
            // sub-objects' own ToString output.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("data type: ");
            strBuilder.Append(GetDataTypeAsString());
            strBuilder.Append("; name: ");
            strBuilder.Append(Name);
            strBuilder.Append("; description: ");
            strBuilder.Append(Description);
            strBuilder.Append("; deployed: ");
            strBuilder.Append(Deployed);
            strBuilder.Append("; Tag format data: <");
            strBuilder.Append(tagFormatData.ToString());
            strBuilder.Append(">");
            strBuilder.Append("; Tag values data: <");
            strBuilder.Append(tagValuesData.ToString());
            strBuilder.Append(">");           
            strBuilder.Append(">"); 
            strBuilder.Append("; AlarmName: <");
            strBuilder.Append(AlarmName);
            strBuilder.Append(">");
            strBuilder.Append("; AlarmMessagePrefix: <");
            strBuilder.Append(AlarmMessagePrefix);
            strBuilder.Append(">");

            return strBuilder.ToString();
        }

        public override bool Equals(object obj)
        {
            // A null obj fails the type test and returns false.
            if (obj is OpcTag)
            {
                OpcTag tag = (OpcTag)obj;
                // Deployed, the length, the source references, custom properties, monitoring state
                // and child tags are not compared, so two tags that differ only in those count as
                // equal.
                bool equals =
                    this.DataType == tag.DataType &&
                    this.Name.Equals(tag.Name) &&
                    this.Description.Equals(tag.Description) &&
                    this.TagFormatData.Equals(tag.TagFormatData) &&
                    this.TagAccessData.Equals(tag.TagAccessData) &&
                    this.TagValuesData.Equals(tag.TagValuesData) &&
                    this.AlarmName.Equals(tag.AlarmName) &&
                    this.AlarmMessagePrefix.Equals(tag.AlarmMessagePrefix);
                return (equals);
            }

            return false;
        }

        public override int GetHashCode()
        {
            // The hash XORs the same fields Equals compares, so equal tags hash alike. All of them
            // are mutable, so changing a tag used as a dictionary key or held in a hash set makes
            // it unfindable.
            int code = this.DataType.GetHashCode() ^ this.Name.GetHashCode() ^ this.Description.GetHashCode() ^ this.TagFormatData.GetHashCode() ^ this.TagAccessData.GetHashCode() ^ this.TagValuesData.GetHashCode() ^ this.AlarmName.GetHashCode() ^ this.AlarmMessagePrefix.GetHashCode();

            return code;
        }

        public override object Clone()
        {
            // The new tag starts with constructor defaults, which Init then overwrites.
            OpcTag aTag = new OpcTag();

            // The sub-objects are cloned so that the copy does not share them with this tag.
            OpcTagFormatData formatDataCopy = (OpcTagFormatData)TagFormatData.Clone();
            OpcTagAccessData accessDataCopy = (OpcTagAccessData)TagAccessData.Clone();
            OpcTagValuesData valuesDataCopy = (OpcTagValuesData)TagValuesData.Clone();

            aTag.Init(DataType, Name, Description, Deployed,AlarmName, AlarmMessagePrefix, formatDataCopy, accessDataCopy, valuesDataCopy);
            // This copy must come after Init, which resets the length; without it a STRING tag of
            // length 80 would clone with length 4.
            aTag.lengthDataType = LengthDataType;
            aTag.sourceVariable = sourceVariable;
            aTag.sourceProgram = sourceProgram;
            aTag.sourceDatatype = sourceDatatype;
            aTag.sourceDerivationBaseDatatype = sourceDerivationBaseDatatype;
            // These go through setters that check CanBeMonitored on the clone. The check uses the
            // clone's data type and format data already copied above, and IsMonitoredTag is still
            // false there because it is copied on the next lines.
            aTag.IsMonitored = this.isMonitored;
            aTag.AutoSingularize = this.autoSingularize;
            aTag.IsMonitoredTag = this.isMonitoredTag;
            aTag.MonitoredNameChanged = this.monitoredNameChanged;
            aTag.MonitoredXmlString = this.monitoredXmlString;
            // Child tags are deep-cloned recursively, but only for a monitored, auto-singularized
            // tag that has children; otherwise the clone's ChildTags stays empty.
            if (this.isMonitored && this.autoSingularize && this.childTags.Count > 0)
            {
                foreach (OpcTag tag in this.childTags)
                {
                    aTag.ChildTags.Add((OpcTag)tag.Clone());
                }
            }
            // If this tag's list is null, the clone keeps the empty list from its constructor
            // rather than null.
            if (this.CustomProperties != null)
            {
                aTag.CustomProperties = new List<OpcTagCustomProperty>();
                foreach (OpcTagCustomProperty customProperty in this.CustomProperties)
                {
                    aTag.CustomProperties.Add((OpcTagCustomProperty)customProperty.Clone());
                }
            }
            return aTag;
        }


        #endregion


        #region CustomProperty
        
        /// <summary>
        /// Gets and sets the custom properties
        /// </summary>
        public List<OpcTagCustomProperty> CustomProperties
        {
            get
            {
                // Returns the live list, so changes made through it change the tag. The setter
                // accepts null, which HasCustomProperty and RemoveCustomProperty tolerate.
                return this.customProperties;
            }
            set
            {
                this.customProperties = value;
            }
        }

        /// <summary>
        /// Returns true if a custom property with customPropertyName exists, false otherwise
        /// </summary>
        /// <param name="customPropertyName"></param>
        /// <returns></returns>
        public bool HasCustomProperty(string customPropertyName)
        {
            bool result = false;
            // A null list means no property exists, so the result is false.
            if (this.CustomProperties != null)
            {
                foreach (OpcTagCustomProperty customProperty in CustomProperties)
                {
                    // The comparison is culture-sensitive and case-sensitive, and the first match
                    // ends the search.
                    if (String.Compare(customProperty.Name, customPropertyName) == 0)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Removes a custom property with customPropertyName. True if ok, false otherwise
        /// </summary>
        /// <param name="customPropertyName"></param>
        /// <returns></returns>
        public bool RemoveCustomProperty(string customPropertyName)
        {
            bool result = false;
            if (this.CustomProperties != null)
            {
                foreach (OpcTagCustomProperty customProperty in CustomProperties)
                {
                    if (String.Compare(customProperty.Name, customPropertyName) == 0)
                    {
                        // Only the first property with that name is removed. The break right after
                        // Remove is needed, because continuing a foreach over a modified List
                        // throws InvalidOperationException.
                        result = CustomProperties.Remove(customProperty);
                        break;
                    }
                }
            }

            return result;
        }

        #endregion



        /// <summary>
        /// Check, if the tagName contains reserved keywords
        /// </summary>
        /// <param name="tagName"></param>
        /// <returns>true, if tagName contains reserved keywords, otherwise false</returns>
        public static bool ContainsTagNameReservedKeyWords(string tagName)
        {
            bool containsKeyword = false;
            foreach (string keyWord in OPC_KEY_WORDS)
            {
                // This is an exact, case-sensitive whole-name match, not a substring test:
                // "$$status" matches, but "$$Status" or "x$$status" does not. A null tagName
                // throws here.
                if (tagName.Equals(keyWord))
                {
                    containsKeyword = true;
                    break;
                }
            }

            return containsKeyword;
        }

        /// <summary>
        /// Check if the tagName contains invalid characters
        /// </summary>
        /// <param name="tagName">tagname to check</param>
        /// <returns>true, if tagName contains invoalid characters, otherwise false</returns>
        public static bool ContainsTagNameInvalidCharacters(string tagName)
        {
            // The flag starts true and can only be cleared. Allowed characters are printable ASCII
            // from space to '~', minus the four listed; tab, newline and any non-ASCII character
            // such as 'ä' make the name invalid.
            bool isValidName = true;
            // verify that name does not contain following characters: '&', '<', '^', ':'
            // and has no control characters
            foreach (char character in tagName)
            {
                if (character >= ' ' && character <= '~')
                {
                    switch (character)
                    {
                        case ':':
                        case '<':
                        case '&':
                        case '^':
                            isValidName = false;
                            // This break leaves only the switch, so the loop keeps scanning; the
                            // result is unchanged because the flag never returns to true.
                            break;
                    }
                }
                else
                {
                    isValidName = false;
                    break;
                }
            }

            // The result is inverted, so true means invalid: "Motor:1" gives true, "Motor 1" gives
            // false, and an empty name gives false.
            return !isValidName;
        }


        /// <summary>
        /// Returns the fullname of a tag. The fullname is the scopename + the name of the tag 
        /// </summary>
        public string GetTagFullName(string tagScope)
        {
            // A null or empty scope yields the bare name. Otherwise the parts are joined with '/',
            // so "Area1" and "Pump" give "Area1/Pump". The scope is not trimmed, so "Area1/" gives
            // "Area1//Pump".
            if (tagScope == null || tagScope.Equals(""))
            {
                return Name;
            }

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(tagScope);
            strBuilder.Append("/");
            strBuilder.Append(this.Name);

            return (strBuilder.ToString());
        }

        /// <summary>
        /// Returns the fullname of a tag. The fullname is the scopename + the name of the tag 
        /// </summary>
        public static string GetTagFullName(string tagScope, string tagName)
        {
            // Same rules as the instance overload, but the name is a parameter.
            // StringBuilder.Append ignores a null string, so a null tagName with scope "Area1"
            // gives "Area1/".
            if (tagScope == null || tagScope.Equals(""))
            {
                return tagName;
            }

            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append(tagScope);
            strBuilder.Append("/");
            strBuilder.Append(tagName);

            return (strBuilder.ToString());
        }


        #region IsMonitored
        /// <summary>
        /// Returns true if the tag can be part of a 'monitored' variable
        /// </summary>
        public bool CanBeMonitored
        {
            get
            {
                bool bResult = false;
                try
                {
                    // The tag must not itself be a monitored tag, and must be either STRUCT or a
                    // whole vector (IsVector true and IsArrayElement false). A nullable compared
                    // with true or false is false when null, so an INT32 vector with
                    // IsArrayElement null is not eligible.
                    if (!IsMonitoredTag &&
                        (DataType == OpcTagDataTypes.STRUCT || 
                        (TagFormatData.IsVector == true && TagFormatData.IsArrayElement == false)))
                    {
                        bResult = true;
                    }
                }
                catch
                {
                    // Any exception, such as a null TagFormatData, makes the tag ineligible
                    // instead of propagating.
                    bResult = false;
                }
                return bResult;
            }
        }
        /// <summary>
        /// Gets/sets if the tag is part of a 'monitored' variable
        /// </summary>
        public bool IsMonitored
        {
            get
            {
                return this.isMonitored;
            }
            set
            {
                // Eligibility is checked only at the moment of assignment; later changes to
                // DataType, format data or IsMonitoredTag do not clear a true value already
                // stored.
                if (this.CanBeMonitored)
                {
                    isMonitored = value;
                }
                else
                {
                    isMonitored = false; //if can't be a monitored tag, then is not
                }
            }
        }
        /// <summary>
        /// Gets/sets if the tag is part of a 'monitored' variable's singularize option or not
        /// </summary>
        public bool AutoSingularize
        {
            get
            {
                return this.autoSingularize;
            }
            set
            {
                // Same rule as IsMonitored: only an eligible tag can hold true, and the check
                // happens only when the value is assigned.
                if (this.CanBeMonitored)
                {
                    this.autoSingularize = value;
                }
                else
                {
                    this.autoSingularize = false; //if can't be a monitored tag with singularized param, then is not
                }
            }
        }
        /// <summary>
        /// Gets/sets if the tag is a 'monitored tag'
        /// </summary>
        public bool IsMonitoredTag
        {
            get
            {
                return this.isMonitoredTag;
            }
            set
            {
                // No check is made here. Setting true makes CanBeMonitored false, so IsMonitored
                // and AutoSingularize assignments made afterwards store false.
                this.isMonitoredTag = value;
            }
        }

        /// <summary>
        /// Gets the internal list to manage automatic singularization of struct tags
        /// </summary>
        public List<OpcTag> ChildTags
        {
            get
            {
                // There is no setter; children are added through the returned live list. Clone
                // copies them only when isMonitored and autoSingularize are both true.
                return this.childTags;
            }
        }

        /// <summary>
        /// Gets or sets if the name of the tag has been edited.
        /// </summary>
        public bool MonitoredNameChanged
        {
            get
            {
                return this.monitoredNameChanged;
            }
            set
            {
                this.monitoredNameChanged = value;
            }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so every new tag starts with an
        /// empty, non-null child list.
        /// </summary>
        private List<OpcTag> childTags = new List<OpcTag>();

        /// <summary>
        /// Stored as given and copied verbatim by Clone; this class does not parse it.
        /// </summary>
        private string monitoredXmlString = "";
        /// <summary>
        /// The string from load monitored
        /// </summary>
        public string MonitoredXmlString
        {
            get
            {
                return this.monitoredXmlString;
            }
            set
            {
                this.monitoredXmlString = value;
            }
        }
        #endregion
    }
}
