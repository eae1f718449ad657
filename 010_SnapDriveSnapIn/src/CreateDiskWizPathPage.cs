/*
 * Wizard page where the user names a storage system, picks a LUN location on it and may enter a
 * LUN description, all written into the wizard's shared DiskCreateInfo. The constructor fills the
 * name combo box from the server's existing LUNs and from the registered storage systems.
 * Selecting a name or clicking the add button calls AddStorageSystem, which calls
 * ValidateFilerName. That starts a BackgroundWorker to fetch the system's volume list, and the
 * controls stay disabled until the completion handler adds the volumes to the explorer. The
 * ValidateStep handler then checks the LUN path and copies the choices into DiskCreateInfo, and
 * OnNext chooses the following page from the shared-disk and cluster flags.
 */
namespace SnapDriveSnapIn
{
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.DXErrorProvider;
    using DevExpress.XtraLayout;
    using DevExpress.XtraLayout.Utils;
    using Microsoft.ManagementConsole;
    using SDManagedInterfaces;
    using SDManagedResources;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Windows.Forms;

    public class CreateDiskWizPathPage : WizardPageBase
    {
        /// <summary>
        /// Shared with the rest of the wizard: this page reads its create parameters and writes the
        /// LUN path, description and name-changed flag into it.
        /// </summary>
        private DiskCreateInfo info;
        /// <summary>
        /// True from DisableControls until EnableControls runs after a fetch; OnSetActive uses it
        /// to keep Next disabled while a fetch is in progress.
        /// </summary>
        public bool bThreadRunning;
        private IContainer components;
        private LayoutControl layoutControl1;
        private LayoutControlGroup layoutControlGroup1;
        private ToolTipController toolTipController1;
        private ToolTipController toolTipController2;
        private PanelControl panelControl2;
        private TextEdit LunDescriptionTextBox;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private LabelControl labelControl4;
        private LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider ErrorProvider;
        private SimpleButton AddStorageSystemButton;
        private FilerBrowserCtrl StorageSystemExplorer;
        private ComboBoxEdit FilerNameTextBox;
        /// <summary>
        /// Non-null only while a volume-list fetch runs: ValidateFilerName refuses to start a
        /// second one, and the completion handler resets it to null.
        /// </summary>
        protected BackgroundWorker worker;
        /// <summary>
        /// Both messages are matched as substrings of exception text in ValidateLunPath, so those
        /// errors are shown on the LUN name instead of the path.
        /// </summary>
        private string szAlreadyLUNExist = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_ALUNWIT_45");
        private string szLUNFormat = "LUN name can only contain characters from A-Z, a-z, 0-9, '-', '.', '_', '{' and '}'.";

        public CreateDiskWizPathPage(WizardFormBase wiz) : base(wiz)
        {
            // Clicking Back then raises no control validation, so the user can leave this page
            // even with invalid input.
            wiz.btnBack.CausesValidation = false;
            CreateDiskWizard w = (CreateDiskWizard) wiz;
            this.info = w.diskCreateInfo;
            this.InitializeComponent();
            this.LayOut = PageLayOut.Interior;
            this.Name = CreateDiskWizard.szCreateDiskWizPathPage;
            // Names come first from existing LUNs, then from registered storage systems;
            // List.Contains is case-sensitive, so "filer1" seen twice is listed once, but "FILER1"
            // would get a second entry.
            List<VDInfo> lunlist = wiz.sdServer.Lunlist;
            List<string> list2 = new List<string>();
            if (lunlist != null)
            {
                foreach (VDInfo info2 in lunlist)
                {
                    if (!list2.Contains(info2.szFilerName))
                    {
                        list2.Add(info2.szFilerName);
                    }
                }
            }
            StorageSystemManager uniqueInstance = StorageSystemManager.GetUniqueInstance();
            if (uniqueInstance != null && uniqueInstance.storageSystemList != null)
            {
                foreach (DictionaryEntry entry in uniqueInstance.storageSystemList)
                {
                    StorageSystem system = (StorageSystem) entry.Value;
                    if (!list2.Contains(system.StorageSystemName))
                    {
                        list2.Add(system.StorageSystemName);
                    }
                }
            }
            foreach (string str in list2)
            {
                this.FilerNameTextBox.Properties.Items.Add(str);
            }
            // Passes this page to the explorer along with the server, so the explorer works in its
            // LUN-creation view.
            this.StorageSystemExplorer.InitializeControl(wiz.sdServer, ViewType.CreateLUNView, this);
            // No item starts selected; the SelectedIndexChanged handler ignores -1, so no fetch
            // starts here.
            this.FilerNameTextBox.SelectedIndex = -1;
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            this.LunDescriptionTextBox.CausesValidation = false;
            this.Wizard.Title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_PROVIDE_131");
            this.Wizard.SubTitle = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_ENTERTH_130");
            this.FilerNameTextBox.Focus();
            Wizard.btnBack.CausesValidation = false;
            // Re-entering the page while a fetch still runs must not let the user move on before
            // the volumes arrive.
            if (this.bThreadRunning)
            {
                this.Wizard.btnNext.Enabled = false;
            }
        }

