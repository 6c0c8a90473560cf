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
	/// Represents the IEC data type BYTE.
	/// </summary>
	/// <remarks>
	/// Only thread-safe if <see cref="Value"/> is only accessed by the <see cref="IValueObject{T}"/> interface.
	/// </remarks>
	[System.ComponentModel.ImmutableObject(true)]
	public sealed class BYTE : IecDataType<BYTE, System.Byte>
	{
		/// <summary>
		/// Initializes the static fields of the <see cref="VALVINOR.Core.BYTE"/> class.
		/// </summary>
		static BYTE()
		{
			Name = IecTypeCode.BYTE.ToString();
			LongName = IecTypeCode.BYTE.ToString();
			Description = Resources.DatatypeDescriptions.BYTE;
			IecTypeCode = IecTypeCode.BYTE;
			// The range 0..255 matches System.Byte, so range errors come from Convert.ToByte and
			// not from a separate check.
			MaxValue = 255;
			MinValue = 0;
			// InvariantCulture keeps the bound text free of culture-specific digits in error
			// messages.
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
		/// Initializes a new non-prefixed instance of the <see cref="VALVINOR.Core.Iec.BYTE"/> class.
		/// </summary>
		/// <param name="value">A <see cref="System.Byte"/> to represent.</param>
		public BYTE(byte value)
			: base(value)
		{ }

		/// <summary>
		/// Initializes a new non-prefixed instance of the <see cref="VALVINOR.Core.Iec.BYTE"/> class.
		/// </summary>
		/// <param name="value">A <see cref="System.String"/> to represent.</param>
		public BYTE(string value)
			: base(value)
		{ }

		/// <summary>
		/// Initializes a new non-prefixed instance of the <see cref="VALVINOR.Core.BYTE"/> class.
		/// </summary>
		/// <param name="value">Value</param>
		public BYTE(byte[] value)
			: base((byte)value[0])
		{ }

		#region Public methods

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="BYTE"/> instance in base 2.
		/// </summary>
		/// <param name="withSign">if set to <c>true</c> [with sign].</param>
		/// <param name="withUnderscores">if set to <c>true</c> [with underscores].</param>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current Integer in binary
		/// notation: <see cref="System.String"/> is formatted to:
		/// (\pm 2#\delta_1' \delta_2'...\delta_8', \delta_i'\in{0,1}), where <b>\pm</b> indicates
		/// the sign operator if existent (\pm:= {+}).
		/// </returns>
		public override string ToIecBinaryString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
			{
				sb.AppendFormat("{0}#", Name);
			}

			// Only a "+" is ever written, because BYTE is unsigned and never negative.
			sb.Append(withSign ? "+2#" : "2#");

			// The value is padded to all eight bits; for example 5 becomes "00000101".
			string val = Convert.ToString(Value, 2).PadLeft(8, '0');

			if (withUnderscores)
			{
				// One underscore between the two nibbles; for example 5 becomes "0000_0101".
				val = val.Insert(4, "_");
				sb.Append(val);
			}
			else
			{
				sb.Append(val);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="BYTE"/> instance in base 8.
		/// </summary>
		/// <param name="withSign">if set to <c>true</c> [with sign].</param>
		/// <param name="withUnderscores">if set to <c>true</c> [with underscores].</param>
		/// <returns>
		/// A <see cref="System.String" /> that represents the current BYTE int in octal
		/// notation: The string is formatted to:
		/// (\pm 8#\varepsilon_1'\varepsilon_2'\varepsilon_3', \varepsilon_i'&quot;\in{0,,7}),
		/// where <b>\pm</b> indicates the sign operator if existent (\pm:= {+}).
		/// </returns>
		public override string ToIecOctalString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
			{
				sb.AppendFormat("{0}#", Name);
			}

			sb.Append(withSign ? "+8#" : "8#");

			// Three octal digits cover the range, as 255 is "377", so the width is fixed;
			// underscores are ignored at this width.
			string val = Convert.ToString(Value, 8).PadLeft(3, '0');
			sb.Append(val);

			return sb.ToString();
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="BYTE"/> instance in base 10.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current BYTE
		/// int in decimal notation. The string is formatted to:
		/// (\delta_1\delta_2\delta_3, \delta_i\in{0,...,9})
		/// </returns>
		public override string ToIecDecimalString()
		{
			return ToString();
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="BYTE"/> instance in base 16.
		/// </summary>
		/// <param name="withSign">if set to <c>true</c> [with sign].</param>
		/// <param name="withUnderscores">if set to <c>true</c> [with underscores].</param>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current BYTE
		/// int in hexadecimal notation. The <see cref="System.String" /> is formatted 
		/// to: (\pm 16#\sigma_1'\sigma_2', \sigma_i'\in{0,..,F}), where <b>\pm</b> indicates
		/// the sign operator if existent (\pm:= {+}).
		/// </returns>
		public override string ToIecHexadecimalString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
			{
				sb.AppendFormat("{0}#", Name);
			}

			sb.Append(withSign ? "+16#" : "16#");

			// Upper-case is applied before padding so that the added zeros do not change; for
			// example 10 gives "0A" and 255 gives "FF".
			string val = Convert.ToString(Value, 16)
				.ToUpper()
				.PadLeft(2, '0');
			sb.Append(val);

			return sb.ToString();
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="BYTE"/> instance in base 10.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current BYTE int.
		/// In accordance to the IEC manual, the string is formatted to:
		/// (\delta_1\delta_2\delta_3, \delta_i\in{0,...,9})
		/// </returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
			{
				sb.AppendFormat("{0}#", Name);
			}

			// Decimal text has no letters, so ToUpper changes nothing here; it matches the other
			// formatters.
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
		protected override System.Byte Parse(string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores)
		{
			SortedList matches = MatchValueString(value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition,
				out useSign, out hasUnderScores);

			// make sure regex worked
			if (matches == null || matches.Count <= 0)
			{
				throw new FormatException(string.Format(Resources.ErrorMessages.FormatException, value));
			}

			// A "+" sign is allowed; only a negative sign is treated as out of range.
			bool signIsNegative = false;

			// make sure the int value definition had no negative sign operator
			if (matches.ContainsKey("Sign"))
			{
				GetSignInfo((string)matches["Sign"], out signIsNegative);
			}

			// A negative value is reported as OverflowException with the 0..255 bounds, not as a
			// format error, even for "-0".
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

			// A decimal point is rejected before conversion, since Convert.ToByte would report it
			// as a plain format error without the value text.
			if (valueString.Contains("."))
			{
				throw new FormatException(string.Format(Resources.ErrorMessages.FormatException, value));
			}

			try
			{
				// Convert.ToByte with base 2, 8 or 16 accepts any value whose bits fit in a byte;
				// values above 255 overflow and are rethrown with the range text.
				return Convert.ToByte(valueString, numberBase);
			}
			catch (OverflowException)
			{
				throw new OverflowException(string.Format(Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
			}
		}

		#endregion Private methods

		#region Operators

		/// <summary>
		/// Performs an implicit conversion from <see cref="System.Byte"/> to <see cref="VALVINOR.Core.BYTE"/>.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// The result of the conversion.
		/// </returns>
		public static implicit operator BYTE(byte value)
		{
			return new BYTE(value);
		}

		/// <summary>
		/// Performs an implicit conversion from <see cref="System.String"/> to <see cref="VALVINOR.Core.BYTE"/>.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// The result of the conversion.
		/// </returns>
		public static implicit operator BYTE(string value)
		{
			return new BYTE(value);
		}

		/// <summary>
		/// Performs an implicit conversion from <see cref="System.Byte"/> array to <see cref="VALVINOR.Core.BYTE"/>.
		/// </summary>
		/// <param name="value">Value</param>
		/// <returns>
		/// The result of the conversion.
		/// </returns>
		public static implicit operator BYTE(byte[] value)
		{
			return new BYTE(value);
		}

		#endregion Operators

		/// <summary>
		/// Indicates whether a string is a valid BYTE.
		/// </summary>
		/// <param name="value">the string to test</param>
		/// <returns>bool</returns>
		public static bool TryParse(string value)
		{
			BYTE result;
			return TryParse(value, out result);
		}

		/// <summary>
		/// Determines whether the specified string value contains a valid <see cref="BYTE"/>.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <param name="result">If value string is valid, the BYTE and result is true.
		/// Otherwise, result is null. This parameter is passed uninitialized.</param>
		/// <returns>
		///   <c>true</c> if the specified string value contains a valid <see cref="BYTE"/>; otherwise, <c>false</c>.
		/// </returns>
		public static bool TryParse(string value, out BYTE result)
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
		/// Parses the specified value to the <see cref="BYTE"/> type.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <returns>BYTE parsed from value string.</returns>
		/// <exception cref="System.ArgumentNullException"></exception>
		public static BYTE Parse(string value)
		{
			// An empty string is also reported as ArgumentNullException, not as FormatException.
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentNullException("value");
			}

			return new BYTE(value);
		}
	}
}
