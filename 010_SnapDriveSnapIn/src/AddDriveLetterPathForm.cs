/*
 * Dialog that asks where a volume should be mounted: at a free drive letter or at a folder path.
 * The constructor fills the letter combo from GetFreeDriveLetters, which combines the used-drive
 * masks of the relevant nodes in the VDSysInfoBuffer. It then enables and checks the radios from
 * the caller's flags. UpdateControls keeps the combo and the text box usable only while their own
 * radio is checked. okButton_Click writes strNewMount before ShowDialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Asks for a drive letter or an empty folder at which a volume is mounted. The drive letters
    /// offered are those no node of the disk uses (every node of the cluster for a shared disk).
    /// After OK, strNewMount holds the choice: "F:\" for a drive letter, or the folder path with a
    /// trailing backslash.
    /// </summary>
    public class AddDriveLetterPathForm : XtraForm
    {
        /// <summary>
        /// Only okButton_Click writes this field, so it stays "" when the dialog is cancelled.
        /// </summary>
        public string strNewMount = "";

        private SnapDriveServer server;
        private VDSysInfoBuffer sysInfoBuffer;
        private bool bShared;

        private LabelControl volumeLabel;
        private RadioButton driveLetterRadio;
        private ComboBoxEdit driveLetterCombo;
        private RadioButton folderRadio;
        private TextEdit folderText;
        private SimpleButton okButton;
        private SimpleButton cancelButton;

        /// <param name="bShared">The disk is shared by the nodes of a cluster.</param>
        /// <param name="bDriveLetterAllowed">A drive letter may be chosen (a volume has at most one).</param>
        /// <param name="bChangeDriveLetter">Only a new drive letter is asked for, to replace the current one.</param>
        public AddDriveLetterPathForm(SnapDriveServer svr, VDSysInfoBuffer vdSysInfoBuffer, bool bShared, bool bDriveLetterAllowed,
            bool bChangeDriveLetter, string volumeName, SDOperationType operationType)
        {
            server = svr;
            sysInfoBuffer = vdSysInfoBuffer;
            this.bShared = bShared;
            InitializeComponent();

            volumeLabel.Text = string.IsNullOrEmpty(volumeName) ? "" : "Volume: " + volumeName;
            foreach (char letter in GetFreeDriveLetters())
            {
                driveLetterCombo.Properties.Items.Add(letter + ":");
            }
            if (driveLetterCombo.Properties.Items.Count > 0)
            {
                driveLetterCombo.SelectedIndex = 0;
            }

            // Exactly one radio starts checked: the letter radio when it is enabled, and otherwise
            // the folder radio.
            driveLetterRadio.Enabled = bDriveLetterAllowed && driveLetterCombo.Properties.Items.Count > 0;
            folderRadio.Enabled = !bChangeDriveLetter;
            driveLetterRadio.Checked = driveLetterRadio.Enabled;
            folderRadio.Checked = !driveLetterRadio.Enabled;
            UpdateControls();

            // The change-letter title takes priority over the title chosen by operation type.
            if (bChangeDriveLetter)
                Text = "Change Drive Letter";
            else if (operationType == SDOperationType.SnapConnect)
                Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_CONNECT_446");
            else
                Text = "Add Drive Letter or Path";
        }

        /// <summary>
        /// The letters D to Z that none of the nodes concerned uses. Each node reports the drives
        /// it uses as a bit mask, bit 0 standing for A.
        /// </summary>
        private List<char> GetFreeDriveLetters()
        {
            uint usedDrives = 0;
            bool bNodeFound = false;
            foreach (VDSysInfo node in sysInfoBuffer.Buffer)
            {
                // For an unshared disk only the node whose name matches the server's host name
                // (case-insensitive) counts. For a shared disk the drives of every node are
                // merged.
                if (!bShared && string.Compare(node.szNodeName, server.HostName, true) != 0)
                    continue;
                usedDrives |= node.dwDrives;
                bNodeFound = true;
            }
            // If no node matched the host name, the union over all nodes is used, so no letter in
            // use on any node is offered.
            if (!bNodeFound)
            {
                foreach (VDSysInfo node in sysInfoBuffer.Buffer)
                    usedDrives |= node.dwDrives;
            }

            List<char> letters = new List<char>();
            // A, B and C are never offered.
            for (char letter = 'D'; letter <= 'Z'; letter++)
            {
                // Bit n stands for letter 'A' + n. With usedDrives = 0x1C (C, D and E in use), D
                // and E are skipped and the list starts at F.
                if ((usedDrives & (1u << (letter - 'A'))) == 0)
                    letters.Add(letter);
            }
            return letters;
        }

        private void UpdateControls()
        {
            driveLetterCombo.Enabled = driveLetterRadio.Checked;
            folderText.Enabled = folderRadio.Checked;
        }

        private void radio_CheckedChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (driveLetterRadio.Checked)
            {
                // SelectedItem holds the "X:" text added in the constructor. The combo's editor is
                // disabled, so no other text can be typed.
                strNewMount = (string)driveLetterCombo.SelectedItem + "\\";
                return;
            }

            // Surrounding spaces are trimmed and a backslash is added only when one is missing, so
            // "C:\Mnt" and "C:\Mnt\" both give "C:\Mnt\". A blank box gives "\".
            string szFolder = folderText.Text.Trim();
            if (!szFolder.EndsWith("\\"))
                szFolder += "\\";
            strNewMount = szFolder;
        }

        private void InitializeComponent()
        {
            volumeLabel = new LabelControl();
            driveLetterRadio = new RadioButton();
            driveLetterCombo = new ComboBoxEdit();
            folderRadio = new RadioButton();
            folderText = new TextEdit();
            okButton = new SimpleButton();
            cancelButton = new SimpleButton();
            SuspendLayout();

            volumeLabel.AutoSize = false;
            volumeLabel.Location = new Point(12, 12);
            volumeLabel.Size = new Size(380, 16);

            driveLetterRadio.Location = new Point(12, 38);
            driveLetterRadio.Size = new Size(240, 20);
            driveLetterRadio.Text = "&Assign the following drive letter:";
            driveLetterRadio.TabIndex = 0;
            driveLetterRadio.CheckedChanged += new EventHandler(radio_CheckedChanged);

            driveLetterCombo.Location = new Point(258, 37);
            driveLetterCombo.Size = new Size(60, 20);
            driveLetterCombo.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            driveLetterCombo.TabIndex = 1;

            folderRadio.Location = new Point(12, 68);
            folderRadio.Size = new Size(300, 20);
            folderRadio.Text = "&Mount in the following empty NTFS folder:";
            folderRadio.TabIndex = 2;
            folderRadio.CheckedChanged += new EventHandler(radio_CheckedChanged);

            folderText.Location = new Point(30, 92);
            folderText.Size = new Size(362, 20);
            folderText.TabIndex = 3;

            okButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(226, 128);
            okButton.Size = new Size(80, 25);
            okButton.TabIndex = 4;
            okButton.Text = "OK";
            okButton.Click += new EventHandler(okButton_Click);

            cancelButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(312, 128);
            cancelButton.Size = new Size(80, 25);
            cancelButton.TabIndex = 5;
            cancelButton.Text = "Cancel";

            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(404, 165);
            Controls.Add(volumeLabel);
            Controls.Add(driveLetterRadio);
            Controls.Add(driveLetterCombo);
            Controls.Add(folderRadio);
            Controls.Add(folderText);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
