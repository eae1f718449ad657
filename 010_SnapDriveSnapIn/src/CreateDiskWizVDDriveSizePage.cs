/*
 * Collects where a new or connected disk will appear on the host and, for a new disk, how big it
 * is, then checks the entries and stores them in the wizard's create or connect parameters. The
 * constructor uses the owning wizard's type to pick which info object all other members read and
 * write, and SysInfo and SharedDisk follow that choice. Each time the page is shown, OnSetActive
 * refills the letter list from the host's used-drive mask and shows the size limits. The
 * ValidateStep handler checks the entries and writes szDrvLet and uiDskSize, and OnNext and
 * OnPrevious pick the neighbouring page from the disk and cluster settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Drive letter and size step of the create and connect disk wizards. The drive letter (or a
    /// mount point path) goes to szDrvLet; a new disk also gets its size, in MB, within the limits
    /// the storage system gave for the chosen path. A connected disk keeps its size.
    /// </summary>
    public class CreateDiskWizVDDriveSizePage : WizardPageBase
    {
        /// <summary>
        /// Order matters: MBInUnit turns the selected index into a power of 1024, so MB, GB and TB
        /// must stay at indexes 0, 1 and 2.
        /// </summary>
        private static readonly string[] units = { "MB", "GB", "TB" };

        /// <summary>
        /// Set in the constructor and picks which of the two info fields below is in use; the field
        /// for the other wizard stays null.
        /// </summary>
        private DiskWizardType diskWizardType;
        private DiskCreateInfo diskCreateInfo;
        private DiskConnectInfo diskConnectInfo;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private ComboBoxEdit DriveLetterComboBox;
        private SpinEdit DiskSizeSpinEdit;
        private ComboBoxEdit UnitComboBox;
        private LabelControl SizeLimitsLabel;
        private DXErrorProvider ErrorProvider;
        private IContainer components;

        public CreateDiskWizVDDriveSizePage(WizardFormBase wiz)
            : base(wiz)
        {
            // Only the create wizard and the connect wizard are handled, and the page works on the
            // info object the chosen wizard holds.
            if (wiz is CreateDiskWizard)
            {
                diskCreateInfo = ((CreateDiskWizard)wiz).diskCreateInfo;
                diskWizardType = DiskWizardType.CreateDisk;
            }
            else if (wiz is ConnectDiskWizard)
            {
                diskConnectInfo = ((ConnectDiskWizard)wiz).diskConnectInfo;
                diskWizardType = DiskWizardType.ConnectDisk;
            }
            InitializeComponent();
            LayOut = PageLayOut.Interior;
            // The page is registered under the create wizard's name for this step even when it
            // runs in the connect wizard.
            Name = CreateDiskWizard.szCreateDiskDriveSizePage;
        }

        private VDSysInfoBuffer SysInfo
        {
            get { return diskWizardType == DiskWizardType.CreateDisk ? diskCreateInfo.vdsysinfobuffer : diskConnectInfo.vdsysinfobuffer; }
        }

        private bool SharedDisk
        {
            get { return diskWizardType == DiskWizardType.CreateDisk ? diskCreateInfo.vdcreateParam.bSharedDiskType : diskConnectInfo.vdconnectParam.bSharedDiskType; }
        }

        /// <summary>
        /// Multiplier from the chosen unit to MB: index 0 gives 1, index 1 (GB) gives 1024 and
        /// index 2 (TB) gives 1048576. A missing selection (-1) is clamped to 0 and counts as MB.
        /// </summary>
        private ulong MBInUnit
        {
            get { return 1UL << (10 * Math.Max(0, UnitComboBox.SelectedIndex)); }
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            Wizard.Title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTD_14");
            Wizard.SubTitle = diskWizardType == DiskWizardType.CreateDisk
                ? "Select a drive letter or mount point for the disk and enter its size."
                : "Select a drive letter or mount point for the disk.";
            // Refilled on every visit so letters taken since the last visit drop out, while the
            // typed or chosen entry is kept.
            FillDriveLetters();
            if (diskWizardType == DiskWizardType.CreateDisk)
            {
                VDCreateInfo limits = diskCreateInfo.vdcreateInfo;
                DiskSizeSpinEdit.Enabled = true;
                UnitComboBox.Enabled = true;
                SizeLimitsLabel.Text = "Minimum size: " + DiskSizeFormatter.FormatDiskSize(limits.uiMinDiskSize)
                    + "\nMaximum size that still allows snapshots: " + DiskSizeFormatter.FormatDiskSize(limits.uiMaxSnapDiskSize)
                    + "\nMaximum size: " + DiskSizeFormatter.FormatDiskSize(limits.uiMaxNoSnapDiskSize);
                // A new path brings new limits, so the size starts again from the smallest one.
                if (diskCreateInfo.pbDrvSizeParamChange || diskCreateInfo.vdcreateParam.uiDskSize == 0)
                {
                    UnitComboBox.SelectedIndex = 0;
                    // At least 1, so a zero minimum still starts from a size that validation
                    // accepts, since validation refuses 0.
                    DiskSizeSpinEdit.Value = Math.Max(limits.uiMinDiskSize, 1);
                    // Cleared so a later visit with the same path keeps the size the user entered.
                    diskCreateInfo.pbDrvSizeParamChange = false;
                }
            }
            else
            {
                // A connected disk's size is shown in MB and locked, and validation copies it
                // unchanged.
                UnitComboBox.SelectedIndex = 0;
                DiskSizeSpinEdit.Value = diskConnectInfo.vdconnectInfo.uiDskSize;
                DiskSizeSpinEdit.Enabled = false;
                UnitComboBox.Enabled = false;
                SizeLimitsLabel.Text = "The disk keeps its size: " + DiskSizeFormatter.FormatDiskSize(diskConnectInfo.vdconnectInfo.uiDskSize);
            }
            DriveLetterComboBox.Focus();
        }

        /// <summary>
        /// Offers the letters C to Z that no drive of this host uses (dwDrives has bit 0 for A).
        /// </summary>
        private void FillDriveLetters()
        {
            // Kept so that a typed mount point or a chosen letter survives the refill.
            string current = DriveLetterComboBox.Text;
            DriveLetterComboBox.Properties.Items.Clear();
            VDSysInfo node = null;
            // Takes the first node, then any node whose name matches this server's host name
            // ignoring case. The last match wins, and a node list with no match falls back to the
            // first node.
            foreach (VDSysInfo n in SysInfo.Buffer)
            {
                if (node == null || String.Compare(n.szNodeName, Wizard.SDServer.HostName, true) == 0)
                    node = n;
            }
            // With no node information the mask is 0, so every letter from C to Z is offered.
            uint drives = node == null ? 0 : node.dwDrives;
            // Bit 2 is C and bit 25 is Z, and a set bit marks a used letter. With bits 2 and 3
            // set, C and D are skipped and the list starts at E:\.
            for (int bit = 2; bit < 26; bit++)
            {
                if ((drives & (1u << bit)) == 0)
                {
                    DriveLetterComboBox.Properties.Items.Add(((char)('A' + bit)).ToString() + ":\\");
                }
            }
            if (current.Length > 0)
                DriveLetterComboBox.Text = current;
            else if (DriveLetterComboBox.Properties.Items.Count > 0)
                DriveLetterComboBox.SelectedIndex = 0;
        }

        private void UnitComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // MB takes whole numbers only, while the larger units allow two decimals, such as 1.5
            // GB.
            DiskSizeSpinEdit.DecimalPlaces = UnitComboBox.SelectedIndex == 0 ? 0 : 2;
        }

        private void DriveSizePage_ValidateStep(object sender, CancelEventArgs e)
        {
            // Earlier errors are cleared first so a corrected field loses its mark.
            ErrorProvider.SetError(DriveLetterComboBox, "");
            ErrorProvider.SetError(DiskSizeSpinEdit, "");
            string mount = DriveLetterComboBox.Text.Trim();
            // A drive letter is stored as its letter only, a mount point with a trailing backslash;
            // an empty box leaves the disk without either.
            string szDrvLet = mount.Length == 0 ? null : DiskCreateInfo.AddSlashesInMountPoint(mount);
            // The converted value must start with a letter, and if it is longer than one character
            // it must start with that letter, a colon and a backslash. A bare letter passes; a
            // relative path is refused.
            if (szDrvLet != null && (!Char.IsLetter(szDrvLet[0]) || (szDrvLet.Length > 1 && !szDrvLet.StartsWith(szDrvLet[0] + ":\\"))))
            {
                ErrorProvider.SetError(DriveLetterComboBox, "Enter a drive letter or a mount point path such as C:\\mnt\\disk1.", ErrorType.Critical);
                e.Cancel = true;
                return;
            }
            // A connected disk only takes the location, and its size is copied from the disk
            // itself.
            if (diskWizardType == DiskWizardType.ConnectDisk)
            {
                diskConnectInfo.vdconnectParam.szDrvLet = szDrvLet;
                diskConnectInfo.vdconnectParam.uiDskSize = diskConnectInfo.vdconnectInfo.uiDskSize;
                return;
            }
            VDCreateInfo limits = diskCreateInfo.vdcreateInfo;
            // Converts to MB and rounds to a whole number: 1.5 GB gives 1.5 × 1024 = 1536 MB and 2
            // TB gives 2097152 MB. Math.Round on a decimal rounds a half to the even neighbour.
            ulong sizeInMB = (ulong)Math.Round(DiskSizeSpinEdit.Value * MBInUnit);
            // A maximum of 0 is treated as no upper limit.
            ulong max = limits.uiMaxNoSnapDiskSize > 0 ? limits.uiMaxNoSnapDiskSize : ulong.MaxValue;
            // Zero is refused even when the minimum is 0; the maximum that still allows snapshots
            // is only shown and is not enforced here.
            if (sizeInMB == 0 || sizeInMB < limits.uiMinDiskSize || sizeInMB > max)
            {
                ErrorProvider.SetError(DiskSizeSpinEdit, "Enter a size between " + DiskSizeFormatter.FormatDiskSize(limits.uiMinDiskSize)
                    + " and " + DiskSizeFormatter.FormatDiskSize(limits.uiMaxNoSnapDiskSize) + ".", ErrorType.Critical);
                e.Cancel = true;
                return;
            }
            // Nothing is stored unless both checks pass, so a cancelled step leaves the earlier
            // parameters in place.
            diskCreateInfo.vdcreateParam.szDrvLet = szDrvLet;
            diskCreateInfo.vdcreateParam.uiDskSize = sizeInMB;
        }

        protected override void OnNext(string stepName)
        {
            try
            {
                VDSysInfoBuffer sysinfo = SysInfo;
                if (diskWizardType == DiskWizardType.CreateDisk)
                {
                    VDCreateInfo ci = diskCreateInfo.vdcreateInfo;
                    // The volume settings page is shown when it has something to report; its Back
                    // goes to this page and the initiator pages test the same condition.
                    if (ci.bSnapSched || ci.dwCreateUnicode == 0 || ci.dwConvertUnicode == 0 || ci.dwNosnapdir == 1)
                        stepName = CreateDiskWizard.szCreateDiskSnapSchedPage;
                    else if (!SharedDisk && diskCreateInfo.bPassthrougDiskProvisioningEnabled)
                        stepName = CreateDiskWizard.szCreateDiskHyperVParentLocalInitiatorsPage;
                    else if (sysinfo.ulNumNodes == 1 || !SharedDisk)
                        stepName = CreateDiskWizard.szCreateDiskInitiatorsPage;
                    else
                        stepName = CreateDiskWizard.szCreateDiskTwoNodeInitiatorsPage;
                }
                else
                {
                    if (!SharedDisk && diskConnectInfo.bPassthrougDiskProvisioningEnabled)
                        stepName = ConnectDiskWizard.szConnectDiskHyperVParentLocalInitiatorsPage;
                    else if (sysinfo.ulNumNodes == 1 || !SharedDisk)
                        stepName = ConnectDiskWizard.szConnectDiskInitiatorsPage;
                    else
                        stepName = ConnectDiskWizard.szConnectDiskTwoNodeInitiatorsPage;
                }
            }
            catch (Exception ex)
            {
                // A failure is reported, and the finally block still moves on with the step name
                // as it stood.
                XtraMessageBox.Show(ex.Message);
            }
            finally
            {
                base.OnNext(stepName);
            }
        }

        protected override void OnPrevious(string szStepName)
        {
            // Back goes to the cluster properties page only for a shared disk on a cluster system
            // and to the path page otherwise; the incoming name is ignored.
            bool cluster = SharedDisk && SysInfo.bClusterSystem;
            if (diskWizardType == DiskWizardType.CreateDisk)
                szStepName = cluster ? CreateDiskWizard.szCreateDiskWizClusterPropPage : CreateDiskWizard.szCreateDiskWizPathPage;
            else
                szStepName = cluster ? ConnectDiskWizard.szConnectDiskWizClusterPropPage : ConnectDiskWizard.szConnectDiskWizPathPage;
            base.OnPrevious(szStepName);
        }

        protected override void Dispose(bool disposing)
        {
            // The error provider was created in components, so disposing the container releases it
            // too.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The unit box's SelectedIndex is set before its handler is attached, so building the page
        /// does not run the handler. ValidateStep is hooked last.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.labelControl1 = new LabelControl();
            this.labelControl2 = new LabelControl();
            this.DriveLetterComboBox = new ComboBoxEdit();
            this.DiskSizeSpinEdit = new SpinEdit();
            this.UnitComboBox = new ComboBoxEdit();
            this.SizeLimitsLabel = new LabelControl();
            this.ErrorProvider = new DXErrorProvider(this.components);
            this.SuspendLayout();
            this.labelControl1.Location = new Point(16, 18);
            this.labelControl1.Size = new Size(180, 18);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "Drive letter or mount point:";
            this.DriveLetterComboBox.Location = new Point(200, 16);
            this.DriveLetterComboBox.Size = new Size(200, 20);
            this.DriveLetterComboBox.Name = "DriveLetterComboBox";
            this.DriveLetterComboBox.TabIndex = 0;
            this.labelControl2.Location = new Point(16, 52);
            this.labelControl2.Size = new Size(180, 18);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Text = "Disk size:";
            this.DiskSizeSpinEdit.Location = new Point(200, 50);
            this.DiskSizeSpinEdit.Size = new Size(120, 20);
            this.DiskSizeSpinEdit.Minimum = 0;
            this.DiskSizeSpinEdit.Name = "DiskSizeSpinEdit";
            this.DiskSizeSpinEdit.TabIndex = 1;
            this.UnitComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.UnitComboBox.Location = new Point(328, 50);
            this.UnitComboBox.Size = new Size(72, 20);
            this.UnitComboBox.Name = "UnitComboBox";
            this.UnitComboBox.TabIndex = 2;
            foreach (string unit in units)
            {
                this.UnitComboBox.Properties.Items.Add(unit);
            }
            this.UnitComboBox.SelectedIndex = 0;
            this.UnitComboBox.SelectedIndexChanged += new EventHandler(this.UnitComboBox_SelectedIndexChanged);
            this.SizeLimitsLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
            this.SizeLimitsLabel.Location = new Point(16, 90);
            this.SizeLimitsLabel.Size = new Size(500, 60);
            this.SizeLimitsLabel.Name = "SizeLimitsLabel";
            this.ErrorProvider.ContainerControl = this;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.DriveLetterComboBox);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.DiskSizeSpinEdit);
            this.Controls.Add(this.UnitComboBox);
            this.Controls.Add(this.SizeLimitsLabel);
            this.Name = "CreateDiskWizVDDriveSizePage";
            this.Size = new Size(551, 276);
            this.ValidateStep += new CancelEventHandler(this.DriveSizePage_ValidateStep);
            this.ResumeLayout(false);
        }
    }
}
