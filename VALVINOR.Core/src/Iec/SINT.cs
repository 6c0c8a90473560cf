using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Text;

using VALVINOR.Core.Iec.Resources;

namespace VALVINOR.Core.Iec
{
    /// <summary>
    /// defines the SINT integer data type.
    /// </summary>
    [ImmutableObject(true)]
    [CLSCompliant(false)]
    public sealed class SINT : IecDataType<SINT, SByte>
    {
        /// <summary>
        /// Initializes the <see cref="SINT"/> class.
        /// </summary>
        static SINT()
        {
            // SINT is an 8-bit signed integer, ranging from -128 to 127.
            Name = IecTypeCode.SINT.ToString();
            LongName = IecTypeCode.SINT.ToString();
            Description = DatatypeDescriptions.SINT;
            IecTypeCode = IecTypeCode.SINT;

            MaxValue = SByte.MaxValue;
            MinValue = SByte.MinValue;
            MaxValueString = MaxValue.ToString(CultureInfo.InvariantCulture);
            MinValueString = MinValue.ToString(CultureInfo.InvariantCulture);

            IsAnyReal = false;
            IsAnyInt = true;
            IsTime = false;
            IsAnyBit = false;
            IsAnyString = false;
            IsAnyDate = false;

            CanConvertToIecBinaryString = true;
            CanConvertToIecOctalString = true;
            CanConvertToIecDecimalString = true;
            CanConvertToIecHexadecimalString = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SINT"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public SINT(sbyte value)
            : base(value)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SINT"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public SINT(string value)
            : base(value)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="SINT"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public SINT(byte[] value)
            : base(unchecked((sbyte)value[0]))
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
        /// A <see cref="System.String"/> that represents the current value as stored in the <see cref="SINT"/>,
        /// formatted in the binary number notation as defined by the IEC 61131-3.
        /// </returns>
        public override string ToIecBinaryString(bool withSign, bool withUnderscores)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (hasTypeDefinition)
            {
                stringBuilder.AppendFormat("{0}#", Name);
            }

            string lResult;
            if (withSign)
            {
                // In signed form the output is sign and magnitude, so -5 gives "-2#00000101".
                stringBuilder.Append(Value < 0 ? "-2#" : "+2#");

                if (Value < 0)
                {
                    // For -128, Value * -1 is the int 128, and the byte cast keeps 128
                    // ("10000000") with no overflow because the code is unchecked.
                    byte firstbyte = (byte)(Value * -1);
                    lResult = Convert.ToString(firstbyte, 2).PadLeft(8, '0');
                }
                else
                {
                    lResult = Convert.ToString(Value, 2).PadLeft(8, '0');
                }
            }
            else
            {
                stringBuilder.Append("2#");
                if (Value < 0)
                {
                    // Without a sign, negative values are shown as their two's-complement byte.
                    // For example, -1 gives 255 + (-1) + 1 = 255, which is "11111111".
                    byte firstbyte = (byte)(Byte.MaxValue + Value + 1);
                    lResult = Convert.ToString(firstbyte, 2).PadLeft(8, '0');
                }
                else
                {
                    lResult = Convert.ToString(Value, 2).PadLeft(8, '0');
                }
            }

            if (withUnderscores)
            {
                // Eight binary digits split into two nibbles, so for example "1111_1111".
                lResult = lResult.Insert(4, "_");
                stringBuilder.Append(lResult);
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
        /// A <see cref="System.String"/> that represents the current value as stored in the <see cref="SINT"/>,
        /// formatted in the octal number notation as defined by the IEC 61131-3.
        /// </returns>
        public override string ToIecOctalString(bool withSign, bool withUnderscores)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (hasTypeDefinition)
            {
                stringBuilder.AppendFormat("{0}#", Name);
            }

            string lResult;
            if (withSign)
            {
                stringBuilder.Append(Value < 0 ? "-8#" : "+8#");

                if (Value < 0)
                {
                    // Convert.ToByte is range-checked, but the magnitude is at most 128 here, so
                    // it always fits in a byte.
                    byte firstbyte = Convert.ToByte(Value * -1);
                    lResult = Convert.ToString(firstbyte, 8).PadLeft(3, '0');
                }
                else
                {
                    lResult = Convert.ToString(Value, 8).PadLeft(3, '0');
                }
            }
            else
            {
                stringBuilder.Append("8#");
                if (Value < 0)
                {
                    // For example, -8 gives 255 - 8 + 1 = 248, which is octal "370". Any 8-bit
                    // value fits in 3 octal digits.
                    byte firstbyte = (byte)(Byte.MaxValue + Value + 1);
                    lResult = Convert.ToString(firstbyte, 8).PadLeft(3, '0');
                }
                else
                {
                    lResult = Convert.ToString(Value, 8).PadLeft(3, '0');
                }
            }
            // withUnderscores is not applied in octal. The output always has exactly 3 digits.
            stringBuilder.Append(lResult);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// converts the current value to its equivalent IEC 61131-3 decimal number notation string representation.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current value as stored in the <see cref="SINT"/>,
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
        /// A <see cref="System.String"/> that represents the current value as stored in the <see cref="SINT"/>,
        /// formatted in the hexadecimal number notation as defined by the IEC 61131-3.
        /// </returns>
        public override string ToIecHexadecimalString(bool withSign, bool withUnderscores)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (hasTypeDefinition)
            {
                stringBuilder.AppendFormat("{0}#", Name);
            }

            string lResult;
            if (withSign)
            {
                stringBuilder.Append(Value < 0 ? "-16#" : "+16#");

                if (Value < 0)
                {
                    byte firstbyte = Convert.ToByte(Value * -1);
                    lResult = Convert.ToString(firstbyte, 16).ToUpper().PadLeft(2, '0');
                }
                else
                {
                    lResult = Convert.ToString(Value, 16).ToUpper().PadLeft(2, '0');
                }
            }
            else
            {
                stringBuilder.Append("16#");
                if (Value < 0)
                {
                    // For example, -1 gives 255, which is hex "FF". The output always has 2
                    // digits, and underscores are never inserted.
                    byte firstbyte = (byte)(Byte.MaxValue + Value + 1);
                    lResult = Convert.ToString(firstbyte, 16).ToUpper().PadLeft(2, '0');
                }
                else
                {
                    lResult = Convert.ToString(Value, 16).ToUpper().PadLeft(2, '0');
                }
            }
            stringBuilder.Append(lResult);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="SINT"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="SINT"/>.
        /// </returns>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (hasTypeDefinition)
            {
                stringBuilder.AppendFormat("{0}#", Name);
            }
            // The decimal form keeps the minus sign, so it is written from the signed value
            // directly.
            stringBuilder.Append(Value.ToString(CultureInfo.InvariantCulture).ToUpper());
            return stringBuilder.ToString();
        }

        #region parse methods
        /// <summary>
        /// parses the character sequence represented by the passed value and returns the IEC 61131-3 conform representation as a <see cref="System.SByte"/>.
        /// </summary>
        /// <param name="value">The character sequence to interpret.</param>
        /// <param name="hasTypeDefinition">if set to <c>true</c> the <see cref="value"/> contains a IEC type definition; otherwise, <c>false</c>.</param>
        /// <param name="useLongTypeDefinition">if set to <c>true</c> the IEC type definition is type specified by the type itself; otherwise, <c>false</c>.</param>
        /// <param name="useSign">if set to <c>true</c> the <see cref="value"/> should be processed as a signed <see cref="SINT"/>; otherwise, <c>false</c>.</param>
        /// <param name="hasUnderScores">if set to <c>true</c> the <see cref="value"/> contains underscores; otherwise, <c>false</c>.</param>
        protected override sbyte Parse(string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores)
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

            // Unlike the unsigned types, a minus sign is allowed here. It is applied after the
            // magnitude has been parsed.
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
                if (hasNegativeSign)
                {
                    // The magnitude is parsed as Int64 first so that "-128" works even though +128
                    // does not fit in an sbyte. Convert.ToSByte then checks the negated result, so
                    // "-129" overflows.
                    return Convert.ToSByte(Convert.ToInt64(compositeValue, numberBase) * -1);
                }
                else
                {
                    // Convert.ToSByte with a non-decimal base reads the digits as a
                    // two's-complement byte, so "16#FF" gives -1 and not an overflow.
                    return Convert.ToSByte(compositeValue, numberBase);
                }
            }
            catch (OverflowException)
            {
                // All overflows, including a magnitude too large for Int64 and the -128 to 127
                // check, are reported with the SINT range message.
                throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
            }
        }
        #endregion

