/*
 * Shows a managed server's details as label and value rows in a read-only grid under a header with
 * the server logo and name. PopulateControls can be called from any thread and moves itself onto
 * the control's thread before building a new table from the server's properties. The logo is
 * loaded when the console hands the control its view through IFormViewControl.Initialize.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Result pane of a managed server: what the server reported about itself (host name, SnapDrive
    /// version, system type, installed components, licence) and, on a cluster, its nodes.
    /// </summary>
    public class SnapDriveInstanceCtrl : UserControl, IFormViewControl
    {
        /// <summary>
        /// Matches PopulateControls so the method can pass itself to Invoke.
        /// </summary>
        private delegate void PopulateControlsDelegate(SnapDriveServer server);

        private PanelControl headerPanel;
        private PictureEdit pictureEdit1;
        private LabelControl HeaderLabel;
        private GridControl detailsGrid;
        private GridView detailsView;

        public SnapDriveInstanceCtrl()
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
        }

        void IFormViewControl.Initialize(FormView view)
        {
            pictureEdit1.Image = SDResourceAccessor.GetBitmap("SnapDriveServerLogo_32");
        }

        /// <summary>
        /// Shows the server's details; callable from any thread.
        /// </summary>
        public void PopulateControls(SnapDriveServer server)
        {
            // Invoke blocks until the call on the UI thread has finished the table.
            if (InvokeRequired)
            {
                Invoke(new PopulateControlsDelegate(PopulateControls), new object[] { server });
                return;
            }
            // Leaves the control unchanged if it was disposed before the marshalled call ran, or
            // if no server is given.
            if (IsDisposed || server == null)
                return;

            HeaderLabel.Text = "SnapDrive server " + server.ServerName;

            // A new table is built on each call, so bringing in the server data again replaces all
            // earlier rows rather than adding to them.
            DataTable table = new DataTable("Details");
            table.Columns.Add("Key");
            table.Columns.Add("Value");
            table.Rows.Add(new object[] { "Server Name:", server.ServerName });
            table.Rows.Add(new object[] { "Host Name:", server.HostName });
            table.Rows.Add(new object[] { "Port:", server.PortNo });
            table.Rows.Add(new object[] { "SnapDrive Version:", server.SdAdapterInstance.SDVersion.ToString() });
            table.Rows.Add(new object[] { "System Type:", server.SystemType });
            table.Rows.Add(new object[] { "Guest OS:", YesNo(server.IsGuestOs) });
            table.Rows.Add(new object[] { "MPIO Installed:", YesNo(server.MPIOPresent) });
            table.Rows.Add(new object[] { "iSCSI Installed:", YesNo(server.ISCSIInstalled) });
            table.Rows.Add(new object[] { "Hyper-V Role Enabled:", YesNo(server.HyperVRoleEnabled) });
            table.Rows.Add(new object[] { "CSV Enabled:", YesNo(server.CSVEnabled) });
            // Modulestatus is set by SnapDriveLicenseForm when it reads licences; until then the
            // cell is empty.
            table.Rows.Add(new object[] { "License Status:", server.Modulestatus == null ? "" : server.Modulestatus.moduleLicenseStatus.ToString() });
            table.Rows.Add(new object[] { "Cluster Node:", YesNo(server.bClusterNode) });
            // One "Cluster Member:" row is added per entry in sysInfo.Buffer, but only when system
            // info exists and reports a cluster.
            if (server.sysInfo != null && server.sysInfo.bClusterSystem)
            {
                foreach (VDSysInfo node in server.sysInfo.Buffer)
                    table.Rows.Add(new object[] { "Cluster Member:", node.szNodeName });
            }
            // PopulateColumns creates the Key and Value columns from the table, so the Key column
            // can only be looked up after it; its label cells get the inactive-caption colour.
            detailsView.PopulateColumns(table);
            GridColumn colKey = detailsView.Columns["Key"];
            colKey.AppearanceCell.ForeColor = SystemColors.InactiveCaption;
            detailsGrid.DataSource = table;
        }

        private static string YesNo(bool value)
        {
            return value ? "Yes" : "No";
        }

        private void InitializeComponent()
        {
            this.headerPanel = new PanelControl();
            this.pictureEdit1 = new PictureEdit();
            this.HeaderLabel = new LabelControl();
            this.detailsGrid = new GridControl();
            this.detailsView = new GridView();
            this.headerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // headerPanel
            // 
            this.headerPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.headerPanel.Controls.Add(this.HeaderLabel);
            this.headerPanel.Controls.Add(this.pictureEdit1);
            this.headerPanel.Dock = DockStyle.Top;
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Size = new Size(600, 48);
            // 
            // pictureEdit1
            // 
            this.pictureEdit1.Dock = DockStyle.Left;
            this.pictureEdit1.Name = "pictureEdit1";
            this.pictureEdit1.Size = new Size(48, 48);
            this.pictureEdit1.SizeMode = PictureBoxSizeMode.CenterImage;
            // 
            // HeaderLabel
            // 
            this.HeaderLabel.AutoSize = false;
            this.HeaderLabel.Dock = DockStyle.Fill;
            this.HeaderLabel.Name = "HeaderLabel";
            this.HeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // detailsGrid
            // 
            this.detailsGrid.Dock = DockStyle.Fill;
            this.detailsGrid.MainView = this.detailsView;
            this.detailsGrid.Name = "detailsGrid";
            this.detailsGrid.ViewCollection.Add(this.detailsView);
            // 
            // detailsView
            // 
            this.detailsView.GridControl = this.detailsGrid;
            this.detailsView.Name = "detailsView";
            this.detailsView.OptionsBehavior.Editable = false;
            this.detailsView.OptionsView.ShowColumnHeaders = false;
            this.detailsView.OptionsView.ShowGroupPanel = false;
            this.detailsView.OptionsView.ShowIndicator = false;
            // 
            // SnapDriveInstanceCtrl
            // 
            this.Controls.Add(this.detailsGrid);
            this.Controls.Add(this.headerPanel);
            this.Name = "SnapDriveInstanceCtrl";
            this.Size = new Size(600, 400);
            this.headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