        /// <summary>
        /// Returns false and sets e.Cancel on any exception; true only when both the explorer's
        /// check and CanCreateVirtualDisk succeed.
        /// </summary>
        private bool ValidateLunPath(System.ComponentModel.CancelEventArgs e)
        {
            bool bRetVal = true;

            this.StorageSystemExplorer.ClearLunPathError();
            this.StorageSystemExplorer.ClearLunNameError();
            // Restored in finally, so a thrown validation error never leaves the wait cursor
            // showing.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                StorageSystemExplorer.ValidateLunPath();

                //Validate Name part creation process.
                string lunpath = this.StorageSystemExplorer.SelectedLunLocation;
                lunpath = lunpath.Trim();
                // Both the storage system name and the path are trimmed; the last argument is the
                // negation of the bShared flag.
                info.CanCreateVirtualDisk(StorageSystemExplorer.FilerName.Trim(), lunpath, !info.vdcreateParam.bShared);

                // Cleared again after success so no error set during the checks stays visible.
                this.StorageSystemExplorer.ClearLunPathError();
                this.StorageSystemExplorer.ClearLunNameError();
            }
            catch (LunPathException de)
            {
                // A LunPathException is only logged here; no message is set on the explorer by
                // this method.
                LogUtility.WriteLog("Validate Path thrown LunPathException reason = " + de.Message);
                bRetVal = false;
                e.Cancel = true;
            }
            catch (Exception exn)
            {
                LogUtility.WriteLog("Validate Path thrown Exception reason = " + exn.Message);
                bRetVal = false;
                e.Cancel = true;
                SDExceptionHandler h = new SDExceptionHandler(exn);
                // Example: a message containing szLUNFormat goes to the LUN name error; a message
                // matching neither text goes to the path error.
                if (h.sdResult._message.Contains(this.szAlreadyLUNExist))
                {
                    this.StorageSystemExplorer.SetLunNameError(h.sdResult._message);
                }
                else if (h.sdResult._message.Contains(this.szLUNFormat))
                {
                    this.StorageSystemExplorer.SetLunNameError(h.sdResult._message);
                }
                else
                {
                    this.StorageSystemExplorer.SetLunPathError(h.sdResult._message);
                }
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
            return bRetVal;
        }

        /// <summary>
        /// Ignores the incoming step name: the cluster property page only for a shared disk type on
        /// a cluster system, otherwise the drive size page.
        /// </summary>
        protected override void OnNext(string stepName)
        {
            try
            {
                if (info.vdcreateParam.bSharedDiskType && info.vdsysinfobuffer.bClusterSystem)
                {
                    stepName = CreateDiskWizard.szCreateDiskWizClusterPropPage;
                }
                else
                {
                    stepName = CreateDiskWizard.szCreateDiskDriveSizePage;
                }
            }
            catch (Exception exn)
            {
                XtraMessageBox.Show(exn.Message);
            }
            finally
            {
                // Runs even if the choice threw, so base.OnNext still receives the step name,
                // unchanged in that case.
                info.pbDrvSizeParamChange = true;
                base.OnNext(stepName);
            }
        }

