using System;
using System.Text;
using VALVINOR.Core.Iec.Resources;
using System.ComponentModel;
using System.Xml.Serialization;

namespace VALVINOR.Core.Iec
{
	/// <summary>
	/// Represents the IEC data type WSTRING.
	/// </summary>
	/// <remarks>
	/// Only thread-safe if <see cref="Value"/> is only accessed by the <see cref="IValueObject{T}"/> interface.
	/// </remarks>
	[System.ComponentModel.ImmutableObject(true)]
	public sealed class WSTRING : IecDataType<WSTRING, string>
	{
		#region Properties

		private static string MaxValue
		{
			get;
			set;
		}

		private static string MaxValueString
		{
			get;
			set;
		}

		private static string MinValue
		{
			get;
			set;
		}

		private static string MinValueString
		{
			get;
			set;
		}
		#endregion Properties

		/// <summary>
		/// Every number-base flag is false, since text has no numeric notation; the base
		/// conversions below all throw.
		/// </summary>
		static WSTRING()
		{
			Name = IecTypeCode.WSTRING.ToString();
			LongName = IecTypeCode.WSTRING.ToString();
			Description = Resources.DatatypeDescriptions.WSTRING;
			IecTypeCode = IecTypeCode.WSTRING;
			// Empty bounds mean WSTRING has no value range of its own; these hide the inherited
			// numeric bound members.
			MaxValue = string.Empty;
			MinValue = string.Empty;
			MaxValueString = string.Empty;
			MinValueString = string.Empty;
			IsAnyReal = false;
			IsAnyInt = false;
			IsTime = false;
			IsAnyBit = false;
			IsAnyString = true;
			IsAnyDate = false;
			CanConvertToIecBinaryString = false;
			CanConvertToIecOctalString = false;
			CanConvertToIecDecimalString = false;
			CanConvertToIecHexadecimalString = false;
		}

		/// <summary> 
		/// Initializes a new non-prefixed instance of the <see cref="VALVINOR.Core.Iec.WSTRING"/> class.
		/// </summary>
		/// <param name="value">A <see cref="System.String"/> to represent.</param>
		public WSTRING(string value)
			: base(value)
		{ }

