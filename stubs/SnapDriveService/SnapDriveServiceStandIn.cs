// Stand-in for the SnapDrive service on a managed server (the service commands storage systems
// and is not rebuilt): the one service object behind every contract the snap-in calls, with what
// the operations share: refusals, progress callbacks to the subscribed clients, the lookups of
// storage system paths and initiators, and the disk information it reports.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Text.RegularExpressions;
using SDManagedInterfaces;

namespace SnapDriveService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public partial class SnapDriveServiceStandIn
    {
        /// <summary>
        /// One hosted contract: the service name GetWebServicesInfo reports it under, and its
        /// address format (SnapDriveEndpoints). A v11 contract is hosted a second time at the
        /// address with "/v_11" added, which is the URL that announces version 11.
        /// </summary>
        public class Endpoint
        {
            public string ServiceName;
            public Type Contract;
            public string AddressFormat;
            public bool Version11;

            public Endpoint(string serviceName, Type contract, string addressFormat, bool version11)
            {
                ServiceName = serviceName;
                Contract = contract;
                AddressFormat = addressFormat;
                Version11 = version11;
            }
        }

        public static readonly Endpoint[] Endpoints = new Endpoint[]
        {
            new Endpoint(SnapDriveEndpoints.LUNProvisioningServiceName, typeof(ILUNProvisioningService_v11), SnapDriveEndpoints.LUNProvisioningService, true),
            new Endpoint("SnapShotManagementService", typeof(ISnapShotManagementService_v11), SnapDriveEndpoints.SnapShotManagementService, true),
            new Endpoint("SpaceReservationsMonitorService", typeof(ISpaceReservationsMonitorService), SnapDriveEndpoints.SpaceReservationsMonitorService, false),
            new Endpoint("SnapVaultManagementService", typeof(ISnapVaultManagementService), SnapDriveEndpoints.SnapVaultManagementService, false),
            new Endpoint("iSCSIManagementService", typeof(IiSCSIManagementService), SnapDriveEndpoints.iSCSIManagementService, false),
            new Endpoint("FCPManagementService", typeof(IFCPManagementService), SnapDriveEndpoints.FCPManagementService, false),
            new Endpoint("PathManagementService", typeof(IPathManagementService), SnapDriveEndpoints.PathManagementService, false),
            new Endpoint("iGroupManagementService", typeof(IiGroupManagementService), SnapDriveEndpoints.iGroupManagementService, false),
            new Endpoint("TransportProtocolService", typeof(ITransportProtocolService), SnapDriveEndpoints.TransportProtocolService, false),
            new Endpoint("ConfigManagementService", typeof(IConfigManagementService), SnapDriveEndpoints.ConfigManagementService, false),
            new Endpoint("HyperVManagementService", typeof(IHyperVManagementService), SnapDriveEndpoints.HyperVManagementService, false),
            new Endpoint("HyperVManagementService2", typeof(IHyperVManagementService2), SnapDriveEndpoints.HyperVManagementService2, false),
            new Endpoint("VirtualServerManagementService", typeof(IVirtualServerManagementService), SnapDriveEndpoints.VirtualServerManagementService, false),
            new Endpoint("SDMgmtSvcService", typeof(ISDMgmtSvcService), SnapDriveEndpoints.SDMgmtSvcService, false),
        };

        public const string Version11Suffix = "/v_11";

        /// <summary>
        /// Error codes of the refusals (Win32 errors as HRESULTs).
        /// </summary>
        internal static class Errors
        {
            public const uint NotFound = 0x80070002;
            public const uint AccessDenied = 0x80070005;
            public const uint NotSupported = 0x80070032;
            public const uint InvalidArgument = 0x80070057;
            public const uint DiskFull = 0x80070070;
            public const uint Busy = 0x800700AA;
            public const uint AlreadyExists = 0x800700B7;
            public const uint Unreachable = 0x800704CF;
            public const uint NotLicensed = 0x80070659;
        }

        /// <summary>
        /// The text the snap-in's create-disk path page looks for to show the error on the LUN name.
        /// </summary>
        internal const string LunExistsMessage = "A LUN with the same name already exists";
        internal const string LunNameFormatMessage = "LUN name can only contain characters from A-Z, a-z, 0-9, '-', '.', '_', '{' and '}'.";

        private static readonly Regex LunNamePattern = new Regex(@"^[A-Za-z0-9_.\-{}]+$");
        private static readonly Regex StorageNamePattern = new Regex(@"^[A-Za-z0-9_.\-]+$");

        private readonly ServiceState state;
        private readonly string port;
        private readonly Dictionary<string, ILUNProvisioningServiceEvent> lunSubscribers = new Dictionary<string, ILUNProvisioningServiceEvent>();
        private readonly Dictionary<string, ISnapShotManagementServiceEvent> snapSubscribers = new Dictionary<string, ISnapShotManagementServiceEvent>();

        public SnapDriveServiceStandIn(ServiceState state, string port)
        {
            this.state = state;
            this.port = port;
        }

        #region Refusals

        /// <summary>
        /// Refuses the operation: a FaultException carrying the SDResult the client expects.
        /// </summary>
        internal static FaultException<SDResult> Refusal(uint code, string format, params object[] args)
        {
            string message = args.Length == 0 ? format : string.Format(format, args);
            Console.WriteLine("  refused: " + message);
            return new FaultException<SDResult>(new SDResult(code, message), new FaultReason(message));
        }

        /// <summary>
        /// Runs an operation that answers with an SDResult: a refusal becomes its failed result.
        /// </summary>
        private static SDResult Answer(Action operation)
        {
            try
            {
                operation();
                return new SDResult();
            }
            catch (FaultException<SDResult> refusal)
            {
                return refusal.Detail;
            }
        }

        /// <summary>
        /// Refuses an operation of the contracts that no client calls: the stand-in does not carry
        /// it out.
        /// </summary>
        private static Exception Uncalled()
        {
            return Refusal(Errors.NotSupported, "The service stand-in does not carry out this operation; no client calls it.");
        }

        private static void Trace(string operation, params object[] args)
        {
            Console.WriteLine("{0:HH:mm:ss} {1}({2})", DateTime.Now, operation, string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())));
        }

        #endregion

        #region Callbacks

        private static string SessionKey(object callback)
        {
            OperationContext context = OperationContext.Current;
            return context != null && context.SessionId != null ? context.SessionId : callback.GetHashCode().ToString();
        }

        void ILUNProvisioningService.Subscribe()
        {
            Subscribe(lunSubscribers, true);
        }

        void ILUNProvisioningService.UnSubscribe()
        {
            Subscribe(lunSubscribers, false);
        }

        void ISnapShotManagementService.Subscribe()
        {
            Subscribe(snapSubscribers, true);
        }

        void ISnapShotManagementService.UnSubscribe()
        {
            Subscribe(snapSubscribers, false);
        }

        /// <summary>
        /// Adds (bSubscribe) or drops the calling client's callback channel.
        /// </summary>
        private static void Subscribe<T>(Dictionary<string, T> subscribers, bool bSubscribe)
        {
            T callback = OperationContext.Current.GetCallbackChannel<T>();
            lock (subscribers)
            {
                if (bSubscribe)
                {
                    subscribers[SessionKey(callback)] = callback;
                }
                else
                {
                    subscribers.Remove(SessionKey(callback));
                }
            }
        }

        /// <summary>
        /// Sends to every subscriber; subscribers whose channel is gone are dropped.
        /// </summary>
        private static void Broadcast<T>(Dictionary<string, T> subscribers, Action<T> send)
        {
            List<KeyValuePair<string, T>> targets;
            lock (subscribers)
            {
                targets = new List<KeyValuePair<string, T>>(subscribers);
            }
            foreach (KeyValuePair<string, T> target in targets)
            {
                try
                {
                    if (((ICommunicationObject)target.Value).State != CommunicationState.Opened)
                    {
                        throw new CommunicationObjectFaultedException();
                    }
                    send(target.Value);
                }
                catch (Exception)
                {
                    lock (subscribers)
                    {
                        subscribers.Remove(target.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Disk progress. The path is the disk's serial number, or "DUMMY_SN" while a disk is
        /// created or connected and has none yet.
        /// </summary>
        private void DiskProgress(string path, params M_EPROGTYPE[] steps)
        {
            string machine = state.Host.Name;
            foreach (M_EPROGTYPE step in steps)
            {
                Broadcast(lunSubscribers, s => s.VirtualDiskEvent(path, machine, step));
            }
        }

        private void DiskPercentProgress(string serial, M_EPROGTYPE step, uint percent)
        {
            string machine = state.Host.Name;
            Broadcast(lunSubscribers, s => s.VirtualDiskEventPercentageProgress(serial, machine, step, percent));
        }

        /// <summary>
        /// Snapshot progress, keyed by the snapshot name.
        /// </summary>
        private void SnapshotProgress(string snapName, params M_EPROGTYPE[] steps)
        {
            string machine = state.Host.Name;
            foreach (M_EPROGTYPE step in steps)
            {
                Broadcast(snapSubscribers, s => s.SnapShotProgressEvent(snapName, machine, step));
            }
        }

        #endregion

        #region Lookups

        private StorageSystem FindStorageSystem(string filerName)
        {
            StorageSystem filer = state.FindStorageSystem(filerName);
            if (filer == null)
            {
                throw Refusal(Errors.Unreachable, "The storage system {0} could not be reached.", filerName);
            }
            return filer;
        }

        private void CheckHost(string hostName)
        {
            if (string.Compare(hostName, state.Host.Name, true) != 0 && string.Compare(hostName, "localhost", true) != 0)
            {
                throw Refusal(Errors.Unreachable, "The host {0} is not managed by this service; it manages {1}.", hostName, state.Host.Name);
            }
        }

        /// <summary>
        /// A storage system path split up: "/vol/vol1/qt1/lun1" or
        /// "/vol/vol1/.snapshot/snap1/qt1/lun1".
        /// </summary>
        private class LunPath
        {
            public Volume Volume;
            public Snapshot Snapshot;
            /// <summary>
            /// The path below the volume (below the snapshot for a snapshot path).
            /// </summary>
            public string RelativePath;
            public string Qtree = "";
            public string Name;
        }

        private LunPath ParseLunPath(StorageSystem filer, string filerPath)
        {
            string path = (filerPath ?? "").Trim().Replace('\\', '/');
            if (!path.StartsWith("/vol/"))
            {
                throw Refusal(Errors.InvalidArgument, "The LUN path {0} is not valid; it must start with /vol/.", filerPath);
            }
            List<string> parts = new List<string>(path.Substring(5).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
            if (parts.Count < 2)
            {
                throw Refusal(Errors.InvalidArgument, "The LUN path {0} is not valid; it must name a volume and a LUN.", filerPath);
            }
            LunPath result = new LunPath();
            result.Volume = filer.FindVolume(parts[0]);
            if (result.Volume == null)
            {
                throw Refusal(Errors.NotFound, "The volume {0} does not exist on the storage system {1}.", parts[0], filer.Name);
            }
            parts.RemoveAt(0);
            if (parts[0] == ".snapshot")
            {
                if (parts.Count < 3)
                {
                    throw Refusal(Errors.InvalidArgument, "The LUN path {0} is not valid; it must name a snapshot and a LUN.", filerPath);
                }
                result.Snapshot = result.Volume.FindSnapshot(parts[1]);
                if (result.Snapshot == null)
                {
                    throw Refusal(Errors.NotFound, "The snapshot {0} does not exist in the volume {1}.", parts[1], result.Volume.Name);
                }
                parts.RemoveRange(0, 2);
            }
            if (parts.Count > 2)
            {
                throw Refusal(Errors.InvalidArgument, "The LUN path {0} is not valid; a LUN lies in a volume or in a qtree of it.", filerPath);
            }
            if (parts.Count == 2)
            {
                result.Qtree = parts[0];
                if (!result.Volume.Qtrees.Contains(result.Qtree))
                {
                    throw Refusal(Errors.NotFound, "The qtree {0} does not exist in the volume {1}.", result.Qtree, result.Volume.Name);
                }
            }
            result.Name = parts[parts.Count - 1];
            result.RelativePath = string.Join("/", parts.ToArray());
            return result;
        }

        private static void CheckLunName(string name)
        {
            if (name.Length > 255 || !LunNamePattern.IsMatch(name))
            {
                throw Refusal(Errors.InvalidArgument, LunNameFormatMessage);
            }
        }

        private static void CheckStorageName(string what, string name)
        {
            if (string.IsNullOrEmpty(name) || name.Length > 255 || !StorageNamePattern.IsMatch(name))
            {
                throw Refusal(Errors.InvalidArgument, "The {0} name '{1}' is not valid; it can only contain characters from A-Z, a-z, 0-9, '-', '.' and '_'.", what, name);
            }
        }

        /// <summary>
        /// The connected disk of a LUN given by storage system and path.
        /// </summary>
        private Disk FindConnectedDisk(string filerName, string filerPath)
        {
            StorageSystem filer = FindStorageSystem(filerName);
            string path = (filerPath ?? "").Trim().Replace('\\', '/');
            foreach (Disk disk in state.Disks)
            {
                if (disk.Lun.Volume.Filer == filer && disk.Lun.Path == path)
                {
                    return disk;
                }
            }
            ParseLunPath(filer, filerPath);
            throw Refusal(Errors.NotFound, "The LUN {0}:{1} is not connected to {2}.", filer.Name, path, state.Host.Name);
        }

        private Disk FindDiskByVolume(string volumeOrMount)
        {
            Disk disk = state.FindDiskByVolumeOrMount(volumeOrMount);
            if (disk == null)
            {
                throw Refusal(Errors.NotFound, "No disk of {0} has the volume or mount point {1}.", state.Host.Name, volumeOrMount);
            }
            return disk;
        }

        private static string InitiatorName(VDInitiator initiator)
        {
            if (initiator == null)
            {
                return null;
            }
            if (initiator.initiatorType == M_EInitiatorType.eInitiatorType_FCP)
            {
                return initiator.fcpInitiator == null ? null : initiator.fcpInitiator.initiatorPortName;
            }
            return initiator.iscsiInitiator == null ? null : initiator.iscsiInitiator.nodeName;
        }

        private bool IsHostFcPort(string name)
        {
            foreach (string port in state.Host.FcPorts)
            {
                if (string.Compare(port, name, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Refuses an initiator that is not this host's, or that cannot reach the storage system:
        /// an FC port not logged in to it, or the iSCSI initiator without a session to it.
        /// </summary>
        private M_EInitiatorGroupType CheckUsableInitiator(StorageSystem filer, VDInitiator initiator)
        {
            string name = InitiatorName(initiator);
            if (initiator != null && initiator.initiatorType == M_EInitiatorType.eInitiatorType_FCP)
            {
                if (!IsHostFcPort(name))
                {
                    throw Refusal(Errors.NotFound, "The FC initiator {0} is not a port of {1}.", name, state.Host.Name);
                }
                if (!filer.LoggedInFcPorts.Exists(p => string.Compare(p, name, true) == 0))
                {
                    throw Refusal(Errors.Unreachable, "The FC initiator {0} is not logged in to the storage system {1}.", name, filer.Name);
                }
                return M_EInitiatorGroupType.eInitiatorGroupTypeFCP;
            }
            if (initiator != null && initiator.initiatorType == M_EInitiatorType.eInitiatorType_ISCSI)
            {
                if (string.Compare(name, state.Host.IscsiNodeName, true) != 0)
                {
                    throw Refusal(Errors.NotFound, "The iSCSI initiator {0} is not the initiator of {1}.", name, state.Host.Name);
                }
                if (!state.HasSession(filer))
                {
                    throw Refusal(Errors.Unreachable, "The iSCSI initiator {0} has no session to the storage system {1}.", name, filer.Name);
                }
                return M_EInitiatorGroupType.eInitiatorGroupTypeISCSI;
            }
            throw Refusal(Errors.InvalidArgument, "The initiator {0} has no known type.", name);
        }

        /// <summary>
        /// The host's initiators through which the LUN's mapped igroups let it reach the LUN now.
        /// </summary>
        private List<string> LivePaths(Lun lun)
        {
            StorageSystem filer = lun.Volume.Filer;
            List<string> paths = new List<string>();
            foreach (string igroupName in lun.MappedIGroups)
            {
                IGroup igroup = filer.FindIGroup(igroupName);
                if (igroup == null)
                {
                    continue;
                }
                foreach (string initiator in igroup.Initiators)
                {
                    bool bLive = igroup.Type == M_EInitiatorGroupType.eInitiatorGroupTypeFCP
                        ? IsHostFcPort(initiator) && filer.LoggedInFcPorts.Exists(p => string.Compare(p, initiator, true) == 0)
                        : string.Compare(initiator, state.Host.IscsiNodeName, true) == 0 && state.HasSession(filer);
                    if (bLive && !paths.Exists(p => string.Compare(p, initiator, true) == 0))
                    {
                        paths.Add(initiator);
                    }
                }
            }
            return paths;
        }

        /// <summary>
        /// The igroup holding exactly these initiators, made when there is none yet.
        /// </summary>
        private IGroup IGroupFor(StorageSystem filer, M_EInitiatorGroupType type, List<string> initiators)
        {
            foreach (IGroup igroup in filer.IGroups)
            {
                if (igroup.Type == type && igroup.Initiators.Count == initiators.Count && initiators.TrueForAll(igroup.Contains))
                {
                    return igroup;
                }
            }
            string baseName = state.Host.Name + (type == M_EInitiatorGroupType.eInitiatorGroupTypeFCP ? "_fcp" : "_iscsi");
            string name = baseName;
            for (int i = 2; filer.FindIGroup(name) != null; i++)
            {
                name = baseName + "_" + i;
            }
            // The igroup is only added to the state's list of igroups. The real service makes
            // igroups on the storage system.
            IGroup created = new IGroup();
            created.Name = name;
            created.Type = type;
            created.Initiators.AddRange(initiators);
            filer.IGroups.Add(created);
            return created;
        }

        #endregion

        #region Disk information

        private VDInfo ToVDInfo(Disk disk)
        {
            Lun lun = disk.Lun;
            Volume volume = lun.Volume;
            StorageSystem filer = volume.Filer;
            List<string> paths = LivePaths(lun);
            bool bFcp = paths.Exists(IsHostFcPort);

            VDInfo info = new VDInfo();
            info.szUNCDiskPath = "\\\\" + filer.Name + lun.Path.Replace('/', '\\');
            info.szFilerName = filer.Name;
            info.szFilerDiskPath = lun.Path;
            info.szVolumeName = disk.VolumeName;
            info.szDiskSerialNum = lun.Serial;
            info.szBackedBySnapPath = lun.BackingSnapshot == null ? "" : volume.Path + "/.snapshot/" + lun.BackingSnapshot.Name;
            info.szLunDescription = lun.Description;
            info.szDataStoreName = disk.DataStoreName;
            info.szRdmFileName = disk.RdmFileName;
            info.szCSVReparsePoint = "";
            info.bSnapShot = lun.BackingSnapshot != null;
            info.bSpaceReservation = lun.SpaceReserved;
            info.bShared = lun.Shared;
            info.bSnapMirSrc = volume.SnapMirrorDestination != null && lun.BackingSnapshot == null;
            info.bVolumeHasMountPoints = MountPointsInside(disk).Count > 0;
            info.bSnapVaultPrimary = volume.SnapVaultSecondary != null && lun.BackingSnapshot == null;
            info.bHolePunchSupported = true;
            info.SCSIPortNumber = (byte)(bFcp ? 2 : 3);
            info.BusNumber = 0;
            info.TargetId = 0;
            info.Lun = disk.LunId;
            info.DiskID = disk.DiskNumber;
            info.dwDiskSignature = lun.PartitionStyle == M_ELUNPartitionStyle.eMBRPartitionStyle ? disk.Signature : 0;
            info.uiDiskSize = lun.SizeMB;
            info.iLunRestoreStatus = -1;
            info.eVirtualDiskType = disk.MountedSnapshot ? M_EVirtualDiskType.M_VDT_SNAPSHOT_VDISK : M_EVirtualDiskType.eVirtualDiskType_LUN;
            info.eLUNPartitionStyle = lun.PartitionStyle;
            foreach (string mountPoint in disk.MountPoints)
            {
                MountInfo mount = new MountInfo();
                mount.szMountPoint = mountPoint;
                info.MountInfoBuffer.Add(mount);
            }
            foreach (TargetPortal portal in filer.Portals)
            {
                FilerIPAddress address = new FilerIPAddress();
                address.szIPAddress = portal.Address;
                info.IpAddressBuffer.Add(address);
            }
            info.vmInfoArray = new List<HyperVVMInfo>();
            return info;
        }

        /// <summary>
        /// The other disks' mount points in folders of this disk.
        /// </summary>
        private List<KeyValuePair<Disk, string>> MountPointsInside(Disk disk)
        {
            List<KeyValuePair<Disk, string>> inside = new List<KeyValuePair<Disk, string>>();
            foreach (Disk other in state.Disks)
            {
                if (other == disk)
                {
                    continue;
                }
                foreach (string mountPoint in other.MountPoints)
                {
                    if (!MountPath.IsDriveLetter(mountPoint) && disk.MountPoints.Exists(m => MountPath.IsDriveLetter(m) && string.Compare(m, MountPath.Root(mountPoint), true) == 0))
                    {
                        inside.Add(new KeyValuePair<Disk, string>(other, mountPoint));
                    }
                }
            }
            return inside;
        }

        /// <summary>
        /// The drive letters in use: the host's own drives and those of the disks.
        /// </summary>
        private uint UsedDrives()
        {
            uint drives = (1u << (HostInfo.SystemDrive[0] - 'A')) | (1u << (HostInfo.DvdDrive[0] - 'A'));
            foreach (Disk disk in state.Disks)
            {
                foreach (string mountPoint in disk.MountPoints)
                {
                    if (MountPath.IsDriveLetter(mountPoint))
                    {
                        drives |= 1u << (mountPoint[0] - 'A');
                    }
                }
            }
            return drives;
        }

        /// <summary>
        /// Refuses a drive letter or folder that cannot take the disk: malformed, already in use,
        /// or a folder on a drive that is neither the system drive nor a disk's.
        /// </summary>
        private string CheckNewMountPoint(string mountPoint, Disk owner)
        {
            string normalized = MountPath.Normalize(mountPoint);
            if (!MountPath.IsWellFormed(normalized))
            {
                throw Refusal(Errors.InvalidArgument, "'{0}' is neither a drive letter nor a folder path such as C:\\mnt\\disk1.", mountPoint);
            }
            if (MountPath.IsDriveLetter(normalized))
            {
                if ((UsedDrives() & (1u << (normalized[0] - 'A'))) != 0 && (owner == null || !owner.MountPoints.Contains(normalized)))
                {
                    throw Refusal(Errors.AlreadyExists, "The drive letter {0} is already in use on {1}.", normalized.Substring(0, 2), state.Host.Name);
                }
                return normalized;
            }
            string root = MountPath.Root(normalized);
            Disk rootDisk = state.FindDiskByVolumeOrMount(root);
            if (string.Compare(root, HostInfo.SystemDrive, true) != 0 && (rootDisk == null || rootDisk == owner))
            {
                throw Refusal(Errors.NotFound, "The folder {0} cannot take a mount point: {1} is not an NTFS volume of {2}.", normalized, root, state.Host.Name);
            }
            if (state.FindDiskByVolumeOrMount(normalized) != null)
            {
                throw Refusal(Errors.AlreadyExists, "The folder {0} is already a mount point.", normalized);
            }
            return normalized;
        }

        private int NextDiskNumber()
        {
            for (int number = 1; ; number++)
            {
                if (!state.Disks.Exists(d => d.DiskNumber == number))
                {
                    return number;
                }
            }
        }

        private byte NextLunId()
        {
            for (int id = 0; id < 256; id++)
            {
                if (!state.Disks.Exists(d => d.LunId == id))
                {
                    return (byte)id;
                }
            }
            throw Refusal(Errors.DiskFull, "No LUN id is free on {0}.", state.Host.Name);
        }

        /// <summary>
        /// Connects a LUN as a new disk of the host at the given drive letter or folder (none when
        /// empty).
        /// </summary>
        private Disk AddDisk(Lun lun, string mountPoint)
        {
            // This only records the disk in the in-memory service state. The real service has the
            // LUN connected to the host through the storage system, which the header says it
            // commands.
            Disk disk = new Disk();
            disk.Lun = lun;
            disk.VolumeName = "\\\\?\\Volume{" + Guid.NewGuid().ToString() + "}\\";
            disk.DiskNumber = NextDiskNumber();
            disk.LunId = NextLunId();
            disk.Signature = (uint)Guid.NewGuid().GetHashCode();
            if (!string.IsNullOrEmpty(mountPoint))
            {
                disk.MountPoints.Add(mountPoint);
            }
            state.Disks.Add(disk);
            return disk;
        }

        /// <summary>
        /// A clone of the LUN as the snapshot holds it, backed by the snapshot: it shares the
        /// snapshot's blocks and holds only what is written to it.
        /// </summary>
        private Lun AddClone(Volume volume, Snapshot snapshot, LunImage image)
        {
            // The clone exists only in the service state. The real service would have the storage
            // system make it.
            Lun clone = new Lun();
            clone.Volume = volume;
            clone.RelativePath = ".snapshot/" + snapshot.Name + "/" + image.RelativePath;
            clone.SizeMB = image.SizeMB;
            clone.UsedMB = image.UsedMB;
            clone.SpaceReserved = false;
            clone.Description = image.Description;
            clone.PartitionStyle = image.PartitionStyle;
            clone.Serial = state.NextSerialNumber();
            clone.BackingSnapshot = snapshot;
            volume.Luns.Add(clone);
            return clone;
        }

        #endregion
    }
}
