using System;
using System.Collections.Generic;
using System.ComponentModel;
using VALVINOR.Core.Iec.Resources;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Runtime.Remoting;
using System.Text.RegularExpressions;

namespace VALVINOR.Core.Iec
{
  /// <summary>
  /// This <see langword="static"/> class provides helper methods for working with IEC 61131-3 elementary data types.
  /// </summary>
  /// <remarks>
  /// The following IEC data types are supported:
  /// <list type="bullet">
  /// <item><description><see cref="VALVINOR.Core.Iec.BOOL"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.SINT"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.INT"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.DINT"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.LINT"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.USINT"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.UINT"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.UDINT"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.ULINT"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.REAL"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.LREAL"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.TIME"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.TIME_OF_DAY"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.TOD"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.DATE"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.DATE_AND_TIME"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.DT"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.BYTE"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.WORD"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.DWORD"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.LWORD"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.STRING"/></description></item>
  /// <item><description><see cref="VALVINOR.Core.Iec.WSTRING"/></description></item>
  /// </list>
  /// </remarks>
  /// <threadsafety static="true"/>
  [ImmutableObject(true)]
  public static class Types
  {
    /// <summary>
    /// Declaration grammar for IEC syntax: optional REFERENCE TO, optional ARRAY [bounds] OF, then
    /// either STRING/WSTRING with an optional [length] or any other type name with an optional
    /// (min..max) subrange. For example "ARRAY [1..10] OF INT (0..100)" yields ArrayBounds "1..10",
    /// DataType "INT", MinValue "0" and MaxValue "100".
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private const string IecDataTypeDeclarationPatterns = @"^((?<ReferenceTo>REFERENCE TO[ ]+)?(ARRAY[ ]*\[[ ]*(?<ArrayBounds>[^\[\]\(\)]+)[ ]*\][ ]*OF[ ]+)?(((?<DataType>WSTRING|STRING)[ ]*(\[[ ]*(?<StringLength>[^\[\]\(\) ]+)[ ]*\])?)|((?<DataType>[^\[\]\(\) ]+)[ ]*(\([ ]*(?<MinValue>[^\[\]\(\) ]+)[ ]*\.\.[ ]*(?<MaxValue>[^\[\]\(\) ]+)[ ]*\))?)))$";

    /// <summary>
    /// Declaration grammar for table syntax: the array bounds follow the type in a trailing [..]
    /// instead of a leading ARRAY ... OF. For example "STRING[80][1..4]" yields StringLength "80"
    /// and ArrayBounds "1..4". Here the string length may not contain a dot, so a bracket holding
    /// ".." is taken as array bounds, not as a length.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private const string TableDataTypeDeclarationPatterns = @"^(((?<DataType>WSTRING|STRING)[ ]*(\[[ ]*(?<StringLength>[^\[\]\(\)\. ]+)[ ]*\])?[ ]*(\[[ ]*(?<ArrayBounds>[^\[\]\(\)]+)[ ]*\])?)|((?<DataType>[^\[\]\(\) ]+)[ ]*(\([ ]*(?<MinValue>[^\[\]\(\) ]+)[ ]*\.\.[ ]*(?<MaxValue>[^\[\]\(\) ]+)[ ]*\))?[ ]*(\[[ ]*(?<ArrayBounds>[^\[\]\(\)]+)[ ]*\])?))$";

    /// <summary>
    /// Indicates whether the Property <paramref name="propertyName"/> of the <see cref="Type"/>
    /// associated with the underlying data type of the specified <paramref name="typeCode"/>
    /// exists and has the value true.
    /// </summary>
    private static bool IsAnyHelper( IecTypeCode typeCode, string propertyName )
    {
      // Returns false rather than throwing, so callers may treat any unknown family flag as "not a
      // member".
      if ( string.IsNullOrEmpty( propertyName ) )
      {
        return false;
      }

      var handle = IecDataType.Instance.GetInstance( typeCode );
      if ( handle == null )
      {
        return false;
      }

      var iecData = handle.Unwrap();
      Type iecDataType = iecData.GetType();
      try
      {
        // The family flags are read as public static properties; FlattenHierarchy lets a flag
        // declared on a base type answer for every derived type.
        var property = iecDataType.GetProperty( propertyName, BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy );
        return property != null && Convert.ToBoolean( property.GetValue( iecData, null ) );
      }
      catch ( Exception )
      {
        // A getter that throws, or a value that cannot convert to bool, counts as "not in the
        // family".
        return false;
      }
    }

    private static bool IsValueInRange( IecTypeCode typeCode, object value, object minValue = null, object maxValue = null )
    {
      if ( value == null )
      {
        return false;
      }

      // Fixed separators: "." as the decimal mark and no group separator, so the result does not
      // depend on the current culture.
      var numberFormatInfo = new NumberFormatInfo { NumberDecimalSeparator = ".", NumberGroupSeparator = string.Empty };
      if ( typeCode == IecTypeCode.REAL )
      {
        var f = Convert.ToSingle( value, numberFormatInfo );
        // Infinity and NaN are rejected before any bound check, since they would otherwise compare
        // as ordered values.
        if ( REAL.IsInfinity( f ) || REAL.IsNaN( f ) )
        {
          return false;
        }
      }
      else if ( typeCode == IecTypeCode.LREAL )
      {
        var d = Convert.ToDouble( value, numberFormatInfo );
        if ( LREAL.IsInfinity( d ) || LREAL.IsNaN( d ) )
        {
          return false;
        }
      }

      // With no bounds given, every finite value passes. When only one bound is null, the call to
      // CompareTo still runs against that null.
      return minValue == null && maxValue == null || ( ( (IComparable)value ).CompareTo( minValue ) >= 0 && ( (IComparable)value ).CompareTo( maxValue ) <= 0 );
    }

