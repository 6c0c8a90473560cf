namespace VALVINOR.Core.Iec
{
    using VALVINOR.Core;
    using VALVINOR.Core.Iec.Resources;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// Represents a IEC datatype of type LINT.<br/>
    /// Range: -9223372036854775808..9223372036854775807 (64 bit)
    /// </summary>
    [ImmutableObject(true)]
    public sealed class LINT : IecDataType<LINT, Int64>
    {
        #region Construction

        /// <summary>
        /// Fills the static descriptors shared by every LINT instance. It runs once, before the
        /// first use, so the range strings and flags exist before any parse.
        /// </summary>
        static LINT()
        {
            IecDataType<LINT, Int64>.Name = IecTypeCode.LINT.ToString();
            IecDataType<LINT, Int64>.LongName = IecTypeCode.LINT.ToString();
            IecDataType<LINT, Int64>.Description = DatatypeDescriptions.LINT;
            IecDataType<LINT, Int64>.IecTypeCode = IecTypeCode.LINT;

            IecDataType<LINT, Int64>.MaxValue = Int64.MaxValue;
            IecDataType<LINT, Int64>.MinValue = Int64.MinValue;
            // The invariant-culture range strings are used in the overflow message thrown by
            // Parse.
            IecDataType<LINT, Int64>.MaxValueString = MaxValue.ToString(CultureInfo.InvariantCulture);
            IecDataType<LINT, Int64>.MinValueString = MinValue.ToString(CultureInfo.InvariantCulture);

            IecDataType<LINT, Int64>.IsAnyReal = false;
            IecDataType<LINT, Int64>.IsAnyInt = true;
            IecDataType<LINT, Int64>.IsTime = false;
            IecDataType<LINT, Int64>.IsAnyBit = false;
            IecDataType<LINT, Int64>.IsAnyString = false;
            IecDataType<LINT, Int64>.IsAnyDate = false;

            IecDataType<LINT, Int64>.CanConvertToIecBinaryString = true;
            IecDataType<LINT, Int64>.CanConvertToIecOctalString = true;
            IecDataType<LINT, Int64>.CanConvertToIecDecimalString = true;
            IecDataType<LINT, Int64>.CanConvertToIecHexadecimalString = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LINT"/> from a given Int64.
        /// </summary>
        /// <param name="value">Initial value.</param>
        public LINT(Int64 value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LINT"/> from a given string.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="value"/> is null or empty.</exception>
        /// <exception cref="FormatException">if <paramref name="value"/> is not a valid representation of <see cref="LINT"/>.</exception>
        /// <param name="value">Initial value.</param>
        public LINT(String value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LINT"/> from a given array of bytes.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="value"/> is <c>null</c> or empty.</exception>
        /// <exception cref="ArgumentException">if <paramref name="value"/> does not contain 8 elements.</exception>
        /// <param name="value">Initial value.</param>
        public LINT(Byte[] value)
            : base(BitConverter.ToInt64(value, 0))
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Converts the current instance into an IEC-conform binary representation.
        /// </summary>
        /// <param name="withSign">
        /// decides wheter or not a sign (+/-) should be used within the 
        /// representation (e.g. +2#100).
        /// </param>
        /// <param name="withUnderscores">
        /// decides whether or not underscores should be used within
        /// the representation (e.g. 0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0000_0100).
        /// </param>
        public override String ToIecBinaryString(Boolean withSign, Boolean withUnderscores)
        {
            StringBuilder lbuilder = new StringBuilder();
            String lResult = string.Empty;
            
            // A type prefix seen while parsing is written back in front of the literal.
            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", LINT.Name);

            if (withSign)
            {
                lbuilder.Append((Value < 0) ? "-2#" : "+2#");
                if (Value < 0)
                {
                    // The magnitude of a negative value is printed after "-2#". For example, -4
                    // gives "-2#" followed by 100, padded to 64 digits.
                    lResult = Convert.ToString(Value * -1, 2).PadLeft(64, '0');
                }
                else
                    lResult = Convert.ToString(Value, 2).PadLeft(64, '0');
            }
            else
            {
                lbuilder.Append("2#");
                // Without a sign, a negative long appears as its 64-digit two's complement.
                lResult = Convert.ToString(Value, 2).PadLeft(64, '0');
            }

            if (withUnderscores)
            {
                // This expects exactly 64 digits, split into sixteen groups of 4.
                lbuilder.AppendFormat("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}_{8}_{9}_{10}_{11}_{12}_{13}_{14}_{15}",
                    lResult.Substring(0, 4), lResult.Substring(4, 4), lResult.Substring(8, 4), lResult.Substring(12, 4),
                    lResult.Substring(16, 4), lResult.Substring(20, 4), lResult.Substring(24, 4), lResult.Substring(28, 4),
                    lResult.Substring(32, 4), lResult.Substring(36, 4), lResult.Substring(40, 4), lResult.Substring(44, 4),
                    lResult.Substring(48, 4), lResult.Substring(52, 4), lResult.Substring(56, 4), lResult.Substring(60, 4));
            }
            else
            {
                lbuilder.Append(lResult);
            }

            return lbuilder.ToString();
        }

        /// <summary>
        /// Converts the current instance into an IEC-conform octal representation.
        /// </summary>
        /// <param name="withSign">
        /// decides wheter or not a sign (+/-) should be used within the 
        /// representation (e.g. +8#100).
        /// </param>
        /// <param name="withUnderscores">
        /// decides whether or not underscores should be used within
        /// the representation (e.g. 000_000_000_000_000_000_000_100).
        /// </param>
        public override String ToIecOctalString(Boolean withSign, Boolean withUnderscores)
        {
            StringBuilder lbuilder = new StringBuilder();
            String lResult = string.Empty;

            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", LINT.Name);

            if (withSign)
            {
                lbuilder.Append((Value < 0) ? "-8#" : "+8#");
                if (Value < 0)
                {
                    // A 64-bit value needs at most 22 octal digits. Padding to 24 allows eight
                    // even groups of 3.
                    lResult = Convert.ToString(Value * -1, 8).PadLeft(24, '0');
                }
                else
                    lResult = Convert.ToString(Value, 8).PadLeft(24, '0');
            }
            else
            {
                lbuilder.Append("8#");
                // Convert.ToString of a negative long in base 8 gives 22 digits, which are padded
                // to 24 here.
                lResult = Convert.ToString(Value, 8).PadLeft(24, '0');
            }

            if (withUnderscores)
            {
                // This expects exactly 24 digits, e.g. 64 formats as
                // 000_000_000_000_000_000_000_100.
                lbuilder.AppendFormat("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}",
                    lResult.Substring(0, 3), lResult.Substring(3, 3), lResult.Substring(6, 3), lResult.Substring(9, 3),
                    lResult.Substring(12, 3), lResult.Substring(15, 3), lResult.Substring(18, 3), lResult.Substring(21, 3));
            }
            else
            {
                lbuilder.Append(lResult);
            }


            return lbuilder.ToString();
        }

        /// <summary>
        /// Converts the current instance into an IEC-conform decimal representation.
        /// </summary>
        public override String ToIecDecimalString()
        {
            return this.ToString();
        }

        /// <summary>
        /// Converts the current instance into an IEC-conform hexadecimal representation.
        /// </summary>
        /// <param name="withSign">
        /// decides wheter or not a sign (+/-) should be used within the 
        /// representation (e.g. +16#100).
        /// </param>
        /// <param name="withUnderscores">
        /// decides whether or not underscores should be used within
        /// the representation (e.g. 0000_0000_0001_0000).
        /// </param>
        public override String ToIecHexadecimalString(Boolean withSign, Boolean withUnderscores)
        {
            StringBuilder lbuilder = new StringBuilder();
            String lResult = string.Empty;

            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", LINT.Name);

            if (withSign)
            {
                lbuilder.Append((Value < 0) ? "-16#" : "+16#");
                if (Value < 0)
                {
                    // Hex output is upper-cased and padded to 16 digits, e.g. 255 becomes
                    // 00000000000000FF.
                    lResult = Convert.ToString(Value * -1, 16).ToUpper().PadLeft(16, '0');
                }
                else
                    lResult = Convert.ToString(Value, 16).ToUpper().PadLeft(16, '0');
            }
            else
            {
                lbuilder.Append("16#");
                lResult = Convert.ToString(Value, 16).ToUpper().PadLeft(16, '0');
            }

            if (withUnderscores)
            {
                // The 16 hex digits form four groups of 4.
                lbuilder.AppendFormat("{0}_{1}_{2}_{3}",
                    lResult.Substring(0, 4), lResult.Substring(4, 4), lResult.Substring(8, 4), lResult.Substring(12, 4));
            }
            else
            {
                lbuilder.Append(lResult);
            }


            return lbuilder.ToString();
        }

        /// <summary>
        /// Converts this value to its equivalent string representation based on the conventions of the invariant culture.
        /// </summary>
        public override String ToString()
        {
            StringBuilder lbuilder = new StringBuilder();

            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", LINT.Name);

            // The invariant culture keeps the text stable across locales.
            lbuilder.Append(Value.ToString(CultureInfo.InvariantCulture).ToUpper());
            return lbuilder.ToString();
        }

        /// <summary>
        /// Converts the string representation of an LINT value to an equivalent LINT value.
        /// </summary>
        /// <exception cref="FormatException">
        /// <paramref name="value"/> is not a valid representation of a <see cref="LINT"/>.
        /// </exception>
        /// <param name="value">String containing a valid representation of LINT</param>
        /// <param name="hasTypeDefinition">true if typedefinition was specified, otherwise false.</param>
        /// <param name="useLongTypeDefinition">true if long-type definition was used, otherwise false.</param> 
        /// <param name="useSign">true if value specifies a sign, otherwise false.</param> 
        /// <param name="hasUnderScores">true if underscores are set, otherwise false</param>
        protected override Int64 Parse(String value, out Boolean hasTypeDefinition, out Boolean useLongTypeDefinition, out Boolean useSign, out Boolean hasUnderScores)
        {
            // The literal is split into its "Sign", "Base" and "Value" parts, and the out flags
            // record the optional features found.
            SortedList list = MatchValueString(value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition,
                out useSign, out hasUnderScores);

            // No match means the text is not a numeric literal.
            if (list == null || list.Count <= 0)
                throw new FormatException(string.Format(ErrorMessages.FormatException, value));

            Boolean lisNegativ = false;
            if (list.ContainsKey("Sign"))
                this.GetSignInfo((String)list["Sign"], out lisNegativ);

            String lValue = (String)list["Value"];

            // A literal without an explicit base is read as decimal.
            Int32 lBase = 10;
            if (list.ContainsKey("Base"))
                lBase = (Int32)list["Base"];

            // A fractional point is never accepted for an integer type.
            if (lValue.Contains("."))
                throw new FormatException(String.Format(ErrorMessages.FormatException, value));

            try
            {
                // The magnitude is parsed as UInt64 and negated in decimal, so that
                // "-9223372036854775808" fits. Its magnitude 9223372036854775808 exceeds
                // Int64.MaxValue but not UInt64.
                if(lisNegativ == true)
                    return Convert.ToInt64(Convert.ToUInt64(lValue, lBase) * new Decimal(-1));
                else
                    return Convert.ToInt64(lValue, lBase);
            }
            catch (OverflowException)
            {
                // Overflow is rethrown with a message naming the LINT range.
                throw new OverflowException(String.Format(ErrorMessages.OutOfRangeException, "value", IecDataType<LINT, Int64>.MinValueString, IecDataType<LINT, Int64>.MaxValueString));
            }
        }

        #endregion

        #region Operators

        /// <summary>
        /// Casts a given Int64 to an LINT.
        /// </summary>
        /// <exception cref="OverflowException">Current value is out of supported range.</exception>
        /// <param name="value">the Int64 to cast.</param>
        /// <returns>LINT which represents an LINT</returns>
        public static implicit operator LINT(Int64 value)
        {
            return new LINT(value);
        }

        /// <summary>
        /// Casts a given String to an LINT.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="value"/> is null or empty.</exception>
        /// <exception cref="FormatException">if <paramref name="value"/> is not a valid representation of <see cref="LINT"/>.</exception>
        /// <exception cref="OverflowException">Current value is out of supported range.</exception>
        /// <param name="value">the String to cast.</param>
        /// <returns>LINT which represents an LINT</returns>
        public static implicit operator LINT(String value)
        {
            return new LINT(value);
        }

        /// <summary>
        /// Casts a given array of Bytes to an LINT.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="value"/> is <c>null</c> or empty.</exception>
        /// <exception cref="ArgumentException">if <paramref name="value"/> does not contain 8 elements.</exception>
        /// <param name="value">an array of bytes (specifying the value).</param>
        /// <returns>LINT which represents the new LINT</returns>
        public static implicit operator LINT(Byte[] value)
        {
            return new LINT(value);
        }
        #endregion

        #region Surrogates

        /// <summary>
        /// Converts the String representation of a number to its 64-bit signed integer equivalent and returns 
        /// a value that indicates whether the conversion succeeded.
        /// </summary>
        /// <param name="value">A string that contains the number to convert.</param>
        /// <returns>true if s was converted successfully; otherwise, false.</returns>
        public static Boolean TryParse(String value)
        {
            LINT result;
            // Only success is reported; the parsed value is dropped.
            return TryParse(value, out result);
        }

        /// <summary>
        /// Converts the String representation of a number to its 64-bit signed integer equivalent and returns 
        /// a value that indicates whether the conversion succeeded.
        /// </summary>
        /// <param name="value">A string that contains the number to convert.</param>
        /// <param name="result">
        /// When this method returns, contains the 64-bit signed integer value equivalent to the number contained in s, 
        /// if the conversion succeeded, or null if the conversion failed.
        /// The conversion fails if s is null or String.Empty, is not of the correct format, or represents a number less than System.Int64.MinValue or greater than System.Int64.MaxValue. 
        /// This parameter is passed uninitialized.
        /// </param>
        /// <returns>true if s was converted successfully; otherwise, false.</returns>
        public static Boolean TryParse(String value, out LINT result)
        {
            // Null or empty input returns false here instead of reaching Parse, which throws
            // ArgumentNullException.
            if (String.IsNullOrEmpty(value))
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
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Converts the specified string representation of an LINT to its 
        /// equivalent.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <see value="value"/> is null or empty.</exception>
        /// <param name="value">A representation of an LINT as String.</param>
        /// <returns>An LINT which represents the given String value.</returns>
        public static LINT Parse(String value)
        {
            // Empty input is reported as ArgumentNullException, the same as null.
            if (string.IsNullOrEmpty(value))
                throw new ArgumentNullException("value");

            return new LINT(value);
        }

        #endregion
 
    }
}
