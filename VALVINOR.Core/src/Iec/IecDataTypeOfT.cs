using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using VALVINOR.Core.Iec.Resources;

namespace VALVINOR.Core.Iec
{
  /// <summary>
  /// The base of every IEC 61131-3 elementary data type: the type's static description (name, range, family),
  /// its value, and the parsing of IEC literals such as INT#16#7FFF, T#1h2m, D#2024-01-31 or 'text'.
  /// </summary>
  /// <typeparam name="TType">The IEC data type itself.</typeparam>
  /// <typeparam name="TValue">The .NET type that holds its value.</typeparam>
  [ImmutableObject(true)]
  public abstract class IecDataType<TType, TValue> : IIecFormattable, IComparable, IConvertible
    where TType : IecDataType<TType, TValue>
  {
    #region Literal patterns

    /// <summary>A number: sign, base (2#, 8#, 16#) and digits; also the words TRUE and FALSE.</summary>
    protected const string NumericPattern = @"(?<Sign>[+-])?((?<Base>2|8|16)#)?(?<Value>[0-9A-Za-z]+(\.[0-9]*)?([Ee][+-]?[0-9]+)?)";

    /// <summary>A duration such as 1d2h3m4s5ms; each part may have a fraction.</summary>
    protected const string TimePattern = @"(?<Sign>[+-])?(?=[0-9])((?<Days>[0-9]+(\.[0-9]+)?)d)?((?<Hours>[0-9]+(\.[0-9]+)?)h)?((?<Minutes>[0-9]+(\.[0-9]+)?)m(?!s))?((?<Seconds>[0-9]+(\.[0-9]+)?)s)?((?<MilliSeconds>[0-9]+(\.[0-9]+)?)ms)?";

    /// <summary>A date such as 2024-01-31.</summary>
    protected const string DatePattern = @"(?<Sign>[+-])?(?<Year>[0-9]{4})-(?<Month>[0-9]{1,2})-(?<Days>[0-9]{1,2})";

    /// <summary>A time of day such as 13:45:30.250.</summary>
    protected const string TimeOfDayPattern = @"(?<Sign>[+-])?(?<Hours>[0-9]{1,2}):(?<Minutes>[0-9]{1,2})(:(?<Seconds>[0-9]{1,2})(\.(?<MilliSeconds>[0-9]{1,3}))?)?";

    /// <summary>A date and time such as 2024-01-31-13:45:30.</summary>
    protected const string DateTimePattern = @"(?<Sign>[+-])?(?<Year>[0-9]{4})-(?<Month>[0-9]{1,2})-(?<Days>[0-9]{1,2})-(?<Hours>[0-9]{1,2}):(?<Minutes>[0-9]{1,2})(:(?<Seconds>[0-9]{1,2})(\.[0-9]+)?)?";

    /// <summary>One character of a STRING: $hh, a $ escape, or any character but $ and '.</summary>
    protected const string StringPattern = @"\$[0-9A-Fa-f]{2}|\$[$'LlNnPpRrTt]|[^$']";

    /// <summary>One character of a WSTRING: $hhhh, a $ escape, or any character but $ and ".</summary>
    protected const string WStringPattern = @"\$[0-9A-Fa-f]{4}|\$[$""LlNnPpRrTt]|[^$""]";

    private static readonly Regex TypePrefix = new Regex(@"^(?<Type>[A-Za-z][A-Za-z_]*)#(?<Rest>.*)$", RegexOptions.Singleline);

    #endregion

    #region The type's description

    public static string Name { get; protected set; }

    public static string LongName { get; protected set; }

    public static string Description { get; protected set; }

    public static IecTypeCode IecTypeCode { get; protected set; }

    public static TValue MaxValue { get; protected set; }

    public static TValue MinValue { get; protected set; }

    public static string MaxValueString { get; protected set; }

    public static string MinValueString { get; protected set; }

    public static bool IsAnyReal { get; protected set; }

    public static bool IsAnyInt { get; protected set; }

    public static bool IsTime { get; protected set; }

    public static bool IsAnyBit { get; protected set; }

    public static bool IsAnyString { get; protected set; }

    public static bool IsAnyDate { get; protected set; }

    public static bool IsAnyNum { get { return IsAnyInt || IsAnyReal; } }

    public static bool IsAnyMagnitude { get { return IsAnyNum || IsTime; } }

    public static bool IsAnyElementary { get { return true; } }

    public static bool IsAnyDerived { get { return false; } }

    public static bool CanConvertToIecBinaryString { get; protected set; }

    public static bool CanConvertToIecOctalString { get; protected set; }

    public static bool CanConvertToIecDecimalString { get; protected set; }

    public static bool CanConvertToIecHexadecimalString { get; protected set; }

    #endregion

    #region Construction

    /// <summary>Whether the literal that was parsed carried a type prefix, e.g. INT#5; the IEC forms repeat it.</summary>
    protected bool hasTypeDefinition;

    /// <summary>Whether that prefix was the type's long name, e.g. TIME# rather than T#.</summary>
    protected bool longTypeFormat;

    protected IecDataType()
    {
    }

    protected IecDataType(TValue value)
    {
      Value = value;
    }

    /// <summary>Parses an IEC literal; throws FormatException or OverflowException.</summary>
    protected IecDataType(string value)
    {
      if (value == null)
        throw new ArgumentNullException("value", string.Format(ErrorMessages.ArgumentExceptionNullOrEmpty, "value"));
      bool useSign, hasUnderScores;
      Value = Parse(value, out hasTypeDefinition, out longTypeFormat, out useSign, out hasUnderScores);
    }

    public TValue Value { get; protected set; }

    #endregion

    #region Parsing

    protected abstract TValue Parse(string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores);

    /// <summary>
    /// Splits an IEC literal into its parts: an optional type prefix of this type (its name, its long name or a short
    /// name such as T or TOD), then the rest matched against the pattern with underscores removed. Returns the named
    /// parts that were found ("Base" as int), or null when the literal does not match.
    /// </summary>
    protected static SortedList MatchValueString(string value, string pattern, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores)
    {
      hasTypeDefinition = useLongTypeDefinition = useSign = hasUnderScores = false;
      if (string.IsNullOrEmpty(value))
        return null;

      string rest = value.Trim();
      Match prefix = TypePrefix.Match(rest);
      if (prefix.Success)
      {
        string type = prefix.Groups["Type"].Value;
        if (!IsNameOfThisType(type))
          return null;
        hasTypeDefinition = true;
        useLongTypeDefinition = string.Equals(type, LongName, StringComparison.OrdinalIgnoreCase);
        rest = prefix.Groups["Rest"].Value;
      }

      hasUnderScores = rest.Contains("_");
      Regex regex = new Regex("^(" + pattern + ")$", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture);
      Match match = regex.Match(rest.Replace("_", string.Empty));
      if (!match.Success)
        return null;

      SortedList parts = new SortedList();
      foreach (string group in regex.GetGroupNames())
      {
        Group captured = match.Groups[group];
        if (captured.Success && captured.Length > 0 && !char.IsDigit(group[0]))
          parts[group] = group == "Base" ? (object)int.Parse(captured.Value, CultureInfo.InvariantCulture) : captured.Value;
      }
      useSign = parts.ContainsKey("Sign");
      return parts;
    }

    private static bool IsNameOfThisType(string type)
    {
      if (string.Equals(type, Name, StringComparison.OrdinalIgnoreCase) || string.Equals(type, LongName, StringComparison.OrdinalIgnoreCase))
        return true;
      try
      {
        return IecDataType.Instance.GetType(Types.GetTypeCode(type.ToUpperInvariant())) == typeof(TType);
      }
      catch (ArgumentOutOfRangeException)
      {
        return false;
      }
    }

    /// <summary>
    /// Checks the escaped content of a string literal against the pattern of one character and returns the number
    /// of characters; throws FormatException when the content is not a valid literal.
    /// </summary>
    protected static int MatchIecStringValue(string value, string pattern)
    {
      Regex character = new Regex(@"\G(" + pattern + ")");
      int count = 0;
      for (int position = 0; position < value.Length; count++)
      {
        Match match = character.Match(value, position);
        if (!match.Success)
          throw new FormatException(string.Format(ErrorMessages.FormatException, value));
        position += match.Length;
      }
      return count;
    }

    /// <summary>Tells whether a matched sign is a minus.</summary>
    protected void GetSignInfo(string sign, out bool isNegative)
    {
      isNegative = sign == "-";
    }

    #endregion

    #region IEC forms

    public abstract string ToIecBinaryString(bool withSign, bool withUnderscores);

    public abstract string ToIecOctalString(bool withSign, bool withUnderscores);

    public abstract string ToIecDecimalString();

    public abstract string ToIecHexadecimalString(bool withSign, bool withUnderscores);

    #endregion

    #region IComparable, IConvertible

    /// <summary>Compares the values; the other object may be of this type or a plain value.</summary>
    public int CompareTo(object obj)
    {
      if (obj == null)
        return 1;
      IecDataType<TType, TValue> other = obj as IecDataType<TType, TValue>;
      return Comparer<TValue>.Default.Compare(Value, other != null ? other.Value : (TValue)obj);
    }

    public TypeCode GetTypeCode() { return Convert.GetTypeCode(Value); }

    public bool ToBoolean(IFormatProvider provider) { return Convert.ToBoolean(Value, provider); }

    public byte ToByte(IFormatProvider provider) { return Convert.ToByte(Value, provider); }

    public char ToChar(IFormatProvider provider) { return Convert.ToChar(Value, provider); }

    public DateTime ToDateTime(IFormatProvider provider) { return Convert.ToDateTime(Value, provider); }

    public decimal ToDecimal(IFormatProvider provider) { return Convert.ToDecimal(Value, provider); }

    public double ToDouble(IFormatProvider provider) { return Convert.ToDouble(Value, provider); }

    public short ToInt16(IFormatProvider provider) { return Convert.ToInt16(Value, provider); }

    public int ToInt32(IFormatProvider provider) { return Convert.ToInt32(Value, provider); }

    public long ToInt64(IFormatProvider provider) { return Convert.ToInt64(Value, provider); }

    public sbyte ToSByte(IFormatProvider provider) { return Convert.ToSByte(Value, provider); }

    public float ToSingle(IFormatProvider provider) { return Convert.ToSingle(Value, provider); }

    public string ToString(IFormatProvider provider) { return ToString(); }

    public object ToType(Type conversionType, IFormatProvider provider) { return Convert.ChangeType(Value, conversionType, provider); }

    public ushort ToUInt16(IFormatProvider provider) { return Convert.ToUInt16(Value, provider); }

    public uint ToUInt32(IFormatProvider provider) { return Convert.ToUInt32(Value, provider); }

    public ulong ToUInt64(IFormatProvider provider) { return Convert.ToUInt64(Value, provider); }

    #endregion
  }
}
