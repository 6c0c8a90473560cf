using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VALVINOR.Core.Iec
{
	/// <summary>
	/// Represents the IEC data type DWORD (32-bit unsigned integer).
	/// </summary>
	/// <remarks>
	/// Only thread-safe if <see cref="Value"/> is only accessed by the <see cref="IValueObject{T}"/> interface.
	/// </remarks>
	[CLSCompliant(false)]
	[System.ComponentModel.ImmutableObject(true)]
	public sealed class DWORD : IecDataType<DWORD, System.UInt32>
	{
		/// <summary>
		/// Initializes the static fields of the <see cref="VALVINOR.Core.Iec.DWORD"/> class.
		/// </summary>
		static DWORD()
		{
			Name = IecTypeCode.DWORD.ToString();
			LongName = IecTypeCode.DWORD.ToString();
			Description = Resources.DatatypeDescriptions.DWORD;
			IecTypeCode = IecTypeCode.DWORD;
			// The range is the full 32-bit unsigned span, 0 to 4294967295.
			MaxValue = uint.MaxValue;
			MinValue = 0;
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
		/// Initializes a new non-prefixed instance of the <see cref="VALVINOR.Core.Iec.DWORD"/> class.
		/// </summary>
		/// <param name="value">A <see cref="System.UInt32"/> to represent.</param>
		public DWORD(uint value)
			: base(value)
		{ }

		/// <summary>
		/// Initializes a new non-prefixed instance of the <see cref="VALVINOR.Core.Iec.DWORD"/> class.
		/// </summary>
		/// <param name="value">A <see cref="System.String"/> to represent.</param>
		public DWORD(string value)
			: base(value)
		{ }

		/// <summary>
		/// Initializes a new non-prefixed instance of the <see cref="VALVINOR.Core.DWORD"/> class.
		/// </summary>
		/// <param name="value">Value</param>
		public DWORD(byte[] value)
			: base(BitConverter.ToUInt32(value, 0))
		{ }

		#region Public methods

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="DWORD"/> in binary notation.
		/// </summary>
		/// <param name="withSign">if set to <c>true</c> [with sign].</param>
		/// <param name="withUnderscores">if set to <c>true</c> [with underscores].</param>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current DWORD int
		/// in binary notation. In accordance to the IEC manual, the string is
		/// formatted to:
		/// (\pm 2#(\delta_1'...\delta_4')_8...(\delta_1....\delta_4')_1, \delta_i'\in{0,1}), where
		/// <b>\pm</b> indicates that a &quot;+&quot; operator is added to the output string
		/// only if <c>withSign</c> is <c>true</c>.
		/// </returns>
		public override string ToIecBinaryString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
			{
				sb.AppendFormat("{0}#", Name);
			}

			sb.Append(withSign ? "+2#" : "2#");

			// Padding to 32 bits gives the eight fixed four-character groups taken out below.
			string val = Convert.ToString(Value, 2).PadLeft(32, '0');

			if (withUnderscores)
			{
				// Eight nibble groups; for example 1 becomes
				// "0000_0000_0000_0000_0000_0000_0000_0001".
				sb.AppendFormat("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}",
					val.Substring(0, 4), val.Substring(4, 4),
					val.Substring(8, 4), val.Substring(12, 4),
					val.Substring(16, 4), val.Substring(20, 4),
					val.Substring(24, 4), val.Substring(28, 4));
			}
			else
			{
				sb.Append(val);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="DWORD"/> in octal notation.
		/// </summary>
		/// <param name="withSign">if set to <c>true</c> [with sign].</param>
		/// <param name="withUnderscores">if set to <c>true</c> [with underscores].</param>
		/// <returns>
		/// A <see cref="System.String" /> that represents the current DWORD int in octal
		/// notation: In accordance to the IEC manual, the string is formatted to:
		/// (\pm 8#\varepsilon_1'\varepsilon_2'\varepsilon_3'...\varepsilon_9'\varepsilon_10'\varepsilon_11'\varepsilon_12',\varepsilon_i'\in{0,...,7})
		/// where <b>\pm</b> indicates that a &quot;+&quot; operator is added to the output
		/// string only if <c>withSign</c> is <c>true</c>.
		/// </returns>
		public override string ToIecOctalString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
			{
				sb.AppendFormat("{0}#", Name);
			}

			sb.Append(withSign ? "+8#" : "8#");

			// Eleven octal digits hold 32 bits, as uint.MaxValue is "37777777777", so padding to
			// 12 gives four even groups of three.
			string val = Convert.ToString(Value, 8).PadLeft(12, '0');

			if (withUnderscores)
			{
				// For example 8 gives "000_000_000_010".
				sb.AppendFormat("{0}_{1}_{2}_{3}",
					val.Substring(0, 3),
					val.Substring(3, 3),
					val.Substring(6, 3),
					val.Substring(9, 3));
			}
			else
			{
				sb.Append(val);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="DWORD"/> in decimal notation.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current DWORD
		/// int in decimal notation.
		/// </returns>
		public override string ToIecDecimalString()
		{
			return ToString();
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="DWORD"/> in hexadecimal notation.
		/// </summary>
		/// <param name="withSign">if set to <c>true</c> [with sign].</param>
		/// <param name="withUnderscores">if set to <c>true</c> [with underscores].</param>
		/// <returns>
		/// A <see cref="System.String" /> that represents the current DWORD
		/// int in hexadecimal notation. In accordance to the IEC manual,
		/// the string is formatted to:
		/// (\pm 16#\sigma_1\sigma_2\sigma_3\sigma_4_\sigma_5'\sigma_6\sigma_7\sigma_8', \sigma_i\in{0,..,F}),
		/// where <b>\pm</b> indicates that a &quot;+&quot; operator is added to the output
		/// string only if <c>withSign</c> is <c>true</c>.
		/// </returns>
		public override string ToIecHexadecimalString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
			{
				sb.AppendFormat("{0}#", Name);
			}

			sb.Append(withSign ? "+16#" : "16#");

			// Upper-case before padding; eight hex digits cover 32 bits, and with underscores it
			// is split in two halves, for example 255 gives "0000_00FF".
			string val = Convert.ToString(Value, 16).ToUpper().PadLeft(8, '0');

			if (withUnderscores)
			{
				sb.AppendFormat("{0}_{1}", val.Substring(0, 4), val.Substring(4, 4));
			}
			else
			{
				sb.Append(val);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="DWORD"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="string"/> that represents the current <see cref="DWORD"/>.
		/// </returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
			{
				sb.AppendFormat("{0}#", Name);
			}

			sb.Append(Value.ToString(CultureInfo.InvariantCulture).ToUpper());

			return sb.ToString();
		}
		#endregion Public methods

		#region Private methods

		/// <summary> 
		/// Parses the specified value.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <param name="hasTypeDefinition">if set to <c>true</c> if the value string has a data type definition.</param>
		/// <param name="useLongTypeDefinition">if set to <c>true</c> if the long type definition was used.</param>
		/// <param name="useSign">if set to <c>true</c> if the value string had an operator.</param>
		/// <param name="hasUnderScores">if set to <c>true</c> if the number encoding has underscore separation.</param>
		/// <returns>Value parsed from string.</returns>
		/// <exception cref="System.FormatException"></exception>
		/// <exception cref="System.OverflowException"></exception>
		protected override uint Parse(string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores)
		{
			SortedList matches = MatchValueString(value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition,
				out useSign, out hasUnderScores);

			// make sure regex worked
			if (matches == null || matches.Count <= 0)
			{
				throw new FormatException(string.Format(Resources.ErrorMessages.FormatException, value));
			}

			// A "+" sign is allowed; only a negative sign is rejected.
			bool signIsNegative = false;

			// make sure the int value definition had no negative sign operator
			if (matches.ContainsKey("Sign"))
			{
				GetSignInfo((string)matches["Sign"], out signIsNegative);
			}

			// A negative value is reported as out of range instead of being wrapped into unsigned
			// space.
			if (signIsNegative)
			{
				throw new OverflowException(string.Format(Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
			}

			string valueString = (string)matches["Value"];

			int numberBase = 10;

			if (matches.ContainsKey("Base"))
			{
				numberBase = (int)matches["Base"];
			}

			if (valueString.Contains("."))
			{
				throw new FormatException(string.Format(Resources.ErrorMessages.FormatException, value));
			}

			// try to parse int or throw overflow exception
			try
			{
				// Convert.ToUInt32 with base 2, 8 or 16 accepts up to 32 bits; anything larger
				// overflows and is rethrown with the DWORD bounds.
				return Convert.ToUInt32(valueString, numberBase);
			}
			catch (OverflowException)
			{
				throw new OverflowException(string.Format(Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
			}
		}

		#endregion Private methods

		#region Operators

		/// <summary>
		/// Performs an implicit conversion from <see cref="System.UInt32"/> to <see cref="VALVINOR.Core.DWORD"/>.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// The result of the conversion.
		/// </returns>
		public static implicit operator DWORD(uint value)
		{
			return new DWORD(value);
		}

		/// <summary>
		/// Performs an implicit conversion from <see cref="System.String"/> to <see cref="VALVINOR.Core.DWORD"/>.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// The result of the conversion.
		/// </returns>
		public static implicit operator DWORD(string value)
		{
			return new DWORD(value);
		}

		/// <summary>
		/// Performs an implicit conversion from a <see cref="System.Byte"/> array to <see cref="DWORD"/>.
		/// </summary>
		/// <param name="value">Value</param>
		/// <returns>
		/// The result of the conversion.
		/// </returns>
		public static implicit operator DWORD(byte[] value)
		{
			return new DWORD(value);
		}
		#endregion Operators

		/// <summary>
		/// Indicates whether a string is a valid DWORD.
		/// </summary>
		/// <param name="value">the string to test</param>
		/// <returns>bool</returns>
		public static bool TryParse(string value)
		{
			DWORD result;
			return TryParse(value, out result);
		}

		/// <summary>
		/// Determines whether the specified string value contains a valid <see cref="DWORD"/>.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <param name="result">If value string is valid, the DWORD and result is true.
		///  Otherwise, result is null. This parameter is passed uninitialized.</param>
		/// <returns>
		///   <c>true</c> if the specified string value contains a valid <see cref="DWORD"/>; otherwise, <c>false</c>.
		/// </returns>
		public static bool TryParse(string value, out DWORD result)
		{
			if (string.IsNullOrEmpty(value))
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
		/// Parses the specified value to the <see cref="DWORD"/> type.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <returns>DWORD parsed from value string.</returns>
		/// <exception cref="System.ArgumentNullException"></exception>
		public static DWORD Parse(string value)
		{
			// An empty string is also reported as ArgumentNullException, not as FormatException.
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentNullException("value");
			}

			return new DWORD(value);
		}
	}
}
