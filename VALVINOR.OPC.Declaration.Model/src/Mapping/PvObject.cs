/*
 * Holds the mapping settings of one process variable: its name, the task that accesses it, its
 * data type, an optional bit number and a vector flag. A static constructor fills two lookup
 * tables, and static methods use them to convert each PvDataTypes member in both directions. One
 * table holds the lower-case name used for saving and the other holds the upper-case name shown to
 * users. Init takes the data type from the tag's display-style base type name and falls back to
 * converting the tag's OpcTagDataTypes value. The DataType setter clears the bit number when it no
 * longer fits the new type's byte length, while equality and hashing look only at Name and Task.
 */
namespace VALVINOR.OPC.Declaration.Model.Mapping
{
    using System;
    using System.Collections.Generic;
    using VALVINOR.OPC.Declaration.Model.Tags;

    /// <summary>
    /// This class represents a PvObject in the OPC Manager
    /// </summary>
    public class PvObject : System.ICloneable
    {
        /// <summary>
        /// The implicit values 0 to 13 are used directly as array indices by
        /// GetAllPvDataTypesAsStrings and GetAllPvDataTypesAsDisplayStrings. Members must therefore
        /// stay consecutive from zero, and each one needs an entry in both dictionaries.
        /// </summary>
        public enum PvDataTypes
        {
            vt_boolean,
            vt_i8,
            vt_i16,
            vt_i32,
            vt_u8,
            vt_u16,
            vt_u32,
            vt_time,
            vt_dt,
            vt_f32,
            vt_f64,
            vt_string,
            vt_data,
            vt_struct
        }

        #region Declarations

        public const string Name_propertyName = "Name";
        public const string Task_propertyName = "Task";
        public const string DataType_propertyName = "DataType";
        public const string BitNumber_propertyName = "BitNumber";
        public const string IsVector_propertyName = "IsVector";

        public static readonly string PV_ACCESS_TASK_DEFAULT = "";
        public static readonly PvObject.PvDataTypes PV_DATATYPE_DEFAULT = PvObject.PvDataTypes.vt_i32;
        /// <summary>
        /// The internal marker for "no bit selected". The BitNumber getter treats this value and
        /// anything below it as none.
        /// </summary>
        public static readonly int BIT_NUMBER_DEFAULT = -1;
        /// <summary>
        /// The text that BitNumber returns for an unset bit. It is also the text the BitNumber
        /// setter accepts to clear the bit.
        /// </summary>
        public static readonly string BIT_NUMBER_DEFAULT_STRING = "none";


        /// <summary>
        /// Store all different Pv Datatypes as a large C# String.
        /// Example: if the variable is of type BOOLEAN, the type will be saved as large string "boolean"
        /// </summary>
        private static Dictionary<PvDataTypes, string> dictPvDataTypes;

        /// <summary>
        /// Store all different datatypes for displaying in the ListBox
        /// </summary>
        private static Dictionary<PvDataTypes, string> dictDisplayDataTypes;

        private string name;
        private string task;
        /// <summary>
        /// Kept as an int, but exposed as a string through BitNumber. Setting DataType can reset it
        /// to -1.
        /// </summary>
        private int bitNumber;
        /// <summary>
        /// Null means the type is unknown. CalculatePvLength then reports -1, and the string
        /// getters return an empty string.
        /// </summary>
        private PvDataTypes? dataType;

        #endregion

        #region STATIC CONSTRUCTOR
        /// <summary>
        /// Runs before the first instance is created or any static member is used, so both lookup
        /// tables are filled before any conversion reads them.
        /// </summary>
        static PvObject()
        {
            FillPvDataTypesDictionary();
        }