        private void CreateDiskWizPathPage_ValidateStep(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                this.ErrorProvider.SetError(FilerNameTextBox, "");
                FilerNameTextBox.Refresh();

                String originalValue = "";
                // Captured before the validation calls so a change in the filer name made by them
                // can be detected below.
                originalValue = info.vdcreateParam.filername;

                // With no list item selected the typed name is new, so its volumes are fetched
                // first; AddStorageSystem returns true once the fetch is started, and validation
                // continues without waiting for it.
                if (this.FilerNameTextBox.SelectedIndex == -1)
                {
                    if (!AddStorageSystem())
                    {
                        this.FilerNameTextBox.Focus();
                        e.Cancel = true;
                        return;
                    }
                }

                if (!ValidateLunPath(e))
                {
                    return;
                }

                this.info.szFilerBasedPath = this.StorageSystemExplorer.SelectedLunLocation;
                // An empty description is stored as a single space.
                this.info.vdcreateParam.szLunDescription = (this.LunDescriptionTextBox.Text.Length == 0) ? " " : this.LunDescriptionTextBox.Text;

                // The comparison ignores case, so "Filer1" to "filer1" does not count as a change.
                if (String.Compare(originalValue, info.vdcreateParam.filername, /* ignoreCase = */ true) != 0)
                {
                    info.bFilerNameChanged = true;
                }

            }
            catch (Exception exn)
            {
                // Any unexpected error only goes to trace output and keeps the wizard on this
                // page.
                System.Diagnostics.Trace.WriteLine(exn.Message);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Trims the name and writes it back to the box; an empty name throws into the catch below,
        /// which shows it as a critical error. Returns true once the fetch has started, false if
        /// one is already running.
        /// </summary>
        private Boolean ValidateFilerName()
        {
            ErrorProvider.SetError(FilerNameTextBox, "");
            FilerNameTextBox.Refresh();
            bool isValid = true;
            String value;
            try
            {
                value = "";
                value = FilerNameTextBox.Text;
                value = value.Trim();
                FilerNameTextBox.Text = value;

                if (value.Length == 0)
                {
                    this.FilerNameTextBox.Focus();
                    throw new Exception(SDResourceAccessor.GetString(MessageConstants.IDS_FILER_NAME_NOT_VALID));
                }

                if (worker != null)
                {
                    return false;
                }
                // Controls are disabled before the worker starts so the name cannot change while
                // the volumes are fetched.
                this.DisableControls();
                LogUtility.WriteLog("Creating thread for fetching volume list");
                worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                worker.RunWorkerAsync(value);
            }
            catch (Exception exn)
            {
                SDExceptionHandler h = new SDExceptionHandler(exn);
                ErrorProvider.SetError(FilerNameTextBox, h.sdResult._message, ErrorType.Critical);
                isValid = false;
                this.FilerNameTextBox.Focus();
            } 
            return isValid;
        }

        /// <summary>
        /// Runs on the worker thread; an exception here is not caught, and BackgroundWorker hands
        /// it to the completion handler as its error.
        /// </summary>
        public void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<VolumeInfo> volInfoList = null;
            String value = "";
            value =(String) e.Argument;

            ILUNProvisioningService client = LUNProvisioningClientFactory.CreateInstance(Wizard.sdServer).channel;
            client.GetVolumeList(value, out volInfoList);
            e.Result = volInfoList;
        }

        /// <summary>
        /// Reading e.Result rethrows a worker exception wrapped in TargetInvocationException, which
        /// is why the catch unwraps InnerException.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            List<VolumeInfo> volInfoList = null;
            try
            {              
                volInfoList = (List<VolumeInfo>)e.Result;
                if (volInfoList == null)
                {
                    // Returning here still runs the finally block, so controls are re-enabled and
                    // the worker slot is freed.
                    return;
                }
                // If the page was cancelled during the fetch, the volume list is discarded.
                if (!this.Cancelled)
                {
                    LogUtility.WriteLog("Inside CreateDiskWizPathPage:worker_RunWorkerCompleted");
                    String filername;
                    ErrorProvider.SetError(FilerNameTextBox, "");
                    filername = FilerNameTextBox.Text.Trim();

                    StorageSystemExplorer.AddFiler(filername, volInfoList);
                    // avoid the duplicate entries in filer name combo box list
                    bool nameExists = false;
                    // Unlike the constructor, this check ignores case: with "Filer1" listed, a
                    // fetch for "filer1" adds no entry.
                    foreach (string item in this.FilerNameTextBox.Properties.Items)
                    {
                        if (string.Compare(item, filername, true) == 0)
                        {
                            nameExists = true;
                            break;
                        }
                    }
                    if (!nameExists)
                        this.FilerNameTextBox.Properties.Items.Add(filername);
                }
            }
            catch (Exception ex)
            {
                Exception cause = ex.InnerException ?? ex;
                SDExceptionHandler h = new SDExceptionHandler(cause);
                ErrorProvider.SetError(FilerNameTextBox, h.sdResult._message, ErrorType.Critical);
                this.FilerNameTextBox.Focus();
                // On failure the explorer drops its filer so no stale volumes remain.
                StorageSystemExplorer.RemoveFiler();
                LogUtility.WriteLog(cause.GetType().FullName);
            }
            finally
            {
                this.EnableControls();
                // Clearing the field allows the next ValidateFilerName call to start a new fetch.
                worker = null;
                LogUtility.WriteLog("CreateDiskWizPathPage:worker_RunWorkerCompleted completed");
            }
        }


