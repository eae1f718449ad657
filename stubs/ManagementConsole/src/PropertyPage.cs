// Stands in for MMC 3.0 (Microsoft.ManagementConsole): a page of a property sheet. Nothing in the
// snap-in opens a property sheet, so MmcHost never shows one; the callbacks keep MMC's defaults.
using System.Windows.Forms;

namespace Microsoft.ManagementConsole
{
    public class PropertyPage
    {
        public PropertyPage()
        {
        }

        public string Title { get; set; }

        public Control Control { get; set; }

        /// <summary>True when the page holds changes not yet applied.</summary>
        public bool Dirty { get; set; }

        protected virtual void OnInitialize()
        {
        }

        protected virtual bool OnApply()
        {
            return true;
        }

        protected virtual bool OnOK()
        {
            return OnApply();
        }

        protected virtual bool QueryCancel()
        {
            return true;
        }

        protected virtual void OnCancel()
        {
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
