/*
 * Shows storage system names from the shared manager in a read-only grid, with a count in the
 * header. Under a single storage system's node the list is narrowed to that one entry; under any
 * other node every entry is shown.
 */
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Result pane of the storage systems node: the storage systems the snap-in knows.
    /// </summary>
    public class StorageSystemRootCtrl : UserControl, IFormViewControl
    {
        private LabelControl HeaderLabel;
        private GridControl storageGrid;
        private GridView storageGridView;
        private StorageSystem storageSystem;

        public StorageSystemRootCtrl()
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
        }

        void IFormViewControl.Initialize(FormView view)
        {
            FilerInstanceNode node = view.ScopeNode as FilerInstanceNode;
            // This is set before the first PopulateControls, since it is the filter that decides
            // which rows appear. A scope node of any other type leaves it null.
            storageSystem = node == null ? null : node.storageSystem;
            PopulateControls();
        }

        /// <summary>
        /// Lists the storage systems the storage system manager holds (for a storage system's
        /// node, that storage system only).
        /// </summary>
        public void PopulateControls()
        {
            DataTable table = new DataTable("StorageSystems");
            table.Columns.Add("Storage System");
            // The match compares object references, so the node's object must be the very one the
            // manager holds. An equal name alone does not match.
            foreach (DictionaryEntry entry in StorageSystemManager.GetUniqueInstance().storageSystemList)
                if (storageSystem == null || entry.Value == storageSystem)
                    table.Rows.Add(new object[] { ((StorageSystem)entry.Value).StorageSystemName });
            HeaderLabel.Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_STORAGES_STORAGE_356") + ": " + table.Rows.Count.ToString();
            storageGrid.DataSource = table;
        }

        private void InitializeComponent()
        {
            this.HeaderLabel = new LabelControl();
            this.storageGrid = new GridControl();
            this.storageGridView = new GridView();
            this.SuspendLayout();
            // 
            // HeaderLabel
            // 
            this.HeaderLabel.AutoSize = false;
            this.HeaderLabel.Dock = DockStyle.Top;
            this.HeaderLabel.Name = "HeaderLabel";
            this.HeaderLabel.Size = new Size(600, 32);
            this.HeaderLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // storageGrid
            // 
            this.storageGrid.Dock = DockStyle.Fill;
            this.storageGrid.MainView = this.storageGridView;
            this.storageGrid.Name = "storageGrid";
            this.storageGrid.ViewCollection.Add(this.storageGridView);
            // 
            // storageGridView
            // 
            this.storageGridView.GridControl = this.storageGrid;
            this.storageGridView.Name = "storageGridView";
            this.storageGridView.OptionsBehavior.Editable = false;
            this.storageGridView.OptionsView.ShowGroupPanel = false;
            // 
            // StorageSystemRootCtrl
            // 
            this.Controls.Add(this.storageGrid);
            this.Controls.Add(this.HeaderLabel);
            this.Name = "StorageSystemRootCtrl";
            this.Size = new Size(600, 400);
            this.ResumeLayout(false);
        }
    }
}
