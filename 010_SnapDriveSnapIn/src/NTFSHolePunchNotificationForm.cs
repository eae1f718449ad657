/*
 * Shows a disk's space statistics and asks how many minutes space reclamation may run. The
 * constructor presets the spin editor from m_TimeOut, 60 at construction. It fills the statistics
 * label from the M_VDStatistics it is given, converting each byte count to megabytes, and chooses
 * the recommendation text by bIsRequired. Clicking Start copies the spin value into m_TimeOut and
 * closes the dialog with OK, so the caller reads m_TimeOut only after that result. Cancel leaves
 * m_TimeOut at its earlier value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Shows how much of the disk the host uses and how much the storage system holds for it,
    /// which tells how much space reclamation can give back, and asks how long the reclamation
    /// may run. Start closes the dialog with OK; m_TimeOut then holds the limit in minutes.
    /// </summary>
    public class NTFSHolePunchNotificationForm : XtraForm
    {
        public uint m_TimeOut = 60;

        private const ulong BytesInMB = 1024 * 1024;

        private LabelControl statisticsLabel;
        private LabelControl recommendationLabel;
        private LabelControl timeOutLabel;
        private SpinEdit timeOutSpin;
        private SimpleButton startButton;
        private SimpleButton cancelButton;

        public NTFSHolePunchNotificationForm(M_VDStatistics statistics)
        {
            InitializeComponent();
            timeOutSpin.Value = m_TimeOut;
            statisticsLabel.Text = string.Format(
                "Disk size: {0}\nUsed by the host: {1}\nUsed on the storage system: {2}\nSpace that can be reclaimed: {3}",
                FormatBytes(statistics.uiTotalLUNSizeonHost), FormatBytes(statistics.nOccupiedSizeonHost),
                FormatBytes(statistics.nOccupiedSizeonFiler), FormatBytes(statistics.dwdifference));
            recommendationLabel.Text = statistics.bIsRequired
                ? "Space reclamation is recommended for this disk."
                : "Little space can be reclaimed on this disk; space reclamation is not needed now.";
        }

        private static string FormatBytes(ulong bytes)
        {
            // Integer division drops any remainder: 1,572,864 bytes gives 1 MB, and anything under
            // 1,048,576 bytes gives 0.
            return DiskSizeFormatter.FormatDiskSize(bytes / BytesInMB);
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            m_TimeOut = (uint)timeOutSpin.Value;
        }

        private void InitializeComponent()
        {
            statisticsLabel = new LabelControl();
            recommendationLabel = new LabelControl();
            timeOutLabel = new LabelControl();
            timeOutSpin = new SpinEdit();
            startButton = new SimpleButton();
            cancelButton = new SimpleButton();
            SuspendLayout();

            statisticsLabel.AutoSize = false;
            statisticsLabel.Location = new Point(12, 12);
            statisticsLabel.Size = new Size(380, 68);

            recommendationLabel.AutoSize = false;
            recommendationLabel.Location = new Point(12, 86);
            recommendationLabel.Size = new Size(380, 32);

            timeOutLabel.Location = new Point(12, 129);
            timeOutLabel.Size = new Size(230, 16);
            timeOutLabel.Text = "&Stop space reclamation after (minutes):";

            timeOutSpin.Location = new Point(248, 126);
            timeOutSpin.Size = new Size(80, 20);
            timeOutSpin.Minimum = 1;
            timeOutSpin.Maximum = GlobalConstants.SPACE_RECLAIMER_MAX_TIMEOUT_VAL;
            timeOutSpin.TabIndex = 0;

            startButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            startButton.DialogResult = DialogResult.OK;
            startButton.Location = new Point(226, 162);
            startButton.Size = new Size(80, 25);
            startButton.TabIndex = 1;
            startButton.Text = "&Start";
            startButton.Click += new EventHandler(startButton_Click);

            cancelButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new Point(312, 162);
            cancelButton.Size = new Size(80, 25);
            cancelButton.TabIndex = 2;
            cancelButton.Text = "Cancel";

            AcceptButton = startButton;
            CancelButton = cancelButton;
            ClientSize = new Size(404, 199);
            Controls.Add(statisticsLabel);
            Controls.Add(recommendationLabel);
            Controls.Add(timeOutLabel);
            Controls.Add(timeOutSpin);
            Controls.Add(startButton);
            Controls.Add(cancelButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_SPACERE_414");
            ResumeLayout(false);
        }
    }
}
