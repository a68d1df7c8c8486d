using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using System.Runtime.ConstrainedExecution;

namespace CrtImplementationDetails
{
    /// <summary>
    /// Handlers are kept in a stack, so the unload pass runs them in reverse order of registration.
    /// </summary>
    class ModuleUninitializer : Stack
    {
        /// <summary>
        /// One lock guards both registration and the unload pass, so no handler can be added while
        /// the handlers are running.
        /// </summary>
        static Object @lock = new Object();

        internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        [SecurityCritical]
        static ModuleUninitializer()
        {
        }

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool lockTaken = false;
            
            // Marks the try/finally as a constrained region so the lock release in finally is
            // prepared ahead of time.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                // Setting lockTaken inside Enter means the finally releases the lock only if it
                // was actually acquired.
                Monitor.Enter(@lock, ref lockTaken);

                //Explicit PrepareDelegate allows us to control when the delegate is JITted
                RuntimeHelpers.PrepareDelegate(handler);

                Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        //This ctor is critical for security because it sets up the unload event handler.
        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            // One handler serves both events, so whichever fires first runs every registered
            // handler, and the second event runs them again.
            EventHandler handler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical]  //critical to prevent luring attacks up the call stack
        //Prepare method to prevent unload from interrupting this method while it runs
        //Don't need MethodImplOptions.PreserveSig due to absence of return value
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                Monitor.Enter(@lock, ref lockTaken);

                // Enumerating the stack goes from newest to oldest; a handler that throws stops
                // the rest and still releases the lock.
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }
    }
}
