using System;
using System.Text;

namespace VALVINOR.Core.Extensions
{
    /// <summary>
    /// Provides static helper methods for the string builder class.
    /// </summary>
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Determines whether the string builders value is null or its length is zero.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="StringBuilder" />.</param>
        /// <returns>
        /// <c>true</c> If the string builders value is null or its length is zero, otherwise <c>false</c>.
        /// </returns>
        public static bool IsNullOrEmpty(this StringBuilder instance)
        {
            // Null and a zero-length builder are treated alike.
            return instance == null || instance.Length == 0;
        }

        /// <summary>
        /// Determines whether this string builder instance contents equals the
        /// given Cmpstring builder instance.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="StringBuilder" />.</param>
        /// <param name="cmpInstance">The CMP instance.</param>
        /// <param name="stringComparison">The type of string comparison.</param>
        /// <returns>
        /// <c>true</c> if the specified string matches to this string builder's contents; otherwise, <c>false</c>.
        /// </returns>
        public static bool ContentEquals(this StringBuilder instance,
            StringBuilder cmpInstance, StringComparison stringComparison = StringComparison.Ordinal)
        {
            // Two empty or null builders compare as equal, so null equals an empty builder.
            if (IsNullOrEmpty(instance) && IsNullOrEmpty(cmpInstance))
            {
                return true;
            }
            if (IsNullOrEmpty(instance) || IsNullOrEmpty(cmpInstance))
            {
                return false;
            }
            // Both builders are copied to strings, so the cost grows with their length.
            return instance.ToString().Equals(cmpInstance.ToString(), stringComparison);
        }

        /// <summary>
        /// Replaces the specified old value with the specified new value, optionally
        /// by ignoring the case.
        /// </summary>
        /// <param name="instance">An instance of type <see cref="StringBuilder" />.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="caseSensitiv">if set to <c>true</c> replace operation is case sensitive.</param>
        /// <returns>
        /// A new instance of type <see cref="StringBuilder" />.
        /// </returns>
        public static StringBuilder Replace(this StringBuilder instance, String oldValue,
            String newValue, bool caseSensitiv)
        {
            if (caseSensitiv)
            {
                // The built-in Replace is case-sensitive and changes the instance itself.
                instance = instance.Replace(oldValue, newValue);
            }
            else
            {
                // This branch returns a new builder, so the caller's instance is left unchanged in
                // this case only.
                var returnValue= StringExtensions.Replace(instance.ToString(), oldValue, newValue, !caseSensitiv);
                instance = new StringBuilder(returnValue);
            }
            return instance;
        }
    }
}