    private static ValueRange InitializeValueRange( string name, string minValue, string maxValue )
    {
      // Returns null when the type name is not an enum member or either bound is blank; a range
      // needs both ends.
      if ( !Enum.IsDefined( typeof( IecTypeCode ), name ) || string.IsNullOrWhiteSpace( minValue ) || string.IsNullOrWhiteSpace( maxValue ) )
      {
        return null;
      }

      var typeCode = GetTypeCode( name );
      // String types carry a length, not a value range.
      if ( IsAnyString( typeCode ) )
      {
        return null;
      }

      var valueRange = new ValueRange { LowerBoundString = minValue, UpperBoundString = maxValue };
      double lb = Double.NaN, ub = Double.NaN;
      bool hasLb = false, hasUb = false;

      bool isInRange;
      object convertedValue;
      IIecFormattable iecFormattable;
      IConvertible convertible;

      // A bound that fails to parse, or parses but lies outside the type's own limits, leaves its
      // side unset. LowerBoundString still records the text.
      if ( TryParse( typeCode, minValue, out isInRange, out convertedValue, out iecFormattable, out convertible ) )
      {
        if ( isInRange )
        {
          hasLb = true;
          // Time-of-day types are reduced to the Int32 form that TIME.ConvertTimeSpanToInt32
          // gives, so they can compare as a double.
          if ( typeCode == IecTypeCode.TIME || typeCode == IecTypeCode.TIME_OF_DAY || typeCode == IecTypeCode.TOD )
          {
            lb = Convert.ToDouble( TIME.ConvertTimeSpanToInt32( (TimeSpan)convertedValue ) );
          }
          else if ( typeCode == IecTypeCode.DATE || typeCode == IecTypeCode.DATE_AND_TIME || typeCode == IecTypeCode.DT )
          {
            // Date types are reduced to the UInt32 form that DATE_AND_TIME.ConvertDateTimeToUInt32
            // gives, then widened to double.
            lb = Convert.ToDouble( DATE_AND_TIME.ConvertDateTimeToUInt32( (DateTime)convertedValue ) );
          }
          else
          {
            lb = Convert.ToDouble( convertedValue );
          }
        }
      }

      if ( TryParse( typeCode, maxValue, out isInRange, out convertedValue, out iecFormattable, out convertible ) )
      {
        if ( isInRange )
        {
          hasUb = true;
          if ( typeCode == IecTypeCode.TIME || typeCode == IecTypeCode.TIME_OF_DAY || typeCode == IecTypeCode.TOD )
          {
            ub = Convert.ToDouble( TIME.ConvertTimeSpanToInt32( (TimeSpan)convertedValue ) );
          }
          else if ( typeCode == IecTypeCode.DATE || typeCode == IecTypeCode.DATE_AND_TIME || typeCode == IecTypeCode.DT )
          {
            ub = Convert.ToDouble( DATE_AND_TIME.ConvertDateTimeToUInt32( (DateTime)convertedValue ) );
          }
          else
          {
            ub = Convert.ToDouble( convertedValue );
          }
        }
      }

      // LowerBound is assigned only when the parse succeeded, so an unparsable bound keeps
      // whatever default ValueRange holds.
      if ( hasLb )
      {
        valueRange.LowerBound = lb;
      }

      if ( hasUb )
      {
        valueRange.UpperBound = ub;
      }

      return valueRange;
    }

