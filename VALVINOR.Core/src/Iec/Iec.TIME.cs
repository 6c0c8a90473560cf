using System;
using System.Collections;
using System.Text;
using System.Globalization;
using VALVINOR.Core.Iec.Resources;
using VALVINOR.Core;


namespace VALVINOR.Core.Iec
{
  //////////////////////////////////////////////////////////////////////////////

  /// <summary>
  /// The TIME datatype represents a duration. A time literal must be preceded by the prefix "TIME#".
  /// Value range = [TIME#-24d20h31m23s648ms..TIME#24d20h31m23s647ms]
  /// </summary>
  [System.ComponentModel.ImmutableObject(true)]
  public sealed class TIME : IecDataType<TIME, TimeSpan>
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    const string shortTypeTrefix = "T";


    /// <summary>
    /// Class constructor. Required for initializing static variables.
    /// </summary>
    static TIME()
    {
      // Name and LongName are both the type code text, so the long and short-type-name choice in
      // the formatters differs only where shortTypeTrefix is used instead of LongName.
      Name = VALVINOR.Core.IecTypeCode.TIME.ToString();
      LongName = VALVINOR.Core.IecTypeCode.TIME.ToString();
      Description = DatatypeDescriptions.TIME;
      IecTypeCode = VALVINOR.Core.IecTypeCode.TIME;
      // 24d20h31m23s647ms is 2147483647 ms, the Int32 maximum, so every TIME value fits the signed
      // 32-bit form used by the byte and numeric conversions.
      MaxValue = new TimeSpan(24, 20, 31, 23, 647);
      // The minimum is one millisecond further than the maximum, matching Int32.MinValue =
      // -2147483648 ms.
      MinValue = new TimeSpan(-24, -20, -31, -23, -648);
      // These strings are used only in out-of-range messages; keep them in step with MaxValue and
      // MinValue by hand.
      MaxValueString = "T#24d20h31m23s647ms";
      MinValueString = "T#-24d20h31m23s648ms";

      IsAnyReal = false;
      IsAnyInt = false;
      IsTime = true;
      IsAnyBit = false;
      IsAnyString = false;
      IsAnyDate = false;

      CanConvertToIecBinaryString = true;
      CanConvertToIecOctalString = true;
      CanConvertToIecDecimalString = true;
      CanConvertToIecHexadecimalString = true;
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// TIME constructor.
    /// </summary>
    /// <param name="value">Value.</param>
    public TIME(TimeSpan value) : base(value)
    {
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// TIME constructor for parsing of a time IEC string.
    /// </summary>
    /// <param name="value">IEC time string.</param>
    public TIME(string value) : base(value)
    {
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// TIME constructor for parsing from an integer.
    /// </summary>
    /// <param name="value">Integer value.</param>
    public TIME(Int32 value)
    {
      // Range is checked after conversion; any Int32 already lies in [MinValue..MaxValue], so the
      // check only guards changes to the bounds.
      TimeSpan convert = ConvertInt32ToTimeSpan(value);

      if (convert < MinValue || convert > MaxValue)
      {
        throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException,
          "value", TIME.MinValueString, TIME.MaxValueString));
      }

      // This constructor calls no base constructor with a value, so Value is assigned directly
      // here.
      this.Value = convert;
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// TIME constructor for parsing from a signed int (Int32) byte array.
    /// </summary>
    /// <param name="value">4 byte array.</param>
    public TIME(byte[] value)
      : base(ConvertInt32ToTimeSpan(BitConverter.ToInt32(value, 0)))
    {
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts the current <see cref="IecDataType&lt;TIME, TimeSpan&gt;.Value"/> to a IEC binary string with or without signedness.
    /// </summary>
    /// <param name="withSign">True, if output should contain signedness identifiers (e.g. "2#--", "-2#", "2#+-", "+2#"), else False.</param>
    /// <param name="withUnderscores">True, if output should contain underscores for grouping decimal places, else False.</param>
    /// <returns>IEC binary string.</returns>
    public override string ToIecBinaryString(bool withSign, bool withUnderscores)
    {
      StringBuilder valueString = new StringBuilder();

      if (this.hasTypeDefinition)
      {
        valueString.AppendFormat("{0}#", (this.longTypeFormat ? TIME.LongName : TIME.shortTypeTrefix));
      }

      string intString;
      // The value is rendered as a 32-bit millisecond count; for example 1s gives 1000, which is
      // 1111101000 in binary.
      Int32 outValue = TIME.ConvertTimeSpanToInt32(this.Value);

      if (withSign)
      {
        valueString.Append(outValue < 0 ? "-2#" : "+2#");

        if (outValue < 0)
        {
          // With a sign, the digits hold the magnitude rather than the two's complement form:
          // -1000 ms prints as "-2#" followed by 1111101000 padded to 32 digits.
          UInt32 unsignedValue = (UInt32)(outValue * -1);
          intString = Convert.ToString(unsignedValue, 2).PadLeft(32, '0');
        }
        else
        {
          intString = Convert.ToString(outValue, 2).PadLeft(32, '0');
        }
      }
      else
      {
        valueString.Append("2#");
        // Without a sign a negative value comes out in two's complement form, since
        // Convert.ToString on an Int32 gives 32 digits for negatives (-1 gives 32 ones).
        intString = Convert.ToString(outValue, 2).PadLeft(32, '0');
      }

      if (withUnderscores)
      {
        // Grouping assumes exactly 32 digits, eight groups of four, which the padding above
        // provides.
        valueString.AppendFormat("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}",
          intString.Substring(0, 4),
          intString.Substring(4, 4),
          intString.Substring(8, 4),
          intString.Substring(12, 4),
          intString.Substring(16, 4),
          intString.Substring(20, 4),
          intString.Substring(24, 4),
          intString.Substring(28, 4));
      }
      else
      {
        valueString.Append(intString);
      }

      return valueString.ToString();
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts the current <see cref="IecDataType&lt;TIME, TimeSpan&gt;.Value"/> to an IEC Octal string with or without signedness.
    /// </summary>
    /// <param name="withSign">True, if output should contain signedness identifiers (e.g. "8#--", "-2#", "8#+-", "+2#"), else False.</param>
    /// <param name="withUnderscores">True, if output should contain underscores for grouping decimal places, else False.</param>
    /// <returns>IEC Octal string.</returns>
    public override string ToIecOctalString(bool withSign, bool withUnderscores)
    {
      StringBuilder valueString = new StringBuilder();

      if (this.hasTypeDefinition)
      {
        valueString.AppendFormat("{0}#", (this.longTypeFormat ? TIME.LongName : TIME.shortTypeTrefix));
      }

      string intString;
      Int32 outValue = TIME.ConvertTimeSpanToInt32(this.Value);

      if (withSign)
      {
        valueString.Append(outValue < 0 ? "-8#" : "+8#");

        if (outValue < 0)
        {
          UInt32 unsignedValue = (UInt32)(outValue * -1);
          // 12 octal digits cover 32 bits (11 digits would reach only 33 bits' worth from the top,
          // so 12 keeps the four 3-digit groups even).
          intString = Convert.ToString(unsignedValue, 8).PadLeft(12, '0');
        }
        else
        {
          intString = Convert.ToString(outValue, 8).PadLeft(12, '0');
        }
      }
      else
      {
        valueString.Append("8#");
        // Unsigned negative values give 11 octal digits of two's complement, and padding brings
        // them to 12.
        intString = Convert.ToString(outValue, 8).PadLeft(12, '0');
      }

      if (withUnderscores)
      {
        // The four groups of three assume exactly 12 digits.
        valueString.AppendFormat("{0}_{1}_{2}_{3}",
          intString.Substring(0, 3),
          intString.Substring(3, 3),
          intString.Substring(6, 3),
          intString.Substring(9, 3));
      }
      else
      {
        valueString.Append(intString);
      }

      return valueString.ToString();
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts the current <see cref="IecDataType&lt;TIME, TimeSpan&gt;.Value"/> to an IEC decimal string.
    /// </summary>
    /// <returns>IEC decimal string.</returns>
    public override string ToIecDecimalString()
    {
      // The decimal form always keeps the minus sign of the Int32 count and has no type prefix or
      // base marker.
      return TIME.ConvertTimeSpanToInt32(this.Value).ToString(CultureInfo.InvariantCulture).ToUpper();
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts the current <see cref="IecDataType&lt;TIME, TimeSpan&gt;.Value"/> to an IEC hexadecimal string with or without signedness.
    /// </summary>
    /// <param name="withSign">True, if output should contain signedness identifiers (e.g. "16#--", "16#", "16#+-", "+16#"), else False.</param>
    /// <param name="withUnderscores">True, if output should contain underscores for grouping decimal places, else False.</param>
    /// <returns>IEC hexadecimal string</returns>
    public override string ToIecHexadecimalString(bool withSign, bool withUnderscores)
    {
      StringBuilder valueString = new StringBuilder();

      if (this.hasTypeDefinition)
      {
        valueString.AppendFormat("{0}#", (this.longTypeFormat ? TIME.LongName : TIME.shortTypeTrefix));
      }

      string intString;
      Int32 outValue = TIME.ConvertTimeSpanToInt32(this.Value);

      if (withSign)
      {
        valueString.Append(outValue < 0 ? "-16#" : "+16#");

        if (outValue < 0)
        {
          UInt32 unsignedValue = (UInt32)(outValue * -1);
          // Hex is upper-cased before padding; 8 digits hold 32 bits, e.g. 1000 ms becomes
          // 000003E8.
          intString = Convert.ToString(unsignedValue, 16).ToUpper().PadLeft(8, '0');
        }
        else
        {
          intString = Convert.ToString(outValue, 16).ToUpper().PadLeft(8, '0');
        }
      }
      else
      {
        valueString.Append("16#");
        intString = Convert.ToString(outValue, 16).ToUpper().PadLeft(8, '0');
      }

      if (withUnderscores)
      {
        // Two groups of four hex digits assume the 8-digit padding above.
        valueString.AppendFormat("{0}_{1}",
          intString.Substring(0, 4),
          intString.Substring(4, 4));
      }
      else
      {
        valueString.Append(intString);
      }

      return valueString.ToString();          
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Returns a System.String that represents the current System.Object.
    /// <para></para>
    /// <para>d = days</para>
    /// <para>h = hours</para>
    /// <para>m = minutes</para>
    /// <para>s = seconds</para>
    /// <para>ms = milliseconds</para>
    /// </summary>
    /// <returns>String that represents the current System.Object</returns>
    public override string ToString()
    {
      StringBuilder output = new StringBuilder();

      // ToString always writes the type prefix, unlike the numeric formatters that do so only when
      // the parsed text had one.
      output.AppendFormat("{0}#", (this.longTypeFormat ? TIME.LongName : TIME.shortTypeTrefix));

      Int32 sign = 1;

      // The sign is written once in front, and each component is multiplied by sign because
      // TimeSpan parts are negative for negative values.
      if (this.Value.Ticks < 0)
      {
        output.Append("-");
        sign = -1;
      }

      Boolean hasPrevious = false;

      if (this.Value.Days != 0)
      {
        output.AppendFormat("{0}d", (this.Value.Days * sign));
        hasPrevious = true;
      }

      // A zero unit is still written when a higher unit came before and a lower unit is nonzero,
      // so gaps are filled: 1 day plus 5 ms prints as T#1d_00h_00m_00s_005ms.
      if ((this.Value.Hours != 0) || (hasPrevious && (this.Value.Minutes != 0 || this.Value.Seconds != 0 || this.Value.Milliseconds != 0)))
      {
        // Units after the first are zero-padded to two digits; the first unit is written without
        // padding.
        output.AppendFormat("{0}{1:00}h", (hasPrevious ? "_" : string.Empty), (this.Value.Hours * sign));
        hasPrevious = true;
      }

      if ((this.Value.Minutes != 0) || (hasPrevious && (this.Value.Seconds != 0 || this.Value.Milliseconds != 0)))
      {
        output.AppendFormat("{0}{1:00}m", (hasPrevious ? "_" : string.Empty), (this.Value.Minutes * sign));
        hasPrevious = true;
      }

      if ((this.Value.Seconds != 0) || (hasPrevious && (this.Value.Milliseconds != 0)))
      {
        output.AppendFormat("{0}{1:00}s", (hasPrevious ? "_" : string.Empty), (this.Value.Seconds * sign));
        hasPrevious = true;
      }
      
      // Trailing zero units are left out, so 1 day prints as T#1d.
      if (this.Value.Milliseconds != 0)
      {
        output.AppendFormat("{0}{1:000}ms", (hasPrevious ? "_" : string.Empty), (this.Value.Milliseconds * sign));
      }
      else if (!hasPrevious)
      {
        // A zero duration still prints a unit, giving T#0ms.
        output.Append("0ms");
      }

      return output.ToString();
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Parser function for parsing values from a string into a <see cref="IecDataType&lt;TIME, TimeSpan&gt;.Value"/>.
    /// </summary>
    /// <param name="value">Value string.</param>
    /// <param name="hasTypeDefinition">Returns True, if given string has a typedefinition (e.g. "TIM#12.34ms"), else False.</param>
    /// <param name="useLongTypeDefinition">Returns True, if given string has a long typedefinition (e.g. "TIME#12.34ms"), else False.</param>
    /// <param name="useSign">Returns True, if given string has a signedness (e.g. "-300ms"), else False.</param>
    /// <param name="hasUnderScores">Returns True, if given string contains underscores (e.g. "25ms_300us"), else False.</param>
    /// <returns>Current value as <see cref="IecDataType&lt;TIME, TimeSpan&gt;.Value"/>.</returns>
    protected override TimeSpan Parse(string value, out Boolean hasTypeDefinition, out Boolean useLongTypeDefinition, out Boolean useSign, out Boolean hasUnderScores)
    {
      // All out flags are cleared first so they have a value if matching throws before assigning
      // them.
      useLongTypeDefinition = useSign = hasUnderScores = hasTypeDefinition = false;

      // explicit time value string
      try
      {
        SortedList timeValueListView = TIME.MatchValueString(value, TIME.TimePattern, 
          out hasTypeDefinition, out useLongTypeDefinition, out useSign, out hasUnderScores);

        // A literal without the TIME or T prefix is rejected here and goes on to the plain-number
        // path in the general catch below.
        if (timeValueListView == null || timeValueListView.Count <= 0 || !hasTypeDefinition)
        {
          throw new FormatException(string.Format(ErrorMessages.FormatException, value));
        }

        Boolean isNegativeTime = false;
        if (timeValueListView.ContainsKey("Sign"))
        {
          GetSignInfo((string)timeValueListView["Sign"], out isNegativeTime);
        }

        string timeDays = string.Empty;
        if (timeValueListView.ContainsKey("Days"))
        {
          timeDays = (string)timeValueListView["Days"];
        }

        string timeHours = string.Empty;
        if (timeValueListView.ContainsKey("Hours"))
        {
          timeHours = (string)timeValueListView["Hours"];
        }

        string timeMinutes = string.Empty;
        if (timeValueListView.ContainsKey("Minutes"))
        {
          timeMinutes = (string)timeValueListView["Minutes"];
        }

        string timeSeconds = string.Empty;
        if (timeValueListView.ContainsKey("Seconds"))
        {
          timeSeconds = (string)timeValueListView["Seconds"];
        }

        string timeMilliSeconds = string.Empty;
        if (timeValueListView.ContainsKey("MilliSeconds"))
        {
          timeMilliSeconds = (string)timeValueListView["MilliSeconds"];
        }
        
        // A fixed '.' separator and no grouping make fractional units such as 1.5h parse the same
        // under any culture.
        NumberFormatInfo provider = new NumberFormatInfo
        {
          NumberDecimalSeparator = ".",
          NumberGroupSeparator = String.Empty
        };

        // Single holds only about seven significant digits, so large fractional inputs can round
        // before being turned into milliseconds.
        Single days = 0, hours = 0, minutes = 0, seconds = 0, milliseconds = 0;
        if (!String.IsNullOrEmpty(timeDays))
        {
          days = Convert.ToSingle(timeDays, provider);
        }
        if (!String.IsNullOrEmpty(timeHours))
        {
          hours = Convert.ToSingle(timeHours, provider);
        }
        if (!String.IsNullOrEmpty(timeMinutes))
        {
          minutes = Convert.ToSingle(timeMinutes, provider);
        }
        if (!String.IsNullOrEmpty(timeSeconds))
        {
          seconds = Convert.ToSingle(timeSeconds, provider);
        }
        if (!String.IsNullOrEmpty(timeMilliSeconds))
        {
          milliseconds = Convert.ToSingle(timeMilliSeconds, provider);
        }

        UInt64 toint = 0;
        // Each unit is scaled to milliseconds: 1.5h gives 1.5 * 3600000 = 5400000.
        // Convert.ToUInt64 rounds to the nearest whole value.
        toint += Convert.ToUInt64(days * 86400000);
        toint += Convert.ToUInt64(hours * 3600000);
        toint += Convert.ToUInt64(minutes * 60000);
        toint += Convert.ToUInt64(seconds * 1000);
        toint += Convert.ToUInt64(milliseconds);

        TimeSpan inRange;

        if (isNegativeTime)
        {
          // The negative side allows one more millisecond: 2147483648 becomes -2147483648,
          // Int32.MinValue.
          if (toint > 2147483648) // max value + 1
          {
            throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException,
              "value", TIME.MinValueString, TIME.MaxValueString));
          }

          // The value is negated as Int64 because 2147483648 does not fit an Int32 before
          // negation.
          inRange = ConvertInt32ToTimeSpan(Convert.ToInt32((Int64)toint * -1));
        }
        else
        {
          if (toint > 2147483647) // max value
          {
            throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException,
              "value", TIME.MinValueString, TIME.MaxValueString));

          }

          inRange = ConvertInt32ToTimeSpan(Convert.ToInt32(toint));
        }

        // This repeats the bounds check on the converted span so the result is always tested
        // against MinValue and MaxValue.
        if (inRange < TIME.MinValue || inRange > TIME.MaxValue)
        {
          throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException,
            "value", TIME.MinValueString, TIME.MaxValueString));
        }

        return inRange;
      }
      catch (OverflowException)
      {
        // Overflow from any step is rethrown with the range message, and this clause stops it from
        // reaching the numeric fallback.
        throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException,
          "value", TIME.MinValueString, TIME.MaxValueString));
      }
      catch (Exception)
      {
        // try parsing int
        SortedList timeValueListView = TIME.MatchValueString(value, TIME.NumericPattern,
          out hasTypeDefinition, out useLongTypeDefinition, out useSign, out hasUnderScores);

        // The fallback accepts a plain number, with or without prefix or base, taken as
        // milliseconds.
        if (timeValueListView == null || timeValueListView.Count <= 0)
        {
          throw new FormatException(string.Format(ErrorMessages.FormatException, value));
        }

        Boolean isNegative = false;
        if (timeValueListView.ContainsKey("Sign"))
        {
          GetSignInfo((string)timeValueListView["Sign"], out isNegative);
        }

        Int32 sign = (!isNegative) ? 1 : -1;

        string strNum = (string)timeValueListView["Value"];
        Int32 strBase = 10;
        if (timeValueListView.ContainsKey("Base"))
        {
          strBase = (Int32)timeValueListView["Base"];
        }

        // Fractions are not allowed in the numeric form; only whole millisecond counts are
        // accepted.
        if (strNum.Contains("."))
        {
          throw new FormatException(string.Format(ErrorMessages.FormatException, value));
        }

        TimeSpan parsed, inRange;
        try
        {
          // Parsing to Int64 first lets the sign be applied before narrowing, so -2147483648 is
          // accepted while 2147483648 alone overflows.
          parsed = ConvertInt32ToTimeSpan(Convert.ToInt32(Convert.ToInt64(strNum, strBase) * sign));
        }
        catch (OverflowException)
        {
          throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException,
            "value", TIME.MinValueString, TIME.MaxValueString));
        }

