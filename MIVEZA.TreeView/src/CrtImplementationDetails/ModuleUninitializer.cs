/*
 * Keeps one shared stack of cleanup handlers and runs them when the application domain unloads or
 * the process exits. Callers register through AddHandler on the static instance. The private
 * constructor attaches a single callback to both runtime events, and that callback invokes every
 * stored handler under the same lock that guards registration.
 */
using System;
using System.Collections;
using System.Threading;
using System.Security;
using System.Runtime.ConstrainedExecution;
using System.Runtime.CompilerServices;

namespace CrtImplementationDetails
{
    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Guards both pushing and running handlers, so a registration cannot interleave with the
        /// unload loop.
        /// </summary>
        private static Object @lock;

        // This is declared static to ensure that the module is only initialized once each time it's loaded into an appdomain
        internal static ModuleUninitializer _ModuleUninitializer;

        [SecurityCritical]
        static ModuleUninitializer()
        {
            @lock = new Object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            Boolean success = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(@lock, ref success);
                // Prepares the handler ahead of time so it can be called from the constrained
                // unload path.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (success)
                    Monitor.Exit(@lock);
            }
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [PrePrepareMethod]
        [SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            Boolean success = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(@lock, ref success);
                // Stack enumeration yields the newest entry first, so handlers run in reverse
                // order of registration.
                foreach(EventHandler handler in this)
                    handler(source, arguments);
            }
            finally
            {
                if (success)
                    Monitor.Exit(@lock);
            }
        }
    }
}
