/*
 * Builds a small modal question box entirely in code. The protected constructor creates an icon, a
 * message label and two buttons, then places them at fixed pixel positions between SuspendLayout
 * and ResumeLayout. Each button's text and DialogResult come from the buttons value passed in, so
 * a subclass only supplies the caption, message, buttons and icon.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// The question asked before an operation starts: an icon, a message and two buttons, OK and
    /// Cancel or Yes and No. ShowDialog returns the button pressed (Cancel or No when the dialog
    /// is closed otherwise).
    /// </summary>
    public class ConfirmFormBase : XtraForm
    {
        private PictureBox iconBox;
        private LabelControl messageLabel;
        private SimpleButton acceptButton;
        private SimpleButton rejectButton;

        protected ConfirmFormBase(string caption, string message, MessageBoxButtons buttons, Icon icon)
        {
            // Only YesNo is told apart; every other value, YesNoCancel and RetryCancel included,
            // gives the OK and Cancel pair.
            bool bYesNo = (buttons == MessageBoxButtons.YesNo);

            iconBox = new PictureBox();
            messageLabel = new LabelControl();
            acceptButton = new SimpleButton();
            rejectButton = new SimpleButton();
            SuspendLayout();

            // Positions fit a 414-pixel-wide client area. The label runs from x=60 to 400 and the
            // reject button from 320 to 400, leaving a 14-pixel right margin to match the icon's
            // left one.
            iconBox.Location = new Point(14, 16);
            iconBox.Size = new Size(32, 32);
            // ToBitmap is called directly on the argument, so icon must not be null.
            iconBox.Image = icon.ToBitmap();
            iconBox.TabStop = false;

            // With AutoSize off the label keeps its 340 by 86 box, so the buttons at y=110 stay in
            // place whatever the message length.
            messageLabel.AutoSize = false;
            messageLabel.Location = new Point(60, 14);
            messageLabel.Size = new Size(340, 86);
            messageLabel.Text = message;

            acceptButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            acceptButton.Location = new Point(232, 110);
            acceptButton.Size = new Size(80, 25);
            acceptButton.Text = bYesNo ? "&Yes" : "OK";
            acceptButton.DialogResult = bYesNo ? DialogResult.Yes : DialogResult.OK;
            acceptButton.TabIndex = 0;

            rejectButton.LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            rejectButton.Location = new Point(320, 110);
            rejectButton.Size = new Size(80, 25);
            rejectButton.Text = bYesNo ? "&No" : "Cancel";
            rejectButton.DialogResult = bYesNo ? DialogResult.No : DialogResult.Cancel;
            rejectButton.TabIndex = 1;

            // Enter presses the first button and Escape the second.
            AcceptButton = acceptButton;
            CancelButton = rejectButton;
            ClientSize = new Size(414, 147);
            Controls.Add(iconBox);
            Controls.Add(messageLabel);
            Controls.Add(acceptButton);
            Controls.Add(rejectButton);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            LookAndFeel.SkinName = GlobalConstants.SkinNameNSnapIn;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = caption;
            ResumeLayout(false);
        }
    }
}
