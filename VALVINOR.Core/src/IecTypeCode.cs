namespace VALVINOR.Core
{
  /// <summary>
  /// The IEC 61131-3 elementary data types; TOD and DT are the short names of TIME_OF_DAY and DATE_AND_TIME.
  /// </summary>
  public enum IecTypeCode
  {
    BOOL,
    SINT,
    INT,
    DINT,
    LINT,
    USINT,
    UINT,
    UDINT,
    ULINT,
    REAL,
    LREAL,
    TIME,
    TIME_OF_DAY,
    TOD,
    DATE,
    DATE_AND_TIME,
    DT,
    BYTE,
    WORD,
    DWORD,
    LWORD,
    STRING,
    WSTRING,
    OCTET
  }
}