        /// <summary>
        /// Initialise the list of allowed Pv datatypes
        /// </summary>
        private static void FillPvDataTypesDictionary()
        {
            // Save-format names. GetPvDataTypeByStringValue searches these values, and
            // GetPvDataTypeAsString indexes into them.
            dictPvDataTypes = new Dictionary<PvObject.PvDataTypes, string>();
            dictPvDataTypes.Add(PvObject.PvDataTypes.vt_boolean, "boolean");
            dictPvDataTypes.Add(PvObject.PvDataTypes.vt_i8, "i8");
            dictPvDataTypes.Add(PvObject.PvDataTypes.vt_i16, "i16");
            dictPvDataTypes.Add(PvObject.PvDataTypes.vt_i32, "i32");
            dictPvDataTypes.Add(PvObject.PvDataTypes.vt_u8, "u8");
            dictPvDataTypes.Add(PvObject.PvDataTypes.vt_u16, "u16");
            dictPvDataTypes.Add(PvObject.PvDataTypes.vt_u32, "u32");
            dictPvDataTypes.Add(PvObject.PvDataTypes.vt_time, "time");
            dictPvDataTypes.Add(PvObject.PvDataTypes.vt_dt, "dt");
            dictPvDataTypes.Add(PvObject.PvDataTypes.vt_f32, "f32");
            dictPvDataTypes.Add(PvObject.PvDataTypes.vt_f64, "f64");
            dictPvDataTypes.Add(PvObject.PvDataTypes.vt_string, "string");
            dictPvDataTypes.Add(PvObject.PvDataTypes.vt_data, "data");
            dictPvDataTypes.Add(PvObject.PvDataTypes.vt_struct, "struct");

            // User-facing names. Init matches OpcTag.SourceDerivationBaseDatatype against these
            // values, so a tag base type of "LREAL" resolves to vt_f64.
            dictDisplayDataTypes = new Dictionary<PvObject.PvDataTypes, string>();
            dictDisplayDataTypes.Add(PvObject.PvDataTypes.vt_boolean, "BOOL");
            dictDisplayDataTypes.Add(PvObject.PvDataTypes.vt_i8, "SINT");
            dictDisplayDataTypes.Add(PvObject.PvDataTypes.vt_i16, "INT");
            dictDisplayDataTypes.Add(PvObject.PvDataTypes.vt_i32, "DINT");
            dictDisplayDataTypes.Add(PvObject.PvDataTypes.vt_u8, "USINT");
            dictDisplayDataTypes.Add(PvObject.PvDataTypes.vt_u16, "UINT");
            dictDisplayDataTypes.Add(PvObject.PvDataTypes.vt_u32, "UDINT");
            dictDisplayDataTypes.Add(PvObject.PvDataTypes.vt_time, "TIME");
            dictDisplayDataTypes.Add(PvObject.PvDataTypes.vt_dt, "DT");
            dictDisplayDataTypes.Add(PvObject.PvDataTypes.vt_f32, "REAL");
            dictDisplayDataTypes.Add(PvObject.PvDataTypes.vt_f64, "LREAL");
            dictDisplayDataTypes.Add(PvObject.PvDataTypes.vt_string, "STRING");
            dictDisplayDataTypes.Add(PvObject.PvDataTypes.vt_data, "DATA");
            dictDisplayDataTypes.Add(PvObject.PvDataTypes.vt_struct, "STRUCT");
        }
        #endregion

        #region Methods

        #region PLSStatection method init
        /// <summary>
        /// For the OPC Area Manager 
        /// Take over the tag name to the Pv object and reset task and bit number
        /// </summary>
        /// <param name="tagObject"></param>
        public void SetAllDataToDefault(OpcTagObject tagObject)
        {
            // Only the name is taken from the tag. The task is cleared to an empty string and the
            // bit number is reset through the field. DataType and IsVector keep their current
            // values.
            Name = tagObject.Name;
            Task = PV_ACCESS_TASK_DEFAULT;
            bitNumber = PvObject.BIT_NUMBER_DEFAULT;
        }
        #endregion

        #region StaticMethods
        /// <summary>
        /// Return an string array listing all allowed PvDataType
        /// </summary>
        /// <returns></returns>
        public static string[] GetAllPvDataTypesAsStrings()
        {
            // The array length is the number of entries. Each name is placed at the position of
            // its enum value, so the result follows enum order whatever the dictionary's
            // enumeration order is. For example, vt_i32 (value 3) ends up at arr[3] = "i32".
            int intNumber = dictPvDataTypes.Keys.Count;
            string[] arr = new string[intNumber];
            foreach (PvObject.PvDataTypes pvDatatype in dictPvDataTypes.Keys)
            {
                arr[(int)pvDatatype] = dictPvDataTypes[pvDatatype];
            }
            return arr;
        }

