/*
 * Collects a server name, a port and a cluster choice, checks them when Add is pressed, and passes
 * them to the root node, which does the adding. Enter presses Add. Cancel or Escape closes the
 * dialog with DialogResult.Cancel and adds nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Asks for the name and port of a SnapDrive server to manage and hands them to the root node,
    /// which adds the server's node (and, when asked, the nodes of the other members of its
    /// cluster).
    /// </summary>
    public class SDServerRegistrationForm : XtraForm
    {
        /// <summary>
        /// The port the SnapDrive service listens on unless it was installed with another one.
        /// </summary>
        public static string DefaultPort = "808";

        private SnapDriveRootNode rootNode;
        private LabelControl serverNameLabel;
        private TextEdit serverNameText;
        private LabelControl portLabel;
        private TextEdit portText;
        private CheckEdit addClusterNodesCheck;
        private SimpleButton addButton;
        private SimpleButton cancelButton;

        public SDServerRegistrationForm(SnapDriveRootNode root)
        {
            rootNode = root;
            InitializeComponent();
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            string szServerName = serverNameText.Text.Trim();
            string szPort = portText.Text.Trim();
            ushort port;

            // An empty name is rejected, and so is a name holding a space, backslash, slash or
            // colon, so "srv1:808" or "\\srv1" stops here with focus back on the name box.
            if (szServerName.Length == 0 || szServerName.IndexOfAny(new char[] { ' ', '\\', '/', ':' }) >= 0)
            {
                XtraMessageBox.Show("Enter the name of the SnapDrive server.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                serverNameText.Focus();
                return;
            }
            // ushort.TryParse limits the port to 0–65535, and the zero check then leaves 1–65535,
            // so "70000" and "abc" fail to parse and "0" fails the check.
            if (!ushort.TryParse(szPort, out port) || port == 0)
            {
                XtraMessageBox.Show("Enter the port of the SnapDrive service, a number between 1 and 65535.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                portText.Focus();
                return;
            }

            // The parsed number is passed instead of the typed text, which normalizes it: " 0808"
            // is trimmed to "0808", parsed as 808 and handed on as "808".
            rootNode.AddSnapDriveNode(szServerName, port.ToString(), addClusterNodesCheck.Checked);
            // The node is already added by this point, and setting OK lets the code that showed
            // the dialog tell Add from Cancel.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            serverNameLabel = new LabelControl();
            serverNameText = new TextEdit();
            portLabel = new LabelControl();
            portText = new TextEdit();
            addClusterNodesCheck = new CheckEdit();
            addButton = new SimpleButton();
            cancelButton = new SimpleButton();
            SuspendLayout();

            serverNameLabel.Location = new Point(12, 17);
            serverNameLabel.Size = new Size(120, 16);
            serverNameLabel.Text = "&Server name:";

            serverNameText.Location = new Point(138, 14);
            serverNameText.Size = new Size(230, 20);
            serverNameText.TabIndex = 0;

            portLabel.Location = new Point(12, 49);
            portLabel.Size = new Size(120, 16);
            portLabel.Text = "&Port:";

            portText.Location = new Point(138, 46);
            portText.Size = new Size(80, 20);
            portText.TabIndex = 1;
            portText.Text = DefaultPort;

            addClusterNodesCheck.Location = new Point(138, 76);
            addClusterNodesCheck.Size = new Size(230, 20);
            addClusterNodesCheck.Properties.Caption = "Add all the &nodes of its cluster";
            addClusterNodesCheck.TabIndex = 2;

            addButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            addButton.Location = new Point(202, 110);
            addButton.Size = new Size(80, 25);
            addButton.TabIndex = 3;
            addButton.Text = "&Add";
            addButton.Click += new EventHandler(addButton_Click);

            cancelButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(288, 110);
            cancelButton.Size = new Size(80, 25);
            cancelButton.TabIndex = 4;
            cancelButton.Text = "Cancel";

            AcceptButton = addButton;
            CancelButton = cancelButton;
            ClientSize = new Size(382, 147);
            Controls.Add(serverNameLabel);
            Controls.Add(serverNameText);
            Controls.Add(portLabel);
            Controls.Add(portText);
            Controls.Add(addClusterNodesCheck);
            Controls.Add(addButton);
            Controls.Add(cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_ADDSNAP_448");
            ResumeLayout(false);
        }
    }
}
