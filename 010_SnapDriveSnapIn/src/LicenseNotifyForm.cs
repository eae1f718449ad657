/*
 * A fixed-size modal notice built in code: InitializeComponent lays out a warning icon, the
 * expired-license header, the message label, the reminder check box and the OK button. OK closes
 * the form with DialogResult.OK and copies the check box state into m_bRemindIn3Days.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Reminds the user that the license of a module has expired and is in its grace period. The
    /// caller sets Message before ShowDialog; after OK, m_bRemindIn3Days tells whether the user
    /// asked to be reminded again in three days.
    /// </summary>
    public class LicenseNotifyForm : XtraForm
    {
        public bool m_bRemindIn3Days = false;

        private PictureBox iconBox;
        private LabelControl headerLabel;
        private LabelControl messageLabel;
        private CheckEdit remindCheck;
        private SimpleButton okButton;

        public LicenseNotifyForm()
        {
            InitializeComponent();
        }

        public string Message
        {
            get { return messageLabel.Text; }
            set { messageLabel.Text = value; }
        }

        /// <summary>
        /// Runs on the OK click, before ShowDialog returns, so the field holds the user's choice
        /// when the result is OK; closing the form any other way leaves the field unchanged.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            m_bRemindIn3Days = remindCheck.Checked;
        }

        private void InitializeComponent()
        {
            iconBox = new PictureBox();
            headerLabel = new LabelControl();
            messageLabel = new LabelControl();
            remindCheck = new CheckEdit();
            okButton = new SimpleButton();
            SuspendLayout();

            iconBox.Location = new Point(14, 16);
            iconBox.Size = new Size(32, 32);
            iconBox.Image = SystemIcons.Warning.ToBitmap();
            iconBox.TabStop = false;

            headerLabel.AutoSize = false;
            headerLabel.Location = new Point(60, 14);
            headerLabel.Size = new Size(340, 32);
            headerLabel.Text = ResourceString.GetString(MessageConstants.IDS_EXPIRED_LICENSE);

            messageLabel.AutoSize = false;
            messageLabel.Location = new Point(60, 50);
            messageLabel.Size = new Size(340, 48);

            remindCheck.Location = new Point(60, 104);
            remindCheck.Size = new Size(340, 20);
            remindCheck.Properties.Caption = "&Remind me again in 3 days";
            remindCheck.TabIndex = 1;

            okButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(320, 134);
            okButton.Size = new Size(80, 25);
            okButton.TabIndex = 0;
            okButton.Text = "OK";
            okButton.Click += new EventHandler(okButton_Click);

            AcceptButton = okButton;
            ClientSize = new Size(414, 171);
            Controls.Add(iconBox);
            Controls.Add(headerLabel);
            Controls.Add(messageLabel);
            Controls.Add(remindCheck);
            Controls.Add(okButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = GlobalConstants.SnapDriveCaption;
            ResumeLayout(false);
        }
    }
}
