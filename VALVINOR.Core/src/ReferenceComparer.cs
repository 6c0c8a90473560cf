/*
 * Two objects are equal only when they are the same instance, so any overridden Equals and
 * GetHashCode on them are ignored.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace VALVINOR.Core
{
    public class ReferenceComparer : IEqualityComparer
    {
        public bool Equals(object instance, object otherInstance)
        {
            return Object.ReferenceEquals(instance, otherInstance);
        }

        /// <summary>
        /// Returns the identity-based hash code of the instance.
        /// </summary>
        public int GetHashCode(object instance)
        {
            return RuntimeHelpers.GetHashCode(instance);
        }
    }
}
