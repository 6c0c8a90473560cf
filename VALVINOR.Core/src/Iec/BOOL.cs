using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VALVINOR.Core.Iec
{
	/// <summary>
	/// Represents the IEC data type BOOL (extended to also support INT and BIT encoded in decimal and boolean encoded
	/// in binary).
	/// </summary>
	/// <remarks>
	/// Only thread-safe if <see cref="Value"/> is only accessed by the <see cref="IValueObject{T}"/> interface.
	/// </remarks>
	[System.ComponentModel.ImmutableObject(true)]
	public sealed class BOOL : IecDataType<BOOL, bool>
	{
		/// <summary>
		/// Initializes the static fields of the <see cref="VALVINOR.Core.BOOL"/> class.
		/// </summary>
		static BOOL()
		{
			// Name and LongName are the same text, so the long and short type prefixes cannot be
			// told apart when a BOOL is formatted.
			Name = IecTypeCode.BOOL.ToString();
			LongName = IecTypeCode.BOOL.ToString();
			Description = Resources.DatatypeDescriptions.BOOL;
			IecTypeCode = IecTypeCode.BOOL;
			MaxValue = true;
			MinValue = false;
			// Boolean.ToString yields "True" and "False"; upper-casing gives "TRUE" and "FALSE",
			// the form used as range bounds in error messages.
			MaxValueString = MaxValue.ToString().ToUpper();
			MinValueString = MinValue.ToString().ToUpper();
			IsAnyReal = false;
			IsAnyInt = false;
			IsTime = false;
			// BOOL counts as a bit type, not an integer type, so it carries no numeric range
			// beyond 0 and 1.
			IsAnyBit = true;
			IsAnyString = false;
			IsAnyDate = false;
			CanConvertToIecBinaryString = true;
			CanConvertToIecOctalString = true;
			CanConvertToIecDecimalString = true;
			CanConvertToIecHexadecimalString = true;
		}

		/// <summary>
		/// Initializes a new non-prefixed instance of the <see cref="VALVINOR.Core.Iec.BOOL"/> class.
		/// </summary>
		/// <param name="value">A <see cref="System.Boolean"/> to represent.</param>
		public BOOL(bool value)
			: base(value)
		{ }

		/// <summary>
		/// Initializes a new non-prefixed instance of the <see cref="VALVINOR.Core.Iec.BOOL"/> class.
		/// </summary>
		/// <param name="value">A <see cref="System.String"/> to represent.</param>
		public BOOL(string value)
			: base(value)
		{ }

		/// <summary>
		/// Initializes a new non-prefixed instance of the <see cref="VALVINOR.Core.BOOL"/> class.
		/// </summary>
		/// <param name="value">Value</param>
		public BOOL(byte[] value)
			: base(BitConverter.ToBoolean(value, 0))
		{ }

		#region Public methods

		/// <summary>
		/// Returns a <see cref="String"/> that represents the current <see cref="BOOL"/> in binary notation.
		/// </summary>
		/// <param name="withSign">if set to <c>true</c> [with sign].</param>
		/// <param name="withUnderscores">if set to <c>true</c> [with underscores].</param>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="BOOL"/>
		///  in binary notation (2#1 or 2#0).
		/// </returns>
		public override string ToIecBinaryString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();

			// The type prefix is written only if the source text carried one, so a value parsed
			// from "BOOL#1" formats back with its prefix.
			if (hasTypeDefinition)
			{
				sb.AppendFormat("{0}#", Name);
			}

			// A single digit is written whatever the sign or underscore flags; a one-bit value has
			// no sign and nothing to group.
			sb.Append(this.Value ? "2#1" : "2#0");

			return sb.ToString();
		}

		/// <summary>
		/// Returns a <see cref="String"/> that represents the current <see cref="BOOL"/> in octal notation.
		/// </summary>
		/// <param name="withSign">if set to <c>true</c> [with sign].</param>
		/// <param name="withUnderscores">if set to <c>true</c> [with underscores].</param>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="BOOL"/>
		/// in octal notation (8#1 or 8#0).
		/// </returns>
		public override string ToIecOctalString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
			{
				sb.AppendFormat("{0}#", Name);
			}

			sb.Append(this.Value ? "8#1" : "8#0");

			return sb.ToString();
		}

		/// <summary>
		/// Returns a <see cref="String"/> that represents the current <see cref="BOOL"/> in decimal notation.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="BOOL"/>
		/// in decimal notation (1 or 0).
		/// </returns>
		public override string ToIecDecimalString()
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
			{
				sb.AppendFormat("{0}#", Name);
			}

			// Decimal output writes no base prefix, since base 10 is the default when parsing.
			sb.AppendFormat("{0}", this.Value ? "1" : "0");

			return sb.ToString();
		}

		/// <summary>
		/// Returns a <see cref="String"/> that represents the current <see cref="BOOL"/> in
		/// hexadecimal notation.
		/// </summary>
		/// <param name="withSign">if set to <c>true</c> [with sign].</param>
		/// <param name="withUnderscores">if set to <c>true</c> [with underscores].</param>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="BOOL"/>
		/// in hexadecimal notation (16#1 or 16#0).
		/// </returns>
		public override string ToIecHexadecimalString(bool withSign, bool withUnderscores)
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
			{
				sb.AppendFormat("{0}#", Name);
			}

			sb.Append(this.Value ? "16#1" : "16#0");

			return sb.ToString();
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="BOOL"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="string"/> that represents the current <see cref="BOOL"/>.
		/// </returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
			{
				sb.AppendFormat("{0}#", Name);
			}

			// Upper-casing turns "True" into "TRUE", the spelling the parser accepts back without
			// regard to case.
			sb.Append(this.Value.ToString().ToUpper());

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
		protected override bool Parse(string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores)
		{
			// The numeric pattern also matches the words TRUE and FALSE, which is why the value
			// text is checked for them before any number conversion.
			SortedList matches = MatchValueString(value, NumericPattern, out hasTypeDefinition, out useLongTypeDefinition,
				out useSign, out hasUnderScores);

			// make sure regex worked
			if (matches == null || matches.Count <= 0)
			{
				throw new FormatException(string.Format(Resources.ErrorMessages.FormatException, value));
			}

			// make sure the int value definition had no sign operator
			if (matches.ContainsKey("Sign"))
			{
				// Any sign is rejected, even "+", because BOOL only accepts the bare values 0 and
				// 1.
				throw new OverflowException(string.Format(Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
			}

			string valueString = (string)matches["Value"];

			int numberBase = 10;

			if (matches.ContainsKey("Base"))
			{
				numberBase = (int)matches["Base"];
			}

			// try to parse boolean or throw format exception
			if (valueString.ToUpper().Equals("TRUE"))
			{
				return true;
			}

			if (valueString.ToUpper().Equals("FALSE"))
			{
				return false;
			}

			// A decimal point is a format error, not a range error, so "1.0" fails as
			// FormatException.
			if (valueString.Contains("."))
			{
				throw new FormatException(string.Format(Resources.ErrorMessages.FormatException, value));
			}

			// try to parse int or throw overflow exception
			ulong parseResult;

			try
			{
				// Parsing into the widest unsigned type lets values like 2 or 16#FF pass the
				// conversion and then fail the 0/1 check as out of range rather than as a format
				// error.
				parseResult = Convert.ToUInt64(valueString, numberBase);
			}
			catch (OverflowException)
			{
				throw new OverflowException(string.Format(Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
			}

			// try to parse BOOL int
			if (parseResult == 1)
			{
				return true;
			}
			if (parseResult == 0)
			{
				return false;
			}

			// input was not boolean or within range.
			throw new OverflowException(
				string.Format(Resources.ErrorMessages.OutOfRangeException, "value", MinValueString, MaxValueString));
		}

		#endregion Private methods

		#region Operators

		/// <summary>
		/// Performs an implicit conversion from <see cref="System.Boolean"/> to <see cref="VALVINOR.Core.BOOL"/>.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// The result of the conversion.
		/// </returns>
		public static implicit operator BOOL(bool value)
		{
			return new BOOL(value);
		}

		/// <summary>
		/// Performs an implicit conversion from <see cref="System.String"/> to <see cref="VALVINOR.Core.BOOL"/>.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// The result of the conversion.
		/// </returns>
		public static implicit operator BOOL(string value)
		{
			return new BOOL(value);
		}

		/// <summary>
		/// Performs an implicit conversion from a <see cref="System.Byte"/> array to <see cref="VALVINOR.Core.BOOL"/>.
		/// </summary>
		/// <param name="value">Value</param>
		/// <returns>
		/// The result of the conversion.
		/// </returns>
		public static implicit operator BOOL(byte[] value)
		{
			return new BOOL(value);
		}
		#endregion Operators

		/// <summary>
		/// Indicates whether a string is a valid BOOL.
		/// </summary>
		/// <param name="value">the string to test</param>
		/// <returns>bool</returns>
		public static bool TryParse(string value)
		{
			BOOL result;
			return TryParse(value, out result);
		}

		/// <summary>
		/// Determines whether the specified string value contains a valid <see cref="BOOL"/>.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <param name="result">If value string is valid, the BOOL and result is true. 
		/// Otherwise, result is null. This parameter is passed uninitialized.</param>
		/// <returns>
		///   <c>true</c> if the specified string value contains a valid <see cref="BOOL"/>; otherwise, <c>false</c>.
		/// </returns>
		public static bool TryParse(string value, out BOOL result)
		{
			// Null or empty input returns false here before Parse, so no exception is thrown for
			// it.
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
		/// Parses the specified value to the <see cref="BOOL"/> type.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <returns>BOOL parsed from value string.</returns>
		/// <exception cref="System.ArgumentNullException"></exception>
		public static BOOL Parse(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				// An empty string is also reported as ArgumentNullException, not as
				// FormatException.
				throw new ArgumentNullException("value");
			}

			return new BOOL(value);
		}
	}
}