        /// <summary>
        /// Returns an array of all allowed pv datatypes displayed in user readable format
        /// </summary>
        /// <returns></returns>
        public static string[] GetAllPvDataTypesAsDisplayStrings()
        {
            // Same placement as the save-name array, so arr[3] = "DINT". Position i in both arrays
            // refers to the same enum member, which means a list index can be cast back to
            // PvDataTypes.
            int intNumber = dictDisplayDataTypes.Keys.Count;
            string[] arr = new string[intNumber];
            foreach (PvObject.PvDataTypes pvDatatype in dictDisplayDataTypes.Keys)
            {
                arr[(int)pvDatatype] = dictDisplayDataTypes[pvDatatype];
            }
            return arr;
        }
        #endregion

        #region PROPERTIES

        /// <summary>
        /// DataType Property
        /// </summary>
        public PvDataTypes? DataType
        {
            get
            {
                return this.dataType;
            }
            set
            {
                // The value is stored before the length is computed, because CalculatePvLength
                // reads the field rather than the incoming value.
                this.dataType = value;

                //DataType was set, so update BitNumber when it does not fit anymore
                int intPvLength = CalculatePvLength();
                // The highest valid bit is length*8-1. For example, switching from vt_i16 with bit
                // 12 to vt_u8 gives a length of 1, and 12 >= 8, so the bit is cleared. For string,
                // data, struct or null the length is -1, so any bit of -8 or above is reset. That
                // covers -1 and every real bit.
                if (bitNumber >= intPvLength * 8)
                {
                    this.bitNumber = PvObject.BIT_NUMBER_DEFAULT;
                }
            }
        }

        /// <summary>
        /// Denotes if the pv is from type vector
        /// </summary>
        public bool? IsVector
        {
            get
            {
                return this.isVector;
            }
            set
            {
                this.isVector = value;
            }
        }
        /// <summary>
        /// Denotes if the pv is from type vector
        /// </summary>
        private bool? isVector = false;

        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Creates a new Pv Object
        /// </summary>
        public PvObject()
        {
            // A freshly built OpcTag gives Init a tag to read the vector flag and data types from.
            // The name starts empty and the task uses the default.
            OpcTag tag = new OpcTag();
            Init(tag, "", PvObject.PV_ACCESS_TASK_DEFAULT);
        }

        /// <summary>
        /// Creates a new PvObject
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="aPvName"></param>
        /// <param name="aTaskName"></param>
        public PvObject(OpcTag tag, string aPvName, string aTaskName)
        {
            Init(tag, aPvName, aTaskName);
        }


