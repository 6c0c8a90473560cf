#region Using Directives

using System;
using System.ComponentModel;
using System.Text;

#endregion

namespace VALVINOR.Core.Iec
{
	/// <summary>
	/// Represents a 32-bit(approximately ±1.401 298 E-45 through ±3.402 823 E+38 and zero) single-precision floating point number.
	/// </summary>
	[ImmutableObject(true)]
	public sealed class REAL
		: IecDataType<REAL, float>
	{
		/// <summary>
		/// Represents positive infinity.
		/// </summary>
		public const float PositiveInfinity = global::System.Single.PositiveInfinity;

		/// <summary>
		/// Represents negative infinity.
		/// </summary>
		public const float NegativeInfinity = global::System.Single.NegativeInfinity;

		/// <summary>
		/// Represents not a number.
		/// </summary>
		public const float NaN = global::System.Single.NaN;

		/// <summary>
		/// Sets the descriptive members the base type reads for REAL. Only the decimal form is
		/// flagged as convertible, while the binary, octal and hex writers below still produce a
		/// bit-pattern form.
		/// </summary>
		static REAL()
		{
			Name = VALVINOR.Core.IecTypeCode.REAL.ToString ();
			LongName = VALVINOR.Core.IecTypeCode.REAL.ToString ();
			Description = global::VALVINOR.Core.Iec.Resources.DatatypeDescriptions.REAL;
			IecTypeCode = IecTypeCode.REAL;
			MaxValue = Single.MaxValue;
			MinValue = Single.MinValue;
			// Parse puts these two strings into its out-of-range message.
			MaxValueString = MaxValue.ToString("g", new global::System.Globalization.CultureInfo(string.Empty));
			MinValueString = MinValue.ToString("g", new global::System.Globalization.CultureInfo(string.Empty));
			IsAnyReal = true;
			IsAnyInt = false;
			IsTime = false;
			IsAnyBit = false;
			IsAnyString = false;
			IsAnyDate = false;
			CanConvertToIecBinaryString = false;
			CanConvertToIecOctalString = false;
			CanConvertToIecDecimalString = true;
			CanConvertToIecHexadecimalString = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="REAL"/> class.
		/// </summary>
		/// <param name="value">Initializes the instance to <paramref name="value"/>.</param>
		public REAL(float value)
			: base(value)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="REAL"/> class.
		/// </summary>
		/// <param name="value">Initializes the instance to the value represented by the specified string.</param>
		public REAL(string value)
			: base(value)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="REAL"/> class.
		/// </summary>
		/// <param name="value">Initializes the instance to the value contained in the specified byte array.</param>
		public REAL(byte[] value)
			: base(BitConverter.ToSingle(value, 0))
		{ }

		/// <summary>
		/// Writes the raw IEEE 754 bytes of the value, not a converted number. Bytes come in
		/// BitConverter order, least significant first on a little-endian machine, and each byte is
		/// eight bits, most significant bit first. Example: 1.0f has bytes 00 00 80 3F there and
		/// gives 0000_0000_0000_0000_1000_0000_0011_1111. Parse with base 2 reads this same layout
		/// back.
		/// </summary>
		public override string ToIecBinaryString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();
			if (hasTypeDefinition)
				sb.AppendFormat("{0}#", Name);

			float val = Value;
			// With a sign, a negative value writes '-' and the bits of its magnitude, so the sign
			// bit is cleared. Without a sign, the sign bit stays in the pattern. NaN and -0.0 are
			// not less than zero, so they take '+' and keep their bits.
			if (withSign)
			{
				sb.Append( Value < 0 ? "-2#" : "+2#");
				if (Value < 0)
					val = Value *-1;
			}
			else
				sb.Append("2#");

			StringBuilder strBin = new StringBuilder();
			// Four bytes of eight digits each always make 32 characters, which the eight
			// four-digit groups cover exactly.
			Array.ForEach(BitConverter.GetBytes(val), b => strBin.Append(Convert.ToString(b, 2).PadLeft(8, '0')));
			string lResult = strBin.ToString().PadLeft(32, '0');

			if (withUnderscores)
				sb.AppendFormat("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", lResult.Substring(0, 4), lResult.Substring(4, 4), lResult.Substring(8, 4), lResult.Substring(12, 4), lResult.Substring(16, 4), lResult.Substring(20, 4), lResult.Substring(24, 4), lResult.Substring(28, 4));
			else
				sb.Append(lResult);

			return sb.ToString();
		}

		/// <summary>
		/// Octal form of the same byte layout: three digits per byte, since a byte is at most 377
		/// octal, twelve digits in all, one underscore group per byte. Example: 1.0f gives
		/// 000_000_200_077 on a little-endian machine.
		/// </summary>
		public override string ToIecOctalString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();
			if (hasTypeDefinition)
				sb.AppendFormat("{0}#", Name);

			float val = Value;
			if (withSign)
			{
				sb.Append(Value < 0 ? "-8#" : "+8#");
				if (Value < 0)
					val = Value * -1;
			}
			else
				sb.Append("8#");

			StringBuilder strOct = new StringBuilder();
			Array.ForEach(BitConverter.GetBytes(val), b => strOct.Append(Convert.ToString(b, 8).PadLeft(3, '0')));
			string lResult = strOct.ToString().PadLeft(12, '0');

			if (withUnderscores)
				sb.AppendFormat("{0}_{1}_{2}_{3}", lResult.Substring(0, 3), lResult.Substring(3, 3), lResult.Substring(6, 3), lResult.Substring(9, 3));
			else
				sb.Append(lResult);

			return sb.ToString();
		}