    #region Familly tests - i.e.: IsAny...

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY data type family.
    /// </summary>
    /// <param name="typeCode">An enumerated value.</param>
    public static bool IsAny( IecTypeCode typeCode )
    {
      // Every type code belongs to ANY, so the answer is true without any lookup.
      return true;
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY data type family.
    /// </summary>
    /// <param name="name">The name of an enumerated value.</param>
    public static bool IsAny( string name )
    {
      // Enum.IsDefined runs first so that an unknown name returns false instead of letting
      // Enum.Parse throw. The match is case-sensitive. Every string overload below follows the
      // same pattern.
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && IsAny( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_DERIVED data type family.
    /// </summary>
    /// <param name="typeCode">An enumerated value.</param>
    public static bool IsAnyDerived( IecTypeCode typeCode )
    {
      return IsAnyHelper( typeCode, "IsAnyDerived" );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_DERIVED data type family.
    /// </summary>
    /// <param name="name">The name of an enumerated value.</param>
    public static bool IsAnyDerived( string name )
    {
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && IsAnyDerived( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_ELEMENTARY data type family.
    /// </summary>
    /// <param name="typeCode">An enumerated value.</param>
    public static bool IsAnyElementary( IecTypeCode typeCode )
    {
      return IsAnyHelper( typeCode, "IsAnyElementary" );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_ELEMENTARY data type family.
    /// </summary>
    /// <param name="name">The name of an enumerated value.</param>
    public static bool IsAnyElementary( string name )
    {
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && IsAnyElementary( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_MAGNITUDE data type family.
    /// </summary>
    /// <param name="typeCode">An enumerated value.</param>
    public static bool IsAnyMagnitude( IecTypeCode typeCode )
    {
      return IsAnyHelper( typeCode, "IsAnyMagnitude" );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_MAGNITUDE data type family.
    /// </summary>
    /// <param name="name">The name of an enumerated value.</param>
    public static bool IsAnyMagnitude( string name )
    {
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && IsAnyMagnitude( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_NUM data type family.
    /// </summary>
    /// <param name="typeCode">An enumerated value.</param>
    public static bool IsAnyNum( IecTypeCode typeCode )
    {
      return IsAnyHelper( typeCode, "IsAnyNum" );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_NUM data type family.
    /// </summary>
    /// <param name="name">The name of an enumerated value.</param>
    public static bool IsAnyNum( string name )
    {
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && IsAnyNum( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_REAL data type family.
    /// </summary>
    /// <param name="typeCode">An enumerated value.</param>
    public static bool IsAnyReal( IecTypeCode typeCode )
    {
      return IsAnyHelper( typeCode, "IsAnyReal" );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_REAL data type family.
    /// </summary>
    /// <param name="name">The name of an enumerated value.</param>
    public static bool IsAnyReal( string name )
    {
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && IsAnyReal( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_INT data type family.
    /// </summary>
    /// <param name="typeCode">An enumerated value.</param>
    public static bool IsAnyInt( IecTypeCode typeCode )
    {
      return IsAnyHelper( typeCode, "IsAnyInt" );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_INT data type family.
    /// </summary>
    /// <param name="name">The name of an enumerated value.</param>
    public static bool IsAnyInt( string name )
    {
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && IsAnyInt( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is a TIME data type.
    /// </summary>
    /// <param name="typeCode">An enumerated value.</param>
    public static bool IsTime( IecTypeCode typeCode )
    {
      return IsAnyHelper( typeCode, "IsTime" );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is a TIME data type.
    /// </summary>
    /// <param name="name">The name of an enumerated value.</param>
    public static bool IsTime( string name )
    {
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && IsTime( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_BIT data type family.
    /// </summary>
    /// <param name="typeCode">An enumerated value.</param>
    public static bool IsAnyBit( IecTypeCode typeCode )
    {
      return IsAnyHelper( typeCode, "IsAnyBit" );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_BIT data type family.
    /// </summary>
    /// <param name="name">The name of an enumerated value.</param>
    public static bool IsAnyBit( string name )
    {
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && IsAnyBit( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_STRING data type family.
    /// </summary>
    /// <param name="typeCode">An enumerated value.</param>
    public static bool IsAnyString( IecTypeCode typeCode )
    {
      return IsAnyHelper( typeCode, "IsAnyString" );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_STRING data type family.
    /// </summary>
    /// <param name="name">The name of an enumerated value.</param>
    public static bool IsAnyString( string name )
    {
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && IsAnyString( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_DATE data type family.
    /// </summary>
    /// <param name="typeCode">An enumerated value.</param>
    public static bool IsAnyDate( IecTypeCode typeCode )
    {
      return IsAnyHelper( typeCode, "IsAnyDate" );
    }

    /// <summary>
    /// Indicates whether the specified <see langword="enum"/> is within the ANY_DATE data type family.
    /// </summary>
    /// <param name="name">The name of an enumerated value.</param>
    public static bool IsAnyDate( string name )
    {
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && IsAnyDate( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }
    #endregion

    #region CanConvertTo... methods
    /// <summary>
    /// Indicates whether the underlying data type of the specified enumerated value can be converted into its binary literal character sequence.
    /// </summary>
    /// <param name="typeCode">one of the <see cref="IecTypeCode"/> enumeration values.</param>
    /// <returns>true if it can be converted, false otherwise.</returns>
    public static bool CanConvertToIecBinaryString( IecTypeCode typeCode )
    {
      // Any non-string type can be written as a binary, octal, decimal or hex literal; the other
      // CanConvertTo checks share this rule.
      return !IsAnyString( typeCode );
    }

    /// <summary>
    /// Indicates whether the underlying data type of the data type <b><i>typeName</i></b>
    /// can be converted into its binary literal character sequence.
    /// </summary>
    /// <param name="name">The name of one of the <see cref="IecTypeCode"/> enumeration values.</param>
    /// <returns>true if it can be converted, false otherwise.</returns>
    public static bool CanConvertToIecBinaryString( string name )
    {
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && CanConvertToIecBinaryString( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }

    /// <summary>
    /// Indicates whether the underlying data type of the specified enumerated value can be converted into its octal literal character sequence.
    /// </summary>
    /// <param name="typeCode">one of the <see cref="IecTypeCode"/> enumeration values.</param>
    /// <returns>true if it can be converted, false otherwise.</returns>
    public static bool CanConvertToIecOctalString( IecTypeCode typeCode )
    {
      return !IsAnyString( typeCode );
    }

    /// <summary>
    /// Indicates whether the underlying data type of the data type <b><i>typeName</i></b>
    /// can be converted into its octal literal character sequence.
    /// </summary>
    /// <param name="name">The name of one of the <see cref="IecTypeCode"/> enumeration values.</param>
    /// <returns>true if it can be converted, false otherwise.</returns>
    public static bool CanConvertToIecOctalString( string name )
    {
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && CanConvertToIecOctalString( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }

    /// <summary>
    /// Indicates whether the underlying data type of the specified enumerated value can be converted into its decimal literal character sequence.
    /// </summary>
    /// <param name="typeCode">one of the <see cref="IecTypeCode"/> enumeration values.</param>
    /// <returns>true if it can be converted, false otherwise.</returns>
    public static bool CanConvertToIecDecimalString( IecTypeCode typeCode )
    {
      return !IsAnyString( typeCode );
    }

    /// <summary>
    /// Indicates whether the underlying data type of the data type <b><i>typeName</i></b>
    /// can be converted into its decimal literal character sequence.
    /// </summary>
    /// <param name="name">The name of one of the <see cref="IecTypeCode"/> enumeration values.</param>
    /// <returns>true if it can be converted, false otherwise.</returns>
    public static bool CanConvertToIecDecimalString( string name )
    {
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && CanConvertToIecDecimalString( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }

    /// <summary>
    /// Indicates whether the underlying data type of the specified enumerated value can be converted into its hexadecimal literal character sequence.
    /// </summary>
    /// <param name="typeCode">one of the <see cref="IecTypeCode"/> enumeration values.</param>
    /// <returns>true if it can be converted, false otherwise.</returns>
    public static bool CanConvertToIecHexadecimalString( IecTypeCode typeCode )
    {
      return !IsAnyString( typeCode );
    }

    /// <summary>
    /// Indicates whether the underlying data type of the data type <b><i>typeName</i></b>
    /// can be converted into its hexadecimal literal character sequence.
    /// </summary>
    /// <param name="name">The name of one of the <see cref="IecTypeCode"/> enumeration values.</param>
    /// <returns>true if it can be converted, false otherwise.</returns>
    public static bool CanConvertToIecHexadecimalString( string name )
    {
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && CanConvertToIecHexadecimalString( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ) );
    }
    #endregion

    #region TryParse... methods
    /// <summary>
    /// Converts the specified IEC literal representation to its <see cref="IIecFormattable"/> equivalent
    /// and returns a value indicating whether the conversion succeeded.
    /// </summary>
    public static bool TryParse( IecTypeCode typeCode, string value, out bool isInRange, out IIecFormattable iecFormattable )
    {
      object convertedValue;
      IConvertible convertible;
      return TryParse( typeCode, value, out isInRange, out convertedValue, out iecFormattable, out convertible );
    }

    /// <summary>
    /// Converts the specified IEC literal representation to its <see cref="IIecFormattable"/> equivalent
    /// and returns a value indicating whether the conversion succeeded.
    /// </summary>
    public static bool TryParse( string name, string value, out bool isInRange, out IIecFormattable iecFormattable )
    {
      isInRange = false;
      iecFormattable = null;

      return Enum.IsDefined( typeof( IecTypeCode ), name ) && TryParse( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ), value, out isInRange, out iecFormattable );
    }

    /// <summary>
    /// Converts the specified IEC literal representation to its <see cref="IIecFormattable"/> equivalent
    /// and returns a value indicating whether the conversion succeeded.
    /// </summary>
    [CLSCompliant( false )]
    public static bool TryParse( IecTypeCode typeCode, string value, out bool isInRange, out object convertedValue, out IIecFormattable iecFormattable, out IConvertible convertible )
    {
      isInRange = false;
      convertedValue = null;
      iecFormattable = null;
      convertible = null;

      try
      {
        // A null handle means no instance could be built for this type code and text, and this is
        // reported as a parse failure.
        var handle = IecDataType.Instance.GetInstance( typeCode, value );
        if ( handle == null )
        {
          return false;
        }

        var iecData = handle.Unwrap();
        iecFormattable = (IIecFormattable)iecData;
        convertible = (IConvertible)iecData;

        // Once the instance exists, the parse counts as successful. Failure to read Value or to
        // range-check only leaves convertedValue null and isInRange false.
        try
        {
          var iecDataGenericType = IecDataType.Instance.GetGenericTypeDefinition( typeCode );
          Type iecDataType = iecData.GetType();
          // The Value property is looked up by its return type, taken from the generic definition
          // registered for the type code.
          var property = iecDataType.GetProperty( "Value", iecDataGenericType );
          convertedValue = property == null ? null : property.GetValue( iecData, null );
          // The range check receives the IEC wrapper object, not convertedValue.
          isInRange = IsValueInRange( typeCode, iecData );
        }
        catch ( Exception )
        {
        }

        return true;
      }
      catch ( OverflowException )
      {
        isInRange = false;
        return true;
      }
      catch ( Exception e )
      {
        isInRange = false;
        // An overflow wrapped by a reflection call is treated the same as a direct overflow. Any
        // other exception means the text was not a valid literal.
        return e.InnerException is OverflowException;
      }
    }

    /// <summary>
    /// Converts the specified IEC literal representation to its <see cref="IIecFormattable"/> equivalent
    /// and returns a value indicating whether the conversion succeeded.
    /// </summary>
    [CLSCompliant( false )]
    public static bool TryParse( string name, string value, out bool isInRange, out object convertedValue, out IIecFormattable iecFormattable, out IConvertible convertible )
    {
      isInRange = false;
      convertedValue = null;
      iecFormattable = null;
      convertible = null;

      return Enum.IsDefined( typeof( IecTypeCode ), name ) && TryParse( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ), value, out isInRange, out convertedValue, out iecFormattable, out convertible );
    }

    /// <summary>
    /// Converts the specified IEC literal representation of a number to its <see cref="IIecFormattable"/> equivalent
    /// and returns a value indicating whether the conversion succeeded.
    /// </summary>
    public static bool TryParse( IecTypeCode typeCode, string value, string minValue, string maxValue, out bool isInRange, out IIecFormattable iecFormattable )
    {
      object convertedValue;
      IConvertible convertible;
      return TryParse( typeCode, value, minValue, maxValue, out isInRange, out convertedValue, out iecFormattable, out convertible );
    }

    /// <summary>
    /// Converts the specified IEC literal representation of a number to its <see cref="IIecFormattable"/> equivalent
    /// and returns a value indicating whether the conversion succeeded.
    /// </summary>
    public static bool TryParse( string name, string value, string minValue, string maxValue, out bool isInRange, out IIecFormattable iecFormattable )
    {
      isInRange = false;
      iecFormattable = null;

      return Enum.IsDefined( typeof( IecTypeCode ), name ) && TryParse( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ), value, minValue, maxValue, out isInRange, out iecFormattable );
    }

    /// <summary>
    /// Converts the specified IEC literal representation of a number to its <see cref="IIecFormattable"/> equivalent
    /// and returns a value indicating whether the conversion succeeded.
    /// </summary>
    [CLSCompliant( false )]
    public static bool TryParse( IecTypeCode typeCode, string value, string minValue, string maxValue, out bool isInRange, out object convertedValue, out IIecFormattable iecFormattable, out IConvertible convertible )
    {
      isInRange = false;
      convertedValue = null;
      iecFormattable = null;
      convertible = null;

      try
      {
        // Unlike the overload without bounds, there is no null check here. A null handle throws
        // inside the try and ends as false.
        var handle = IecDataType.Instance.GetInstance( typeCode, value );
        var iecData = handle.Unwrap();
        iecFormattable = (IIecFormattable)iecData;
        convertible = (IConvertible)iecData;

        try
        {
          var iecDataGenericType = IecDataType.Instance.GetGenericTypeDefinition( typeCode );
          Type iecDataType = iecData.GetType();
          var property = iecDataType.GetProperty( "Value", iecDataGenericType );
          convertedValue = property == null ? null : property.GetValue( iecData, null );

          // The bounds are parsed as the same IEC type as the value, so the comparison works on
          // like types. A bound that fails to parse leaves isInRange false while the method still
          // returns true.
          var minIecDataHandle = IecDataType.Instance.GetInstance( typeCode, minValue );
          object minIecData = minIecDataHandle.Unwrap();

          var maxIecDataHandle = IecDataType.Instance.GetInstance( typeCode, maxValue );
          object maxIecData = maxIecDataHandle.Unwrap();

          isInRange = IsValueInRange( typeCode, iecData, minIecData, maxIecData );
        }
        catch ( Exception )
        {
        }

        return true;
      }
      catch ( OverflowException )
      {
        isInRange = false;
        return true;
      }
      catch ( Exception e )
      {
        isInRange = false;
        if ( e.InnerException is OverflowException )
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Converts the specified IEC literal representation to its <see cref="IIecFormattable"/> equivalent
    /// and returns a value indicating whether the conversion succeeded.
    /// </summary>
    [CLSCompliant( false )]
    public static bool TryParse( string name, string value, string minValue, string maxValue, out bool isInRange, out object convertedValue, out IIecFormattable iecFormattable, out IConvertible convertible )
    {
      isInRange = false;
      convertedValue = null;
      iecFormattable = null;
      convertible = null;

      // This overload calls the full version, so convertedValue and convertible are filled in on
      // success.
      return Enum.IsDefined( typeof( IecTypeCode ), name ) && TryParse( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ), value, minValue, maxValue, out isInRange, out convertedValue, out iecFormattable, out convertible );
    }
    #endregion

    #region TryInitialize... methods
    /// <summary>
    /// Initializes an IEC data type from its binary (raw) representation and returns a value indicating whether the operation succeeded.
    /// </summary>
    /// <param name="typeCode">An <see cref="IecTypeCode"/> enumerated constant</param>
    /// <param name="value">A binary representation of this data type.</param>
    /// <param name="isInRange">true if within range, false otherwise.</param>
    /// <param name="iecFormattable">An <see cref="IIecFormattable"/> value indicating the result of the initialization if succeeded, null otherwise.</param>
    /// <returns>true if initialization succeeded, false otherwise.</returns>
    public static bool TryInitialize( IecTypeCode typeCode, byte[] value, out bool isInRange, out IIecFormattable iecFormattable )
    {
      isInRange = false;
      iecFormattable = null;

      try
      {
        // The raw bytes are decoded by the type's own factory. The outcome rules match the
        // text-based TryParse.
        var handle = IecDataType.Instance.GetInstance( typeCode, value );
        if ( handle == null )
        {
          return false;
        }

        var iecData = handle.Unwrap();
        iecFormattable = (IIecFormattable)iecData;

        try
        {
          var iecDataGenericType = IecDataType.Instance.GetGenericTypeDefinition( typeCode );
          Type iecDataType = iecData.GetType();
          var property = iecDataType.GetProperty( "Value", iecDataGenericType );
          if ( property != null )
          {
            // The value is read only to force any decode or overflow error to surface here. The
            // result itself is discarded.
            property.GetValue( iecData, null );
          }
          isInRange = IsValueInRange( typeCode, iecData );
        }
        catch ( Exception )
        {
        }

        return true;
      }
      catch ( OverflowException )
      {
        isInRange = false;
        return true;
      }
      catch ( Exception e )
      {
        isInRange = false;
        if ( e.InnerException is OverflowException )
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Initializes an IEC data type from its binary (raw) representation and returns a value indicating whether the operation succeeded.
    /// </summary>
    /// <param name="name">The name of an <see cref="IecTypeCode"/> enumerated constant</param>
    /// <param name="value">A binary representation of this data type.</param>
    /// <param name="isInRange">true if within range, false otherwise.</param>
    /// <param name="iecFormattable">An <see cref="IIecFormattable"/> value indicating the result of the initialization if succeeded, null otherwise.</param>
    /// <returns>true if initialization succeeded, false otherwise.</returns>
    public static bool TryInitialize( string name, byte[] value, out bool isInRange, out IIecFormattable iecFormattable )
    {
      isInRange = false;
      iecFormattable = null;

      return Enum.IsDefined( typeof( IecTypeCode ), name ) && TryInitialize( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ), value, out isInRange, out iecFormattable );
    }

    /// <summary>
    /// Initializes an IEC data type from its binary (raw) representation and returns a value indicating whether the operation succeeded.
    /// </summary>
    /// <param name="typeCode">An <see cref="IecTypeCode"/> enumerated constant</param>
    /// <param name="value">A binary representation of this data type.</param>
    /// <param name="minValue">The IEC literal representation of the lower bound.</param>
    /// <param name="maxValue">The IEC literal representation of the upper bound.</param>
    /// <param name="isInRange">true if within range, false otherwise.</param>
    /// <param name="iecFormattable">An <see cref="IIecFormattable"/> value indicating the result of the initialization if succeeded, null otherwise.</param>
    /// <returns>true if initialization succeeded, false otherwise.</returns>
    public static bool TryInitialize( IecTypeCode typeCode, byte[] value, string minValue, string maxValue, out bool isInRange, out IIecFormattable iecFormattable )
    {
      isInRange = false;
      iecFormattable = null;

      try
      {
        // There is no null check here. A null handle throws and ends as false.
        var handle = IecDataType.Instance.GetInstance( typeCode, value );
        var iecData = handle.Unwrap();
        iecFormattable = (IIecFormattable)iecData;

        try
        {
          var iecDataGenericType = IecDataType.Instance.GetGenericTypeDefinition( typeCode );
          Type iecDataType = iecData.GetType();
          var property = iecDataType.GetProperty( "Value", iecDataGenericType );
          if ( property != null )
          {
            property.GetValue( iecData, null );
          }

          var minIecDataHandle = IecDataType.Instance.GetInstance( typeCode, minValue );
          object minIecData = minIecDataHandle.Unwrap();

          var maxIecDataHandle = IecDataType.Instance.GetInstance( typeCode, maxValue );
          object maxIecData = maxIecDataHandle.Unwrap();

          isInRange = IsValueInRange( typeCode, iecData, minIecData, maxIecData );

        }
        catch ( Exception )
        {
        }

        return true;
      }
      catch ( OverflowException )
      {
        isInRange = false;
        return true;
      }
      catch ( Exception e )
      {
        isInRange = false;
        if ( e.InnerException is OverflowException )
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Initializes an IEC data type from its binary (raw) representation and returns a value indicating whether the operation succeeded.
    /// </summary>
    /// <param name="name">The name of an <see cref="IecTypeCode"/> enumerated constant</param>
    /// <param name="value">A binary representation of this data type.</param>
    /// <param name="minValue">The IEC literal representation of the lower bound.</param>
    /// <param name="maxValue">The IEC literal representation of the upper bound.</param>
    /// <param name="isInRange">true if within range, false otherwise.</param>
    /// <param name="iecFormattable">An <see cref="IIecFormattable"/> value indicating the result of the initialization if succeeded, null otherwise.</param>
    /// <returns>true if initialization succeeded, false otherwise.</returns>
    public static bool TryInitialize( string name, byte[] value, string minValue, string maxValue, out bool isInRange, out IIecFormattable iecFormattable )
    {
      isInRange = false;
      iecFormattable = null;

      return Enum.IsDefined( typeof( IecTypeCode ), name ) && TryInitialize( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ), value, minValue, maxValue, out isInRange, out iecFormattable );
    }
    #endregion

    #region Functional methods
    /// <summary>
    /// Gets the MinValue and MaxValue of the underlying data type of an IEC elementary data type specified by the parameter <paramref name="typeCode"/>.
    /// </summary>
    public static void GetElementaryDataTypeRanges( IecTypeCode typeCode, out string minValue, out string maxValue )
    {
      // Both outputs start empty, so any failure below hands back empty strings rather than
      // throwing.
      minValue = maxValue = string.Empty;

      var handle = IecDataType.Instance.GetInstance( typeCode );
      if ( handle == null )
      {
        return;
      }

      var iecData = handle.Unwrap();
      Type iecDataType = iecData.GetType();

      try
      {
        // The limits come from the static MinValueString and MaxValueString properties found on
        // the IEC type.
        var minProperty = iecDataType.GetProperty( "MinValueString", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy );
        var maxProperty = iecDataType.GetProperty( "MaxValueString", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy );

        minValue = ( minProperty == null ) ? string.Empty : Convert.ToString( minProperty.GetValue( iecData, null ) );
        maxValue = ( maxProperty == null ) ? string.Empty : Convert.ToString( maxProperty.GetValue( iecData, null ) );
      }
      catch ( Exception )
      {
      }
    }

    /// <summary>
    /// Gets the MinValue and MaxValue of the underlying data type of an IEC elementary data type specified by the parameter <paramref name="name"/>.
    /// </summary>
    public static void GetElementaryDataTypeRanges( string name, out string minValue, out string maxValue )
    {
      minValue = maxValue = string.Empty;
      if ( !Enum.IsDefined( typeof( IecTypeCode ), name ) )
      {
        return;
      }
      GetElementaryDataTypeRanges( (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false ), out minValue, out maxValue );
    }

    /// <summary>
    /// Gets the Name (Abbreviation) of the underlying data type of an IEC elementary data type specified by the parameter <paramref name="typeCode"/>.
    /// </summary>
    public static string GetTypeName( IecTypeCode typeCode )
    {
      var handle = IecDataType.Instance.GetInstance( typeCode );
      if ( handle == null )
      {
        return string.Empty;
      }

      var iecData = handle.Unwrap();
      Type iecDataType = iecData.GetType();

      try
      {
        var propertyName = "Name";
        // TIME_OF_DAY and DATE_AND_TIME return their long names, while the other types use their
        // short names. This keeps them apart from the aliases TOD and DT.
        if ( typeCode == IecTypeCode.TIME_OF_DAY || typeCode == IecTypeCode.DATE_AND_TIME )
        {
          propertyName = "LongName";
        }
        var property = iecDataType.GetProperty( propertyName, BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy );
        return property == null ? string.Empty : Convert.ToString( property.GetValue( iecData, null ) );
      }
      catch ( Exception )
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Besides enum names, this accepts the short literal prefixes "D" for DATE and "T" for TIME.
    /// Any other name throws ArgumentOutOfRangeException. A null name also throws.
    /// </summary>
    public static IecTypeCode GetTypeCode( string name )
    {
      if ( Enum.IsDefined( typeof( IecTypeCode ), name ) )
      {
        return (IecTypeCode)Enum.Parse( typeof( IecTypeCode ), name, false );
      }
      if ( name.Equals( "D" ) )
      {
        return IecTypeCode.DATE;
      }
      if ( name.Equals( "T" ) )
      {
        return IecTypeCode.TIME;
      }

      throw new ArgumentOutOfRangeException( "name", string.Format( ErrorMessages.TypeNameNotFound, name ) );
    }

    public static bool IsValidTypeDefinition( string type, bool iecSyntax )
    {
      if ( string.IsNullOrEmpty( type ) )
      {
        return false;
      }

      // Matching is case-insensitive, and both grammars are anchored, so the whole text must
      // match.
      var m = Regex.Match( type, iecSyntax ? IecDataTypeDeclarationPatterns : TableDataTypeDeclarationPatterns, RegexOptions.IgnoreCase );
      if ( m.Length <= 0 )
      {
        return false;
      }

      return true;
    }

    public static string GetSimpleNameOf( string type, bool iecSyntax )
    {
      if ( string.IsNullOrEmpty( type ) )
      {
        return string.Empty;
      }

      var m = Regex.Match( type, iecSyntax ? IecDataTypeDeclarationPatterns : TableDataTypeDeclarationPatterns, RegexOptions.IgnoreCase );
      if ( m.Length <= 0 )
      {
        return type;
      }

      // When the group is absent, Result may give back the literal pattern text. Both that text
      // and an empty result mean "no type found", and the input is then returned unchanged.
      string dataType = m.Result( "${DataType}" );
      return string.IsNullOrEmpty( dataType ) || dataType.Equals( "${DataType}" ) ? type : dataType;
    }

    public static int GetStringLengthOf( string type, bool iecSyntax )
    {
      if ( string.IsNullOrEmpty( type ) )
      {
        return 0;
      }

      try
      {
        var m = Regex.Match( type, iecSyntax ? IecDataTypeDeclarationPatterns : TableDataTypeDeclarationPatterns, RegexOptions.IgnoreCase );
        if ( m.Length <= 0 )
        {
          return 0;
        }

        string dataType = m.Result( "${DataType}" );
        // Only STRING and WSTRING carry a length. For any other type, and for any parse error, the
        // result is 0.
        if ( string.IsNullOrEmpty( dataType ) || dataType.Equals( "${DataType}" ) || ( !dataType.ToUpper().Equals( "STRING" ) && !dataType.ToUpper().Equals( "WSTRING" ) ) )
        {
          return 0;
        }

        string stringLength = m.Result( "${StringLength}" );
        if ( string.IsNullOrEmpty( stringLength ) || dataType.Equals( "${StringLength}" ) )
        {
          return 0;
        }

        return DINT.Parse( stringLength ).Value;
      }
      catch
      {
        return 0;
      }
    }

    public static string GetStringIndexStringOf( string type, bool iecSyntax )
    {
      if ( string.IsNullOrEmpty( type ) )
      {
        return string.Empty;
      }

      try
      {
        var m = Regex.Match( type, iecSyntax ? IecDataTypeDeclarationPatterns : TableDataTypeDeclarationPatterns, RegexOptions.IgnoreCase );
        if ( m.Length <= 0 )
        {
          return string.Empty;
        }

        string dataType = m.Result( "${DataType}" );
        if ( string.IsNullOrEmpty( dataType ) || dataType.Equals( "${DataType}" ) || ( !dataType.ToUpper().Equals( "STRING" ) && !dataType.ToUpper().Equals( "WSTRING" ) ) )
        {
          return string.Empty;
        }

        string stringLength = m.Result( "${StringLength}" );
        return string.IsNullOrEmpty( stringLength ) || dataType.Equals( "${StringLength}" ) ? string.Empty : stringLength;
      }
      catch
      {
        return string.Empty;
      }
    }

    public static bool GetDataTypeRangesOf( string type, bool iecSyntax, out bool hasRange, out string minValue, out string maxValue )
    {
      minValue = maxValue = string.Empty;
      // Returns false only when no range could be built. hasRange tells an explicit subrange apart
      // from the type's default limits.
      var range = GetDataTypeRangesOf( type, iecSyntax, out hasRange );
      if ( range == null )
      {
        return false;
      }

      minValue = range.LowerBoundString;
      maxValue = range.UpperBoundString;
      return true;
    }

    public static ValueRange GetDataTypeRangesOf( string type, bool iecSyntax, out bool hasRange )
    {
      hasRange = false;

      if ( string.IsNullOrEmpty( type ) )
      {
        return null;
      }

      var m = Regex.Match( type, iecSyntax ? IecDataTypeDeclarationPatterns : TableDataTypeDeclarationPatterns, RegexOptions.IgnoreCase );
      if ( m.Length <= 0 )
      {
        return null;
      }

      string dataType = m.Result( "${DataType}" );
      if ( string.IsNullOrEmpty( dataType ) || dataType.Equals( "${DataType}" ) )
      {
        return null;
      }

      dataType = dataType.ToUpperInvariant();
      string minValue = m.Result( "${MinValue}" );
      if ( string.IsNullOrEmpty( minValue ) || minValue.Equals( "${MinValue}" ) )
      {
        minValue = string.Empty;
      }

      string maxValue = m.Result( "${MaxValue}" );
      if ( string.IsNullOrEmpty( maxValue ) || maxValue.Equals( "${MaxValue}" ) )
      {
        maxValue = string.Empty;
      }

      // When the declaration has no (min..max), the type's own elementary limits are used and
      // hasRange stays false.
      if ( string.IsNullOrEmpty( minValue ) && string.IsNullOrEmpty( maxValue ) )
      {
        GetElementaryDataTypeRanges( dataType, out minValue, out maxValue );
      }
      else
      {
        hasRange = true;
      }

      return InitializeValueRange( dataType, minValue, maxValue );
    }

    public static string ConvertToIec( string type )
    {
      if ( string.IsNullOrEmpty( type ) )
      {
        return string.Empty;
      }

      // The input is always read with the table grammar, and the output is built in IEC form. For
      // example "INT[1..3, 0..1]" becomes "ARRAY [1..3, 0..1] OF INT".
      var m = Regex.Match( type, TableDataTypeDeclarationPatterns, RegexOptions.IgnoreCase );
      if ( m.Length <= 0 )
      {
        return string.Empty;
      }

      string dataType = m.Result( "${DataType}" );
      if ( string.IsNullOrEmpty( dataType ) || dataType.Equals( "${DataType}" ) )
      {
        return string.Empty;
      }

      string stringLength = m.Result( "${StringLength}" );
      if ( string.IsNullOrEmpty( stringLength ) || dataType.Equals( "${StringLength}" ) )
      {
        stringLength = string.Empty;
      }

      // The input is parsed a second time with the table grammar, this time to split the bounds
      // into dimensions.
      var arrayBounds = GetArrayBoundsOf( type, false );
      var stringBuilder = new System.Text.StringBuilder();
      if ( arrayBounds != null )
      {
        stringBuilder.Append( "ARRAY [" );
        for ( int i = 0; i < arrayBounds.Count; i++ )
        {
          var arrayBound = arrayBounds[i];
          stringBuilder.AppendFormat( "{0}..{1}", arrayBound.LowerBoundString, arrayBound.UpperBoundString );
          if ( i + 1 < arrayBounds.Count )
          {
            stringBuilder.Append( ", " );
          }
        }
        stringBuilder.Append( "] OF " );
      }

      stringBuilder.Append( dataType );
      if ( !string.IsNullOrEmpty( stringLength ) )
      {
        stringBuilder.AppendFormat( "[{0}]", stringLength );
      }

      string minValue = m.Result( "${MinValue}" );
      string maxValue = m.Result( "${MaxValue}" );
      if ( !string.IsNullOrEmpty( minValue ) && !minValue.Equals( "${MinValue}" ) && !string.IsNullOrEmpty( maxValue ) && !maxValue.Equals( "${MaxValue}" ) )
      {
        stringBuilder.AppendFormat( " ({0}..{1})", minValue, maxValue );
      }

      return stringBuilder.ToString();
    }

    public static List<ArrayDimension> GetArrayBoundsOf( string type, bool iecSyntax )
    {
      if ( string.IsNullOrEmpty( type ) )
      {
        return null;
      }

      List<ArrayDimension> arrayDimensions;
      try
      {
        var m = Regex.Match( type, iecSyntax ? IecDataTypeDeclarationPatterns : TableDataTypeDeclarationPatterns, RegexOptions.IgnoreCase );
        if ( m.Length <= 0 )
        {
          return null;
        }

        string arrayBounds = m.Result( "${ArrayBounds}" );
        if ( string.IsNullOrEmpty( arrayBounds ) || arrayBounds.Equals( "${ArrayBounds}" ) )
        {
          return null;
        }

        string[] bounds;
        char[] comma = { ',' };
        // Each comma-separated part is one dimension, and each must hold "..". A part without it
        // makes Substring throw, so the whole result becomes null.
        bounds = arrayBounds.Trim().Split( comma );
        if ( bounds.Length == 0 )
        {
          bounds[0] = arrayBounds;
        }

        arrayDimensions = new List<ArrayDimension>();
        foreach ( var bound in bounds )
        {
          var arrayDimension = new ArrayDimension();
          var index = bound.IndexOf( "..", StringComparison.Ordinal );
          arrayDimension.LowerBoundString = bound.Substring( 0, index ).Trim();
          arrayDimension.UpperBoundString = bound.Substring( index + 2 ).Trim();
          arrayDimensions.Add( arrayDimension );
        }
      }
      catch ( Exception )
      {
        arrayDimensions = null;
      }

      return arrayDimensions;
    }

    [CLSCompliant( false )]
    public static ulong GetArrayElementCountOf( string type, bool iecSyntax )
    {
      ulong elementCount = 0;
      if ( string.IsNullOrEmpty( type ) )
      {
        return elementCount;
      }

      var arrayDimensions = GetArrayBoundsOf( type, iecSyntax );
      if ( arrayDimensions == null || arrayDimensions.Count <= 0 )
      {
        return elementCount;
      }

      try
      {
        for ( int index = 0; index < arrayDimensions.Count; index++ )
        {
          var arrayDimension = arrayDimensions[index];
          // A dimension with ArrayLength -1 makes the total 0, so the count is never partial.
          if ( arrayDimension == null || arrayDimension.ArrayLength == -1 )
          {
            return 0;
          }

          if ( index == 0 )
          {
            elementCount = (ulong)arrayDimension.ArrayLength;
          }
          else
          {
            // The total is the product of the dimension lengths. For example [1..3, 0..1] gives 3
            // × 2 = 6 elements.
            elementCount *= (ulong)arrayDimension.ArrayLength;
          }
        }
      }
      catch ( Exception )
      {
        elementCount = 0;
      }

      return elementCount;
    }
    #endregion
  }
}
