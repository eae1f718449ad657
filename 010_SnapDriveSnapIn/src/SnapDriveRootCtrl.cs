/*
 * Shows a grid of the SnapDrive servers held by the shared server manager, with a header giving
 * their count. The console calls Initialize once the form view exists; it sets the logo and fills
 * the grid. PopulateControls can be called again later to rebuild the table from the manager's
 * current list.
 */
using System.Collections;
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
    /// Result pane of the SnapDrive root node: the SnapDrive servers managed from this console,
    /// with their port, system type and SnapDrive version.
    /// </summary>
    public class SnapDriveRootCtrl : UserControl, IFormViewControl
    {
        private PanelControl headerPanel;
        private PictureEdit pictureEdit1;
        private LabelControl HeaderLabel;
        private GridControl serverGrid;
        private GridView serverGridView;

        public SnapDriveRootCtrl()
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
        }

        /// <summary>
        /// The console calls this after the control is made, so the logo and the first listing are
        /// set here rather than in the constructor.
        /// </summary>
        void IFormViewControl.Initialize(FormView view)
        {
            pictureEdit1.Image = SDResourceAccessor.GetBitmap("SnapDriveServerLogo_32");
            PopulateControls();
        }

        /// <summary>
        /// Lists the servers the server manager holds.
        /// </summary>
        public void PopulateControls()
        {
            DataTable table = new DataTable("Servers");
            table.Columns.Add("Server");
            table.Columns.Add("Port");
            table.Columns.Add("System Type");
            table.Columns.Add("SnapDrive Version");
            SnapDriveServerManager manager = SnapDriveServerManager.GetUniqueInstance();
            // Each entry's value is cast to SnapDriveServer, so the list must hold only servers.
            // The row order follows the dictionary's enumeration.
            foreach (DictionaryEntry entry in manager.snapDriveList)
            {
                SnapDriveServer server = (SnapDriveServer)entry.Value;
                table.Rows.Add(new object[] { server.ServerName, server.PortNo, server.SystemType, server.SdAdapterInstance.SDVersion.ToString() });
            }
            HeaderLabel.Text = "SnapDrive servers managed from this console: " + table.Rows.Count.ToString();
            // Each call binds a new table, so the grid shows the list as it was at that moment and
            // does not follow later changes.
            serverGrid.DataSource = table;
        }

        private void InitializeComponent()
        {
            this.headerPanel = new PanelControl();
            this.pictureEdit1 = new PictureEdit();
            this.HeaderLabel = new LabelControl();
            this.serverGrid = new GridControl();
            this.serverGridView = new GridView();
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
            // serverGrid
            // 
            this.serverGrid.Dock = DockStyle.Fill;
            this.serverGrid.MainView = this.serverGridView;
            this.serverGrid.Name = "serverGrid";
            this.serverGrid.ViewCollection.Add(this.serverGridView);
            // 
            // serverGridView
            // 
            this.serverGridView.GridControl = this.serverGrid;
            this.serverGridView.Name = "serverGridView";
            this.serverGridView.OptionsBehavior.Editable = false;
            this.serverGridView.OptionsView.ShowGroupPanel = false;
            // 
            // SnapDriveRootCtrl
            // 
            this.Controls.Add(this.serverGrid);
            this.Controls.Add(this.headerPanel);
            this.Name = "SnapDriveRootCtrl";
            this.Size = new Size(600, 400);
            this.headerPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
