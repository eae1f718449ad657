using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using SDManagedInterfaces;
using SnapDriveSnapIn;
using Xunit;

namespace SnapIn.Tests
{
    /// <summary>
    /// xUnit runs every class in the "console" collection one after another and hands each the same
    /// SnapInConsole, so state one test leaves behind is what the next one sees.
    /// </summary>
    [Collection("console")]
    public class IscsiJobTests
    {
        readonly SnapInConsole c;

        public IscsiJobTests(SnapInConsole console)
        {
            c = console;
        }

        /// <summary>
        /// Reads the connected targets straight from the service, so the checks do not depend on
        /// what the tree shows.
        /// </summary>
        List<SDConnectedISCITarget> Targets()
        {
            List<SDConnectedISCITarget> targets;
            IISCSIFabricServiceFactory.CreateInstance(c.Backend).channel.EnumerateConnectedTargets("localhost", out targets);
            return targets;
        }

        iSCSIConnectionsNode Connections
        {
            get { return c.WaitFor(() => c.Server.Children.OfType<iSCSIConnectionsNode>().FirstOrDefault()); }
        }

        iSCSITargetNode TargetNode()
        {
            var connections = Connections;
            // The node is selected and refreshed before the wait, so that its target children are
            // loaded.
            c.Ui(() => c.Window.SelectScopeNode(connections));
            c.Ui(() => c.Window.RefreshNode(connections));
            return c.WaitFor(() => connections.Children.OfType<iSCSITargetNode>().FirstOrDefault());
        }

        [Fact]
        public void ListSessionsDisconnectOneAndEstablishASession()
        {
            var target = TargetNode();
            var ctrl = c.Show<iSCSITargetCtrl>(target);
            // This test expects exactly one connected target with exactly one session; Single
            // throws on any other count.
            var session = Targets().Single().sessions.Single();
            // The row label is the two session id halves as 16 upper-case hex digits. For example,
            // unique 0x1A and specific 0x2 give "Session 000000000000001A-0000000000000002".
            c.Choose(SnapInConsole.Get<TreeList>(ctrl, "SessionTreeList"),
                "Session " + session.session_id.adapter_unique.ToString("X16") + "-" + session.session_id.adapter_specific.ToString("X16"),
                SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_ISCSICON_DISCONN_94"));
            c.Answer("Are you sure", DialogResult.Yes);
            // With the only session gone, no target stays connected.
            c.WaitFor(() => Targets().Count == 0, false);

            // A new disk's wizard offers to establish a session when its initiator has none.
            var wizard = c.CreateDisk("lun16b");
            c.Next<CreateDiskWizVDDriveSizePage>(wizard);
            var initiators = c.Next<DiskInitiatorsOneNodePage>(wizard);
            c.Tick(SnapInConsole.Get<CheckedListBoxControl>(initiators, "InitiatorsCheckListBox"), "iqn.");
            // Answering Yes to the offer is what opens the session wizard picked up below.
            c.Answer("", DialogResult.Yes);
            var sessionWizard = c.Form<CreateISCSISessionWiz>();
            var filer = c.Page<CreateISCSISessionFilerPage>(sessionWizard);
            c.Ui(() => SnapInConsole.Get<TextEdit>(filer, "FilerNameTextEdit").Text = "filer1");
            c.Next<CreateISCSISessionPortalPage>(sessionWizard);
            c.Next<CreateISCSISessionFinishPage>(sessionWizard);
            c.Ui(() => sessionWizard.btnNext.PerformClick());
            // The new session brings back the single target that the other tests rely on.
            c.WaitFor(() => Targets().Count == 1, false);
            // The disk wizard is cancelled, so only the session is kept and no lun16b disk is
            // created.
            c.Ui(() => wizard.btnCancel.PerformClick());
        }

        [Fact]
        public void DisconnectATarget()
        {
            var target = TargetNode();
            // The session is captured before the disconnect so it can be re-established at the
            // end.
            var session = Targets().Single().sessions.Single();
            c.Trigger(target, SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_ISCSICON_DISCONN_95"));
            c.Answer("Are you sure", DialogResult.Yes);
            c.WaitFor(() => Targets().Count == 0, false);
            // Both the service and the tree must drop the target.
            c.WaitFor(() => !Connections.Children.OfType<iSCSITargetNode>().Any());
            // Restores the session through the service, so later tests in the shared console again
            // find one target.
            IISCSIFabricServiceFactory.CreateInstance(c.Backend).channel.EstablishSession("localhost", target.targetinfo.name, session, new AuthParams());
        }
    }
}
