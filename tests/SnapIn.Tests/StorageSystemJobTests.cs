/*
 * Checks storage-system management: once a disk is created, the storage-system view lists filer1
 * in its grid and as exactly one child node. A system named filer2 added through the registration
 * form must appear in the grid and as a node whose own view lists only filer2. Unmanaging that
 * node with the confirmation answered Yes must remove it from the children.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using SnapDriveSnapIn;
using Xunit;

namespace SnapIn.Tests
{
    [Collection("console")]
    public class StorageSystemJobTests
    {
        readonly SnapInConsole c;

        public StorageSystemJobTests(SnapInConsole console)
        {
            c = console;
        }

        List<string> Listed(StorageSystemRootCtrl ctrl)
        {
            // Reads the first column of each row of the DataTable bound to storageGrid; the casts
            // throw if the grid is bound to anything else or a value is not a string.
            return c.Ui(() => ((DataTable)SnapInConsole.Get<GridControl>(ctrl, "storageGrid").DataSource).Rows.Cast<DataRow>().Select(r => (string)r[0]).ToList());
        }

        [Fact]
        public void StorageSystemsOfTheLunListsAndOneAddedThroughTheForm()
        {
            c.Show<SnapDriveDiskRootCtrl>(c.Disks);
            c.RefreshedDisk(c.NewDisk("lun20", "I:").szDiskSerialNum);
            StorageSystemRootNode systems = c.Ui(() => c.Root.FilerManagementNode);
            var ctrl = c.Show<StorageSystemRootCtrl>(systems);
            Assert.Contains("filer1", Listed(ctrl));
            c.Ui(() => Assert.Single(systems.Children.OfType<FilerInstanceNode>(), n => n.DisplayName == "filer1"));

            var form = c.Open<StorageSystemRegistrationForm>(systems, ActionItemConstants.actionManageStorageSystem);
            c.Ui(() => SnapInConsole.Get<TextEdit>(form, "nameText").Text = "filer2");
            c.Press(form, "addButton");
            c.WaitFor(() => Listed(ctrl).Contains("filer2"));
            var added = c.WaitFor(() => systems.Children.OfType<FilerInstanceNode>().FirstOrDefault(n => n.DisplayName == "filer2"));
            // Showing the new node's own control must list just that system, unlike the root view,
            // which lists them all.
            Assert.Equal(new[] { "filer2" }, Listed(c.Show<StorageSystemRootCtrl>(added)));

            c.Trigger(added, ActionItemConstants.actionUnmanageStorageSystem);
            // The unmanage action asks for confirmation, and answering Yes lets the removal go
            // ahead.
            c.Answer("Are you sure", DialogResult.Yes);
            c.WaitFor(() => !systems.Children.OfType<FilerInstanceNode>().Contains(added));
        }
    }
}
