/*
 * Lets the user choose the storage system and LUN to connect, then writes the choice into the
 * wizard's shared DiskConnectInfo. The constructor fills the name combo box. The Add button, or
 * picking a name from the list, runs AddStorageSystem, which fetches that system's volumes through
 * the LUN provisioning channel and loads them into the browser control. ValidateStep checks the
 * chosen LUN, flags a changed system or path, and stores the path and description; OnNext then
 * sends shared disks on a cluster to the cluster properties page and everything else to the drive
 * size page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
    /// LUN step of the connect disk wizard: the user names a storage system, browses its volumes
    /// and picks the LUN to connect. When the wizard connects a snapshot, the LUN is already set
    /// and is only shown.
    /// </summary>
    public class ConnectDiskWizPathPage : WizardPageBase
    {
        private DiskConnectInfo info;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private ComboBoxEdit FilerNameTextBox;
        private SimpleButton AddStorageSystemButton;
        private FilerBrowserCtrl StorageSystemExplorer;
        private LabelControl SnapshotPathLabel;
        private DXErrorProvider ErrorProvider;
        private IContainer components;

        public ConnectDiskWizPathPage(WizardFormBase wiz)
            : base(wiz)
        {
            // With CausesValidation off, clicking the wizard's Back button does not trigger the
            // Validating events of the focused control on this page.
            wiz.btnBack.CausesValidation = false;
            // The cast means this page only works inside a ConnectDiskWizard; any other wizard
            // throws InvalidCastException here.
            this.info = ((ConnectDiskWizard)wiz).diskConnectInfo;
            InitializeComponent();
            LayOut = PageLayOut.Interior;
            Name = ConnectDiskWizard.szConnectDiskWizPathPage;

            // The storage systems of the LUNs this host already has are offered first, then the
            // registered ones; each name once.
            List<string> filers = new List<string>();
            // A null Lunlist is skipped, leaving only the registered systems. Duplicates are
            // filtered with List.Contains, which compares case-sensitively.
            if (wiz.sdServer.Lunlist != null)
            {
                foreach (VDInfo vd in wiz.sdServer.Lunlist)
                {
                    if (!filers.Contains(vd.szFilerName))
                        filers.Add(vd.szFilerName);
                }
            }
            StorageSystemManager manager = StorageSystemManager.GetUniqueInstance();
            if (manager != null && manager.storageSystemList != null)
            {
                foreach (DictionaryEntry entry in manager.storageSystemList)
                {
                    StorageSystem system = (StorageSystem)entry.Value;
                    if (!filers.Contains(system.StorageSystemName))
                        filers.Add(system.StorageSystemName);
                }
            }
            foreach (string filer in filers)
            {
                FilerNameTextBox.Properties.Items.Add(filer);
            }
            // Puts the browser in LUN-selection mode and hands it this page.
            StorageSystemExplorer.InitializeControl(wiz.sdServer, ViewType.SelectLUNView, this);
        }

        /// <summary>
        /// The part of a LUN path below its volume: "/vol/vol1/qt1/lun1" and "vol1/qt1/lun1" both
        /// give "qt1/lun1".
        /// </summary>
        public static string GetLunPath(string volumePath)
        {
            // A null path gives "". After the volume prefix and leading slashes are stripped, the
            // first segment is dropped: "vol1/lun1" gives "lun1", while a bare "vol1" with no
            // slash gives "".
            string path = volumePath == null ? "" : volumePath.Trim();
            if (path.StartsWith(FilerBrowserCtrl.VOLDELIMITER))
            {
                path = path.Substring(FilerBrowserCtrl.VOLDELIMITER.Length);
            }
            path = path.TrimStart('/');
            int index = path.IndexOf('/');
            return index == -1 ? "" : path.Substring(index + 1);
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            Wizard.Title = "Provide a Storage System Name and LUN Path";
            Wizard.SubTitle = "Enter the storage system name, then select the LUN to connect.";
            bool bSnapshot = info.bConnectToSnapshot;
            SnapshotPathLabel.Visible = bSnapshot;
            FilerNameTextBox.Enabled = !bSnapshot;
            AddStorageSystemButton.Enabled = !bSnapshot;
            StorageSystemExplorer.Visible = !bSnapshot;
            if (bSnapshot)
            {
                SnapshotPathLabel.Text = "LUN in snapshot:\n" + info.vdconnectParam.filername + ":" + info.szFilerBasedPath;
                FilerNameTextBox.Text = info.vdconnectParam.filername;
            }
            else
            {
                FilerNameTextBox.Focus();
            }
        }

        private bool AddStorageSystem()
        {
            // The old error is cleared first, so a successful load leaves no stale mark.
            ErrorProvider.SetError(FilerNameTextBox, "");
            string filer = FilerNameTextBox.Text.Trim();
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The browser is emptied before the name is checked, so a failed load shows no
                // volumes rather than the previous system's.
                StorageSystemExplorer.RemoveFiler();
                if (filer.Length == 0)
                {
                    // An empty name is thrown so it reaches the same catch as channel errors and
                    // shows as an error icon.
                    throw new Exception(SDResourceAccessor.GetString(MessageConstants.IDS_FILER_NAME_NOT_VALID));
                }
                List<VolumeInfo> volumes;
                LUNProvisioningClientFactory.CreateInstance(Wizard.sdServer).channel.GetVolumeList(filer, out volumes);
                // FilerName is set only after GetVolumeList succeeds. ValidateStep compares it
                // with the text box to decide whether a reload is needed.
                StorageSystemExplorer.SetFilerName(filer);
                StorageSystemExplorer.AddFiler(filer, volumes);
                if (!FilerNameTextBox.Items.Contains(filer))
                {
                    FilerNameTextBox.Properties.Items.Add(filer);
                }
                return true;
            }
            catch (Exception ex)
            {
                SDExceptionHandler h = new SDExceptionHandler(ex);
                // Returning false lets ValidateStep cancel the step; the message is already shown
                // beside the box.
                ErrorProvider.SetError(FilerNameTextBox, h.sdResult._message, ErrorType.Critical);
                FilerNameTextBox.Focus();
                return false;
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        private void AddStorageSystemButton_Click(object sender, EventArgs e)
        {
            AddStorageSystem();
        }

        private void FilerNameTextBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 for typed text, so a typed name loads only through Add or at
            // validation.
            if (FilerNameTextBox.SelectedIndex != -1 && !info.bConnectToSnapshot)
                AddStorageSystem();
        }

        private void ConnectDiskWizPathPage_ValidateStep(object sender, CancelEventArgs e)
        {
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (info.bConnectToSnapshot)
                {
                    // In snapshot mode the preset LUN is only checked. Its path and description
                    // are not touched, and errors go to a message box because the browser is
                    // hidden.
                    info.CanConnectVirtualDisk(info.vdconnectParam.filername, info.vdconnectParam.filerpath, !info.vdconnectParam.bShared);
                    return;
                }
                // The system is reloaded only when the typed name differs, ignoring case, from the
                // loaded one. A failed reload cancels the step.
                if (String.Compare(StorageSystemExplorer.FilerName, FilerNameTextBox.Text.Trim(), true) != 0 && !AddStorageSystem())
                {
                    e.Cancel = true;
                    return;
                }
                StorageSystemExplorer.ClearLunPathError();
                StorageSystemExplorer.ValidateLunPath();
                string filer = StorageSystemExplorer.FilerName.Trim();
                string lunpath = StorageSystemExplorer.SelectedLunLocation.Trim();
                // These flags are only ever set to true here, never cleared, so returning to the
                // original values leaves them set.
                if (String.Compare(filer, info.vdconnectParam.filername, true) != 0)
                {
                    info.bFilerNameChanged = true;
                }
                if (String.Compare(lunpath, info.szFilerBasedPath, true) != 0)
                {
                    info.DrvSizeParamChange = true;
                }
                // The last argument is the inverse of bShared, as in the create wizard.
                info.CanConnectVirtualDisk(filer, lunpath, !info.vdconnectParam.bShared);
                // The path is stored only after CanConnectVirtualDisk returned without throwing.
                info.szFilerBasedPath = lunpath;
                string description;
                LUNProvisioningClientFactory.CreateInstance(Wizard.sdServer).channel.GetLunDescription(filer, lunpath, out description);
                // A null or empty description is stored as a single space.
                info.vdconnectParam.szLunDescription = String.IsNullOrEmpty(description) ? " " : description;
            }
            catch (LunPathException ex)
            {
                // A LunPathException is only logged and cancels the step; no message box or
                // SetLunPathError call follows.
                LogUtility.WriteLog("ConnectDiskWizPathPage: LunPathException " + ex.Message);
                e.Cancel = true;
            }
            catch (Exception ex)
            {
                SDExceptionHandler h = new SDExceptionHandler(ex);
                if (info.bConnectToSnapshot)
                    XtraMessageBox.Show(h.sdResult._message, ConnectDiskWizard.szConnectDiskWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                    StorageSystemExplorer.SetLunPathError(h.sdResult._message);
                e.Cancel = true;
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        protected override void OnNext(string stepName)
        {
            try
            {
                // The incoming stepName is ignored. If vdsysinfobuffer is null, the exception is
                // shown and the finally block still calls base.OnNext with the name passed in.
                if (info.vdconnectParam.bSharedDiskType && info.vdsysinfobuffer.bClusterSystem)
                    stepName = ConnectDiskWizard.szConnectDiskWizClusterPropPage;
                else
                    stepName = ConnectDiskWizard.szConnectDiskDriveSizePage;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
            }
            finally
            {
                base.OnNext(stepName);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides the layout, this wires ValidateStep and both event handlers, and registers the
        /// error provider in components so Dispose frees it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.labelControl1 = new LabelControl();
            this.labelControl2 = new LabelControl();
            this.FilerNameTextBox = new ComboBoxEdit();
            this.AddStorageSystemButton = new SimpleButton();
            this.StorageSystemExplorer = new FilerBrowserCtrl();
            this.SnapshotPathLabel = new LabelControl();
            this.ErrorProvider = new DXErrorProvider(this.components);
            this.SuspendLayout();
            this.labelControl2.Location = new Point(6, 4);
            this.labelControl2.Size = new Size(535, 16);
            this.labelControl2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Text = "Select the storage system, then the LUN to connect.";
            this.labelControl1.Location = new Point(6, 28);
            this.labelControl1.Size = new Size(140, 18);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "Storage system name:";
            this.FilerNameTextBox.Location = new Point(150, 26);
            this.FilerNameTextBox.Size = new Size(260, 20);
            this.FilerNameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.FilerNameTextBox.Name = "FilerNameTextBox";
            this.FilerNameTextBox.TabIndex = 0;
            this.FilerNameTextBox.SelectedIndexChanged += new EventHandler(this.FilerNameTextBox_SelectedIndexChanged);
            this.AddStorageSystemButton.Location = new Point(421, 25);
            this.AddStorageSystemButton.Size = new Size(120, 22);
            this.AddStorageSystemButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.AddStorageSystemButton.Name = "AddStorageSystemButton";
            this.AddStorageSystemButton.TabIndex = 1;
            this.AddStorageSystemButton.Text = "&Add";
            this.AddStorageSystemButton.Click += new EventHandler(this.AddStorageSystemButton_Click);
            this.StorageSystemExplorer.Location = new Point(0, 52);
            this.StorageSystemExplorer.Size = new Size(551, 224);
            this.StorageSystemExplorer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.StorageSystemExplorer.Name = "StorageSystemExplorer";
            this.StorageSystemExplorer.TabIndex = 2;
            this.SnapshotPathLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
            this.SnapshotPathLabel.Location = new Point(6, 60);
            this.SnapshotPathLabel.Size = new Size(535, 60);
            this.SnapshotPathLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.SnapshotPathLabel.Name = "SnapshotPathLabel";
            this.SnapshotPathLabel.Visible = false;
            this.ErrorProvider.ContainerControl = this;
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.FilerNameTextBox);
            this.Controls.Add(this.AddStorageSystemButton);
            this.Controls.Add(this.StorageSystemExplorer);
            this.Controls.Add(this.SnapshotPathLabel);
            this.Name = "ConnectDiskWizPathPage";
            this.Size = new Size(551, 276);
            this.ValidateStep += new CancelEventHandler(this.ConnectDiskWizPathPage_ValidateStep);
            this.ResumeLayout(false);
        }
    }
}