		/// <summary>
		/// Initializes a new non-prefixed instance of the <see cref="WSTRING"/> class.
		/// </summary>
		/// <param name="value">Value</param>
		public WSTRING(byte[] value)
			: base(STRING.EscapeCharacters(System.Text.Encoding.Unicode.GetString(value), true))
		{ }
		#region Public methods

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="WSTRING"/> type in
		/// binary base.
		/// </summary>
		/// <param name="withSign">if set to <c>true</c> [with sign].</param>
		/// <param name="withUnderscores">if set to <c>true</c> [with underscores].</param>
		/// <returns>
		/// A <see cref="string"/> that represents the current <see cref="WSTRING"/> string in binary notation.
		/// </returns>
		public override string ToIecBinaryString(bool withSign, bool withUnderscores)
		{
			throw new NotSupportedException(ErrorMessages.NumberBaseConverstionNotSupported);
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="WSTRING"/> type in
		/// octal base.
		/// </summary>
		/// <param name="withSign">if set to <c>true</c> [with sign].</param>
		/// <param name="withUnderscores">if set to <c>true</c> [with underscores].</param>
		/// <returns>
		/// A <see cref="string"/> that represents the current <see cref="WSTRING"/> string in octal notation.
		/// </returns>
		public override string ToIecOctalString(bool withSign, bool withUnderscores)
		{
			throw new NotSupportedException(ErrorMessages.NumberBaseConverstionNotSupported);
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="WSTRING"/> type in
		/// hexadecimal base.
		/// </summary>
		/// <param name="withSign">if set to <c>true</c> [with sign].</param>
		/// <param name="withUnderscores">if set to <c>true</c> [with underscores].</param>
		/// <returns>
		/// A <see cref="string"/> that represents the current <see cref="WSTRING"/> string in hexadecimal notation.
		/// </returns>
		public override string ToIecHexadecimalString(bool withSign, bool withUnderscores)
		{
			throw new NotSupportedException(ErrorMessages.NumberBaseConverstionNotSupported);
		}

		/// <summary>
		/// Returns a <see cref="String"/> that represents the current <see cref="WSTRING"/> type in
		/// decimal base.
		/// </summary>
		/// <returns>
		/// A <see cref="String"/> that represents the current <see cref="WSTRING"/> in decimal notation.
		/// </returns>
		public override string ToIecDecimalString()
		{
			throw new NotSupportedException(ErrorMessages.NumberBaseConverstionNotSupported);
		}

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="WSTRING"/>.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			if (hasTypeDefinition)
			{
				sb.AppendFormat("{0}#", Name);
			}

			// A typed value is enclosed in single quotes and an untyped one in double quotes, as
			// parsing expects.
			sb.AppendFormat(hasTypeDefinition ? "'{0}'" : "\"{0}\"", Value);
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
		protected override string Parse(string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign,
			out bool hasUnderScores)
		{
			// the default state expects no datatype and no underscores.
			hasTypeDefinition = useLongTypeDefinition = useSign = hasUnderScores = false;

			// Null and empty input give an empty string instead of an error, so Parse and TryParse
			// accept them.
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}

			// a typed string starts with "WSTRING#"
			if (value.StartsWith("WSTRING#"))
			{
				hasTypeDefinition = true;
			}

			// Eight characters is the length of "WSTRING#".
			string valueString = hasTypeDefinition ? value.Remove(0, 8) : value;

			// check if typed string value is terminated by apostrophe
			if (hasTypeDefinition && valueString.Length < 2)
			{
				throw new FormatException(string.Format(ErrorMessages.FormatException, value));
			}

			// check if value has to be terminated.
			if (hasTypeDefinition && !valueString.StartsWith("'") && !valueString.EndsWith("'"))
			{
				throw new FormatException(string.Format(ErrorMessages.FormatException, value));
			}

			// remove definition restrictive characters ('/")
			if ((valueString.Length >= 2) &&
				((hasTypeDefinition && (valueString.StartsWith("'") && valueString.EndsWith("'")))
				|| (!hasTypeDefinition && valueString.StartsWith("\"") && valueString.EndsWith("\""))))
			{
				valueString = valueString.Substring(1, valueString.Length - 2);
			}

			// Escaping runs after the quotes are removed so that the delimiters are not escaped;
			// the pattern check then throws on invalid content.
			valueString = STRING.EscapeCharacters(valueString, true);
			MatchIecStringValue(valueString, WStringPattern);
			return valueString;
		}

		#endregion Private methods

		#region Operators

		/// <summary>
		/// Performs an implicit conversion from <see cref="System.String"/> to <see cref="VALVINOR.Core.Iec.WSTRING"/>.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>
		/// The result of the conversion.
		/// </returns>
		public static implicit operator WSTRING(string value)
		{
			return new WSTRING(value);
		}

		/// <summary>
		/// Performs an implicit conversion from a <see cref="System.Byte"/> array to <see cref="WSTRING"/>.
		/// </summary>
		/// <param name="value">Value</param>
		/// <returns>
		/// The result of the conversion.
		/// </returns>
		public static implicit operator WSTRING(byte[] value)
		{
			return new WSTRING(value);
		}

		#endregion Operators

		/// <summary>
		/// Indicates whether a string is a valid <see cref="WSTRING"/>.
		/// </summary>
		/// <param name="value">the string to test</param>
		/// <returns>bool</returns>
		public static bool TryParse(string value)
		{
			WSTRING result;
			return TryParse(value, out result);
		}

		/// <summary>
		/// Determines whether the specified string value contains a valid <see cref="WSTRING"/>.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <param name="result">If value string is valid, the WSTRING and result is true. 
		/// Otherwise, result is null. This parameter is passed uninitialized.</param>
		/// <returns>
		///   <c>true</c> if the specified string value contains a valid <see cref="WSTRING"/>; otherwise, <c>false</c>.
		/// </returns>
		public static bool TryParse(string value, out WSTRING result)
		{
			// Null and empty input reach Parse here and succeed as an empty WSTRING, unlike the
			// numeric types' TryParse.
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
		/// Parses the specified value to the <see cref="WSTRING"/> type.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		/// <returns>WSTRING parsed from value string.</returns>
		/// <exception cref="System.FormatException"></exception>
		/// <exception cref="System.OverflowException"></exception>
		public static WSTRING Parse(string value)
		{
			return new WSTRING(value);
		}

		/// <summary>
		/// Gets the length of the string from the string value. Does not validate string content.
		/// </summary>
		/// <returns>
		/// Length of the string value.
		/// </returns>
		public int GetStringLength()
		{
			try
			{
				// Any failure in the pattern match is reported as length 0, so 0 cannot tell an
				// empty string from an invalid one.
				return MatchIecStringValue(Value, WStringPattern);
			}
			catch (Exception)
			{
				return 0;
			}
		}
	}
}
