using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using VALVINOR.Core.Iec.Resources;

namespace VALVINOR.Core.Iec
{
  /// <summary>
  /// Implementa IEC datatype INT as well defined in Internation Standard IEC 61131-3 Edition 3.0
  /// </summary>
  [ImmutableObject(true)]
  public sealed class INT : IecDataType<INT, short>
  {
    #region Construction

    /// <summary>
    /// Static constructor for runtime selection as such within <see cref="IecDataType"/>.
    /// </summary>
    static INT()
    {
      // IecDataType also runs this constructor explicitly before creating instances, so every
      // static field must be set here.
      INT.Name = IecTypeCode.INT.ToString();
      INT.LongName = IecTypeCode.INT.ToString();
      INT.Description = DatatypeDescriptions.INT;
      INT.IecTypeCode = IecTypeCode.INT;
      INT.MaxValue = Int16.MaxValue;
      INT.MinValue = Int16.MinValue;
      // Invariant culture keeps the range strings used in the overflow message free of group
      // separators, giving "-32768" and "32767".
      INT.MaxValueString = INT.MaxValue.ToString(CultureInfo.InvariantCulture);
      INT.MinValueString = INT.MinValue.ToString(CultureInfo.InvariantCulture);
      INT.IsAnyReal = false;
      INT.IsAnyInt = true;
      INT.IsTime = false;
      INT.IsAnyBit = false;
      INT.IsAnyString = false;
      INT.IsAnyDate = false;
      INT.CanConvertToIecBinaryString = true;
      INT.CanConvertToIecOctalString = true;
      INT.CanConvertToIecDecimalString = true;
      INT.CanConvertToIecHexadecimalString = true;
    }

    /// <summary>
    /// Creates a <see cref="INT"/> instance from the specified <see cref="Int16"/> value.
    /// </summary>
    /// <param name="value"><see cref="Int16"/> value.</param>
    public INT(short value)
      : base(value)
    {
    }

    /// <summary>
    /// Creates a <see cref="INT"/> instance by parsing the specified value.
    /// </summary>
    /// <param name="value">String value, where the value could be specified in different bases or even biased.</param>
    public INT(string value) : base(value) { }

    /// <summary>
    /// Reads the first two bytes in the platform's byte order (BitConverter.IsLittleEndian); fewer
    /// than two bytes makes BitConverter throw.
    /// </summary>
    public INT(byte[] value) : base(BitConverter.ToInt16(value, 0)) { }
    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the binary <see cref="string"/> representation of the specified <see cref="Int16"/> value.
    /// </summary>
    /// <param name="withSign">Generates the <see cref="string"/> representation with or without sign information.</param>
    /// <param name="withUnderscores">Generates the <see cref="string"/> representation with or without three single underscores for better readability.</param>
    /// <returns><see cref="string"/> binary representation of the 16bit <see cref="Int16"/> value in two's complement.</returns>
    public override string ToIecBinaryString(Boolean withSign, Boolean withUnderscores)
    {
      StringBuilder sb = new StringBuilder();
      // hasTypeDefinition comes from parsing, so a value parsed with a type prefix is printed with
      // the "INT#" prefix again.
      if ((bool)this.hasTypeDefinition)
        sb.AppendFormat("{0}#", INT.Name);

      string strValue;
      if (withSign)
      {
        if (Value < 0)
          sb.Append("-2#");
        else
          sb.Append("+2#");
        if (Value < 0)
        {
          // The product is computed as int, so even Int16.MinValue gives 32768, which fits ushort;
          // the magnitude after the sign is written in plain binary.
          ushort convertValue = (ushort)(Value * -1);
          strValue = Convert.ToString(convertValue, 2).PadLeft(16, '0');
        }
        else
          strValue = Convert.ToString(Value, 2).PadLeft(16, '0');
      }
      else
      {
        sb.Append("2#");
        // Without a sign a negative value comes out as its 16-bit two's complement, so -1 gives
        // 1111111111111111.
        strValue = Convert.ToString(Value, 2).PadLeft(16, '0');
      }
      if (withUnderscores)
      {
        // Relies on strValue being exactly 16 digits, which the padding above guarantees for every
        // Int16.
        sb.AppendFormat(
          "{0}_{1}_{2}_{3}",
          strValue.Substring(0, 4),
          strValue.Substring(4, 4),
          strValue.Substring(8, 4),
          strValue.Substring(12, 4));
      }
      else
      {
        sb.Append(strValue);
      }
      return sb.ToString();
    }

