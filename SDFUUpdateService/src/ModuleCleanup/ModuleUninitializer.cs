/*
 * Keeps a process-wide stack of EventHandler callbacks and runs them when the current AppDomain
 * unloads or the process exits. The static constructor creates the lock and then the single
 * instance, whose constructor hooks one method to both events. Callers register through AddHandler
 * on that instance. Registration and the run take the same lock, so calls from different threads
 * never overlap.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;
using System.Threading;

namespace ModuleCleanup
{
    class ModuleUninitializer : Stack
    {
        private static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler) {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                // lockTaken becomes true only if Enter acquires the lock, so the finally block
                // exits only a lock that was actually entered.
                Monitor.Enter(@lock, ref lockTaken);
                // Prepares the handler for use inside a constrained execution region before it is
                // stored. Because it is pushed last, it runs first.
                RuntimeHelpers.PrepareDelegate(handler);
                this.Push(handler);
            } finally {
                if (lockTaken) {
                    Monitor.Exit(@lock);
                }
            }
        }

        [SecuritySafeCritical]
        private ModuleUninitializer() {
            EventHandler handler = new EventHandler(this.SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical]
        static ModuleUninitializer() {
            ModuleUninitializer.@lock = new object();
            ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
        }

        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments) {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                IEnumerator enumerator = GetEnumerator();
                try {
                    // Stack enumeration goes from top to bottom, so handlers run in reverse order
                    // of registration. Entries are never popped, so each raise of either event
                    // runs all of them again. An exception from one handler skips the handlers
                    // after it.
                    while (enumerator.MoveNext()) {
                        EventHandler current = (EventHandler)enumerator.Current;
                        current(source, arguments);
                    }
                } finally {
                    IDisposable disposable = enumerator as IDisposable;
                    if (disposable != null) {
                        disposable.Dispose();
                    }
                }
            } finally {
                if (lockTaken) {
                    Monitor.Exit(@lock);
                }
            }
        }
    }
}
