/*
 * Converts values read from OPC items into display strings and parses typed-in strings back into
 * typed values for writing. FormatValue chooses a formatter from the DataType flags and from the
 * NumericFormat or BooleanFormat entries of a ViewPropertyCollection, and walks arrays element by
 * element. NumericToFormat and BooleanToFormat produce prefixed or quoted notations such as 8#,
 * 16#, 2# and '...'. ParseValue goes the other way: it trims the input and picks a branch from the
 * same DataType flags. For numbers it tries the binary, octal, decimal, hexadecimal and
 * quoted-string parsers in turn, and these accept the layouts the formatters emit. GetBaseType
 * maps array types to their element type, and a static mutex is exposed for callers to share.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Collections;
using System.Text;
using System.Windows.Forms;

namespace VALVINOR.OPC.Monitor.Auxiliaries
{
  /// <summary>
  /// This is the static common class.
  /// </summary>
  public static class Common
  {
    #region Methods
    /// <summary>
    /// Converts the numeric values depending on the required data format into a string type.
    /// </summary>
    /// <param name="value">The current value.</param>
    /// <param name="format">The desired number format.</param>
    /// <returns>The value with the specified number format.</returns>
    public static string NumericToFormat(object value, Enums.NumericFormat format)
    {
      StringBuilder sb = new StringBuilder();
      byte[] bytes = null;
      // The full runtime type name drives both switches below. A null value throws a
      // NullReferenceException here, so callers must pass a non-null value, as FormatValue does.
      string type = value.GetType().ToString();

      // Decimal is handled for any type, including non-integers, before the type name is examined
      // at all.
      if (format == Enums.NumericFormat.Decimal)
        return value.ToString();

      // Octal output is the prefix followed by the digits of the value's bit pattern at its own
      // width. A type not listed in the switch yields just "8#".
      if (format == Enums.NumericFormat.Octal)
      {
        sb.Append("8#");
        switch (type)
        {
          case "System.Byte":
            sb.Append(Convert.ToString(Convert.ToByte(value), 8));
            break;
          case "System.SByte":
            // The cast to byte keeps the 8-bit pattern, so SByte -1 becomes 255 and prints as
            // "8#377", which CheckOctalInputString reads back as -1 for a signed one-byte type.
            sb.Append(Convert.ToString((byte)Convert.ToSByte(value), 8));
            break;
          case "System.UInt16":
            // The unchecked cast keeps all 16 bits: UInt16 65535 becomes Int16 -1, which
            // Convert.ToString prints in base 8 as "177777".
            sb.Append(Convert.ToString((Int16)Convert.ToUInt16(value), 8));
            break;
          case "System.Int16":
            sb.Append(Convert.ToString((Int16)Convert.ToInt16(value), 8));
            break;
          case "System.UInt32":
            sb.Append(Convert.ToString((Int32)Convert.ToUInt32(value), 8));
            break;
          case "System.Int32":
            sb.Append(Convert.ToString((Int32)Convert.ToInt32(value), 8));
            break;
          case "System.UInt64":
            // UInt64 values above Int64.MaxValue turn negative after the cast, and their 64-bit
            // pattern is printed as 22 octal digits.
            sb.Append(Convert.ToString((Int64)Convert.ToUInt64(value), 8));
            break;
          case "System.Int64":
            sb.Append(Convert.ToString((Int64)Convert.ToInt64(value), 8));
            break;
        }
        return sb.ToString();
      }

      // The remaining formats work on the raw bytes from BitConverter, which come in machine byte
      // order. That is least significant first on little-endian machines, so the loops below run
      // from the highest index down to print the most significant byte first. Non-integer types
      // return an empty string.
      switch (type)
      {
        case "System.Byte":
          bytes = new byte[1];
          bytes[0] = Convert.ToByte(value);
          break;
        case "System.SByte":
          bytes = new byte[1];
          bytes[0] = (byte)Convert.ToSByte(value);
          break;
        case "System.UInt16":
          bytes = BitConverter.GetBytes((UInt16)Convert.ToUInt16(value));
          break;
        case "System.Int16":
          bytes = BitConverter.GetBytes((Int16)Convert.ToInt16(value));
          break;
        case "System.UInt32":
          bytes = BitConverter.GetBytes((UInt32)Convert.ToUInt32(value));
          break;
        case "System.Int32":
          bytes = BitConverter.GetBytes((Int32)Convert.ToInt32(value));
          break;
        case "System.UInt64":
          bytes = BitConverter.GetBytes((UInt64)Convert.ToUInt64(value));
          break;
        case "System.Int64":
          bytes = BitConverter.GetBytes((Int64)Convert.ToInt64(value));
          break;
        default:
          return "";
      }
      switch (format)
      {
        // Each byte becomes the character with that code point, so Int16 0x4142 (bytes 42, 41)
        // gives "'AB'". Zero bytes are then removed, so a value of 0 prints as "''".
        case Enums.NumericFormat.String:
          sb.Append("'");
          for (int i = bytes.GetUpperBound(0); i >= 0; i--)
          {
            sb.Append(Char.ConvertFromUtf32(bytes[i]));
          }
          sb.Append("'");
          sb.Replace("\0", "");
          break;
        case Enums.NumericFormat.Hexadecimal:
          // Hex digits are uppercase, and an underscore follows each even, nonzero index, so four
          // digits form a group. Int32 0x12345678 gives bytes 78,56,34,12 and prints
          // "16#1234_5678". An Int64 prints "16#xxxx_xxxx_xxxx_xxxx", the layout
          // CheckHexadecimalInputString expects.
          sb.Append("16#");
          for (int i = bytes.GetUpperBound(0); i >= 0; i--)
          {
            sb.Append(bytes[i].ToString("x2").ToUpper());
            if (i > 0 && (i % 2 == 0))
              sb.Append("_");
          }
          break;
        case Enums.NumericFormat.Binary:
          sb.Append("2#");
          // In a BitArray, bit 0 is the lowest bit of bytes[0], so counting down from the top
          // prints the most significant bit first.
          BitArray ba = new BitArray(bytes);
          for (int i = ba.Length - 1; i >= 0; i--)
          {
            if (ba[i] == true)
              sb.Append("1");
            else
              sb.Append("0");
            // An underscore after each group of four bits gives, for a Byte of 10, "2#0000_1010",
            // which matches the layout CheckBinaryInputString parses.
            if (i > 0 && (i % 4 == 0))
              sb.Append("_");
          }
          break;
      }
      return sb.ToString();
    }

    /// <summary>
    /// Converts the booleon values depending on the required data format into a string type.
    /// </summary>
    /// <param name="value">The current value.</param>
    /// <param name="format">The desired boolean format.</param>
    /// <returns>The value with the specified boolean format.</returns>
    public static string BooleanToFormat(bool value, Enums.BooleanFormat format)
    {
      // "Binary" prints TRUE/FALSE, and "String" prints the one-byte quoted forms. These are the
      // spellings ParseValue accepts in its Boolean branch. Any other enum value falls through to
      // an empty string.
      switch (format)
      {
        case Enums.BooleanFormat.Binary:
          if (value == true)
            return "TRUE";
          else
            return "FALSE";
        case Enums.BooleanFormat.Decimal:
          if (value == true)
            return "1";
          else
            return "0";
        case Enums.BooleanFormat.String:
          if (value == true)
            return "'$01'";
          else
            return "''";
      }
      return "";
    }

    /// <summary>
    /// Converts the other values depending on the required data format into a string type.
    /// </summary>
    /// <param name="value">The current value.</param>
    /// <param name="dataType">The desired data type format.</param>
    /// <returns>The value with the specified data type format.</returns>
    public static string OtherToFormat(object value, DataType dataType)
    {
      // Float and text values use plain ToString, which follows the current culture.
      if (dataType.IsFloat == true)
        return value.ToString();
      else if (dataType.IsText == true)
        return value.ToString();
      else if (dataType.IsDate == true)
      {
        // Dates are shown as time then date, for example "14:05:09 03.02.2011", in the current
        // culture's long-time and short-date patterns.
        DateTime dt = Convert.ToDateTime(value);
        return dt.ToLongTimeString() + " " + dt.ToShortDateString();
      }
      return value.ToString();
    }

    /// <summary>
    /// Forms the current value depending on the supplied types into string.
    /// </summary>
    /// <param name="value">The current value.</param>
    /// <param name="dataType">The data type object.</param>
    /// <param name="properties">The properties collection.</param>
    /// <returns>the converted current value as string</returns>
    public static string FormatValue(object value, DataType dataType, ViewPropertyCollection properties)
    {
      // A missing value, data type or property collection gives an empty string instead of an
      // exception.
      if (value == null || dataType == null || properties == null)
        return "";

      string curValue = "";

      if (dataType.IsArray == true)
      {
        // When the data type reports an array, the value is expected to be an Array. Its bounds
        // are read directly below, so any other value would throw there.
        Array array = value as Array;

        int l = array.GetLowerBound(0);
        // The header shows the bounds, then the elements in braces. An Int32 array {1,2,3} in
        // decimal reads "0...2   {1, 2, 3}", and an empty zero-based array reads "0...-1   {}".
        curValue = l.ToString() + "..." + array.GetUpperBound(0).ToString() + "   {";

        // Defaults used when the collection has no format entry: plain decimal numbers and
        // TRUE/FALSE booleans.
        Enums.NumericFormat usedNumericFormat = Enums.NumericFormat.Decimal;
        Enums.BooleanFormat usedBooleanFormat = Enums.BooleanFormat.Binary;
        
        if (dataType.IsNumeric == true)
        {
          if (properties.Contains("NumericFormat") == true)
            usedNumericFormat = (Enums.NumericFormat)properties["NumericFormat"].Value;

          for (int i = array.GetLowerBound(0); i <= array.GetUpperBound(0); i++)
          {
            // A separator goes before every element except the first, whose predecessor is the
            // opening brace.
            if (!curValue.EndsWith("{")) 
              curValue = curValue + ", ";

            curValue = curValue + NumericToFormat(array.GetValue(i), usedNumericFormat);
          }
        }
        else if (dataType.IsBool == true)
        {
          if (properties.Contains("BooleanFormat") == true)
            usedBooleanFormat = (Enums.BooleanFormat)properties["BooleanFormat"].Value;

          for (int i = array.GetLowerBound(0); i <= array.GetUpperBound(0); i++)
          {
            if (!curValue.EndsWith("{"))  
              curValue = curValue + ", ";

            curValue = curValue + BooleanToFormat((bool)array.GetValue(i), usedBooleanFormat);
          }
        }
        else
        {
          // Elements that are neither numeric nor boolean are formatted with the array's own
          // DataType, so a date array shows each element as a date.
          for (int i = array.GetLowerBound(0); i <= array.GetUpperBound(0); i++)
          {
            if (!curValue.EndsWith("{")) 
              curValue = curValue + ", ";

            curValue = curValue + OtherToFormat(array.GetValue(i), dataType);
          }
        }
        curValue = curValue + "}";

      }
      else if (dataType.IsNumeric == true)
      {
        Enums.NumericFormat usedNumericFormat = Enums.NumericFormat.Decimal;
        if (properties.Contains("NumericFormat") == true)
          usedNumericFormat = (Enums.NumericFormat)properties["NumericFormat"].Value;
        curValue = NumericToFormat(value, usedNumericFormat);
      }
      else if (dataType.IsBool == true)
      {
        // A direct unboxing cast, so a non-array boolean item must carry a boxed bool.
        bool boolCurValue = (bool)value;
        Enums.BooleanFormat usedBooleanFormat = Enums.BooleanFormat.Binary;
        if (properties.Contains("BooleanFormat") == true)
          usedBooleanFormat = (Enums.BooleanFormat)properties["BooleanFormat"].Value;
        curValue = BooleanToFormat(boolCurValue, usedBooleanFormat);
      }
      else
      {
        curValue = OtherToFormat(value, dataType);
      }

      return curValue;
    }

    #region CheckInputString
    /// <summary>
    /// Converts the binary string into an object type.
    /// </summary>
    /// <param name="InputValue">The input string in binary.</param>
    /// <param name="Length">The length of type.</param>
    /// <param name="IsSigned">The signed property of the type.</param>
    /// <returns>The object type.</returns>
    public static object CheckBinaryInputString(
      string InputValue,
      int Length,
      bool IsSigned)
    {
      // Expected layout: "2#", then 1, 2, 4 or 8 bytes. Each byte is written as two four-digit
      // groups joined by "_", and bytes are also joined by "_". A Byte of 10 is "2#0000_1010".
      // Bytes 3-4 and bytes 5-8 are separate optional blocks.
      StringBuilder commonSyntax = new StringBuilder(
          @"^2#(?<byte1>(?<group1>[01]{4}){1}_(?<group2>[01]{4}){1})");
      commonSyntax.Append(
          @"(?<byte2>_(?<group3>[01]{4}){1}_(?<group4>[01]{4}){1}){0,1}");
      commonSyntax.Append(
          @"(?<bit16to63>(?<bit16to31>(?<byte3>_(?<group5>[01]{4}){1}_(?<group6>[01]{4}){1}){1}");
      commonSyntax.Append(
          @"_(?<byte4>(?<group7>[01]{4}){1}_(?<group8>[01]{4}){1}){1}){0,1}");
      commonSyntax.Append(
          @"(?<bit32to63>(?<byte5>_(?<group9>[01]{4}){1}_(?<group10>[01]{4}){1}){1}");
      commonSyntax.Append(
          @"(?<byte6>_(?<group11>[01]{4}){1}_(?<group12>[01]{4}){1}){1}");
      commonSyntax.Append(
          @"(?<byte7>_(?<group13>[01]{4}){1}_(?<group14>[01]{4}){1}){1}");
      commonSyntax.Append(
          @"(?<byte8>_(?<group15>[01]{4}){1}_(?<group16>[01]{4}){1}){1}){0,1})\Z");

      Match m = Regex.Match(InputValue, commonSyntax.ToString());

      // A null result tells ParseValue that the text is not in binary notation, so it can try the
      // next parser.
      if (m.Success == false)
        return null;

      string number = "";

      string group1 = m.Groups["group1"].Value;
      string group2 = m.Groups["group2"].Value;
      string group3 = m.Groups["group3"].Value;
      string group4 = m.Groups["group4"].Value;
      string group5 = m.Groups["group5"].Value;
      string group6 = m.Groups["group6"].Value;
      string group7 = m.Groups["group7"].Value;
      string group8 = m.Groups["group8"].Value;
      string group9 = m.Groups["group9"].Value;
      string group10 = m.Groups["group10"].Value;
      string group11 = m.Groups["group11"].Value;
      string group12 = m.Groups["group12"].Value;
      string group13 = m.Groups["group13"].Value;
      string group14 = m.Groups["group14"].Value;
      string group15 = m.Groups["group15"].Value;
      string group16 = m.Groups["group16"].Value;

      try
      {
        switch (Length)
        {
          // Each width requires the groups of its last byte and rejects any groups beyond it.
          // Convert with base 2 reads the bits as two's complement, so "2#1111_1111" gives SByte
          // -1 and Byte 255.
          case 1:
            if (group1 != "" && group3 == "")
            {
              number = group1 + group2;
              if (IsSigned)
                return Convert.ToSByte(number, 2);
              else
                return Convert.ToByte(number, 2);
            }
            throw new Exception("Binary string out of range.");
          case 2:
            if (group3 != "" && group5 == "")
            {
              // For Length 2, "2#0000_0001_0000_0000" concatenates to "0000000100000000", which is
              // 256.
              number = group1 + group2 + group3 + group4;
              if (IsSigned)
                return Convert.ToInt16(number, 2);
              else
                return Convert.ToUInt16(number, 2);
            }
            throw new Exception("Binary string out of range.");
          case 4:
            if (group5 != "" && group9 == "")
            {
              number = group1 + group2 + group3 + group4 +
                group5 + group6 + group7 + group8;
              if (IsSigned)
                return Convert.ToInt32(number, 2);
              else
                return Convert.ToUInt32(number, 2);
            }
            throw new Exception("Binary string out of range.");
          case 8:
            if (group9 != "")
            {
              number = group1 + group2 + group3 + group4 +
                group5 + group6 + group7 + group8 +
                group9 + group10 + group11 + group12 +
                group13 + group14 + group15 + group16;
              if (IsSigned)
                return Convert.ToInt64(number, 2);
              else
                return Convert.ToUInt64(number, 2);
            }
            throw new Exception("Binary string out of range.");
        }
      }
      catch
      {
        throw new Exception("Binary string out of range.");
      }
      // Reached only for a Length other than 1, 2, 4 or 8. The null lets ParseValue continue with
      // the next notation.
      return null;
    }

    /// <summary>
    /// Converts the octal string into an object type.
    /// </summary>
    /// <param name="InputValue">The input string in octal.</param>
    /// <param name="Length">The length of type.</param>
    /// <param name="IsSigned">The signed property of the type.</param>
    /// <returns>The object type.</returns>
    public static object CheckOctalInputString(
      string InputValue,
      int Length,
      bool IsSigned)
    {
      // Accepts "8#" followed by at least one octal digit, with no grouping.
      StringBuilder commonSyntax = new StringBuilder(@"^8#(?<number>[0-7]+)\Z");

      Match m = Regex.Match(InputValue, commonSyntax.ToString());

      if (m.Success == false)
        return null;

      string number = m.Groups["number"].Value;

      if (number == "") return null;

      try
      {
        switch (Length)
        {
          // Base-8 conversion allows the full unsigned bit range of each width. "8#377" gives
          // SByte -1 or Byte 255, while "8#400" overflows a byte and ends up as the range
          // exception below.
          case 1:
            if (IsSigned)
              return Convert.ToSByte(number, 8);
            else
              return Convert.ToByte(number, 8);
          case 2:
            if (IsSigned)
              return Convert.ToInt16(number, 8);
            else
              return Convert.ToUInt16(number, 8);
          case 4:
            if (IsSigned)
              return Convert.ToInt32(number, 8);
            else
              return Convert.ToUInt32(number, 8);
          case 8:
            if (IsSigned)
              return Convert.ToInt64(number, 8);
            else
              return Convert.ToUInt64(number, 8);
        }
      }
      catch
      {
        throw new Exception("Octal string out of range.");
      }
      return null;
    }

    /// <summary>
    /// Converts the decimal string into an object type.
    /// </summary>
    /// <param name="InputValue">The input string in decimal.</param>
    /// <param name="Length">The length of type.</param>
    /// <param name="IsSigned">The signed property of the type.</param>
    /// <returns>The object type.</returns>
    public static object CheckDecimalInputString(
      string InputValue,
      int Length,
      bool IsSigned)
    {
      // An optional minus sign and digits only. Prefixed forms such as "16#..." never match here,
      // so they reach their own parser.
      StringBuilder commonSyntax = new StringBuilder(@"^[-]?\d+$");

      Match m = Regex.Match(InputValue, commonSyntax.ToString());

      if (m.Success == false)
        return null;

      try
      {
        switch (Length)
        {
          // Plain decimal conversion checks the signed or unsigned range directly: "-1" as Byte or
          // "128" as SByte overflows and is rethrown as a range error.
          case 1:
            if (IsSigned)
              return Convert.ToSByte(InputValue);
            else
              return Convert.ToByte(InputValue);
          case 2:
            if (IsSigned)
              return Convert.ToInt16(InputValue);
            else
              return Convert.ToUInt16(InputValue);
          case 4:
            if (IsSigned)
              return Convert.ToInt32(InputValue);
            else
              return Convert.ToUInt32(InputValue);
          case 8:
            if (IsSigned)
              return Convert.ToInt64(InputValue);
            else
              return Convert.ToUInt64(InputValue);
        }
      }
      catch
      {
        throw new Exception("Decimal input string out of range.");
      }
      return null;
    }

    /// <summary>
    /// Converts the hexadecimal string into an object type.
    /// </summary>
    /// <param name="InputValue">The input string in hexadecimal.</param>
    /// <param name="Length">The length of type.</param>
    /// <param name="IsSigned">The signed property of the type.</param>
    /// <returns>The object type.</returns>
    public static object CheckHexadecimalInputString(
      string InputValue,
      int Length,
      bool IsSigned)
    {
      // Expected layout: "16#" followed by two or four hex digits, then an optional "_xxxx" block
      // (bytes 3-4) and an optional "_xxxx_xxxx" block (bytes 5-8). This mirrors the grouping
      // NumericToFormat emits, for example "16#1234_5678".
      StringBuilder commonSyntax = new StringBuilder(@"^16#(?<byte1>[0-9a-fA-F]{2}){1}");
      commonSyntax.Append(@"(?<byte2>[0-9a-fA-F]{2}){0,1}");
      commonSyntax.Append(@"(?<bit16to31>_(?<byte3>[0-9a-fA-F]{2})");
      commonSyntax.Append(@"(?<byte4>[0-9a-fA-F]{2})){0,1}");
      commonSyntax.Append(@"(?<bit32to63>_(?<byte5>[0-9a-fA-F]{2})");
      commonSyntax.Append(@"(?<byte6>[0-9a-fA-F]{2})_");
      commonSyntax.Append(@"(?<byte7>[0-9a-fA-F]{2})");
      commonSyntax.Append(@"(?<byte8>[0-9a-fA-F]{2})){0,1}\Z");

      Match m = Regex.Match(InputValue, commonSyntax.ToString());

      if (m.Success == false)
        return null;

      // Upper bytes are only read when every lower block matched: bytes 3-4 need bit16to31, and
      // bytes 5-8 need both bit16to31 and bit32to63. Otherwise they stay empty.
      bool bit16to63 = (m.Groups["bit16to31"].Value != "") ? true : false;
      bool bit32to63 = (m.Groups["bit16to31"].Value != "" &&
        m.Groups["bit32to63"].Value != "") ? true : false;


      string number = "";

      string byte1 = m.Groups["byte1"].Value;
      string byte2 = m.Groups["byte2"].Value;
      string byte3 = "";
      string byte4 = "";
      string byte5 = "";
      string byte6 = "";
      string byte7 = "";
      string byte8 = "";

      if (bit16to63)
      {
        byte3 = m.Groups["byte3"].Value;
        byte4 = m.Groups["byte4"].Value;

        if (bit32to63)
        {
          byte5 = m.Groups["byte5"].Value;
          byte6 = m.Groups["byte6"].Value;
          byte7 = m.Groups["byte7"].Value;
          byte8 = m.Groups["byte8"].Value;
        }
      }

      try
      {
        switch (Length)
        {
          // Each width requires its last byte present and the next one absent. "16#FF" gives SByte
          // -1 or Byte 255, and "16#1234_5678" for Length 4 gives 0x12345678 = 305419896.
          case 1:
            if (byte1 != "" && byte2 == "")
            {
              number = byte1;
              if (IsSigned)
                return Convert.ToSByte(number, 16);
              else
                return Convert.ToByte(number, 16);
            }
            throw new Exception("Hexadecimal input string out of range.");
          case 2:
            if (byte2 != "" && byte3 == "")
            {
              number = byte1 + byte2;
              if (IsSigned)
                return Convert.ToInt16(number, 16);
              else
                return Convert.ToUInt16(number, 16);
            }
            throw new Exception("Hexadecimal input string out of range.");
          case 4:
            if (byte3 != "" && byte5 == "")
            {
              number = byte1 + byte2 + byte3 + byte4;
              if (IsSigned)
                return Convert.ToInt32(number, 16);
              else
                return Convert.ToUInt32(number, 16);
            }
            throw new Exception("Hexadecimal input string out of range.");
          case 8:
            if (byte5 != "")
            {
              number = byte1 + byte2 + byte3 + byte4 +
                byte5 + byte6 + byte7 + byte8;
              if (IsSigned)
                return Convert.ToInt64(number, 16);
              else
                return Convert.ToUInt64(number, 16);
            }
            throw new Exception("Hexadecimal input string out of range.");
        }
      }
      catch
      {
        throw new Exception("Hexadecimal input string out of range.");
      }
      return null;
    }

    /// <summary>
    /// Converts the string string into an object type.
    /// </summary>
    /// <param name="InputValue">The input string in binary.</param>
    /// <param name="Length">The length of type.</param>
    /// <param name="IsSigned">The signed property of the type.</param>
    /// <returns>The object type.</returns>
    public static object CheckStringInputString(
      string InputValue,
      int Length,
      bool IsSigned)
    {
      // Only text enclosed in single quotes counts as the quoted notation. Empty quotes return the
      // string "0" and not a number.
      if (!InputValue.StartsWith("'") || !InputValue.EndsWith("'")) return null;
      if (InputValue.Length == 2) return "0";

      string valueInString = InputValue.Substring(1, InputValue.Length - 2);

      ASCIIEncoding te = new ASCIIEncoding();
      // ASCIIEncoding replaces characters above 127 with '?', so only ASCII content is read as its
      // own code.
      byte[] bytes = te.GetBytes(valueInString);
      string number = "";
      // Each character becomes two hex digits, the first character being the most significant.
      // "'AB'" gives "4142", which is 16706 for Length 2 and reverses the String format of
      // NumericToFormat. Too many characters for the width overflow and are rethrown as a range
      // error.
      for (int i = 0; i <= bytes.GetUpperBound(0); i++)
      {
        number = number + bytes[i].ToString("x2");
      }
      try
      {
        switch (Length)
        {
          case 1:
            if (IsSigned)
              return Convert.ToSByte(number, 16);
            else
              return Convert.ToByte(number, 16);
          case 2:
            if (IsSigned)
              return Convert.ToInt16(number, 16);
            else
              return Convert.ToUInt16(number, 16);
          case 4:
            if (IsSigned)
              return Convert.ToInt32(number, 16);
            else
              return Convert.ToUInt32(number, 16);
          case 8:
            if (IsSigned)
              return Convert.ToInt64(number, 16);
            else
              return Convert.ToUInt64(number, 16);
        }
      }
      catch
      {
        throw new Exception("String input string out of range.");
      }
      return null;
    }
    #endregion

    /// <summary>
    /// Parses a new value due to the OPC data format.
    /// </summary>
    /// <param name="NewValue">The new value which is ready to write.</param>
    /// <param name="item">The item which has been current supplied.</param>
    /// <returns>True is the new value has been parsed or False is not.</returns>
    public static object ParseValue(string NewValue, IItem item)
    {
      // The item is required, but its DataType may be null, in which case the trimmed text is
      // passed through unchanged.
      if (item == null)
        throw new Exception("Item not correctly initialized.");

      // Trimming happens before the emptiness check, so whitespace-only input is rejected as
      // empty.
      NewValue = NewValue.Trim();
      
      if (NewValue == null || NewValue == string.Empty)
        throw new Exception("Empty input value supplied.");

      if (item.DataType == null) 
        return NewValue;

      #region Numeric
      // Every parser returns null when its notation does not match, so the next one is tried. A
      // matching notation with an out-of-range value throws and ends the chain. Text that fits
      // none of them reaches the final exception.
      if (item.DataType.IsNumeric == true)
      {
        object number;
 
        number = CheckBinaryInputString(NewValue, item.DataType.Length, item.DataType.IsSigned);
        if (number != null)
          return number;

        number = CheckOctalInputString(NewValue, item.DataType.Length, item.DataType.IsSigned);
        if (number != null)
          return number;

        number = CheckDecimalInputString(NewValue, item.DataType.Length, item.DataType.IsSigned);
        if (number != null)
          return number;

        number = CheckHexadecimalInputString(NewValue, item.DataType.Length, item.DataType.IsSigned);
        if (number != null)
          return number;

        number = CheckStringInputString(NewValue, item.DataType.Length, item.DataType.IsSigned);
        if (number != null)
          return number;

        throw new Exception("Numeric input string could not be parsed.");
      }
      #endregion

      #region Boolean
      else if (item.DataType.IsBool == true)
      {
        // "TRUE" and "FALSE" are compared case-insensitively. The other accepted spellings are
        // exactly the "Decimal" and "String" outputs of BooleanToFormat.
        if (NewValue.ToUpper() == "TRUE" || NewValue == "1" || NewValue == "'$01'")
          return true;
        else if (NewValue.ToUpper() == "FALSE" || NewValue == "0" || NewValue == "''")
          return false;

        throw new Exception("Boolean input string could not be parsed.");
      }
      #endregion

      #region Floating Point
      else if (item.DataType.IsFloat == true)
      {
        double number = 0;
        // The parse uses the current culture and serves only as validation: the trimmed text is
        // returned, not the parsed double.
        bool IsNumber = double.TryParse(NewValue, out number);

        if (IsNumber == true)
          return NewValue;

        throw new Exception("Floating point input string could not be parsed.");
      }
      #endregion

      #region Text
      else if (item.DataType.IsText == true)
      {
        return NewValue;
      }
      #endregion

      #region Date
      else if (item.DataType.IsDate == true )
      {
        DateTime date = new DateTime();
        // Unlike the float branch, a successfully parsed date is returned as a DateTime, read with
        // the current culture.
        bool IsDate = DateTime.TryParse(NewValue, out date);

        if (IsDate == true)
          return date;

        throw new Exception("Date/Time input string could not be parsed.");
      }
      #endregion

      // Data types with none of the checked flags set get the trimmed text back.
      return NewValue;
    }

    /// <summary>
    /// Returns the runtime type of a value, or the element type when the value is an array. It does
    /// this by dropping the trailing "[]" from the type name, so "System.Int32[]" resolves to
    /// System.Int32. Type.GetType without an assembly name finds only types in the core library or
    /// the calling assembly, and returns null for the rest.
    /// </summary>
    public static Type GetBaseType(object value)
    {
      if (value == null) return null;
      Type Ti = value.GetType();

      if (value is Array)
      {
        // Removing two characters takes off one array level, so a jagged "System.Int32[][]" yields
        // the System.Int32[] type.
        string s = Ti.FullName.Remove(Ti.FullName.Length - 2);
        Ti = Type.GetType(s);
      }
      return Ti;
    }

    public static Type GetBaseType(Type value)
    {
      if (value == null) return null;

      // Same name-trimming rule as the object overload, applied to a Type that is already known.
      // Non-array types are returned unchanged.
      if (value.IsArray)
      {
        string s = value.FullName.Remove(value.FullName.Length - 2);
        return Type.GetType(s);
      }
      return value;
    }

    #endregion

    #region Variables
    /// <summary>
    /// An unnamed mutex created without initial ownership, so it coordinates threads only within
    /// this process. Any caller may take it through WaitOne and must release it from the same
    /// thread.
    /// </summary>
    public static Mutex _mutex = new Mutex();
    #endregion
  }
}
