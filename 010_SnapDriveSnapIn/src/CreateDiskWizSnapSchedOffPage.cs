/*
 * A wizard page that shows a read-only key/value summary of the new disk's volume settings and
 * then sends the wizard to one of three initiator pages. The constructor takes the creation info
 * held by the CreateDiskWizard. OnSetActive reads its vdcreateInfo to rebuild the grid each time
 * the page is shown. OnNext reads vdcreateParam and vdsysinfobuffer to pick the next step, and
 * OnPrevious always goes back to the drive size page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;

namespace SnapDriveSnapIn
{
    public partial class CreateDiskWizSnapSchedOffPage : WizardPageBase
    {
        /// <summary>
        /// Shared with the wizard's diskCreateInfo and read by every handler on this page, so it
        /// must be set before the page is activated.
        /// </summary>
        private DiskCreateInfo info = null;

        public CreateDiskWizSnapSchedOffPage(WizardFormBase wiz)
            : base(wiz)
        {
              // The cast throws InvalidCastException if the page is hosted by any wizard other
              // than CreateDiskWizard.
              CreateDiskWizard cw = (CreateDiskWizard)wiz;
              info = cw.diskCreateInfo;
              InitializeComponent();
              LayOut = PageLayOut.Interior;
              Name = CreateDiskWizard.szCreateDiskSnapSchedPage;
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            string szVolumeSettings = SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_FILER_VOLUME_SETTINGS);
            Wizard.Title = SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_UNICODESETTINGS_PAGE_TITLE);
            Wizard.SubTitle = SDManagedResources.ResourceString.GetString(SDManagedResources.MessageConstants.IDS_UNICODESETTINGS_PAGE_SUBTITLE);
            SummaryDetailsGridView.OptionsView.EnableAppearanceEvenRow = true;
            SummaryDetailsGridView.OptionsView.EnableAppearanceOddRow = true;
            SummaryDetailsGridView.OptionsSelection.EnableAppearanceFocusedCell = false;
            VolumeSettingsLabel.Text = szVolumeSettings + info.vdcreateInfo.szVolName;

            // A new table is built on every activation, so going Back and then Next again replaces
            // the rows instead of adding to them.
            DataTable tbl = new DataTable("Details");

            DataColumn colKey = new DataColumn("Key");
            colKey.Caption = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_KEY_19");
            colKey.ReadOnly = true;
            tbl.Columns.Add(colKey);

            DataColumn colValue = new DataColumn("Value");
            colValue.Caption = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_VALUE_20");
            colValue.ReadOnly = true;
            tbl.Columns.Add(colValue);

            // PopulateColumns builds the grid columns from the table schema, which is why the
            // Columns["Key"] and Columns["Value"] lookups below find entries; without this call
            // they return null and the next lines throw.
            SummaryDetailsGridView.PopulateColumns(tbl);
           
            GridColumn c = SummaryDetailsGridView.Columns["Key"];
            c.OptionsColumn.AllowEdit = false;
            c.AppearanceCell.ForeColor = SystemColors.InactiveCaption;

            GridColumn v = SummaryDetailsGridView.Columns["Value"];
            v.OptionsColumn.AllowEdit = false;

            // Each optional row is added only when its flag meets the tested condition, so the
            // grid may show anywhere from none to all four setting rows.
            if (info.vdcreateInfo.dwCreateUnicode == 0)
                tbl.Rows.Add(new object[] { "create_ucode:", SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_ON_535") });

            if ((info.vdcreateInfo.dwConvertUnicode == 0))
                tbl.Rows.Add(new object[] { "convert_ucode:", SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_ON_535") });
            if (info.vdcreateInfo.dwNosnapdir > 0)
                tbl.Rows.Add(new object[] { "nosnapdir:", SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_OFF_534") });
            if (info.vdcreateInfo.bSnapSched)
                tbl.Rows.Add(new object[] { SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_SNAPSHO_211"), SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_OFF_534") });

            tbl.Rows.Add(new object[] { "", "" });
            tbl.Rows.Add(new object[] { "", "" });
            SummaryDetailsGrid.DataSource = tbl;
            SummaryDetailsGrid.Focus();
            SummaryDetailsGrid.Select();
        }

        protected override void OnNext(string stepName)
        {
            try
            {
               // The first matching branch wins. For example, a shared disk on a two-node system
               // reaches the third test and goes to the two-node initiators page. A shared disk
               // with ulNumNodes of 0 matches no branch and keeps the caller's stepName.
               if (!info.vdcreateParam.bSharedDiskType && info.bPassthrougDiskProvisioningEnabled)
                    stepName = CreateDiskWizard.szCreateDiskHyperVParentLocalInitiatorsPage;
                else if (info.vdsysinfobuffer.ulNumNodes == 1 || !info.vdcreateParam.bSharedDiskType)
                    stepName = CreateDiskWizard.szCreateDiskInitiatorsPage;
                else if (info.vdsysinfobuffer.ulNumNodes > 1)
                    stepName = CreateDiskWizard.szCreateDiskTwoNodeInitiatorsPage;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
            }
            finally
            {
                // Running this in finally means navigation still happens after an exception has
                // been shown, using whatever stepName held at that point.
                base.OnNext(stepName);
            }
        }

        protected override void OnPrevious(string szStepName)
        {
            try
            {
                // The incoming step name is ignored, so Back always leads to the drive size page.
                szStepName = CreateDiskWizard.szCreateDiskDriveSizePage;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message);
            }
            finally
            {
                base.OnPrevious(szStepName);
            }
        }
    } // end of class declaration
} // end of namespace declaration
