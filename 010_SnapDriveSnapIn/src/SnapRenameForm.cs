/*
 * Dialog for renaming a snapshot. The old name is shown read-only and also copied into the
 * editable box as its starting text. Validation runs in the Rename button's click handler. That
 * handler either marks the box with an error and cancels the close, or writes the trimmed text
 * back into the box for NewSnapName to read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Asks for the new name of a snapshot. Rename closes the dialog with DialogResult.Yes once the
    /// name passes the same rules as a new snapshot's name; NewSnapName then holds it, trimmed.
    /// </summary>
    public class SnapRenameForm : XtraForm
    {
        private IContainer components;
        private LabelControl oldNameLabel;
        private TextEdit oldNameText;
        private LabelControl newNameLabel;
        private TextEdit newNameText;
        private SimpleButton renameButton;
        private SimpleButton cancelButton;
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider ErrorProvider;

        public SnapRenameForm(string oldName)
        {
            InitializeComponent();
            oldNameText.Text = oldName;
            newNameText.Text = oldName;
        }

        /// <summary>
        /// Reads the text box directly, so the value is trimmed only after a successful Rename.
        /// Read after Cancel, it returns whatever was typed, untrimmed.
        /// </summary>
        public string NewSnapName
        {
            get { return newNameText.Text; }
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            string szSnapName = newNameText.Text.Trim();
            string szError = null;

            // The checks run in order and only the first failure is reported. For example, " a:b.
            // " trims to "a:b.", fails the character test on ':' and never reaches the period
            // test.
            if (szSnapName.Length == 0)
                szError = ResourceString.GetString(MessageConstants.IDS_DLG_ERR_SNAPNAME_NOENTRY);
            else if (szSnapName.IndexOfAny(new char[] { '/', '\\', '*', ':', '?', '"', '<', '>', '|' }) >= 0)
                szError = ResourceString.GetString(MessageConstants.IDS_SNAPNAME_ERROR);
            else if (szSnapName.EndsWith("."))
                szError = ResourceString.GetString(MessageConstants.IDS_SNAPNAME_PERIOD);

            if (szError != null)
            {
                ErrorProvider.SetError(newNameText, szError, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Critical);
                // The button carries DialogResult.Yes; None keeps the dialog open for a correction.
                DialogResult = DialogResult.None;
                newNameText.Focus();
                return;
            }
            // NewSnapName relies on this write-back of the trimmed name. DialogResult stays Yes,
            // so the dialog closes.
            newNameText.Text = szSnapName;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            oldNameLabel = new LabelControl();
            oldNameText = new TextEdit();
            newNameLabel = new LabelControl();
            newNameText = new TextEdit();
            renameButton = new SimpleButton();
            cancelButton = new SimpleButton();
            ErrorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(components);
            SuspendLayout();

            oldNameLabel.Location = new Point(12, 17);
            oldNameLabel.Size = new Size(110, 16);
            oldNameLabel.Text = "Snapshot name:";

            oldNameText.Location = new Point(128, 14);
            oldNameText.Size = new Size(250, 20);
            oldNameText.ReadOnly = true;
            oldNameText.TabStop = false;

            newNameLabel.Location = new Point(12, 49);
            newNameLabel.Size = new Size(110, 16);
            newNameLabel.Text = "New name:";

            newNameText.Location = new Point(128, 46);
            newNameText.Size = new Size(250, 20);
            newNameText.TabIndex = 0;

            renameButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            renameButton.DialogResult = DialogResult.Yes;
            renameButton.Location = new Point(212, 84);
            renameButton.Size = new Size(80, 25);
            renameButton.TabIndex = 1;
            renameButton.Text = "&Rename";
            renameButton.Click += new EventHandler(renameButton_Click);

            cancelButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(298, 84);
            cancelButton.Size = new Size(80, 25);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Cancel";

            ErrorProvider.ContainerControl = this;

            AcceptButton = renameButton;
            CancelButton = cancelButton;
            ClientSize = new Size(392, 121);
            Controls.Add(oldNameLabel);
            Controls.Add(oldNameText);
            Controls.Add(newNameLabel);
            Controls.Add(newNameText);
            Controls.Add(renameButton);
            Controls.Add(cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_RENAME_444");
            ResumeLayout(false);
        }
    }
}
