/*
 * Dialog that shows a volume's current drive letter and mount paths and closes as soon as the user
 * picks one change. Add and Change both go through ChooseMount, which opens AddDriveLetterPathForm
 * with this dialog's server, node info and shared flag, then copies that dialog's strNewMount.
 * Remove copies the selected list entry. Each of these sets UserActionType and closes with OK,
 * while Cancel leaves NoAction and the empty strings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Lists the drive letter and paths of a disk's volume and lets the user pick one change: add
    /// a drive letter or path, change the drive letter, or remove the selected entry. The dialog
    /// closes with OK as soon as the change is chosen; UserActionType tells which one, with
    /// strNewMount (the new letter or path, see AddDriveLetterPathForm) or szText (the entry to
    /// remove, as listed) and pVolumeName (the volume) for the caller to carry it out.
    /// </summary>
    public class ChangeDriveLetterPathForm : XtraForm
    {
        /// <summary>
        /// Stays NoAction when the dialog is cancelled.
        /// </summary>
        public ChangeDriveLetterUserActionType UserActionType = ChangeDriveLetterUserActionType.NoAction;
        public string pVolumeName;
        public string strNewMount = "";
        public string szText = "";

        private SnapDriveServer server;
        private VDSysInfoBuffer sysInfoBuffer;
        private List<string> volumePathNames;
        private bool bShared;

        private LabelControl listLabel;
        private ListBox pathList;
        private SimpleButton addButton;
        private SimpleButton changeButton;
        private SimpleButton removeButton;
        private SimpleButton cancelButton;

        /// <param name="volumePathNames">The disk's drive letter (one character, e.g. "E") and paths.</param>
        public ChangeDriveLetterPathForm(SnapDriveServer svr, VDSysInfoBuffer vdSysInfoBuffer, ref List<string> volumePathNames,
            string volume, bool bShared)
        {
            server = svr;
            sysInfoBuffer = vdSysInfoBuffer;
            this.volumePathNames = volumePathNames;
            pVolumeName = volume;
            this.bShared = bShared;
            InitializeComponent();

            foreach (string name in this.volumePathNames)
            {
                // A one-character name is a bare drive letter and is shown as, for example, "E:\".
                // The list, and therefore szText, holds this display form, not the form in
                // volumePathNames.
                pathList.Items.Add(name.Length == 1 ? name + ":\\" : name);
            }
            if (pathList.Items.Count > 0)
            {
                pathList.SelectedIndex = 0;
            }
            UpdateButtons();
        }

        private bool HasDriveLetter
        {
            get
            {
                // Checks the names as they were passed in, not the display form shown in the list.
                foreach (string name in volumePathNames)
                {
                    if (DiskCreateInfo.IsItADriveLetter(name))
                        return true;
                }
                return false;
            }
        }

        private void UpdateButtons()
        {
            string szSelected = pathList.SelectedItem as string;
            changeButton.Enabled = szSelected != null && DiskCreateInfo.IsItADriveLetter(szSelected);
            // Remove accepts any selected entry. With an empty list nothing is selected, so both
            // Change and Remove stay disabled.
            removeButton.Enabled = szSelected != null;
        }

        private void pathList_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Asks for the drive letter or path to add, or for the new drive letter, and ends the
        /// dialog with that change.
        /// </summary>
        private void ChooseMount(bool bChange)
        {
            // When adding, a letter may be chosen only if the volume has none yet. When changing,
            // a letter is always allowed, and because the folder radio is disabled it is the only
            // choice.
            using (AddDriveLetterPathForm form = new AddDriveLetterPathForm(server, sysInfoBuffer, bShared, bChange || !HasDriveLetter,
                bChange, pVolumeName, SDOperationType.ChangeDriveLetterPath))
            {
                // Cancelling the inner dialog keeps this dialog open and records nothing.
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                strNewMount = form.strNewMount;
            }
            UserActionType = bChange ? ChangeDriveLetterUserActionType.ChangeOperation : ChangeDriveLetterUserActionType.AddOperation;
            // Setting DialogResult before Close makes ShowDialog return OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            ChooseMount(false);
        }

        private void changeButton_Click(object sender, EventArgs e)
        {
            ChooseMount(true);
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            // The entry is taken as displayed, so a drive letter arrives as "E:\" rather than "E".
            szText = (string)pathList.SelectedItem;
            UserActionType = ChangeDriveLetterUserActionType.DeleteOperation;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            listLabel = new LabelControl();
            pathList = new ListBox();
            addButton = new SimpleButton();
            changeButton = new SimpleButton();
            removeButton = new SimpleButton();
            cancelButton = new SimpleButton();
            SuspendLayout();

            listLabel.AutoSize = false;
            listLabel.Location = new Point(12, 12);
            listLabel.Size = new Size(380, 16);
            listLabel.Text = "Drive letter and paths of the disk:";

            pathList.Location = new Point(12, 32);
            pathList.Size = new Size(380, 96);
            pathList.TabIndex = 0;
            pathList.SelectedIndexChanged += new EventHandler(pathList_SelectedIndexChanged);

            addButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            addButton.Location = new Point(12, 138);
            addButton.Size = new Size(80, 25);
            addButton.TabIndex = 1;
            addButton.Text = "&Add...";
            addButton.Click += new EventHandler(addButton_Click);

            changeButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            changeButton.Location = new Point(98, 138);
            changeButton.Size = new Size(80, 25);
            changeButton.TabIndex = 2;
            changeButton.Text = "&Change...";
            changeButton.Click += new EventHandler(changeButton_Click);

            removeButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            removeButton.Location = new Point(184, 138);
            removeButton.Size = new Size(80, 25);
            removeButton.TabIndex = 3;
            removeButton.Text = "&Remove";
            removeButton.Click += new EventHandler(removeButton_Click);

            cancelButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(312, 138);
            cancelButton.Size = new Size(80, 25);
            cancelButton.TabIndex = 4;
            cancelButton.Text = "Cancel";

            CancelButton = cancelButton;
            ClientSize = new Size(404, 175);
            Controls.Add(listLabel);
            Controls.Add(pathList);
            Controls.Add(addButton);
            Controls.Add(changeButton);
            Controls.Add(removeButton);
            Controls.Add(cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CHANGEDR_CHANGED_502");
            ResumeLayout(false);
        }
    }
}
