using System;
using System.Linq;

namespace VALVINOR.Core.Extensions
{
    /// <summary>
    /// Provides static helper methods for event handler instances.
    /// </summary>
    public static class EventHandlerExtensions
    {
        /// <summary>
        /// Raises the specified event handler.
        /// Its safe when there are no listeners attached.
        /// </summary>
        /// <param name="eventHandler">The event handler.</param>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        public static void Raise(this EventHandler eventHandler, Object sender, EventArgs e)
        {
            // The null-conditional call is the whole safety net: with no subscribers the delegate
            // is null and nothing runs. Reading the field once into the parameter avoids a race
            // with unsubscription.
            eventHandler?.Invoke(sender, e);
        }

        /// <summary>
        /// All-in-one solution to raise events handlers. This extensions method implements the
        /// recommended pattern to raise events from the MSDN. The event parameters argument must be
        /// generically typed to extend the <see cref="EventArgs" /> class.
        /// </summary>
        /// <typeparam name="T">
        /// Generic type argument that defines the type of the event parameters argument.
        /// </typeparam>
        /// <param name="eventHandler">The event handler.</param>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">
        /// The event parameters instance of type <typeparamref name="T" /> that extends the
        /// <see cref="EventArgs" /> class.
        /// </param>
        /// <example>How to use this method (check the source for defining the eventParameters class): <code language="cs">
        /// MyEvent.Raise&lt;MyEventArg&gt;(this, new MyEventArg("hallo"));
        /// </code></example>
        public static void Raise<T>(this EventHandler<T> eventHandler, Object sender, T e)
            where T : EventArgs
        {
            // The same null check as the non-generic overload; the delegate was copied into the
            // parameter at the call.
            eventHandler?.Invoke(sender, e);
        }
    }
}
