// Stand-in for the SnapDrive service on a managed server (the service commands storage systems
// and is not rebuilt): the state it keeps in memory, namely this host, its storage system with
// volumes, qtrees, LUNs, snapshots, igroups and iSCSI portals, the disks connected from the LUNs,
// and the settings; and the host and storage system it starts with.
using System;
using System.Collections.Generic;
using System.Net;
using SDManagedInterfaces;

namespace SnapDriveService
{
    /// <summary>
    /// Everything the stand-in knows. All operations lock this object while they read or change it.
    /// </summary>
    public class ServiceState
    {
        public HostInfo Host;
        public List<StorageSystem> StorageSystems = new List<StorageSystem>();
        public List<Disk> Disks = new List<Disk>();
        public List<IscsiSession> Sessions = new List<IscsiSession>();
        public Dictionary<string, HolePunchJob> HolePunchJobs = new Dictionary<string, HolePunchJob>(StringComparer.OrdinalIgnoreCase);

        public VDNotificationInfo Notification = new VDNotificationInfo();
        public List<PreferredIPAddress> PreferredIPs = new List<PreferredIPAddress>();
        public SpaceReservationSettings SpaceReservation = new SpaceReservationSettings();
        public List<TransportProtocol> TransportProtocols = new List<TransportProtocol>();
        public UserCredentials VirtualServerCredentials;
        public List<ModuleStatus> Modules = new List<ModuleStatus>();

        private int serialCounter;
        private ulong sessionCounter;

        /// <summary>
        /// The default transport protocol setting, used for every storage system without its own.
        /// </summary>
        public const string DefaultProtocolName = "#!Default#!SSProtocol";

        /// <summary>
        /// A host named hostName with FC and iSCSI initiators (or, as a VMware guest, the iSCSI
        /// initiator only), logged in to one storage system, filer1, that has four volumes and
        /// no LUNs yet.
        /// </summary>
        public static ServiceState CreateInitial(string hostName, bool bGuest)
        {
            ServiceState state = new ServiceState();
            HostInfo host = new HostInfo();
            host.Name = hostName;
            host.IsGuest = bGuest;
            host.IscsiNodeName = "iqn.1991-05.com.microsoft:" + hostName.ToLowerInvariant();
            host.IscsiPortal = "192.0.2.21";
            if (!bGuest)
            {
                host.FcPorts.Add("10:00:00:00:5e:00:53:01");
                host.FcPorts.Add("10:00:00:00:5e:00:53:02");
            }
            state.Host = host;

            StorageSystem filer = new StorageSystem();
            filer.Name = "filer1";
            filer.TargetNodeName = "iqn.1992-08.com.example:sn.filer1";
            filer.Portals.Add(new TargetPortal("192.0.2.10", 3260, 1000));
            filer.Portals.Add(new TargetPortal("192.0.2.11", 3260, 1001));
            if (!bGuest)
            {
                // Only the first FC port is cabled to the storage system's fabric.
                filer.LoggedInFcPorts.Add(host.FcPorts[0]);
            }

            Volume vol0 = new Volume(filer, "vol0", 16384);
            vol0.IsStorageRoot = true;
            filer.Volumes.Add(vol0);

            Volume vol1 = new Volume(filer, "vol1", 102400);
            vol1.Qtrees.Add("qt1");
            vol1.SnapMirrorDestination = "filer2:vol1_mirror";
            filer.Volumes.Add(vol1);

            Volume vol2 = new Volume(filer, "vol2", 51200);
            vol2.SnapVaultSecondary = "filer2:/vol/vault/vol2";
            filer.Volumes.Add(vol2);

            Volume vol3 = new Volume(filer, "vol3", 20480);
            vol3.SnapSchedule = true;
            filer.Volumes.Add(vol3);

            state.StorageSystems.Add(filer);

            // The host starts logged in to the storage system's first portal.
            state.AddSession(filer, filer.Portals[0]);

            TransportProtocol rpc = new TransportProtocol();
            rpc.name = DefaultProtocolName;
            rpc.eType = M_EProtocolType.eProtocolType_RPC;
            state.TransportProtocols.Add(rpc);

            state.SpaceReservation.polling_period_in_minutes = 0;
            state.SpaceReservation.pEntries = new List<SpaceReservationSettingsEntry>();

            state.Modules.Add(NewModule(M_EModuleName.eModuleLPSM));
            state.Modules.Add(NewModule(M_EModuleName.eModuleMPIO));
            return state;
        }

