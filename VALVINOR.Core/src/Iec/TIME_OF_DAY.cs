/*
 * Holds an IEC 61131-3 TIME_OF_DAY value as an immutable TimeSpan from 00:00:00.000 to
 * 23:59:59.999. A value can come from a TimeSpan, a literal string, a uint or four bytes. Strings
 * go through Parse, which tries a typed time-of-day literal first and otherwise reads a plain or
 * based integer. Integer forms in both directions pass through TIME.ConvertInt32ToTimeSpan and
 * TIME.ConvertTimeSpanToInt32, so the numeric encoding is whatever TIME defines. The uint
 * constructor and Parse reject results outside the range.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

namespace VALVINOR.Core.Iec
{
    [ImmutableObject(true)]
    [SuppressMessage( "ReSharper", "InconsistentNaming" )]
    public sealed class TIME_OF_DAY : IecDataType<TIME_OF_DAY, TimeSpan>
    {
        /// <summary>
        /// Fills the type's static descriptors once, before first use. These are the TOD and
        /// TIME_OF_DAY prefixes, the bounds that the uint constructor and Parse check, and the
        /// flags that mark a date type with all four numeric string forms.
        /// </summary>
        static TIME_OF_DAY()
        {
            Name = IecTypeCode.TOD.ToString();
            LongName = IecTypeCode.TIME_OF_DAY.ToString();
            Description = Resources.DatatypeDescriptions.TIME_OF_DAY;
            IecTypeCode = IecTypeCode.TIME_OF_DAY;
            // The maximum has a zero days component. For values within the bounds, Hours in
            // ToString is therefore always 0 to 23.
            MaxValue       = new TimeSpan( 0, 23, 59, 59, 999 );
            MinValue       = new TimeSpan( 0, 0, 0, 0, 0 );
            MaxValueString = "TOD#23:59:59.999";
            MinValueString = "TOD#00:00:00.000";
            IsAnyReal = false;
            IsAnyInt = false;
            IsTime   = false;
            IsAnyBit = false;
            IsAnyString = false;
            IsAnyDate = true;
            CanConvertToIecBinaryString = true;
            CanConvertToIecOctalString = true;
            CanConvertToIecDecimalString = true;
            CanConvertToIecHexadecimalString = true;
        }

        #region constructors

        public TIME_OF_DAY( TimeSpan value )
            : base( value )
        {
        }

        public TIME_OF_DAY( string value )
            : base( value )
        {
        }

        /// <summary>
        /// Converts through TIME's int-based conversion after casting to int. Value is assigned
        /// only when the resulting TimeSpan lies within the bounds, otherwise it throws
        /// OverflowException.
        /// </summary>
        [CLSCompliant( false )]
        public TIME_OF_DAY( uint value )
        {
            var result = TIME.ConvertInt32ToTimeSpan( (int)value );
            if( result < MinValue || result > MaxValue )
                throw new OverflowException( string.Format( Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString ) );
            Value = result;
        }

        /// <summary>
        /// Reads the first four bytes as a signed Int32 in the machine's byte order (BitConverter),
        /// so the array must hold at least four bytes.
        /// </summary>
        public TIME_OF_DAY( byte[] value )
            : base( TIME.ConvertInt32ToTimeSpan( BitConverter.ToInt32( value, 0 ) ) )
        {
        }

        #endregion

        #region methods

        /// <summary>
        ///     returns the binary representation of a value as defined in IEC 61131-3
        /// </summary>
        /// <param name="withSign">
        ///     if true, sign will be included in representation (always positive) [default = false ]
        /// </param>
        /// <param name="withUnderscores">
        ///     if true, bitstring will be separated by underscores [default = false ]
        /// </param>
        /// <returns>binary string representation</returns>
        [SuppressMessage( "Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Convert.ToString(System.Int64,System.Int32)" )]
        public override string ToIecBinaryString( bool withSign, bool withUnderscores )
        {
            var stringBuilder = new StringBuilder();
            // The prefix appears only when the inherited hasTypeDefinition flag is set, and
            // longTypeFormat chooses TIME_OF_DAY# over TOD#.
            if( hasTypeDefinition ) stringBuilder.AppendFormat( "{0}#", longTypeFormat ? LongName : Name );
            stringBuilder.Append( withSign ? "+2#" : "2#" );
            var valueAsInt32 = TIME.ConvertTimeSpanToInt32( Value );
            // The number comes from TIME.ConvertTimeSpanToInt32. Padding to 32 binary digits gives
            // a fixed width for the eight four-digit underscore groups.
            var bitString = Convert.ToString( valueAsInt32, 2 ).PadLeft( 32, '0' ); // PadLeft() ok, since twocomplement always 32 bits
            if( withUnderscores )
            {
                stringBuilder.AppendFormat( "{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}",
                                            bitString.Substring( 0, 4 ),
                                            bitString.Substring( 4, 4 ),
                                            bitString.Substring( 8, 4 ),
                                            bitString.Substring( 12, 4 ),
                                            bitString.Substring( 16, 4 ),
                                            bitString.Substring( 20, 4 ),
                                            bitString.Substring( 24, 4 ),
                                            bitString.Substring( 28, 4 ) );
            }
            else
                stringBuilder.Append( bitString );

            return stringBuilder.ToString();
        }

        [SuppressMessage( "Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Convert.ToString(System.Int64,System.Int32)" )]
        public override string ToIecOctalString( bool withSign, bool withUnderscores )
        {
            var stringBuilder = new StringBuilder();
            if( hasTypeDefinition ) stringBuilder.AppendFormat( "{0}#", longTypeFormat ? LongName : Name );
            stringBuilder.Append( withSign ? "+8#" : "8#" );
            var valueAsInt32 = TIME.ConvertTimeSpanToInt32( Value );
            // At most 11 octal digits are needed for 32 bits, and padding to 12 allows four groups
            // of three.
            var bitString = Convert.ToString( valueAsInt32, 8 ).PadLeft( 12, '0' ); // PadLeft() ok, since twocomplement always 32 bits
            if( withUnderscores )
            {
                stringBuilder.AppendFormat( "{0}_{1}_{2}_{3}",
                                            bitString.Substring( 0, 3 ),
                                            bitString.Substring( 3, 3 ),
                                            bitString.Substring( 6, 3 ),
                                            bitString.Substring( 9, 3 ) );
            }
            else
                stringBuilder.Append( bitString );

            return stringBuilder.ToString();
        }

        public override string ToIecDecimalString()
        {
            // Prints the TIME-encoded integer in decimal, with no type or base prefix.
            return TIME.ConvertTimeSpanToInt32( Value ).ToString( CultureInfo.InvariantCulture ).ToUpper();
        }

        [SuppressMessage( "Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Convert.ToString(System.Int64,System.Int32)" )]
        public override string ToIecHexadecimalString( bool withSign, bool withUnderscores )
        {
            var stringBuilder = new StringBuilder();
            if( hasTypeDefinition ) stringBuilder.AppendFormat( "{0}#", longTypeFormat ? LongName : Name );
            stringBuilder.Append( withSign ? "+16#" : "16#" );
            var valueAsInt32 = TIME.ConvertTimeSpanToInt32( Value );
            // Eight upper-case hex digits cover 32 bits and split into two groups of four.
            var bitString = Convert.ToString( valueAsInt32, 16 ).ToUpper().PadLeft( 8, '0' ); // PadLeft() ok, since twocomplement always 32 bits
            if( withUnderscores )
            {
                stringBuilder.AppendFormat( "{0}_{1}",
                                            bitString.Substring( 0, 4 ),
                                            bitString.Substring( 4, 4 ) );
            }
            else
                stringBuilder.Append( bitString );

            return stringBuilder.ToString();
        }

        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            // Always writes the prefix and two-digit fields. Milliseconds are added only when
            // non-zero, so 08:00:00 prints as TOD#08:00:00 and 13:05:07.040 as TOD#13:05:07.040.
            stringBuilder.AppendFormat( "{0}#{1:00}:{2:00}:{3:00}", longTypeFormat ? LongName : Name, Value.Hours, Value.Minutes, Value.Seconds );
            if( Value.Milliseconds > 0 )
                stringBuilder.AppendFormat( ".{0:000}", Value.Milliseconds );

            return stringBuilder.ToString();
        }

        [SuppressMessage( "Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToUInt32(System.String,System.Int32)" )]
        [SuppressMessage( "Microsoft.Globalization", "CA1306:SetLocaleForDataTypes" )]
        protected override TimeSpan Parse( string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores )
        {
            // The flags are cleared first so that every out parameter is assigned before any
            // throw.
            hasTypeDefinition = useLongTypeDefinition = useSign = hasUnderScores = false;

            try
            {
                // try to match the timeOfDayStringFormat
                var matches = MatchValueString( value, TimeOfDayPattern, out hasTypeDefinition, out useLongTypeDefinition, out useSign, out hasUnderScores );
                // No match, or a match without a type prefix, throws FormatException. The
                // catch(Exception) below catches it and retries the text as an integer.
                if( matches == null || matches.Count <= 0 || hasTypeDefinition == false )
                    throw new FormatException( string.Format( Resources.ErrorMessages.FormatException, value ) );

                // A signed time-of-day literal counts as out of range, not as a format error.
                if( matches.ContainsKey( "Sign" ) )
                    // '-' or '+' cannot be part of a timeOfDayStringFormat
                    throw new OverflowException( string.Format( Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString ) );

                // get matches for hours, minutes, seconds, milliseconds
                var hoursString = string.Empty;
                // Every component group is optional. A missing group leaves an empty string, which
                // becomes 0 below.
                if( matches.ContainsKey( "Hours" ) )
                    hoursString = (string)matches[ "Hours" ];
                var minutesString = string.Empty;
                if( matches.ContainsKey( "Minutes" ) )
                    minutesString = (string)matches[ "Minutes" ];
                var secondsString = string.Empty;
                if( matches.ContainsKey( "Seconds" ) )
                    secondsString = (string)matches[ "Seconds" ];
                var millisecondsString = string.Empty;
                if( matches.ContainsKey( "MilliSeconds" ) )
                    millisecondsString = (string)matches[ "MilliSeconds" ];

                // convert matches to integral values
                var hours = 0;
                if( string.IsNullOrEmpty( hoursString ) == false )
                    hours = Convert.ToInt32( hoursString );
                var minutes = 0;
                if( string.IsNullOrEmpty( minutesString ) == false )
                    minutes = Convert.ToInt32( minutesString );
                var seconds = 0;
                if( string.IsNullOrEmpty( secondsString ) == false )
                    seconds = Convert.ToInt32( secondsString );
                // The TimeSpan constructor adds the components together instead of rejecting large
                // ones. 00:90:00 becomes 01:30:00, and 24:00:00 becomes one day, which exceeds
                // MaxValue and throws OverflowException.
                var milliSeconds = 0;
                if( string.IsNullOrEmpty( millisecondsString ) == false )
                    milliSeconds = Convert.ToInt32( millisecondsString );

                // record container
                var value_ = new TimeSpan( 0, hours, minutes, seconds, milliSeconds );
                // check bounds
                if( (value_ < MinValue) || (value_ > MaxValue) )
                    throw new OverflowException( string.Format( Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString ) );

                return value_;
            }
            catch( OverflowException )
            {
                // Range errors from the literal path are rethrown here. Otherwise the general
                // catch below would reparse the text as a number.
                throw new OverflowException( string.Format( Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString ) );
            }
            catch( Exception )
            {
                // try to match pattern for arbitrarily bitstring representations with integer representation
                var matches = MatchValueString( value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition, out useSign, out hasUnderScores );
                // Reached after any non-overflow failure of the literal path. Text matching
                // neither pattern ends as a FormatException.
                if( matches == null || matches.Count <= 0 )
                    throw new FormatException( string.Format( Resources.ErrorMessages.FormatException, value ) );

                // A leading minus is rejected outright as out of range. A plus sign is allowed.
                var isNegative = false;
                if( matches.ContainsKey( "Sign" ) )
                    GetSignInfo( (string)matches[ "Sign" ], out isNegative );
                if( isNegative )
                    throw new OverflowException( string.Format( Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString ) );

                // convert
                var valueString = (string)matches[ "Value" ];
                // Digits are decimal unless the match carries a base. Convert.ToInt32 accepts only
                // bases 2, 8, 10 and 16.
                var fromBase = 10;
                if( matches.ContainsKey( "Base" ) )
                    fromBase = (int)matches[ "Base" ];

                // TIME_OF_DAY must not have fractions
                if( valueString.Contains( "." ) )
                    throw new FormatException( string.Format( Resources.ErrorMessages.FormatException, value ) );

                TimeSpan timeSpanValue;
                // With base 2, 8 or 16, Convert.ToInt32 reads a full-width number as two's
                // complement, so 16#FFFFFFFF gives −1. Whatever TIME makes of such values, the
                // bounds check below rejects results outside 00:00 to 23:59:59.999.
                try { timeSpanValue = TIME.ConvertInt32ToTimeSpan( Convert.ToInt32( valueString, fromBase ) ); }
                catch( OverflowException )
                {
                    throw new OverflowException( string.Format( Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString ) );
                }
                // check bounds
                if( (timeSpanValue < MinValue) || (timeSpanValue > MaxValue) )
                    throw new OverflowException( string.Format( Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString ) );

                // return assigned value
                return timeSpanValue;
            }
        }

        #endregion

        #region operators

        /// <summary>
        /// Each implicit conversion calls the matching constructor, so an invalid string or an
        /// out-of-range uint throws at the assignment.
        /// </summary>
        public static implicit operator TIME_OF_DAY( TimeSpan value )
        {
            return new TIME_OF_DAY( value );
        }

        public static implicit operator TIME_OF_DAY( string value )
        {
            return new TIME_OF_DAY( value );
        }

        [CLSCompliant( false )]
        public static implicit operator TIME_OF_DAY( uint value )
        {
            return new TIME_OF_DAY( value );
        }

        public static implicit operator TIME_OF_DAY( byte[] value )
        {
            return new TIME_OF_DAY( value );
        }

        #endregion

        #region static methods

        /// <summary>
        /// Only reports whether the text parses and discards the result.
        /// </summary>
        public static bool TryParse( string value )
        {
            TIME_OF_DAY result;
            return TryParse( value, out result );
        }

        /// <summary>
        /// Null or empty text returns false without throwing. Any exception from Parse also returns
        /// false with a null result.
        /// </summary>
        public static bool TryParse( string value, out TIME_OF_DAY result )
        {
            if( string.IsNullOrEmpty( value ) )
            {
                result = null;
                return false;
            }

            try
            {
                result = Parse( value );
                return true;
            }
            catch( Exception )
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Empty text throws ArgumentNullException. Other text goes through the string constructor
        /// and so through the protected Parse.
        /// </summary>
        public static TIME_OF_DAY Parse( string value )
        {
            if( string.IsNullOrEmpty( value ) )
                throw new ArgumentNullException( "value" );

            return new TIME_OF_DAY( value );
        }

        #endregion
    }
}