        if (parsed >= TIME.MinValue && parsed <= TIME.MaxValue)
        {
          inRange = parsed;
        }
        else
        {
          throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException,
            "value", TIME.MinValueString, TIME.MaxValueString));
        }

        if (inRange < TIME.MinValue || inRange > TIME.MaxValue)
        {
          throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException,
            "value", TIME.MinValueString, TIME.MaxValueString));
        }

        return inRange;
      }
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts an attribute of <see cref="TimeSpan"/> type to a <see cref="TIME"/> implicitly.
    /// </summary>
    /// <param name="value"><see cref="TimeSpan"/> attribute to convert.</param>
    /// <returns>Converted <see cref="TIME"/> value.</returns>
    public static implicit operator TIME(TimeSpan value)
    {
      return new TIME(value);
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts an attribute of <see cref="string"/> type to a <see cref="TIME"/> implicitly.
    /// </summary>
    /// <param name="value"><see cref="string"/> attribute to convert.</param>
    /// <returns>Converted <see cref="TIME"/> value.</returns>
    public static implicit operator TIME(string value)
    {
      return new TIME(value);
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts an attribute of <see cref="int"/> type to a <see cref="TIME"/> implicitly.
    /// </summary>
    /// <param name="value"><see cref="Int32"/> attribute to convert.</param>
    /// <returns>Converted <see cref="TIME"/> value.</returns>
    public static implicit operator TIME(Int32 value)
    {
      return new TIME(value);
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts an attribute of <see cref="byte[]"/> type to a <see cref="TIME"/> implicitly.
    /// </summary>
    /// <param name="value"><see cref="byte[]"/> attribute to convert.</param>
    /// <returns>Converted <see cref="TIME"/> value.</returns>
    public static implicit operator TIME(byte[] value)
    {
      return new TIME(value);
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts a <see cref="TimeSpan"/> to an Int32.
    /// </summary>
    /// <param name="value"><see cref="TimeSpan"/> to convert.</param>
    /// <returns>Converted Int32 value.</returns>
    internal static Int32 ConvertTimeSpanToInt32(TimeSpan value)
    {
      Int32 output = 0;
      // No overflow check is made; this holds only for spans within the TIME range, where the
      // total fits an Int32.
      output += value.Days * 86400000;
      output += value.Hours * 3600000;
      output += value.Minutes * 60000;
      output += value.Seconds * 1000;
      output += value.Milliseconds;

      return output;
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts an Int32 to a TimeSpan.
    /// </summary>
    /// <param name="value">Int32 value to convert.</param>
    /// <returns>Converted <see cref="TimeSpan"/> value.</returns>
    internal static TimeSpan ConvertInt32ToTimeSpan(Int32 value)
    {
      bool isNegative = false;
      if (value < 0)
      {
        // For Int32.MinValue negation overflows back to itself unchecked, and the UInt32 cast
        // below then reads it as 2147483648, so the minimum still converts correctly.
        value = value * -1;
        isNegative = true;
      }

      // from the MSDN Value range:
      // [TimeSpan.MinValue .. TimeSpan.MaxValue] = [-10675199.02:48:05.4775808 .. +10675199.02:48:05.4775807]
      // Int32 range = [-2147483648 .. 2147483647]

      // Actual range for Days: 0 .. 24

      UInt32 valueRest = (UInt32)value;
      Int32 cache = 0;

      Int32 outDays = 0;
      if (valueRest >= 86400000)
      {
        outDays = (Int32)(valueRest / 86400000);
        valueRest = valueRest % 86400000;

        // Once a higher unit is taken, each lower unit is split off whenever any remainder is
        // left, even if it is below that unit's size.
        cache = 1;
      }

      Int32 outHours = 0;
      if ((cache > 0 && valueRest > 0) || valueRest >= 3600000)
      {
        outHours = (Int32)(valueRest / 3600000);
        valueRest = valueRest % 3600000;
        cache = 1;
      }

      Int32 outMinutes = 0;
      if ((cache > 0 && valueRest > 0) || (valueRest >= 60000))
      {
        outMinutes = (Int32)(valueRest / 60000);
        valueRest = valueRest % 60000;
        cache = 1;
      }

      Int32 outSeconds = 0;
      if ((cache > 0 && valueRest > 0) || valueRest >= 1000)
      {
        outSeconds = (Int32)(valueRest / 1000);
        valueRest = valueRest % 1000;
      }

      Int32 outMilliseconds = (Int32)valueRest;
      // With at most 24 days and parts already in range, the TimeSpan constructor gets valid
      // values; the sign is applied afterwards with Negate.
      TimeSpan result = new TimeSpan(outDays, outHours, outMinutes, outSeconds, outMilliseconds);

      if (isNegative)
      {
        result = result.Negate();
      }

      return result;
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Tries to parse an IEC conform formatted string into an object of <see cref="TIME"/> type .
    /// </summary>
    /// <param name="value">String to parse.</param>
    /// <returns>True, if string could be parsed; False otherwise.</returns>
    public static bool TryParse(string value)
    {
      TIME dummy;
      return TIME.TryParse(value, out dummy);
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Tries to parse an IEC conform formatted string into an object of <see cref="TIME"/> type .
    /// </summary>
    /// <param name="value">String to parse.</param>
    /// <param name="result">Will contain a reference to the parsed <see cref="TIME"/> value, or Null if parsing of given string was not successful.</param>
    /// <returns>True, if string could be parsed; False otherwise.</returns>
    public static Boolean TryParse(string value, out TIME result)
    {
      // test parser
      if (String.IsNullOrEmpty(value))
      {
        // Null or empty input gives false without raising an exception, unlike Parse.
        result = null;
        return false;
      }

      try
      {
        result = TIME.Parse(value);
        return true;
      }
      catch (Exception)
      {
        result = null;
        return false;
      }
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts an IEC conform formatted string into an object of <see cref="TIME"/> type.
    /// </summary>
    /// <param name="value">String to convert.</param>
    /// <returns>Converted object.</returns>
    public static TIME Parse(string value)
    {
      if (String.IsNullOrEmpty(value))
      {
        // Empty text is also reported as ArgumentNullException, not FormatException.
        throw new ArgumentNullException("value");
      }

      return new TIME(value);
    }
    //----------------------------------------------------------------------------

  }
  //////////////////////////////////////////////////////////////////////////////

}
