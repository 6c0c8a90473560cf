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
    /// Represents a IEC datatype of type USINT.<br/>
    /// Range: 0...255 (8 bit)
    /// </summary>
    [ImmutableObject(true)]
    public sealed class USINT : IecDataType<USINT, Byte>
    {
        #region Construction

        /// <summary>
        /// Fills the static descriptors for USINT, whose range is 0 to 255, before the first
        /// instance is created or parsed.
        /// </summary>
        static USINT()
        {
            IecDataType<USINT, Byte>.Name = IecTypeCode.USINT.ToString();
            IecDataType<USINT, Byte>.LongName = IecTypeCode.USINT.ToString();
            IecDataType<USINT, Byte>.Description = DatatypeDescriptions.USINT;
            IecDataType<USINT, Byte>.IecTypeCode = IecTypeCode.USINT;

            IecDataType<USINT, Byte>.MaxValue = Byte.MaxValue;
            IecDataType<USINT, Byte>.MinValue = Byte.MinValue;
            // The invariant-culture range strings "0" and "255" appear in overflow messages.
            IecDataType<USINT, Byte>.MaxValueString = MaxValue.ToString(CultureInfo.InvariantCulture);
            IecDataType<USINT, Byte>.MinValueString = MinValue.ToString(CultureInfo.InvariantCulture);

            IecDataType<USINT, Byte>.IsAnyReal = false;
            IecDataType<USINT, Byte>.IsAnyInt = true;
            IecDataType<USINT, Byte>.IsTime = false;
            IecDataType<USINT, Byte>.IsAnyBit = false;
            IecDataType<USINT, Byte>.IsAnyString = false;
            IecDataType<USINT, Byte>.IsAnyDate = false;

            IecDataType<USINT, Byte>.CanConvertToIecBinaryString = true;
            IecDataType<USINT, Byte>.CanConvertToIecOctalString = true;
            IecDataType<USINT, Byte>.CanConvertToIecDecimalString = true;
            IecDataType<USINT, Byte>.CanConvertToIecHexadecimalString = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="USINT"/> from a given Byte.
        /// </summary>
        /// <param name="value">Initial value.</param>
        public USINT(Byte value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="USINT"/> from a given string.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="value"/> is null or empty.</exception>
        /// <exception cref="FormatException">if <paramref name="value"/> is not a valid representation of <see cref="USINT"/>.</exception>
        /// <param name="value">Initial value.</param>
        public USINT(String value)
            : base(value)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="USINT"/> from a given array of bytes.
        /// </summary>
        /// <param name="value">Initial value; only the first element is used.</param>
        public USINT(Byte[] value)
            : base(Convert.ToByte(value[0]))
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
        /// the representation (e.g. 1000_0000).
        /// </param>
        public override String ToIecBinaryString(Boolean withSign, Boolean withUnderscores)
        {
            StringBuilder lbuilder = new StringBuilder();

            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", IecDataType<USINT, Byte>.Name);

            // An unsigned value can only carry "+", so the sign flag merely adds the plus.
            lbuilder.Append((withSign) ? "+2#" : "2#");
            // Padding to 8 binary digits fixes the width, e.g. 5 becomes 00000101.
            String lResult = Convert.ToString(Value, 2).PadLeft(8, '0');

            if (withUnderscores)
            {
                // The underscore goes between the two nibbles, e.g. 1000_0000.
                lResult = lResult.Insert(4, "_");
                lbuilder.Append(lResult);
            }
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
        /// not used; the representation never contains underscores (e.g. 100).
        /// </param>
        public override String ToIecOctalString(Boolean withSign, Boolean withUnderscores)
        {
            StringBuilder lbuilder = new StringBuilder();

            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", IecDataType<USINT, Byte>.Name);

            lbuilder.Append((withSign) ? "+8#" : "8#");
            // 255 is 377 in octal, so 3 digits always suffice. Padding gives a fixed width, e.g. 8
            // becomes 010.
            String lResult = Convert.ToString(Value, 8).PadLeft(3, '0');
            lbuilder.Append(lResult);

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
        /// not used; the representation never contains underscores (e.g. 10).
        /// </param>
        public override String ToIecHexadecimalString(Boolean withSign, Boolean withUnderscores)
        {
            StringBuilder lbuilder = new StringBuilder();

            if (this.hasTypeDefinition)
                lbuilder.AppendFormat("{0}#", IecDataType<USINT, Byte>.Name);

            lbuilder.Append((withSign) ? "+16#" : "16#");
            // Two upper-case hex digits cover the whole range, e.g. 10 becomes 0A.
            String lResult= Convert.ToString(Value, 16).ToUpper().PadLeft(2, '0');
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
                lbuilder.AppendFormat("{0}#", USINT.Name);

            // The invariant culture gives culture-independent digits.
            lbuilder.Append(Value.ToString(CultureInfo.InvariantCulture).ToUpper());
            return lbuilder.ToString();
        }

        /// <summary>
        /// Converts the string contained in <paramref name="value"/> to its equivalent <see cref="USINT"/>.
        /// </summary>
        /// <exception cref="FormatException">
        /// <paramref name="value"/> is not a valid representation of a <see cref="USINT"/>.
        /// </exception>
        /// <param name="value">String containing a valid representation of USINT</param>
        /// <param name="hasTypeDefinition">true if typedefinition was specified, otherwise false.</param>
        /// <param name="useLongTypeDefinition">true if long-type definition was used, otherwise false.</param> 
        /// <param name="useSign">true if value specifies a sign, otherwise false.</param> 
        /// <param name="hasUnderScores">true if underscores are set, otherwise false</param>
        protected override Byte Parse(String value, out Boolean hasTypeDefinition, out Boolean useLongTypeDefinition, out Boolean useSign, out Boolean hasUnderScores)
        {
            // The literal is split into its "Sign", "Base" and "Value" parts, and the out flags
            // record the optional features it used.
            SortedList list = MatchValueString(value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition,
                out useSign, out hasUnderScores);

            // Text that does not match the numeric pattern is rejected as a format error.
            if (list == null || list.Count <= 0)
                throw new FormatException(String.Format(ErrorMessages.FormatException, value));

            Boolean lisNegativ = false;
            if (list.ContainsKey("Sign"))
                this.GetSignInfo((String)list["Sign"], out lisNegativ);

            // Any minus sign, including "-0", is reported as out of range before the digits are
            // read.
            if (lisNegativ == true)
                throw new OverflowException(String.Format(ErrorMessages.OutOfRangeException, "value",
                    IecDataType<USINT, Byte>.MinValueString, IecDataType<USINT, Byte>.MaxValueString));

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
                // Convert.ToByte with the parsed base throws OverflowException above 255. That
                // exception is rethrown below with the USINT range.
                return Convert.ToByte(lValue, lBase);
            }
            catch (OverflowException)
            {
                throw new OverflowException(String.Format(ErrorMessages.OutOfRangeException, "value",
                    IecDataType<USINT, Byte>.MinValueString, IecDataType<USINT, Byte>.MaxValueString));
            }
        }

        #endregion

        #region Operators

        /// <summary>
        /// Casts a given Byte to a USINT.
        /// </summary>
        /// <param name="value">the Byte to cast.</param>
        /// <returns>USINT which represents a USINT</returns>
        public static implicit operator USINT(Byte value)
        {
            return new USINT(value);
        }

        /// <summary>
        /// Casts a given String to a USINT.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <paramref name="value"/> is null or empty.</exception>
        /// <exception cref="FormatException">if <paramref name="value"/> is not a valid representation of <see cref="USINT"/>.</exception>
        /// <exception cref="OverflowException">Current value is out of supported range.</exception>
        /// <param name="value">the String to cast.</param>
        /// <returns>USINT which represents a USINT</returns>
        public static implicit operator USINT(String value)
        {
            return new USINT(value);
        }

        /// <summary>
        /// Casts a given array of Bytes to a USINT.
        /// </summary>
        /// <param name="value">an array of bytes (specifying the value); only the first element is used.</param>
        /// <returns>USINT which represents the new USINT</returns>
        public static implicit operator USINT(Byte[] value)
        {
            return new USINT(value);
        }

        #endregion

        #region Surrogates

        /// <summary>
        /// Converts the String representation of a number to its 8-bit unsigned integer equivalent and returns 
        /// a value that indicates whether the conversion succeeded.
        /// </summary>
        /// <param name="value">A string that contains the number to convert.</param>
        /// <returns>true if s was converted successfully; otherwise, false.</returns>
        public static Boolean TryParse(String value)
        {
            USINT result;
            // Only success is reported; the parsed value is dropped.
            return TryParse(value, out result);
        }

        /// <summary>
        /// Converts the String representation of a number to its 8-bit unsigned integer equivalent and returns 
        /// a value that indicates whether the conversion succeeded.
        /// </summary>
        /// <param name="value">A string that contains the number to convert.</param>
        /// <param name="result">
        /// When this method returns, contains the 8-bit unsigned integer value equivalent to the number contained in s, 
        /// if the conversion succeeded, or null if the conversion failed.
        /// The conversion fails if s is null or String.Empty, is not of the correct format, or represents a number 
        /// less than System.Byte.MinValue or greater than System.Byte.MaxValue. 
        /// This parameter is passed uninitialized.
        /// </param>
        /// <returns>true if value was converted successfully; otherwise, false.</returns>
        public static Boolean TryParse(String value, out USINT result)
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
        /// Converts the specified string representation of an USINT to its equivalent.
        /// </summary>
        /// <exception cref="ArgumentNullException">if <see value="value"/> is null or empty.</exception>
        /// <param name="value">A representation of an USINT as String.</param>
        /// <returns>USINT which represents the given String value.</returns>
        public static USINT Parse(String value)
        {
            // Empty input is treated the same as null.
            if (string.IsNullOrEmpty(value))
                throw new ArgumentNullException("value");

            return new USINT(value);
        }

        #endregion
    }
}
