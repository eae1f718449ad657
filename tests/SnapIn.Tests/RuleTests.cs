using System.Linq;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using SnapDriveSnapIn;
using Xunit;

namespace SnapIn.Tests
{
    /// <summary>The rules and error paths the jobs rest on.</summary>
    [Collection("console")]
    public class RuleTests
    {
        readonly SnapInConsole c;

        public RuleTests(SnapInConsole console)
        {
            c = console;
        }

        [Fact]
        public void AnUnreachableServerOffersOnlyRefreshAndRemoval()
        {
            string port = SnapInConsole.FreePort();
            c.Ui(() =>
            {
                c.Root.AddSnapDriveNode("127.0.0.1", port, false);
                c.Root.AddSnapDriveNode("127.0.0.1", port, false);
            });
            var node = c.Root.Children.OfType<SnapDriveInstanceNode>().Single(n => n.server.ServerName == "127.0.0.1");
            var actions = c.WaitFor(() => node.DisplayName == "127.0.0.1" && node.ActionsPaneItems.Count > 0
                ? node.ActionsPaneItems.OfType<Microsoft.ManagementConsole.Action>().Select(a => a.DisplayName).ToList() : null);
            Assert.Equal(new[] { ActionItemConstants.actionUnmanageServer }, actions);
            Assert.Equal(StandardVerbs.Refresh, node.EnabledStandardVerbs);
            Assert.Empty(c.Ui(() => node.Children.OfType<ScopeNode>().ToList()));
            c.Trigger(node, ActionItemConstants.actionUnmanageServer);
            c.Answer("Are you sure", DialogResult.Yes);
            c.WaitFor(() => !c.Root.Children.OfType<SnapDriveInstanceNode>().Contains(node));
        }

        [Fact]
        public void TheCreateDiskWizardRefusesTheNameOfAnExistingLun()
        {
            c.NewDisk("lunr1", "F:");
            var wizard = c.CreateDisk("lunr1");
            var browser = SnapInConsole.Get<FilerBrowserCtrl>(c.Page<CreateDiskWizPathPage>(wizard), "StorageSystemExplorer");
            var name = SnapInConsole.Get<Control>(browser, "LunNameTextBox");
            c.Ui(() => wizard.btnNext.PerformClick());
            var error = SnapInConsole.Get<ErrorProvider>(browser, "ErrorProvider");
            Assert.Contains("already exists", c.WaitFor(() => error.GetError(name) != "" ? error.GetError(name) : null));
            Assert.IsType<CreateDiskWizPathPage>(c.Page<WizardPageBase>(wizard));
            c.Ui(() => wizard.btnCancel.PerformClick());
        }

        [Fact]
        public void ASnapshotRowWithoutInfoFindsTheCreateBehindARestore()
        {
            var holder = SDOperationProgressHolder.GetUniqueInstance();
            var data = new SDOperationData("", SDOperationStatus.OperationStarted);
            var restore = new SnapOperation(SDOperationType.SnapRestore, SDOperationStatus.OperationStarted, null, "snapr", eSnapShotNodeType.e_RegularSnapShots, "rulehost");
            var create = new SnapOperation(SDOperationType.SnapCreate, SDOperationStatus.OperationStarted, null, "snapc", eSnapShotNodeType.e_RegularSnapShots, "rulehost");
            holder.AddOperationProgressMessage("rulehost", restore, "rulehost", data);
            holder.AddOperationProgressMessage("rulehost", create, "rulehost", data);
            try
            {
                Assert.Same(create, holder.FindSnapOperation("rulehost", null, out _));
            }
            finally
            {
                holder.RemoveOperationProgress("rulehost", restore);
                holder.RemoveOperationProgress("rulehost", create);
            }
        }
    }
}