		/// <summary>
		/// Same text as ToString, so the type prefix and the infinity and NaN texts appear here
		/// too.
		/// </summary>
		public override string ToIecDecimalString()
		{
			return ToString();
		}

		/// <summary>
		/// Hex form of the same byte layout: two uppercase digits per byte, eight in all, split
		/// into two groups of four. Example: 1.0f gives 0000_803F on a little-endian machine.
		/// </summary>
		public override string ToIecHexadecimalString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();
			if (hasTypeDefinition)
				sb.AppendFormat("{0}#", Name);

			float val = Value;
			if (withSign)
			{
				sb.Append(Value < 0 ? "-16#" : "+16#");
				if (Value < 0)
					val = Value *-1;
			}
			else
				sb.Append("16#");

			StringBuilder strHex = new StringBuilder();
			Array.ForEach(BitConverter.GetBytes(val), b => strHex.Append(b.ToString("X2")));
			string lResult = strHex.ToString().PadLeft(8, '0');

			if (withUnderscores)
				sb.AppendFormat("{0}_{1}", lResult.Substring(0, 4), lResult.Substring(4, 4));
			else
				sb.Append(lResult);

			return sb.ToString();
		}

		/// <summary>
		/// Converts the value of the current <see cref="REAL"/> object to its equivalent <see cref="string"/>.
		/// </summary>
		/// <returns>
		/// The string representation of the value of this instance.
		/// </returns>
		public override string ToString ()
		{
			var sb = new StringBuilder();
			// Infinity and NaN are written as resource text and never get the type prefix. Parse
			// accepts that same text back.
			if (IsInfinity(Value))				
				sb.Append(IsPositiveInfinity(Value) ? global::VALVINOR.Core.Iec.Resources.DatatypeRages.PositiveInfinity : global::VALVINOR.Core.Iec.Resources.DatatypeRages.NegativeInfinity);
			else if(IsNaN(Value))
				sb.Append(global::VALVINOR.Core.Iec.Resources.DatatypeRages.NotANumber);
			else
			{
				if (hasTypeDefinition)
					sb.AppendFormat("{0}#", Name);

				// Invariant culture keeps '.' as the decimal separator whatever the current
				// culture is.
				string tmp = Value.ToString("g", global::System.Globalization.CultureInfo.InvariantCulture);
				// A leading '.' gets a zero in front, e.g. ".5" becomes "0.5".
				if(tmp.StartsWith("."))
					tmp = tmp.Insert(0, "0");
				// A whole number still needs a decimal point to read as a real literal, e.g. 5
				// becomes "5.0".
				if (!(tmp.Contains (".")))
				{
					// The search is ordinal and case-sensitive. Where a lowercase 'e' is found,
					// ".0" goes in front of it so the exponent stays last, e.g. "1e5" becomes
					// "1.0e5".
					int exp = tmp.IndexOf ("e", StringComparison.Ordinal);
					if (exp > 0)
						tmp = tmp.Insert (exp, ".0");
					else
						tmp += ".0";
				}

				sb.Append(tmp);
			}

			return sb.ToString ();
		}

		/// <summary>
		/// Checks the special values first, then a numeric literal. Base 2, 8 and 16 digits are
		/// taken as the raw float bytes in the layout the To*String methods write, not as an
		/// integer value. Base 10 is read as a decimal number.
		/// </summary>
		protected override float Parse (string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores)
		{
			// Out parameters must be set on every return path. The special-value returns below
			// skip MatchValueString, which would otherwise set them.
			hasTypeDefinition = useLongTypeDefinition = useSign = false;

			// string.Equals is ordinal and case-sensitive, so a special value matches only its
			// exact text, with no type prefix, sign or surrounding spaces.
			if (value.Equals(global::VALVINOR.Core.Iec.Resources.DatatypeRages.NegativeInfinity) || value.Equals(NegativeInfinity.ToString(global::System.Globalization.CultureInfo.InvariantCulture)) || value.Equals(Single.NegativeInfinity.ToString(global::System.Globalization.CultureInfo.InvariantCulture)))
			{
				hasUnderScores = true;
				return NegativeInfinity;
			}

			if (value.Equals(global::VALVINOR.Core.Iec.Resources.DatatypeRages.PositiveInfinity) || value.Equals(PositiveInfinity.ToString(global::System.Globalization.CultureInfo.InvariantCulture)) || value.Equals(Single.PositiveInfinity.ToString(global::System.Globalization.CultureInfo.InvariantCulture)))
			{
				hasUnderScores = true;
				return PositiveInfinity;
			}

			if (value.Equals(global::VALVINOR.Core.Iec.Resources.DatatypeRages.NotANumber) || value.Equals(NaN.ToString(global::System.Globalization.CultureInfo.InvariantCulture)) || value.Equals(Single.NaN.ToString(global::System.Globalization.CultureInfo.InvariantCulture)))
			{
				hasUnderScores = true;
				return NaN;
			}

			var match = MatchValueString (value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition, out useSign, out hasUnderScores);
			// A null or empty match means the text did not fit the pattern.
			if (match == null || match.Count <= 0)
				throw new FormatException (string.Format (global::VALVINOR.Core.Iec.Resources.ErrorMessages.FormatException, value));

			// Without a Sign group the value is taken as positive.
			bool lMinus = false;
			if (match.ContainsKey ("Sign"))
				GetSignInfo ((string)match ["Sign"], out lMinus);

			string tmp = (string)match ["Value"];
			int numBase = 10;
			if (match.ContainsKey ("Base"))
				numBase = (int)match ["Base"];

			try
			{
				// The minus is applied after the bits are decoded. So "-16#0000803F" gives -1.0 on
				// a little-endian machine, matching what the signed writers produce.
				if (numBase == 2)
				{
					float vFloat = ConvertBinaryString2Float(tmp);
					if (lMinus)
						vFloat *= -1;
					return vFloat;
				}

				if (numBase == 8)
				{
					float vFloat = ConvertOctalString2Float(tmp);
					if (lMinus)
						vFloat *= -1;
					return vFloat;
				}

				if (numBase == 16)
				{
					float vFloat = ConvertHexadecimalString2Float(tmp);
					if (lMinus)
						vFloat *= -1;
					return vFloat;
				}

				// A fixed separator set makes base-10 parsing independent of the current culture.
				var provider = new global::System.Globalization.NumberFormatInfo()
				{
					NumberDecimalSeparator = ".",
					NumberGroupSeparator = string.Empty,
				};
				// The pattern split the sign off, so it is put back as text before conversion.
				if (lMinus)
					tmp = tmp.Insert (0, "-");
				
				return Convert.ToSingle (tmp, provider);
			}
			catch (OverflowException)
			{
				// Only OverflowException gets the range message, including an octal group above
				// 377 that overflows its byte. Other exceptions pass through unchanged.
				throw new global::System.OverflowException (string.Format (global::VALVINOR.Core.Iec.Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
			}
		}

		#region Conversion operators

		/// <summary>
		/// Converts the specified <see cref="Single"/> value to a <see cref="REAL"/> value.
		/// </summary>
		/// <param name="value">A <see cref="Single"/> value to convert.</param>
		/// <returns>A new <see cref="REAL"/> whose value corresponds to the value of <paramref name="value"/>.</returns>
		public static implicit operator REAL(float value)
		{
			return new REAL(value);
		}

		/// <summary>
		/// Converts the specified <see cref="string"/> value to a <see cref="REAL"/> value.
		/// </summary>
		/// <param name="value">A <see cref="string"/> value to convert.</param>
		/// <returns>A new <see cref="REAL"/> whose value corresponds to the value of <paramref name="value"/>.</returns>
		public static implicit operator REAL(string value)
		{
			return new REAL(value);
		}

		/// <summary>
		/// Converts the specified byte array to a <see cref="REAL"/> value.
		/// </summary>
		/// <param name="value">A byte array to convert.</param>
		/// <returns>A new <see cref="REAL"/> whose value resides in <paramref name="value" />.</returns>
		public static implicit operator REAL(byte[] value)
		{
			return new REAL(value);
		}
		#endregion

		#region Static methods

		/// <summary>
		/// Determines whether the specified <see cref="string"/> value can be parsed to a <see cref="REAL"/>.
		/// </summary>
		/// <param name="value">The <see cref="string"/> to test.</param>
		/// <returns><c>true</c> if the value can be parsed; otherwise <c>false</c>.</returns>
		public static bool TryParse(string value)
		{
			REAL dummy;
			return TryParse(value, out dummy);
		}
		
		/// <summary>
		/// Tries to parse the specified <see cref="string"/> value to a <see cref="REAL"/>.
		/// </summary>
		/// <param name="value">A <see cref="string"/> value to parse.</param>
		/// <param name="result">Holds the <see cref="REAL"/> on return if the <paramref name="value"/> could be parsed.</param>
		/// <returns><c>true</c> if <paramref name="value"/> could be parsed to a <see cref="REAL"/>; otherwise, <c>false</c>.</returns>
		public static bool TryParse(string value, out REAL result)
		{
			// Null or empty text returns false without throwing.
			if (string.IsNullOrEmpty(value))
			{
				result = null;
				return false;
			}
			
			// Every exception maps to false with a null result, so the reason for the failure is
			// not kept.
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
		/// Parses the specified <see cref="string"/> value to a <see cref="REAL"/>.
		/// </summary>
		/// <param name="value">A <see cref="string"/> value to parse.</param>
		/// <returns>A <see cref="REAL"/> value that was parsed from <paramref name="value"/>.</returns>
		public static REAL Parse(string value)
		{
			// An empty string also raises ArgumentNullException, not a format error.
			if (string.IsNullOrEmpty(value))
				throw new ArgumentNullException("value");

			return new REAL(value);
		}

		/// <summary>
		/// Returns a value indicating whether the specified number evaluates to negative or positive infinity.
		/// </summary>
		/// <param name="value">A <see cref="float"/> number.</param>
		/// <returns><c>true</c> if <paramref name="value"/> evaluates to <see cref="PositiveInfinity"/> or <see cref="NegativeInfinity"/>; otherwise, <c>false</c>.</returns>
		public static bool IsInfinity(float value)
		{
			return float.IsInfinity(value);
		}

		/// <summary>
		/// Returns a value indicating whether the specified number evaluates to positive infinity.
		/// </summary>
		/// <param name="value">A <see cref="float"/> number.</param>
		/// <returns><c>true</c> if <paramref name="value"/> evaluates to <see cref="float.PositiveInfinity"/>; otherwise, <c>false</c>.</returns>
		public static bool IsPositiveInfinity(float value)
		{
			return float.IsPositiveInfinity(value);
		}

		/// <summary>
		/// Returns a value indicating whether the specified number evaluates to negative infinity.
		/// </summary>
		/// <param name="value">A <see cref="float"/> number.</param>
		/// <returns><c>true</c> if <paramref name="value"/> evaluates to <see cref="float.NegativeInfinity"/>; otherwise, <c>false</c>.</returns>
		public static bool IsNegativeInfinity(float value)
		{
			return float.IsNegativeInfinity(value);
		}

		/// <summary>
		/// Returns a value indicating whether the specified number evaluates to not a number (<see cref="NaN"/>)
		/// </summary>
		/// <param name="value">A <see cref="float"/> number.</param>
		/// <returns><c>true</c> if <paramref name="value"/> evaluates to <see cref="float.NaN"/>; otherwise, <c>false</c>.</returns>
		public static bool IsNaN(float value)
		{
			return float.IsNaN(value);
		}

		/// <summary>
		/// Returns a value indicating whether the specified number evaluates to negative or positive infinity.
		/// </summary>
		/// <param name="value">A <see cref="float"/> number.</param>
		/// <returns><c>true</c> if the value of <paramref name="value"/> evaluates to <see cref="PositiveInfinity"/> or <see cref="NegativeInfinity"/>; otherwise, <c>false</c>.</returns>
		public static bool IsInfinity(REAL value)
		{
			return IsInfinity(value.Value);
		}

		/// <summary>
		/// Returns a value indicating whether the specified number evaluates to positive infinity.
		/// </summary>
		/// <param name="value">A <see cref="float"/> number.</param>
		/// <returns><c>true</c> if the value of <paramref name="value"/> evaluates to <see cref="float.PositiveInfinity"/>; otherwise, <c>false</c>.</returns>
		public static bool IsPositiveInfinity(REAL value)
		{
			return IsPositiveInfinity(value.Value);
		}

		/// <summary>
		/// Returns a value indicating whether the specified number evaluates to negative infinity.
		/// </summary>
		/// <param name="value">A <see cref="float"/> number.</param>
		/// <returns><c>true</c> if the value of <paramref name="value"/> evaluates to <see cref="float.NegativeInfinity"/>; otherwise, <c>false</c>.</returns>
		public static bool IsNegativeInfinity(REAL value)
		{
			return IsNegativeInfinity(value.Value);
		}

		/// <summary>
		/// Returns a value indicating whether the specified number evaluates to not a number (<see cref="NaN"/>)
		/// </summary>
		/// <param name="value">A <see cref="float"/> number.</param>
		/// <returns><c>true</c> if the value of <paramref name="value"/> evaluates to <see cref="float.NaN"/>; otherwise, <c>false</c>.</returns>
		public static bool IsNaN(REAL value)
		{
			return IsNaN(value.Value);
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Left-pads to 32 digits, so leading zeros may be dropped. The padding fills the first
		/// bytes in BitConverter order, which are the low-order bytes on a little-endian machine.
		/// </summary>
		private static float ConvertBinaryString2Float(string pFloatValue)
		{
			if (string.IsNullOrEmpty(pFloatValue))
				throw new FormatException(string.Format(global::VALVINOR.Core.Iec.Resources.ErrorMessages.FormatException, pFloatValue));

			pFloatValue = pFloatValue.PadLeft(32, '0');
			byte[] bitValue = new byte[4];
			int pos = 0, index = 0;
			while (pos <= pFloatValue.Length - 8)
			{
				string tmp = pFloatValue.Substring(pos, 8);
				// Convert.ToByte throws FormatException on any character other than 0 or 1.
				bitValue[index] = Convert.ToByte(tmp, 2);
				pos += 8;
				index++;
			}

			return BitConverter.ToSingle(bitValue, 0);
		}

		/// <summary>
		/// Left-pads to 12 digits, three per byte. A group above 377 overflows Convert.ToByte,
		/// which Parse reports as out of range.
		/// </summary>
		private static float ConvertOctalString2Float(string pFloatValue)
		{
			if (string.IsNullOrEmpty(pFloatValue))
				throw new FormatException(string.Format(global::VALVINOR.Core.Iec.Resources.ErrorMessages.FormatException, pFloatValue));

			pFloatValue = pFloatValue.PadLeft(12, '0');
			byte[] bitValue = new byte[4];
			int pos = 0, index = 0;
			while (pos <= pFloatValue.Length - 3)
			{
				string tmp = pFloatValue.Substring(pos, 3);
				bitValue[index] = Convert.ToByte(tmp, 8);
				pos += 3;
				index++;
			}

			return BitConverter.ToSingle(bitValue, 0);
		}

		/// <summary>
		/// Left-pads to 8 digits, two per byte, and reads them as hex in either letter case.
		/// </summary>
		private static float ConvertHexadecimalString2Float(string pFloatValue)
		{
			if (string.IsNullOrEmpty(pFloatValue))
				throw new FormatException(string.Format(global::VALVINOR.Core.Iec.Resources.ErrorMessages.FormatException, pFloatValue));

			pFloatValue = pFloatValue.PadLeft(8, '0');
			byte[] bitValue = new byte[4];
			int pos = 0, index = 0;
			while (pos <= pFloatValue.Length - 2)
			{
				string tmp = pFloatValue.Substring(pos, 2);
				bitValue[index] = byte.Parse(tmp, global::System.Globalization.NumberStyles.HexNumber);
				pos += 2;
				index++;
			}

			return BitConverter.ToSingle(bitValue, 0);
		}

		#endregion
	}
}