        #region operators
        /// <summary>
        /// Implements the operator SINT.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the operator.</returns>
        public static implicit operator SINT(sbyte value)
        {
            return new SINT(value);
        }

        /// <summary>
        /// Implements the operator SINT.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the operator.</returns>
        public static implicit operator SINT(string value)
        {
            return new SINT(value);
        }

        /// <summary>
        /// Implements the operator SINT.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The result of the operator.</returns>
        public static implicit operator SINT(byte[] value)
        {
            return new SINT(value);
        }
        #endregion

        #region try and parse methods
        /// <summary>
        /// Converts a string to an <see cref="SINT"/>.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>
        /// <c>true</c> if the string was converted; otherwise, <c>false</c>.
        /// </returns>
        public static bool TryParse(string value)
        {
            SINT result;
            return TryParse(value, out result);
        }

        /// <summary>
        /// Converts a string to an <see cref="SINT"/>.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="result">The converted value.</param>
        /// <returns>
        /// <c>true</c> if the string was converted; otherwise, <c>false</c>.
        /// </returns>
        public static bool TryParse(string value, out SINT result)
        {
            // Checks for null/empty up front so that Parse does not throw for such input, and
            // false is returned directly.
            if (String.IsNullOrEmpty(value))
            {
                result = null;
                return false;
            }

            try
            {
                result = SINT.Parse(value);
                return true;
            }
            catch (Exception)
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Tries to convert the string based value to an <see cref="SINT"/> data type.
        /// </summary>
        /// <param name="value">The character sequence to interpret.</param>
        /// <returns>The value as <see cref="SINT"/> datatype.</returns>
        public static SINT Parse(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value");
            }

            return new SINT(value);
        }
        #endregion
    }
}
