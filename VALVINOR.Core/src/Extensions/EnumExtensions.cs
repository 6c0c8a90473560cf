using System;
using System.Linq;

namespace VALVINOR.Core.Extensions
{
    /// <summary>
    /// Provides extending functionality for enumerateds.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Determines whether the given bit (enum value) is set in the current type.
        /// </summary>
        /// <typeparam name="T">Soley defined by the enum type of the given instance.</typeparam>
        /// <param name="type">An instance of type <see cref="Enum"/>.</param>
        /// <param name="value">The enum value to check if its set.</param>
        /// <returns><c>true</c> If the given bit (enum value) is set in the current type, otherwise <c>false</c>.</returns>
        /// <example>How to use this method.
        /// <code language="cs">
        /// [Flags]
        /// public enum SampleEnum
        /// {
        ///     First = 1,
        ///     Second = 2,
        ///     Third = 4,
        ///     Fourth = 8
        /// }
        /// 
        /// var isSet = SampleEnum.First.IsBitSet(SampleEnum.First);
        /// </code>
        /// </example>
        public static Boolean IsBitSet<T>(this Enum type, T value)
        {
            try
            {
                // The unboxing casts only work for Int32-based enums. Any other underlying type
                // throws, and the catch turns that into false. A value of 0 always counts as set.
                return (((Int32)(Object)type & (Int32)(Object)value) == (Int32)(Object)value);
            }
            catch
            {
                // Every failure, including a null argument, is reported as "not set" rather than
                // as an error.
                return false;
            }
        }

        /// <summary>
        /// Sets the specified bit (=enum value) in the given type.
        /// </summary>
        /// <typeparam name="T">Sole defined by the given enum type as value.</typeparam>
        /// <param name="type">An instance of type <see cref="Enum"/>.</param>
        /// <param name="value">The enum value to be set in the given type.</param>
        /// <returns>The enum value including the new added enum value.</returns>
        /// <example>How to use this method.
        /// <code language="cs">
        /// [Flags]
        /// public enum SampleEnum
        /// {
        ///     First = 1,
        ///     Second = 2,
        ///     Third = 4,
        ///     Fourth = 8
        /// }
        /// 
        /// var value = SampleEnum.First;
        /// value = value.SetBit(SampleEnum.Second);
        /// </code>
        /// </example>
        public static T SetBit<T>(this Enum type, T value)
        {
            try
            {
                // Same Int32-only rule as IsBitSet. With First = 1 and Second = 2, the result is
                // 3.
                return (T)(Object)((Int32)(Object)type | (Int32)(Object)value);
            }
            catch (Exception e)
            {
                // A cast failure is wrapped with the name of T, which is the value's type and not
                // necessarily the type of the instance.
                throw new ArgumentException(
                    String.Format("Could not append value from enumerated type '{0}'.",
                    typeof(T).Name), e);
            }
        }

        /// <summary>
        /// Removes the specified bit (=enum value) from the given type.
        /// </summary>
        /// <typeparam name="T">Sole defined by the enum type of the given instance.</typeparam>
        /// <param name="type">An instance of type <see cref="Enum"/>.</param>
        /// <param name="value">The enum value to be removed from the given instance.</param>
        /// <returns>The enum type including the removed bit if contained.</returns>
        /// <example>How to use this method.
        /// <code language="cs">
        /// [Flags]
        /// public enum SampleEnum
        /// {
        ///     First = 1,
        ///     Second = 2,
        ///     Third = 4,
        ///     Fourth = 8
        /// }
        /// 
        /// var value = SampleEnum.First | SampleEnum.Second;
        /// value = value.RemoveBit(SampleEnum.Second);
        /// </code> 
        /// </example>
        public static T RemoveBit<T>(this Enum type, T value)
        {
            try
            {
                // ~value masks the bit out. (First | Second) minus Second: 3 & ~2 = 1. Removing a
                // bit that is not set leaves the value unchanged.
                return (T)(Object)((Int32)(Object)type & ~(Int32)(Object)value);
            }
            catch (Exception e)
            {
                throw new ArgumentException(
                    String.Format("Could not remove value from enumerated type '{0}'.",
                        typeof(T).Name), e);
            }
        }

        /// <summary>
        /// Returns a enum type toggled by the given bit. If the bit was set, the opposite
        /// is set.
        /// </summary>
        /// <typeparam name="T">Sole defined by the given enum type as value.</typeparam>
        /// <param name="type">An instance of type <see cref="Enum"/>.</param>
        /// <param name="value">The enum value to be toggled by.</param>
        /// <returns>The specified enum type included the toggled bit.</returns>
        /// <example>How to use this method.
        /// <code language="cs">
        /// [Flags]
        /// public enum SampleEnum
        /// {
        ///     First = 1,
        ///     Second = 2,
        ///     Third = 4,
        ///     Fourth = 8
        /// }
        /// 
        /// var value = SampleEnum.First | SampleEnum.Second;
        /// value = value.ToggleBit(SampleEnum.Second);
        /// </code>
        /// </example>
        public static T ToggleBit<T>(this Enum type, T value)
        {
            try
            {
                // XOR flips the bit. With First | Second = 3, toggling Second (2) gives 1, and
                // toggling it again gives 3.
                var b = (Int32)(Object)type;
                b ^= (Int32)(Object)value;
                return (T)(Object)b;
            }
            catch (Exception e)
            {
                throw new ArgumentException(
                    String.Format("Could not toggle value from enumerated type '{0}'.",
                        typeof(T).Name), e);
            }
        }
    }
}
