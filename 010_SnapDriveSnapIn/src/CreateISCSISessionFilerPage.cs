/*
 * Asks for the storage system's name or IP address and, on leaving the page, has the session info
 * read that storage system's targets. The user stays on the page if the name is empty, the read
 * fails or the host is already connected. The constructor fills the box from the session info's
 * current FilerName, so returning to the page shows the earlier entry, and hooks the validation
 * handler. OnSetActive only sets the titles and the focus.
 */
namespace SnapDriveSnapIn
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using SDManagedResources;

    /// <summary>
    /// First step of the iSCSI session wizard: the storage system to connect to. Leaving the page
    /// reads the storage system's target portals; a storage system the host already reaches on
    /// every usable portal is refused.
    /// </summary>
    public class CreateISCSISessionFilerPage : WizardPageBase
    {
        private CreateISCSISessionWiz sessionWizard;
        private LabelControl FilerLabel;
        private TextEdit FilerNameTextEdit;

        public CreateISCSISessionFilerPage(WizardFormBase wiz)
            : base(wiz)
        {
            // Only the iSCSI session wizard can own this page, because the cast throws for any
            // other wizard.
            sessionWizard = (CreateISCSISessionWiz)wiz;
            InitializeComponent();
            Name = CreateISCSISessionWiz.szISCSISessionFilerPage;
            LayOut = PageLayOut.Interior;
            FilerNameTextEdit.Text = sessionWizard.ISCSISessionInfo.FilerName;
            ValidateStep += new CancelEventHandler(CreateISCSISessionFilerPage_ValidateStep);
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            Wizard.Title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_STORAGE_231");
            Wizard.SubTitle = "Enter the name or IP address of the storage system to which this host connects.";
            FilerNameTextEdit.Focus();
        }

        private void CreateISCSISessionFilerPage_ValidateStep(object sender, CancelEventArgs e)
        {
            string szFilerName = FilerNameTextEdit.Text.Trim();
            // Checked after trimming, so a name of spaces only counts as empty and no lookup is
            // made.
            if (szFilerName.Length == 0)
            {
                XtraMessageBox.Show(SDResourceAccessor.GetString(MessageConstants.IDS_FILER_NAME_NOT_VALID), GlobalConstants.iSCSICaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }

            // The earlier cursor is restored in finally, also on the early return after a failure.
            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                sessionWizard.ISCSISessionInfo.EnumerateFilerTargets(szFilerName);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, GlobalConstants.iSCSICaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }
            finally
            {
                Cursor.Current = oldCursor;
            }

            // Reached only after a successful enumeration. The step is cancelled, so the wizard
            // stays on this page.
            if (sessionWizard.ISCSISessionInfo.bIsConnected)
            {
                XtraMessageBox.Show("This host is already connected to the storage system " + szFilerName + ".", GlobalConstants.iSCSICaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                e.Cancel = true;
            }
        }

        private void InitializeComponent()
        {
            this.FilerLabel = new LabelControl();
            this.FilerNameTextEdit = new TextEdit();
            this.SuspendLayout();
            // 
            // FilerLabel
            // 
            this.FilerLabel.Location = new Point(16, 24);
            this.FilerLabel.Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_STORAGE_231") + ":";
            this.FilerLabel.AutoSize = true;
            // 
            // FilerNameTextEdit
            // 
            this.FilerNameTextEdit.Location = new Point(16, 44);
            this.FilerNameTextEdit.Size = new Size(300, 20);
            // 
            // CreateISCSISessionFilerPage
            // 
            this.Controls.Add(this.FilerLabel);
            this.Controls.Add(this.FilerNameTextEdit);
            this.Size = new Size(500, 280);
            this.ResumeLayout(false);
        }
    }
}
