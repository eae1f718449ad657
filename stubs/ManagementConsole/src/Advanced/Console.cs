// Stands in for MMC 3.0 (Microsoft.ManagementConsole.Advanced): the console window as the snap-in
// sees it. ShowDialog shows a form modally over the console window.
using System.Windows.Forms;

namespace Microsoft.ManagementConsole.Advanced
{
    public sealed class Console
    {
        private readonly NamespaceSnapInBase snapIn;

        internal Console(NamespaceSnapInBase snapIn)
        {
            this.snapIn = snapIn;
        }

        public DialogResult ShowDialog(Form form)
        {
            if (snapIn.Host == null)
            {
                return form.ShowDialog();
            }
            return snapIn.Host.ShowDialog(form);
        }
    }
}
