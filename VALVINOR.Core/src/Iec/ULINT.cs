#region Using directives

using System;
using System.ComponentModel;
using System.Text;

#endregion

namespace VALVINOR.Core.Iec
{
	/// <summary>
	/// Represents a 64-bit(0..18,446,744,073,709,551,615) unsigned integer.
	/// </summary>
	[ImmutableObject(true)]
	[CLSCompliant (false)]
	public sealed class ULINT
		: IecDataType<ULINT, UInt64>
	{
		/// <summary>
		/// Sets the descriptive members the base type reads for ULINT. All four radix forms are
		/// flagged as convertible.
		/// </summary>
		static ULINT ()
		{
			Name = VALVINOR.Core.IecTypeCode.ULINT.ToString ();
			LongName = VALVINOR.Core.IecTypeCode.ULINT.ToString ();
			Description = global::VALVINOR.Core.Iec.Resources.DatatypeDescriptions.ULINT;
			IecTypeCode = IecTypeCode.ULINT;
			MaxValue = UInt64.MaxValue;
			MinValue = UInt64.MinValue;
			MaxValueString = MaxValue.ToString (global::System.Globalization.CultureInfo.InvariantCulture);
			MinValueString = MinValue.ToString (global::System.Globalization.CultureInfo.InvariantCulture);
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
		/// Initializes a new instance of the <see cref="ULINT"/> class.
		/// </summary>
		/// <param name="value">Initializes the instance to <paramref name="value"/>.</param>
		public ULINT(ulong value)
			: base(value)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="ULINT"/> class.
		/// </summary>
		/// <param name="value">Initializes the instance to the value represented by the specified string.</param>
		public ULINT(string value)
			: base(value)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="ULINT"/> class.
		/// </summary>
		/// <param name="value">Initializes the instance to the value contained in the specified byte array.</param>
		public ULINT(byte[] value)
			: base(BitConverter.ToUInt64(value, 0))
		{ }

		/// <summary>
		/// Writes the plain binary digits of the value, 64 in sixteen groups of four. The sign is
		/// always '+', since the value is never negative.
		/// </summary>
		public override string ToIecBinaryString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();
			if (hasTypeDefinition)
				sb.AppendFormat("{0}#", Name);

			string lResult = string.Empty;
			sb.Append(withSign ? "+2#" : "2#");
			byte[] bytes = BitConverter.GetBytes(Value);
			// On a little-endian machine the bytes are reversed so the most significant byte comes
			// first and the digits read as the plain number. Example: 1 gives fifteen groups of
			// 0000 followed by 0001.
			if (BitConverter.IsLittleEndian)
				Array.Reverse(bytes);
			Array.ForEach(bytes, b => lResult += Convert.ToString(b, 2).PadLeft(8, '0'));
			lResult = lResult.PadLeft(64, '0');
			if (withUnderscores)
				sb.AppendFormat("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}_{8}_{9}_{10}_{11}_{12}_{13}_{14}_{15}", lResult.Substring(0, 4), lResult.Substring(4, 4), lResult.Substring(8, 4), lResult.Substring(12, 4), lResult.Substring(16, 4), lResult.Substring(20, 4), lResult.Substring(24, 4), lResult.Substring(28, 4), lResult.Substring(32, 4), lResult.Substring(36, 4), lResult.Substring(40, 4), lResult.Substring(44, 4), lResult.Substring(48, 4), lResult.Substring(52, 4), lResult.Substring(56, 4), lResult.Substring(60, 4));
			else
				sb.Append(lResult);

			return sb.ToString();
		}

		public override string ToIecOctalString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
				sb.AppendFormat("{0}#", Name);

			string lResult = string.Empty;
			sb.Append(withSign ? "+8#" : "8#");
			// Values above long.MaxValue turn negative in the cast. Convert.ToString writes a
			// negative long in base 8 as its two's-complement bits, which are the same bits as the
			// unsigned value. So ulong.MaxValue becomes -1 and gives "1777777777777777777777".
			lResult = Convert.ToString((long)Value, 8);
			// At most 22 digits, padded to 24 for eight groups of three.
			lResult = lResult.PadLeft(24, '0');

			if (withUnderscores)
				sb.AppendFormat("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", lResult.Substring(0, 3), lResult.Substring(3, 3), lResult.Substring(6, 3), lResult.Substring(9, 3), lResult.Substring(12, 3), lResult.Substring(15, 3), lResult.Substring(18, 3), lResult.Substring(21, 3));
			else
				sb.Append(lResult);

			return sb.ToString();
		}

		public override string ToIecDecimalString()
		{
			return ToString();
		}

		/// <summary>
		/// Uses the same byte reversal as the binary form, with two uppercase digits per byte: 16
		/// digits in four groups of four. Example: 255 gives 0000_0000_0000_00FF.
		/// </summary>
		public override string ToIecHexadecimalString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
				sb.AppendFormat("{0}#", Name);

