/*
 * Holds an IEC 61131-3 DATE_AND_TIME value as an immutable DateTime, limited to 1970-01-01
 * 00:00:00 through 2106-02-07 06:28:15, which is the span of an unsigned 32-bit count of seconds
 * since 1970-01-01. A value can come from a DateTime, a literal string, a uint seconds count or
 * four bytes. Strings go through Parse, which first tries a typed date literal and then falls back
 * to a plain or based integer. ConvertDateTimeToUInt32 and ConvertUInt32ToDateTime map between the
 * calendar form and that seconds count, and every binary, octal, decimal and hexadecimal output
 * prints the count. IsLeapYear supplies the 0/1 row index into the static month and year length
 * tables that the reverse conversion walks.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

namespace VALVINOR.Core.Iec
{
    [ImmutableObject(true)]
    [SuppressMessage( "ReSharper", "InconsistentNaming" )]
    public sealed class DATE_AND_TIME : IecDataType<DATE_AND_TIME, DateTime>
    {
        #region class data

        /// <summary>
        /// Month lengths indexed by month minus one. ConvertDateTimeToUInt32 works on a per-call
        /// copy and sets the February entry of that copy, so this shared array is not mutated.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        [SuppressMessage( "ReSharper", "InconsistentNaming" )]
        internal static readonly byte[] DayOfMonthTable = {
            31, 28, 31, 30, 31, 30,
            31, 31, 30, 31, 30, 31
        };

        /// <summary>
        /// Month lengths for a common year (row 0) and a leap year (row 1). ConvertUInt32ToDateTime
        /// picks the row with the 0 or 1 returned by IsLeapYear.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        [SuppressMessage( "ReSharper", "InconsistentNaming" )]
        internal static readonly int[,] MonthLengths =
        {
            {31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31},
            {31, 29, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31}
        };
        /// <summary>
        /// Days per common year (index 0) and per leap year (index 1), indexed by IsLeapYear's
        /// result in the same way as MonthLengths.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        [SuppressMessage( "ReSharper", "InconsistentNaming" )]
        internal static readonly int[] YearLengths = {365, 366};

        #endregion

        /// <summary>
        /// Fills the type's static descriptors once, before first use. These are the short and long
        /// names used as prefixes by ToString and the ToIec* methods, the range bounds that the
        /// constructors and Parse check, and the capability flags that mark this as a date type
        /// with all four numeric string forms.
        /// </summary>
        static DATE_AND_TIME()
        {
            Name = IecTypeCode.DT.ToString();
            LongName = IecTypeCode.DATE_AND_TIME.ToString();
            Description = Resources.DatatypeDescriptions.DATE_AND_TIME;
            IecTypeCode = IecTypeCode.DATE_AND_TIME;
            // The two bounds are the seconds counts 0 and uint.MaxValue, so
            // ConvertUInt32ToDateTime maps every uint to a date between them.
            MaxValue      = new DateTime( 2106, 2, 7, 6, 28, 15 );
            MinValue      = new DateTime( 1970, 1, 1, 0, 0, 0 );
            MaxValueString = "DT#2106-02-07-06:28:15";
            // The minimum string leaves out seconds, which Parse accepts because its Seconds group
            // is optional and defaults to 0.
            MinValueString = "DT#1970-01-01-00:00";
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

        public DATE_AND_TIME( DateTime value )
            : base( value )
        {
        }

        public DATE_AND_TIME( string value )
            : base( value )
        {
        }

        /// <summary>
        /// Takes a seconds count since 1970-01-01 rather than going through the base constructor.
        /// It assigns Value only after the converted date passes the range check, otherwise it
        /// throws OverflowException.
        /// </summary>
        [CLSCompliant( false )]
        public DATE_AND_TIME( uint value )
        {
            var result = ConvertUInt32ToDateTime( value );
            if( result < MinValue || result > MaxValue )
                throw new OverflowException( string.Format( Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString ) );
            Value = result;
        }

        /// <summary>
        /// Reads the first four bytes as a uint seconds count in the machine's byte order
        /// (BitConverter), so the array must hold at least four bytes.
        /// </summary>
        public DATE_AND_TIME( byte[] value )
            : base( ConvertUInt32ToDateTime( BitConverter.ToUInt32( value, 0 ) ) )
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
            // The type prefix is written only when the inherited hasTypeDefinition flag is set,
            // and longTypeFormat chooses DATE_AND_TIME# over DT#.
            var stringBuilder = new StringBuilder();
            if( hasTypeDefinition ) stringBuilder.AppendFormat( "{0}#", longTypeFormat ? LongName : Name );
            stringBuilder.Append( withSign ? "+2#" : "2#" );
            // The seconds count is unsigned and fits in 32 bits. Padding to 32 digits therefore
            // gives a fixed width: the value 5 becomes 29 zeros followed by 101.
            var valueAsInt32 = ConvertDateTimeToUInt32( Value );
            var bitString = Convert.ToString( valueAsInt32, 2 ).PadLeft( 32, '0' ); // PadLeft() ok, since twocomplement always 32 bits
            if( withUnderscores )
            {
                // Splits the 32 bits into eight groups of four, most significant first.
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
            var valueAsInt32 = ConvertDateTimeToUInt32( Value );
            // A 32-bit count needs at most 11 octal digits, so padding to 12 gives four groups of
            // three for the underscore form.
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
            // Prints the plain seconds count with no type or base prefix. For example, 2000-01-01
            // 00:00:00 gives 946684800.
            return ConvertDateTimeToUInt32( Value ).ToString( CultureInfo.InvariantCulture ).ToUpper();
        }

        [SuppressMessage( "Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Convert.ToString(System.Int64,System.Int32)" )]
        public override string ToIecHexadecimalString( bool withSign, bool withUnderscores )
        {
            var stringBuilder = new StringBuilder();
            if( hasTypeDefinition ) stringBuilder.AppendFormat( "{0}#", longTypeFormat ? LongName : Name );
            stringBuilder.Append( withSign ? "+16#" : "16#" );
            var valueAsInt32 = ConvertDateTimeToUInt32( Value );
            // Eight upper-case hex digits cover the full 32 bits. The underscore form splits them
            // into two groups of four.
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

        /// <summary>
        /// Always prints a type prefix, whatever hasTypeDefinition holds. The invariant "T" pattern
        /// gives HH:mm:ss, so 2000-03-01 12:00:00 becomes DT#2000-03-01-12:00:00.
        /// </summary>
        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendFormat( "{0}#{1}-{2}",
                                        longTypeFormat ? LongName : Name,
                                        Value.ToString( "yyyy-MM-dd", CultureInfo.InvariantCulture ),
                                        Value.ToString( "T", CultureInfo.InvariantCulture ) );
            return stringBuilder.ToString();
        }

        [SuppressMessage( "Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToUInt32(System.String,System.Int32)" )]
        [SuppressMessage( "Microsoft.Globalization", "CA1306:SetLocaleForDataTypes" )]
        protected override DateTime Parse( string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores )
        {
            // Every flag is cleared first so that the out parameters are assigned on every path,
            // including the paths that throw.
            hasTypeDefinition = useLongTypeDefinition = useSign = hasUnderScores = false;

            try
            {
                // try to match the date and time string format
                var matches = MatchValueString( value, DateTimePattern, out hasTypeDefinition, out useLongTypeDefinition, out useSign, out hasUnderScores );
                // A missing match or a literal without a type prefix throws FormatException. The
                // catch(Exception) below catches it and retries the text as an integer.
                if( matches == null || matches.Count <= 0 || hasTypeDefinition == false )
                    throw new FormatException( string.Format( Resources.ErrorMessages.FormatException, value ) );

                // A sign can never be part of a date literal, so it is reported as out of range
                // rather than as a format error.
                if( matches.ContainsKey( "Sign" ) )
                    // '-' or '+' cannot be part of a date and time string format
                    throw new OverflowException( string.Format( Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString ) );

                // get matches for year, month, day, hours, minutes, seconds
                string yearString = (string)matches[ "Year" ];
                string monthString = (string)matches[ "Month" ];
                string daysString = (string)matches[ "Days" ];
                string hourString = (string)matches[ "Hours" ];
                string minuteString = (string)matches[ "Minutes" ];
                // Seconds are optional in the literal, and a missing group leaves 0.
                string secondsString = string.Empty;
                if( matches.ContainsKey( "Seconds" ) )
                    secondsString = (string)matches[ "Seconds" ];
                int year     = Convert.ToInt32( yearString );
                int month    = Convert.ToInt32( monthString );
                int days     = Convert.ToInt32( daysString );
                int hours    = Convert.ToInt32( hourString );
                int minutes  = Convert.ToInt32( minuteString );
                var seconds = 0;
                if( string.IsNullOrEmpty( secondsString ) == false )
                    seconds = Convert.ToInt32( secondsString );
                // DateTime value that contains specified Iec61131DateTime
                // ctor parameters: year, month, day, hour, minute, second, millisecond
                var dateTimeValue = new DateTime( year, month, days, hours, minutes, seconds, 0 );
                // check bounds
                if( dateTimeValue < MinValue || dateTimeValue > MaxValue )
                    throw new OverflowException( string.Format( Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString ) );
                return dateTimeValue;
            }
            catch( OverflowException )
            {
                // Range errors from the literal path are rethrown here with the standard message.
                // Without this catch, the general catch below would swallow them and reparse the
                // text as a number.
                throw new OverflowException( string.Format( Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString ) );
            }
            catch( Exception )
            {
                // try to match pattern for arbitrarily bitstring representations with integer representation
                var matches = MatchValueString( value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition, out useSign, out hasUnderScores );
                // Reached after any non-overflow failure of the literal path. A string matching
                // neither pattern ends as a FormatException.
                if( matches == null || matches.Count <= 0 )
                    throw new FormatException( string.Format( Resources.ErrorMessages.FormatException, value ) );

                var isNegative = false;
                if( matches.ContainsKey( "Sign" ) )
                    GetSignInfo( (string)matches[ "Sign" ], out isNegative );
                if( isNegative )
                    throw new OverflowException( string.Format( Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString ) );

                // convert
                var valueString = (string)matches[ "Value" ];
                // Without an explicit base the digits are read as decimal. Convert.ToUInt32
                // accepts only bases 2, 8, 10 and 16.
                var fromBase = 10;
                if( matches.ContainsKey( "Base" ) )
                    fromBase = (int)matches[ "Base" ];

                // DATE_AND_TIME must not have fractions
                if( valueString.Contains( "." ) )
                    throw new FormatException( string.Format( Resources.ErrorMessages.FormatException, value ) );

                DateTime dateTimeValue;
                // A number above uint.MaxValue makes Convert.ToUInt32 throw OverflowException,
                // which is reported with the range message.
                try { dateTimeValue = ConvertUInt32ToDateTime( Convert.ToUInt32( valueString, fromBase ) ); }
                catch( OverflowException )
                {
                    throw new OverflowException( string.Format( Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString ) );
                }
                // check bounds
                if( dateTimeValue < MinValue || dateTimeValue > MaxValue )
                    throw new OverflowException( string.Format( Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString ) );

                // return assigned value
                return dateTimeValue;
            }
        }

        #endregion

        #region operators

        /// <summary>
        /// Each implicit conversion builds a new instance through the matching constructor, so
        /// converting an invalid string or an out-of-range uint throws at the assignment.
        /// </summary>
        public static implicit operator DATE_AND_TIME( DateTime value )
        {
            return new DATE_AND_TIME( value );
        }

        public static implicit operator DATE_AND_TIME( string value )
        {
            return new DATE_AND_TIME( value );
        }

        [CLSCompliant( false )]
        public static implicit operator DATE_AND_TIME( uint value )
        {
            return new DATE_AND_TIME( value );
        }

        public static implicit operator DATE_AND_TIME( byte[] value )
        {
            return new DATE_AND_TIME( value );
        }

        #endregion

        #region static methods

        /// <summary>
        /// Returns 1 for a Gregorian leap year and 0 otherwise. The result serves directly as the
        /// row or index into MonthLengths and YearLengths: 2000 gives 1, 1900 gives 0 and 2024
        /// gives 1.
        /// </summary>
        internal static int IsLeapYear( ulong year )
        {
            // A year is a leap year if:
            // * it is divideable by 4 AND
            //      (not divideable by 100 OR
            //      is also divideable by 400)
            if( ( ( ( year % 4 ) == 0 ) && ( ( year % 100 ) != 0 ) ) || ( ( year % 400 ) == 0 ) )
                return 1;

            return 0;
        }

        /// <summary>
        /// Turns a DateTime into seconds since 1970-01-01 00:00:00. It first counts whole days,
        /// then adds the seconds of the day, and ignores milliseconds. Any component past
        /// 2106-02-07 06:28:15 or before 1970 makes it throw OverflowException.
        /// </summary>
        internal static uint ConvertDateTimeToUInt32( DateTime value )
        {
            var year   = (uint)value.Year;
            var month  = (uint)value.Month;
            var day    = (uint)value.Day;
            var hour   = (uint)value.Hour;
            var minute = (uint)value.Minute;
            var second = (uint)value.Second;
            var outOfRange = false;

            // days since 1970-01-01
            var dateSeconds = 1461u * ( ( year - 1968u ) >> 2 );
            // 1461 is the number of days in four years. The count starts from 1968, the leap year
            // before 1970, and the added years and the 731 subtracted below shift it to 1970. For
            // 1970: 0 + (2·365+1) − 731 = 0. For 1972: 1461 − 731 = 730. For 2000: 8·1461 − 731 =
            // 10957 days.
            if( ( year & 3u ) != 0u )
                dateSeconds += ( year & 3u ) * 365u + 1u;
            dateSeconds -= 731u;
            // 2100 is not a leap year, but the four-year blocks counted one leap day for it, so
            // later years take that day back.
            if( year > 2100u )
                dateSeconds--;
            // Sets February to 29 or 28 for this year in a per-call copy of the shared table.
            var dayOfMonthTable = (byte[])DayOfMonthTable.Clone();
            // Divisible-by-four apart from 2100 matches the Gregorian rule for every year from
            // 1970 to 2106.
            dayOfMonthTable[ 1 ] = (byte)( year % 4u == 0u && year != 2100u ? 29 : 28 );
            // Adds the lengths of the months before the current one. January adds nothing, and
            // March 2000 adds 31 + 29 = 60.
            for( var monthIndex = 0; monthIndex < (int)( month - 1u ) && monthIndex < 12; monthIndex++ )
                dateSeconds += dayOfMonthTable[ monthIndex ];
            dateSeconds += day - 1u;
            // The day count becomes seconds here. The time of day is added only after the range
            // checks.
            dateSeconds *= 86400u;

            // check bounds, the upper limit is 2106-02-07-06:28:15
            if( year < 1970u || year > 2106u )
                outOfRange = true;
            // atUpperLimit stays true only while every higher component equals the maximum date,
            // 2106-02-07 06:28:15. Each lower component is therefore capped only when everything
            // above it is already at the limit.
            var atUpperLimit = year == 2106u;
            if( month < 1u || month > 12u || atUpperLimit && month > 2u )
                outOfRange = true;
            atUpperLimit &= month == 2u;
            if( day < 1u || day > dayOfMonthTable[ month - 1u ] || atUpperLimit && day > 7u )
                outOfRange = true;
            atUpperLimit &= day == 7u;
            var timeSeconds = hour;
            timeSeconds = timeSeconds * 60u + minute;
            timeSeconds = timeSeconds * 60u + second;
            if( hour > 23u || atUpperLimit && hour > 6u )
                outOfRange = true;
            atUpperLimit &= hour == 6u;
            if( minute > 59u || atUpperLimit && minute > 28u )
                outOfRange = true;
            atUpperLimit &= minute == 28u;
            if( second > 59u || atUpperLimit && second > 15u )
                outOfRange = true;
            // The range checks only set the flag, so any failed component ends in this single
            // OverflowException.
            if( outOfRange )
                throw new OverflowException( "Value is out of range!" );

            // For example, 2000-01-01 00:00:01 gives 10957·86400 + 1 = 946684801.
            var result = dateSeconds + timeSeconds;
            return result;
        }

        internal static DateTime ConvertUInt32ToDateTime( uint value )
        {
            // Splits the count into whole days and the seconds of the last day. The seconds are
            // then split into hours, minutes and seconds.
            ulong days = value / 86400ul;
            ulong secondsOfDay = value % 86400ul;

            ulong hours = secondsOfDay / 3600ul;
            ulong remainder = secondsOfDay % 3600ul;
            ulong minutes = remainder / 60ul;
            ulong seconds = remainder % 60ul;

            // Takes off whole years from 1970 on until fewer days remain than the current year
            // holds. leapYear is kept for the month walk below.
            ulong year = 1970ul;
            int leapYear;
            while( true )
            {
                leapYear = IsLeapYear( year );
                if( days < (ulong)YearLengths[ leapYear ] )
                    break;
                year++;
                days -= (ulong)YearLengths[ leapYear ];
            }

            ulong month = 0ul;
            // Takes off month lengths from January on, so month ends as a 0-based index and days
            // as a 0-based day.
            while( days >= (ulong)MonthLengths[ leapYear, (int)month ] )
            {
                days -= (ulong)MonthLengths[ leapYear, (int)month ];
                month++;
            }
            month++;
            ulong day = days + 1ul;

            // For example, 2682061 = 31·86400 + 3661 gives 31 days and 1:01:01. 1970 keeps all 31
            // days, January uses them up, and the result is 1970-02-01 01:01:01.
            return new DateTime( (int)year, (int)month, (int)day, (int)hours, (int)minutes, (int)seconds, 0 );
        }

        /// <summary>
        /// Only reports whether the text parses and discards the result.
        /// </summary>
        public static bool TryParse( string value )
        {
            DATE_AND_TIME result;
            return TryParse( value, out result );
        }

        /// <summary>
        /// Null or empty input returns false without throwing. Any exception from parsing, format
        /// or range, also returns false with a null result.
        /// </summary>
        public static bool TryParse( string value, out DATE_AND_TIME result )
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
        /// Unlike TryParse, empty text throws ArgumentNullException. Other text goes through the
        /// string constructor and so through the protected Parse.
        /// </summary>
        public static DATE_AND_TIME Parse( string value )
        {
            if( string.IsNullOrEmpty( value ) )
                throw new ArgumentNullException( "value" );

            return new DATE_AND_TIME( value );
        }

        #endregion
    }
}
