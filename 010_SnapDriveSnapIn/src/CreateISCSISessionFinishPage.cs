/*
 * Shows a read-only summary of the session the wizard is about to establish, and marks the session
 * info finished when the user ends the wizard. OnSetActive rebuilds the text on each visit from
 * the session info. It relies on the portal page's validation having stored the adapter, the
 * connection at index 0, the CHAP setting and a target marked bIsSelected.
 */
namespace SnapDriveSnapIn
{
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using SDManagedInterfaces;
    using SDManagedResources;

    /// <summary>
    /// Last step of the iSCSI session wizard: a summary of the session to be established.
    /// </summary>
    public class CreateISCSISessionFinishPage : WizardPageBase
    {
        private CreateISCSISessionWiz sessionWizard;
        private LabelControl SummaryLabel;

        public CreateISCSISessionFinishPage(WizardFormBase wiz)
            : base(wiz)
        {
            sessionWizard = (CreateISCSISessionWiz)wiz;
            InitializeComponent();
            Name = CreateISCSISessionWiz.szISCSISessionFinishPage;
            LayOut = PageLayOut.Exterior;
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            Wizard.Title = "Completing the iSCSI Session Wizard";
            Wizard.SubTitle = "";

            iSCSISessionInfo info = sessionWizard.ISCSISessionInfo;
            // Only the first connection is shown; the portal page stores exactly one.
            SDISCSIConnection connection = info.session.connections[0];
            StringBuilder summary = new StringBuilder();
            summary.AppendLine("The following iSCSI session will be established:");
            summary.AppendLine();
            summary.AppendLine("Host: " + info.szComputerName);
            summary.AppendLine(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_STORAGE_231") + ": " + info.FilerName);
            // The target name comes from the entry the portal page marked as selected.
            summary.AppendLine("Target: " + info.TargetPortalInfoList.Find(p => p.bIsSelected).TargetName);
            summary.AppendLine("Host adapter: " + info.session.adapter.name);
            summary.AppendLine("Host portal: " + CreateISCSISessionPortalPage.PortalText(connection.initiator_portal));
            summary.AppendLine("Target portal: " + CreateISCSISessionPortalPage.PortalText(connection.target_portal));
            // Only the authentication type is shown, not the credentials.
            summary.AppendLine("CHAP authentication: " + (info.Authorization.authType == M_EAuthType.eAuthType_CHAP ? "Yes" : "No"));
            SummaryLabel.Text = summary.ToString();
        }

        /// <summary>
        /// Marks the session info finished; the caller establishes the session.
        /// </summary>
        protected override void OnFinish()
        {
            base.OnFinish();
            sessionWizard.ISCSISessionInfo.bFinished = true;
        }

        private void InitializeComponent()
        {
            this.SummaryLabel = new LabelControl();
            this.SuspendLayout();
            // 
            // SummaryLabel
            // 
            this.SummaryLabel.AutoSize = false;
            this.SummaryLabel.Dock = DockStyle.Fill;
            this.SummaryLabel.Padding = new Padding(12);
            // 
            // CreateISCSISessionFinishPage
            // 
            this.Controls.Add(this.SummaryLabel);
            this.Size = new Size(500, 280);
            this.ResumeLayout(false);
        }
    }
}
