/*
 * Holds one line's settings: a type from a fixed enum, a name, a CFG string and free extra text.
 * Static helpers convert between the enum and its names. Setting Type also resets Name to the
 * type's name, while setting Name leaves Type alone. GetObjectDescription joins type, CFG and
 * Others into one text.
 */
using System;
using System.Xml.Serialization;


namespace VALVINOR.OPC.Declaration.Model.Mapping
{
    public class LinieSettings
    {
        #region constants

        public const String Type_propertyName = "Type";
        public const String Name_propertyName = "Name";
        public const String CFG_propertyName = "CFG";
        public const String Others_propertyName = "Others";

        /// <summary>
        /// Values are implicitly 0 to 5 in declared order; GetAllLinieTypes depends on them being
        /// consecutive from LNINA2.
        /// </summary>
        public enum Types
        {
            LNINA2,
            LNNET2,
            LNMINI,
            LNADI,
            LNMTC,
            LNMODBUS
        }

        /// <summary>
        /// Equals the literal LNINA2 used by the constructor and by GetLinieTypeByStringValue for
        /// null input.
        /// </summary>
        public const Types LINE_TYPE_DEFAULT = Types.LNINA2;

        #endregion constants

        #region memebers

        private Types type;
        private String name;
        /// <summary>
        /// CFG and Others stay null until set.
        /// </summary>
        private String cFG;
        private String others;

        #endregion memebers

        public LinieSettings()
        {
            this.type = Types.LNINA2;
            this.name = Types.LNINA2.ToString();
        }

        #region functions

        /// <summary>
        /// Starts with the type name and appends " CFG=" plus CFG and a space plus Others. Only an
        /// exact empty string suppresses a part; null still adds the prefix, since null != "" is
        /// true. For example, type LNNET2, CFG "a", Others "" gives "LNNET2 CFG=a".
        /// </summary>
        public String GetObjectDescription()
        {
            String strObjectDesc = this.type.ToString();

            if (this.CFG != "")
            {
                strObjectDesc = strObjectDesc + " CFG=" + this.CFG;
            }

            if (this.others != "")
            {
                strObjectDesc = strObjectDesc + " " + this.others;
            }

            return strObjectDesc;
        }

        /// <summary>
        /// Null gives LNINA2. Otherwise Enum.Parse is case-sensitive and throws ArgumentException
        /// for an unknown name. It also accepts numeric text, so "3" yields LNADI.
        /// </summary>
        public static Types GetLinieTypeByStringValue(String strValue)
        {
            if (strValue != null)
            {
                return (Types)Enum.Parse(typeof(Types), strValue);
            }
            return Types.LNINA2;//return default line type if parameter strValue ==null

        }

        /// <summary>
        /// Enum.IsDefined with a string matches exact names only, so the parse that follows cannot
        /// throw and numeric text is refused. The field is set directly, so Name is not refreshed,
        /// unlike the Type setter. On false, type is unchanged.
        /// </summary>
        public Boolean SetLinieTypFromString(String strValue)
        {
            if (strValue != null && Enum.IsDefined(typeof(Types), strValue) == true)
            {
                this.type = LinieSettings.GetLinieTypeByStringValue(strValue);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts the enum values and steps from LNINA2 by one, giving the six names in declared
        /// order, "LNINA2" through "LNMODBUS".
        /// </summary>
        public static String[] GetAllLinieTypes()
        {
            int enumLength = Enum.GetValues(typeof(Types)).Length;
            String[] strTypes = new String[enumLength];
            Types typeTemp = Types.LNINA2;
            for (int index = 0; index < enumLength; index++)
            {
                strTypes[index] = typeTemp.ToString();
                typeTemp = typeTemp + 1;
            }
            return strTypes;
        }
        #endregion functions

        #region properties

        /// <summary>
        /// The setter keeps Name in step with the type, overwriting any custom name.
        /// </summary>
        public Types Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
                name = value.ToString();
            }
        }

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

        public String CFG
        {
            get
            {
                return cFG;
            }
            set
            {
                cFG = value;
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
