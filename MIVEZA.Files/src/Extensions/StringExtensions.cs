using System.Collections.Generic;

namespace MIVEZA.Files.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The positions of every character of the text that is one of anyOf; null when there is none.
        /// </summary>
        public static IList<int> IndexOfAnyArray(this string text, char[] anyOf)
        {
            var positions = new List<int>();
            for (int i = text.IndexOfAny(anyOf); i != -1; i = text.IndexOfAny(anyOf, i + 1))
            {
                positions.Add(i);
            }
            return positions.Count > 0 ? positions : null;
        }
    }
}
