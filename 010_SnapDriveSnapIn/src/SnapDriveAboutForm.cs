/*
 * Shows a fixed-size dialog with the logo, the product caption and a details text. The details are
 * built once from the snap-in assembly's version and from what the given server holds about
 * itself. OK closes it on both Enter and Escape.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Shows the version of the snap-in and what the managed server reported about itself when it
    /// was connected: its host name, the version of its SnapDrive service and its system type.
    /// </summary>
    public class SnapDriveAboutForm : XtraForm
    {
        private SnapDriveServer server;
        private PictureBox logoBox;
        private LabelControl productLabel;
        private LabelControl detailsLabel;
        private SimpleButton okButton;

        public SnapDriveAboutForm(SnapDriveServer svr)
        {
            server = svr;
            InitializeComponent();

            // This must run after InitializeComponent, because detailsLabel only exists from then
            // on. The text is never refreshed later, and a null svr fails here.
            detailsLabel.Text = string.Format(
                "Snap-in version: {0}\n\nServer: {1}\nHost name: {2}\nSnapDrive service version: {3}\nSystem type: {4}",
                Assembly.GetExecutingAssembly().GetName().Version, server.ServerName, server.HostName, server.SdAdapterInstance.SDVersion, server.SystemType);
        }

        private void InitializeComponent()
        {
            logoBox = new PictureBox();
            productLabel = new LabelControl();
            detailsLabel = new LabelControl();
            okButton = new SimpleButton();
            SuspendLayout();

            logoBox.Location = new Point(14, 16);
            logoBox.Size = new Size(32, 32);
            logoBox.Image = SDManagedResources.SDResourceAccessor.GetBitmap("SnapDriveServerLogo_32");
            logoBox.TabStop = false;

            productLabel.Appearance.Font = new Font("Tahoma", 11F, FontStyle.Bold);
            productLabel.Appearance.Options.UseFont = true;
            productLabel.AutoSize = false;
            productLabel.Location = new Point(60, 20);
            productLabel.Size = new Size(300, 24);
            productLabel.Text = GlobalConstants.SnapDriveCaption;

            detailsLabel.AutoSize = false;
            detailsLabel.Location = new Point(60, 56);
            detailsLabel.Size = new Size(330, 104);

            okButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(310, 170);
            okButton.Size = new Size(80, 25);
            okButton.TabIndex = 0;
            okButton.Text = "OK";

            AcceptButton = okButton;
            CancelButton = okButton;
            ClientSize = new Size(404, 207);
            Controls.Add(logoBox);
            Controls.Add(productLabel);
            Controls.Add(detailsLabel);
            Controls.Add(okButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "About " + GlobalConstants.SnapDriveCaption;
            ResumeLayout(false);
        }
    }
}
