using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text;

using VALVINOR.Core.Iec.Resources;

namespace VALVINOR.Core.Iec
{
    /// <summary>
    /// defines the WORD data type.
    /// </summary>
    [ImmutableObject(true)]
    [CLSCompliant(false)]
    public sealed class WORD : IecDataType<WORD, ushort>
    {
        /// <summary>
        /// Initializes the <see cref="WORD"/> class.
        /// </summary>
        static WORD()
        {
            // WORD is a 16-bit unsigned bit string, ranging from 0 to 65535.
            Name = IecTypeCode.WORD.ToString();
            LongName = IecTypeCode.WORD.ToString();
            Description = DatatypeDescriptions.WORD;
            IecTypeCode = IecTypeCode.WORD;

            MaxValue = UInt16.MaxValue;
            MinValue = UInt16.MinValue;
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
        /// Initializes a new instance of the <see cref="WORD"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public WORD(ushort value)
            : base(value)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="WORD"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public WORD(string value)
            : base(value)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="WORD"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public WORD(byte[] value)
            : base(BitConverter.ToUInt16(value, 0))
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
        /// A <see cref="String"/> that represents the current value as stored in the <see cref="WORD"/>,
        /// formatted in the binary number notation as defined by the IEC 61131-3.
        /// </returns>
        public override string ToIecBinaryString(bool withSign, bool withUnderscores)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (hasTypeDefinition)
            {
                stringBuilder.AppendFormat("{0}#", Name);
            }
            stringBuilder.Append(withSign ? "+2#" : "2#");

            // Convert.ToString has an Int16 overload but none for ushort, so the value is widened
            // to Int32 and never gives a two's-complement result. Padding to 16 digits makes the
            // four 4-character substrings valid. For example, 10 becomes "0000000000001010".
            string lResult = Convert.ToString(Value, 2).PadLeft(16, '0');

            if (withUnderscores)
            {
                stringBuilder.AppendFormat("{0}_{1}_{2}_{3}", lResult.Substring(0, 4),
                    lResult.Substring(4, 4), lResult.Substring(8, 4), lResult.Substring(12, 4));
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
        /// A <see cref="String"/> that represents the current value as stored in the <see cref="WORD"/>,
        /// formatted in the octal number notation as defined by the IEC 61131-3.
        /// </returns>
        public override string ToIecOctalString(bool withSign, bool withUnderscores)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (hasTypeDefinition)
            {
                stringBuilder.AppendFormat("{0}#", Name);
            }
            stringBuilder.Append(withSign ? "+8#" : "8#");

            // 16 bits need at most 6 octal digits (65535 is 177777), so padding to 6 is a fixed
            // width that splits into two groups of 3.
            string lResult = Convert.ToString(Value, 8).PadLeft(6, '0');

            // For example, 8 gives "000010", which becomes "000_010" with underscores.
            stringBuilder.Append(withUnderscores ? lResult.Insert(3, "_") : lResult);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// converts the current value to its equivalent IEC 61131-3 decimal number notation string representation.
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> that represents the current value as stored in the <see cref="WORD"/>,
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
        /// A <see cref="String"/> that represents the current value as stored in the <see cref="WORD"/>,
        /// formatted in the hexadecimal number notation as defined by the IEC 61131-3.
        /// </returns>
        public override string ToIecHexadecimalString(bool withSign, bool withUnderscores)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (hasTypeDefinition)
            {
                stringBuilder.AppendFormat("{0}#", Name);
            }
            stringBuilder.Append(withSign ? "+16#" : "16#");

            // withUnderscores is not applied in hexadecimal. The value is always written as 4
            // uppercase digits, so 255 gives "00FF".
            string lResult = Convert.ToString(Value, 16).ToUpper().PadLeft(4, '0');
            stringBuilder.Append(lResult);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns a <see cref="String"/> that represents the current <see cref="WORD"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> that represents the current <see cref="WORD"/>.
        /// </returns>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (hasTypeDefinition)
            {
                stringBuilder.AppendFormat("{0}#", Name);
            }
            stringBuilder.Append(Value.ToString(CultureInfo.InvariantCulture).ToUpper());
            return stringBuilder.ToString();
        }

        #region parse methods

        /// <summary>
        /// parses the character sequence represented by the passed value and returns the IEC 61131-3 conform representation as a <see cref="System.UInt16"/>.
        /// </summary>
        /// <param name="value">The character sequence to interpret.</param>
        /// <param name="hasTypeDefinition">if set to <c>true</c> the <see cref="value"/> contains a IEC type definition; otherwise, <c>false</c>.</param>
        /// <param name="useLongTypeDefinition">if set to <c>true</c> the IEC type definition is type specified by the type itself; otherwise, <c>false</c>.</param>
        /// <param name="useSign">if set to <c>true</c> the <see cref="value"/> should be processed as a signed <see cref="WORD"/>; otherwise, <c>false</c>.</param>
        /// <param name="hasUnderScores">if set to <c>true</c> the <see cref="value"/> contains underscores; otherwise, <c>false</c>.</param>
        protected override ushort Parse(string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores)
        {
            // Collection of potential key values that should exist in the elements collection after 
            // matching has been done:
            //     key="Value" value= the value parsed from the source string.
            //     key="Base" value= the number base represented by the 'value'
            //     key="Sign" value= a possible sign which was part of the source string. the value can ether be '+' or '-'
            SortedList elements = MatchValueString(value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition, out useSign, out hasUnderScores);

            if (elements == null || elements.Count <= 0)
            {
                throw new FormatException(string.Format(ErrorMessages.FormatException, value));
            }

            bool hasNegativeSign = false;
            if (elements.ContainsKey("Sign"))
            {
                GetSignInfo((string)elements["Sign"], out hasNegativeSign);
            }

            // WORD is unsigned, so any minus sign, even on zero, counts as out of range.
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

            if (compositeValue.Contains("."))
            {
                throw new FormatException(string.Format(ErrorMessages.FormatException, value));
            }

            try
            {
                // This only succeeds for bases 2, 8, 10 and 16. An overflow above 65535 is
                // rethrown with a message that states the range.
                return Convert.ToUInt16(compositeValue, numberBase);
            }
            catch (OverflowException)
            {
                throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
            }
        }
        #endregion

        #region operators
        /// <summary>
        /// Implements the operator WORD.
        /// </summary>
        /// <param name="value">The value as <see cref="UInt16"/> based number.</param>
        /// <returns>The result of the operator.</returns>
        /// <remarks>sample usage: WORD myInt = operand;</remarks>
        public static implicit operator WORD(ushort value)
        {
            return new WORD(value);
        }

        /// <summary>
        /// Implements the operator WORD.
        /// </summary>
        /// <param name="value">The value as string sequence.</param>
        /// <returns>The result of the operator.</returns>
        /// <remarks>sample usage: WORD myInt = operand;</remarks>
        public static implicit operator WORD(string value)
        {
            return new WORD(value);
        }

        /// <summary>
        /// Implements the operator WORD.
        /// </summary>
        /// <param name="value">The value as <see cref="Byte"/> array.</param>
        /// <returns>The result of the operator.</returns>
        /// <remarks>sample usage: WORD myInt = operand;</remarks>
        public static implicit operator WORD(byte[] value)
        {
            return new WORD(value);
        }
        #endregion

        #region try and parse methods
        /// <summary>
        /// Converts a string to an <see cref="WORD"/>.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns><c>true</c> if the string was converted; otherwise, <c>false</c>.</returns>
        public static bool TryParse(string value)
        {
            WORD result;
            return TryParse(value, out result);
        }

        /// <summary>
        /// Converts a string to an <see cref="WORD"/>.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="result">The converted value.</param>
        /// <returns><c>true</c> if the string was converted; otherwise, <c>false</c>.</returns>
        public static bool TryParse(string value, out WORD result)
        {
            // Checks for null/empty up front so that Parse does not throw ArgumentNullException
            // for such input.
            if (String.IsNullOrEmpty(value))
            {
                result = null;
                return false;
            }

            try
            {
                result = WORD.Parse(value);
                return true;
            }
            catch (Exception)
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Tries to convert the string based value to an <see cref="WORD"/> data type.
        /// </summary>
        /// <param name="value">The character sequence to interpret.</param>
        /// <returns>A IEC based value.</returns>
        public static WORD Parse(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value");
            }

            return new WORD(value);
        }
        #endregion
    }
}