        /// <summary>
        /// Does nothing once the page is cancelled, so bThreadRunning then stays true.
        /// </summary>
        public override void EnableControls()
        {
            if (!this.Cancelled)
            {
                this.StorageSystemExplorer.Enabled = true;
                base.EnableControls();
                this.UseWaitCursor = false;
                this.FilerNameTextBox.Enabled = true;
                this.AddStorageSystemButton.Enabled = true;
                this.StorageSystemExplorer.filerBrowserTreeView1.Enabled = true;
                bThreadRunning = false;
            }
        }

        public override void DisableControls()
        {
            base.DisableControls();
            // Each fetch starts uncancelled; the completion handler and EnableControls check this
            // flag.
            this.Cancelled = false;
            this.UseWaitCursor = true;
            this.FilerNameTextBox.Enabled = false;
            this.AddStorageSystemButton.Enabled = false;
            this.StorageSystemExplorer.filerBrowserTreeView1.Enabled = false;
            this.StorageSystemExplorer.Enabled = false;
            bThreadRunning = true;
        }
        protected override void OnPrevious(string szStepName)
        {
            base.OnPrevious(szStepName);
            // Next is enabled again when leaving backwards, undoing a disable made while a fetch
            // ran.
            this.Wizard.btnNext.Enabled = true;
        }

        /// <summary>
        /// Returns false when ValidateFilerName refuses, because the name is empty or a fetch is
        /// already running; the explorer's current filer is removed before the new fetch in every
        /// case.
        /// </summary>
        private bool AddStorageSystem()
        {
            this.StorageSystemExplorer.ClearLunPathError();
            this.StorageSystemExplorer.ClearLunNameError();


            bool isValid = true;

            ErrorProvider.SetError(FilerNameTextBox, "");
            FilerNameTextBox.Refresh();
            String value;
            try
            {
                value = "";
                value = FilerNameTextBox.Text;
                value = value.Trim();

                StorageSystemExplorer.RemoveFiler();

                if (!ValidateFilerName())
                {
                    StorageSystemExplorer.RemoveFiler();
                    return false;
                }
            }
            catch (Exception exn)
            {
                SDExceptionHandler h = new SDExceptionHandler(exn);
                ErrorProvider.SetError(FilerNameTextBox, h.sdResult._message, ErrorType.Critical);
                FilerNameTextBox.Focus();
                isValid = false;
            }
            return isValid;
        }


        private void AddStorageSystemButton_Click(object sender, EventArgs e)
        {
            AddStorageSystem();
        }