        private static ModuleStatus NewModule(M_EModuleName name)
        {
            ModuleStatus module = new ModuleStatus();
            module.moduleName = name;
            module.moduleLicenseStatus = M_EModuleLicenseStatus.eModuleNotLicensed;
            module.szLicenseKey = "";
            module.installedVersion = ServiceVersion.ToSDVersion();
            module.minRequiredVersion = ServiceVersion.ToSDVersion();
            return module;
        }

        public string NextSerialNumber()
        {
            serialCounter++;
            return string.Format("SDLN{0:D8}", serialCounter);
        }

        public IscsiSession AddSession(StorageSystem filer, TargetPortal portal)
        {
            sessionCounter++;
            IscsiSession session = new IscsiSession();
            session.Filer = filer;
            session.Portal = portal;
            session.AdapterUnique = 0xFFFFFA8000000000UL + sessionCounter;
            session.AdapterSpecific = 0x4000013700000000UL + sessionCounter;
            session.ConnectionId = sessionCounter;
            Sessions.Add(session);
            return session;
        }

        public StorageSystem FindStorageSystem(string name)
        {
            foreach (StorageSystem filer in StorageSystems)
            {
                if (string.Compare(filer.Name, name == null ? null : name.Trim(), true) == 0)
                {
                    return filer;
                }
            }
            return null;
        }

        public Disk FindDiskBySerial(string serial)
        {
            foreach (Disk disk in Disks)
            {
                if (string.Compare(disk.Lun.Serial, serial, true) == 0)
                {
                    return disk;
                }
            }
            return null;
        }

        /// <summary>
        /// The disk with this volume name (\\?\Volume{...}\), mount point or drive letter.
        /// </summary>
        public Disk FindDiskByVolumeOrMount(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string mount = MountPath.Normalize(name);
            foreach (Disk disk in Disks)
            {
                if (string.Compare(disk.VolumeName, name.Trim(), true) == 0)
                {
                    return disk;
                }
                foreach (string mp in disk.MountPoints)
                {
                    if (string.Compare(mp, mount, true) == 0)
                    {
                        return disk;
                    }
                }
            }
            return null;
        }

