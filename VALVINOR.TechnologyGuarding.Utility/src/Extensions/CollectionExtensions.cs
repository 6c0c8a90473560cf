using System.Collections;
using System.Collections.Generic;

namespace VALVINOR.TechnologyGuarding.Utility.Extensions
{
    public static class CollectionExtensions
    {
        public static bool IsNullOrEmpty(this ICollection instance)
        {
            return instance == null || instance.Count == 0;
        }

        /// <summary>Sets the value under the key, adding the key when it is missing.</summary>
        public static void UpdateValue<TKey, TValue>(this IDictionary<TKey, TValue> instance, TKey key, TValue value)
        {
            instance[key] = value;
        }
    }
}
