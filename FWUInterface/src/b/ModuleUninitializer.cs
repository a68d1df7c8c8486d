/*
 * Keeps a process-wide stack of cleanup handlers and runs them when the application domain unloads
 * or the process exits. Callers register through AddHandler on the single static instance; the
 * unload callback then invokes every registered handler in reverse order of registration, and both
 * steps hold the same static lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

using Interlocked = System.Threading.Interlocked;

namespace b
{
    internal  class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Shared by AddHandler and the unload callback so that a handler cannot be pushed while
        /// the stack is being walked.
        /// </summary>
        private static Object @lock = new Object();
        internal static ModuleUninitializer _ModuleUninitializer;

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            bool obtainedLock = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // The ref flag lets the finally block release the lock only if it was actually
                // taken.
                Monitor.Enter(@lock, ref obtainedLock);
                // PrepareDelegate readies the handler ahead of time, so invoking it during unload
                // is less likely to fail.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            }
            finally
            {
                if (obtainedLock)
                    Monitor.Exit(@lock);
            }
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            //The Domain needs an instance of this class to call this method on. This is that singleton instance.
            EventHandler handler = new EventHandler(SingletonDomainUnload);
            // Subscribing to both events lets the same callback cover domain unload and process
            // exit.
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [PrePrepareMethod, SecurityCritical]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool obtainedLock = false;

            //This needs to be constrained-execution-region friendly.
            RuntimeHelpers.PrepareConstrainedRegions();        
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref obtainedLock);
                IEnumerator enumerator = this.GetEnumerator();
                try
                {
                    // Stack enumeration starts at the top, so the handler added last runs first.
                    while (enumerator.MoveNext())
                        ((EventHandler)enumerator.Current)(source, arguments);
                }
                finally
                {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
            }
            finally
            {
                if (obtainedLock)
                    Monitor.Exit(@lock);
            }
        }
    }
}
