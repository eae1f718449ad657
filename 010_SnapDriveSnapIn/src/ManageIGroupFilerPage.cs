/*
 * Asks the LUN provisioning service, on the first activation, for the host's virtual disks and
 * fills the combo box with their distinct storage system names, preselecting the first when
 * nothing has been typed. The ValidateStep handler runs when the user moves on: it rejects a blank
 * name and writes the storage system and host name into the wizard's shared IGroupInfo. It reads
 * the host initiators only if they are not loaded yet and calls RefreshIGroups, so the next page
 * has HostIGroups to show. A failure cancels the step.
 */
namespace SnapDriveSnapIn
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using SDManagedInterfaces;
    using SDManagedResources;

    /// <summary>
    /// First step of the igroup wizard: the storage system whose igroups are managed. The list
    /// offers the storage systems of the host's disks; any other name may be typed. Leaving the
    /// page reads the host's initiators (once) and the storage system's igroups.
    /// </summary>
    public class ManageIGroupFilerPage : WizardPageBase
    {
        private ManageIGroupMainWizard iGroupWizard;
        /// <summary>
        /// Makes the disk enumeration run only on the first activation; a failure is logged and not
        /// retried.
        /// </summary>
        private bool bSetActive = false;
        private LabelControl FilerLabel;
        private ComboBoxEdit FilerComboBox;

        public ManageIGroupFilerPage(WizardFormBase wiz)
            : base(wiz)
        {
            iGroupWizard = (ManageIGroupMainWizard)wiz;
            InitializeComponent();
            Name = ManageIGroupMainWizard.szManageIGroupFilerPage;
            LayOut = PageLayOut.Interior;
            ValidateStep += new CancelEventHandler(ManageIGroupFilerPage_ValidateStep);
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            Wizard.Title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_STORAGE_231");
            Wizard.SubTitle = "Select the storage system whose initiator groups you want to manage.";

            if (!bSetActive)
            {
                bSetActive = true;
                try
                {
                    List<VDInfo> disks;
                    LUNProvisioningClientFactory.CreateInstance(Wizard.SDServer).channel.EnumVirtualDisks(out disks);
                    List<string> filers = new List<string>();
                    if (disks != null)
                    {
                        foreach (VDInfo disk in disks)
                        {
                            // Disks without a storage system name are skipped and repeats are
                            // dropped, so three disks on two systems give two entries in disk
                            // order.
                            if (!String.IsNullOrEmpty(disk.szFilerName) && !filers.Contains(disk.szFilerName))
                            {
                                filers.Add(disk.szFilerName);
                                FilerComboBox.Properties.Items.Add(disk.szFilerName);
                            }
                        }
                    }
                    // A name the user has already typed is kept.
                    if (filers.Count > 0 && FilerComboBox.Text.Length == 0)
                    {
                        FilerComboBox.Text = filers[0];
                    }
                }
                catch (Exception ex)
                {
                    // Without the disk list the name can still be typed.
                    LogUtility.WriteLog("ManageIGroupFilerPage::OnSetActive: " + new SDExceptionHandler(ex).sdResult._message);
                }
            }
            FilerComboBox.Focus();
        }

        private void ManageIGroupFilerPage_ValidateStep(object sender, CancelEventArgs e)
        {
            string szFilerName = FilerComboBox.Text.Trim();
            if (szFilerName.Length == 0)
            {
                XtraMessageBox.Show(SDResourceAccessor.GetString(MessageConstants.IDS_FILER_NAME_NOT_VALID), ManageIGroupMainWizard.szManageIGroupWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }

            IGroupInfoHolder info = iGroupWizard.IGroupInfo;
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // Stored before the service calls because RefreshIGroups reads filername.
                info.filername = szFilerName;
                info.szComputerName = Wizard.SDServer.HostName;
                // The host initiators do not depend on the storage system, so going back and
                // choosing another system reuses them.
                if (info.hostinitiatorInfo == null)
                {
                    info.PopuateInitiatorsMap();
                }
                // Runs on every pass so that a changed storage system shows its own igroups on the
                // next page.
                iGroupWizard.RefreshIGroups();
            }
            catch (Exception ex)
            {
                SDExceptionHandler excptn = new SDExceptionHandler(ex);
                XtraMessageBox.Show(MessageConstructor.ConstructErrorString(MessageConstants.IDS_GENERIC_ERROR, excptn.sdResult._message), ManageIGroupMainWizard.szManageIGroupWizard, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Cancelling the step keeps the wizard on this page.
                e.Cancel = true;
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        private void InitializeComponent()
        {
            this.FilerLabel = new LabelControl();
            this.FilerComboBox = new ComboBoxEdit();
            this.SuspendLayout();
            // 
            // FilerLabel
            // 
            this.FilerLabel.AutoSize = true;
            this.FilerLabel.Location = new Point(16, 24);
            this.FilerLabel.Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_STORAGE_231") + ":";
            // 
            // FilerComboBox
            // 
            this.FilerComboBox.Location = new Point(16, 44);
            this.FilerComboBox.Size = new Size(300, 20);
            // 
            // ManageIGroupFilerPage
            // 
            this.Controls.Add(this.FilerLabel);
            this.Controls.Add(this.FilerComboBox);
            this.Size = new Size(500, 280);
            this.ResumeLayout(false);
        }
    }
}
