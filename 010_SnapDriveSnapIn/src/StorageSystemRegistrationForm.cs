/*
 * Dialog that takes a storage system name, checks it and hands it to the storage systems node. The
 * Add button has no DialogResult of its own. Each refusal therefore shows a message and returns
 * with the dialog still open, and only a successful add sets OK and closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Asks for the name of a storage system and adds it through the storage systems node; a
    /// name already in the list is refused and the dialog stays open.
    /// </summary>
    public class StorageSystemRegistrationForm : XtraForm
    {
        private StorageSystemRootNode storageSystemRootNode;
        private LabelControl nameLabel;
        private TextEdit nameText;
        private SimpleButton addButton;
        private SimpleButton cancelButton;

        public StorageSystemRegistrationForm(StorageSystemRootNode node)
        {
            storageSystemRootNode = node;
            InitializeComponent();
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            string szName = nameText.Text.Trim();
            if (szName.Length == 0)
            {
                XtraMessageBox.Show(ResourceString.GetString(MessageConstants.IDS_FILER_NAME_NOT_VALID), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                nameText.Focus();
                return;
            }
            // Spaces and both kinds of slash are refused. The check runs on the trimmed text, so
            // leading or trailing spaces pass; for example, " filer1 " becomes "filer1".
            if (szName.IndexOfAny(new char[] { ' ', '\\', '/' }) >= 0)
            {
                XtraMessageBox.Show(ResourceString.GetString(MessageConstants.IDS_FILER_NAME_INCORRECT), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                nameText.Focus();
                return;
            }
            // A false return from the node is treated as the name already being in the list.
            if (!storageSystemRootNode.AddStorageSystem(szName))
            {
                XtraMessageBox.Show("The storage system " + szName + " is already in the list.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                nameText.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            nameLabel = new LabelControl();
            nameText = new TextEdit();
            addButton = new SimpleButton();
            cancelButton = new SimpleButton();
            SuspendLayout();

            nameLabel.Location = new Point(12, 17);
            nameLabel.Size = new Size(130, 16);
            nameLabel.Text = "&Storage system name:";

            nameText.Location = new Point(148, 14);
            nameText.Size = new Size(220, 20);
            nameText.TabIndex = 0;

            addButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            addButton.Location = new Point(202, 50);
            addButton.Size = new Size(80, 25);
            addButton.TabIndex = 1;
            addButton.Text = "&Add";
            addButton.Click += new EventHandler(addButton_Click);

            cancelButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(288, 50);
            cancelButton.Size = new Size(80, 25);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Cancel";

            AcceptButton = addButton;
            CancelButton = cancelButton;
            ClientSize = new Size(382, 87);
            Controls.Add(nameLabel);
            Controls.Add(nameText);
            Controls.Add(addButton);
            Controls.Add(cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTI_ADDSTOR_40");
            ResumeLayout(false);
        }
    }
}
