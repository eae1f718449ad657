using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using SDManagedInterfaces;
using SnapDriveSnapIn;
using Xunit;

namespace SnapIn.Tests
{
    [Collection("console")]
    public class ServerJobTests
    {
        readonly SnapInConsole c;

        public ServerJobTests(SnapInConsole console)
        {
            c = console;
        }

        [Fact]
        public void RootListsTheManagedServers()
        {
            // The root grid must list the fixture's own server, with the port stored as a string.
            var ctrl = c.Show<SnapDriveRootCtrl>(c.Root);
            var rows = c.WaitFor(() => (SnapInConsole.Get<GridControl>(ctrl, "serverGrid").DataSource as DataTable)?.Rows.Cast<DataRow>().ToList());
            Assert.Contains(rows, r => (string)r["Server"] == "localhost" && (string)r["Port"] == c.Port);
        }

        [Fact]
        public void AddConnectShowAndRemoveAServer()
        {
            // The server is added by address, yet the details report the host name and the
            // fixture's port.
            var node = c.AddServer("127.0.0.1");
            var ctrl = c.Show<SnapDriveInstanceCtrl>(node);
            var rows = c.WaitFor(() => (SnapInConsole.Get<GridControl>(ctrl, "detailsGrid").DataSource as DataTable)?.Rows.Cast<DataRow>()
                .ToDictionary(r => (string)r["Key"], r => (string)r["Value"]));
            Assert.Equal("localhost", rows["Host Name:"]);
            Assert.Equal(c.Port, rows["Port:"]);

            c.Trigger(node, ActionItemConstants.actionUnmanageServer);
            c.Answer("Are you sure", DialogResult.Yes);
            c.WaitFor(() => !c.Root.Children.OfType<SnapDriveInstanceNode>().Contains(node));
            // Removal also unregisters the server from the server manager, not just from the tree.
            Assert.False(SDManagedInterfaces.SnapDriveServerManager.GetUniqueInstance().DoesServerExist("127.0.0.1"));
        }

        [Fact]
        public void NotificationSettingsSendATestAndSave()
        {
            var form = c.Open<NotificationSettings>(c.Server, SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_NOTIFICA_NOTIFIC_316"));
            c.Ui(() =>
            {
                SnapInConsole.Get<CheckEdit>(form, "EmailNotificationCheckBox").Checked = true;
                SnapInConsole.Get<TextEdit>(form, "SMTPServertextEdit").Text = "smtp.example.com";
                SnapInConsole.Get<TextEdit>(form, "EmailFromTextEdit").Text = "snapdrive@example.com";
                SnapInConsole.Get<TextEdit>(form, "EmailToTextEdit").Text = "admin@example.com";
            });
            // The test mail is sent and its confirmation answered before the settings are saved.
            c.Press(form, "SendTestMailBtn");
            c.Answer(SDManagedResources.SDResourceAccessor.GetString("IDS_DLG_TESTMAIL_OK"), DialogResult.OK);
            c.Ui(() => SnapInConsole.Get<SimpleButton>(form, "GoButton").PerformClick());

            // The saved settings are read back from the service, not from the form.
            VDNotificationInfo info;
            c.Luns.GetNotificationInfo(out info);
            Assert.True(info.bSend);
            Assert.Equal("admin@example.com", info.wszTo);
        }

        [Fact]
        public void LicencesStayRefusedAndAboutShowsTheService()
        {
            var licences = c.Open<SnapDriveLicenseForm>(c.Server, "SnapDrive Licenses");
            var rows = c.Ui(() => ((DataTable)SnapInConsole.Get<GridControl>(licences, "moduleGrid").DataSource).Rows.Cast<DataRow>().Select(r => (string)r["License"]).ToList());
            // Before any key is set, every module row reads "Not licensed".
            Assert.All(rows, r => Assert.Equal("Not licensed", r));
            c.Ui(() => SnapInConsole.Get<TextEdit>(licences, "keyText").Text = "ABCDEFG");
            // An invalid key is refused with a message.
            c.Press(licences, "setKeyButton");
            c.Answer("license key is not valid", DialogResult.OK);
            // Forms are closed so they do not linger in the shared console.
            c.Ui(() => licences.Close());

            var about = c.Open<SnapDriveAboutForm>(c.Server, "SnapDrive Info");
            Assert.Contains("Host name: localhost", c.Ui(() => SnapInConsole.Get<LabelControl>(about, "detailsLabel").Text));
            c.Ui(() => about.Close());
        }

        [Fact]
        public void TransportProtocolSettingsForAStorageSystem()
        {
            var form = c.Open<TransportProtocolSettingsForm>(c.Server, SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_TRANSPO_371"));
            c.Ui(() =>
            {
                SnapInConsole.Get<TextEdit>(form, "storageSystemText").Text = "filer1";
                SnapInConsole.Get<ComboBoxEdit>(form, "protocolCombo").SelectedItem = TransportProtocolConstants.ProtocolTypeHTTPS;
                SnapInConsole.Get<TextEdit>(form, "userNameText").Text = "root";
                SnapInConsole.Get<TextEdit>(form, "passwordText").Text = "secret";
                SnapInConsole.Get<SimpleButton>(form, "setButton").PerformClick();
                form.Close();
            });
            List<TransportProtocol> protocols;
            TransportProtocolClientFactory.CreateInstance(c.Backend).channel.GetProtocolInfo(out protocols);
            var set = protocols.Single(p => p.name == "filer1");
            // Choosing HTTPS in the combo is stored as M_EPT_HTTPS.
            Assert.Equal(M_EProtocolType.M_EPT_HTTPS, set.eType);
            Assert.Equal("root", set.userName);
        }

        [Fact]
        public void EsxLoginSettingsOfAGuestHost()
        {
            string port = SnapInConsole.FreePort();
            // A second service in guest mode runs on its own port and is killed in finally, even
            // when an assertion fails.
            var guest = SnapInConsole.StartService(port, "--guest");
            try
            {
                var node = c.AddServer("127.0.0.1", port);
                var form = c.Open<ESXRootCredentialDialog>(node, "VirtualCenter or ESX Server Login Settings");
                c.Ui(() =>
                {
                    SnapInConsole.Get<CheckBox>(form, "chkEnableESXSetting").Checked = true;
                    // An IPv6 address is accepted and read back exactly as typed.
                    SnapInConsole.Get<TextEdit>(form, "txtIPAddress").Text = "2001:db8::50";
                    SnapInConsole.Get<TextEdit>(form, "txtUserName").Text = "root";
                    SnapInConsole.Get<TextEdit>(form, "txtPassword").Text = "secret";
                });
                c.Press(form, "btnOk");
                c.WaitFor(() => !form.Visible);
                UserCredentials credentials;
                // The query goes to the guest instance through node.server, not to the fixture
                // backend.
                VirtualServerManagementClientFactory.CreateInstance(node.server).channel.GetVirtualServerAuthentication(out credentials);
                Assert.Equal("2001:db8::50", credentials.szIPaddress);
                Assert.Equal("root", credentials.szUserName);
                // The node is removed so the shared root keeps no node for a service that is about
                // to be killed.
                c.Trigger(node, ActionItemConstants.actionUnmanageServer);
                c.Answer("Are you sure", DialogResult.Yes);
                c.WaitFor(() => !c.Root.Children.OfType<SnapDriveInstanceNode>().Contains(node));
            }
            finally
            {
                guest.Kill();
            }
        }
    }
}
