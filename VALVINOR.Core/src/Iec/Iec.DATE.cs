using System;
using System.Collections;
using System.Text;
using System.Globalization;
using VALVINOR.Core.Iec.Resources;


namespace VALVINOR.Core.Iec
{
  //////////////////////////////////////////////////////////////////////////////

  /// <summary>
  /// The DATE datatype represents a calendar date. A date literal must be preceded by the prefix "DATE#".
  /// Value range = [D#1970-01-01..D#2106-02-07]
  /// </summary>
  [System.ComponentModel.ImmutableObject(true)]
  public sealed class DATE : IecDataType<DATE, DateTime>
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    const string shortTypeTrefix = "D";


    /// <summary>
    /// Class Constructor. Required for initializing static variables.
    /// </summary>
    static DATE()
    {
      // As with TIME, Name and LongName are the same type code text.
      Name = VALVINOR.Core.IecTypeCode.DATE.ToString();
      LongName = VALVINOR.Core.IecTypeCode.DATE.ToString();
      Description = DatatypeDescriptions.DATE;
      IecTypeCode = VALVINOR.Core.IecTypeCode.DATE;
      // The range is the days that fit an unsigned 32-bit count of seconds from 1970-01-01;
      // 2106-02-07 is the last whole day within it.
      MaxValue = new DateTime(2106, 2, 7, 0, 0, 0);
      MinValue = new DateTime(1970, 1, 1, 0, 0, 0);
      MaxValueString = "D#2106-02-07";
      MinValueString = "D#1970-01-01";

      IsAnyReal = false;
      IsAnyInt = false;
      IsTime = false;
      IsAnyBit = false;
      IsAnyString = false;
      IsAnyDate = true;

      CanConvertToIecBinaryString = true;
      CanConvertToIecOctalString = true;
      CanConvertToIecDecimalString = true;
      CanConvertToIecHexadecimalString = true;
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// DATE constructor.
    /// </summary>
    /// <param name="value">Value.</param>
    public DATE(DateTime value)
      : base(value.Date)
    {
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// DATE constructor.
    /// </summary>
    /// <param name="value">String to parse.</param>
    public DATE(string value)
      : base(value)
    {
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// DATE constructor.
    /// </summary>
    /// <param name="value">Value.</param>
    [CLSCompliant(false)]
    public DATE(UInt32 value)
    {
      // The count is passed to the date-and-time conversion and the time of day is dropped, so any
      // seconds within a day give the same DATE.
      DateTime convert = DATE_AND_TIME.ConvertUInt32ToDateTime(value).Date;

      if (convert < MinValue || convert > MaxValue)
      {
        throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException, 
          "value", DATE.MinValueString, DATE.MaxValueString));
      }

      // Value is set here directly after the range check instead of through a base constructor.
      this.Value = convert;
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Constructor for parsing a DATE from a 4 byte array.
    /// </summary>
    /// <param name="value">4 byte array.</param>
    public DATE(byte[] value)
      : base(DATE_AND_TIME.ConvertUInt32ToDateTime(BitConverter.ToUInt32(value, 0)).Date)
    {
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts the current <see cref="IecDataType&lt;DATE, DateTime&gt;.Value"/> to an IEC Binary string with or without a sign.
    /// </summary>
    /// <param name="withSign">True, if output should contain signedness identifiers (e.g. "2#+-", "+2#"), else False.</param>
    /// <param name="withUnderscores">True, if output should contain underscores for grouping decimal places, else False.</param>
    /// <returns>IEC Binary string.</returns>
    public override string ToIecBinaryString(bool withSign, bool withUnderscores)
    {
      StringBuilder valueString = new StringBuilder();

      if (this.hasTypeDefinition)
      {
        valueString.AppendFormat("{0}#", (this.longTypeFormat ? DATE.LongName : DATE.shortTypeTrefix));
      }

      // DATE values are never negative, so the signed form only adds a leading '+'.
      valueString.Append(withSign ? "+2#" : "2#");

      // The date is written as the same unsigned 32-bit count used by the date-and-time type,
      // padded to 32 binary digits for the eight groups below.
      UInt32 outValue = DATE_AND_TIME.ConvertDateTimeToUInt32(this.Value);
      string intString = Convert.ToString(outValue, 2).PadLeft(32, '0');

      if (withUnderscores)
      {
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
    /// Converts the current <see cref="IecDataType&lt;DATE, DateTime&gt;.Value"/> to an IEC Octal string with or without a sign.
    /// </summary>
    /// <param name="withSign">True, if output should contain signedness identifiers (e.g. "8#+-", "+8#"), else False.</param>
    /// <param name="withUnderscores">True, if output should contain underscores for grouping decimal places, else False.</param>
    /// <returns>IEC Octal string.</returns>
    public override string ToIecOctalString(bool withSign, bool withUnderscores)
    {
      StringBuilder valueString = new StringBuilder();

      if (this.hasTypeDefinition)
      {
        valueString.AppendFormat("{0}#", (this.longTypeFormat ? DATE.LongName : DATE.shortTypeTrefix));
      }
      
      valueString.Append(withSign ? "+8#" : "8#");

      UInt32 outValue = DATE_AND_TIME.ConvertDateTimeToUInt32(this.Value);
      // Twelve octal digits cover 32 bits and give four even groups of three.
      string intString = Convert.ToString(outValue, 8).PadLeft(12, '0');

      if (withUnderscores)
      {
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
    /// Converts the current <see cref="IecDataType&lt;DATE, DateTime&gt;.Value"/> to an IEC Decimal string.
    /// </summary>
    /// <returns>IEC Decimal string.</returns>
    public override string ToIecDecimalString()
    {
      return DATE_AND_TIME.ConvertDateTimeToUInt32(this.Value).ToString(CultureInfo.InvariantCulture).ToUpper();
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts the current <see cref="IecDataType&lt;DATE, DateTime&gt;.Value"/> to an IEC Hexadecimal string with or without a sign.
    /// </summary>
    /// <param name="withSign">True, if output should contain signedness identifiers (e.g. "16#+-", "+16#"), else False.</param>
    /// <param name="withUnderscores">True, if output should contain underscores for grouping decimal places, else False.</param>
    /// <returns>IEC Hexadecimal string.</returns>
    public override string ToIecHexadecimalString(bool withSign, bool withUnderscores)
    {
      StringBuilder valueString = new StringBuilder();

      if (this.hasTypeDefinition)
      {
        valueString.AppendFormat("{0}#", (this.longTypeFormat ? DATE.LongName : DATE.shortTypeTrefix));
      }
      
      valueString.Append(withSign ? "+16#" : "16#");

      UInt32 outValue = DATE_AND_TIME.ConvertDateTimeToUInt32(this.Value);
      // Upper-cased and padded to 8 hex digits for the two groups of four below.
      string intString = Convert.ToString(outValue, 16).ToUpper().PadLeft(8, '0');

      if (withUnderscores)
      {
        valueString.AppendFormat("{0}_{1}", intString.Substring(0,4), intString.Substring(4,4));
      }
      else
      {
        valueString.Append(intString);
      }

      return valueString.ToString();
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Returns a string that represents the <see cref="Iec.DATE"/> value.
    /// </summary>
    /// <returns>String describing the current object.</returns>
    public override string ToString()
    {
      StringBuilder output = new StringBuilder();
      // Always writes the type prefix; "yyyy-MM-dd" uses the invariant culture's Gregorian calendar and date
      // separator is not used since '-' is literal.
      output.AppendFormat("{0}#{1}", (this.longTypeFormat ? DATE.LongName : DATE.shortTypeTrefix),
        this.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));

      return output.ToString();
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts an IEC formatted string into a <see cref="DateTime"/> value.
    /// </summary>
    /// <param name="value">String to parse and convert.</param>
    /// <param name="hasTypeDefinition">Returns True, if given string has a typedefinition (e.g. "DAT#2010-12-12"), else False.</param>
    /// <param name="useLongTypeDefinition">Returns True, if given string has a long typedefinition (e.g. "DATE#2010-12-12"), else False.</param>
    /// <param name="useSign">Returns True, if given string has a signedness, else False.</param>
    /// <param name="hasUnderScores">Returns True, if given string contains underscores, else False.</param>
    /// <returns>Parsed <see cref="DateTime"/> value.</returns>
    protected override DateTime Parse(string value, out Boolean hasTypeDefinition, out Boolean useLongTypeDefinition, out Boolean useSign, out Boolean hasUnderScores)
    {
      useLongTypeDefinition = useSign = hasUnderScores = hasTypeDefinition = false;

      // explicit date value string
      try
      {
        SortedList dateValueListView = DATE.MatchValueString(value, DATE.DatePattern, 
          out hasTypeDefinition, out useLongTypeDefinition, out useSign, out hasUnderScores);

        // Without a DATE or D prefix the text is not taken as a date literal and goes to the
        // numeric fallback below.
        if (dateValueListView == null || dateValueListView.Count <= 0 || !hasTypeDefinition)
        {
          throw new FormatException(string.Format(ErrorMessages.FormatException, value));
        }

        // Any sign, even '+', is reported as out of range, not as a format error.
        if(dateValueListView.ContainsKey("Sign")) // no sign allowed
        {
          throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException,
            "value", DATE.MinValueString, DATE.MaxValueString));
        }

        string dateDate = (string)dateValueListView["Year"];
        string dateMonth = (string)dateValueListView["Month"];
        string dateDay = (string)dateValueListView["Days"];

        Int32 year = Convert.ToInt32(dateDate);
        Int32 month = Convert.ToInt32(dateMonth);
        Int32 day = Convert.ToInt32(dateDay);

        // An impossible date such as month 13 throws ArgumentOutOfRangeException here, which goes
        // to the numeric fallback and usually ends as a FormatException.
        DateTime parsed = new DateTime(year, month, day, 0, 0, 0, 0);
        
        if (parsed >= DATE.MinValue && parsed <= DATE.MaxValue)
        {
          return parsed;
        }
        else
        {
          throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException,
            "value", DATE.MinValueString, DATE.MaxValueString));
        }
      }
      catch (OverflowException)
      {
        // This clause keeps overflow from reaching the numeric fallback.
        throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException,
          "value", DATE.MinValueString, DATE.MaxValueString));
      }
      catch (Exception)
      {
        // try parsing int
        SortedList dateValueListView = DATE.MatchValueString(value, DATE.NumericPattern, 
          out hasTypeDefinition, out useLongTypeDefinition, out useSign, out hasUnderScores);

        if (dateValueListView == null || dateValueListView.Count <= 0)
        {
          throw new FormatException(string.Format(ErrorMessages.FormatException, value));
        }

        Boolean isNegative = false;
        if (dateValueListView.ContainsKey("Sign"))
        {
          GetSignInfo((string)dateValueListView["Sign"], out isNegative);
        }

        // A negative number is rejected as out of range before any conversion.
        if (isNegative)
        {
          throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException,
            "value", DATE.MinValueString, DATE.MaxValueString));
        }

        string strNum = (string)dateValueListView["Value"];
        Int32 strBase = 10;
        if (dateValueListView.ContainsKey("Base"))
        {
          strBase = (Int32)dateValueListView["Base"];
        }

        if (strNum.Contains("."))
        {
          throw new FormatException(string.Format(ErrorMessages.FormatException, value));
        }

        DateTime parsed;
        try
        {
          // Convert.ToUInt32 rejects values above 32 bits with OverflowException, which is turned
          // into the range message.
          parsed = DATE_AND_TIME.ConvertUInt32ToDateTime(Convert.ToUInt32(strNum, strBase)).Date;
        }
        catch (OverflowException)
        {
          throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException,
            "value", DATE.MinValueString, DATE.MaxValueString));
        }

        // The lower bound always holds for a converted count; the upper check drops the part of
        // the last day past MaxValue.
        if (parsed >= DATE.MinValue && parsed <= DATE.MaxValue)
        {
          return parsed;
        }
        else
        {
          throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException,
            "value", DATE.MinValueString, DATE.MaxValueString));
        } 
      }
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts an attribute of <see cref="DateTime"/> type to a <see cref="DATE"/> implicitly.
    /// </summary>
    /// <param name="value"><see cref="DateTime"/> attribute to convert.</param>
    /// <returns>Converted <see cref="DATE"/> value.</returns>
    public static implicit operator DATE(DateTime value)
    {
      // The constructor also takes .Date, so calling it here again has no further effect.
      return new DATE(value.Date);
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts an attribute of <see cref="string"/> type to a <see cref="DATE"/> implicitly.
    /// </summary>
    /// <param name="value"><see cref="string"/> attribute to convert.</param>
    /// <returns>Converted <see cref="DATE"/> value.</returns>
    public static implicit operator DATE(string value)
    {
      return new DATE(value);
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts an attribute of <see cref="UInt32"/> type to a <see cref="DATE"/> implicitly.
    /// </summary>
    /// <param name="value"><see cref="UInt32"/> attribute to convert.</param>
    /// <returns>Converted <see cref="DATE"/> value.</returns>
    [CLSCompliant(false)]
    public static implicit operator DATE(UInt32 value)
    {
      return new DATE(value);
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Converts an attribute of <see cref="byte[]"/> type to a <see cref="DATE"/> implicitly.
    /// </summary>
    /// <param name="value"><see cref="byte[]"/> attribute to convert.</param>
    /// <returns>Converted <see cref="DATE"/> value.</returns>
    public static implicit operator DATE(byte[] value)
    {
      return new DATE(value);
    }
    //----------------------------------------------------------------------------


    /// <summary>
    /// Tries to parse an IEC conform formatted string into an object of <see cref="DATE"/> type.
    /// </summary>
    /// <param name="value">String to parse.</param>
    /// <returns>True, if string could be parsed; False otherwise.</returns>
    public static bool TryParse(string value)
    {
      DATE dummy;
      return TryParse(value, out dummy);
    }
    //----------------------------------------------------------------------------
    
    /// <summary>
    /// Tries to parse an IEC conform formatted string into an object of <see cref="DATE"/> type.
    /// </summary>
    /// <param name="value">String to parse.</param>
    /// <param name="result">Will contain a reference to the parsed <see cref="DATE"/> value, or Null if parsing of given string was not successful.</param>
    /// <returns>True, if string could be parsed; False otherwise.</returns>
    public static Boolean TryParse(string value, out DATE result)
    {
      // test parser
      if (String.IsNullOrEmpty(value))
      {
        // Null or empty input gives false without an exception.
        result = null;
        return false;
      }

      try
      {
        result = DATE.Parse(value);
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
    /// Converts an IEC conform formatted string into an object of <see cref="DATE"/> type.
    /// </summary>
    /// <param name="value">String to convert.</param>
    /// <returns>Converted object.</returns>
    public static DATE Parse(string value)
    {
      if (String.IsNullOrEmpty(value))
      {
        // Empty text is also reported as ArgumentNullException.
        throw new ArgumentNullException("value");
      }

      return new DATE(value);
    }
    //----------------------------------------------------------------------------
  }
  //////////////////////////////////////////////////////////////////////////////

}