    public override string ToIecOctalString(Boolean withSign, Boolean withUnderscores)
    {
      StringBuilder sb = new StringBuilder();
      if ((bool)this.hasTypeDefinition)
        sb.AppendFormat("{0}#", INT.Name);

      string strValue;
      if (withSign)
      {
        if (Value < 0)
          sb.Append("-8#");
        else
          sb.Append("+8#");
        if (Value < 0)
        {
          ushort convertValue = (ushort)(Value * -1);
          // Six octal digits cover any 16-bit magnitude, so 32768 becomes 100000.
          strValue = Convert.ToString(convertValue, 8).PadLeft(6, '0');
        }
        else
          strValue = Convert.ToString(Value, 8).PadLeft(6, '0');
      }
      else
      {
        sb.Append("8#");
        // Negative values come out in two's complement, so -1 gives 177777.
        strValue = Convert.ToString(Value, 8).PadLeft(6, '0');
      }
      // The underscore splits the six digits in halves, so 15 gives 000_017.
      sb.Append(withUnderscores ? strValue.Insert(3, "_") : strValue);
      return sb.ToString();
    }

    public override string ToIecDecimalString()
    {
      return this.ToString();
    }

    public override string ToIecHexadecimalString(Boolean withSign, Boolean withUnderscores)
    {
      StringBuilder sb = new StringBuilder();
      if ((bool)this.hasTypeDefinition)
        sb.AppendFormat("{0}#", INT.Name);

      string strValue;
      if (withSign)
      {
        if (Value < 0)
          sb.Append("-16#");
        else
          sb.Append("+16#");
        if (Value < 0)
        {
          ushort convertValue = (ushort)(Value * -1);
          // Four hex digits hold any magnitude up to 32768, which is 8000.
          strValue = Convert.ToString(convertValue, 16).ToUpper().PadLeft(4, '0');
        }
        else
          strValue = Convert.ToString(Value, 16).ToUpper().PadLeft(4, '0');
      }
      else
      {
        sb.Append("16#");
        // Negative values come out in two's complement, so -1 gives FFFF.
        strValue = Convert.ToString(Value, 16).ToUpper().PadLeft(4, '0');
      }
      sb.Append(strValue);
      return sb.ToString();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the default <see cref="string"/> representation of the current <see cref="INT"/> instance.
    /// </summary>
    /// <returns>Default <see cref="string"/> representation of the current <see cref="INT"/> instance as decimal with or without type definition.</returns>
    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      if ((bool)this.hasTypeDefinition)
        sb.AppendFormat("{0}#", INT.Name);
      sb.Append(Value.ToString(CultureInfo.InvariantCulture).ToUpper());
      return sb.ToString();
    }

    #endregion

    #region Private Static Methods

