/*
 * Drives the SnapDrive snap-in's Disks view through its wizards, forms and actions with the shared
 * SnapInConsole, and checks each outcome both in the backend service's disk list and in the tree
 * nodes or rows the console shows. Most tests make their own LUN under /vol/vol1 on filer1 with
 * NewDisk and a drive letter or mount path, and each uses a LUN name no other test uses. Form
 * controls are found by name through SnapInConsole.Get, and most reads and clicks go through c.Ui.
 * Service-side results are waited on with WaitFor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using SDManagedInterfaces;
using SnapDriveSnapIn;
using Xunit;

namespace SnapIn.Tests
{
    /// <summary>
    /// The console collection gives these tests one shared SnapInConsole, so they run one after
    /// another against the same window and backend.
    /// </summary>
    [Collection("console")]
    public class DiskJobTests
    {
        readonly SnapInConsole c;

        public DiskJobTests(SnapInConsole console)
        {
            c = console;
        }

        [Fact]
        public void DisksListTheServersDisksAndRefresh()
        {
            // The view is shown before the disk exists; the disk's node is then found through
            // RefreshedDisk, and its display name should begin with the letter given to NewDisk.
            c.Show<SnapDriveDiskRootCtrl>(c.Disks);
            VDInfo disk = c.NewDisk("lun03", "L:");
            Assert.StartsWith("L:", c.RefreshedDisk(disk.szDiskSerialNum).DisplayName);
        }

        [Fact]
        public void CreateADiskWithTheWizard()
        {
            // The serial number of the new disk is not known until it exists, so it is looked up
            // in the service by its filer path.
            var wizard = c.CreateDisk("lun04");
            c.FinishDiskWizard(wizard, "M:");

            var created = c.WaitFor(() => c.ServiceDisks().FirstOrDefault(d => d.szFilerDiskPath == "/vol/vol1/lun04"), false);
            Assert.StartsWith("M:", c.DiskNode(created.szDiskSerialNum).DisplayName);
            AssertRowAsRefreshed(created.szDiskSerialNum);
        }

        /// <summary>
        /// The Disks view's row of the disk, as an operation left it, holds in every column what
        /// a refresh of the list shows there.
        /// </summary>
        void AssertRowAsRefreshed(string serial)
        {
            // The tree is taken from whatever control the window shows, so the Disks view must be
            // the shown one when this runs.
            var tree = SnapInConsole.Get<TreeList>(c.Ui(() => c.Window.ShownView.Control), "DiskTreeList");
            // Reads, for the node whose VDInfo tag has this serial, every column as name=text;
            // Single fails if the disk has no row or more than one.
            System.Func<List<string>> row = () => c.Ui(() => tree.Nodes.Cast<TreeListNode>().Where(n => ((VDInfo)n.Tag).szDiskSerialNum == serial)
                .Select(n => tree.Columns.Cast<TreeListColumn>().Select(col => col.Name + "=" + n.GetDisplayText(col)).ToList()).Single());
            // The row is read before and after a refresh, and both lists must match column by
            // column.
            List<string> shown = row();
            c.RefreshedDisk(serial);
            Assert.Equal(row(), shown);
        }

        [Fact]
        public void ConnectADiskWithTheWizard()
        {
            VDInfo disk = c.NewDisk("lun05", "K:");
            // Only the connection is removed on the backend; the LUN stays on the filer for the
            // connect wizard to find.
            c.Luns.DeleteConnectionToVirtualDiskUsingFilerNameAndPath("filer1", "/vol/vol1/lun05", true);
            c.Show<SnapDriveDiskRootCtrl>(c.Disks);
            // The action is found by its localized menu text rather than by an action constant.
            var wizard = c.Open<ConnectDiskWizard>(c.Disks, SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_CONNECT_73"));
            // Pages are stepped through in order: welcome, disk type, then the path page, from
            // which the filer browser opens.
            c.Page<DiskWizWelcomePage>(wizard);
            c.Next<CreateDiskWizDiskTypePage>(wizard);
            var browser = c.Browse(c.Next<ConnectDiskWizPathPage>(wizard));
            // vol1 is expanded so that lun05 is in the tree to be clicked.
            var volume = c.Click(browser.filerBrowserTreeView1, "vol1");
            c.Ui(() => volume.Expanded = true);
            c.Click(browser.filerBrowserTreeView1, "lun05");
            c.FinishDiskWizard(wizard, "K:");

            var connected = c.WaitFor(() => c.ServiceDisks().FirstOrDefault(d => d.szFilerDiskPath == "/vol/vol1/lun05"), false);
            // Connecting the same LUN gives back the serial number it had before.
            Assert.Equal(disk.szDiskSerialNum, connected.szDiskSerialNum);
            Assert.StartsWith("K:", c.DiskNode(connected.szDiskSerialNum).DisplayName);
        }

        [Fact]
        public void DisconnectAndForceDisconnectDisks()
        {
            VDInfo first = c.NewDisk("lun06a", "N:"), second = c.NewDisk("lun06b", "O:");
            c.Show<SnapDriveDiskRootCtrl>(c.RefreshedDisk(first.szDiskSerialNum));
            // Disconnect must take the first disk off the service's list; force disconnect then
            // does the same for the second.
            c.Confirm<DiskDisconnectConfirmForm>(c.DiskNode(first.szDiskSerialNum), ActionItemConstants.actionDisconnectDisk);
            c.WaitFor(() => !c.ServiceDisks().Any(d => d.szDiskSerialNum == first.szDiskSerialNum), false);
            c.Confirm<DiskForceDeleteConfirmForm>(c.DiskNode(second.szDiskSerialNum), ActionItemConstants.actionForceDisconnectDisk);
            c.WaitFor(() => !c.ServiceDisks().Any(d => d.szDiskSerialNum == second.szDiskSerialNum), false);
            // Both nodes must also leave the Disks tree.
            c.WaitFor(() => !c.Disks.Children.OfType<SnapDriveDiskNode>().Any(n => n.virtualDisk.szFilerDiskPath.StartsWith("/vol/vol1/lun06")));
            List<SDManagedInterfaces.FileInfo> luns;
            // Both LUNs are still on the filer after disconnecting, whereas DeleteADisk expects
            // its LUN to be gone.
            c.Luns.GetFileList("filer1", "vol1", "/vol/vol1", out luns);
            Assert.Equal(2, luns.Count(l => l.name.StartsWith("lun06")));
        }

        [Fact]
        public void DeleteADisk()
        {
            VDInfo disk = c.NewDisk("lun07", "P:");
            c.Confirm<DiskDeleteConfirmForm>(c.RefreshedDisk(disk.szDiskSerialNum), ActionItemConstants.actionDeleteDisk);
            c.WaitFor(() => !c.ServiceDisks().Any(d => d.szDiskSerialNum == disk.szDiskSerialNum), false);
            List<SDManagedInterfaces.FileInfo> luns;
            c.Luns.GetFileList("filer1", "vol1", "/vol/vol1", out luns);
            Assert.DoesNotContain(luns, l => l.name == "lun07");
        }

        [Fact]
        public void ExpandAndShrinkADisk()
        {
            VDInfo disk = c.NewDisk("lun08", "Q:");
            c.Show<SnapDriveDiskRootCtrl>(c.Disks);
            // Expanding to 3 in the second unit gives a service size of 3072, and shrinking to 2
            // gives 2048: 1024 per unit.
            Resize(c.RefreshedDisk(disk.szDiskSerialNum), ActionItemConstants.actionExpandDisk, 3);
            c.WaitFor(() => c.ServiceDisks().Single(d => d.szDiskSerialNum == disk.szDiskSerialNum).uiDiskSize == 3072, false);
            // The row is compared only after Idle on the Disks node, then against a refresh of the
            // same row.
            c.Idle(c.Disks);
            AssertRowAsRefreshed(disk.szDiskSerialNum);
            Resize(c.DiskNode(disk.szDiskSerialNum), ActionItemConstants.actionShrinkDisk, 2);
            c.WaitFor(() => c.ServiceDisks().Single(d => d.szDiskSerialNum == disk.szDiskSerialNum).uiDiskSize == 2048, false);
        }

        /// <summary>
        /// Sets the unit combo to its second entry and the size spin to the given amount, then
        /// presses OK on the form the action opened.
        /// </summary>
        void Resize(SnapDriveDiskNode node, string action, decimal gigabytes)
        {
            var form = c.Open<ExpandDiskForm2>(node, action);
            c.Ui(() =>
            {
                SnapInConsole.Get<ComboBoxEdit>(form, "DataUnitCombo").SelectedIndex = 1;
                SnapInConsole.Get<SpinEdit>(form, "DiskReSizeSpinEdit").Value = gigabytes;
                SnapInConsole.Get<SimpleButton>(form, "OkButton").PerformClick();
            });
        }

        [Fact]
        public void ChangeTheDriveLetterOfADisk()
        {
            VDInfo disk = c.NewDisk("lun09", "R:");
            var paths = c.Open<ChangeDriveLetterPathForm>(c.RefreshedDisk(disk.szDiskSerialNum), ActionItemConstants.actionChangeDriveLetterAndPath);
            // changeButton opens AddDriveLetterPathForm, where S: is picked in place of R:.
            c.Press(paths, "changeButton");
            var letter = c.Form<AddDriveLetterPathForm>();
            c.Ui(() =>
            {
                SnapInConsole.Get<ComboBoxEdit>(letter, "driveLetterCombo").SelectedItem = "S:";
                SnapInConsole.Get<SimpleButton>(letter, "okButton").PerformClick();
            });
            // Both the service's mount points and the node's display name are waited on until they
            // show S:.
            c.WaitFor(() => c.ServiceDisks().Single(d => d.szDiskSerialNum == disk.szDiskSerialNum).MountPoints.StartsWith("S:"), false);
            c.WaitFor(() => c.DiskNode(disk.szDiskSerialNum).DisplayName.StartsWith("S:"));

            // The new letter is removed again in the same session.
            c.Press(c.Open<ChangeDriveLetterPathForm>(c.DiskNode(disk.szDiskSerialNum), ActionItemConstants.actionChangeDriveLetterAndPath), "removeButton");
            // After removal the service reports its mount points as an empty string.
            c.WaitFor(() => c.ServiceDisks().Single(d => d.szDiskSerialNum == disk.szDiskSerialNum).MountPoints == "", false);
            c.WaitFor(() => !c.DiskNode(disk.szDiskSerialNum).DisplayName.Contains("S:"));
        }

        [Fact]
        public void AddAndRemoveInitiatorsOfADisk()
        {
            VDInfo disk = c.NewDisk("lun10", "T:");
            var page = c.Open<PortsManagementPage>(c.RefreshedDisk(disk.szDiskSerialNum), ActionItemConstants.actionAddRemoveInitiator);
            // One entry whose text starts with iqn. and the console's FC port are ticked; the wait
            // below expects exactly one path afterwards, and it must be iSCSI.
            var list = SnapInConsole.Get<CheckedListBoxControl>(page, "InitiatorsCheckListBox");
            c.Tick(list, "iqn.");
            c.Tick(list, SnapInConsole.FcPort);
            c.Ui(() => SnapInConsole.Get<SimpleButton>(page, "OKButton").PerformClick());
            c.WaitFor(() =>
            {
                List<VDPathInfo> paths;
                PathManagementClientFactory.CreateInstance(c.Backend).channel.EnumeratePaths("localhost", disk.szDiskSerialNum, out paths);
                return paths.Count == 1 && paths[0].initiatorType == M_EInitiatorType.eInitiatorType_ISCSI;
            }, false);
            c.Luns.DeleteVirtualDiskUsingFilerNameAndPath("filer1", "/vol/vol1/lun10", true);
        }

        [Fact]
        public void StartAndStopSpaceReclamation()
        {
            VDInfo disk = c.NewDisk("lun11", "U:");
            var form = c.Open<NTFSHolePunchNotificationForm>(c.RefreshedDisk(disk.szDiskSerialNum), ActionItemConstants.actionStartSpaceReclaimer);
            c.Ui(() => SnapInConsole.Get<SimpleButton>(form, "startButton").PerformClick());
            // Reclamation is null until the service reports a job for this serial; start must
            // bring it to running and the stop action to stopped.
            c.WaitFor(() => Reclamation(disk) == M_EHolePunchStatus.HOLE_PUNCHING_OP_RUNNING, false);
            c.Trigger(c.DiskNode(disk.szDiskSerialNum), ActionItemConstants.actionStopSpaceReclaimer);
            c.WaitFor(() => Reclamation(disk) == M_EHolePunchStatus.HOLE_PUNCHING_OP_STOPPED, false);
        }

        M_EHolePunchStatus? Reclamation(VDInfo disk)
        {
            List<M_HolePunchDriveInfo> jobs;
            c.Luns.GetNTFSHolePunchProgress(out jobs);
            // Casting to the nullable status makes FirstOrDefault give null, not the enum's zero
            // value, when no job has this serial.
            return jobs.Where(j => j.lpszSerialNumber == disk.szDiskSerialNum).Select(j => (M_EHolePunchStatus?)j.ePunchStatus).FirstOrDefault();
        }

        [Fact]
        public void ARefusedOperationShowsItsErrorToCopyAndDismiss()
        {
            // The second disk is mounted in a folder on the first disk's drive, so disconnecting
            // the first is refused with a "holds the mount point" error.
            VDInfo outer = c.NewDisk("lun19a", "E:");
            c.NewDisk("lun19b", @"E:\mnt\b");
            var node = c.RefreshedDisk(outer.szDiskSerialNum);
            var ctrl = c.Show<SnapDriveDiskRootCtrl>(node);
            c.Confirm<DiskDisconnectConfirmForm>(node, ActionItemConstants.actionDisconnectDisk);
            var status = ctrl.OPStatusControl;
            var page = SnapInConsole.Get<DevExpress.XtraTab.XtraTabPage>(ctrl, "OperationStatusPage");
            // The error shows on the operation status tab; its text is waited for through what
            // CopyToClipBoard returns.
            c.WaitFor(() => page.PageVisible && status.CopyToClipBoard().Contains("holds the mount point"));
            c.Ui(() =>
            {
                // The clipboard is cleared first, so the later read can only see what the copy
                // button put there.
                Clipboard.Clear();
                SnapInConsole.Get<SimpleButton>(status, "copy2ClipboardBtn").PerformClick();
            });
            Assert.Contains("holds the mount point", c.Ui(() => Clipboard.GetText()));
            c.Ui(() => SnapInConsole.Get<SimpleButton>(status, "CloseButton").PerformClick());
            // Close hides the status page, and the refused disk is still in the service's list.
            Assert.False(c.Ui(() => page.PageVisible));
            Assert.Contains(c.ServiceDisks(), d => d.szDiskSerialNum == outer.szDiskSerialNum);
        }
    }
}
