/*
 * Shows the first page of the create and connect disk wizards: a heading and a text that say what
 * the wizard does. The constructor records which wizard owns the page, and OnSetActive fills the
 * labels and the wizard title from that choice each time the page is shown, then moves the focus
 * to Next.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// First step of the create and connect disk wizards: tells the user what the wizard does.
    /// </summary>
    public class DiskWizWelcomePage : WizardPageBase
    {
        /// <summary>
        /// Stays None when the wizard is neither kind; OnSetActive then shows the create disk text.
        /// </summary>
        private DiskWizardType diskWizardType;
        private LabelControl TitleLabel;
        private LabelControl TextLabel;

        public DiskWizWelcomePage(WizardFormBase wiz)
            : base(wiz)
        {
            if (wiz is CreateDiskWizard)
            {
                diskWizardType = DiskWizardType.CreateDisk;
            }
            else if (wiz is ConnectDiskWizard)
            {
                diskWizardType = DiskWizardType.ConnectDisk;
            }
            InitializeComponent();
            // Exterior layout, unlike the interior layout of the later steps.
            LayOut = PageLayOut.Exterior;
            // Both wizards find this page under the create wizard's welcome page name.
            Name = CreateDiskWizard.szCreateDiskWizWelcomePage;
        }

        protected override void OnSetActive()
        {
            base.OnSetActive();
            // Sets the default side bar image every time the page becomes active.
            Wizard.SideBarImage = WizardFormBase.DefaultSideBarImage;
            if (diskWizardType == DiskWizardType.ConnectDisk)
            {
                Wizard.Title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTD_CONNECT_73");
                TitleLabel.Text = "Welcome to the Connect Disk Wizard";
                TextLabel.Text = "This wizard connects this host to an existing LUN on a storage system.\n\n"
                    + "You choose the LUN, the disk type, the drive letter or mount point and the initiators "
                    + "through which the host reaches the LUN.\n\nClick Next to continue.";
            }
            else
            {
                Wizard.Title = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_CREATED_79");
                TitleLabel.Text = "Welcome to the Create Disk Wizard";
                TextLabel.Text = "This wizard creates a LUN on a storage system and connects it to this host as a disk.\n\n"
                    + "You choose the storage system, the LUN path and name, the disk type, the size, the drive letter "
                    + "or mount point and the initiators through which the host reaches the LUN.\n\nClick Next to continue.";
            }
            // Cleared because the other steps set a subtitle when they are shown.
            Wizard.SubTitle = "";
            // Focus on Next lets the user go on from the keyboard straight away.
            Wizard.btnNext.Focus();
        }

        private void InitializeComponent()
        {
            this.TitleLabel = new LabelControl();
            this.TextLabel = new LabelControl();
            this.SuspendLayout();
            this.TitleLabel.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            this.TitleLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
            this.TitleLabel.Location = new Point(12, 12);
            this.TitleLabel.Size = new Size(360, 44);
            this.TitleLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TitleLabel.Name = "TitleLabel";
            this.TextLabel.Font = new Font("Tahoma", 8.25F);
            this.TextLabel.AutoSizeMode = LabelAutoSizeMode.Vertical;
            this.TextLabel.Location = new Point(12, 64);
            this.TextLabel.Size = new Size(360, 190);
            this.TextLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.TextLabel.Name = "TextLabel";
            this.Controls.Add(this.TitleLabel);
            this.Controls.Add(this.TextLabel);
            this.Name = "DiskWizWelcomePage";
            this.Size = new Size(383, 276);
            this.ResumeLayout(false);
        }
    }
}
