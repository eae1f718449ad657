// Stands in for MMC 3.0 (Microsoft.ManagementConsole): the snap-in base that scope nodes and views
// reach through their SnapIn property. Invoke marshals to the console's UI thread.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Microsoft.ManagementConsole
{
    public abstract class NamespaceSnapInBase
    {
        private readonly Advanced.Console console;
        private readonly SnapInImageList smallImages = new SnapInImageList();

        internal IConsoleHost Host;

        protected NamespaceSnapInBase()
        {
            Host = PendingHost;
            console = new Advanced.Console(this);
            Current = this;
        }

        /// <summary>The host that constructs the next snap-in; set by the host beforehand.</summary>
        internal static IConsoleHost PendingHost;

        /// <summary>The snap-in loaded in this console; the nodes it makes belong to it.</summary>
        internal static NamespaceSnapInBase Current { get; private set; }

        public Advanced.Console Console
        {
            get { return console; }
        }

        public SnapInImageList SmallImages
        {
            get { return smallImages; }
        }

        public bool InvokeRequired
        {
            get { return Host != null && Host.InvokeRequired; }
        }

        /// <summary>
        /// Runs the delegate on the console's UI thread, waits for it and returns its result. On
        /// the UI thread it runs at once. An exception of the delegate is thrown to the caller.
        /// </summary>
        public object Invoke(Delegate method, params object[] args)
        {
            try
            {
                if (InvokeRequired)
                {
                    return Host.Invoke(method, args);
                }
                return method.DynamicInvoke(args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // The delegate's own exception reaches the caller, not the reflection wrapper.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnShutdown(AsyncStatus status)
        {
        }

        internal void Initialize()
        {
            OnInitialize();
        }

        internal void Shutdown(AsyncStatus status)
        {
            OnShutdown(status);
        }
    }
}
