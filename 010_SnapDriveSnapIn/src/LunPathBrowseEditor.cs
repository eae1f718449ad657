using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// The LUN path box of the storage system browser: the path can be typed, or picked from the
    /// drop-down list of the storage system's volumes. A path picked from the list is handed to the
    /// owning FilerBrowserCtrl before the Closed event is raised.
    /// </summary>
    public class LunPathBrowseEditor : ComboBoxEdit
    {
        private FilerBrowserCtrl filerBrowser;
        private DXErrorProvider errorProvider;

        /// <summary>
        /// The path shown in the box.
        /// </summary>
        public string LunPathSelected
        {
            get { return Text.Trim(); }
            set { Text = value == null ? "" : value; }
        }

        public void InitializeControl(FilerBrowserCtrl ctrl)
        {
            filerBrowser = ctrl;
            Properties.Items.Clear();
        }

        /// <summary>
        /// Lists the paths of the storage system's volumes ("/vol/vol1").
        /// </summary>
        public void AddFilerNode(string sFilerName, List<VolumeInfo> volumes)
        {
            if (volumes == null)
                return;
            foreach (VolumeInfo volume in volumes)
                Properties.Items.Add(FilerBrowserCtrl.VOLDELIMITER + volume.name);
        }

        public void RemoveFilerNode()
        {
            Properties.Items.Clear();
        }

        public void SetError(string szErrorText)
        {
            if (errorProvider == null)
                errorProvider = new DXErrorProvider();
            errorProvider.SetError(this, szErrorText, ErrorType.Critical);
        }

        public void ClearError()
        {
            if (errorProvider != null)
                errorProvider.SetError(this, "");
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            if (SelectedItem != null)
            {
                LunPathSelected = SelectedItem.ToString();
                if (filerBrowser != null)
                    filerBrowser.SetVolumePath(LunPathSelected, false);
            }
            base.OnDropDownClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && errorProvider != null)
                errorProvider.Dispose();
            base.Dispose(disposing);
        }
    }
}