        /// <summary>
        /// Only a real selection starts a fetch; index -1 comes from typed text or from clearing.
        /// </summary>
        private void FilerNameTextBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.FilerNameTextBox.SelectedIndex != -1)
                AddStorageSystem();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: it also wires the selection, button and ValidateStep handlers, and
        /// limits the description to 255 characters.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateDiskWizPathPage));
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.FilerNameTextBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.StorageSystemExplorer = new SnapDriveSnapIn.FilerBrowserCtrl();
            this.AddStorageSystemButton = new DevExpress.XtraEditors.SimpleButton();
            this.LunDescriptionTextBox = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.toolTipController2 = new DevExpress.Utils.ToolTipController(this.components);
            this.ErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FilerNameTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LunDescriptionTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // layoutControl1
            // 
            this.layoutControl1.CausesValidation = false;
            this.layoutControl1.Controls.Add(this.panelControl2);
            resources.ApplyResources(this.layoutControl1, "layoutControl1");
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.OptionsFocus.EnableAutoTabOrder = false;
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.toolTipController2.SetSuperTip(this.layoutControl1, null);
            this.toolTipController1.SetSuperTip(this.layoutControl1, null);
            // 
            // panelControl2
            // 
            this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl2.CausesValidation = false;
            this.panelControl2.Controls.Add(this.FilerNameTextBox);
			this.panelControl2.Controls.Add(this.StorageSystemExplorer);
            this.panelControl2.Controls.Add(this.AddStorageSystemButton);
            this.panelControl2.Controls.Add(this.LunDescriptionTextBox);
            this.panelControl2.Controls.Add(this.labelControl1);
            this.panelControl2.Controls.Add(this.labelControl2);
            this.panelControl2.Controls.Add(this.labelControl4);
            resources.ApplyResources(this.panelControl2, "panelControl2");
            this.panelControl2.Name = "panelControl2";
            this.toolTipController1.SetSuperTip(this.panelControl2, null);
            this.toolTipController2.SetSuperTip(this.panelControl2, null);
            // 
            // FilerNameTextBox
            // 
            this.FilerNameTextBox.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.FilerNameTextBox, "FilerNameTextBox");
            this.FilerNameTextBox.Name = "FilerNameTextBox";
            this.FilerNameTextBox.Properties.AutoComplete = false;
            this.FilerNameTextBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.FilerNameTextBox.SelectedIndexChanged += new System.EventHandler(this.FilerNameTextBox_SelectedIndexChanged);
            // 
            // StorageSystemExplorer
            // 
            this.StorageSystemExplorer.FilerName = null;
            resources.ApplyResources(this.StorageSystemExplorer, "StorageSystemExplorer");
            this.StorageSystemExplorer.Name = "StorageSystemExplorer";
            this.StorageSystemExplorer.SelectedLunLocation = null;
            this.toolTipController1.SetSuperTip(this.StorageSystemExplorer, null);
            this.toolTipController2.SetSuperTip(this.StorageSystemExplorer, null);
            // 
            // AddStorageSystemButton
            // 
            resources.ApplyResources(this.AddStorageSystemButton, "AddStorageSystemButton");
            this.AddStorageSystemButton.Name = "AddStorageSystemButton";
            this.AddStorageSystemButton.Click += new System.EventHandler(this.AddStorageSystemButton_Click);
            // 
            // LunDescriptionTextBox
            // 
            this.LunDescriptionTextBox.CausesValidation = false;
            this.LunDescriptionTextBox.Cursor = System.Windows.Forms.Cursors.IBeam;
            resources.ApplyResources(this.LunDescriptionTextBox, "LunDescriptionTextBox");
            this.LunDescriptionTextBox.Name = "LunDescriptionTextBox";
            this.LunDescriptionTextBox.Properties.MaxLength = 255;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl2.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl4.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.labelControl4, "labelControl4");
            this.labelControl4.Name = "labelControl4";
            // 
            // layoutControlGroup1
            // 
            resources.ApplyResources(this.layoutControlGroup1, "layoutControlGroup1");
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(0);
            this.layoutControlGroup1.Size = new System.Drawing.Size(553, 314);
            this.layoutControlGroup1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.panelControl2;
            resources.ApplyResources(this.layoutControlItem1, "layoutControlItem1");
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(5);
            this.layoutControlItem1.Size = new System.Drawing.Size(551, 312);
            this.layoutControlItem1.Spacing = new DevExpress.XtraLayout.Utils.Padding(0);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextToControlDistance = 0;
            this.layoutControlItem1.TextVisible = false;
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.ContainerControl = this;
            // 
            // CreateDiskWizPathPage
            // 
            this.Controls.Add(this.layoutControl1);
            this.Name = "CreateDiskWizPathPage";
            resources.ApplyResources(this, "$this");
            this.toolTipController2.SetSuperTip(this, null);
            this.toolTipController1.SetSuperTip(this, null);
            this.ValidateStep += new System.ComponentModel.CancelEventHandler(this.CreateDiskWizPathPage_ValidateStep);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.panelControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FilerNameTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LunDescriptionTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
