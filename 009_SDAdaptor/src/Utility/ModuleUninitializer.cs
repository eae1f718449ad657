/*
 * Keeps a stack of EventHandler callbacks and runs them when the current AppDomain unloads or the
 * process exits. The single instance is created by a static field initializer, and its constructor
 * subscribes one handler to both events. AddHandler pushes callbacks and SingletonDomainUnload
 * runs them, both under one static lock. Enumerating the stack runs the most recently added
 * handler first.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace SDAdaptor.Utility
{
    internal class ModuleUninitializer : Stack
    {
        private static object @lock = new object();

        internal static ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

        /// <summary>
        /// The lock is released in finally only if Monitor.Enter actually took it. PrepareDelegate
        /// prepares the handler ahead of time so it can later run inside the constrained region.
        /// </summary>
        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {

            var lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);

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

        /// <summary>
        /// Handlers are not popped, so they stay on the stack after running. If one throws, the
        /// remaining handlers are skipped, but the finally blocks still dispose the enumerator and
        /// release the lock.
        /// </summary>
        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            var lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                var enumerator = GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        var eventHandler = (EventHandler)enumerator.Current;
                        eventHandler(source, arguments);
                    }
                }
                finally
                {
                    var disposable = enumerator as IDisposable;
                    disposable?.Dispose();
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

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler eventHandler = SingletonDomainUnload;
            AppDomain.CurrentDomain.DomainUnload += eventHandler;

            AppDomain.CurrentDomain.ProcessExit += eventHandler;
        }

        [SecurityCritical]
        static ModuleUninitializer()
        {

        }
    }
}
