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
    public class SettingsJobTests
    {
        readonly SnapInConsole c;

        public SettingsJobTests(SnapInConsole console)
        {
            c = console;
        }

        [Fact]
        public void DiskPropertiesSetMonitoringAndPreferredIPs()
        {
            // A disk is created and refreshed first, so that the properties form has volume rows
            // to show.
            c.RefreshedDisk(c.NewDisk("lun12", "V:").szDiskSerialNum);
            var form = c.Open<DiskPropertiesForm>(c.Disks, SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_PROPERT_379"));
            var reservations = SnapInConsole.Get<GridControl>(form, "SpaceReservationGrid");
            var ips = SnapInConsole.Get<GridControl>(form, "preferredIPAddressesGrid");
            // Clearing the "disable" box turns space reservation monitoring on.
            c.Ui(() => SnapInConsole.Get<CheckEdit>(form, "DisableMonitorSpaceReservationCheckBox").Checked = false);
            // The vol1 row is found by value, since the row order is not assumed.
            int row = c.Ui(() => ((DataTable)reservations.DataSource).Rows.Cast<DataRow>().ToList().FindIndex(r => (string)r["Volume"] == "vol1"));
            c.Type(reservations, row, "Reserve available", "20");
            c.Type(ips, 0, "Storage System Name", "filer1");
            // "300.1.2" is not a valid address: it has three parts and one above 255.
            c.Type(ips, 0, "Preferred IP Address", "300.1.2");
            c.Press(form, "ApplyBtn");
            c.Answer("IP address is not valid", DialogResult.OK);
            List<PreferredIPAddress> preferred;
            c.Luns.GetPreferredIP(out preferred);
            // Apply with an invalid address stores no preferred IP at all and leaves the form
            // open.
            Assert.Empty(preferred);
            Assert.True(c.Ui(() => form.Visible));
            // Go refuses the same address the same way.
            c.Press(form, "GoButton");
            c.Answer("IP address is not valid", DialogResult.OK);
            Assert.True(c.Ui(() => form.Visible));
            c.Type(ips, 0, "Preferred IP Address", "192.0.2.11");
            c.Ui(() => SnapInConsole.Get<SimpleButton>(form, "GoButton").PerformClick());

            SpaceReservationSettings settings;
            SnapShotClientFactory.CreateInstance(c.Backend).channelspaceReservation.GetSpaceReservationMonitorSettings(out settings);
            // No polling period is typed, so 30 is what the form already held.
            Assert.Equal(30, settings.polling_period_in_minutes);
            // The threshold typed as "20" is read back as an unsigned 20.
            Assert.Equal(20u, settings.pEntries.Single(e => e.volumeName == "vol1").threshold_for_reserve_available_percent);
            c.Luns.GetPreferredIP(out preferred);
            Assert.Contains(preferred, p => p.szFilerName == "filer1" && p.szIPAddress == "192.0.2.11");
        }

        [Fact]
        public void ManageIGroupsCreatesAnIGroup()
        {
            c.RefreshedDisk(c.NewDisk("lun13", "W:").szDiskSerialNum);
            var wizard = c.Open<ManageIGroupMainWizard>(c.Disks, SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_MANAGEI_377"));
            // Waits until filer1 is selected, since the following pages act on the chosen storage
            // system.
            c.WaitFor(() => SnapInConsole.Get<ComboBoxEdit>(c.Page<ManageIGroupFilerPage>(wizard), "FilerComboBox").Text == "filer1");
            c.Next<ManageIGroupListPage>(wizard);
            var create = c.Next<ManageIGroupCreatePage>(wizard);
            c.Ui(() => SnapInConsole.Get<TextEdit>(create, "NameTextEdit").Text = "ig13");
            c.Tick(SnapInConsole.Get<CheckedListBoxControl>(create, "InitiatorsCheckListBox"), "10:00:00:00:5e:00:53:02");
            // Next on the create page creates the igroup and closes the wizard.
            c.Ui(() => wizard.btnNext.PerformClick());
            c.WaitFor(() => !wizard.Visible);

            List<IGroupInformation> igroups;
            iGroupManagementClientFactory.CreateInstance(c.Backend).channel.GetFilerIGroups("filer1", out igroups);
            var created = igroups.Single(g => g.szIGroupName == "ig13");
            Assert.Equal("10:00:00:00:5e:00:53:02", created.initiatorsArr.Single().szName);
        }
    }
}
