using System.Drawing;
using System.Windows.Forms;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// The window shown while the managed servers are being connected. It closes when the first
    /// server has finished initializing, or after a few seconds when none reports.
    /// </summary>
    public static class SplashScreen
    {
        private const int MaxShownMilliseconds = 5000;
        private static Form splashForm;
        private static readonly object splashLock = new object();

        public static void ShowSplashScreen()
        {
            lock (splashLock)
            {
                if (splashForm != null)
                    return;

                Form form = new Form();
                form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                form.ControlBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ClientSize = new Size(300, 80);
                form.Text = GlobalConstants.SnapDriveCaption;
                Label label = new Label();
                label.Dock = DockStyle.Fill;
                label.TextAlign = ContentAlignment.MiddleCenter;
                label.Text = "Loading SnapDrive...";
                form.Controls.Add(label);

                Timer timer = new Timer();
                timer.Interval = MaxShownMilliseconds;
                timer.Tick += delegate { timer.Stop(); timer.Dispose(); CloseSplash(); };
                splashForm = form;
                form.Show();
                form.Refresh();
                timer.Start();
            }
        }

        /// <summary>
        /// Closes the window; callable from any thread, and harmless when none is shown.
        /// </summary>
        public static void CloseSplash()
        {
            Form form;
            lock (splashLock)
            {
                form = splashForm;
                splashForm = null;
            }
            if (form == null || form.IsDisposed)
                return;
            if (form.InvokeRequired)
                form.BeginInvoke(new MethodInvoker(form.Close));
            else
                form.Close();
        }
    }
}
