/*
 * Models one PVI process object for an OPC declaration: its path, name, object type and access
 * type, an object descriptor (VT, VN, VL, CD, AT, RF, DV plus free text) and link-descriptor
 * settings (LT and five casting-mode flags). The constructors and Init derive these values from an
 * OpcTag, while SetObjectDescriptorData(OpcTagObject) and the SetXxxToDefault methods copy or
 * reset them. GetObjectDescriptor, GetLinkDescriptor and GetShortLinkDescriptor then turn the
 * stored values into space-separated KEY=value strings. Static dictionaries, filled once by the
 * static constructor, translate the nested enums to and from display names or IEC type names. The
 * VT, CD and DV setters have side effects: VT recomputes VL and may reset the bit number, while CD
 * and DV wrap unusual text in double quotes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VALVINOR.OPC.Declaration.Model.Tags;
using VALVINOR.OPC.Declaration.Properties;

namespace VALVINOR.OPC.Declaration.Model.Mapping
{
    /// <summary>
    /// The constructor registers the object with the base as OpcTypes.PVI_PROCESS_OBJECT, and both
    /// SetLinkDescriptorData overloads set OpcType to that value again.
    /// </summary>
    public class PviProcessObject: OpcObject
    {
        #region declarations
        /// <summary>
        /// Defaults used when an object is built or reset; Init always sets WR to
        /// WRITE_RESPONSE_DEFAULT, and SetObjectDescriptorData(OpcTag) always sets RF to
        /// REFRESH_TIME_DEFAULT.
        /// </summary>
        public static readonly bool WRITE_RESPONSE_DEFAULT = true;
        public static readonly long REFRESH_TIME_DEFAULT = 1000;
        public static readonly string PVI_NAME_DEFAULT = "";
        public static readonly string PVI_PATH_DEFAULT = "";
        public static readonly PviTypes PVI_TYPE_DEFAULT = PviTypes.POBJ_PVAR;
        public static readonly AccessTypes PVI_ACCESS_TYPE_DEFAULT = AccessTypes.DATA;
        public static readonly PviVarDataTypes OD_VT_DEFAULT = PviVarDataTypes.vt_i32;
        public static readonly int OD_VN_DEFAULT = 1;
        public static readonly int OD_VL_DEFAULT = 4;
        /// <summary>
        /// Static readonly fields are initialized in textual order, so PVI_NAME_DEFAULT is already
        /// assigned when this line runs and the CD default equals the empty name default.
        /// </summary>
        public static readonly string OD_CD_DEFAULT = PVI_NAME_DEFAULT;
        public static readonly string OD_AT_DEFAULT = "rw";
        public static readonly long OD_RF_DEFAULT = 1000;
        public static readonly bool OD_WR_DEFAULT = false;
        public static readonly string OD_DV_DEFAULT = "";
        public static readonly string OD_OTHERS_DEFAULT = "";
        /// <summary>
        /// Link-descriptor defaults: LT is "raw" and all five casting-mode flags are off, which
        /// makes CalculateLdCM yield 0.
        /// </summary>
        public static readonly string LD_LT_DEFAULT = "raw";
        public static readonly bool LD_CM_PG2000_DEFAULT = false;
        public static readonly bool LD_CM_DECIMAL_DEFAULT = false;
        public static readonly bool LD_CM_RANGE_MONITORING_DEFAULT = false;
        public static readonly bool LD_CM_ROUNDING_MODE_DEFAULT = false;
        public static readonly bool LD_CM_TERMINATE_STRINGS_DEFAULT = false;
        /// <summary>
        /// Sentinels for the int field bitNumber: -1 is shown as "none" and means no bit is chosen,
        /// while -2 is shown as an empty string. Any value of 0 or more is a real bit index, and
        /// only such values let GetLinkDescriptor emit a VA entry.
        /// </summary>
        public static readonly int BIT_NUMBER_DEFAULT = -1;
        public static readonly string BIT_NUMBER_DEFAULT_STRING = "none";
        public static readonly int BIT_NUMBER_NONE = -2;
        public static readonly string BIT_NUMBER_NONE_STRING = "";

        /// <summary>
        /// String names that match the public properties of this class.
        /// </summary>
        public const string Name_propertyName = "Name";
        public const string PviPath_propertyName = "PviPath";
        public const string PviType_propertyName = "PviType";
        public const string AccessType_propertyName = "AccessType";
        public const string ObjectDescriptor_propertyName = "ObjectDescriptor";
        public const string LinkDescriptor_propertyName = "LinkDescriptor";
        public const string BitNumber_propertyName = "BitNumber";
        public const string VT_propertyName = "VT";
        public const string VN_propertyName = "VN";
        public const string VL_propertyName = "VL";
        public const string CD_propertyName = "CD";
        public const string AT_propertyName = "AT";
        public const string Read_propertyName = "Read";
        public const string Write_propertyName = "Write";
        public const string EventMode_propertyName = "EventMode";
        public const string FastEcho_propertyName = "FastEcho";
        public const string RF_propertyName = "RF";
        public const string DV_propertyName = "DV";
        public const string WR_propertyName = "WR";
        public const string Others_propertyName = "Others";
        public const string LdLT_propertyName = "LdLT";
        public const string LdCM_propertyName = "LdCM";
        public const string LdCmPG2000_propertyName = "LdCmPG2000";
        public const string LdCmDecimal_propertyName = "LdCmDecimal";
        public const string LdCmRangeMonitoring_propertyName = "LdCmRangeMonitoring";
        public const string LdCmRounding_propertyName = "LdCmRounding";
        public const string LdCmTerminateStrings_propertyName = "LdCmTerminateStrings";
        /// <summary>
        /// Keys written before "=" in the object descriptor by GetObjectDescriptor;
        /// GetOdDifferentlyPropertyNames and GetObjectDescriptorParameterValueAsString use them to
        /// name differing or requested parameters.
        /// </summary>
        public const string OD_VT = "VT";
        public const string OD_VN = "VN";
        public const string OD_VL = "VL";
        public const string OD_AL = "AL";
        public const string OD_FS = "FS";
        public const string OD_CM = "CM";
        public const string OD_CD = "CD";
        public const string OD_AT = "AT";
        public const string OD_RF = "RF";
        public const string OD_DV = "DV";
        /// <summary>
        /// Keys written into the link descriptor by GetLinkDescriptor and GetShortLinkDescriptor;
        /// several have the same text as the OD_ keys.
        /// </summary>
        public const string LD_VT = "VT";
        public const string LD_VN = "VN";
        public const string LD_VL = "VL";
        public const string LD_AL = "AL";
        public const string LD_FS = "FS";
        public const string LD_CM = "CM";
        public const string LD_VA = "VA";
        public const string LD_EV = "EV";
        public const string LD_LT = "LT";
        public const string LD_HY = "HY";
        /// <summary>
        /// Separator between path segments; SetPviNamesByPviPathToDefault takes the text after its
        /// last occurrence as the name.
        /// </summary>
        public const string DividerCharacter = "/";
        /// <summary>
        /// Lookup tables shared by all instances. The two created here are filled by the static
        /// constructor, and the other three are created inside their Fill methods, so all of them
        /// are ready before any static member of this class is used.
        /// </summary>
        private static Dictionary<PviTypes, string> dictPviTypes = new Dictionary<PviTypes, string>();
        private static Dictionary<AccessTypes, string> dictAccessTypes = new Dictionary<AccessTypes, string>();
        private static Dictionary<PviVarDataTypes, string> dictPviVarDataTypes;
        /// <summary>
        /// Maps IEC type names such as DINT or WORD to PVI variable types. Several names share a
        /// target (DT and DATE_AND_TIME both give vt_dt), so this map is not simply the inverse of
        /// dictPviVarDataTypes.
        /// </summary>
        private static Dictionary<string, PviVarDataTypes> dictIecVarDataTypes;
        private static Dictionary<CastingModes, string> dictCastingModes;

        /// <summary>
        /// Instance state. The nullable fields use null for "not set", and the descriptor builders
        /// skip or default such entries instead of writing them.
        /// </summary>
        private string name;
        /// <summary>
        /// Holds a bit index or one of the sentinels BIT_NUMBER_DEFAULT (-1) and BIT_NUMBER_NONE
        /// (-2). It is reached through the string property BitNumber or written directly by the
        /// reset methods.
        /// </summary>
        private int bitNumber;
        private AccessTypes? accessType;
        private string pviPath;
        private PviTypes? pviType;
        private PviVarDataTypes? vT;
        /// <summary>
        /// vL is normally derived from vT: the VT setter overwrites it through CalculateVL, so any
        /// explicit VL must be assigned after VT.
        /// </summary>
        private int? vL;
        private int? vN;
        private string cD;
        /// <summary>
        /// The four AT flags; the AT property packs them into a letter string and unpacks them from
        /// one.
        /// </summary>
        private bool? read;
        private bool? write;
        private bool? eventMode;
        private bool? fastEcho;
        private long? rF;
        private bool? wR;
        private string dV;
        private string others;
        private string ldLT;
        private bool? ldCmPG2000;
        private bool? ldCmDecimal;
        private bool? ldCmRangeMonitoring;
        private bool? ldCmRounding;
        private bool? ldCmTerminateStrings;
        #endregion declarations
        #region constructors/destructors
        /// <summary>
        /// Fills the PVI object-type names from resources, then the access-type, casting-mode and
        /// variable-type tables. The runtime runs this once, before the first static member access
        /// or instance creation, and the field initializers above run before this body, so the
        /// static lookups never see an empty table.
        /// </summary>
        static PviProcessObject()
        {
            dictPviTypes.Add(PviTypes.POBJ_PVI, Resources.PviDataTypes_Pvi);
            dictPviTypes.Add(PviTypes.POBJ_LINE, Resources.PviDataTypes_Line);
            dictPviTypes.Add(PviTypes.POBJ_DEVICE, Resources.PviDataTypes_Device);
            dictPviTypes.Add(PviTypes.POBJ_STATION, Resources.PviDataTypes_Station);
            dictPviTypes.Add(PviTypes.POBJ_CPU, Resources.PviDataTypes_Cpu);
            dictPviTypes.Add(PviTypes.POBJ_MODULE, Resources.PviDataTypes_Module);
            dictPviTypes.Add(PviTypes.POBJ_TASK, Resources.PviDataTypes_Task);
            dictPviTypes.Add(PviTypes.POBJ_PVAR, Resources.PviDataTypes_Pvar);
            FillDictAccessTypes();
            FillCastingModesDictionary();
            FillPviVarDataTypesDictionary();
        }

        /// <summary>
        /// Builds both type tables: short PVI names keyed by enum, used for output, and IEC names
        /// mapped to the enum, used for reading tag data. Every PviVarDataTypes member gets exactly
        /// one short name, which GetPviDataTypeAsString and GetAllPviVarDataTypesAsStrings depend
        /// on; no IEC name here maps to vt_i64, vt_u64, vt_struct or vt_data.
        /// </summary>
        private static void FillPviVarDataTypesDictionary()
        {
            dictPviVarDataTypes = new Dictionary<PviVarDataTypes, string>();
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_i8, "i8");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_i16, "i16");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_i32, "i32");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_i64, "i64");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_u8, "u8");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_u16, "u16");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_u32, "u32");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_u64, "u64");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_f32, "f32");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_f64, "f64");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_boolean, "boolean");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_string, "string");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_wstring, "wstring");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_struct, "struct");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_time, "time");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_dt, "dt");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_date, "date");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_tod, "tod");
            dictPviVarDataTypes.Add(PviVarDataTypes.vt_data, "data");

            dictIecVarDataTypes = new Dictionary<string, PviVarDataTypes>();
            dictIecVarDataTypes.Add("SINT", PviVarDataTypes.vt_i8);
            dictIecVarDataTypes.Add("INT", PviVarDataTypes.vt_i16);
            dictIecVarDataTypes.Add("DINT", PviVarDataTypes.vt_i32);
            dictIecVarDataTypes.Add("USINT", PviVarDataTypes.vt_u8);
            dictIecVarDataTypes.Add("UINT", PviVarDataTypes.vt_u16);
            dictIecVarDataTypes.Add("UDINT", PviVarDataTypes.vt_u32);
            dictIecVarDataTypes.Add("REAL", PviVarDataTypes.vt_f32);
            dictIecVarDataTypes.Add("LREAL", PviVarDataTypes.vt_f64);
            dictIecVarDataTypes.Add("BOOL", PviVarDataTypes.vt_boolean);
            dictIecVarDataTypes.Add("STRING", PviVarDataTypes.vt_string);
            dictIecVarDataTypes.Add("WSTRING", PviVarDataTypes.vt_wstring);
            dictIecVarDataTypes.Add("TIME", PviVarDataTypes.vt_time);
            dictIecVarDataTypes.Add("DT", PviVarDataTypes.vt_dt);
            dictIecVarDataTypes.Add("DATE_AND_TIME", PviVarDataTypes.vt_dt);
            dictIecVarDataTypes.Add("DATE", PviVarDataTypes.vt_date);
            dictIecVarDataTypes.Add("TIME_OF_DAY", PviVarDataTypes.vt_tod);
            dictIecVarDataTypes.Add("BYTE", PviVarDataTypes.vt_u8);
            dictIecVarDataTypes.Add("WORD", PviVarDataTypes.vt_u16);
            dictIecVarDataTypes.Add("DWORD", PviVarDataTypes.vt_u32);
        }

        /// <summary>
        /// Display names for the five real casting modes come from resources; NoCastMode maps to an
        /// empty string so that GetCastModeAsString can still answer for it.
        /// </summary>
        private static void FillCastingModesDictionary()
        {
            dictCastingModes = new Dictionary<CastingModes, string>();
            dictCastingModes.Add(CastingModes.PG2000, Resources.CastingModes_PG2000);
            dictCastingModes.Add(CastingModes.DecimalMode, Resources.CastingModes_DecimalMode);
            dictCastingModes.Add(CastingModes.ValueRangeMonitoring, Resources.CastingModes_ValueRangeMonitoring);
            dictCastingModes.Add(CastingModes.RoundingMode, Resources.CastingModes_RoundingMode);
            dictCastingModes.Add(CastingModes.AllwaysTerminateStrings, Resources.CastingModes_AllwaysTerminateStrings);
            dictCastingModes.Add(CastingModes.NoCastMode, "");
        }

        /// <summary>
        /// Uses each AccessTypes identifier itself, for example "DATA", as its display name.
        /// Enum.GetValues returns the values sorted, so the table is filled in ascending code
        /// order. Add would throw on a duplicate value, and the enum has none.
        /// </summary>
        private static void FillDictAccessTypes()
        {
            Array accessValues = Enum.GetValues(typeof(AccessTypes));
            foreach (object accessValue in accessValues)
            {
                string accessName = Enum.GetName(typeof(AccessTypes), accessValue);
                dictAccessTypes.Add((AccessTypes)accessValue, accessName);
            }
        }

        /// <summary>
        /// Builds an object from an empty OpcTag with the PVAR type, an empty path and name, and
        /// DATA access, then sets the bit number to "none" (-1).
        /// </summary>
        public PviProcessObject()
            : base(OpcTypes.PVI_PROCESS_OBJECT)
        {
            OpcTag tag = new OpcTag();
            Init(tag, PVI_TYPE_DEFAULT, "", "", PVI_ACCESS_TYPE_DEFAULT);
            this.bitNumber = PviProcessObject.BIT_NUMBER_DEFAULT;
        }

        /// <summary>
        /// Chains to the parameterless constructor, which has already run Init once with an empty
        /// tag. It then runs Init again with the given values, so the data derived from the tag
        /// replaces the empty values.
        /// </summary>
        public PviProcessObject(OpcTag tag, PviTypes aPviType, string aPviPath, string aName, AccessTypes? anAccessType)
            : this()
        {
            Init(tag, aPviType, aPviPath, aName, anAccessType);
            this.bitNumber = PviProcessObject.BIT_NUMBER_DEFAULT;
        }

        /// <summary>
        /// Order matters here: Name is assigned before SetObjectDescriptorData because the CD value
        /// is computed from this.Name. WR is always reset to on; the object descriptor is then
        /// derived from the tag, and the link descriptor is reset to LT raw with all casting modes
        /// off.
        /// </summary>
        public void Init(OpcTag tag, PviTypes aPviType, string aPviPath, string aPviName, AccessTypes? anAccessType)
        {
            this.PviType = aPviType;
            this.Name = aPviName;
            this.accessType = anAccessType;
            this.pviPath = aPviPath;
            this.WR = WRITE_RESPONSE_DEFAULT;
            SetObjectDescriptorData(tag);
            SetLinkDescriptorData(tag);
        }
        #endregion constructors/destructors
        #region --- properties ---
        public string Name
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

        /// <summary>
        /// Returns (or sets) none if bitnumber == -1
        /// Returns (or sets) "" if bitnumber == -2
        /// Returns (or sets) the Bitnumber otherwise
        /// </summary>
        public string BitNumber
        {
            get
            {
                // Checks the -2 sentinel first and then -1; for example, bitNumber 5 returns "5"
                // and -1 returns "none".
                if (this.bitNumber == BIT_NUMBER_NONE)
                {
                    return BIT_NUMBER_NONE_STRING;
                }
                if (this.bitNumber == BIT_NUMBER_DEFAULT)
                {
                    return BIT_NUMBER_DEFAULT_STRING;
                }
                return this.bitNumber.ToString();
            }
            set
            {
                // Null or empty text selects BIT_NUMBER_NONE (-2), and the literal "none" selects
                // -1. Any other text must parse as an integer; text that fails to parse, such as
                // "x", falls back to -1.
                try
                {
                    if ((value == null) || (value.Equals("")))
                    {
                        this.bitNumber = BIT_NUMBER_NONE;
                    }
                    else if (value.CompareTo(BIT_NUMBER_DEFAULT_STRING) == 0)
                    {
                        this.bitNumber = BIT_NUMBER_DEFAULT;
                    }
                    else
                    {
                        this.bitNumber = Convert.ToInt32(value);
                    }
                }
                catch (FormatException)
                {
                    this.bitNumber = BIT_NUMBER_DEFAULT;
                }
            }
        }

        /// <summary>
        /// The name of the structure or task, where this variable is declared
        /// </summary>
        public string PviPath
        {
            get
            {
                return pviPath;
            }
            set
            {
                this.pviPath = value;
            }
        }

        public PviTypes? PviType
        {
            get
            {
                return pviType;
            }
            set
            {
                this.pviType = value;
            }
        }
        /// <summary>
        /// AT: (read | write | wwp | event) (hysteresis | default)
        /// (r | w | h)
        /// AT=rw [e][d|h]
        /// </summary>
        public string AT
        {
            get
            {
                // The letters are always emitted in the fixed order r, w, e, h, whatever order the
                // setter received. For example, setting "wre" makes read, write and eventMode
                // true, and the getter returns "rwe".
                StringBuilder builder = new StringBuilder();
                if (read == true)
                {
                    builder.Append('r');
                }
                if (write == true)
                {
                    builder.Append('w');
                }
                if (eventMode == true)
                {
                    builder.Append('e');
                }
                if (fastEcho == true)
                {
                    builder.Append('h');
                }
                return builder.ToString();
            }
            set
            {
                // Each flag becomes true or false depending only on whether its lowercase letter
                // appears anywhere, so the setter never leaves a flag null. Any other letter is
                // dropped, including the "d" that CheckValueAT accepts.
                read = value.Contains("r");
                write = value.Contains("w");
                eventMode = value.Contains("e");
                fastEcho = value.Contains("h");
            }
        }

        /// <summary>
        /// Accepts only the letters r, w, e, h and d, compared after lowercasing, so "RW" passes
        /// and "rx" fails. An empty string passes because the loop never runs.
        /// </summary>
        public static bool CheckValueAT(string strAt)
        {
            string atValue = strAt.ToLowerInvariant();
            char[] chrArr = atValue.ToCharArray();
            for (int i = 0; i < chrArr.Length; i++)
            {
                if ((chrArr[i] != 'r') && (chrArr[i] != 'w') && (chrArr[i] != 'e') && (chrArr[i] != 'h') && (chrArr[i] != 'd'))
                {
                    return false;
                }
            }
            return true;
        }

        public bool? Read
        {
            get
            {
                return read;
            }
            set
            {
                this.read = value;
            }
        }
        public bool? Write
        {
            get
            {
                return write;
            }
            set
            {
                this.write = value;
            }
        }

        public bool? EventMode
        {
            get
            {
                return eventMode;
            }
            set
            {
                this.eventMode = value;
            }
        }

        public bool? FastEcho
        {
            get
            {
                return fastEcho;
            }
            set
            {
                this.fastEcho = value;
            }
        }
        /// <summary>
        /// CD: [protocol tcp [client][server][4840]]object name
        /// </summary>
        public string CD
        {
            get
            {
                return cD;
            }
            set
            {
                this.cD = value;
                // Text that needs quotes is wrapped in double quotes.
                // MustParameterBeSetWithExclamation returns false for text that already starts
                // with a quote, so assigning the result again leaves it unchanged. For example,
                // "my var" becomes "\"my var\"", while "Var_1" stays as it is.
                if (MustParameterBeSetWithExclamation(this.cD))
                {
                    this.cD = "\"" + this.cD + "\"";
                }
            }
        }
        /// <summary>
        /// if vt is one of the following
        /// vt_i8, vt_u8, i16, u16, i32, u32, i64, u64, f32, f64, boolean, time, dt, date, tod
        /// data, string, wstring
        /// vt_struct
        /// vl is dependend on vt
        /// </summary>
        public PviVarDataTypes? VT
        {
            get
            {
                return vT;
            }
            set
            {
                // Setting VT replaces VL with the type's fixed size, or with -1 for string,
                // wstring, struct and data, and drops a bit number that no longer fits. For
                // example, bitNumber 20 with vt_i16 gives VL 2, and since 20 >= 16 the bit number
                // is reset to -1. With vt_string, VL is -1 and the bound becomes -8, so every bit
                // number, the sentinels included, becomes -1.
                this.vT = value;
                this.vL = CalculateVL(this.vT);
                if ((this.bitNumber >= (this.vL * 8)) && (this.vL != null))
                {
                    this.bitNumber = PviProcessObject.BIT_NUMBER_DEFAULT;
                }
            }
        }
        /// <summary>
        /// VN: 1                
        /// </summary>
        public int? VN
        {
            get
            {
                return vN;
            }
            set
            {
                this.vN = value;
            }
        }
        /// <summary>
        /// VL: gets only valid, if vt is one of the following:
        /// vt_data, vt_string, vt_wstring
        /// otherwise vl has no meaning
        /// </summary>
        public int? VL
        {
            get
            {
                return vL;
            }
            set
            {
                // Stored as given, without any check against VT; GetBitNumersStrings and the
                // descriptor builders read this value.
                this.vL = value;
            }
        }
        /// <summary>
        /// LT: raw | ascii | system ["baseline_systemwide" | "service_cycle" | cycle | tod | toff | ton | "norm_single" | "norm_periodic" | "extended_single" | "extended_periodic"]
        /// </summary>
        public string LdLT
        {
            get
            {
                return ldLT;
            }
            set
            {
                this.ldLT = value;
            }
        }

        /// <summary>
        /// DV: default value of VU variable
        /// default = create variable
        /// </summary>
        public string DV
        {
            get
            {
                return dV;
            }
            set
            {
                this.dV = value;
                // Same quoting rule as CD: a default value that contains characters outside the
                // accepted set is wrapped in double quotes once.
                if (MustParameterBeSetWithExclamation(this.dV))
                {
                    this.dV = "\"" + this.dV + "\"";
                }
            }
        }
        /// <summary>
        /// WR: (on/off) Write Response
        /// </summary>
        public bool? WR
        {
            get
            {
                return wR;
            }
            set
            {
                this.wR = value;
            }
        }

        public string Others
        {
            get
            {
                return others;
            }
            set
            {
                this.others = value;
            }
        }

        public long? RF
        {
            get
            {
                return rF;
            }
            set
            {
                this.rF = value;
            }
        }
        /// <summary>
        /// AccessType like:
        /// ER, VU, CD, IF, OB, TY, RE, ex.
        /// Can be null, if we have a LD_Cm-declaration.
        /// </summary>
        public AccessTypes? AccessType
        {
            get
            {
                return accessType;
            }
            set
            {
                this.accessType = value;
            }
        }

        public bool? LdCmPG2000
        {
            get
            {
                return this.ldCmPG2000;
            }
            set
            {
                this.ldCmPG2000 = value;
            }
        }

        public bool? LdCmDecimal
        {
            get
            {
                return this.ldCmDecimal;
            }
            set
            {
                this.ldCmDecimal = value;
            }
        }

        public bool? LdCmRangeMonitoring
        {
            get
            {
                return this.ldCmRangeMonitoring;
            }
            set
            {
                this.ldCmRangeMonitoring = value;
            }
        }

        public bool? LdCmRounding
        {
            get
            {
                return this.ldCmRounding;
            }
            set
            {
                this.ldCmRounding = value;
            }
        }

        public bool? LdCmTerminateStrings
        {
            get
            {
                return this.ldCmTerminateStrings;
            }
            set
            {
                this.ldCmTerminateStrings = value;
            }
        }
        #endregion properties
        /// <summary>
        /// Reports whether the text contains a slash, a space or the DEL character; null or empty
        /// text counts as having none of them.
        /// </summary>
        private static bool HasNameBadCharacter(string str)
        {
            if ((str == null) || (str.Equals("")))
            {
                return false;
            }
            char c1 = '/';
            char c2 = ' ';
            char c3 = '\u007F';
            char c4 = ' ';

            bool returnValue =
                (str.IndexOf(c1) >= 0) ||
                (str.IndexOf(c2) >= 0) ||
                (str.IndexOf(c3) >= 0) ||
                (str.IndexOf(c4) >= 0);
            return returnValue;
        }

        /// <summary>
        /// Builds the selectable bit-number texts: "none" first, then 0 up to VL*8-1. With VL null
        /// it assumes 4 bytes and gives 33 entries, while VL 2 gives 17 entries ("none", "0" to
        /// "15"). A VL of 0 or less, such as the -1 used for strings, is clamped to a single "none"
        /// entry.
        /// </summary>
        public string[] GetBitNumersStrings()
        {
            int anzahl = 33;
            if (this.VL != null)
            {
                anzahl = this.VL.Value * 8 + 1; // +1 for BIT_NUMBER_DEFAULT_STRING == -1 == "none";
            }
            if (anzahl < 1)
            {
                anzahl = 1;
            }

            string[] returnValue = new string[anzahl];
            returnValue[0] = BIT_NUMBER_DEFAULT_STRING;
            // i ist the real bitnumber;
            for (int i = 0; i < anzahl - 1; i++)
            {
                returnValue[i + 1] = i.ToString();
            }

            return returnValue;
        }

        /// <summary>
        /// Resets the casting flags and LT to defaults that do not depend on the tag (CalculateLT
        /// always gives "raw") and marks the base object as a PVI process object.
        /// </summary>
        private void SetLinkDescriptorData(OpcTag tag)
        {
            SetLdCmDataDefault();
            this.ldLT = CalculateLT(tag);

            OpcType = OpcTypes.PVI_PROCESS_OBJECT;
        }

        /// <summary>
        /// Copies the casting flags and LT from the tag object's PVI data instead of using
        /// defaults.
        /// </summary>
        private void SetLinkDescriptorData(OpcTagObject tagObject)
        {
            SetLdCmData(tagObject);
            this.ldLT = tagObject.Pvi.LdLT;

            OpcType = OpcTypes.PVI_PROCESS_OBJECT;
        }

        private int? CalculateAL(OpcTag tag)
        {
            return 1;
        }

        private int? CalculateLdAL(OpcTag tag)
        {
            return CalculateAL(tag);
        }

        private string CalculateLT(OpcTag tag)
        {
            return "raw";
        }

        /// <summary>
        /// Chooses the event letters. DATA access always gives "ed"; other access types give "ed"
        /// only when the refresh time is above zero. An RF of 0 or less, a null RF or a null access
        /// type gives "e". For example, STATUS with RF 1000 gives "ed", and STATUS with RF 0 gives
        /// "e".
        /// </summary>
        private string CalculateEV(OpcTag tag)
        {
            if (this.AccessType != null)
            {
                if (this.AccessType == AccessTypes.DATA)
                {
                    return "ed";
                }
                if (this.RF != null)
                {
                    if (this.RF > 0)
                    {
                        return "ed";
                    }
                    // RF == 0
                    return "e";
                } // but if rf ==null event gets nonetheless true
                return "e";
            }
            // AccessType == null
            return "e";
        }

        /// <summary>
        /// Returns the fixed byte size for sized types, and 4 for null or for types without a fixed
        /// size (string, wstring, struct, data), so the result is always 1, 2, 4 or 8.
        /// </summary>
        private int CalculateVlDefault(PviVarDataTypes? aPviDataType)
        {
            int returnInt = CalculateVL(aPviDataType);
            if (returnInt < 0)
            {
                returnInt = 4;
            }
            return returnInt;
        }

        public void SetVlToDefault(PviVarDataTypes aPviDataType)
        {
            this.VL = CalculateVlDefault(aPviDataType);
        }

        public void SetCdToDefault(string pviShortName)
        {
            // Goes through the CD setter, so a short name with unusual characters gets quoted.
            this.CD = pviShortName;
        }

        /// <summary>
        /// Keeps the full path and takes the name from the text after the last "/". For example,
        /// "Task1/speed" gives the name "speed", while "speed" with no divider and "Task1/" with
        /// nothing after the divider both give an empty name.
        /// </summary>
        public void SetPviNamesByPviPathToDefault(string aPviFullPath)
        {
            this.PviPath = aPviFullPath;
            int dividerPosition = aPviFullPath.LastIndexOf(DividerCharacter);
            if (dividerPosition < 0)
            {
                this.Name = "";
                return;
            }
            if (dividerPosition < aPviFullPath.Length - 1)
            {
                this.Name = aPviFullPath.Substring(dividerPosition + 1);
                return;
            }
            this.Name = "";
        }

        /// <summary>
        /// Resets the path data, the object descriptor, LT and the casting flags. The tag-object
        /// overload differs only in taking the name and path from the tag object.
        /// </summary>
        public void SetAllDataToDefault()
        {
            SetAllPviBodyDataToDefault();
            SetAllObjectDescriptorDataToDefault();
            SetLdLtToDefault();
            SetAllCmDataToDefault();
        }

        public void SetAllDataToDefault(OpcTagObject tagObject)
        {
            SetAllPviBodyDataToDefault(tagObject);
            SetAllObjectDescriptorDataToDefault();
            SetLdLtToDefault();
            SetAllCmDataToDefault();
        }

        public void SetAllPviBodyDataToDefault()
        {
            this.Name = PVI_NAME_DEFAULT;

            this.PviPath = PVI_PATH_DEFAULT;
            this.PviType = PVI_TYPE_DEFAULT;
            this.AccessType = PVI_ACCESS_TYPE_DEFAULT;
            this.bitNumber = BIT_NUMBER_DEFAULT;
        }


        /// <summary>
        /// Both Name and PviPath become the tag object's name. Type, access and bit number get the
        /// same defaults as in the parameterless version.
        /// </summary>
        public void SetAllPviBodyDataToDefault(OpcTagObject tagObject)
        {
            this.Name = tagObject.Name;

            this.PviPath = this.Name;
            this.PviType = PVI_TYPE_DEFAULT;
            this.AccessType = PVI_ACCESS_TYPE_DEFAULT;
            this.bitNumber = BIT_NUMBER_DEFAULT;
        }

        /// <summary>
        /// Writes vT, vN and vL straight to the fields, so the VT setter's VL recomputation and
        /// bit-number reset do not run; CD, AT and DV go through their setters. Afterwards
        /// GetObjectDescriptor gives "VT=i32 VN=1 VL=4 AT=rw RF=1000", because an empty CD and DV
        /// are left out. WR is not touched.
        /// </summary>
        public void SetAllObjectDescriptorDataToDefault()
        {
            this.vT = OD_VT_DEFAULT;
            this.vN = OD_VN_DEFAULT;
            this.vL = OD_VL_DEFAULT;
            this.CD = OD_CD_DEFAULT;
            this.AT = OD_AT_DEFAULT;
            this.RF = OD_RF_DEFAULT;
            this.DV = OD_DV_DEFAULT;
            this.Others = OD_OTHERS_DEFAULT;
        }

        public void SetAllLinkDescriptorDataToDefault()
        {
            SetLdLtToDefault();
            SetAllCmDataToDefault();
        }

        public void SetLdLtToDefault()
        {
            this.LdLT = LD_LT_DEFAULT;
        }

        /// <summary>
        /// Sets all five flags to off through the properties, giving a CM of 0; SetLdCmDataDefault
        /// reaches the same state by writing the fields.
        /// </summary>
        public void SetAllCmDataToDefault()
        {
            this.LdCmPG2000 = LD_CM_PG2000_DEFAULT;
            this.LdCmDecimal = LD_CM_DECIMAL_DEFAULT;
            this.LdCmRangeMonitoring = LD_CM_RANGE_MONITORING_DEFAULT;
            this.LdCmRounding = LD_CM_ROUNDING_MODE_DEFAULT;
            this.LdCmTerminateStrings = LD_CM_TERMINATE_STRINGS_DEFAULT;
        }

        /// <summary>
        /// Returns false when no type is set or when the type is data, string or struct; every
        /// other type, wstring included, counts as standard.
        /// </summary>
        public bool HasStandardVT()
        {
            if (this.vT == null)
            {
                return false;
            }
            if ((this.vT == PviVarDataTypes.vt_data) ||
                (this.vT == PviVarDataTypes.vt_string) ||
                (this.vT == PviVarDataTypes.vt_struct))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the short name, such as "i32", and an empty string for null. Every enum member
        /// has an entry, so only an integer cast to a value outside the enum would miss the table.
        /// </summary>
        public static string GetPviDataTypeAsString(PviVarDataTypes? aPviVarDataType)
        {
            if (aPviVarDataType != null)
            {
                return dictPviVarDataTypes[(PviVarDataTypes)aPviVarDataType];
            }
            return "";
        }

        /// <summary>
        /// Searches the short names linearly with an exact, case-sensitive comparison: "i32" gives
        /// vt_i32, while "I32" or an unknown name gives null.
        /// </summary>
        public static PviVarDataTypes? GetPviDataTypeByStringValue(string strPviVarDataType)
        {
            if ((strPviVarDataType == null) || (strPviVarDataType.Equals("")))
            {
                return null;
            }

            foreach (PviVarDataTypes type in dictPviVarDataTypes.Keys)
            {
                if (dictPviVarDataTypes[type].Equals(strPviVarDataType))
                {
                    return type;
                }
            }
            return null;
        }


        /// <summary>
        /// Looks the name up with the dictionary's default case-sensitive comparer: "DINT" gives
        /// vt_i32, while "dint" or "LINT" gives null.
        /// </summary>
        public static PviVarDataTypes? GetPviDataTypeByIecStringValue(string strIecVarDataType)
        {
            if (String.IsNullOrEmpty(strIecVarDataType))
            {
                return null;
            }
            if (dictIecVarDataTypes.ContainsKey(strIecVarDataType))
            {
                return dictIecVarDataTypes[strIecVarDataType];
            }
            return null;
        }

        /// <summary>
        /// Places each name at the index equal to its enum value. This relies on the values running
        /// without gaps from 0 to Count-1 (0 to 18), so index 2 holds "i32".
        /// </summary>
        public static string[] GetAllPviVarDataTypesAsStrings()
        {
            int anz = dictPviVarDataTypes.Count;
            string[] aStrPviDataTypesArr = new string[anz];

            foreach (PviVarDataTypes aPviVarDataType in dictPviVarDataTypes.Keys)
            {
                aStrPviDataTypesArr[(int)aPviVarDataType] = dictPviVarDataTypes[aPviVarDataType];
            }

            return aStrPviDataTypesArr;
        }

        /// <summary>
        /// Uses the same indexing scheme for the eight object types, whose values run from 0 to 7.
        /// </summary>
        public static string[] GetAllPviTypesAsStrings()
        {
            int anz = dictPviTypes.Keys.Count;
            string[] aStrPviTypesArr = new string[anz];

            foreach (PviTypes aPviType in dictPviTypes.Keys)
            {
                aStrPviTypesArr[(int)aPviType] = dictPviTypes[aPviType];
            }

            return aStrPviTypesArr;
        }

        /// <summary>
        /// Access codes are not contiguous (1, 2, 3, 5, ...), so the names are placed by a running
        /// counter in the dictionary's enumeration order rather than by value.
        /// </summary>
        public static string[] GetAllPviAccessTypesAsStrings()
        {
            int anz = dictAccessTypes.Keys.Count;
            string[] aStrPviTypesArr = new string[anz];
            int i = 0;
            foreach (AccessTypes aPviType in dictAccessTypes.Keys)
            {
                aStrPviTypesArr[i] = dictAccessTypes[aPviType];
                i++;
            }

            return aStrPviTypesArr;
        }

        public static string GetAccessTypeAsString(AccessTypes? anAccessType)
        {
            if (anAccessType == null)
            {
                return "";
            }
            return dictAccessTypes[(AccessTypes)anAccessType];
        }


        /// <summary>
        /// Matches the resource display names exactly; null, empty or unknown text gives null.
        /// </summary>
        public static PviTypes? GetPviTypeByStringValue(string strPviType)
        {
            if ((strPviType == null) || (strPviType.Equals("")))
            {
                return null;
            }

            foreach (PviTypes aPviType in dictPviTypes.Keys)
            {
                if (dictPviTypes[aPviType].Equals(strPviType))
                {
                    return aPviType;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches the text against the enum identifiers, so "DATA" gives AccessTypes.DATA; null,
        /// empty or unknown text gives null.
        /// </summary>
        public static AccessTypes? GetAccessByStringValue(string strAccessType)
        {
            if ((strAccessType == null) || (strAccessType.Equals("")))
            {
                return null;
            }

            foreach (AccessTypes accessType in dictAccessTypes.Keys)
            {
                if (dictAccessTypes[accessType].Equals(strAccessType))
                {
                    return accessType;
                }
            }
            return null;
        }

        public string GetAccessTypeAsString()
        {
            return GetAccessTypeAsString(AccessType);
        }

        /// <summary>
        /// Returns the numeric access code as text. A null access type reports "11", which is the
        /// code of AccessTypes.DATA.
        /// </summary>
        public string GetAccessTypeAsNumberString()
        {
            if (AccessType == null)
            {
                return "11";
            }
            return ((int)AccessType).ToString();
        }

        /// <summary>
        /// Lists the five real modes in enum order 0 to 4 and leaves out NoCastMode. Position i
        /// here matches bit weight 2^i in CalculateLdCM.
        /// </summary>
        public static string[] GetAllCastModesAsStrings()
        {
            string[] returnArray = new string[5];
            returnArray[0] = dictCastingModes[CastingModes.PG2000];
            returnArray[1] = dictCastingModes[CastingModes.DecimalMode];
            returnArray[2] = dictCastingModes[CastingModes.ValueRangeMonitoring];
            returnArray[3] = dictCastingModes[CastingModes.RoundingMode];
            returnArray[4] = dictCastingModes[CastingModes.AllwaysTerminateStrings];
            return returnArray;
        }
        public static string GetCastModeAsString(CastingModes castMode)
        {
            return dictCastingModes[castMode];
        }
        public string GetPviTypeAsString()
        {

            if (PviType != null)
                return dictPviTypes[(PviTypes)PviType];

            return "";
        }

        /// <summary>
        /// CM: 0 
        /// </summary>
        private int? CalculateCM()
        {
            return 0;
        }

        /// <summary>
        /// Packs the five casting flags into one bit mask: PG2000 is 1, decimal 2, range monitoring
        /// 4, rounding 8 and terminate strings 16. Any unset flag makes the whole result null, and
        /// then no CM entry is written. For example, PG2000 and rounding on with the rest off gives
        /// 1 + 8 = 9, and all flags on gives 31.
        /// </summary>
        private int? CalculateLdCM()
        {
            bool? pg2000 = this.LdCmPG2000;
            bool? del = this.LdCmDecimal;
            bool? range = this.LdCmRangeMonitoring;
            bool? round = this.LdCmRounding;
            bool? terminate = this.LdCmTerminateStrings;
            if (
                (pg2000 == null) ||
                (del == null) ||
                (range == null) ||
                (round == null) ||
                (terminate == null))
            {
                return null;
            }

            int returnVal = Convert.ToInt32((bool)pg2000) +
                Convert.ToInt32((bool)del) * 2 +
                Convert.ToInt32((bool)range) * 4 +
                Convert.ToInt32((bool)round) * 8 +
                Convert.ToInt32((bool)terminate) * 16;

            return returnVal;
        }

        /// <summary>
        /// Computed on every read from the current flags; there is no stored value and no setter.
        /// </summary>
        public int? LdCM
        {
            get
            {
                return CalculateLdCM();
            }
        }
        /// <summary>
        /// AT: (read | write | wwp | event) (hysteresis | default)
        /// (r | w | h)
        /// AT=rw [e][d|h]
        /// </summary>
        private string CalculateAT(OpcTag tag)
        {
            // Only the read and write letters are derived from the tag. Passing the result through
            // the AT setter therefore sets eventMode and fastEcho to false. A tag with read access
            // but no write access yields "r".
            StringBuilder builder = new StringBuilder();
            if ((tag.TagAccessData.ReadAccess == true) && (tag.TagAccessData.ReadAccess != null))
            {
                builder.Append("r");
            }
            if ((tag.TagAccessData.WriteAccess == true) && (tag.TagAccessData.WriteAccess != null))
            {
                builder.Append("w");
            }
            return builder.ToString();
        }

        /// <summary>
        /// CD: [protocol tcp [client][server][4840]]object name
        /// </summary>
        private string CalculateCD(OpcTag tag)
        {
            return CalculateCD(this.Name);
        }

        /// <summary>
        /// Quotes the name when needed, then rewrites every "]" as ",]". Any existing ",]" is first
        /// swapped for a temporary placeholder and restored afterwards, so it does not turn into
        /// ",,]". For example, "arr[3]" becomes "arr[3,]", and passing "arr[3,]" back in leaves it
        /// unchanged.
        /// </summary>
        public static string CalculateCD(string pviName)
        {

            string returnString = pviName;
            if (MustParameterBeSetWithExclamation(pviName))
            {
                returnString = "\"" + returnString + "\"";
            }

            returnString = returnString.Replace(",]", "§$%&/()=?");
            returnString = returnString.Replace("]", ",]");
            returnString = returnString.Replace("§$%&/()=?", ",]");
            return returnString;
        }

        /// <summary>
        /// if vt is one of the following
        /// vt_i8, vt_u8, i16, u16, i32, u32, i64, u64, f32, f64, boolean, time, dt, date, tod
        /// data, string, wstring
        /// vt_struct
        /// vl is dependend on vt
        /// </summary>
        private PviVarDataTypes? CalculateVT(OpcTag tag)
        {
            // Structure and data tags map directly; otherwise the IEC base type decides, so "UINT"
            // gives vt_u16. An empty or unknown base type gives null, which later appears as an
            // empty VT.
            if (tag.DataType == OpcTag.OpcTagDataTypes.STRUCT)
            {
                return PviVarDataTypes.vt_struct;
            }
            if (tag.DataType == OpcTag.OpcTagDataTypes.DATA)
            {
                return PviVarDataTypes.vt_data;
            }
            if (!String.IsNullOrEmpty(tag.SourceDerivationBaseDatatype))
            {
                if (dictIecVarDataTypes.ContainsKey(tag.SourceDerivationBaseDatatype))
                {
                    return dictIecVarDataTypes[tag.SourceDerivationBaseDatatype];
                }
            }
            return null;
        }

        /// <summary>
        /// Byte size of a PVI type: 1 for i8, u8 and boolean, 2 for the 16-bit types, 4 for the
        /// 32-bit, time and date types, and 8 for the 64-bit types. Types whose length varies, and
        /// null, give -1.
        /// </summary>
        private int CalculateVL(PviVarDataTypes? pviVarType)
        {
            int returnValue = -1;

            if (pviVarType == null)
            {
                return returnValue;
            }
            switch (pviVarType)
            {
                case PviVarDataTypes.vt_i8:
                case PviVarDataTypes.vt_u8:
                case PviVarDataTypes.vt_boolean:
                    returnValue = 1;
                    break;
                case PviVarDataTypes.vt_i16:
                case PviVarDataTypes.vt_u16:
                    returnValue = 2;
                    break;
                case PviVarDataTypes.vt_i32:
                case PviVarDataTypes.vt_u32:
                case PviVarDataTypes.vt_f32:
                case PviVarDataTypes.vt_time:
                case PviVarDataTypes.vt_dt:
                case PviVarDataTypes.vt_date:
                case PviVarDataTypes.vt_tod:
                    returnValue = 4;
                    break;
                case PviVarDataTypes.vt_i64:
                case PviVarDataTypes.vt_u64:
                case PviVarDataTypes.vt_f64:
                    returnValue = 8;
                    break;
                case PviVarDataTypes.vt_string:
                case PviVarDataTypes.vt_wstring:
                case PviVarDataTypes.vt_struct:
                case PviVarDataTypes.vt_data:
                    returnValue = -1;
                    break;
                default:
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Builds the VA value. A vector array element yields its index in brackets, so index 3
        /// gives "[3]", or null when the index is missing or negative. Otherwise a real bit number
        /// (0 or more) is returned as plain text, and the sentinels give an empty string.
        /// </summary>
        private string CalculateLdVA(OpcTag tag)
        {
            if ((tag.TagFormatData.IsVector == true) &&
                (tag.TagFormatData.IsArrayElement == true))
            {
                int? index = tag.TagFormatData.Index;
                if ((index >= 0) && (index != null))
                {
                    return "[" + index + "]";
                }
                return null;
            }
            if (this.bitNumber > PviProcessObject.BIT_NUMBER_DEFAULT)
                return (this.bitNumber).ToString();
            else
                return "";
        }

        /// <summary>
        /// VN: 1                
        /// </summary>
        private int? CalculateVN(OpcTag tag)
        {
            // A vector tag gives its element count, or 0 when the count is missing or negative;
            // any other tag gives 1. The descriptor builders later write counts of 0 or less as 1.
            if ((tag.TagFormatData.IsVector == true) &&
                (tag.TagFormatData.IsVector != null))
            {
                int? n = tag.TagFormatData.ElementCount;
                if ((n >= 0) && (n != null))
                {
                    return n;
                }
                return 0;
            }
            return 1;
        }

        private int? CalculateLdVN(OpcTag tag)
        {
            return CalculateVN(tag);
        }

        /// <summary>
        /// LdVL: vector[,column] = varname, varname[i] vl
        /// </summary>
        public int? CalculateVL(OpcTag tag)
        {
            // Takes the fixed size of the tag's IEC base type and falls back to the tag's own
            // length when there is none. For example, "DINT" gives 4, while "STRING" maps to
            // vt_string, whose -1 is replaced by tag.LengthDataType; an unknown or empty base type
            // also uses that length.
            int returnValue = -1;
            PviVarDataTypes? aPviVarDataType = PviProcessObject.GetPviDataTypeByIecStringValue(tag.SourceDerivationBaseDatatype);
            if (aPviVarDataType != null)
            {
                returnValue = CalculateVL(aPviVarDataType);
            }
            if (returnValue == -1)
            {
                returnValue = tag.LengthDataType;
            }
            return returnValue;
        }
        public int? CalculateLdVL(OpcTag tag)
        {
            return CalculateVL(tag);
        }



        /// <summary>
        /// Accepts letters, digits, the characters [ ] * + - , . ; _ and any character above code
        /// 127; null or empty text counts as good. The first other character, such as a space or
        /// "/", ends the scan with false.
        /// </summary>
        private static bool HasParameterOnlyGoodCharacter(string strParam)
        {
            if ((strParam == null) || (strParam.Equals("")))
            {
                return true;
            }
            bool retValue = true;
            char c;
            for (int i = 0; i < strParam.Length; i++)
            {
                c = strParam[i];
                if (((!Char.IsLetterOrDigit(c)) &&
                    (c != '[') &&
                    (c != ']') &&
                    (c != '*') &&
                    (c != '+') &&
                    (c != '-') &&
                    (c != ',') &&
                    (c != '.') &&
                    (c != ';') &&
                    (c != '_') &&
                    (c <= 127)))
                {
                    retValue = false;
                    break;
                }
            }
            return retValue;
        }

        /// <summary>
        /// True only when the text is non-empty, contains a character outside the accepted set and
        /// does not already start with a double quote. The last check keeps the CD and DV setters
        /// from quoting a value twice.
        /// </summary>
        public static bool MustParameterBeSetWithExclamation(string strParam)
        {
            if ((strParam == null) || (strParam.Equals("")))
            {
                return false;
            }
            if (HasParameterOnlyGoodCharacter(strParam))
            {
                return false;
            }
            if (strParam.StartsWith("\""))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Chooses the offered access types from the path and the name. An empty path offers only
        /// DATA. Path "Pvi" with a name set offers the Pvi1 list, and any other path with a name
        /// offers the Other0 list. An empty name with a non-empty path offers the Pvi0 list.
        /// </summary>
        public List<AccessTypes?> GetAccessTypesList()
        {
            if ((PviPath == null) || (PviPath.Equals("")))
            {
                List<AccessTypes?> resultList = new List<AccessTypes?>();
                resultList.Add(AccessTypes.DATA);
                return resultList;
            }
            if (PviPath.Equals("Pvi"))
            {
                if ((Name == null) || (Name.Equals("")))
                {
                    return GetAccessTypesListPvi0();
                }
                return GetAccessTypesListPvi1();
            }
            if ((Name == null) || (Name.Equals("")))
            {
                return GetAccessTypesListPvi0();
            }
            return GetAccessTypesListOther0();
        }

        private List<AccessTypes?> GetAccessTypesListPvi0()
        {
            List<AccessTypes?> resultList = new List<AccessTypes?>();
            resultList.Add(AccessTypes.CANCEL);
            resultList.Add(AccessTypes.DATA);
            resultList.Add(AccessTypes.DATE_TIME);
            resultList.Add(AccessTypes.ERROR);
            resultList.Add(AccessTypes.LIST);
            resultList.Add(AccessTypes.LIST_CLIENTS);
            resultList.Add(AccessTypes.LIST_EXTERN);
            resultList.Add(AccessTypes.LIST_LINE);
            resultList.Add(AccessTypes.OBJECT);
            resultList.Add(AccessTypes.VERSION);
            return resultList;
        }

        private List<AccessTypes?> GetAccessTypesListPvi1()
        {
            List<AccessTypes?> resultList = new List<AccessTypes?>();
            resultList.Add(AccessTypes.CANCEL);
            resultList.Add(AccessTypes.CONNECT);
            resultList.Add(AccessTypes.DATA);
            resultList.Add(AccessTypes.DEFAULT);
            resultList.Add(AccessTypes.ERROR);
            resultList.Add(AccessTypes.FUNCTION);
            resultList.Add(AccessTypes.HYSTERESE);
            resultList.Add(AccessTypes.OBJECT);
            resultList.Add(AccessTypes.REFRESH);
            resultList.Add(AccessTypes.STATUS);
            resultList.Add(AccessTypes.TYPE);
            resultList.Add(AccessTypes.TYPE_EXTERN);
            return resultList;
        }

        private List<AccessTypes?> GetAccessTypesListOther0()
        {
            List<AccessTypes?> resultList = new List<AccessTypes?>();
            resultList.Add(AccessTypes.CANCEL);
            resultList.Add(AccessTypes.CONNECT);
            resultList.Add(AccessTypes.DATA);
            resultList.Add(AccessTypes.ERROR);
            resultList.Add(AccessTypes.LIST);
            resultList.Add(AccessTypes.LIST_CPU);
            resultList.Add(AccessTypes.LIST_DEVICE);
            resultList.Add(AccessTypes.LIST_EXTERN);
            resultList.Add(AccessTypes.LIST_MODULE);
            resultList.Add(AccessTypes.LIST_PVAR);
            resultList.Add(AccessTypes.LIST_STATION);
            resultList.Add(AccessTypes.LIST_TASK);
            resultList.Add(AccessTypes.OBJECT);
            resultList.Add(AccessTypes.VERSION);
            return resultList;
        }

        /// <summary>
        /// Fills the object descriptor from the tag. VT, VN and VL are written through the fields,
        /// so the VT setter's side effects are skipped, while CD, AT and DV go through their
        /// setters. CD depends on Name, which Init sets beforehand.
        /// </summary>
        private void SetObjectDescriptorData(OpcTag tag)
        {
            this.vT = CalculateVT(tag);
            this.vN = CalculateVN(tag);
            this.vL = CalculateVL(tag);
            this.CD = CalculateCD(tag);
            this.AT = CalculateAT(tag);
            this.RF = PviProcessObject.REFRESH_TIME_DEFAULT;
            this.DV = "";
        }

        /// <summary>
        /// Writes the defaults straight to the fields; the result matches SetAllCmDataToDefault.
        /// </summary>
        private void SetLdCmDataDefault()
        {
            this.ldCmPG2000 = LD_CM_PG2000_DEFAULT;
            this.ldCmDecimal = LD_CM_DECIMAL_DEFAULT;
            this.ldCmRangeMonitoring = LD_CM_RANGE_MONITORING_DEFAULT;
            this.ldCmRounding = LD_CM_ROUNDING_MODE_DEFAULT;
            this.ldCmTerminateStrings = LD_CM_TERMINATE_STRINGS_DEFAULT;

        }


        /// <summary>
        /// Copies the five flags with nulls included, so an unset flag in the source also makes
        /// this object's CM null.
        /// </summary>
        private void SetLdCmData(OpcTagObject tagObject)
        {
            this.ldCmPG2000 = tagObject.Pvi.ldCmPG2000;
            this.ldCmDecimal = tagObject.Pvi.LdCmDecimal;
            this.ldCmRangeMonitoring = tagObject.Pvi.ldCmRangeMonitoring;
            this.ldCmRounding = tagObject.Pvi.LdCmRounding;
            this.ldCmTerminateStrings = tagObject.Pvi.LdCmTerminateStrings;
        }

        /// <summary>
        /// Copies through the setters. VT must come before VL because the VT setter overwrites VL,
        /// and assigning the copied VL afterwards restores the source's value. The VT setter may
        /// still reset this object's bit number.
        /// </summary>
        public void SetObjectDescriptorData(OpcTagObject tagObject)
        {
            this.VT = tagObject.Pvi.VT;
            this.VN = tagObject.Pvi.VN;
            this.VL = tagObject.Pvi.VL;
            this.CD = tagObject.Pvi.CD;
            this.AT = tagObject.Pvi.AT;
            this.RF = tagObject.Pvi.RF;
            this.DV = tagObject.Pvi.DV;
        }

        /// <summary>
        /// Writes only CM and LT, each with a leading space, so the defaults give " CM=0 LT=raw". A
        /// null CM (some flag unset) or an empty LT is left out.
        /// </summary>
        public string GetShortLinkDescriptor()
        {
            StringBuilder builder = new StringBuilder();
            if (LdCM != null)
            {
                builder.Append(" ");
                builder.Append("CM");
                builder.Append("=");
                builder.Append(LdCM);
            }

            if ((LdLT != null) && (!LdLT.Equals("")))
            {
                builder.Append(" ");
                builder.Append(PviProcessObject.LD_LT);
                builder.Append("=");
                builder.Append(LdLT);
            }

            string returnString = builder.ToString();
            return returnString;
        }

        /// <summary>
        /// Builds the link descriptor. When a single element of a type other than boolean, string,
        /// data or struct has a bit number of 0 or more, CalculateLdVA supplies a VA value and the
        /// element is described as one boolean. Otherwise VT, VN and VL describe the variable
        /// itself. CM, VA and LT follow when present.
        /// </summary>
        public string GetLinkDescriptor(OpcTag tag)
        {
            StringBuilder builder = new StringBuilder();

            string strVA = null;
            // A null vT also passes this test. vN must be set and at most 1, so vectors never get
            // a bit selection here.
            if ((vT != PviVarDataTypes.vt_boolean) &&
                (vT != PviVarDataTypes.vt_string) &&
                (vT != PviVarDataTypes.vt_data) &&
                (vT != PviVarDataTypes.vt_struct))
            {
                if ((vN != null) && (vN <= 1) &&
                    (bitNumber >= 0))
                {
                    strVA = CalculateLdVA(tag);
                }

            }
            // With no VA value, the variable is described by its own type: a struct is written as
            // "data", and a null type as an empty VT.
            if (String.IsNullOrEmpty(strVA))
            {
                builder.Append(PviProcessObject.LD_VT);
                builder.Append("=");
                switch (VT)
                {
                    case PviVarDataTypes.vt_string:
                        builder.Append(PviProcessObject.GetPviDataTypeAsString(PviVarDataTypes.vt_string));
                        break;
                    case PviVarDataTypes.vt_struct:
                        builder.Append(PviProcessObject.GetPviDataTypeAsString(PviVarDataTypes.vt_data));
                        break;
                    default:
                        builder.Append(PviProcessObject.GetPviDataTypeAsString(vT));
                        break;
                }

                //vN ist je nach VT unterschiedlich Darstellbar
                if (vN != null)
                {
                    // For a struct, VN carries the stored VL, and below, VL carries the stored VN.
                    // Counts of 0 or less are written as 1.
                    int aVN = (int)vN;
                    if ((vT == PviVarDataTypes.vt_struct) && (vL != null))
                    {
                        aVN = (int)vL;
                    }
                    if (aVN <= 0)
                    {
                        aVN = 1;
                    }
                    builder.Append(" ");
                    builder.Append(PviProcessObject.LD_VN);
                    builder.Append("=");
                    builder.Append(aVN);
                }
                //vL ist Pflicht, falls string oder struct

                if (vL != null)
                {
                    // A WSTRING base type doubles the length, so VL 20 is written as 40, and a
                    // struct takes VN instead. A length of 0 or less is replaced by the type's
                    // default size, so vt_string with VL 0 gives 4.
                    int aVL = (int)vL;
                    if (tag.SourceDerivationBaseDatatype == "WSTRING")
                    {
                        aVL *= 2;
                    }
                    if ((vT == PviVarDataTypes.vt_struct) && (vN != null))
                    {
                        aVL = (int)vN;
                    }
                    if (aVL <= 0)
                    {
                        aVL = this.CalculateVlDefault(vT);
                        if (aVL < 0)
                        {
                            aVL = 80;
                        }
                    }
                    builder.Append(" ");
                    builder.Append(PviProcessObject.LD_VL);
                    builder.Append("=");
                    builder.Append(aVL);
                }
            }
            else
            {
                // Bit access: the element is presented as a single one-byte boolean, and the
                // chosen bit or index goes into VA. For example, an i16 with bit 5 and defaults
                // elsewhere gives "VT=boolean VN=1 VL=1 CM=0 VA=5 LT=raw".
                builder.Append(PviProcessObject.LD_VT);
                builder.Append("=");
                builder.Append(PviProcessObject.GetPviDataTypeAsString(PviVarDataTypes.vt_boolean));
                builder.Append(" ");
                builder.Append(PviProcessObject.LD_VN);
                builder.Append("=1 ");
                builder.Append(PviProcessObject.LD_VL);
                builder.Append("=1");
            }

            if (LdCM != null)
            {
                builder.Append(" ");
                builder.Append(PviProcessObject.LD_CM);
                builder.Append("=");
                builder.Append(LdCM);
            }
            if (!String.IsNullOrEmpty(strVA))
            {
                builder.Append(" ");
                builder.Append(PviProcessObject.LD_VA);
                builder.Append("=");
                builder.Append(strVA);
            }
            if (!String.IsNullOrEmpty(LdLT))
            {
                builder.Append(" ");
                builder.Append(PviProcessObject.LD_LT);
                builder.Append("=");
                builder.Append(LdLT);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Builds the object descriptor from the stored values with the same VT, VN and VL rules as
        /// the link descriptor. It then adds CD, AT, RF and DV when set, and finally Others as raw
        /// text. AT is always written because its getter never returns null, so with all flags off
        /// the output contains " AT=". An empty CD, DV or Others is left out.
        /// </summary>
        public string GetObjectDescriptor(OpcTag tag)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(PviProcessObject.OD_VT);
            builder.Append("=");

            switch (VT)
            {
                case PviVarDataTypes.vt_string:
                    builder.Append(PviProcessObject.GetPviDataTypeAsString(PviVarDataTypes.vt_string));
                    break;
                case PviVarDataTypes.vt_struct:
                    builder.Append(PviProcessObject.GetPviDataTypeAsString(PviVarDataTypes.vt_data));
                    break;
                default:
                    builder.Append(PviProcessObject.GetPviDataTypeAsString(vT));
                    break;
            }

            //vN ist je nach VT unterschiedlich Darstellbar
            if (vN != null)
            {
                int aVN = (int)vN;
                if ((vT == PviVarDataTypes.vt_struct) && (vL != null))
                {
                    aVN = (int)vL;
                }
                if (aVN <= 0)
                {
                    aVN = 1;
                }
                builder.Append(" ");
                builder.Append(PviProcessObject.OD_VN);
                builder.Append("=");
                builder.Append(aVN);
            }
            //vL ist Pflicht, falls string oder struct

            if (vL != null)
            {
                int aVL = (int)vL;
                if (tag.SourceDerivationBaseDatatype == "WSTRING")
                {
                    aVL *= 2;
                }
                if ((vT == PviVarDataTypes.vt_struct) && (vN != null))
                {
                    aVL = (int)vN;
                }
                if (aVL <= 0)
                {
                    aVL = this.CalculateVlDefault(vT);
                    if (aVL < 0)
                    {
                        aVL = 80;
                    }
                }
                builder.Append(" ");
                builder.Append(PviProcessObject.OD_VL);
                builder.Append("=");
                builder.Append(aVL);
            }

            if ((CD != null) && (!CD.Equals("")))
            {
                builder.Append(" ");
                builder.Append(PviProcessObject.OD_CD);
                builder.Append("=");
                builder.Append(CD);
            }
            if (AT != null)
            {
                builder.Append(" ");
                builder.Append(PviProcessObject.OD_AT);
                builder.Append("=");
                builder.Append(AT);
            }
            if (RF != null)
            {
                builder.Append(" ");
                builder.Append(PviProcessObject.OD_RF);
                builder.Append("=");
                builder.Append(RF);
            }
            if ((DV != null) && (!DV.Equals("")))
            {
                builder.Append(" ");
                builder.Append(PviProcessObject.OD_DV);
                builder.Append("=");
                builder.Append(DV);
            }
            if ((Others != null) && (!Others.Equals("")))
            {
                builder.Append(" ");
                builder.Append(Others);
            }
            string returnString = builder.ToString();
            return returnString;
        }

        /// <summary>
        /// Treats two nulls as equal and a null against any value as unequal; EqualsPviTypes and
        /// EqualsAccessTypes below follow the same rule.
        /// </summary>
        public static bool EqualsPviVarDataTypes(PviVarDataTypes? aPviVarDataType1, PviVarDataTypes? aPviVarDataType2)
        {
            if (aPviVarDataType1 != null)
            {
                return ((aPviVarDataType2 != null) && (aPviVarDataType1 == aPviVarDataType2));
            }
            return (aPviVarDataType2 == null);
        }

        public static bool EqualsPviTypes(PviTypes? aPviType1, PviTypes? aPviType2)
        {
            if (aPviType1 != null)
            {
                return ((aPviType2 != null) && (aPviType1 == aPviType2));
            }
            return (aPviType2 == null);
        }

        public static bool EqualsAccessTypes(AccessTypes? anAccessType1, AccessTypes? anAccessType2)
        {
            if (anAccessType1 != null)
            {
                return ((anAccessType2 != null) && (anAccessType1 == anAccessType2));
            }
            return (anAccessType2 == null);
        }


        /// <summary>
        /// Compares the seven object-descriptor values; Others is not part of the comparison.
        /// GetOdDifferentlyPropertyNames checks the same seven values, so it returns an empty
        /// collection exactly when this method returns true.
        /// </summary>
        public bool EqualsObjectDescriptors(PviProcessObject aPvi)
        {
            return
                    (PviProcessObject.EqualsPviVarDataTypes(VT, aPvi.VT) &&

                    Tools.AreIntNullablesEqual(VN, aPvi.VN) &&
                    Tools.AreIntNullablesEqual(VL, aPvi.VL) &&
                    Tools.AreStringsEqual(CD, aPvi.CD) &&
                    Tools.AreStringsEqual(AT, aPvi.AT) &&
                    Tools.AreLongNullablesEqual(RF, aPvi.RF) &&
                    Tools.AreStringsEqual(DV, aPvi.DV));
        }

        /// <summary>
        /// Lists the OD_ keys of the values that differ, in descriptor order VT, VN, VL, CD, AT,
        /// RF, DV.
        /// </summary>
        public System.Collections.Specialized.StringCollection GetOdDifferentlyPropertyNames(PviProcessObject aPvi)
        {
            System.Collections.Specialized.StringCollection strings = new System.Collections.Specialized.StringCollection();
            if (!PviProcessObject.EqualsPviVarDataTypes(VT, aPvi.VT))
            {
                strings.Add(OD_VT);
            }

            if (!Tools.AreIntNullablesEqual(VN, aPvi.VN))
            {
                strings.Add(OD_VN);
            }

            if (!Tools.AreIntNullablesEqual(VL, aPvi.VL))
            {
                strings.Add(OD_VL);
            }

            if (!Tools.AreStringsEqual(CD, aPvi.CD))
            {
                strings.Add(OD_CD);
            }

            if (!Tools.AreStringsEqual(AT, aPvi.AT))
            {
                strings.Add(OD_AT);
            }

            if (!Tools.AreLongNullablesEqual(RF, aPvi.RF))
            {
                strings.Add(OD_RF);
            }

            if (!Tools.AreStringsEqual(DV, aPvi.DV))
            {
                strings.Add(OD_DV);
            }

            return strings;
        }

        /// <summary>
        /// Returns one object-descriptor value as text, selected by its OD_ key. Null values and
        /// unknown keys give an empty string, and VT is given as its short name, such as "i32".
        /// </summary>
        public string GetObjectDescriptorParameterValueAsString(string propertyName)
        {
            if (OD_VT == propertyName)
            {
                return PviProcessObject.GetPviDataTypeAsString(VT);
            }
            if (OD_VN == propertyName)
            {
                if (VN == null)
                {
                    return "";
                }
                return Convert.ToString(VN);
            }
            if (OD_VL == propertyName)
            {
                if (VL == null)
                {
                    return "";
                }
                return Convert.ToString(VL);
            }
            if (OD_CD == propertyName)
            {
                if (CD == null)
                {
                    return "";
                }
                return CD;
            }
            if (OD_AT == propertyName)
            {
                if (AT == null)
                {
                    return "";
                }
                return AT;
            }
            if (OD_RF == propertyName)
            {
                return Tools.ConvertToString(RF);
            }
            if (OD_DV == propertyName)
            {
                if (DV == null)
                {
                    return "";
                }
                return DV;
            }

            return "";
        }

        public bool EqualsNameAndPviType(PviProcessObject aPvi)
        {
            return ((Tools.AreStringsEqual(Name, aPvi.Name)) && (PviProcessObject.EqualsPviTypes(this.PviType, aPvi.PviType)));
        }

        #region Object methods

        /// <summary>
        /// Compares the path, name, type and access data, WR, all object-descriptor values and all
        /// link-descriptor values; Others and the bit number are not compared. Any object that is
        /// not a PviProcessObject, including null, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is PviProcessObject)
            {
                PviProcessObject aObject = obj as PviProcessObject;
                bool returnVal =
                (
                    Tools.AreStringsEqual(Name, aObject.Name) &&
                    Tools.AreStringsEqual(PviPath, aObject.PviPath) &&
                    PviProcessObject.EqualsPviTypes(PviType, aObject.PviType) &&
                    PviProcessObject.EqualsAccessTypes(AccessType, aObject.AccessType) &&
                    Tools.AreBoolNullablesEqual(WR, aObject.WR) &&
                    PviProcessObject.EqualsPviVarDataTypes(VT, aObject.VT) &&

                    Tools.AreIntNullablesEqual(VN, aObject.VN) &&
                    Tools.AreIntNullablesEqual(VL, aObject.VL) &&
                    Tools.AreStringsEqual(CD, aObject.CD) &&
                    Tools.AreStringsEqual(AT, aObject.AT) &&
                    Tools.AreLongNullablesEqual(RF, aObject.RF) &&
                    Tools.AreStringsEqual(DV, aObject.DV) &&
                    Tools.AreBoolNullablesEqual(WR, aObject.WR) &&
                    Tools.AreStringsEqual(LdLT, aObject.LdLT) &&
                    Tools.AreBoolNullablesEqual(LdCmPG2000, aObject.LdCmPG2000) &&
                    Tools.AreBoolNullablesEqual(LdCmDecimal, aObject.LdCmDecimal) &&
                    Tools.AreBoolNullablesEqual(LdCmRangeMonitoring, aObject.LdCmRangeMonitoring) &&
                    Tools.AreBoolNullablesEqual(LdCmRounding, aObject.LdCmRounding) &&
                    Tools.AreBoolNullablesEqual(LdCmTerminateStrings, aObject.LdCmTerminateStrings)
                );
                return returnVal;
            }
            return false;
        }


        /// <summary>
        /// Combines with XOR the hashes of the fields that Equals compares, using 0 for null; like
        /// Equals, it ignores Others and the bit number.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = (Name == null ? 0 : Name.GetHashCode()) ^
                    (PviPath == null ? 0 : PviPath.GetHashCode()) ^
                    (PviType == null ? 0 : PviType.GetHashCode()) ^
                    (AccessType == null ? 0 : AccessType.GetHashCode()) ^
                    (VT == null ? 0 : VT.GetHashCode()) ^

                    (VN == null ? 0 : VN.GetHashCode()) ^
                    (VL == null ? 0 : VL.GetHashCode()) ^
                    (CD == null ? 0 : CD.GetHashCode()) ^
                    (AT == null ? 0 : AT.GetHashCode()) ^
                    (RF == null ? 0 : RF.GetHashCode()) ^
                    (DV == null ? 0 : DV.GetHashCode()) ^
                    (WR == null ? 0 : WR.GetHashCode()) ^
                    (LdLT == null ? 0 : LdLT.GetHashCode()) ^
                    (LdCmPG2000 == null ? 0 : LdCmPG2000.GetHashCode()) ^
                    (LdCmDecimal == null ? 0 : LdCmDecimal.GetHashCode()) ^
                    (LdCmRangeMonitoring == null ? 0 : LdCmRangeMonitoring.GetHashCode()) ^
                    (LdCmRounding == null ? 0 : LdCmRounding.GetHashCode()) ^
                    (LdCmTerminateStrings == null ? 0 : LdCmTerminateStrings.GetHashCode());

            return hashCode;
        }

        /// <summary>
        /// Creates the copy from an empty tag, substituting PVAR and DATA only so that the
        /// constructor receives non-null values, then copies the properties back with nulls
        /// included. VT is copied before VL, so the source's value overwrites the VL recalculation
        /// in the VT setter. The bit number is not copied, so the copy keeps the constructor's -1.
        /// </summary>
        public override object Clone()
        {

            OpcTag aTag = new OpcTag();

            PviTypes? aPviType = PviType;
            if (aPviType == null)
            {
                aPviType = PviTypes.POBJ_PVAR; // wrong but result will be wrong too. da will doch keiner
            }

            AccessTypes? aAccessType = AccessType;
            if (aAccessType == null)
            {
                aAccessType = AccessTypes.DATA; // wrong but result will be wrong too. da will doch keiner
            }

            PviProcessObject returnPvi = new PviProcessObject(aTag, (PviTypes)aPviType, PviPath, Name, aAccessType);
            returnPvi.Name = Name;
            returnPvi.PviPath = PviPath;
            returnPvi.PviType = PviType;
            returnPvi.AccessType = AccessType;
            returnPvi.VT = VT;
            returnPvi.VN = VN;
            returnPvi.VL = VL;
            returnPvi.CD = CD;
            returnPvi.AT = AT;
            returnPvi.RF = RF;
            returnPvi.DV = DV;
            returnPvi.WR = WR;
            returnPvi.Others = Others;
            returnPvi.LdLT = LdLT;
            returnPvi.LdCmPG2000 = LdCmPG2000;
            returnPvi.LdCmDecimal = LdCmDecimal;
            returnPvi.LdCmRangeMonitoring = LdCmRangeMonitoring;
            returnPvi.LdCmRounding = LdCmRounding;
            returnPvi.LdCmTerminateStrings = LdCmTerminateStrings;

            return returnPvi;
        }

        #endregion Object methods



        /// <summary>
        /// The values must stay consecutive from 0, because GetAllPviTypesAsStrings uses them as
        /// array indexes.
        /// </summary>
        public enum PviTypes
        {
            POBJ_PVI = 0,
            POBJ_LINE = 1,
            POBJ_DEVICE = 2,
            POBJ_STATION = 3,
            POBJ_CPU = 4,
            POBJ_MODULE = 5,
            POBJ_TASK = 6,
            POBJ_PVAR = 7
        }

        /// <summary>
        /// The numeric values are the access codes reported by GetAccessTypeAsNumberString, and the
        /// identifiers also serve as display names through dictAccessTypes.
        /// </summary>
        public enum AccessTypes //AccessCode
        {
            OBJECT = 1, //Allows reading internal data structures of the connection object.
            VERSION = 2, //Version information
            ERROR = 3, //Error messages of the connection object.
            EVMASK = 5, //List of event masks still effective for ANSL.
            LIST = 6, //Client list
            LIST_EXTERN = 7, //List of variables that the PC needs from the PLC.
            CONNECT = 10, //Parameterization of connection object.
            DATA = 11, //Value of a variable.
            STATUS = 12, //Status of a system component, for example.
            TYPE = 13, //Visible variables are described by a type file.
            TYPE_EXTERN = 14, //Description of a variable to be created.
            REFRESH = 15, //Refresh time for a cyclic variable.
            HYSTERESE = 16, //Hysteresis for an event variable or a monitor mask.
            DEFAULT = 17, //Default value for a variable to be created.
            FUNCTION = 18, //Name of a function to be called in the target system.
            UPLOAD = 20, //User files from target system can be read into PC system with PviMemUpload().
            DOWNLOAD = 21,
            DATE_TIME = 22, //Date and time of a system component
            MEM_DELETE = 23, //Possibility to delete a file on a PVI server, or to create a dir.
            MEM_INFO = 24, //Possibility to read information about files on a PVI server.
            MOD_TYPE = 25, //reconfigure IO-Modules
            UPLOAD_STM = 26,//same as UPLOAD, but with streamed data transfer
            DOWNLOAD_STM = 27, //same as DOWNLOAD, but with streamed data transfer
            MOD_DATA = 28, //Module data from mapp components
            LIST_LINE = 30, //Seiral interfaces
            LIST_DEVICE = 31, //I/O devices
            LIST_STATION = 32, //List of stations.
            LIST_CPU = 33, //List of CPUs on station
            LIST_MODULE = 34, //List of modules on CPU
            LIST_TASK = 35, //List of task variables
            LIST_PVAR = 36, //List of Variablellists or Maps
            CPU_INFO = 50,
            CANCEL = 128, //Cancel function for sequential communication
            USERTAG = 129, //Arbitrary value for correlation
            INFO_LICENCE = 200,
            LIST_CLIENTS = 210, //List of clients on station
            SNAPSHOT = 240 //create a memory dump from a system component
        }

        /// <summary>
        /// The values must stay consecutive from 0 to 18, since GetAllPviVarDataTypesAsStrings
        /// indexes an array by them; CalculateVL and the descriptor builders switch on the members.
        /// </summary>
        public enum PviVarDataTypes
        {
            vt_i8 = 0,
            vt_i16 = 1,
            vt_i32 = 2,
            vt_i64 = 3,
            vt_u8 = 4,
            vt_u16 = 5,
            vt_u32 = 6,
            vt_u64 = 7,
            vt_f32 = 8,
            vt_f64 = 9,
            vt_boolean = 10,
            vt_string = 11,
            vt_wstring = 12,
            vt_struct = 13,
            vt_time = 14,
            vt_dt = 15,
            vt_date = 16,
            vt_tod = 17,
            vt_data = 18
        }

        /// <summary>
        /// NoCastMode (-1) marks the absence of a mode; the other values, 0 to 4, line up with the
        /// bit weights 2^value in CalculateLdCM.
        /// </summary>
        public enum CastingModes : int
        {
            NoCastMode = -1,
            PG2000 = 0,
            DecimalMode = 1,
            ValueRangeMonitoring = 2,
            RoundingMode = 3,
            AllwaysTerminateStrings = 4
        }
    }
}
