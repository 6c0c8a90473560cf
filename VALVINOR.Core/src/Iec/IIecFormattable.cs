namespace VALVINOR.Core.Iec
{
  /// <summary>
  /// A value that can be written as an IEC 61131-3 literal in the binary, octal, decimal and hexadecimal notations.
  /// </summary>
  public interface IIecFormattable
  {
    string ToIecBinaryString(bool withSign, bool withUnderscores);

    string ToIecOctalString(bool withSign, bool withUnderscores);

    string ToIecDecimalString();

    string ToIecHexadecimalString(bool withSign, bool withUnderscores);
  }
}
