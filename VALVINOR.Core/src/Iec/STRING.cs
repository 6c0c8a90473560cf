using System;
using System.ComponentModel;
using System.Text;

using VALVINOR.Core.Iec.Resources;

namespace VALVINOR.Core.Iec
{
    /// <summary>
    /// defines the STRING string data type.
    /// </summary>
    [ImmutableObject(true)]
    public sealed class STRING : IecDataType<STRING, string>
    {
        #region properties
        /// <summary>
        /// These hide the members of the same names in the base type. STRING has no numeric range,
        /// so all four are set to empty strings.
        /// </summary>
        static private string MaxValue { get; set; }
        static private string MaxValueString { get; set; }
        static private string MinValue { get; set; }
        static private string MinValueString { get; set; }
        #endregion

        /// <summary>
        /// Initializes the <see cref="STRING"/> class.
        /// </summary>
        static STRING()
        {
            // No number base conversion is flagged as supported, since the conversion methods
            // below throw NotSupportedException.
            Name = IecTypeCode.STRING.ToString();
            LongName = IecTypeCode.STRING.ToString();
            Description = DatatypeDescriptions.STRING;
            IecTypeCode = IecTypeCode.STRING;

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
        /// Initializes a new instance of the <see cref="STRING"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public STRING(string value)
            : base(value)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="STRING"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        public STRING(byte[] value)
            : base(STRING.EscapeCharacters(Encoding.Default.GetString(value), false))
        { }

        /// <summary>
        /// converts the current value to its equivalent IEC 61131-3 binary number notation string representation.
        /// </summary>
        /// <param name="withSign">
        /// 	<c>true</c> if the output string should be generated with the sing indicator; otherwise, <c>false</c>.
        /// </param>
        /// <param name="withUnderscores">
        /// 	<c>true</c> if the output string should be generated with underscores after every 4th character; otherwise, <c>false</c>.
        /// </param>	
        /// <returns>
        /// A <see cref="System.String"/> that represents the current value as stored in the <see cref="STRING"/>,
        /// formatted in the binary number notation as defined by the IEC 61131-3.
        /// </returns>
        public override string ToIecBinaryString(bool withSign, bool withUnderscores)
        {
            throw new NotSupportedException(ErrorMessages.NumberBaseConverstionNotSupported);
        }

        /// <summary>
        /// converts the current value to its equivalent IEC 61131-3 octal number notation string representation.
        /// </summary>
        /// <param name="withSign">
        /// 	<c>true</c> if the output string should be generated with the sing indicator; otherwise, <c>false</c>.
        /// </param>
        /// <param name="withUnderscores">
        /// 	<c>true</c> if the output string should be generated with underscores after every 3th character; otherwise, <c>false</c>.
        /// </param>	
        /// <returns>
        /// A <see cref="System.String"/> that represents the current value as stored in the <see cref="STRING"/>,
        /// formatted in the octal number notation as defined by the IEC 61131-3.
        /// </returns>
        public override string ToIecOctalString(bool withSign, bool withUnderscores)
        {
            throw new NotSupportedException(ErrorMessages.NumberBaseConverstionNotSupported);
        }

        /// <summary>
        /// converts the current value to its equivalent IEC 61131-3 decimal number notation string representation.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current value as stored in the <see cref="STRING"/>,
        /// formatted in the decimal number notation as defined by the IEC 61131-3.
        /// </returns>
        public override string ToIecDecimalString()
        {
            throw new NotSupportedException(ErrorMessages.NumberBaseConverstionNotSupported);
        }

        /// <summary>
        /// converts the current value to its equivalent IEC 61131-3 hexadecimal number notation string representation.
        /// </summary>
        /// <param name="withSign">
        /// 	<c>true</c> if the output string should be generated with the sing indicator; otherwise, <c>false</c>.
        /// </param>
        /// <param name="withUnderscores">
        /// 	<c>true</c> if the output string should be generated with underscores after every 2th character; otherwise, <c>false</c>.
        /// </param>	
        /// <returns>
        /// A <see cref="System.String"/> that represents the current value as stored in the <see cref="STRING"/>,
        /// formatted in the hexadecimal number notation as defined by the IEC 61131-3.
        /// </returns>
        public override string ToIecHexadecimalString(bool withSign, bool withUnderscores)
        {
            throw new NotSupportedException(ErrorMessages.NumberBaseConverstionNotSupported);
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="STRING"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current <see cref="STRING"/>.
        /// </returns>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (hasTypeDefinition)
            {
                stringBuilder.AppendFormat("{0}#", Name);
            }
            // The value is wrapped in single quotes. It is already kept in escaped form, so it is
            // written out as it is.
            stringBuilder.AppendFormat("'{0}'", Value);
            return stringBuilder.ToString();
        }

        #region parse methods

        /// <summary>
        /// parses the character sequence represented by the passed value and returns the IEC 61131-3 conform representation as a <see cref="System.String"/>.
        /// </summary>
        /// <param name="value">The character sequence to interpret.</param>
        /// <param name="hasTypeDefinition">if set to <c>true</c> the <see cref="value"/> contains a IEC type definition; otherwise, <c>false</c>.</param>
        /// <param name="useLongTypeDefinition">if set to <c>true</c> the IEC type definition is type specified by the type itself; otherwise, <c>false</c>.</param>
        /// <param name="useSign">always set to <c>false</c>.</param>
        /// <param name="hasUnderScores">always set to <c>false</c>.</param>
        protected override string Parse(string value, out bool hasTypeDefinition, out bool useLongTypeDefinition, out bool useSign, out bool hasUnderScores)
        {
            // All out flags must be assigned before any return. Of the four, only
            // hasTypeDefinition can later become true.
            hasUnderScores = hasTypeDefinition = useLongTypeDefinition = useSign = false;

            // Null and empty input both give an empty STRING instead of an exception.
            if (String.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            // check for an IEC type definition
            if (value.StartsWith("STRING#"))
            {
                hasTypeDefinition = true;
            }

            string candidateValue;
            if (!hasTypeDefinition)
            {
                candidateValue = value;
            }
            else
            {
                // Removes the 7-character "STRING#" prefix that the StartsWith check above found.
                candidateValue = value.Remove(0, 7); // STRING#
            }

            // A typed literal must have at least a pair of quotes after the prefix, so "STRING#''"
            // is the shortest accepted form.
            if (hasTypeDefinition && candidateValue.Length < 2)
            {
                throw new FormatException(string.Format(ErrorMessages.FormatException, value));
            }

            // This rejects the input only when both the opening and the closing quote are missing.
            // A typed literal with just one quote passes this check and keeps that quote as part
            // of the content.
            if (hasTypeDefinition && (!candidateValue.StartsWith("'") && !candidateValue.EndsWith("'")))
            {
                throw new FormatException(string.Format(ErrorMessages.FormatException, value));
            }

            // The outer quotes are stripped only when both are there. An untyped value without
            // quotes is taken as raw content.
            if (candidateValue.Length >= 2 && (candidateValue.StartsWith("'") && candidateValue.EndsWith("'")))
            {
                candidateValue = candidateValue.Substring(1, candidateValue.Length - 2);
            }

            // The content is normalized to escaped form. Raw control characters become
            // $-sequences, and a lone quote or dollar sign is escaped.
            candidateValue = EscapeCharacters(candidateValue, false);

            // The return value is ignored. This call is here only for its validation side effect,
            // which may throw on content that does not match StringPattern.
            MatchIecStringValue(candidateValue, StringPattern);

            return candidateValue;
        }
        #endregion

        #region operators

        /// <summary>
        /// implements the conversion operator from a <see cref="System.String"/>.
        /// </summary>
        /// <param name="value">The value.</param>
        public static implicit operator STRING(string value)
        {
            return new STRING(value);
        }

        /// <summary>
        /// implements the conversion operator from a <see cref="Byte"/> array.
        /// </summary>
        /// <param name="value">The value.</param>
        public static implicit operator STRING(byte[] value)
        {
            return new STRING(value);
        }
        #endregion
        #region  utilities
        /// <summary>
        /// determines if the passed character is printable.
        /// </summary>
        /// <param name="candidate">the character to test.</param>
        /// <returns>
        /// 	<c>true</c> if the candidate is printable; otherwise, <c>false</c>.
        /// </returns>
        static bool IsPrintableCharacter(char candidate)
        {
            // Printable means ASCII 0x20 to 0x7E, or any character from 0xA0 upward. C0 controls,
            // DEL and the C1 range 0x7F to 0x9F are not printable.
            return (candidate >= '\x0020' && candidate <= '\x007E') || (candidate >= '\x00A0');
        }

        /// <summary>
        /// converts special characters to its IEC 61131-3 representation.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="isWSTRING">if set to <c>true</c>, the <see cref="value"/> is part of a WSTRING based character sequence; o therwise, <c>false</c></param>
        /// <returns></returns>
        internal static string EscapeCharacters(string value, bool isWSTRING)
        {
            // Null and empty input both give an empty string.
            if (String.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            StringBuilder stringBuilder = new StringBuilder();
            try
            {
                // Walks the text and turns it into $-escaped literal form. Escape sequences that
                // are already valid are copied unchanged, so escaping text that is already escaped
                // changes nothing.
                for (int index = 0; index < value.Length; index++)
                {
                    char currentCharacter = value[index];

                    if (currentCharacter == '\x0000')
                    {
                        // Processing stops at the first NUL, so any characters after it are
                        // dropped and never escaped.
                        break;  // NULL-character
                    }

                    if (IsPrintableCharacter(currentCharacter))
                    {
                        if (currentCharacter.Equals('$'))
                        {
                            int nextIndex = index + 1;
                            char nextCharacter = '\0';

                            // When '$' is the last character, nextCharacter stays '\0'. None of
                            // the branches below match that, so the lone '$' is doubled.
                            if (nextIndex < value.Length)
                            {
                                nextCharacter = value[nextIndex];
                            }

                            // The quote that can be escaped depends on the string kind: a double
                            // quote for WSTRING, a single quote for STRING.
                            if (isWSTRING && nextCharacter.Equals('"'))
                            {
                                stringBuilder.AppendFormat("{0}{1}", currentCharacter, nextCharacter);
                                index++;
                            }
                            else if (!isWSTRING && nextCharacter.Equals('\''))
                            {
                                stringBuilder.AppendFormat("{0}{1}", currentCharacter, nextCharacter);
                                index++;
                            }
                            else if (Char.IsNumber(nextCharacter))
                            {
                                stringBuilder.AppendFormat("{0}{1}", currentCharacter, nextCharacter);
                                index++;
                            }
                            else if (nextCharacter.Equals('l'))
                            {
                                stringBuilder.Append("$l");
                                index++;
                            }
                            else if (nextCharacter.Equals('L'))
                            {
                                stringBuilder.Append("$L");
                                index++;
                            }
                            else if (nextCharacter.Equals('n'))
                            {
                                stringBuilder.Append("$n");
                                index++;
                            }
                            else if (nextCharacter.Equals('N'))
                            {
                                stringBuilder.Append("$N");
                                index++;
                            }
                            else if (nextCharacter.Equals('p'))
                            {
                                stringBuilder.Append("$p");
                                index++;
                            }
                            else if (nextCharacter.Equals('P'))
                            {
                                stringBuilder.Append("$P");
                                index++;
                            }
                            else if (nextCharacter.Equals('r'))
                            {
                                stringBuilder.Append("$r");
                                index++;
                            }
                            else if (nextCharacter.Equals('R'))
                            {
                                stringBuilder.Append("$R");
                                index++;
                            }
                            else if (nextCharacter.Equals('t'))
                            {
                                stringBuilder.Append("$t");
                                index++;
                            }
                            else if (nextCharacter.Equals('T'))
                            {
                                stringBuilder.Append("$T");
                                index++;
                            }
                            else if (nextCharacter.Equals('$'))
                            {
                                stringBuilder.Append("$$");
                                index++;
                            }
                            else
                            {
                                // single appearance of $ - not allowed by the specification, meaning $$ is the correct representation
                                stringBuilder.Append("$$");
                            }
                        }
                        else if (isWSTRING && currentCharacter.Equals('"'))
                        {
                            // A bare delimiter quote would end the literal early, so it gets a '$'
                            // in front.
                            stringBuilder.Append("$\"");
                        }
                        else if (!isWSTRING && currentCharacter.Equals('\''))
                        {
                            stringBuilder.Append("$'");
                        }
                        else
                        {
                            stringBuilder.Append(currentCharacter);
                        }
                    }
                    else if (currentCharacter.Equals('\n'))
                    {
                        stringBuilder.Append("$n");
                    }
                    else if (currentCharacter.Equals('\f'))
                    {
                        stringBuilder.Append("$p");
                    }
                    else if (currentCharacter.Equals('\r'))
                    {
                        stringBuilder.Append("$r");
                    }
                    else if (currentCharacter.Equals('\t'))
                    {
                        stringBuilder.Append("$t");
                    }
                    else
                    {
                        // Uses 4 hex digits for WSTRING and 2 for STRING. For example, '\x01'
                        // becomes "$01" in a STRING and "$0001" in a WSTRING. A STRING character
                        // above 0xFF still gets more than 2 digits from X2.
                        stringBuilder.AppendFormat("${0}", (isWSTRING ? Convert.ToInt32(currentCharacter).ToString("X4") : Convert.ToInt32(currentCharacter).ToString("X2")));
                    }
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// returns the string length of the <see cref="STRING"/> value.
        /// </summary>
        /// <returns>The number of bytes that the IEC61131-3 string data type has.</returns>
        public int GetStringLength()
        {
            try
            {
                // The length comes from matching the pattern, so an escape sequence like "$n" is
                // presumably counted by the pattern logic rather than by raw character count. Any
                // failure gives 0.
                return MatchIecStringValue(Value, StringPattern);
            }
            catch (Exception)
            {
                return 0;
            }
        }
        #endregion

        #region try and parse methods
        /// <summary>
        /// Converts a string to an IEC data type.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>
        /// 	<c>true</c> if the string was converted; otherwise, <c>false</c>.
        /// </returns>
        public static bool TryParse(string value)
        {
            STRING result;
            return TryParse(value, out result);
        }

        /// <summary>
        /// Converts a string to an IEC data type.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="result">The converted value.</param>
        /// <returns>
        /// 	<c>true</c> if the string was converted; otherwise, <c>false</c>.
        /// </returns>
        public static bool TryParse(string value, out STRING result)
        {
            // No null/empty short-circuit is needed here, because Parse never rejects those and
            // returns an empty STRING for them.
            try
            {
                result = STRING.Parse(value);
                return true;
            }
            catch (Exception)
            {
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Tries to convert the string based value to an <see cref="STRING"/> data type.
        /// </summary>
        /// <param name="value">The character sequence to interpret.</param>
        /// <returns>A IEC data type.</returns>
        public static STRING Parse(string value)
        {
            // Unlike the numeric types, empty or null input is not rejected here.
            return new STRING(value);
        }
        #endregion
    }
}
