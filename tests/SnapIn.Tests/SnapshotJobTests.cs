/*
 * Exercises snapshot jobs end to end: each test creates a disk through the shared console, drives
 * a node action or tree entry and its dialog, then polls the backend until the expected change
 * appears. Snapshots asks the snapshot service directly rather than the UI, so the checks hold
 * whatever the tree shows. Snapshot strings together opening the create dialog, entering the name
 * and waiting for the service to list it. It returns the disk control, whose tree later steps use
 * to pick snapshots by name for rename, delete, restore, connect and vault actions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using SDManagedInterfaces;
using SnapDriveSnapIn;
using Xunit;

namespace SnapIn.Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, so the disks and dialogs they drive
    /// through the single SnapInConsole passed to the constructor do not interleave.
    /// </summary>
    [Collection("console")]
    public class SnapshotJobTests
    {
        readonly SnapInConsole c;

        public SnapshotJobTests(SnapInConsole console)
        {
            c = console;
        }

        /// <summary>
        /// Lists the snapshot names the backend holds for a mount point; the used, total and
        /// reserved figures from the same call are discarded.
        /// </summary>
        List<string> Snapshots(string mount)
        {
            List<SnapSVCStat3> snaps;
            ulong used, total, reserved;
            SnapShotClientFactory.CreateInstance(c.Backend).channel.EnumSnapShot2(mount, out snaps, out used, out total, out reserved);
            return snaps.Select(s => s.snapName).ToList();
        }

        /// <summary>Creates a snapshot of the disk through its node's action and the snapshot dialog.</summary>
        SnapDriveDiskRootCtrl Snapshot(VDInfo disk, string name)
        {
            var node = c.RefreshedDisk(disk.szDiskSerialNum);
            var ctrl = c.Show<SnapDriveDiskRootCtrl>(node);
            var form = c.Open<SnapCreateForm>(node, ActionItemConstants.actionCreateSnapshot);
            c.Ui(() =>
            {
                SnapInConsole.Get<TextEdit>(form, "SnapNameTextBox").Text = name;
                SnapInConsole.Get<SimpleButton>(form, "OKButton").PerformClick();
            });
            // Returning only once the backend lists the name means callers can pick the snapshot
            // from the disk tree straight away.
            c.WaitFor(() => Snapshots(disk.MountPoints).Contains(name), false);
            c.Idle(node);
            return ctrl;
        }

        /// <summary>
        /// Each test that acts on a snapshot selects it by name from this tree of the disk control.
        /// </summary>
        static TreeList Tree(SnapDriveDiskRootCtrl ctrl)
        {
            return SnapInConsole.Get<TreeList>(ctrl, "DiskTreeList");
        }

        [Fact]
        public void CreateListRenameAndDeleteSnapshots()
        {
            VDInfo disk = c.NewDisk("lun14", "X:");
            var ctrl = Snapshot(disk, "snap14");
            c.Choose(Tree(ctrl), "snap14", ActionItemConstants.actionRenameSnapshot);
            var rename = c.Form<SnapRenameForm>();
            c.Ui(() =>
            {
                SnapInConsole.Get<TextEdit>(rename, "newNameText").Text = "snap14b";
                SnapInConsole.Get<SimpleButton>(rename, "renameButton").PerformClick();
            });
            // Both conditions are required, so a snapshot that appears under the new name while
            // the old one remains does not pass.
            c.WaitFor(() => Snapshots(disk.MountPoints).Contains("snap14b") && !Snapshots(disk.MountPoints).Contains("snap14"), false);
            // The disk node is looked up again by serial number here, not taken from the earlier
            // Snapshot call.
            c.Idle(c.DiskNode(disk.szDiskSerialNum));

            c.Choose(Tree(ctrl), "snap14b", ActionItemConstants.actionDeleteSnapshot);
            c.Accept(c.Form<SnapDeleteConfirmForm>());
            // The delete counts as done only once the backend stops listing the renamed snapshot.
            c.WaitFor(() => !Snapshots(disk.MountPoints).Contains("snap14b"), false);
        }

        [Fact]
        public void AnEmptySnapshotNameKeepsTheDialogOpenForTheName()
        {
            VDInfo disk = c.NewDisk("lun14e", "J:");
            var node = c.RefreshedDisk(disk.szDiskSerialNum);
            c.Show<SnapDriveDiskRootCtrl>(node);
            var form = c.Open<SnapCreateForm>(node, ActionItemConstants.actionCreateSnapshot);
            var name = SnapInConsole.Get<TextEdit>(form, "SnapNameTextBox");
            var ok = SnapInConsole.Get<SimpleButton>(form, "OKButton");
            // OK is clicked while the name field is still empty; the dialog must show the no-entry
            // message on that field and stay visible, and the same dialog must then accept a name.
            c.Ui(() => ok.PerformClick());
            Assert.Equal(SDManagedResources.SDResourceAccessor.GetString(SDManagedResources.MessageConstants.IDS_DLG_ERR_SNAPNAME_NOENTRY),
                c.Ui(() => SnapInConsole.Get<ErrorProvider>(form, "ErrorProvider").GetError(name)));
            Assert.True(c.Ui(() => form.Visible));
            c.Ui(() =>
            {
                name.Text = "snap14e";
                ok.PerformClick();
            });
            c.WaitFor(() => Snapshots(disk.MountPoints).Contains("snap14e"), false);
            c.Idle(node);
        }

        [Fact]
        public void RestoreADiskFromASnapshotAndConnectToASnapshot()
        {
            VDInfo disk = c.NewDisk("lun14r", "Y:");
            var ctrl = Snapshot(disk, "snap14r");
            VDInfo grown;
            // The LUN is expanded after the snapshot was taken, so the disk no longer matches the
            // snapshot when the restore runs.
            c.Luns.ExpandVirtualDisk(new VDExpandParam { filername = "filer1", filerpath = "/vol/vol1/lun14r", uiDskExpSize = 1024 }, out grown);
            c.Choose(Tree(ctrl), "snap14r", ActionItemConstants.actionRestoreSnapshot);
            c.Accept(c.Form<RestoreSnapActionConfirmForm>());
            // Single throws if the serial number matches no disk or several, so the wait also
            // requires exactly one disk with that serial.
            c.WaitFor(() => c.ServiceDisks().Single(d => d.szDiskSerialNum == disk.szDiskSerialNum).uiDiskSize == 1024, false);

            c.Idle(c.DiskNode(disk.szDiskSerialNum));
            c.Choose(Tree(ctrl), "snap14r", ActionItemConstants.actionConnectSnapshot);
            var wizard = c.Form<ConnectDiskWizard>();
            // The connect wizard's pages are passed in this order before finishing on drive Z:.
            c.Page<DiskWizWelcomePage>(wizard);
            c.Next<CreateDiskWizDiskTypePage>(wizard);
            c.Next<ConnectDiskWizPathPage>(wizard);
            c.FinishDiskWizard(wizard, "Z:");
            var clone = c.WaitFor(() => c.ServiceDisks().FirstOrDefault(d => d.MountPoints.StartsWith("Z:")), false);
            // The disk connected from the snapshot must have a filer path under the snapshot's
            // .snapshot directory.
            Assert.Contains(".snapshot/snap14r/", clone.szFilerDiskPath);
        }

        [Fact]
        public void SnapMirrorUpdateAndSnapVaultUpdate()
        {
            VDInfo mirrored = c.NewDisk("lun15m", "G:");
            c.Idle(c.RefreshedDisk(mirrored.szDiskSerialNum));
            // Names starting with "snapmirror." that already exist are recorded, so only a
            // snapshot created by the update satisfies the wait.
            var before = Snapshots(mirrored.MountPoints).Where(n => n.StartsWith("snapmirror.")).ToList();
            c.Trigger(c.DiskNode(mirrored.szDiskSerialNum), ActionItemConstants.actionUpdateSnapMirror);
            c.WaitFor(() => Snapshots(mirrored.MountPoints).Any(n => n.StartsWith("snapmirror.") && !before.Contains(n)), false);

            // The vault check uses a second disk created with the extra "vol2" argument.
            VDInfo vaulted = c.NewDisk("lun15v", "H:", "vol2");
            var ctrl = Snapshot(vaulted, "snap15");
            c.Choose(Tree(ctrl), "snap15", ActionItemConstants.actionSnapVaultUpdate);
            c.WaitFor(() =>
            {
                List<SnapSVCStat3> secondary;
                ulong used, total, reserved;
                // Success is judged on the vault service's secondary snapshot list, which must
                // come to contain snap15.
                SnapVaultClientFactory.CreateInstance(c.Backend).channel.EnumSnapvaultSecondarySnapShot(vaulted.MountPoints, out secondary, out used, out total, out reserved);
                return secondary.Any(s => s.snapName == "snap15");
            }, false);
        }
    }
}
