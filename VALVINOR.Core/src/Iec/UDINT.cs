#region Using directives

using System;
using System.ComponentModel;
using System.Text;

#endregion

namespace VALVINOR.Core.Iec
{
	/// <summary>
	/// Represents a 32-bit (0..4,294,967,295) unsigned integer.
	/// </summary>
	[ImmutableObject(true)]
	[CLSCompliant (false)]
	public sealed class UDINT
		: IecDataType<UDINT, uint>
	{
		/// <summary>
		/// Sets the descriptive members the base type reads for UDINT. All four radix forms are
		/// flagged as convertible.
		/// </summary>
		static UDINT ()
		{
			Name = VALVINOR.Core.IecTypeCode.UDINT.ToString ();
			LongName = VALVINOR.Core.IecTypeCode.UDINT.ToString ();
			Description = global::VALVINOR.Core.Iec.Resources.DatatypeDescriptions.UDINT;
			IecTypeCode = IecTypeCode.UDINT;
			MaxValue = UInt32.MaxValue;
			MinValue = UInt32.MinValue;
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
		/// Initializes a new instance of the <see cref="UDINT"/> class.
		/// </summary>
		/// <param name="value">Initializes the instance to <paramref name="value"/>.</param>
		public UDINT(uint value)
			: base(value)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="UDINT"/> class.
		/// </summary>
		/// <param name="value">Initializes the instance to the value represented by the specified string.</param>
		public UDINT(string value)
			: base(value)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="UDINT"/> class.
		/// </summary>
		/// <param name="value">Initializes the instance to the value contained in the specified byte array.</param>
		public UDINT(byte[] value)
			: base(BitConverter.ToUInt32(value, 0))
		{ }

		/// <summary>
		/// Writes the plain binary digits of the value, most significant first, padded to 32 so the
		/// eight four-digit groups always fit. The sign is always '+', since the value is never
		/// negative. Example: 5 gives 0000_0000_0000_0000_0000_0000_0000_0101.
		/// </summary>
		public override string ToIecBinaryString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();
			if (hasTypeDefinition)
				sb.AppendFormat("{0}#", Name);

			sb.Append(withSign ? "+2#" : "2#");

			// The uint widens to long without change, so no sign bits appear. 4,294,967,295 needs
			// exactly 32 digits.
			string lResult = Convert.ToString((long)Value, 2).PadLeft(32, '0');
			if (withUnderscores)
				sb.AppendFormat("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", lResult.Substring(0, 4), lResult.Substring(4, 4), lResult.Substring(8, 4), lResult.Substring(12, 4), lResult.Substring(16, 4), lResult.Substring(20, 4), lResult.Substring(24, 4), lResult.Substring(28, 4));
			else
				sb.Append(lResult);

			return sb.ToString();
		}

		public override string ToIecOctalString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();
			if (hasTypeDefinition)
				sb.AppendFormat("{0}#", Name);

			sb.Append(withSign ? "+8#" : "8#");

			// The largest value, 37777777777 octal, has 11 digits. Padding to 12 gives four groups
			// of three, e.g. 8 gives 000_000_000_010.
			string lResult = Convert.ToString((long)Value, 8).PadLeft(12, '0');
			if (withUnderscores)
				sb.AppendFormat("{0}_{1}_{2}_{3}", lResult.Substring(0, 3), lResult.Substring(3, 3), lResult.Substring(6, 3), lResult.Substring(9, 3));
			else
				sb.Append(lResult);

			return sb.ToString();
		}

		public override string ToIecDecimalString()
		{
			return ToString();
		}

		public override string ToIecHexadecimalString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();
			if (hasTypeDefinition)
				sb.AppendFormat("{0}#", Name);

			sb.Append(withSign ? "+16#" : "16#");
			// At most eight hex digits (FFFFFFFF), uppercased. Example: 255 gives 0000_00FF with
			// underscores.
			string lResult = Convert.ToString((long)Value, 16).ToUpper().PadLeft(8, '0');
			if (withUnderscores)
				sb.AppendFormat("{0}_{1}", lResult.Substring(0, 4), lResult.Substring(4, 4));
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
		protected override uint Parse (string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores)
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
				// numBase must be 2, 8, 10 or 16 for Convert.ToUInt32. A digit that is invalid for
				// the base throws FormatException, which passes through.
				return Convert.ToUInt32(tmp, numBase);
			}
			catch (OverflowException)
			{
				// Overflow, e.g. "4294967296", is rethrown with the type's range in the message.
				throw new global::System.OverflowException (string.Format (global::VALVINOR.Core.Iec.Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
			}
		}

		#region Conversion operators

		/// <summary>
		/// Converts the specified <see cref="UInt32"/> value to a <see cref="UDINT"/> value.
		/// </summary>
		/// <param name="value">A <see cref="UInt32"/> value to convert.</param>
		/// <returns>A new <see cref="UDINT"/> whose value corresponds to the value of <paramref name="value"/>.</returns>
		public static implicit operator UDINT(uint value)
		{
			return new UDINT(value);
		}

		/// <summary>
		/// Converts the specified <see cref="string"/> value to a <see cref="UDINT"/> value.
		/// </summary>
		/// <param name="value">A <see cref="string"/> value to convert.</param>
		/// <returns>A new <see cref="UDINT"/> whose value corresponds to the value of <paramref name="value"/>.</returns>
		public static implicit operator UDINT(string value)
		{
			return new UDINT(value);
		}

		/// <summary>
		/// Converts the specified byte array to a <see cref="UDINT"/> value.
		/// </summary>
		/// <param name="value">A byte array to convert.</param>
		/// <returns>A new <see cref="UDINT"/> whose value resides in <paramref name="value" />.</returns>
		public static implicit operator UDINT(byte[] value)
		{
			return new UDINT(value);
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Determines whether the specified <see cref="string"/> value can be parsed to a <see cref="UDINT"/>.
		/// </summary>
		/// <param name="value">The <see cref="string"/> to test.</param>
		/// <returns><c>true</c> if the value can be parsed; otherwise <c>false</c>.</returns>
		public static bool TryParse(string value)
		{
			UDINT dummy;
			return TryParse(value, out dummy);
		}
		
		/// <summary>
		/// Tries to parse the specified <see cref="string"/> value to a <see cref="UDINT"/>.
		/// </summary>
		/// <param name="value">A <see cref="string"/> value to parse.</param>
		/// <param name="result">Holds the <see cref="UDINT"/> on return if the <paramref name="value"/> could be parsed.</param>
		/// <returns><c>true</c> if <paramref name="value"/> could be parsed to a <see cref="UDINT"/>; otherwise <c>false</c>.</returns>
		public static bool TryParse(string value, out UDINT result)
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
		/// Parses the specified <see cref="string"/> value to a <see cref="UDINT"/>.
		/// </summary>
		/// <param name="value">A <see cref="string"/> value to parse.</param>
		/// <returns>A <see cref="UDINT"/> value that was parsed from <paramref name="value"/>.</returns>
		public static UDINT Parse(string value)
		{
			// An empty string also raises ArgumentNullException, not a format error.
			if (string.IsNullOrEmpty(value))
				throw new ArgumentNullException("value");

			return new UDINT(value);
		}
		#endregion
	}
}
