using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace MIVEZA.Files
{
	/// <summary>
	/// Search job; holds the string comparison by <see cref="CompareMode"/> that the tree view sorts with.
	/// </summary>
	public class FindJob
	{
		/// <summary>
		/// Compares two strings: Text culture-sensitively, Ordinal ignoring case, Number as numbers and
		/// IPAddress as sequences of numbers. Text that is not a number compares ordinally after the numbers.
		/// </summary>
		public int CompareStrings(string pStrA, string pStrB, CompareMode pMode)
		{
			pStrA = pStrA ?? "";
			pStrB = pStrB ?? "";
			switch (pMode)
			{
				case CompareMode.Text:
					return string.Compare(pStrA, pStrB, StringComparison.CurrentCulture);
				case CompareMode.Ordinal:
					return string.Compare(pStrA, pStrB, StringComparison.OrdinalIgnoreCase);
				case CompareMode.Number:
				{
					double a, b;
					bool isA = double.TryParse(pStrA, NumberStyles.Float, CultureInfo.CurrentCulture, out a);
					bool isB = double.TryParse(pStrB, NumberStyles.Float, CultureInfo.CurrentCulture, out b);
					if (isA && isB)
						return a.CompareTo(b);
					if (isA != isB)
						return isA ? -1 : 1;
					return string.CompareOrdinal(pStrA, pStrB);
				}
				default:
				{
					MatchCollection a = Regex.Matches(pStrA, "[0-9]+");
					MatchCollection b = Regex.Matches(pStrB, "[0-9]+");
					for (int i = 0; i < a.Count && i < b.Count; i++)
					{
						int result = decimal.Parse(a[i].Value).CompareTo(decimal.Parse(b[i].Value));
						if (result != 0)
							return result;
					}
					return a.Count != b.Count ? a.Count.CompareTo(b.Count) : string.CompareOrdinal(pStrA, pStrB);
				}
			}
		}
	}
}
