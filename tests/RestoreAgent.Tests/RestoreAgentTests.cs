using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.ServiceModel;
using RestoreAgentWCFSvc;
using vDiskClient;
using Xunit;

namespace RestoreAgent.Tests
{
    /// <summary>
    /// Multiple concurrency without the synchronization context lets the agent's callback run on
    /// any thread while the test thread blocks in TryTake.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class ExpiryListener : IRestoreAgentCallBack
    {
        /// <summary>
        /// Holds each clone the agent reports as expired, so a test can wait for one with a
        /// timeout.
        /// </summary>
        public readonly BlockingCollection<HyperVisorVisibleVDiskCloneInfo> Expired = new BlockingCollection<HyperVisorVisibleVDiskCloneInfo>();
        public void OnBackupExpired(HyperVisorVisibleVDiskCloneInfo disk) { Expired.Add(disk); }
    }

    public class RestoreAgentTests : IClassFixture<AgentFixture>
    {
        readonly AgentFixture fixture;
        readonly ExpiryListener listener = new ExpiryListener();
        readonly IRestoreAgent agent;

        static readonly GuestIdentifier FileServer = new GuestIdentifier { ID = AgentFixture.FileServerId };

        public RestoreAgentTests(AgentFixture fixture)
        {
            this.fixture = fixture;
            agent = fixture.Connect(listener);
        }

        void StartSession(int vdiskPort)
        {
            agent.SetConfiguration(AgentFixture.Configuration(vdiskPort));
            Exception ex;
            agent.GetAccessibleSourceVMs(out ex);
        }

        [Fact]
        public void ConfigurationSetsSessionTypeAndClearingEndsIt()
        {
            // The limited session element gives the Offline session type; the plain one gives
            // SelfService.
            agent.SetConfiguration(AgentFixture.Configuration(fixture.VDiskPort, "LimitedSelfServiceRestoreSession"));
            Assert.True(agent.IsConfigured());
            Assert.Equal(SessionType.Offline, agent.GetSessionType());

            agent.SetConfiguration(AgentFixture.Configuration(fixture.VDiskPort));
            Assert.Equal(SessionType.SelfService, agent.GetSessionType());

            agent.ClearConfiguration();
            Assert.False(agent.IsConfigured());
        }

        [Fact]
        public void NewConfigurationDismountsMountedDisksAndSetsItsOwnSessionType()
        {
            StartSession(fixture.VDiskPort);
            Exception ex;
            agent.GetBackups(FileServer, out ex);
            // A disk is mounted so that the next SetConfiguration has a mounted disk to dismount;
            // the final assert finds none in the new session.
            agent.Mount("FileServer-backup-0001", new VDiskIdentifier { Value = "FileServer-disk1" }, "S:\\");

            agent.SetConfiguration(AgentFixture.Configuration(fixture.VDiskPort, "LimitedSelfServiceRestoreSession"));
            Assert.Equal(SessionType.Offline, agent.GetSessionType());

            StartSession(fixture.VDiskPort);
            Assert.Empty(agent.GetDisks(FileServer, out ex));
        }

        [Fact]
        public void ListsTheSourceVMsTheGuestMayAccess()
        {
            agent.SetConfiguration(AgentFixture.Configuration(fixture.VDiskPort));
            Exception ex;
            var vms = agent.GetAccessibleSourceVMs(out ex);
            Assert.Null(ex);
            Assert.Equal(new[] { "RestoreGuest", "FileServer" }, vms.Select(vm => vm.VirtualMachineName));
        }

        [Fact]
        public void ListsBackupsAndMountedDisksOfAVM()
        {
            StartSession(fixture.VDiskPort);
            Exception ex;
            var backups = agent.GetBackups(FileServer, out ex);
            Assert.Null(ex);
            Assert.Equal(new[] { "FileServer_daily_0001", "FileServer_daily_0002" }, backups.Select(b => b.Backup.Name));
            // Every backup holds all of the VM's disks, so the second backup lists both FileServer
            // disks.
            Assert.Equal(new[] { "FileServer-disk0", "FileServer-disk1" }, backups[1].VDisks.Select(d => d.ID.Value));
            Assert.Empty(agent.GetDisks(FileServer, out ex));
            Assert.Null(ex);
        }

        [Fact]
        public void GetBackupsOfAGuestOutsideTheSessionGetsTheAgentsFault()
        {
            StartSession(fixture.VDiskPort);
            Exception ex;
            // No guest the session may reach has this BIOS id, so the agent answers with an
            // RAFault carrying the not-found resource text.
            var fault = Assert.Throws<FaultException<RAFault>>(() => agent.GetBackups(new GuestIdentifier { ID = "4c4c4544-004d-4110-8049-b3c04f4c3033" }, out ex));
            Assert.Equal("Virtual Machine is not found.", fault.Detail.Message);
        }

        [Fact]
        public void MountsADiskFromABackupAndDismountsIt()
        {
            StartSession(fixture.VDiskPort);
            Exception ex;
            agent.GetBackups(FileServer, out ex);
            string mountPoint = Path.Combine(Path.GetTempPath(), "restore-" + Guid.NewGuid().ToString("N"));
            // A folder that holds a subfolder is not an empty mount point.
            Directory.CreateDirectory(Path.Combine(mountPoint, "data"));
            // The first mount must fail on the folder that holds a subfolder; deleting the folder
            // afterwards leaves the path free, and the second mount creates it.
            Assert.Throws<FaultException<RAFault>>(() => agent.Mount("FileServer-backup-0002", new VDiskIdentifier { Value = "FileServer-disk1" }, mountPoint));
            Directory.Delete(mountPoint, true);

            var clone = agent.Mount("FileServer-backup-0002", new VDiskIdentifier { Value = "FileServer-disk1" }, mountPoint);
            Assert.Equal("FileServer-backup-0002", clone.BackupClonedFrom.ID);
            Assert.InRange(clone.TimeOfExpiration, DateTime.Now.AddMinutes(59), DateTime.Now.AddMinutes(61));
            Assert.True(Directory.Exists(mountPoint));
            var mounted = agent.GetDisks(FileServer, out ex).Single();
            Assert.Equal(clone.ID.Value, mounted.VDisk.ID.Value);
            Assert.Equal(mountPoint, mounted.VDisk.AccessPoint);

            // Dismount takes the clone's id, not the backup's, and the last assert checks that the
            // mount point folder is removed as well.
            agent.Dismount(clone.ID);
            Assert.Empty(agent.GetDisks(FileServer, out ex));
            Assert.False(Directory.Exists(mountPoint));
        }

        [Fact]
        public void ExpiredCloneIsDismountedAndSubscriberIsTold()
        {
            agent.SubscribToServerCallBack();
            StartSession(fixture.ShortLivedVDiskPort);
            Exception ex;
            agent.GetBackups(FileServer, out ex);
            var clone = agent.Mount("FileServer-backup-0001", new VDiskIdentifier { Value = "FileServer-disk0" }, "R:\\");

            HyperVisorVisibleVDiskCloneInfo expired;
            // Waits up to 30 seconds for the callback, well above the two-second lifetime, before
            // the mounted disk is expected to be gone.
            Assert.True(listener.Expired.TryTake(out expired, TimeSpan.FromSeconds(30)));
            Assert.Equal(clone.ID.Value, expired.ID.Value);
            Assert.Empty(agent.GetDisks(FileServer, out ex));
            // Unsubscribing at the end takes this channel off the shared agent's callback list.
            agent.RemoveFromServerCallBackList();
        }
    }
}
