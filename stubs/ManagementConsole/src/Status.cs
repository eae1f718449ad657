// Stands in for MMC 3.0 (Microsoft.ManagementConsole): the status objects. The console passes a
// SyncStatus or AsyncStatus to each call it makes; an AsyncStatus may be completed later, from any
// thread. A CustomStatus is a snap-in's own progress shown in the console's status bar.
using System;

namespace Microsoft.ManagementConsole
{
    public class SyncStatus
    {
        internal SyncStatus()
        {
        }
    }

    public class AsyncStatus : SyncStatus
    {
        private readonly object sync = new object();
        private bool manualCompletion;
        private bool completed;

        internal AsyncStatus()
        {
        }

        /// <summary>Raised once, with the status text and whether the work succeeded.</summary>
        internal event Action<AsyncStatus, string, bool> Completed;

        internal bool ManualCompletion
        {
            get { lock (sync) { return manualCompletion; } }
        }

        /// <summary>The call that received this status no longer ends the work when it returns;
        /// Complete does.</summary>
        public void EnableManualCompletion()
        {
            lock (sync)
            {
                manualCompletion = true;
            }
        }

        public void Complete(string statusText, bool succeeded)
        {
            lock (sync)
            {
                if (completed)
                {
                    return;
                }
                completed = true;
            }
            Action<AsyncStatus, string, bool> handler = Completed;
            if (handler != null)
            {
                handler(this, statusText, succeeded);
            }
        }

        /// <summary>Called by the console when the call returns; it completes the status unless
        /// the snap-in took over completion.</summary>
        internal void CallReturned()
        {
            if (!ManualCompletion)
            {
                Complete(string.Empty, true);
            }
        }
    }

    public class CustomStatus
    {
        private readonly object sync = new object();
        private ScopeNode node;
        private string title = string.Empty;
        private string text = string.Empty;
        private int workProcessed;
        private int totalWork;
        private bool running;
        private bool succeeded = true;

        public CustomStatus()
        {
        }

        public string Title
        {
            get { lock (sync) { return title; } }
            set { lock (sync) { title = value ?? string.Empty; } Notify(); }
        }

        /// <summary>Shows this status in the console for the given node's snap-in.</summary>
        public void Start(ScopeNode scopeNode)
        {
            lock (sync)
            {
                node = scopeNode;
                running = true;
                succeeded = true;
                text = string.Empty;
                workProcessed = 0;
                totalWork = 0;
            }
            Notify();
        }

        /// <summary>Moves the progress on; a total of 0 means the amount of work is not known.</summary>
        public void ReportProgress(int workProcessed, int totalWork, string statusText)
        {
            lock (sync)
            {
                this.workProcessed = workProcessed;
                this.totalWork = totalWork;
                text = statusText ?? string.Empty;
            }
            Notify();
        }

        public void Complete(string statusText, bool succeeded)
        {
            lock (sync)
            {
                running = false;
                this.succeeded = succeeded;
                text = statusText ?? string.Empty;
            }
            Notify();
        }

        internal bool IsRunning
        {
            get { lock (sync) { return running; } }
        }

        internal bool Succeeded
        {
            get { lock (sync) { return succeeded; } }
        }

        internal string Text
        {
            get { lock (sync) { return text; } }
        }

        internal int WorkProcessed
        {
            get { lock (sync) { return workProcessed; } }
        }

        internal int TotalWork
        {
            get { lock (sync) { return totalWork; } }
        }

        private void Notify()
        {
            ScopeNode started;
            lock (sync)
            {
                started = node;
            }
            if (started == null)
            {
                return;
            }
            NamespaceSnapInBase snapIn = started.SnapIn;
            if (snapIn != null && snapIn.Host != null)
            {
                snapIn.Host.StatusChanged(this);
            }
        }
    }
}