        public bool HasSession(StorageSystem filer)
        {
            foreach (IscsiSession session in Sessions)
            {
                if (session.Filer == filer)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// The service's version, as GetWebServicesInfo and the licence information report it.
    /// </summary>
    public static class ServiceVersion
    {
        public const int Major = 6;
        public const int Minor = 3;

        public static SDVersion ToSDVersion()
        {
            SDVersion version = new SDVersion();
            version.Major = Major;
            version.Minor = Minor;
            version.BuildDate = "";
            return version;
        }
    }

    public class HostInfo
    {
        public string Name;
        /// <summary>
        /// A VMware guest: no FC ports, no MPIO, ESX settings in use.
        /// </summary>
        public bool IsGuest;
        public List<string> FcPorts = new List<string>();
        public string IscsiNodeName;
        public string IscsiPortal;
        /// <summary>
        /// Drives of the host itself: the system disk and a DVD drive.
        /// </summary>
        public const string SystemDrive = "C:\\";
        public const string DvdDrive = "D:\\";
        /// <summary>
        /// Id of the host's iSCSI adapter and of its one portal.
        /// </summary>
        public const uint IscsiAdapterId = 1;
        public const uint IscsiPortalId = 1;
        public const string IscsiAdapterName = "Microsoft iSCSI Initiator";
    }

    public class TargetPortal
    {
        public string Address;
        public uint Port;
        public uint Tag;

        public TargetPortal(string address, uint port, uint tag)
        {
            Address = address;
            Port = port;
            Tag = tag;
        }
    }

    public class StorageSystem
    {
        public string Name;
        public string TargetNodeName;
        public List<TargetPortal> Portals = new List<TargetPortal>();
        public List<string> LoggedInFcPorts = new List<string>();
        public List<Volume> Volumes = new List<Volume>();
        public List<IGroup> IGroups = new List<IGroup>();

        public Volume FindVolume(string name)
        {
            foreach (Volume volume in Volumes)
            {
                if (volume.Name == name)
                {
                    return volume;
                }
            }
            return null;
        }

        public IGroup FindIGroup(string name)
        {
            foreach (IGroup igroup in IGroups)
            {
                if (string.Compare(igroup.Name, name, true) == 0)
                {
                    return igroup;
                }
            }
            return null;
        }

        public TargetPortal FindPortal(string address, uint port)
        {
            foreach (TargetPortal portal in Portals)
            {
                if (portal.Address == address && portal.Port == port)
                {
                    return portal;
                }
            }
            return null;
        }
    }

    public class Volume
    {
        public StorageSystem Filer;
        public string Name;
        public ulong SizeMB;
        public uint SnapReservePercent = 20;
        public bool SnapSchedule;
        public bool CreateUnicode = true;
        public bool ConvertUnicode = true;
        public bool NoSnapDir;
        public bool IsStorageRoot;
        public List<string> Qtrees = new List<string>();
        public List<Lun> Luns = new List<Lun>();
        public List<Snapshot> Snapshots = new List<Snapshot>();
        /// <summary>
        /// "filer:volume" of the SnapMirror destination when the volume is a SnapMirror source.
        /// </summary>
        public string SnapMirrorDestination;
        public int SnapMirrorTransfers;
        /// <summary>
        /// "filer:path" of the SnapVault secondary when the volume is a SnapVault primary, and the
        /// snapshots archived there.
        /// </summary>
        public string SnapVaultSecondary;
        public List<Snapshot> SecondarySnapshots = new List<Snapshot>();

        public Volume(StorageSystem filer, string name, ulong sizeMB)
        {
            Filer = filer;
            Name = name;
            SizeMB = sizeMB;
        }

        public string Path
        {
            get { return "/vol/" + Name; }
        }

        /// <summary>
        /// The size less the snapshot reserve.
        /// </summary>
        public ulong UsableMB
        {
            get { return SizeMB - SizeMB * SnapReservePercent / 100; }
        }

        /// <summary>
        /// Space-reserved LUNs hold their whole size; the others hold the blocks written.
        /// </summary>
        public ulong ConsumedMB
        {
            get
            {
                ulong consumed = 0;
                foreach (Lun lun in Luns)
                {
                    consumed += lun.SpaceReserved ? lun.SizeMB : lun.AllocatedMB;
                }
                return consumed;
            }
        }

        public ulong FreeMB
        {
            get
            {
                ulong consumed = ConsumedMB;
                return consumed >= UsableMB ? 0 : UsableMB - consumed;
            }
        }

        /// <summary>
        /// The largest space-reserved size that still leaves room to overwrite it once while a
        /// snapshot holds the old blocks.
        /// </summary>
        public ulong FreeWithSnapshotsMB
        {
            get { return FreeMB / 2; }
        }

        /// <summary>
        /// The MB the snapshots hold.
        /// </summary>
        public static ulong HeldMB(List<Snapshot> snapshots)
        {
            ulong held = 0;
            foreach (Snapshot snapshot in snapshots)
            {
                held += snapshot.HeldMB;
            }
            return held;
        }

        /// <summary>
        /// The LUN of the active file system at a path relative to the volume ("lun1" or
        /// "qt1/lun1"); LUNs cloned from snapshots are not part of it.
        /// </summary>
        public Lun FindLun(string relativePath)
        {
            foreach (Lun lun in Luns)
            {
                if (lun.BackingSnapshot == null && lun.RelativePath == relativePath)
                {
                    return lun;
                }
            }
            return null;
        }

        public Snapshot FindSnapshot(string name)
        {
            foreach (Snapshot snapshot in Snapshots)
            {
                if (snapshot.Name == name)
                {
                    return snapshot;
                }
            }
            return null;
        }

        public Snapshot FindSecondarySnapshot(string name)
        {
            foreach (Snapshot snapshot in SecondarySnapshots)
            {
                if (snapshot.Name == name)
                {
                    return snapshot;
                }
            }
            return null;
        }

        /// <summary>
        /// A snapshot of the LUNs of the active file system as they are now.
        /// </summary>
        public Snapshot TakeSnapshot(string name, bool bConsistent)
        {
            Snapshot snapshot = new Snapshot();
            snapshot.Name = name;
            snapshot.Created = DateTime.Now;
            snapshot.Consistent = bConsistent;
            foreach (Lun lun in Luns)
            {
                if (lun.BackingSnapshot == null)
                {
                    snapshot.Luns.Add(lun.Image());
                }
            }
            return snapshot;
        }

        /// <summary>
        /// Blocks a LUN gives up while snapshots still hold them are charged to the newest
        /// snapshot that has the LUN.
        /// </summary>
        public void ChargeToSnapshots(string relativePath, ulong mb)
        {
            for (int i = Snapshots.Count - 1; i >= 0; i--)
            {
                if (Snapshots[i].FindLun(relativePath) != null)
                {
                    Snapshots[i].HeldMB += mb;
                    return;
                }
            }
        }
    }

    public class Snapshot
    {
        public string Name;
        public DateTime Created;
        /// <summary>
        /// Taken by SnapDrive with the disks' file systems flushed; snapshots the storage system
        /// takes by itself are not.
        /// </summary>
        public bool Consistent;
        public ulong HeldMB;
        public List<LunImage> Luns = new List<LunImage>();

        public LunImage FindLun(string relativePath)
        {
            foreach (LunImage image in Luns)
            {
                if (image.RelativePath == relativePath)
                {
                    return image;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A LUN as a snapshot holds it.
    /// </summary>
    public class LunImage
    {
        public string RelativePath;
        public ulong SizeMB;
        public ulong UsedMB;
        public string Description;
        public bool SpaceReserved;
        public M_ELUNPartitionStyle PartitionStyle;
    }

    public class Lun
    {
        public Volume Volume;
        /// <summary>
        /// The path below the volume: "lun1", "qt1/lun1", or for a LUN connected from a snapshot
        /// ".snapshot/snap1/lun1".
        /// </summary>
        public string RelativePath;
        public ulong SizeMB;
        /// <summary>
        /// Blocks the host's file system uses, and blocks the storage system still holds for the
        /// LUN (more after files were deleted, until space reclamation returns them).
        /// </summary>
        public ulong UsedMB;
        public ulong AllocatedMB;
        public string Serial;
        public string Description = "";
        public bool SpaceReserved = true;
        public bool Shared;
        public M_ELUNPartitionStyle PartitionStyle = M_ELUNPartitionStyle.eMBRPartitionStyle;
        public List<string> MappedIGroups = new List<string>();
        /// <summary>
        /// For a LUN connected from a snapshot: the snapshot whose blocks back it.
        /// </summary>
        public Snapshot BackingSnapshot;

        public string Path
        {
            get { return Volume.Path + "/" + RelativePath; }
        }

        public LunImage Image()
        {
            LunImage image = new LunImage();
            image.RelativePath = RelativePath;
            image.SizeMB = SizeMB;
            image.UsedMB = UsedMB;
            image.Description = Description;
            image.SpaceReserved = SpaceReserved;
            image.PartitionStyle = PartitionStyle;
            return image;
        }
    }

    public class IGroup
    {
        public string Name;
        public M_EInitiatorGroupType Type;
        public List<string> Initiators = new List<string>();

        public bool Contains(string initiator)
        {
            foreach (string name in Initiators)
            {
                if (string.Compare(name, initiator, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public IGroupInformation ToInformation()
        {
            IGroupInformation info = new IGroupInformation();
            info.szIGroupName = Name;
            info.eIGroupType = Type;
            info.initiatorsArr = new List<IGroupInitiator>();
            foreach (string name in Initiators)
            {
                IGroupInitiator initiator = new IGroupInitiator();
                initiator.szName = name;
                info.initiatorsArr.Add(initiator);
            }
            return info;
        }
    }

    /// <summary>
    /// A LUN connected to the host as a disk.
    /// </summary>
    public class Disk
    {
        public Lun Lun;
        /// <summary>
        /// Drive letters ("E:\") and folder mount points ("C:\mnt\disk1\"), the letter first.
        /// </summary>
        public List<string> MountPoints = new List<string>();
        public string VolumeName;
        public int DiskNumber;
        public byte LunId;
        public uint Signature;
        public string DataStoreName = "";
        public string RdmFileName = "";
        /// <summary>
        /// A snapshot mounted with MountSnapShot rather than connected as a disk.
        /// </summary>
        public bool MountedSnapshot;
    }

    public class IscsiSession
    {
        public StorageSystem Filer;
        public TargetPortal Portal;
        public ulong AdapterUnique;
        public ulong AdapterSpecific;
        public ulong ConnectionId;
    }

    /// <summary>
    /// Space reclamation of one disk: it runs on a timer until it completes, is stopped or times
    /// out.
    /// </summary>
    public class HolePunchJob
    {
        public Disk Disk;
        public string MountPoint;
        public uint Percent;
        public M_EHolePunchStatus Status;
        public DateTime Started;
        /// <summary>
        /// Minutes; 0 runs without a limit.
        /// </summary>
        public uint TimeOutMinutes;
        public ulong ReclaimMB;
        public System.Threading.Timer Timer;
    }

    /// <summary>
    /// Drive letters and folder mount points, always kept in one form: "E:\" and "C:\mnt\disk1\".
    /// </summary>
    public static class MountPath
    {
        public static string Normalize(string path)
        {
            string p = (path ?? "").Trim().Replace('/', '\\');
            if (p.Length == 1)
            {
                p += ":\\";
            }
            else if (p.Length == 2 && p[1] == ':')
            {
                p += "\\";
            }
            else if (p.Length > 0 && !p.EndsWith("\\"))
            {
                p += "\\";
            }
            if (p.Length > 0)
            {
                p = char.ToUpperInvariant(p[0]) + p.Substring(1);
            }
            return p;
        }

        public static bool IsDriveLetter(string normalized)
        {
            return normalized.Length == 3;
        }

        /// <summary>
        /// A letter, ":\" and, for a folder, names without the characters Windows forbids.
        /// </summary>
        public static bool IsWellFormed(string normalized)
        {
            if (normalized.Length < 3 || normalized[0] < 'A' || normalized[0] > 'Z' || normalized[1] != ':' || normalized[2] != '\\')
            {
                return false;
            }
            foreach (string part in normalized.Substring(3).TrimEnd('\\').Split('\\'))
            {
                if (normalized.Length > 3 && (part.Length == 0 || part.IndexOfAny("<>:\"|?*".ToCharArray()) != -1))
                {
                    return false;
                }
            }
            return true;
        }

        public static string Root(string normalized)
        {
            return normalized.Substring(0, 3);
        }
    }

    public static class IPv4
    {
        /// <summary>
        /// The address as the iSCSI structures carry it numerically, in network byte order.
        /// </summary>
        public static uint ToUInt32(string address)
        {
            IPAddress parsed;
            if (!IPAddress.TryParse(address, out parsed))
            {
                return 0;
            }
            byte[] bytes = parsed.GetAddressBytes();
            return bytes.Length == 4 ? BitConverter.ToUInt32(bytes, 0) : 0;
        }
    }
}
