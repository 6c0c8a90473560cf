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
    /// Represents a IEC datatype of type DINT.<br/>
    /// Range: -2147483648...2147483647 (32 bit)
    /// </summary>
    [ImmutableObject(true)]
    public sealed class DINT : IecDataType<DINT, int>
    {
        #region Construction

        /// <summary>
        /// Fills the static descriptors shared by every DINT instance. It runs once, before the
        /// first use of the type, so that Name, the range strings and the conversion flags exist
        /// before any parsing or formatting happens.
        /// </summary>
        static DINT()
        {
            IecDataType<DINT, int>.Name = IecTypeCode.DINT.ToString();
            IecDataType<DINT, int>.LongName = IecTypeCode.DINT.ToString();
            IecDataType<DINT, int>.Description = DatatypeDescriptions.DINT;
            IecDataType<DINT, int>.IecTypeCode = IecTypeCode.DINT;

            IecDataType<DINT, int>.MaxValue = Int32.MaxValue;
            IecDataType<DINT, int>.MinValue = Int32.MinValue;
            // The range strings use the invariant culture so that error messages show the same
            // digits on every machine, e.g. "-2147483648" and "2147483647".
            IecDataType<DINT, int>.MaxValueString = MaxValue.ToString(CultureInfo.InvariantCulture);
            IecDataType<DINT, int>.MinValueString = MinValue.ToString(CultureInfo.InvariantCulture);

            IecDataType<DINT, int>.IsAnyReal = false;
            IecDataType<DINT, int>.IsAnyInt = true;
            IecDataType<DINT, int>.IsTime = false;
            IecDataType<DINT, int>.IsAnyBit = false;
            IecDataType<DINT, int>.IsAnyString = false;
            IecDataType<DINT, int>.IsAnyDate = false;

            // All four literal forms are enabled, so callers may ask for binary, octal, decimal or
            // hexadecimal output of a DINT.
            IecDataType<DINT, int>.CanConvertToIecBinaryString = true;
            IecDataType<DINT, int>.CanConvertToIecOctalString = true;
            IecDataType<DINT, int>.CanConvertToIecDecimalString = true;
            IecDataType<DINT, int>.CanConvertToIecHexadecimalString = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DINT"/> from a given Int32.
        /// </summary>
        /// <param name="value">Initial value.</param>
        public DINT(Int32 value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DINT"/> from a given string.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="value"/> is null or empty.</exception>
        /// <exception cref="FormatException">if <paramref name="value"/> is not a valid representation of <see cref="DINT"/>.</exception>
        /// <param name="value">Initial value.</param>
        public DINT(String value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DINT"/> from a given array of bytes.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="value"/> is <c>null</c> or empty.</exception>
        /// <exception cref="ArgumentException">if <paramref name="value"/> does not contain 4 elements.</exception>
        /// <param name="value">Initial value.</param>
        public DINT(Byte[] value)
            : base(BitConverter.ToInt32(value, 0))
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
        /// the representation (e.g. 1000_0000_0000_0000_0000_0000_0000_0000).
        /// </param>
        public override String ToIecBinaryString(Boolean withSign, Boolean withUnderscores)
        {
            StringBuilder lbuilder = new StringBuilder();
            String yIecBin = string.Empty;

            // An instance parsed from a literal with a type prefix writes the prefix back, e.g.
            // "DINT#2#0000...".
            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", IecDataType<DINT, int>.Name);

            if (withSign)
            {
                // With a sign, the digits show the magnitude and the sign carries the polarity.
                // For example, -5 gives "-2#" followed by 101, padded to 32 digits.
                lbuilder.Append((Value < 0) ? "-2#" : "+2#");
                if (Value < 0)
                {
                    // The negation stays in int and is then reinterpreted as UInt32. For
                    // Int32.MinValue the negation wraps back to MinValue, and the cast turns that
                    // into 2147483648, which is the correct magnitude.
                    UInt32 lnegativ = (UInt32)(Value * -1);
                    // Padding to 32 digits keeps the width fixed, which the eight 4-digit groups
                    // below depend on.
                    yIecBin = Convert.ToString(lnegativ, 2).PadLeft(32, '0');
                }
                else
                    yIecBin = Convert.ToString(Value, 2).PadLeft(32, '0');
            }
            else
            {
                lbuilder.Append("2#");
                // Without a sign, Convert.ToString writes a negative int as its 32-bit two's
                // complement. For example, -5 gives 11111111111111111111111111111011.
                yIecBin = Convert.ToString(Value, 2).PadLeft(32, '0');
            }

            if (withUnderscores)
            {
                // This expects exactly 32 digits; Substring would throw on a shorter string.
                lbuilder.AppendFormat("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}",
                    yIecBin.Substring(0, 4), yIecBin.Substring(4, 4), yIecBin.Substring(8, 4), yIecBin.Substring(12, 4),
                    yIecBin.Substring(16, 4), yIecBin.Substring(20, 4), yIecBin.Substring(24, 4), yIecBin.Substring(28, 4));
            }
            else
                lbuilder.Append(yIecBin);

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
        /// the representation (e.g. 010_000_000_000).
        /// </param>
        public override String ToIecOctalString(Boolean withSign, Boolean withUnderscores)
        {
            StringBuilder lbuilder = new StringBuilder();
            String yIecOct = string.Empty;

            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", IecDataType<DINT, int>.Name);

            if (withSign)
            {
                lbuilder.Append((Value < 0) ? "-8#" : "+8#");
                if (Value < 0)
                {
                    UInt32 lnegativ = (UInt32)(Value * -1);
                    // A 32-bit value needs at most 11 octal digits. Padding to 12 lets the
                    // underscore form split evenly into four groups of 3.
                    yIecOct = Convert.ToString(lnegativ, 8).PadLeft(12, '0');
                }
                else
                    yIecOct = Convert.ToString(Value, 8).PadLeft(12, '0');
            }
            else
            {
                lbuilder.Append("8#");
                // A negative value without a sign comes out as the 11-digit octal form of its
                // two's complement, padded to 12.
                yIecOct = Convert.ToString(Value, 8).PadLeft(12, '0');
            }

            if (withUnderscores)
            {
                // This expects exactly 12 digits, e.g. 8 formats as 000_000_000_010.
                lbuilder.AppendFormat("{0}_{1}_{2}_{3}",
                    yIecOct.Substring(0, 3), yIecOct.Substring(3, 3), yIecOct.Substring(6, 3), yIecOct.Substring(9, 3));
            }
            else
                lbuilder.Append(yIecOct);

            return lbuilder.ToString();
        }

        /// <summary>
        /// Converts the current instance into an IEC-conform decimal representation.
        /// </summary>
        public override String ToIecDecimalString()
        {
            // The decimal literal is the same text as ToString, including any type prefix.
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
        /// the representation (e.g. 0001_0000).
        /// </param>
        public override String ToIecHexadecimalString(Boolean withSign, Boolean withUnderscores)
        {
            StringBuilder lbuilder = new StringBuilder();
            String yIecHex = string.Empty;

            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", DINT.Name);

            if (withSign)
            {
                lbuilder.Append((Value < 0) ? "-16#" : "+16#");
                if (Value < 0)
                {
                    UInt32 lnegativ = (UInt32)(Value * -1);
                    // Hex digits are upper-cased and padded to 8, so 255 becomes 000000FF.
                    yIecHex = Convert.ToString(lnegativ, 16).ToUpper().PadLeft(8, '0');
                }
                else
                    yIecHex = Convert.ToString(Value, 16).ToUpper().PadLeft(8, '0');
            }
            else
            {
                lbuilder.Append("16#");
                yIecHex = Convert.ToString(Value, 16).ToUpper().PadLeft(8, '0');
            }

            if (withUnderscores)
            {
                // The 8 hex digits are split into two groups of 4, e.g. 0000_00FF.
                lbuilder.AppendFormat("{0}_{1}",
                    yIecHex.Substring(0, 4), yIecHex.Substring(4, 4));
            }
            else
                lbuilder.Append(yIecHex);

            return lbuilder.ToString();
        }

        /// <summary>
        /// Converts this value to its equivalent string representation based on the conventions of the invariant culture.
        /// </summary>
        public override String ToString()
        {
            StringBuilder lbuilder = new StringBuilder();

            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", DINT.Name);

            // The invariant culture keeps the minus sign and the digits independent of the current
            // thread culture.
            lbuilder.Append(Value.ToString(CultureInfo.InvariantCulture).ToUpper());
            return lbuilder.ToString();
        }

        /// <summary>
        /// Converts the string contained in <paramref name="value"/> to its equivalent <see cref="DINT"/>.
        /// </summary>
        /// <exception cref="FormatException">
        /// <paramref name="value"/> is not a valid representation of a <see cref="DINT"/>.
        /// </exception>
        /// <param name="value">String containing a valid representation of DINT</param>
        /// <param name="hasTypeDefinition">true if typedefinition was specified, otherwise false.</param>
        /// <param name="useLongTypeDefinition">true if long-type definition was used, otherwise false.</param> 
        /// <param name="useSign">true if value specifies a sign, otherwise false.</param> 
        /// <param name="hasUnderScores">true if underscores are set, otherwise false</param>
        protected override Int32 Parse(String value, out Boolean hasTypeDefinition, out Boolean useLongTypeDefinition, out Boolean useSign, out Boolean hasUnderScores)
        {
            // MatchValueString splits the literal into named parts ("Sign", "Base", "Value") and
            // reports through the out flags which optional features the literal used.
            SortedList list = MatchValueString(value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition,
                out useSign, out hasUnderScores);

            // A null or empty result means the literal did not match the numeric pattern at all.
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

            // A value with a fractional point is rejected for integer types even when the pattern
            // matched it.
            if (lValue.Contains("."))
                throw new FormatException(String.Format(ErrorMessages.FormatException, value));

            try
            {
                // The magnitude is parsed as Int64 before it is negated. This lets "-2147483648"
                // parse, because its magnitude 2147483648 does not fit in Int32.
                if(lisNegativ == true)
                    return Convert.ToInt32(Convert.ToInt64(lValue, lBase) * -1);
                else
                    return Convert.ToInt32(lValue, lBase);
            }
            catch (OverflowException)
            {
                // Overflow from either conversion is rethrown with a message that names the DINT
                // range.
                throw new OverflowException(String.Format(ErrorMessages.OutOfRangeException, "value", IecDataType<DINT, Int32>.MinValueString, IecDataType<DINT, Int32>.MaxValueString));
            }
        }

        #endregion

        #region Operators

        /// <summary>
        /// Casts a given Int32 to a DINT.
        /// </summary>
        /// <exception cref="OverflowException">Current value is out of supported range.</exception>
        /// <param name="value">the Int32 to cast.</param>
        /// <returns>DINT which represents a DINT</returns>
        public static implicit operator DINT(Int32 value)
        {
            return new DINT(value);
        }

        /// <summary>
        /// Casts a given String to a DINT.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="value"/> is null or empty.</exception>
        /// <exception cref="FormatException">if <paramref name="value"/> is not a valid representation of <see cref="DINT"/>.</exception>
        /// <exception cref="OverflowException">Current value is out of supported range.</exception>
        /// <param name="value">the String to cast.</param>
        /// <returns>DINT which represents a DINT</returns>
        public static implicit operator DINT(String value)
        {
            return new DINT(value);
        }

        /// <summary>
        /// Casts a given array of Bytes to a DINT.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="value"/> is <c>null</c> or empty.</exception>
        /// <exception cref="ArgumentException">if <paramref name="value"/> does not contain 4 elements.</exception>
        /// <param name="value">an array of bytes (specifying the value).</param>
        /// <returns>DINT which represents the new DINT</returns>
        public static implicit operator DINT(Byte[] value)
        {
            return new DINT(value);
        }

        #endregion

        #region Surrogates

        /// <summary>
        /// Converts the String representation of a number to its 32-bit signed integer equivalent and returns 
        /// a value that indicates whether the conversion succeeded.
        /// </summary>
        /// <param name="value">A string that contains the number to convert.</param>
        /// <returns>true if s was converted successfully; otherwise, false.</returns>
        public static Boolean TryParse(String value)
        {
            DINT result;
            // The parsed instance is discarded; only success is reported.
            return TryParse(value, out result);
        }

        /// <summary>
        /// Converts the String representation of a number to its 32-bit signed integer equivalent and returns 
        /// a value that indicates whether the conversion succeeded.
        /// </summary>
        /// <param name="value">A string that contains the number to convert.</param>
        /// <param name="result">
        /// When this method returns, contains the 32-bit signed integer value equivalent to the number contained in s, 
        /// if the conversion succeeded, or null if the conversion failed.
        /// The conversion fails if s is null or String.Empty, is not of the correct format, or represents a number less than System.Int32.MinValue or greater than System.Int32.MaxValue. 
        /// This parameter is passed uninitialized.
        /// </param>
        /// <returns>true if s was converted successfully; otherwise, false.</returns>
        public static Boolean TryParse(String value, out DINT result)
        {
            // Null or empty input is answered with false here and never reaches Parse, which would
            // throw ArgumentNullException.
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
        /// Converts the specified string representation of an DINT to its 
        /// equivalent.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <see value="value"/> is null or empty.</exception>
        /// <param name="value">A representation of an DINT as String.</param>
        /// <returns>DINT which represents the given String value.</returns>
        public static DINT Parse(String value)
        {
            // Empty input is treated like null and reported as ArgumentNullException rather than
            // FormatException.
            if (string.IsNullOrEmpty(value))
                throw new ArgumentNullException("value");

            return new DINT(value);
        }

        #endregion
    }
}