			string lResult = string.Empty;
			sb.Append(withSign ? "+16#" : "16#");
			byte[] bytes = BitConverter.GetBytes(Value);
			if (BitConverter.IsLittleEndian)
				Array.Reverse(bytes);
			Array.ForEach(bytes, b => lResult += Convert.ToString(b, 16).ToUpper().PadLeft(2, '0'));
			lResult = lResult.PadLeft(16, '0');
			if (withUnderscores)
				sb.AppendFormat("{0}_{1}_{2}_{3}", lResult.Substring(0, 4), lResult.Substring(4, 4), lResult.Substring(8, 4), lResult.Substring(12, 4));
			else
				sb.Append(lResult);

			return sb.ToString();
		}

		public override string ToString ()
		{
			var sb = new StringBuilder();
			if ((hasTypeDefinition))
				sb.AppendFormat("{0}#", Name);

			sb.Append(Value.ToString(global::System.Globalization.CultureInfo.InvariantCulture).ToUpper());
			return sb.ToString ();
		}

		/// <summary>
		/// Reads base 2, 8, 10 or 16 digits as a plain unsigned number.
		/// </summary>
		protected override ulong Parse (string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores)
		{
			var match = MatchValueString (value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition, out useSign, out hasUnderScores);
			if (match == null || match.Count <= 0)
				throw new FormatException (string.Format (global::VALVINOR.Core.Iec.Resources.ErrorMessages.FormatException, value));

			bool lMinus = false;
			if (match.ContainsKey ("Sign"))
				GetSignInfo ((string)match ["Sign"], out lMinus);

			// A minus sign is reported as out of range before the digits are read, not as a format
			// error.
			if (lMinus)
				throw new global::System.OverflowException (string.Format (global::VALVINOR.Core.Iec.Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));

			string tmp = (string)match ["Value"];
			int numBase = 10;
			if (match.ContainsKey ("Base"))
				numBase = (int)match ["Base"];

			// A real literal such as "1.5" is a format error; it is not truncated.
			if (tmp.Contains ("."))
				throw new FormatException (string.Format (global::VALVINOR.Core.Iec.Resources.ErrorMessages.FormatException, value));

			try
			{
				// numBase must be 2, 8, 10 or 16 for Convert.ToUInt64. A digit that is invalid for
				// the base throws FormatException, which passes through.
				return Convert.ToUInt64(tmp, numBase);
			}
			catch (OverflowException)
			{
				// Overflow, e.g. "18446744073709551616", is rethrown with the type's range in the
				// message.
				throw new global::System.OverflowException (string.Format (global::VALVINOR.Core.Iec.Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
			}
		}

		#region Conversion operators

		/// <summary>
		/// Converts the specified <see cref="UInt64"/> value to a <see cref="ULINT"/> value.
		/// </summary>
		/// <param name="value">A <see cref="UInt64"/> value to convert.</param>
		/// <returns>A new <see cref="ULINT"/> whose value corresponds to the value of <paramref name="value"/>.</returns>
		public static implicit operator ULINT(UInt64 value)
		{
			return new ULINT(value);
		}

		/// <summary>
		/// Converts the specified <see cref="string"/> value to a <see cref="ULINT"/> value.
		/// </summary>
		/// <param name="value">A <see cref="string"/> value to convert.</param>
		/// <returns>A new <see cref="ULINT"/> whose value corresponds to the value of <paramref name="value"/>.</returns>
		public static implicit operator ULINT(string value)
		{
			return new ULINT(value);
		}

		/// <summary>
		/// Converts the specified byte array to a <see cref="ULINT"/> value.
		/// </summary>
		/// <param name="value">A byte array to convert.</param>
		/// <returns>A new <see cref="ULINT"/> whose value resides in <paramref name="value" />.</returns>
		public static implicit operator ULINT(byte[] value)
		{
			return new ULINT(value);
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Determines whether the specified <see cref="string"/> value can be parsed to a <see cref="ULINT"/>.
		/// </summary>
		/// <param name="value">The <see cref="string"/> to test.</param>
		/// <returns><c>true</c> if the value can be parsed; otherwise <c>false</c>.</returns>
		public static bool TryParse(string value)
		{
			ULINT dummy;
			return TryParse(value, out dummy);
		}
		
		/// <summary>
		/// Tries to parse the specified <see cref="string"/> value to a <see cref="ULINT"/>.
		/// </summary>
		/// <param name="value">A <see cref="string"/> value to parse.</param>
		/// <param name="result">Holds the <see cref="ULINT"/> on return if the <paramref name="value"/> could be parsed.</param>
		/// <returns><c>true</c> if <paramref name="value"/> could be parsed to a <see cref="ULINT"/>; otherwise <c>false</c>.</returns>
		public static bool TryParse(string value, out ULINT result)
		{
			// Null or empty text returns false without throwing.
			if (string.IsNullOrEmpty(value))
			{
				result = null;
				return false;
			}
			
			// Any exception, out of range included, yields false and a null result.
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
		/// Parses the specified <see cref="string"/> value to a <see cref="ULINT"/>.
		/// </summary>
		/// <param name="value">A <see cref="string"/> value to parse.</param>
		/// <returns>A <see cref="ULINT"/> value that was parsed from <paramref name="value"/>.</returns>
		public static ULINT Parse(string value)
		{
			// An empty string also raises ArgumentNullException, not a format error.
			if (string.IsNullOrEmpty(value))
				throw new ArgumentNullException("value");

			return new ULINT(value);
		}
		#endregion
	}
}
