/*
 * Lets the user pick the datastore that keeps the disk's mapping file, and writes its name into
 * the create or connect settings of the wizard that owns the page. The constructor chooses which
 * settings object to fill from the wizard's class. OnSetActive reloads the datastores from the
 * server each time the page is shown. The validate handler copies the chosen name when the user
 * moves on. List box rows and dataStores are filled in the same order, so a row index picks its
 * datastore. OnNext jumps to the matching finish page.
 */
using System;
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
    /// Datastore step for a guest on an ESX server: the LUN is mapped to the ESX server and the
    /// disk's mapping file is kept on the datastore chosen here (szDataStoreName).
    /// </summary>
    public class DiskWizSelectDatastore : WizardPageBase
    {
        /// <summary>
        /// Set in the constructor; decides whether the datastore name goes into the create or the
        /// connect parameters.
        /// </summary>
        private DiskWizardType diskWizardType;
        private DiskCreateInfo diskCreateInfo;
        private DiskConnectInfo diskConnectInfo;
        /// <summary>
        /// Rows of DatastoreListBox follow this list's order, so the selected row index is an index
        /// into it.
        /// </summary>
        private List<VDVSDataStores> dataStores = new List<VDVSDataStores>();
        private LabelControl labelControl1;
        private ListBox DatastoreListBox;
        private DXErrorProvider ErrorProvider;
        private IContainer components;

        public DiskWizSelectDatastore(WizardFormBase wiz)
            : base(wiz)
        {
            // Only the settings object of the matching wizard is set; the other stays null.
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
            // Both wizards find this page under the create wizard's datastore page name.
            Name = CreateDiskWizard.szCreateDiskWizSelectDatastore;
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            Wizard.Title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_SELECTD_17");
            Wizard.SubTitle = "Select the datastore that keeps the mapping file of the disk.";
            ErrorProvider.SetError(DatastoreListBox, "");
            // Rebuilt on every activation, so coming back shows the server's current datastores
            // and drops the earlier selection.
            DatastoreListBox.Items.Clear();
            try
            {
                List<VDVSDataStores> list;
                LUNProvisioningClientFactory.CreateInstance(Wizard.SDServer).channel.GetVSDataStores(out list);
                // A null reply becomes an empty list, so the page shows no rows and validation
                // asks for a choice.
                dataStores = list ?? new List<VDVSDataStores>();
                foreach (VDVSDataStores ds in dataStores)
                {
                    // Each size is divided by 1024 * 1024 before formatting, so a value of
                    // 5368709120 reaches the formatter as 5120.
                    DatastoreListBox.Items.Add(ds.strDsName + "   (" + DiskSizeFormatter.FormatDiskSize(ds.nFreeSpace / (1024 * 1024)) + " free of "
                        + DiskSizeFormatter.FormatDiskSize(ds.nTotalCapacity / (1024 * 1024)) + ")");
                }
            }
            catch (Exception ex)
            {
                // On failure the error is shown and the page stays open with the rows added so
                // far.
                SDExceptionHandler h = new SDExceptionHandler(ex);
                XtraMessageBox.Show(h.sdResult._message, Wizard.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            DatastoreListBox.Focus();
        }

        private void SelectDatastore_ValidateStep(object sender, CancelEventArgs e)
        {
            ErrorProvider.SetError(DatastoreListBox, "");
            // With no row selected the index is -1; the step is cancelled and the wizard stays on
            // this page.
            if (DatastoreListBox.SelectedIndex < 0)
            {
                ErrorProvider.SetError(DatastoreListBox, "Select a datastore.", ErrorType.Critical);
                e.Cancel = true;
                return;
            }
            string name = dataStores[DatastoreListBox.SelectedIndex].strDsName;
            if (diskWizardType == DiskWizardType.CreateDisk)
                diskCreateInfo.vdcreateParam.szDataStoreName = name;
            else
                diskConnectInfo.vdconnectParam.szDataStoreName = name;
        }

        protected override void OnNext(string stepName)
        {
            // The step name passed in is replaced: the next page is the finish page of the wizard
            // in use.
            stepName = diskWizardType == DiskWizardType.ConnectDisk ? ConnectDiskWizard.szConnectDiskWizFinishPage : CreateDiskWizard.szCreateDiskWizFinishPage;
            base.OnNext(stepName);
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the error provider, so disposing it releases the provider too.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.labelControl1 = new LabelControl();
            this.DatastoreListBox = new ListBox();
            this.ErrorProvider = new DXErrorProvider(this.components);
            this.SuspendLayout();
            this.labelControl1.Location = new Point(12, 8);
            this.labelControl1.Size = new Size(527, 18);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Text = "Datastores of the ESX server:";
            this.DatastoreListBox.Location = new Point(12, 30);
            this.DatastoreListBox.Size = new Size(500, 230);
            this.DatastoreListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.DatastoreListBox.Name = "DatastoreListBox";
            this.ErrorProvider.ContainerControl = this;
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.DatastoreListBox);
            this.Name = "DiskWizSelectDatastore";
            this.Size = new Size(551, 276);
            this.ValidateStep += new CancelEventHandler(this.SelectDatastore_ValidateStep);
            this.ResumeLayout(false);
        }
    }
}
