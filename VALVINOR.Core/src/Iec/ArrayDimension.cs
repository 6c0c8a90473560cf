namespace VALVINOR.Core.Iec
{
  /// <summary>
  /// One dimension of an array declaration, e.g. "1..10".
  /// </summary>
  public sealed class ArrayDimension
  {
    public string LowerBoundString { get; set; }

    public string UpperBoundString { get; set; }

    /// <summary>
    /// The number of elements from the lower to the upper bound; -1 when a bound is not a whole number or the
    /// upper bound lies below the lower one.
    /// </summary>
    public long ArrayLength
    {
      get
      {
        long lower, upper;
        if (!long.TryParse(LowerBoundString, out lower) || !long.TryParse(UpperBoundString, out upper) || upper < lower)
          return -1;
        return upper - lower + 1;
      }
    }
  }
}
