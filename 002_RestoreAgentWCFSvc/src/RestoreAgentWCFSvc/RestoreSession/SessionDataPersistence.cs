/*
 * A singleton store for the restore session. The constructor loads the saved file once. After
 * that, every public method locks the instance and reads or changes the in-memory SessionData, and
 * each change ends with Save, which writes the whole object back. m_Configuration is the parsed
 * form of SessionData.Configuration and is replaced together with it. VMs are keyed by the ID of
 * their guest identifier and are created on first write, so backups or disks can be stored for a
 * VM before its full guest info arrives.
 */
namespace RestoreAgentWCFSvc.RestoreSession
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.Serialization;
    using GaldaLor.SnapManager;
    using RestoreAgentUtils;
    using vDiskClient;

    /// <summary>
    /// Keeps the restore session's data: the configuration the backup server handed over, and per
    /// source VM the guest info, backups and attached cloned disks last obtained, plus the mount
    /// point of each disk the agent mounted. The data is saved beside the agent's assembly after
    /// every change, so it survives a restart of the agent.
    /// </summary>
    public class SessionDataPersistence : Singleton<SessionDataPersistence>
    {
        private const string SessionDataFileName = "RestoreAgentSession.xml";

        /// <summary>
        /// Full path of the session file, beside the executing assembly.
        /// </summary>
        private readonly string m_FileName;
        private SessionData m_Data;
        /// <summary>
        /// Null while unconfigured; SessionType and IsConfigurationExiststing are both decided by
        /// it.
        /// </summary>
        private RestoreAgentConfiguration m_Configuration;

        private SessionDataPersistence()
        {
            m_FileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), SessionDataFileName);
            // A missing or unreadable file yields empty data, but a saved configuration that does
            // not parse throws from ParseConfiguration here.
            m_Data = Load();
            m_Configuration = ParseConfiguration(m_Data.Configuration);
        }

        /// <summary>
        /// Replaces all session data with a new configuration, a RestoreAgentConfiguration document.
        /// The VMs and backups it lists become the session's data.
        /// </summary>
        public void InitializeSessionData(string restoreSessionConfiguration)
        {
            // Parsed before taking the lock, so a document that does not deserialize throws before
            // any session data is replaced.
            RestoreAgentConfiguration configuration = ParseConfiguration(restoreSessionConfiguration);
            lock (this)
            {
                m_Data = new SessionData();
                m_Data.Configuration = restoreSessionConfiguration;
                m_Configuration = configuration;
                // A configuration without VMs leaves the session with no VMs.
                foreach (RestoreAgentVMConfiguration vmConfiguration in configuration.VirtualMachines ?? new RestoreAgentVMConfiguration[0])
                {
                    // Two entries for the same VM id share one record, and the later entry's
                    // backups replace the earlier ones.
                    GetOrAddVM(vmConfiguration.VirtualMachine).Backups = vmConfiguration.Backups;
                }
                // Save runs under the lock, so no other change can come between updating memory
                // and writing the file.
                Save();
            }
            LogUtility.WriteInfo("Session data initialized.");
        }

        public void CleanSessionData()
        {
            lock (this)
            {
                // Also drops every VM and access point, not only the configuration.
                m_Data = new SessionData();
                m_Configuration = null;
                Save();
            }
            LogUtility.WriteInfo("Session data cleaned.");
        }

        public bool IsConfigurationExiststing()
        {
            lock (this)
            {
                return m_Configuration != null;
            }
        }

        /// <summary>
        /// A LimitedSelfServiceRestoreSession is an Offline session; anything else is SelfService.
        /// </summary>
        public SessionType SessionType
        {
            get
            {
                lock (this)
                {
                    // With no configuration at all, the type reads as SelfService.
                    return (m_Configuration != null && m_Configuration.Item is LimitedSelfServiceRestoreSession) ? SessionType.Offline : SessionType.SelfService;
                }
            }
        }

        public RestoreAgentConfigurationHeader GetSessionMetaDataHeader()
        {
            lock (this)
            {
                // Needs a configuration; with none, m_Configuration is null and this throws.
                return m_Configuration.Header;
            }
        }

        public void PersistVirtualMachine(HyperVisorVisibleGuestInfo guestInfo)
        {
            lock (this)
            {
                // An existing record keeps its backups and disks; only its guest info is replaced.
                GetOrAddVM(guestInfo).VMInfo = guestInfo;
                Save();
            }
        }

        public void PersistBackupsForVM(GuestIdentifier vmId, Backup[] backups)
        {
            lock (this)
            {
                // For an unknown VM, the new record's guest info holds only the identifier until
                // PersistVirtualMachine supplies the rest.
                GetOrAddVM(new HyperVisorVisibleGuestInfo { ID = vmId }).Backups = backups;
                Save();
            }
        }

        public void PersistDisksForVM(GuestIdentifier vmId, HyperVisorVisibleVDiskCloneInfo[] disks)
        {
            lock (this)
            {
                GetOrAddVM(new HyperVisorVisibleGuestInfo { ID = vmId }).Disks = disks;
                Save();
            }
        }

        public IEnumerable<HyperVisorVisibleGuestInfo> GetPersistedVirtualMachines()
        {
            lock (this)
            {
                // ToList copies the sequence, so callers can enumerate it after the lock is
                // released.
                return m_Data.VirtualMachines.Select(vm => vm.VMInfo).ToList();
            }
        }

        public IEnumerable<Backup> GetPersistedBackups(GuestIdentifier vmId)
        {
            lock (this)
            {
                VMSessionData vm = FindVM(vmId);
                // An unknown VM, or one with nothing stored, gives an empty array; otherwise the
                // stored array itself is returned.
                return (vm == null ? null : vm.Backups) ?? new Backup[0];
            }
        }

        public IEnumerable<HyperVisorVisibleVDiskCloneInfo> GetPersistedDisks(GuestIdentifier vmId)
        {
            lock (this)
            {
                VMSessionData vm = FindVM(vmId);
                return (vm == null ? null : vm.Disks) ?? new HyperVisorVisibleVDiskCloneInfo[0];
            }
        }

        /// <summary>
        /// Removes the cloned disk, and its mount point, from whichever VM holds it.
        /// </summary>
        public void RemovePersistedDisk(VDiskIdentifier diskId)
        {
            lock (this)
            {
                foreach (VMSessionData vm in m_Data.VirtualMachines.Where(vm => vm.Disks != null))
                {
                    // Each VM's array is rebuilt without the disk; a VM that never held the disk
                    // gets an equal copy.
                    vm.Disks = vm.Disks.Where(disk => disk.ID.Value != diskId.Value).ToArray();
                }
                // Dictionary.Remove on an absent key does nothing, so disks that were never given
                // an access point are handled too.
                m_Data.AccessPoints.Remove(diskId.Value);
                Save();
            }
        }

        public void PersistAccessPoint(VDiskIdentifier diskId, string accessPoint)
        {
            lock (this)
            {
                // The indexer adds the entry, or overwrites an earlier one for the same disk.
                m_Data.AccessPoints[diskId.Value] = accessPoint;
                Save();
            }
        }

        public string GetAccessPoint(VDiskIdentifier diskId)
        {
            lock (this)
            {
                string accessPoint;
                // TryGetValue leaves null when the disk has no entry, so null means no access
                // point is stored.
                m_Data.AccessPoints.TryGetValue(diskId.Value, out accessPoint);
                return accessPoint;
            }
        }

        private VMSessionData GetOrAddVM(HyperVisorVisibleGuestInfo guestInfo)
        {
            // Every caller holds the lock; this changes m_Data but leaves saving to the caller.
            VMSessionData vm = FindVM(guestInfo.ID);
            if (vm == null)
            {
                vm = new VMSessionData { VMInfo = guestInfo };
                m_Data.VirtualMachines.Add(vm);
            }
            return vm;
        }

        private VMSessionData FindVM(GuestIdentifier vmId)
        {
            // Only GuestIdentifier.ID is compared, so identifiers that differ only in type match
            // the same record.
            return m_Data.VirtualMachines.FirstOrDefault(data => data.VMInfo.ID.ID == vmId.ID);
        }

        private static RestoreAgentConfiguration ParseConfiguration(string configuration)
        {
            // Null is the unconfigured state stored in SessionData.
            if (configuration == null)
            {
                return null;
            }
            using (StringReader reader = new StringReader(configuration))
            {
                // The configuration is read with XmlSerializer, while the session file itself uses
                // DataContractSerializer.
                return (RestoreAgentConfiguration)new XmlSerializer(typeof(RestoreAgentConfiguration)).Deserialize(reader);
            }
        }

        private static DataContractSerializer CreateSerializer()
        {
            return new DataContractSerializer(typeof(SessionData));
        }

        private SessionData Load()
        {
            if (File.Exists(m_FileName))
            {
                try
                {
                    using (XmlReader reader = XmlReader.Create(m_FileName))
                    {
                        return (SessionData)CreateSerializer().ReadObject(reader);
                    }
                }
                catch (Exception ex)
                {
                    // The unreadable file stays as it is until the next Save overwrites it with
                    // the new data.
                    LogUtility.WriteWarning("Session data in {0} could not be read, starting without it. {1}", m_FileName, ex.Message);
                }
            }
            // No file yet is the first-run case and gives empty data.
            return new SessionData();
        }

        private void Save()
        {
            // XmlWriter.Create replaces the file's whole content on each save.
            using (XmlWriter writer = XmlWriter.Create(m_FileName, new XmlWriterSettings { Indent = true }))
            {
                CreateSerializer().WriteObject(writer, m_Data);
            }
        }

        [DataContract(Namespace = "http://GaldaLor.RestoreAgentWCFSvc/SessionData")]
        internal class SessionData
        {
            /// <summary>
            /// DataContractSerializer does not call constructors when reading, so loaded data gets
            /// these collections only from the file.
            /// </summary>
            public SessionData()
            {
                VirtualMachines = new List<VMSessionData>();
                AccessPoints = new Dictionary<string, string>();
            }

            [DataMember]
            public string Configuration { get; set; }

            [DataMember]
            public List<VMSessionData> VirtualMachines { get; set; }

            /// <summary>
            /// Maps a cloned disk's ID value to the mount point it was given.
            /// </summary>
            [DataMember]
            public Dictionary<string, string> AccessPoints { get; set; }
        }

        [DataContract(Namespace = "http://GaldaLor.RestoreAgentWCFSvc/SessionData")]
        internal class VMSessionData
        {
            [DataMember]
            public HyperVisorVisibleGuestInfo VMInfo { get; set; }

            /// <summary>
            /// Null until backups are stored for the VM; readers treat null as empty.
            /// </summary>
            [DataMember]
            public Backup[] Backups { get; set; }

            [DataMember]
            public HyperVisorVisibleVDiskCloneInfo[] Disks { get; set; }
        }
    }
}