    /// <summary>
    /// Parsed an <see cref="Int16"/> value from the specified <see cref="string"/> representation.
    /// </summary>
    /// <param name="value"><see cref="string"/> representation of the IEC datatype.</param>
    /// <param name="hasTypeDefinition">Indicates whether a the specified value has a type definition prefix, that would be an extra character.</param>
    /// <param name="useLongTypeDefinition">Indicates whether a the specified value has a long name in type definition prefix, that would be several extra characters.</param>
    /// <param name="useSign">Indicates whether the specified value has a sign prefix, that would be an extra characters.</param>
    /// <param name="hasUnderScores">Indicates whether the specified value is using underscores in the <see cref="string"/> representation, that would be several extra characters.</param>
    /// <returns>Parsed <see cref="Int16"/> value.</returns>
    protected override Int16 Parse(
      String value,
      out Boolean hasTypeDefinition,
      out Boolean useLongTypeDefinition,
      out Boolean useSign,
      out Boolean hasUnderScores)
    {
      // components is null or empty when the string does not match NumericPattern, and both cases
      // are reported as a format error.
      SortedList components = MatchValueString(value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition, out useSign, out hasUnderScores);
      if (components == null || components.Count <= 0)
        throw new FormatException(string.Format(ErrorMessages.FormatException, value));

      Boolean hasSign = false;
      if (components.ContainsKey("Sign"))
      {
        string strSign = (string)components["Sign"];
        GetSignInfo(strSign, out hasSign);
      }
      String strValue = (string)components["Value"];
      // Digits without a base prefix are read as decimal.
      int activeBase = 10;
      if (components.ContainsKey("Base"))
        activeBase = (int)components["Base"];

      // A decimal point marks a real value, which INT does not accept.
      if (strValue.Contains("."))
        throw new FormatException(string.Format(ErrorMessages.FormatException, value));

      try
      {
        // The magnitude is parsed as Int64 and negated before narrowing, so "-32768" still parses
        // even though its magnitude does not fit Int16.
        if (hasSign)
          return Convert.ToInt16(Convert.ToInt64(strValue, activeBase) * -1);
        // For bases 2, 8 and 16 Convert reads a full-width digit string as two's complement, so
        // the digits FFFF in base 16 give -1, matching the unsigned output above.
        return Convert.ToInt16(strValue, activeBase);
      }
      catch (OverflowException)
      {
        // Replaces the framework message with one that names the valid range from MinValueString
        // and MaxValueString.
        throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
      }
    }
    #endregion

    #region Public Operators

    /// <summary>
    /// Converts implicit a <see cref="Int16"/> to the according <see cref="INT"/> representation.
    /// </summary>
    /// <param name="value"><see cref="Int16"/> value.</param>
    /// <returns>Instance of <see cref="INT"/> for the specified <see cref="Int16"/> value.</returns>
    public static implicit operator INT(Int16 value)
    {
      return new INT(value);
    }

    /// <summary>
    /// Converts implicit a <see cref="string"/> to the according <see cref="INT"/> representation.
    /// </summary>
    /// <param name="value"><see cref="string"/> value.</param>
    /// <returns>Instance of <see cref="INT"/> for the specified <see cref="string"/> value.</returns>
    public static implicit operator INT(String value)
    {
      return new INT(value);
    }
    public static implicit operator INT(byte[] value)
    {
      return new INT(value);
    }
    #endregion

    #region Static Methods

    /// <summary>
    /// Parses the specified <see cref="string"/> value and returns the success of the parsing.
    /// </summary>
    /// <param name="value"><see cref="string"/> value representing an instance of <see cref="INT"/>.</param>
    /// <returns>Returns whether the specified string has an valid representation of an instance of <see cref="INT"/>.</returns>
    public static new bool TryParse(string value)
    {
      INT result;
      return TryParse(value, out result);
    }

    /// <summary>
    /// Parses the specified <see cref="string"/> value and returns the success of the parsing as well the converted value as <see cref="INT"/> instance.
    /// </summary>
    /// <param name="value"><see cref="string"/> value representing an instance of <see cref="INT"/>.</param>
    /// <param name="result">Instance of <see cref="INT"/> given the specified string value.</param>
    /// <returns>Returns whether the specified string has an valid representation of an instance of <see cref="INT"/>.</returns>
    public static new bool TryParse(string value, out INT result)
    {
      // Null or empty input fails without throwing, and result is null on every failure.
      if (string.IsNullOrEmpty(value))
      {
        result = null;
        return false;
      }
      try
      {
        result = Parse(value);
        return true;
      }
      catch (Exception)
      {
        // Every exception, whether from format or overflow, ends here as false.
        result = null;
        return false;
      }
    }

    /// <summary>
    /// Parses the specified <see cref="string"/> value and returns an instance of <see cref="INT"/>.
    /// </summary>
    /// <param name="value"><see cref="string"/> value representing an instance of <see cref="INT"/>.</param>
    /// <returns>Instance of <see cref="INT"/>.</returns>
    public new static INT Parse(string value)
    {
      // Empty input is reported as ArgumentNullException, the same as null.
      if(string.IsNullOrEmpty(value))
        throw new ArgumentNullException("value");
      return new INT(value);
    }
    #endregion
  }
}
