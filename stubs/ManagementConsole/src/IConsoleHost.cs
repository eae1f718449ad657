// Stands in for MMC 3.0 (Microsoft.ManagementConsole): what the library asks of the window that
// plays MMC (MmcHost). MMC's own side of these calls is not rebuilt.
using System;
using System.Windows.Forms;

namespace Microsoft.ManagementConsole
{
    internal interface IConsoleHost
    {
        /// <summary>True when the caller is not on the console's UI thread.</summary>
        bool InvokeRequired { get; }

        /// <summary>Runs the delegate on the UI thread and returns its result.</summary>
        object Invoke(Delegate method, object[] args);

        /// <summary>Shows the form modally over the console window.</summary>
        DialogResult ShowDialog(Form form);

        /// <summary>A scope node (null: the primary node) changed its texts, icons, verbs,
        /// actions, views or children.</summary>
        void NodeChanged(ScopeNode node);

        /// <summary>The selection data of a view changed.</summary>
        void SelectionChanged(FormView view);

        /// <summary>A custom status was started, moved on or completed.</summary>
        void StatusChanged(CustomStatus status);
    }
}
