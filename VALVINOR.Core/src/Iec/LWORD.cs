using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text;

using VALVINOR.Core.Iec.Resources;

namespace VALVINOR.Core.Iec
{
    /// <summary>
    /// defines the LWORD 64bit data type.
    /// </summary>
    [ImmutableObject(true)]
    [CLSCompliant(false)]
    public sealed class LWORD : IecDataType<LWORD, ulong>
    {
        /// <summary>
        /// Initializes the <see cref="LWORD"/> class.
        /// </summary>
        static LWORD()
        {
            Name = IecTypeCode.LWORD.ToString();
            LongName = IecTypeCode.LWORD.ToString();
            Description = DatatypeDescriptions.LWORD;
            IecTypeCode = IecTypeCode.LWORD;

            MaxValue = UInt64.MaxValue;
            MinValue = UInt64.MinValue;
            MaxValueString = MaxValue.ToString(CultureInfo.InvariantCulture);
            MinValueString = MinValue.ToString(CultureInfo.InvariantCulture);

            IsAnyReal = false;
            IsAnyInt = false;
            IsTime = false;
            IsAnyBit = true;
            IsAnyString = false;
            IsAnyDate = false;

            CanConvertToIecBinaryString = true;
            CanConvertToIecOctalString = true;
            CanConvertToIecDecimalString = true;
            CanConvertToIecHexadecimalString = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LWORD"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public LWORD(ulong value)
            : base(value)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="LWORD"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public LWORD(string value)
            : base(value)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="LWORD"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public LWORD(byte[] value)
            : base(BitConverter.ToUInt64(value, 0))
        { }

        /// <summary>
        /// converts the current value to its equivalent IEC 61131-3 binary number notation string representation.
        /// </summary>
        /// <param name="withSign">
        /// 	<c>true</c> if the output string should be generated with the sing indicator; otherwise, <c>false</c>.
        /// </param>
        /// <param name="withUnderscores">
        /// 	<c>true</c> if the output string should be generated with underscores after every 4th character; otherwise, <c>false</c>.
        /// </param>	
        /// <returns>
        /// A <see cref="System.String"/> that represents the current value as stored in the <see cref="LWORD"/>,
        /// formatted in the binary number notation as defined by the IEC 61131-3.
        /// </returns>
        public override string ToIecBinaryString(bool withSign, bool withUnderscores)
        {
            // Formats all 64 bits as a binary literal, zero-padded so the digit count is the same
            // for every value.
            StringBuilder stringBuilder;
            string lResult;
            stringBuilder = new StringBuilder();
            if (hasTypeDefinition)
            {
                stringBuilder.AppendFormat("{0}#", Name);
            }
            stringBuilder.Append(withSign ? "+2#" : "2#");
            // Convert.ToString has no ulong overload, so the value is cast to long. The cast keeps
            // the bit pattern, and base 2 prints it as two's complement, so values above
            // Int64.MaxValue still come out as their full 64 bits and no minus sign appears.
            lResult = Convert.ToString((long)Value, 2);
            // Padding to 64 digits makes the fixed Substring offsets below valid. For example, 5
            // becomes sixty zeros followed by "0101".
            lResult = lResult.PadLeft(64, '0');
            if (withUnderscores)
            {
                // Sixteen groups of 4 binary digits cover exactly the 64 padded characters, one
                // group per hex nibble.
                stringBuilder.AppendFormat("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}_{8}_{9}_{10}_{11}_{12}_{13}_{14}_{15}", lResult.Substring(0, 4),
                    lResult.Substring(4, 4), lResult.Substring(8, 4), lResult.Substring(12, 4), lResult.Substring(16, 4), lResult.Substring(20, 4),
                    lResult.Substring(24, 4), lResult.Substring(28, 4), lResult.Substring(32, 4), lResult.Substring(36, 4), lResult.Substring(40, 4),
                    lResult.Substring(44, 4), lResult.Substring(48, 4), lResult.Substring(52, 4), lResult.Substring(56, 4), lResult.Substring(60, 4));
            }
            else
            {
                stringBuilder.Append(lResult);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// converts the current value to its equivalent IEC 61131-3 octal number notation string representation.
        /// </summary>
        /// <param name="withSign">
        /// 	<c>true</c> if the output string should be generated with the sing indicator; otherwise, <c>false</c>.
        /// </param>
        /// <param name="withUnderscores">
        /// 	<c>true</c> if the output string should be generated with underscores after every 3th character; otherwise, <c>false</c>.
        /// </param>	
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current value as stored in the <see cref="LWORD"/>,
        /// formatted in the octal number notation as defined by the IEC 61131-3.
        /// </returns>
        public override string ToIecOctalString(bool withSign, bool withUnderscores)
        {
            // Formats the value as an octal literal. The digit count is fixed only up to 24
            // digits, and the grouping below assumes exactly 24.
            StringBuilder stringBuilder;
            string lResult;
            stringBuilder = new StringBuilder();
            if (hasTypeDefinition)
            {
                stringBuilder.AppendFormat("{0}#", Name);
            }
            stringBuilder.Append(withSign ? "+8#" : "8#");
            // The cast to long keeps the bits, and base 8 treats them as unsigned two's
            // complement. A 64-bit value can need up to 22 octal digits (ceil(64/3)), so the
            // 24-digit pad below always leaves leading zeros.
            lResult = Convert.ToString((long)Value, 8);
            // The width of 24 is a multiple of 3, so eight groups of 3 digits cover the whole
            // string. For example, 8 becomes "000000000000000000000010".
            lResult = lResult.PadLeft(24, '0');
            if (withUnderscores)
            {
                // Eight groups of 3 digits rely on the string being exactly 24 characters long
                // after padding.
                stringBuilder.AppendFormat("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", lResult.Substring(0, 3), lResult.Substring(3, 3),
                    lResult.Substring(6, 3), lResult.Substring(9, 3), lResult.Substring(12, 3), lResult.Substring(15, 3),
                    lResult.Substring(18, 3), lResult.Substring(21, 3));
            }
            else
            {
                stringBuilder.Append(lResult);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// converts the current value to its equivalent IEC 61131-3 decimal number notation string representation.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current value as stored in the <see cref="LWORD"/>,
        /// formatted in the decimal number notation as defined by the IEC 61131-3.
        /// </returns>
        public override string ToIecDecimalString()
        {
            return ToString();
        }

        /// <summary>
        /// converts the current value to its equivalent IEC 61131-3 hexadecimal number notation string representation.
        /// </summary>
        /// <param name="withSign">
        /// 	<c>true</c> if the output string should be generated with the sing indicator; otherwise, <c>false</c>.
        /// </param>
        /// <param name="withUnderscores">
        /// 	<c>true</c> if the output string should be generated with underscores after every 2th character; otherwise, <c>false</c>.
        /// </param>	
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current value as stored in the <see cref="LWORD"/>,
        /// formatted in the hexadecimal number notation as defined by the IEC 61131-3.
        /// </returns>
        public override string ToIecHexadecimalString(bool withSign, bool withUnderscores)
        {
            // Formats the value as a hexadecimal literal with 16 uppercase digits, one digit for
            // each 4 bits of the 64-bit value.
            StringBuilder stringBuilder;
            string lResult;
            stringBuilder = new StringBuilder();
            if (hasTypeDefinition)
            {
                stringBuilder.AppendFormat("{0}#", Name);
            }
            stringBuilder.Append(withSign ? "+16#" : "16#");
            // Base 16 of the long-cast value gives the raw bit pattern, so UInt64.MaxValue prints
            // as sixteen 'F' characters and not as a negative number.
            lResult = Convert.ToString((long)Value, 16).ToUpper();
            // For example, 255 becomes "00000000000000FF". The fixed length of 16 is what the four
            // 4-character groups below depend on.
            lResult = lResult.PadLeft(16, '0');
            if (withUnderscores)
            {
                stringBuilder.AppendFormat("{0}_{1}_{2}_{3}", lResult.Substring(0, 4), lResult.Substring(4, 4), lResult.Substring(8, 4), lResult.Substring(12, 4));
            }
            else
            {
                stringBuilder.Append(lResult);
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="LWORD"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="LWORD"/>.
        /// </returns>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (hasTypeDefinition)
            {
                stringBuilder.AppendFormat("{0}#", Name);
            }
            // The invariant culture keeps the decimal digits independent of the current thread
            // culture. The ToUpper call has no effect on digits.
            stringBuilder.Append(Value.ToString(CultureInfo.InvariantCulture).ToUpper());
            return stringBuilder.ToString();
        }

        #region parse methods
        /// <summary>
        /// parses the character sequence represented by the passed value and returns the IEC 61131-3 conform representation as a <see cref="System.UInt64"/>.
        /// </summary>
        /// <param name="value">The character sequence to interpret.</param>
        /// <param name="hasTypeDefinition">if set to <c>true</c> the <see cref="value"/> contains a IEC type definition; otherwise, <c>false</c>.</param>
        /// <param name="useLongTypeDefinition">if set to <c>true</c> the IEC type definition is type specified by the type itself; otherwise, <c>false</c>.</param>
        /// <param name="useSign">if set to <c>true</c> the <see cref="value"/> should be processed as a signed <see cref="LWORD"/>; otherwise, <c>false</c>.</param>
        /// <param name="hasUnderScores">if set to <c>true</c> the <see cref="value"/> contains underscores; otherwise, <c>false</c>.</param>
        protected override ulong Parse(string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores)
        {
            // Collection of potential key values that should exist in the elements collection after 
            // matching has been done:
            //     key="Value" value= the value parsed from the source string.
            //     key="Base" value= the number base represented by the 'value'
            //     key="Sign" value= a possible sign which was part of the source string. the value can ether be '+' or '-'
            SortedList elements = MatchValueString(value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition, out useSign, out hasUnderScores);

            // An empty match means the text did not fit the numeric literal pattern, so the input
            // is rejected as malformed rather than out of range.
            if (elements == null || elements.Count <= 0)
            {
                throw new FormatException(string.Format(ErrorMessages.FormatException, value));
            }

            bool hasNegativeSign = false;
            if (elements.ContainsKey("Sign"))
            {
                GetSignInfo((string)elements["Sign"], out hasNegativeSign);
            }

            // LWORD is unsigned, so any literal with a minus sign, even "-0", is reported as out
            // of range rather than as a format error.
            if (hasNegativeSign)
            {
                throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
            }

            string compositeValue = (string)elements["Value"];
            int numberBase = 10;
            if (elements.ContainsKey("Base"))
            {
                numberBase = (int)elements["Base"];
            }

            // A decimal point means a real literal, which is not valid for a bit-string type.
            if (compositeValue.Contains("."))
            {
                throw new FormatException(string.Format(ErrorMessages.FormatException, value));
            }

            try
            {
                // Convert.ToUInt64 accepts only bases 2, 8, 10 and 16. Any other base stored under
                // "Base" would raise an ArgumentException here, which this catch does not handle.
                return Convert.ToUInt64(compositeValue, numberBase);
            }
            catch (OverflowException)
            {
                // The overflow is rethrown with a message that states the LWORD range, from
                // MinValueString to MaxValueString.
                throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
            }
        }
        #endregion

        #region operators
        /// <summary>
        /// Implements the operator LWORD.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static implicit operator LWORD(ulong value)
        {
            return new LWORD(value);
        }

        /// <summary>
        /// Implements the operator LWORD.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static implicit operator LWORD(string value)
        {
            return new LWORD(value);
        }

        /// <summary>
        /// Implements the operator LWORD.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static implicit operator LWORD(byte[] value)
        {
            return new LWORD(value);
        }
        #endregion

        #region try and parse methods
        /// <summary>
        /// Converts a string to an IEC data type.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>
        /// 	<c>true</c> if the string was converted; otherwise, <c>false</c>.
        /// </returns>
        public static bool TryParse(string value)
        {
            LWORD result;
            return TryParse(value, out result);
        }

        /// <summary>
        /// Converts a string to an IEC data type.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="result">The converted value.</param>
        /// <returns>
        /// 	<c>true</c> if the string was converted; otherwise, <c>false</c>.
        /// </returns>
        public static bool TryParse(string value, out LWORD result)
        {
            // The null/empty check is done here as well, because Parse would throw
            // ArgumentNullException for such input. The result is the same false, just without the
            // cost of an exception.
            if (string.IsNullOrEmpty(value))
            {
                result = null;
                return false;
            }

            try
            {
                // Any exception from parsing, whether format, overflow or something else, is
                // turned into false with a null result.
                result = LWORD.Parse(value);
                return true;
            }
            catch (Exception)
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Tries to convert the string based value to an <see cref="LWORD"/> data type.
        /// </summary>
        /// <param name="value">The character sequence to interpret.</param>
        /// <returns>A IEC data type.</returns>
        public static LWORD Parse(string value)
        {
            // An empty string is reported as ArgumentNullException too, not as FormatException.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value");
            }

            return new LWORD(value);
        }
        #endregion
    }
}
