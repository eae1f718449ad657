/*
 * Shows a disk's snapshots in a read-only grid under a one-line status label, driven by operation
 * callbacks that may arrive on worker threads. Each public callback first re-invokes itself on the
 * control's UI thread, then returns if the control has been disposed, then updates the label. Only
 * SnapOperation instances are followed. When one completes carrying a snapshot list, the grid is
 * rebuilt from that list. Initialize starts the grid with an empty table so the columns show
 * before any enumeration.
 */
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Result pane of a snapshot list node: the snapshots of the disk, listed again each time an
    /// enumeration of the node completes, and a status line with the running operation's progress
    /// or failure.
    /// </summary>
    public class SnapShotCtrl : UserControl, IFormViewControl
    {
        private LabelControl StatusLabel;
        private GridControl snapGrid;
        private GridView snapGridView;

        public SnapShotCtrl()
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
        }

        void IFormViewControl.Initialize(FormView view)
        {
            PopulateControls(null);
        }

        /// <summary>
        /// Follows the node's snapshot operations: a started operation shows its progress text,
        /// a completed one with a snapshot list shows the list, a failed one its error.
        /// </summary>
        public void SetOperationStatus(SDOperation operation)
        {
            // Invoke blocks the calling thread until the UI thread has run this same method with
            // the same argument. The early return keeps the work from running twice.
            if (InvokeRequired)
            {
                Invoke(new SetOperationStatus(SetOperationStatus), new object[] { operation });
                return;
            }
            // The disposed check comes after marshalling, since the control can be closed while
            // the call waits. Operations that are not snapshot operations are ignored.
            if (IsDisposed || !(operation is SnapOperation))
                return;

            SnapOperation snapOperation = (SnapOperation)operation;
            if (operation.OperationStatus == SDOperationStatus.OperationStarted)
            {
                if (operation.OperationType == SDOperationType.SnapRefresh)
                    StatusLabel.Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_ENUMERA_135");
                else
                    StatusLabel.Text = SnapShotConstants.OperationStatus + ": " + operation.OperationType.ToString() + " " + snapOperation.SnapName;
            }
            else if (operation.OperationStatus == SDOperationStatus.OperationCompleted)
            {
                StatusLabel.Text = "";
                // A completed operation without a list clears the status but leaves the grid as it
                // was.
                if (snapOperation.SnapList != null)
                    PopulateControls(snapOperation.SnapList);
            }
            else if (operation.OperationStatus == SDOperationStatus.OperationFailed)
            {
                // With no result object, the label falls back to the operation type's name;
                // otherwise it shows the result's message.
                StatusLabel.Text = operation.OperationResult == null ? operation.OperationType.ToString() : operation.OperationResult._message;
            }
        }

        public void CallbackMessage(SDOperation operation, string sMachineName, string sMessage)
        {
            if (InvokeRequired)
            {
                Invoke(new CallbackMessage(CallbackMessage), new object[] { operation, sMachineName, sMessage });
                return;
            }
            if (IsDisposed)
                return;
            StatusLabel.Text = sMachineName + ": " + sMessage;
        }

        /// <summary>
        /// The user dismissed the failure: the status line is cleared.
        /// </summary>
        public void CleanupFailedOperation(SDOperation operation)
        {
            if (InvokeRequired)
            {
                Invoke(new CleanupFailedOpDelegate(CleanupFailedOperation), new object[] { operation });
                return;
            }
            if (IsDisposed)
                return;
            StatusLabel.Text = "";
        }

        /// <summary>
        /// Passing null yields an empty table with headers only. Null percentage strings become
        /// empty, and all percentages are trimmed; for example, " 12% " shows as "12%".
        /// PopulateColumns rebuilds the grid's columns from this table each time.
        /// </summary>
        private void PopulateControls(List<SnapSVCStat3> snapList)
        {
            DataTable table = new DataTable("Snapshots");
            table.Columns.Add(SnapShotConstants.DiskSnapShotName);
            table.Columns.Add(SnapShotConstants.SnapshotStatus);
            table.Columns.Add(SnapShotConstants.PercentageUsed);
            table.Columns.Add(SnapShotConstants.PercentageTotal);
            table.Columns.Add(SnapShotConstants.Created);
            if (snapList != null)
            {
                foreach (SnapSVCStat3 snap in snapList)
                {
                    table.Rows.Add(new object[] { snap.snapName, SnapShotStatus.GetSnapShotStatus(snap.eTypeOfSnapShot),
                        (snap.strPercentUsed ?? "").Trim(), (snap.strPercentTotal ?? "").Trim(), snap.strDateTime });
                }
            }
            snapGridView.PopulateColumns(table);
            snapGrid.DataSource = table;
        }

        private void InitializeComponent()
        {
            this.StatusLabel = new LabelControl();
            this.snapGrid = new GridControl();
            this.snapGridView = new GridView();
            this.SuspendLayout();
            // 
            // StatusLabel
            // 
            this.StatusLabel.AutoSize = false;
            this.StatusLabel.Dock = DockStyle.Top;
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new Size(600, 28);
            this.StatusLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // snapGrid
            // 
            this.snapGrid.Dock = DockStyle.Fill;
            this.snapGrid.MainView = this.snapGridView;
            this.snapGrid.Name = "snapGrid";
            this.snapGrid.ViewCollection.Add(this.snapGridView);
            // 
            // snapGridView
            // 
            this.snapGridView.GridControl = this.snapGrid;
            this.snapGridView.Name = "snapGridView";
            this.snapGridView.OptionsBehavior.Editable = false;
            this.snapGridView.OptionsView.ShowGroupPanel = false;
            // 
            // SnapShotCtrl
            // 
            this.Controls.Add(this.snapGrid);
            this.Controls.Add(this.StatusLabel);
            this.Name = "SnapShotCtrl";
            this.Size = new Size(600, 400);
            this.ResumeLayout(false);
        }
    }
}
