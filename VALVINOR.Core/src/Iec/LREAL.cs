using System;
using System.Globalization;
using System.Text;
using VALVINOR.Core.Iec.Resources;

namespace VALVINOR.Core.Iec
{
    /// <summary>
    /// IEC61131 LREAL (real value) data type.
    /// </summary>
    [System.ComponentModel.ImmutableObject(true)]
    public sealed class LREAL : IecDataType<LREAL, double>
    {
        /// <summary>
        /// Represents positive infinity. This field is constant.
        /// </summary>
        public const Double PositiveInfinity = Double.PositiveInfinity;

        /// <summary>
        /// Represents negative infinity. This field is constant.
        /// </summary>
        public const Double NegativeInfinity = Double.NegativeInfinity;

        /// <summary>
        /// Represents not a number. This field is constant.
        /// </summary>
        public const Double NaN = Double.NaN;


        /// <summary>
        /// Initializes static members of the <see cref="LREAL"/> class.
        /// </summary>
        static LREAL()
        {
            IecTypeCode = IecTypeCode.LREAL;
            Name = IecTypeCode.ToString();
            LongName = IecTypeCode.ToString();
            Description = DatatypeDescriptions.LREAL;
            MaxValue = Double.MaxValue;
            MinValue = Double.MinValue;
            // A culture created with an empty name is the invariant culture, so the range text
            // used in overflow messages does not depend on the machine's locale.
            MaxValueString = MaxValue.ToString("g", new CultureInfo(string.Empty));
            MinValueString = MinValue.ToString("g", new CultureInfo(string.Empty));
            IsAnyReal = true;
            IsAnyInt = false;
            IsTime = false;
            IsAnyBit = false;
            IsAnyString = false;
            IsAnyDate = false;
            // Only the decimal form is flagged as convertible. The binary, octal and hex writers
            // below still produce raw bit-pattern text.
            CanConvertToIecBinaryString = false;
            CanConvertToIecOctalString = false;
            CanConvertToIecDecimalString = true;
            CanConvertToIecHexadecimalString = false;
        }


        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LREAL"/> class with the specified value.
        /// </summary>
        /// <param name="value">The value to be set (64-bit real).</param>
        public LREAL(double value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LREAL"/> class with the specified value.
        /// </summary>
        /// <param name="value">The value to be set (64-bit real).</param>
        public LREAL(string value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LREAL"/> class with the specified value.
        /// </summary>
        /// <param name="value">The value to be set (array of 8 bytes).</param>
        public LREAL(byte[] value)
            : base(BitConverter.ToDouble(value, 0))
        {
        }

        #endregion // constructors


        #region methods

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        /// <param name="withSign">if set to <c>true</c> the output string has a leading sign character.</param>
        /// <param name="withUnderscores">if set to <c>true</c> the output string has underscore characters to signify octet boundaries.</param>
        /// <returns>The string representation of the value of this instance.</returns>
        public override string ToIecBinaryString(bool withSign, bool withUnderscores)
        {
            StringBuilder sb = new StringBuilder();

            if (hasTypeDefinition)
            {
                sb.AppendFormat("{0}#", Name);
            }

            double tmpValue = Value;

            // With a sign requested, the magnitude is encoded and the sign is written as text, so
            // "-2#" followed by the bits of 1.5 stands for -1.5. Without a sign, a negative value
            // keeps its own sign bit inside the pattern.
            if (withSign)
            {
                sb.Append(Value < 0 ? "-2#" : "+2#");

                if (Value < 0)
                {
                    // Parse undoes this by multiplying by -1 when a minus sign is present.
                    tmpValue = Value * -1;
                }
            }
            else
            {
                sb.Append("2#");
            }

            StringBuilder binVal = new StringBuilder();
            // Each byte becomes exactly eight binary digits in the order BitConverter returns
            // them, so the text is the raw bit pattern of the double rather than its numeric
            // value. ConvertBinaryString2Double reads the bytes back in the same order, so the two
            // round-trip.
            Array.ForEach(BitConverter.GetBytes(tmpValue), b => binVal.Append(Convert.ToString(b, 2).PadLeft(8, '0')));

            // Eight bytes of eight digits already give 64 characters. The padding keeps the
            // Substring calls below within bounds.
            string str = binVal.ToString().PadLeft(64, '0');

            if (withUnderscores)
            {
                // The groups are four bits wide, so 64 bits give 16 groups of one hex digit's
                // worth each.
                sb.AppendFormat("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}_{8}_{9}_{10}_{11}_{12}_{13}_{14}_{15}",
                                str.Substring(0, 4),
                                str.Substring(4, 4),
                                str.Substring(8, 4),
                                str.Substring(12, 4),
                                str.Substring(16, 4),
                                str.Substring(20, 4),
                                str.Substring(24, 4),
                                str.Substring(28, 4),
                                str.Substring(32, 4),
                                str.Substring(36, 4),
                                str.Substring(40, 4),
                                str.Substring(44, 4),
                                str.Substring(48, 4),
                                str.Substring(52, 4),
                                str.Substring(56, 4),
                                str.Substring(60, 4));
            }
            else
            {
                sb.Append(str);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        /// <param name="withSign">if set to <c>true</c> the output string has a leading sign character.</param>
        /// <param name="withUnderscores">if set to <c>true</c> the output string has underscore characters to signify octet boundaries.</param>
        /// <returns>The string representation of the value of this instance.</returns>
        public override string ToIecOctalString(bool withSign, bool withUnderscores)
        {
            StringBuilder sb = new StringBuilder();

            if (hasTypeDefinition)
            {
                sb.AppendFormat("{0}#", Name);
            }

            double tmpValue = Value;

            if (withSign)
            {
                sb.Append(Value < 0 ? "-8#" : "+8#");

                if (Value < 0)
                {
                    tmpValue = Value * -1;
                }
            }
            else
            {
                sb.Append("8#");
            }

            StringBuilder octVal = new StringBuilder();
            // Each byte becomes three octal digits, so the largest byte, 255, is written "377".
            // Eight bytes give 24 digits, one group of three per byte below, and
            // ConvertOctalString2Double splits them the same way.
            Array.ForEach(BitConverter.GetBytes(tmpValue), b => octVal.Append(Convert.ToString(b, 8).PadLeft(3, '0')));

            string str = octVal.ToString().PadLeft(24, '0');

            if (withUnderscores)
            {
                sb.AppendFormat("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}",
                                str.Substring(0, 3),
                                str.Substring(3, 3),
                                str.Substring(6, 3),
                                str.Substring(9, 3),
                                str.Substring(12, 3),
                                str.Substring(15, 3),
                                str.Substring(18, 3),
                                str.Substring(21, 3));
            }
            else
            {
                sb.Append(str);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        /// <returns>The string representation of the value of this instance.</returns>
        public override string ToIecDecimalString()
        {
            // The decimal form is the same text as ToString, so it includes the type prefix when
            // one was parsed, and the special-value names.
            return this.ToString();
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        /// <param name="withSign">if set to <c>true</c> the output string has a leading sign character.</param>
        /// <param name="withUnderscores">if set to <c>true</c> the output string has underscore characters to signify octet boundaries.</param>
        /// <returns>The string representation of the value of this instance.</returns>
        public override string ToIecHexadecimalString(bool withSign, bool withUnderscores)
        {
            StringBuilder sb = new StringBuilder();

            if (hasTypeDefinition)
            {
                sb.AppendFormat("{0}#", Name);
            }

            double tmpValue = Value;

            if (withSign)
            {
                sb.Append(Value < 0 ? "-16#" : "+16#");

                if (Value < 0)
                {
                    tmpValue = Value * -1;
                }
            }
            else
            {
                sb.Append("16#");
            }

            StringBuilder hexVal = new StringBuilder();
            // Each byte becomes two hex digits in BitConverter order, giving 16 digits. The groups
            // below are four digits wide, which is two bytes each.
            Array.ForEach(BitConverter.GetBytes(tmpValue), b => hexVal.Append(b.ToString("X2")));

            string str = hexVal.ToString().PadLeft(16, '0');

            if (withUnderscores)
            {
                sb.AppendFormat("{0}_{1}_{2}_{3}",
                                str.Substring(0, 4),
                                str.Substring(4, 4),
                                str.Substring(8, 4),
                                str.Substring(12, 4));
            }
            else
            {
                sb.Append(str);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts the value of this instance to its equivalent string representation.
        /// </summary>
        /// <returns>The string representation of the value of this instance.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Infinity and NaN are written from resource strings with no type prefix. Parse checks
            // for the same resource strings, so these values round-trip.
            if (IsInfinity(Value))
            {
                sb.Append(IsPositiveInfinity(Value) ? DatatypeRages.PositiveInfinity : DatatypeRages.NegativeInfinity);
            }
            else if (IsNaN(Value))
            {
                sb.Append(DatatypeRages.NotANumber);
            }
            else
            {
                if (hasTypeDefinition)
                {
                    sb.AppendFormat("{0}#", Name);
                }

                // The invariant culture always puts "." in the text, which matches what Parse
                // expects.
                string str = Value.ToString("g", CultureInfo.InvariantCulture);

                // This turns a leading ".5" into "0.5" so the text always starts with a digit.
                if (str.StartsWith("."))
                {
                    str = str.Insert(0, "0");
                }

                // A whole number is printed by "g" without a point, for example 5 gives "5".
                // Adding ".0" makes the text read as a real literal, "5.0", rather than an
                // integer.
                if (!str.Contains("."))
                {
                    // insert dot
                    int g = str.IndexOf("e", StringComparison.Ordinal);

                    if (g > 0)
                    {
                        str = str.Insert(g, ".0");
                    }
                    else
                    {
                        str += ".0";
                    }
                }

                sb.Append(str);
            }

            return sb.ToString();
        }

        #endregion // methods


        #region Utility methods

        /// <summary>
        /// Converts the string value to a double value.
        /// </summary>
        /// <param name="value">The string representation of the value.</param>
        /// <param name="hasTypeDefinition">if set to <c>true</c> [has type definition].</param>
        /// <param name="useLongTypeDefinition">if set to <c>true</c> [use long type definition].</param>
        /// <param name="useSign">if set to <c>true</c> [use sign].</param>
        /// <param name="hasUnderScores">if set to <c>true</c> [has under scores].</param>
        /// <returns>
        /// A <see cref="double"/> value.
        /// </returns>
        protected override double Parse(string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores)
        {
            hasTypeDefinition = useLongTypeDefinition = useSign = false;

            if (value.Equals(DatatypeRages.NegativeInfinity) ||
                value.Equals(Double.NegativeInfinity.ToString(CultureInfo.InvariantCulture)) ||
                value.Equals(Double.NegativeInfinity.ToString(CultureInfo.InvariantCulture)))
            {
                // The out parameter has to be assigned on every return path, and these early
                // returns skip MatchValueString, which would otherwise set it.
                hasUnderScores = true;

                return Double.NegativeInfinity;
            }

            if (value.Equals(DatatypeRages.PositiveInfinity) ||
                value.Equals(Double.PositiveInfinity.ToString(CultureInfo.InvariantCulture)) ||
                value.Equals(Double.PositiveInfinity.ToString(CultureInfo.InvariantCulture)))
            {
                hasUnderScores = true;

                return Double.PositiveInfinity;
            }

            if (value.Equals(DatatypeRages.NotANumber) ||
                value.Equals(Double.NaN.ToString(CultureInfo.InvariantCulture)) ||
                value.Equals(Double.NaN.ToString(CultureInfo.InvariantCulture)))
            {
                hasUnderScores = true;

                return Double.NaN;
            }

            // The special values above are checked before pattern matching, so they are accepted
            // only as exact whole strings, with no type prefix and no sign.
            System.Collections.SortedList pattern = MatchValueString(value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition, out useSign, out hasUnderScores);

            if (pattern == null || pattern.Count <= 0)
            {
                throw new FormatException(string.Format(ErrorMessages.FormatException, value));
            }

            // get sign
            bool hasSign = false;
            if (pattern.ContainsKey("Sign"))
            {
                GetSignInfo((string)pattern["Sign"], out hasSign);
            }

            string str = (string)pattern["Value"];

            // base
            int baseVal = 10;
            if (pattern.ContainsKey("Base"))
            {
                baseVal = (int)pattern["Base"];
            }

            double val;

            try
            {
                if (baseVal == 2)
                {
                    // A non-decimal literal is the raw IEEE bit pattern, not a digit value, so
                    // "16#3FF0..." is decoded byte by byte instead of by positional arithmetic.
                    val = ConvertBinaryString2Double(str);

                    if (hasSign)
                    {
                        val *= -1d;
                    }
                }
                else if (baseVal == 8)
                {
                    val = ConvertOctalString2Double(str);

                    if (hasSign)
                    {
                        val *= -1d;
                    }
                }
                else if (baseVal == 16)
                {
                    val = ConvertHexadecimalString2Double(str);

                    if (hasSign)
                    {
                        val *= -1d;
                    }
                }
                else
                {
                    // Only "." is accepted as the decimal separator, whatever the current thread
                    // culture is, so the same text parses the same way on every machine.
                    var dfi = new NumberFormatInfo { NumberDecimalSeparator = ".", NumberGroupSeparator = string.Empty };

                    if (hasSign)
                    {
                        // The matched "Value" group holds no sign, so a minus sign is put back in
                        // front before conversion.
                        str = str.Insert(0, "-");
                    }

                    val = Convert.ToDouble(str, dfi);
                }
            }
            catch (OverflowException)
            {
                // Byte-sized chunks that don't fit in a byte also arrive here, for example the
                // octal group "777" is over 255. They are reported with the type's range message
                // rather than the library's.
                throw new OverflowException(string.Format(ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
            }

            return val;
        }

        #endregion // methods


        #region Custom casting operators

        /// <summary>
        /// Implicitly convert <see cref="System.Double"/> to <see cref="LREAL"/> type.
        /// </summary>
        public static implicit operator LREAL(double value)
        {
            return new LREAL(value);
        }

        /// <summary>
        /// Implicitly convert <see cref="System.String"/> to <see cref="LREAL"/> type.
        /// </summary>
        public static implicit operator LREAL(string value)
        {
            return new LREAL(value);
        }

        /// <summary>
        /// Implicitly convert <see cref="Byte"/>[] to <see cref="LREAL"/> type.
        /// </summary>
        public static implicit operator LREAL(byte[] value)
        {
            return new LREAL(value);
        }

        #endregion // custom casting operators


        #region methods


        /// <summary>
        /// Tries to convert the string representation of a number to its <see cref="LREAL"/> data type.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Returns false if a the value is wrong.</returns>
        public static bool TryParse(string value)
        {
            LREAL result;

            return TryParse(value, out result);
        }

        /// <summary>
        /// Tries to convert the string representation of a number to its <see cref="LREAL"/> value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="result">The result.</param>
        /// <returns>Returns false if a the value is wrong.</returns>
        public static bool TryParse(string value, out LREAL result)
        {
            // Null and empty input return false without reaching Parse, which would throw for
            // them.
            if (string.IsNullOrEmpty(value))
            {
                result = null;

                return false;
            }

            // Every exception, including format and overflow errors from the constructor, is
            // turned into false with a null result.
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
        /// Converts the string representation of a number to its <see cref="LREAL"/> data type.
        /// </summary>
        /// <param name="value">The value.</param>
        public static LREAL Parse(string value)
        {
            // An empty string is reported as ArgumentNullException too, not as a format error.
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentNullException("value");
            }

            return new LREAL(value);
        }

        #endregion // methods


        /// <summary>
        /// Determines whether specified value of this instance is infinite (i.e. is already set to the maximum value).
        /// </summary>
        /// <returns>
        /// </returns>
        public static bool IsInfinity(Double value)
        {
            return Double.IsInfinity(value);
        }

        /// <summary>
        /// Determines whether this instance is positive infinite (i.e. is already set to the maximum value).
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is positive infinite; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsPositiveInfinity(Double value)
        {
            return Double.IsPositiveInfinity(value);
        }

        /// <summary>
        /// Determines whether this instance is negative infinite (i.e. is already set to the minimum value).
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is negative infinite; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNegativeInfinity(Double value)
        {
            return Double.IsNegativeInfinity(value);
        }

        /// <summary>
        /// Determines whether specified value is not a number (i.e. NaN).
        /// </summary>
        /// <returns>
        ///   <c>true</c> if value is not a number; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNaN(Double value)
        {
            return Double.IsNaN(value);
        }

        /// <summary>
        /// Determines whether specified value of this instance is infinite (i.e. is already set to the maximum value).
        /// </summary>
        /// <returns>
        /// </returns>
        public static bool IsInfinity(LREAL value)
        {
            return IsInfinity(value.Value);
        }

        /// <summary>
        /// Determines whether this instance is positive infinite (i.e. is already set to the maximum value).
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is positive infinite; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsPositiveInfinity(LREAL value)
        {
            return IsPositiveInfinity(value.Value);
        }

        /// <summary>
        /// Determines whether this instance is negative infinite (i.e. is already set to the minimum value).
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is negative infinite; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNegativeInfinity(LREAL value)
        {
            return IsNegativeInfinity(value.Value);
        }

        /// <summary>
        /// Determines whether specified value is not a number (i.e. NaN).
        /// </summary>
        /// <returns>
        ///   <c>true</c> if value is not a number; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNaN(LREAL value)
        {
            return IsNaN(value.Value);
        }


        #region utility methods

        /// <summary>
        /// Converts a binary string to a double value.
        /// </summary>
        /// <param name="pDoubleValue">The double value.</param>
        /// <returns>
        /// A <see cref="double"/> value.
        /// </returns>
        private static double ConvertBinaryString2Double(string pDoubleValue)
        {
            if (string.IsNullOrEmpty(pDoubleValue))
            {
                throw new FormatException(string.Format(ErrorMessages.FormatException, pDoubleValue));
            }

            // adjust binary string to value 64 Bit
            pDoubleValue = pDoubleValue.PadLeft(64, '0');

            // init a byte array
            var byteArray = new byte[8];

            var i = 0;
            var j = 0;

            while (i <= (pDoubleValue.Length - 8))
            {
                string bin = pDoubleValue.Substring(i, 8);
                byteArray[j] = Convert.ToByte(bin, 2);

                i += 8;
                j += 1;
            }

            return BitConverter.ToDouble(byteArray, 0);
        }

        /// <summary>
        /// Converts an octal string to a double value.
        /// </summary>
        /// <param name="pDoubleValue">The double value.</param>
        /// <returns>
        /// A <see cref="double"/> value.
        /// </returns>
        private static double ConvertOctalString2Double(string pDoubleValue)
        {
            if (string.IsNullOrEmpty(pDoubleValue))
            {
                throw new FormatException(string.Format(ErrorMessages.FormatException, pDoubleValue));
            }

            // adjust octal string to 24 digits
            pDoubleValue = pDoubleValue.PadLeft(24, '0');

            // init a byte array
            var byteArray = new byte[8];

            int i = 0;
            int j = 0;

            while (i <= (pDoubleValue.Length - 3))
            {
                string bin = pDoubleValue.Substring(i, 3);
                byteArray[j] = Convert.ToByte(bin, 8);

                i += 3;
                j += 1;
            }

            return BitConverter.ToDouble(byteArray, 0);
        }

        /// <summary>
        /// Converts a hexadecimal string to a double value.
        /// </summary>
        /// <param name="pDoubleValue">The double value.</param>
        /// <returns>
        /// A <see cref="double"/> value.
        /// </returns>
        private static double ConvertHexadecimalString2Double(string pDoubleValue)
        {
            if (string.IsNullOrEmpty(pDoubleValue))
            {
                throw new FormatException(string.Format(ErrorMessages.FormatException, pDoubleValue));
            }

            // adjust hexadecimal string to 16 digits
            pDoubleValue = pDoubleValue.PadLeft(16, '0');

            // init a byte array
            var byteArray = new byte[8];

            int i = 0;
            int j = 0;

            while (i <= (pDoubleValue.Length - 2))
            {
                string bin = pDoubleValue.Substring(i, 2);
                // NumberStyles.HexNumber accepts both upper and lower case digits, so "3ff0" and
                // "3FF0" decode alike.
                byteArray[j] = byte.Parse(bin, System.Globalization.NumberStyles.HexNumber);

                i += 2;
                j += 1;
            }

            return BitConverter.ToDouble(byteArray, 0);
        }

        #endregion // utility methods
    }
}
