/*
 * Static helpers for an OPC tag declaration model. They cover null-aware equality for objects,
 * strings and nullable numbers, conversion between nullable values and text, checks of text
 * against an OPC tag or PVI variable data type, and small string and XML utilities. The parsing
 * helpers catch conversion exceptions and return null. The CheckValue overloads build on them and
 * treat that null as a rejected value. No fields are kept, so calls can come in any order, but
 * SetXmlAttribute needs the document that owns the node it edits.
 */
using System;
using System.Xml;
using VALVINOR.OPC.Declaration.Properties;
using VALVINOR.OPC.Declaration.Model.Tags;
using VALVINOR.OPC.Declaration.Model.Mapping;

namespace VALVINOR.OPC.Declaration.Model
{
    /// <summary>
    /// Holds no instance state; every member is a constant or a static method.
    /// </summary>
    public class Tools
    {


        /// <summary>
        /// Public integer identifiers declared together; no method in this class reads them.
        /// </summary>
        public const int
            HELP_ID_TAG_EDITOR = 147522,
            HELP_ID_ALARM_EDITOR = 147523,
            HELP_ID_PROPERTY_EDITOR = 149524,
            HELP_ID_WIN_MAP_EDITOR = 147642,
            HELP_ID_AR_MAP_EDITOR = 149652;

        /// <summary>
        /// Lowercase literals that ToBoolString writes and GetBooleanNullableFromString matches
        /// case-insensitively, so a written "true" read back as "TRUE" still gives true.
        /// </summary>
        public const string TXT_FALSE = "false";
        public const string TXT_TRUE = "true";


        //
        // Methods
        //
        public static bool AreEqual(object o1, object o2)
        {
            // Two nulls count as equal, and a null against a non-null is unequal in either order;
            // otherwise the answer comes from o1's own Equals, so boxed 1 against boxed 1L gives
            // false because Int32.Equals rejects a boxed long.
            return (o1 != null) ? o1.Equals(o2) : (o2 == null);

        }

        public static bool AreStringsEqual(string str1, string str2)
        {
            // Ordinal, case-sensitive comparison through String.Equals with the same null rule as
            // AreEqual: ("a", "A") is false and (null, null) is true.
            return (str1 != null) ? str1.Equals(str2) : (str2 == null);

        }

        public static bool AreBoolNullablesEqual(bool? b1, bool? b2)
        {
            // Equal when both lack a value or both hold the same value; a set value against null
            // is unequal whichever side the null is on.
            if (b1.HasValue)
            {
                return (b2.HasValue && (b1.Value == b2.Value));
            }
            return (b2 == null);
        }

        public static bool AreIntNullablesEqual(int? i1, int? i2)
        {
            // Same rule as for bool?: null equals only null, and two set values are compared by
            // value.
            if (i1.HasValue)
            {
                return (i2.HasValue && (i1.Value == i2.Value));
            }
            return (i2 == null);
        }

        public static bool AreLongNullablesEqual(long? i1, long? i2)
        {
            // Same null rule again, for long?.
            if (i1.HasValue)
            {
                return (i2.HasValue && (i1.Value == i2.Value));
            }
            return (i2 == null);
        }

        public static string ToString(bool? bValue)
        {
            string str = null;
            // A missing value becomes the empty string, unlike ToBoolString, which returns null.
            // Set values take their text from Resources rather than the fixed TXT_ constants, so
            // this output is not guaranteed to be readable by GetBooleanNullableFromString.
            if (!bValue.HasValue)
            {
                return "";
            }
            if (!bValue.Value)
            {
                return Resources.FalseValue;
            }
            str = Resources.TrueValue;
            return str;
        }

