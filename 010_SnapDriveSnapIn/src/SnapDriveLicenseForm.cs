/*
 * Reads the license state of the server's modules through the LUN provisioning client and shows
 * one grid row per module. The modules list and the grid's rows share the same order, so the
 * focused row handle indexes the list. Setting a key copies the selected module's entry, adds the
 * trimmed key and sends it to the service. A successful send is followed by a fresh read, which
 * also updates server.Modulestatus for the SnapDrive module. Failures are reported through
 * SDExceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Lists the modules of the managed server with the license state its service reports, and
    /// passes a license key the user enters for the selected module to the service, which checks
    /// it. The list is read again afterwards, and the server's SnapDrive module state follows it.
    /// </summary>
    public class SnapDriveLicenseForm : XtraForm
    {
        private SnapDriveServer server;
        /// <summary>
        /// The list from the last read; entry i is grid row i because rows are added in list order
        /// and sorting is disabled.
        /// </summary>
        private List<ModuleStatus> modules;
        private DataTable moduleTable;

        private GridControl moduleGrid;
        private GridView moduleView;
        private LabelControl keyLabel;
        private TextEdit keyText;
        private SimpleButton setKeyButton;
        private SimpleButton closeButton;

        public SnapDriveLicenseForm(SnapDriveServer svr)
        {
            server = svr;
            InitializeComponent();
            LoadLicenseInformation();
        }

        /// <summary>
        /// Reads the license state of every module from the server and shows it.
        /// </summary>
        private void LoadLicenseInformation()
        {
            // A new client instance is made for each read, and the out parameter replaces the
            // whole list.
            LUNProvisioningClientFactory.CreateInstance(server).channel.GetLicenseInformation(out modules);

            // Clearing the rows first keeps a reload from adding each module a second time.
            moduleTable.Rows.Clear();
            foreach (ModuleStatus module in modules)
            {
                // The SnapDriveInstanceCtrl shows this entry's license status for the server.
                if (module.moduleName == M_EModuleName.M_EMODULENAME_SNAPDRIVE_MODULE)
                {
                    server.Modulestatus = module;
                }
                moduleTable.Rows.Add(ModuleName(module.moduleName), LicenseStatus(module.moduleLicenseStatus));
            }
            moduleGrid.RefreshDataSource();
        }

        private static string ModuleName(M_EModuleName name)
        {
            switch (name)
            {
                case M_EModuleName.eModuleLPSM:
                    return ResourceString.GetString(MessageConstants.IDS_LPSM_MODULE);
                case M_EModuleName.eModuleMPIO:
                    return "MPIO";
            }
            // Modules without a display name here show their enum name.
            return name.ToString();
        }

        private static string LicenseStatus(M_EModuleLicenseStatus status)
        {
            switch (status)
            {
                case M_EModuleLicenseStatus.eModuleNotLicensed:
                    return "Not licensed";
                case M_EModuleLicenseStatus.eModuleHasPermanentLicense:
                    return "Licensed";
                case M_EModuleLicenseStatus.eModuleHasDemoLicense:
                    return "Demo license";
                case M_EModuleLicenseStatus.eModuleHasExpiredDemoLicense:
                    return "Expired, in grace period";
            }
            // Any other status shows its enum name.
            return status.ToString();
        }

        private void setKeyButton_Click(object sender, EventArgs e)
        {
            string szKey = keyText.Text.Trim();
            int row = moduleView.FocusedRowHandle;
            // A negative handle means no data row is focused, and the upper bound keeps the index
            // inside modules, so modules[row] below is always valid.
            if (szKey.Length == 0 || row < 0 || row >= modules.Count)
            {
                XtraMessageBox.Show("Select a module and enter its license key.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                keyText.Focus();
                return;
            }

            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // All fields except the key are copied from the selected entry, so the service
                // receives the module's current state along with the new key.
                ModuleStatus moduleStatus = new ModuleStatus();
                moduleStatus.moduleName = modules[row].moduleName;
                moduleStatus.moduleLicenseStatus = modules[row].moduleLicenseStatus;
                moduleStatus.lastTimeReminded = modules[row].lastTimeReminded;
                moduleStatus.szLicenseKey = szKey;
                LUNProvisioningClientFactory.CreateInstance(server).channel.SetLicenseInformation(moduleStatus);
                // The key is cleared and the list read again only when the call returns without
                // throwing; after an error the typed key stays for correction.
                keyText.Text = "";
                LoadLicenseInformation();
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(new SDExceptionHandler(ex).sdResult._message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Restored in finally so the wait cursor ends on both success and error.
                Cursor.Current = currentCursor;
            }
        }

        /// <summary>
        /// Sorting is switched off so that grid rows keep the order of modules; the close button
        /// returns OK and is also the CancelButton, so Escape closes the form.
        /// </summary>
        private void InitializeComponent()
        {
            moduleTable = new DataTable();
            moduleTable.Columns.Add("Module", typeof(string));
            moduleTable.Columns.Add("License", typeof(string));

            moduleGrid = new GridControl();
            moduleView = new GridView();
            keyLabel = new LabelControl();
            keyText = new TextEdit();
            setKeyButton = new SimpleButton();
            closeButton = new SimpleButton();
            SuspendLayout();

            moduleGrid.Location = new Point(12, 12);
            moduleGrid.Size = new Size(400, 120);
            moduleGrid.MainView = moduleView;
            moduleGrid.DataSource = moduleTable;
            moduleGrid.TabIndex = 0;
            moduleView.OptionsBehavior.Editable = false;
            moduleView.OptionsCustomization.AllowSort = false;
            moduleView.OptionsView.ShowIndicator = false;

            keyLabel.Location = new Point(12, 147);
            keyLabel.Size = new Size(80, 16);
            keyLabel.Text = "License &key:";

            keyText.Location = new Point(98, 144);
            keyText.Size = new Size(228, 20);
            keyText.TabIndex = 1;

            setKeyButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            setKeyButton.Location = new Point(332, 142);
            setKeyButton.Size = new Size(80, 25);
            setKeyButton.TabIndex = 2;
            setKeyButton.Text = "&Set";
            setKeyButton.Click += new EventHandler(setKeyButton_Click);

            closeButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            closeButton.DialogResult = DialogResult.OK;
            closeButton.Location = new Point(332, 180);
            closeButton.Size = new Size(80, 25);
            closeButton.TabIndex = 3;
            closeButton.Text = "Close";

            CancelButton = closeButton;
            ClientSize = new Size(424, 217);
            Controls.Add(moduleGrid);
            Controls.Add(keyLabel);
            Controls.Add(keyText);
            Controls.Add(setKeyButton);
            Controls.Add(closeButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = GlobalConstants.SnapDriveCaption + " Licenses";
            ResumeLayout(false);
        }
    }
}
