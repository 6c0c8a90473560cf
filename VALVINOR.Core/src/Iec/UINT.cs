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
    /// Represents a IEC datatype of type UINT.<br/>
    /// Range: 0...65535 (16 bit)
    /// </summary>
    [CLSCompliant(false)]
    [ImmutableObject(true)]
    public sealed class UINT : IecDataType<UINT, UInt16>
    {
        #region Construction

        /// <summary>
        /// Fills the static descriptors for UINT, whose range is 0 to 65535, before first use.
        /// </summary>
        static UINT()
        {
            IecDataType<UINT, UInt16>.Name = IecTypeCode.UINT.ToString();
            IecDataType<UINT, UInt16>.LongName = IecTypeCode.UINT.ToString();
            IecDataType<UINT, UInt16>.Description = DatatypeDescriptions.UINT;
            IecDataType<UINT, UInt16>.IecTypeCode = IecTypeCode.UINT;

            IecDataType<UINT, UInt16>.MaxValue = UInt16.MaxValue;
            IecDataType<UINT, UInt16>.MinValue = UInt16.MinValue;
            // The invariant-culture strings "0" and "65535" are used in the range error messages.
            IecDataType<UINT, UInt16>.MaxValueString = MaxValue.ToString(CultureInfo.InvariantCulture);
            IecDataType<UINT, UInt16>.MinValueString = MinValue.ToString(CultureInfo.InvariantCulture);

            IecDataType<UINT, UInt16>.IsAnyReal = false;
            IecDataType<UINT, UInt16>.IsAnyInt = true;
            IecDataType<UINT, UInt16>.IsTime = false;
            IecDataType<UINT, UInt16>.IsAnyBit = false;
            IecDataType<UINT, UInt16>.IsAnyString = false;
            IecDataType<UINT, UInt16>.IsAnyDate = false;

            IecDataType<UINT, UInt16>.CanConvertToIecBinaryString = true;
            IecDataType<UINT, UInt16>.CanConvertToIecOctalString = true;
            IecDataType<UINT, UInt16>.CanConvertToIecDecimalString = true;
            IecDataType<UINT, UInt16>.CanConvertToIecHexadecimalString = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UINT"/> from a given UInt16.
        /// </summary>
        /// <param name="value">Initial value.</param>
        public UINT(UInt16 value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UINT"/> from a given string.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="value"/> is null or empty.</exception>
        /// <exception cref="FormatException">if <paramref name="value"/> is not a valid representation of <see cref="UINT"/>.</exception>
        /// <param name="value">Initial value.</param>
        public UINT(String value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UINT"/> from a given array of bytes.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="value"/> is <c>null</c> or empty.</exception>
        /// <exception cref="ArgumentException">if <paramref name="value"/> does not contain 2 elements.</exception>
        /// <param name="value">Initial value.</param>
        public UINT(Byte[] value)
            : base(BitConverter.ToUInt16(value, 0))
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
        /// the representation (e.g. 1000_0000_0000_0000).
        /// </param>
        public override String ToIecBinaryString(Boolean withSign, Boolean withUnderscores)
        {
            StringBuilder lbuilder = new StringBuilder();

            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", UINT.Name);

            // Only "+" can appear, because the value is unsigned.
            lbuilder.Append((withSign) ? "+2#" : "2#");
            // Padding to 16 digits is required by the four 4-digit groups below.
            String lResult = Convert.ToString(Value, 2).PadLeft(16, '0');

            if (withUnderscores)
                lbuilder.AppendFormat("{0}_{1}_{2}_{3}", lResult.Substring(0, 4), lResult.Substring(4, 4),
                    lResult.Substring(8, 4), lResult.Substring(12, 4));
            else
                lbuilder.Append(lResult);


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
        /// the representation (e.g. 010_000).
        /// </param>
        public override String ToIecOctalString(Boolean withSign, Boolean withUnderscores)
        {
            StringBuilder lbuilder = new StringBuilder();

            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", UINT.Name);

            lbuilder.Append((withSign) ? "+8#" : "8#");
            // 65535 is 177777 in octal, so 6 digits cover the range. The underscore splits them
            // 3_3, e.g. 8 becomes 000_010.
            String lResult = Convert.ToString(Value, 8).PadLeft(6, '0');
            lbuilder.Append((withUnderscores) ? lResult.Insert(3, "_") : lResult);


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
        /// not used; the representation never contains underscores (e.g. 1000).
        /// </param>
        public override String ToIecHexadecimalString(Boolean withSign, Boolean withUnderscores)
        {
            StringBuilder lbuilder = new StringBuilder();

            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", UINT.Name);

            lbuilder.Append((withSign) ? "+16#" : "16#");
            // Four upper-case hex digits cover the range, e.g. 4096 becomes 1000.
            String lResult = Convert.ToString(Value, 16).ToUpper().PadLeft(4, '0');
            lbuilder.Append(lResult);

            return lbuilder.ToString();
        }

        /// <summary>
        /// Converts this value to its equivalent string representation based on the conventions of the invariant culture.
        /// </summary>
        public override String ToString()
        {
            StringBuilder lbuilder = new StringBuilder();

            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", UINT.Name);

            // The invariant culture gives culture-independent output.
            lbuilder.Append(Value.ToString(CultureInfo.InvariantCulture).ToUpper());
            return lbuilder.ToString();
        }

        /// <summary>
        /// Converts the string contained in <paramref name="value"/> to its equivalent <see cref="UINT"/>.
        /// </summary>
        /// <exception cref="FormatException">
        /// <paramref name="value"/> is not a valid representation of a <see cref="UINT"/>.
        /// </exception>
        /// <param name="value">String containing a valid representation of UINT</param>
        /// <param name="hasTypeDefinition">true if typedefinition was specified, otherwise false.</param>
        /// <param name="useLongTypeDefinition">true if long-type definition was used, otherwise false.</param> 
        /// <param name="useSign">true if value specifies a sign, otherwise false.</param> 
        /// <param name="hasUnderScores">true if underscores are set, otherwise false</param>
        protected override UInt16 Parse(String value, out Boolean hasTypeDefinition, out Boolean useLongTypeDefinition, out Boolean useSign, out Boolean hasUnderScores)
        {
            // The literal is split into its "Sign", "Base" and "Value" parts, and the out flags
            // record the optional features it used.
            SortedList list = MatchValueString(value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition,
                out useSign, out hasUnderScores);

            // A non-matching literal is a format error.
            if (list == null || list.Count <= 0)
                throw new FormatException(string.Format(ErrorMessages.FormatException, value));

            Boolean lisNegativ = false;
            if (list.ContainsKey("Sign"))
                this.GetSignInfo((String)list["Sign"], out lisNegativ);

            // A minus sign is rejected as out of range before the digits are read.
            if (lisNegativ == true)
                throw new OverflowException(String.Format(ErrorMessages.OutOfRangeException, "value",
                    IecDataType<UINT, UInt16>.MinValueString, IecDataType<UINT, UInt16>.MaxValueString));

            String lValue = (String)list["Value"];

            // A literal without an explicit base is read as decimal.
            Int32 lBase = 10;
            if (list.ContainsKey("Base"))
                lBase = (Int32)list["Base"];

            // A fractional point is rejected for integer types.
            if (lValue.Contains("."))
                throw new FormatException(String.Format(ErrorMessages.FormatException, value));

            try
            {
                // Values above 65535 overflow here and are rethrown with the UINT range.
                return Convert.ToUInt16(lValue, lBase);
            }
            catch (OverflowException)
            {
                throw new OverflowException(String.Format(ErrorMessages.OutOfRangeException, "value",
                    IecDataType<UINT, UInt16>.MinValueString, IecDataType<UINT, UInt16>.MaxValueString));
            }
        }

        #endregion

        #region Operators

        /// <summary>
        /// Casts a given UInt16 to a UINT.
        /// </summary>
        /// <param name="value">the UInt16 to cast.</param>
        /// <returns>UINT which represents a UINT</returns>
        public static implicit operator UINT(UInt16 value)
        {
            return new UINT(value);
        }

        /// <summary>
        /// Casts a given String to a UINT.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="value"/> is null or empty.</exception>
        /// <exception cref="FormatException">if <paramref name="value"/> is not a valid representation of <see cref="UINT"/>.</exception>
        /// <exception cref="OverflowException">Current value is out of supported range.</exception>
        /// <param name="value">the String to cast.</param>
        /// <returns>UINT which represents a UINT</returns>
        public static implicit operator UINT(String value)
        {
            return new UINT(value);
        }

        /// <summary>
        /// Casts a given array of Bytes to a UINT.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="value"/> is <c>null</c> or empty.</exception>
        /// <exception cref="ArgumentException">if <paramref name="value"/> does not contain 2 elements.</exception>
        /// <param name="value">an array of bytes (specifying the value).</param>
        /// <returns>UINT which represents the new UINT</returns>
        public static implicit operator UINT(Byte[] value)
        {
            return new UINT(value);
        }

        #endregion

        #region Surrogates

        /// <summary>
        /// Converts the String representation of a number to its 16-bit unsigned integer equivalent and returns 
        /// a value that indicates whether the conversion succeeded.
        /// </summary>
        /// <param name="value">A string that contains the number to convert.</param>
        /// <returns>true if s was converted successfully; otherwise, false.</returns>
        public static Boolean TryParse(String value)
        {
            UINT result;
            // Only success is reported; the parsed value is dropped.
            return TryParse(value, out result);
        }

        /// <summary>
        /// Converts the String representation of a number to its 16-bit unsigned integer equivalent and returns 
        /// a value that indicates whether the conversion succeeded.
        /// </summary>
        /// <param name="value">A string that contains the number to convert.</param>
        /// <param name="result">
        /// When this method returns, contains the 16-bit unsigned integer value equivalent to the number contained in s, 
        /// if the conversion succeeded, or null if the conversion failed.
        /// The conversion fails if s is null or String.Empty, is not of the correct format, or represents a number 
        /// less than zero, greater than System.UInt16.MaxValue. 
        /// This parameter is passed uninitialized.
        /// </param>
        /// <returns>true if value was converted successfully; otherwise, false.</returns>
        public static Boolean TryParse(String value, out UINT result)
        {
            // Null or empty input returns false without calling Parse.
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
        /// Converts the specified string representation of an UINT to its equivalent.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <see value="value"/> is null or empty.</exception>
        /// <param name="value">A representation of an UINT as String.</param>
        /// <returns>UINT which represents the given String value.</returns>
        public static UINT Parse(String value)
        {
            // Empty input is treated the same as null.
            if (string.IsNullOrEmpty(value))
                throw new ArgumentNullException("value");

            return new UINT(value);
        }

        #endregion
    }
}