        public static string ToBoolString(bool? b)
        {
            // Yields the fixed lowercase literals for a set value, and null rather than an empty
            // string for a missing one.
            if (b.HasValue)
            {
                if (b.Value)
                {
                    return TXT_TRUE;
                }
                else
                {
                    return TXT_FALSE;
                }
            }
            return null;
        }

        
        public static bool? GetBooleanNullableFromString(string strValue)
        {
            // Null and empty input skip the comparisons and give null. Otherwise only four
            // spellings are recognised: "false" or "true" in any letter case, and the exact digits
            // "0" or "1".
            if (strValue != null && !strValue.Equals(""))
            {
                if (
                    strValue.Equals(TXT_FALSE, StringComparison.OrdinalIgnoreCase)   ||
                    strValue.Equals("0")
                    )
                {
                    return false;
                }
                  
                if (
                    strValue.Equals(TXT_TRUE, StringComparison.OrdinalIgnoreCase) ||
                    strValue.Equals("1")
                    )
                {
                    return true;
                }

                
            }
            // Anything else, such as "yes", "2" or " 1" with a leading space, falls through to
            // null. Callers therefore cannot tell an unknown word from an empty field.
            return null;
        }
        
        

        
        public static bool GetBoolFromString(string value)
        {
            bool result;
            // Boolean.TryParse accepts "true" or "false" in any case with surrounding white space,
            // but not "1" or "0". A failed parse, including null input, collapses to false, so "1"
            // reads as false here while GetBooleanNullableFromString reads it as true.
            if (Boolean.TryParse(value, out result))
                return result;
            else return false;


        }

        
        public static string ConvertToString(long? lv)
        {
            // A missing value gives the empty string. A set value is formatted by
            // Convert.ToString(long) with the current culture's number format, e.g. 42 becomes
            // "42".
            if (lv.HasValue)
            {
                string adr = "";
                try
                {
                    adr = Convert.ToString(lv.Value);
                    return adr;
                }
                catch (Exception)
                {
                    // something wrong with the conversion
                    return "";
                }
            }
            else
            {
                return "";
            }
        }