        /// <summary>
        /// The bit number is reset before DataType is assigned, so the setter starts from -1 and
        /// has nothing to trim.
        /// </summary>
        public void Init(OpcTag tag, string aPvName, string aTaskName)
        {
            Name = aPvName;
            Task = aTaskName;
            IsVector = tag.TagFormatData.IsVector;            
            bitNumber = PvObject.BIT_NUMBER_DEFAULT;

            PvObject.PvDataTypes? aPvDataType = GetPvDataTypeByDisplayString(tag.SourceDerivationBaseDatatype);
            DataType = aPvDataType.HasValue ? aPvDataType : CalculateDataTypes(tag.DataType);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Name property
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        /// <summary>
        /// The name of PLS Task which accesses the Pv
        /// </summary>
        public string Task
        {
            get
            {
                return this.task;
            }
            set
            {
                this.task = value;
            }
        }

        /// <summary>
        /// The number of the bit which is read from PO. 
        /// 
        /// -1 or less equals NONE.
        /// </summary>
        public string BitNumber
        {
            get
            {
                // Any stored value of -1 or lower is reported as "none". Non-negative values
                // become their decimal text, for example 5 becomes "5".
                if (bitNumber <= BIT_NUMBER_DEFAULT)
                {
                    return BIT_NUMBER_DEFAULT_STRING;
                }
                return bitNumber.ToString();
            }
            set
            {
                try
                {
                    // The text "none" clears the bit. Every other string is parsed as a decimal
                    // integer without checking it against the data type's length.
                    if (value.CompareTo(BIT_NUMBER_DEFAULT_STRING) == 0)
                    {
                        bitNumber = PvObject.BIT_NUMBER_DEFAULT;
                    }
                    else
                    {
                        bitNumber = System.Convert.ToInt32(value);
                    }
                }
                catch (FormatException)
                {
                    // Non-numeric text such as "abc" makes Convert.ToInt32 throw FormatException,
                    // and the bit is then treated as unset.
                    bitNumber = PvObject.BIT_NUMBER_DEFAULT;
                }
            }
        }
        #endregion

        #region STATIC METHODS
        /// <summary>
        /// Returns the PVDataType of the PvOpject
        /// </summary>
        /// <returns></returns>
        public static string GetPvDataTypeAsString(PvDataTypes? aPvDataType)
        {
            // Null gives an empty string. Every defined enum member has a table entry, so the
            // lookup succeeds for them.
            if (!aPvDataType.HasValue)
                return "";

            string pvDataType = dictPvDataTypes[aPvDataType.Value];
            return pvDataType;
        }


        /// <summary>
        /// The display-name counterpart of GetPvDataTypeAsString. For example, vt_f32 gives "REAL"
        /// and null gives an empty string.
        /// </summary>
        public static string GetPvDataTypeAsDisplayString(PvDataTypes? aPvDataType)
        {
            if (!aPvDataType.HasValue)
                return "";

            string pvDataType = dictDisplayDataTypes[aPvDataType.Value];
            return pvDataType;
        }

        /// <summary>
        /// Receives the large Sting Data Type and returns the binary PvDataType
        /// </summary>
        /// <param name="strPvDataType"></param>
        /// <returns></returns>
        public static PvObject.PvDataTypes? GetPvDataTypeByStringValue(string strPvDataType)
        {
            // Null or empty input gives null. Otherwise a linear search compares each save name
            // with case-sensitive Equals, so "i32" matches vt_i32 but "I32" returns null.
            if ((strPvDataType == null) || (strPvDataType.Equals("")))
            {
                return null;
            }

            PvObject.PvDataTypes? datatype;
            foreach (PvObject.PvDataTypes pvType in dictPvDataTypes.Keys)
            {
                if (dictPvDataTypes[pvType].Equals(strPvDataType))
                {
                    datatype = pvType;
                    return datatype;
                }
            }

            return null;
        }


        /// <summary>
        /// Receives the large Sting Display Data Type and returns the binary PvDataType
        /// </summary>
        /// <param name="strPvDisplayDataType"></param>
        /// <returns></returns>
        public static PvObject.PvDataTypes? GetPvDataTypeByDisplayString(string strPvDisplayDataType)
        {
            // The same search against display names. "DINT" matches vt_i32, while "dint" or an
            // unknown name returns null.
            if ((strPvDisplayDataType == null) || (strPvDisplayDataType.Equals("")))
            {
                return null;
            }

            PvObject.PvDataTypes? datatype;
            foreach (PvObject.PvDataTypes pvType in dictDisplayDataTypes.Keys)
            {
                if (dictDisplayDataTypes[pvType].Equals(strPvDisplayDataType))
                {
                    datatype = pvType;
                    return datatype;
                }
            }

            return null;
        }
        #endregion

        #region INSTANCE METHODS
        /// <summary>
        /// Returns the PVDataType of the PvOpject
        /// </summary>
        /// <returns></returns>
        public string GetPvDataTypeAsString()
        {
            // Reads the instance field, so an object without a data type returns an empty string
            // rather than throwing.
            if (dataType.HasValue)
            {
                string pvDataType = dictPvDataTypes[dataType.Value];
                return pvDataType;

            }
            return "";
        }

        /// <summary>
        /// Display-name form of the instance's data type. It returns an empty string when the type
        /// is null.
        /// </summary>
        public string GetPvDisplayDataType()
        {
            if (!dataType.HasValue)
                return "";

            string displayDataType = dictDisplayDataTypes[dataType.Value];
            return displayDataType;
        }

        /// <summary>
        /// Depending on type of PV gets the length of PV in bytes
        /// </summary>
        private int CalculatePvLength()
        {
            // Gives the byte size used for bit-number limits: 1, 2, 4 or 8 for fixed types. It
            // gives -1 for null, string, data and struct, and both the DataType setter and
            // GetBitNumersStrings read that -1 as "no bits".
            int retVal = -1;    //in case of structs tag length is unknown, so retVal = -1
            if (!dataType.HasValue)
                return retVal;

            switch (dataType.Value)
            {
                case PvObject.PvDataTypes.vt_boolean:
                case PvObject.PvDataTypes.vt_i8:
                case PvObject.PvDataTypes.vt_u8:
                    retVal = 1;
                    break;
                case PvObject.PvDataTypes.vt_i16:
                case PvObject.PvDataTypes.vt_u16:
                    retVal = 2;
                    break;
                case PvObject.PvDataTypes.vt_i32:
                case PvObject.PvDataTypes.vt_u32:
                case PvObject.PvDataTypes.vt_time:
                case PvObject.PvDataTypes.vt_dt:
                case PvObject.PvDataTypes.vt_f32:
                    retVal = 4;
                    break;
                case PvObject.PvDataTypes.vt_f64:
                    retVal = 8;
                    break;
                case PvObject.PvDataTypes.vt_string:
                case PvObject.PvDataTypes.vt_data:
                case PvObject.PvDataTypes.vt_struct:
                    retVal = -1;
                    break;
            }
            return retVal;
        }
        /// <summary>
        /// Checks if str contains '/' or ' ' or a control character
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private static bool HasNameBadCharacter(string str)
        {
            // Null or empty counts as clean. Otherwise the method returns true if the string
            // contains a slash, a space, character 127 or character 28.
            if (str == null || str.Equals(""))
                return false;
            char cSlash = '/';
            char cSpace = ' ';
            char cDel = (char)127; //DEL-KEY does not have a name
            char c28 = (char)28;
            bool ret = (str.IndexOf(cSlash) >= 0 || str.IndexOf(cSpace) >= 0 || str.IndexOf(cDel) >= 0 || str.IndexOf(c28) >= 0);
            return ret;
        }
        
        /// <summary>
        /// Returns an array containing all allowed values for the bitnumber depending on current datatype and length
        /// </summary>
        /// <returns></returns>
        public string[] GetBitNumersStrings()
        {
            int intPvLength = CalculatePvLength();
            int intNumberOfBits = intPvLength * 8 + 1; //+1 because of "none" char
            if (intNumberOfBits < 1)
            {
                intNumberOfBits = 1;
            }

            string[] strArrBitNumbers = new String[intNumberOfBits];
            strArrBitNumbers[0] = BIT_NUMBER_DEFAULT_STRING;
            // Entry i+1 holds bit i, so a list selection index minus one equals the bit number.
            for (int i = 0; i < intNumberOfBits - 1; i++)
            {
                strArrBitNumbers[i + 1] = i.ToString();
            }
            return strArrBitNumbers;
        }
        /// <summary>
        /// Checks if the string contains only allowed name characters.
        ///  E.g. no whitespaces, no special characters
        /// </summary>
        /// <param name="strParam"></param>
        /// <returns></returns>
        private static bool HasParameterOnlyGoodCharacter(string strParam)
        {
            // Null or empty counts as valid. Only ASCII characters (code 0x7F or below) are
            // checked: letters, digits and [ ] * + - , . ; _ pass. For example, "a b" fails on the
            // space, while any character above 0x7F always passes.
            if (strParam == null || strParam.Equals(""))
                return true;
            bool allowedAsciiRange = true;
            foreach (char c in strParam)
            {
                if (!Char.IsLetterOrDigit(c) && c != '[' && c != ']' && c != '*' && c != '+' && c != '-' && c != ',' && c != '.' && c != ';' && c != '_' && c <= 0x7F) /* c contains nicht erlaubtes Zeichen */
                {
                    allowedAsciiRange = false;
                    break;
                }
            }
            return allowedAsciiRange;
        }
        #endregion
        
        #region OVERRIDE
        /// <summary>
        /// Equals for PvObject
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override Boolean Equals(Object obj)
        {
            if (obj is PvObject)
            {
                PvObject objTemp = obj as PvObject;
                // Only Name and Task take part. Two objects with different data types, bits or
                // vector flags are equal if those two strings match under Tools.AreStringsEqual.
                bool eq = Tools.AreStringsEqual(this.Name, objTemp.Name) && Tools.AreStringsEqual(this.Task, objTemp.Task);
                return eq;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Built from the same two fields that Equals compares, with a null string contributing
            // 0 to the XOR.
            var hashCode = (this.Name != null ? this.Name.GetHashCode() : 0)
                ^ (this.Task != null ? this.Task.GetHashCode() : 0);
            return hashCode;
        }
        #endregion

        public object Clone()
        {
            // The default constructor runs first and sets its own defaults, which the following
            // assignments then overwrite.
            PvObject p = new PvObject();
            // The bit is copied through its string form, so "none" becomes -1 and "5" becomes 5.
            // It is set before DataType, so the DataType setter can still clear a bit that is too
            // large for the type.
            p.BitNumber = this.BitNumber;
            p.DataType = this.dataType;
            p.IsVector = this.isVector;
            p.Name = this.name;
            p.Task = this.task;
            return p;
        }

        /// <summary>
        /// Converts the tag's type one-to-one and returns null for any tag type not listed. No tag
        /// type maps to vt_time, and DATE maps to vt_dt.
        /// </summary>
        public static PvObject.PvDataTypes? CalculateDataTypes(OpcTag.OpcTagDataTypes tagDataType)
        {
            PvObject.PvDataTypes? retVal = null;
            switch (tagDataType)
            {
                case OpcTag.OpcTagDataTypes.INT8:
                    retVal = PvObject.PvDataTypes.vt_i8;
                    break;
                case OpcTag.OpcTagDataTypes.INT16:
                    retVal = PvObject.PvDataTypes.vt_i16;
                    break;
                case OpcTag.OpcTagDataTypes.INT32:
                    retVal = PvObject.PvDataTypes.vt_i32;
                    break;
                case OpcTag.OpcTagDataTypes.UINT8:
                    retVal = PvObject.PvDataTypes.vt_u8;
                    break;
                case OpcTag.OpcTagDataTypes.UINT16:
                    retVal = PvObject.PvDataTypes.vt_u16;
                    break;
                case OpcTag.OpcTagDataTypes.UINT32:
                    retVal = PvObject.PvDataTypes.vt_u32;
                    break;
                case OpcTag.OpcTagDataTypes.FLOAT32:
                    retVal = PvObject.PvDataTypes.vt_f32;
                    break;
                case OpcTag.OpcTagDataTypes.FLOAT64:
                    retVal = PvObject.PvDataTypes.vt_f64;
                    break;
                case OpcTag.OpcTagDataTypes.BOOLEAN:
                    retVal = PvObject.PvDataTypes.vt_boolean;
                    break;
                case OpcTag.OpcTagDataTypes.STRING:
                    retVal = PvObject.PvDataTypes.vt_string;
                    break;
                case OpcTag.OpcTagDataTypes.STRUCT:
                    retVal = PvObject.PvDataTypes.vt_struct;
                    break;
                case OpcTag.OpcTagDataTypes.DATA:
                    retVal = PvObject.PvDataTypes.vt_data;
                    break;
                case OpcTag.OpcTagDataTypes.DATE:
                    retVal = PvObject.PvDataTypes.vt_dt;
                    break;
            }
            return retVal;
        }
        #endregion
    }
}
