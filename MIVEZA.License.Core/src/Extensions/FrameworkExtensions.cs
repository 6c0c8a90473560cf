/*
 * Copies any sequence, in enumeration order, into a new unbounded BlockingCollection.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace MIVEZA.License.Core.Extensions
{
    internal static class FrameWorkExtensions
    {
        public static BlockingCollection<T> ToBlockingCollection<T>(this IEnumerable<T> instance)
        {
            // Adding is never marked complete here, so a consumer blocking on this collection
            // keeps waiting after draining it until CompleteAdding is called.
            var blockingCollection = new BlockingCollection<T>();

            foreach (var item in instance)
            {
                blockingCollection.Add(item);
            }

            return blockingCollection;
        }
    }
}