        public static double? ConvertToDoubleNullable(string aValue)
        {
            double convertedValue = 0;
            try
            {
                convertedValue = Convert.ToDouble(aValue);
                return convertedValue;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static long? ConvertToLongNullable(string aValue)
        {
            long convertedValue = 0;
            try
            {
                // Convert.ToInt64 throws for text with a fraction or letters and for values
                // outside the long range; each of these gives null here. A null string gives 0.
                convertedValue = Convert.ToInt64(aValue);
                return convertedValue;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static int? ConvertToIntNullable(string aValue)
        {
            int convertedValue = 0;
            try
            {
                // Values outside the Int32 range, e.g. "3000000000", throw OverflowException and
                // come back as null. That is why the UINT32 checks parse with
                // ConvertToLongNullable instead.
                convertedValue = Convert.ToInt32(aValue);
                return convertedValue;
            }
            catch (Exception)
            {
                return null;
            }
        }
       
        public static bool CheckValue(OpcTag.OpcTagDataTypes dataType, string value)
        {
            // Reports whether the text fits the OPC tag type and leaves it unchanged. Numeric
            // types are parsed and then range-checked, and a parse failure always means false.
            // Because the helpers turn a null string into 0, a null value passes the numeric and
            // DATE checks.
            switch (dataType)
            {

                case OpcTag.OpcTagDataTypes.STRING:
                    {
                        return true;
                    }
                case OpcTag.OpcTagDataTypes.BOOLEAN:
                    {
                        // Any text passes for BOOLEAN; the parsed value does not feed the result,
                        // so "maybe" also returns true.
                        bool con = GetBoolFromString(value);
                        return true;
                    }
                case OpcTag.OpcTagDataTypes.UINT8:
                    {

                        int? ui8 = ConvertToIntNullable(value);

                        if (ui8 != null)
                        {
                            // Unsigned byte range 0 to 255: "255" passes, "256" and "-1" fail.
                            if (ui8 >= 0 && ui8 < 256)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }

                    }
                case OpcTag.OpcTagDataTypes.INT8:
                    {

                        int? i8 = ConvertToIntNullable(value);
                        if (i8 != null)
                        {
                            // Signed byte range -128 to 127, written with an exclusive upper
                            // bound.
                            if (i8 >= -128 && i8 < 128)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }

                    }
                case OpcTag.OpcTagDataTypes.UINT16:
                    {

                        int? ui16 = ConvertToIntNullable(value);
                        if (ui16 != null)
                        {
                            // 0 to 65535 inclusive, so "65535" passes and "65536" fails.
                            if (ui16 >= 0 && ui16 <= 65535)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else { return false; }

                    }
                case OpcTag.OpcTagDataTypes.INT16:
                    {
                        int? i16 = ConvertToIntNullable(value);

                        if (i16 != null)
                        {
                            if (i16 >= -32768 && i16 <= 32767)
                            {

                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }


                    }
                case OpcTag.OpcTagDataTypes.INT32:
                    {
                        // Every text that parses as a 32-bit int is accepted, since the parse
                        // itself already bounds the range.
                        int? i32 = ConvertToIntNullable(value);
                        if (i32 != null)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    }
                case OpcTag.OpcTagDataTypes.UINT32:
                    {
                        // 4,294,967,295 makes problems -> long 

                        long? ui32 = ConvertToLongNullable(value);
                        // Parsed as long so values above Int32.MaxValue still parse: "4294967295"
                        // passes, "4294967296" and "-1" fail.
                        return (ui32 != null && (ui32 <= 4294967295) && ui32 >= 0);

                    }



                case OpcTag.OpcTagDataTypes.FLOAT32:
                    {

                        double? f32 = ConvertToDoubleNullable(value);
                        if (f32 != null)
                        {
                            // The bound is the largest single-precision value widened to double,
                            // so "1e38" passes and "1e39" fails even though both parse as double.
                            if (f32 <= 3.402823466E+38f && f32 >= -3.402823466E+38f)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }

                    }
                case OpcTag.OpcTagDataTypes.FLOAT64:
                    {
                        double? f64 = ConvertToDoubleNullable(value);

                        if (f64 != null)
                        {
                            // Any text that parses as a double passes, with no further range
                            // check.
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    }

                case OpcTag.OpcTagDataTypes.DATA:// databyte-array
                    {
                        // DATA and STRUCT accept any text without parsing it.
                        return true;


                    }

                case OpcTag.OpcTagDataTypes.STRUCT:
                    {
                        return true;

                    }
                case OpcTag.OpcTagDataTypes.DATE://DATE
                    {
                        // 3.5.5.3 (all bits set) corresponds somehow to the date 2001/1/1. All lower numbers are recognised as invalid numbers dt
                        // Real dt is equal to seconds since 1970/1/1

                        long? temp = ConvertToLongNullable(value);
                        // DATE only needs to parse as a long; the number itself is not
                        // range-checked.
                        if (temp != null)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }


                // NO_DATATYPE and any type without its own case are rejected.
                case OpcTag.OpcTagDataTypes.NO_DATATYPE:
                    {
                        return false;
                    }
                default:
                    {
                        return false;
                    }
            }
        }


        public static bool CheckValue(OpcTag.OpcTagDataTypes dataType, string value, out string defaultValue)
        {
            // The result starts false and defaultValue starts as the input, so a branch only
            // replaces defaultValue when it rejects. The out value is the input when accepted and
            // a type-specific fallback otherwise.
            bool result = false;
            defaultValue = value;

            switch (dataType)
            {
                case OpcTag.OpcTagDataTypes.STRING:
                    {
                        defaultValue = value;
                        result = true;
                        break;
                    }
                case OpcTag.OpcTagDataTypes.BOOLEAN:
                    {
                        bool con = false;
                        // Unlike the first overload, BOOLEAN is really parsed here: "False" is
                        // kept, while "1" fails and the fallback becomes Boolean.TrueString,
                        // "True".
                        result = Boolean.TryParse(value, out con);
                        defaultValue = result ? value : Boolean.TrueString;
                        break;
                    }






                case OpcTag.OpcTagDataTypes.UINT8:
                    {

                        int? ui8 = ConvertToIntNullable(value);

                        if (ui8 != null)
                            result = (ui8 >= 0 && ui8 < 256);
                        else
                            result = false;
                        // A rejected number falls back to "0", e.g. "300" returns false with
                        // defaultValue "0", while "200" returns true and keeps "200".
                        defaultValue = result ? value : "0";

                        break;
                    }
                case OpcTag.OpcTagDataTypes.INT8:
                    {

                        int? i8 = ConvertToIntNullable(value);
                        if (i8 != null)
                            result = (i8 >= -128 && i8 < 128);
                        else
                            result = false;
                        defaultValue = result ? value : "0";

                        break;
                    }
                case OpcTag.OpcTagDataTypes.UINT16:
                    {

                        int? ui16 = ConvertToIntNullable(value);
                        if (ui16 != null)
                            result = (ui16 >= 0 && ui16 <= 65535);
                        else
                            result = false;
                        defaultValue = result ? value : "0";
                        break;
                    }
                case OpcTag.OpcTagDataTypes.INT16:
                    {
                        int? i16 = ConvertToIntNullable(value);

                        if (i16 != null)
                            result = (i16 >= -32768 && i16 <= 32767);
                        else
                            result = false;
                        defaultValue = result ? value : "0";
                        break;
                    }
                case OpcTag.OpcTagDataTypes.INT32:
                    {
                        int? i32 = ConvertToIntNullable(value);
                        if (i32 != null)
                            result = (i32 >= Int32.MinValue && i32 <= Int32.MaxValue);
                        else
                            result = false;
                        defaultValue = result ? value : "0";
                        break;
                    }

                case OpcTag.OpcTagDataTypes.UINT32:
                    {
                        // 4,294,967,295 makes problems -> long 

                        long? ui32 = ConvertToLongNullable(value);
                        if (ui32 != null)
                            result = (ui32 >= 0 && ui32 <= 4294967295);
                        else
                            result = false;
                        defaultValue = result ? value : "0";
                        break;
                    }


                case OpcTag.OpcTagDataTypes.FLOAT32:
                    {

                        double? f32 = ConvertToDoubleNullable(value);
                        if (f32 != null)
                            result = (f32 >= -3.402823466E+38f && f32 <= 3.402823466E+38f);
                        else
                            result = false;
                        defaultValue = result ? value : "0";
                        break;

                    }
                case OpcTag.OpcTagDataTypes.FLOAT64:
                    {
                        double? f64 = ConvertToDoubleNullable(value);

                        if (f64 != null)
                            result = (f64 >= Double.MinValue && f64 <= Double.MaxValue);
                        else
                            result = false;
                        defaultValue = result ? value : "0";
                        break;
                    }

                case OpcTag.OpcTagDataTypes.DATA:// databyte-array
                    {
                        defaultValue = value;
                        result = true;
                        break;
                    }

                case OpcTag.OpcTagDataTypes.STRUCT:
                    {
                        defaultValue = value;
                        // STRUCT returns directly instead of breaking, with the same outcome as
                        // the other accepting branches.
                        return true;

                    }
                case OpcTag.OpcTagDataTypes.DATE://DATE
                    {
                        DateTime temp;
                        // DATE is checked as a date string here, not as a long as in the first
                        // overload. A rejected value is replaced by today's date in the current
                        // culture's short format, so the fallback changes from day to day.
                        result = DateTime.TryParse(value, out temp);
                        defaultValue = result ? value : DateTime.Now.ToShortDateString();

                        break;

                    }


                // NO_DATATYPE and unknown types return false but keep defaultValue equal to the
                // input, since no fallback is assigned.
                case OpcTag.OpcTagDataTypes.NO_DATATYPE:
                    {
                        result = false;
                        break;
                    }
                default:
                    {
                        result = false;
                        break;
                    }
            }
            return result;
        }

        public static bool CheckValue(PviProcessObject.PviVarDataTypes varDataType, string value)
        {
            // Null or empty text is accepted for every PVI type before the switch runs, including
            // types without a case. This differs from the OPC overloads, where an empty string
            // fails numeric parsing.
            if (value == null || value.Equals("")) return true;

            switch (varDataType)
            {

                case PviProcessObject.PviVarDataTypes.vt_string:
                    {
                        return true;
                    }
                case PviProcessObject.PviVarDataTypes.vt_boolean:
                    {
                        // As with OPC BOOLEAN, any non-empty text is accepted.
                        bool con = GetBoolFromString(value);
                        return true;
                    }
                case PviProcessObject.PviVarDataTypes.vt_u8:
                    {

                        int? ui8 = ConvertToIntNullable(value);

                        if (ui8 != null)
                        {
                            // Same 0 to 255 range as UINT8; the ranges of the remaining integer
                            // cases mirror their OPC counterparts.
                            if (ui8 >= 0 && ui8 < 256)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }

                    }
                case PviProcessObject.PviVarDataTypes.vt_i8:
                    {

                        int? i8 = ConvertToIntNullable(value);
                        if (i8 != null)
                        {
                            if (i8 >= -128 && i8 < 128)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }

                    }
                case PviProcessObject.PviVarDataTypes.vt_u16:
                    {

                        int? ui16 = ConvertToIntNullable(value);
                        if (ui16 != null)
                        {
                            if (ui16 >= 0 && ui16 <= 65535)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else { return false; }

                    }
                case PviProcessObject.PviVarDataTypes.vt_i16:
                    {
                        int? i16 = ConvertToIntNullable(value);

                        if (i16 != null)
                        {
                            if (i16 >= -32768 && i16 <= 32767)
                            {

                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }


                    }
                case PviProcessObject.PviVarDataTypes.vt_i32:
                    {
                        int? i32 = ConvertToIntNullable(value);
                        if (i32 != null)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    }
                case PviProcessObject.PviVarDataTypes.vt_u32:
                    {
                        // 4,294,967,295 makes problems -> long 

                        long? ui32 = ConvertToLongNullable(value);
                        // vt_u32 uses the same long-based 0 to 4294967295 check as UINT32.
                        return (ui32 != null && (ui32 <= 4294967295) && ui32 >= 0);

                    }



                case PviProcessObject.PviVarDataTypes.vt_f32:
                    {

                        double? f32 = ConvertToDoubleNullable(value);
                        if (f32 != null)
                        {
                            // Same single-precision bound as FLOAT32.
                            if (f32 <= 3.402823466E+38f && f32 >= -3.402823466E+38f)
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }

                    }
                case PviProcessObject.PviVarDataTypes.vt_f64:
                    {
                        double? f64 = ConvertToDoubleNullable(value);

                        if (f64 != null)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    }

                case PviProcessObject.PviVarDataTypes.vt_data:// databyte-array
                    {
                        return true;
                    }

                case PviProcessObject.PviVarDataTypes.vt_struct:
                    {
                        return true;

                    }
                case PviProcessObject.PviVarDataTypes.vt_dt:
                    {
                        // 3.5.5.3 (all bits set) corresponds somehow to the date 2001/1/1. All lower numbers are recognised as invalid numbers dt
                        // Real dt is equal to seconds since 1970/1/1

                        long? temp = ConvertToLongNullable(value);
                        // vt_dt only needs to parse as a long, as OPC DATE does in the first
                        // overload.
                        if (temp != null)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                case PviProcessObject.PviVarDataTypes.vt_time:
                    {
                        // vt_time has no OPC counterpart here and is accepted whenever the text
                        // parses as a long.
                        long? temp = ConvertToLongNullable(value);
                        if (temp != null)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                default:
                    {
                        // Unknown PVI types are rejected, but only for non-empty text, because
                        // empty text has already returned true.
                        return false;
                    }
            }

        }

        // Clips a string, if the char c is in the string exactly count times.
        // Returns the clipped string, so BeginString ("Hello", 'l', 2) will result "Hel"
        // I.E. the original string will be clipped before the second occurrence of l.

        public static int IndexOf(string str, char c, int count)
        {
            // Walks the string one occurrence of c at a time, keeping the last found index in ret
            // and counting passes in i. The index of the count-th occurrence is returned only when
            // c occurs exactly count times; otherwise the result is -1.
            int ret = -1;
            int temp = -1;
            int start = 0;
            int i = 0;
            int length = str.Length;

            while (start < length)
            {
                i++;
                temp = str.IndexOf(c, start);
                // A failed search adds one extra pass, so exactly count occurrences show up as i
                // == count + 1. For example, "Hello", 'l', 2 finds 2 and 3, fails on the third
                // pass and returns 3, while count 1 gives -1 because there are two l's.
                if (temp < 0)
                {
                    if (i == count + 1) return ret;
                    else return -1;
                }
                ret = temp;
                start = temp + 1;
            }
            // The loop also ends without a failed search when c is the last character, and then
            // the pass count equals count: "all", 'l', 2 returns 2. A count of 0 never matches and
            // gives -1, and a null str throws on Length.
            if (i == count) return ret;
            return -1;
        }

        public static string BeginString(string str, char c, int count)
        {
            int index = IndexOf(str, c, count);


            // Returns the text before the count-th occurrence, or null when IndexOf reports -1. So
            // "Hello", 'l', 2 gives "Hel" but "Hello", 'l', 1 gives null.
            return index >= 0 ? str.Substring(0, index) : null;
        }

        /// <summary>
        /// Returns the substring of the Systemname of the project
        /// </summary>
        /// <param name="n"></param>
        /// <returns>Substring</returns>
        public static string GetSlashedString(string str, int n)
        {
            // n must be from 1 to str.Length - 1; outside that range the empty string is returned,
            // and a null str throws.
            if (n > 0 && n <= str.Length - 1)
            {
                int check = 0;
                int pos = -1;
                // Each pass searches from just after the previous slash, so after n passes pos
                // holds the index of the n-th '/'. A missing slash stops the loop early with pos
                // at -1.
                for (int i = 0; i < n; i++, check = pos + 1)
                {
                    pos = str.IndexOf("/", check);
                    if (pos < 0)
                    {
                        break;
                    }
                }

                // Returns the text before the n-th slash: "a/b/c" gives "a/b" with n 2 and "a"
                // with n 1. With n 3 there is no third slash and the empty string results, as it
                // also does for a leading slash with n 1.
                if (pos >= 0)
                {
                    // pos now includes the last index of the string we need  
                    return str.Substring(0, pos);
                }
            }
            return "";
        }

        public static bool SetXmlAttribute
          (string Name, string Value, XmlNode Node, XmlDocument xmlDoc)
        {
            try
            {
                // Updates the named attribute in place if the node already has it; otherwise the
                // attribute is created through xmlDoc and appended. Either way the node ends up
                // carrying Value under Name.
                XmlAttribute att = Node.Attributes[Name];
                if (att != null)
                {
                    att.Value = Value;
                }
                else
                {
                    // xmlDoc must be the document that owns Node, since Append rejects an
                    // attribute created by another document.
                    att = xmlDoc.CreateAttribute(Name);
                    att.Value = Value;
                    Node.Attributes.Append(att);
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception, for example from a node whose Attributes is null because it is
                // not an element, is reported only as false, with no detail.
                return false;
            }

        }
    }
}
