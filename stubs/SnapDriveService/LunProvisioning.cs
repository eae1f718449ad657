// Stand-in for the SnapDrive service on a managed server (the service commands storage systems
// and is not rebuilt): disk provisioning (ILUNProvisioningService_v11), i.e. creating, connecting,
// disconnecting, deleting and resizing disks, mount points, storage system browsing, the host's
// system information, notification, licence and preferred-IP settings, and space reclamation.
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using SDManagedInterfaces;

namespace SnapDriveService
{
    public partial class SnapDriveServiceStandIn : ILUNProvisioningService_v11
    {
        /// <summary>
        /// The smallest disk (an MBR disk), and the largest MBR disk, in MB.
        /// </summary>
        private const ulong MinDiskSizeMB = 32;
        private const ulong MaxMbrDiskSizeMB = 2088928;

        #region Remote server

        public SDResult SetRemoteServer(string RemoteServer)
        {
            // This stub throws for both remote-server calls, while the real service acts on them;
            // no call here sets or reads a remote server.
            throw Uncalled();
        }

        public SDResult GetRemoteServer(ref string protocol)
        {
            throw Uncalled();
        }

        #endregion

        #region Create, connect, disconnect, delete

        public void CanCreateVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, out VDCreateInfo vdCreateInfo, bool bDedicated)
        {
            Trace("CanCreateVirtualDiskUsingFilerNameAndPath", filername, filerpath, bDedicated);
            lock (state)
            {
                LunPath path = CheckCreatePath(FindStorageSystem(filername), filerpath);
                vdCreateInfo = CreateInfo(path);
            }
        }

        private LunPath CheckCreatePath(StorageSystem filer, string filerpath)
        {
            LunPath path = ParseLunPath(filer, filerpath);
            if (path.Snapshot != null)
            {
                throw Refusal(Errors.InvalidArgument, "A LUN cannot be created in the snapshot {0}; snapshots are read-only.", path.Snapshot.Name);
            }
            CheckLunName(path.Name);
            if (path.Volume.FindLun(path.RelativePath) != null)
            {
                throw Refusal(Errors.AlreadyExists, "{0}: {1}:{2}/{3}.", LunExistsMessage, filer.Name, path.Volume.Path, path.RelativePath);
            }
            if (path.Qtree.Length == 0 && path.Volume.Qtrees.Contains(path.Name))
            {
                throw Refusal(Errors.AlreadyExists, "The volume {0} has a qtree named {1}; choose another LUN name.", path.Volume.Name, path.Name);
            }
            return path;
        }

        private static VDCreateInfo CreateInfo(LunPath path)
        {
            Volume volume = path.Volume;
            VDCreateInfo info = new VDCreateInfo();
            info.uiMaxSnapDiskSize = volume.FreeWithSnapshotsMB;
            info.uiMaxNoSnapDiskSize = volume.FreeMB;
            info.uiMinDiskSize = MinDiskSizeMB;
            info.bSnapSched = volume.SnapSchedule;
            info.bIsGPTPartitionSupported = true;
            info.bSpaceReserved = true;
            info.dwCreateUnicode = volume.CreateUnicode ? 1u : 0u;
            info.dwConvertUnicode = volume.ConvertUnicode ? 1u : 0u;
            info.dwNosnapdir = volume.NoSnapDir ? 1u : 0u;
            info.szVolName = volume.Name;
            info.szQtreeName = path.Qtree;
            return info;
        }

        public void CreateVirtualDisk(VDCreateParam pCreateParam, out VDInfo VDInfo)
        {
            Trace("CreateVirtualDisk", pCreateParam.filername, pCreateParam.filerpath, pCreateParam.uiDskSize, pCreateParam.szDrvLet);
            lock (state)
            {
                StorageSystem filer = FindStorageSystem(pCreateParam.filername);
                LunPath path = CheckCreatePath(filer, pCreateParam.filerpath);
                if (pCreateParam.uiDskSize < MinDiskSizeMB)
                {
                    throw Refusal(Errors.InvalidArgument, "A disk of {0} MB is below the smallest size, {1} MB.", pCreateParam.uiDskSize, MinDiskSizeMB);
                }
                if (pCreateParam.uiDskSize > path.Volume.FreeMB)
                {
                    throw Refusal(Errors.DiskFull, "The volume {0} of {1} has {2} MB free; a disk of {3} MB does not fit.", path.Volume.Name, filer.Name, path.Volume.FreeMB, pCreateParam.uiDskSize);
                }
                CheckNotInCluster(pCreateParam.bCSVDisk);
                string mountPoint = string.IsNullOrEmpty(pCreateParam.szDrvLet) ? null : CheckNewMountPoint(pCreateParam.szDrvLet, null);
                List<string> igroups = IGroupsToMap(filer, pCreateParam.mscs, pCreateParam.bManualIGroupMgmt, pCreateParam.pIGroupsArr);
                string dataStore = CheckDataStore(pCreateParam.szDataStoreName);

                Lun lun = new Lun();
                lun.Volume = path.Volume;
                lun.RelativePath = path.RelativePath;
                lun.SizeMB = pCreateParam.uiDskSize;
                // No file system is written here, so the used space is made up as a two-hundredth
                // of the size, at least 1 MB. For example, a 10240 MB disk starts with 51 MB used.
                // The real service takes this figure from the disk it has actually partitioned and
                // formatted.
                lun.UsedMB = Math.Max(1, lun.SizeMB / 200);
                lun.AllocatedMB = lun.UsedMB;
                lun.Serial = state.NextSerialNumber();
                lun.Description = (pCreateParam.szLunDescription ?? "").Trim();
                lun.SpaceReserved = true;
                lun.Shared = pCreateParam.bShared;
                lun.PartitionStyle = lun.SizeMB > MaxMbrDiskSizeMB ? M_ELUNPartitionStyle.eGPTPartitionStyle : M_ELUNPartitionStyle.eMBRPartitionStyle;
                lun.MappedIGroups.AddRange(igroups);
                path.Volume.Luns.Add(lun);
                Disk disk = AddDisk(lun, mountPoint);
                SetDataStore(disk, dataStore);
                VDInfo = ToVDInfo(disk);
            }
            // The create, partition, format and mount progress steps are all sent after the
            // in-memory change is done, and under the fixed serial "DUMMY_SN" rather than the new
            // LUN's Serial. None of these steps is performed on a real disk.
            DiskProgress("DUMMY_SN", M_EPROGTYPE.PROG_PARAMETER_CHECK, M_EPROGTYPE.PROG_VLD_CREATE, M_EPROGTYPE.PROG_VLD_PARTITION, M_EPROGTYPE.PROG_VLD_FORMAT, M_EPROGTYPE.PROG_VLD_MOUNT);
        }

        private void CheckNotInCluster(bool bCSVDisk)
        {
            if (bCSVDisk)
            {
                throw Refusal(Errors.NotSupported, "{0} is not a member of a cluster; it has no cluster shared volumes.", state.Host.Name);
            }
        }

        /// <summary>
        /// The igroups a new or connected disk is mapped to: those chosen (manual igroup
        /// management), or one igroup per initiator type holding the chosen initiators.
        /// </summary>
        private List<string> IGroupsToMap(StorageSystem filer, List<MSCSNodeInitiators> nodes, bool bManual, List<IGroupInformation> chosen)
        {
            List<string> fcp = new List<string>();
            List<string> iscsi = new List<string>();
            foreach (MSCSNodeInitiators node in nodes ?? new List<MSCSNodeInitiators>())
            {
                // Each cluster node named in the request is only checked against this host. No
                // initiator is looked up on a real node, unlike the real service.
                CheckHost(node.MSCSNodeName);
                foreach (VDInitiator initiator in node.ports ?? new List<VDInitiator>())
                {
                    (CheckUsableInitiator(filer, initiator) == M_EInitiatorGroupType.eInitiatorGroupTypeFCP ? fcp : iscsi).Add(InitiatorName(initiator));
                }
            }
            List<string> igroups = new List<string>();
            if (bManual)
            {
                foreach (IGroupInformation info in chosen ?? new List<IGroupInformation>())
                {
                    IGroup igroup = filer.FindIGroup(info.szIGroupName);
                    if (igroup == null)
                    {
                        throw Refusal(Errors.NotFound, "The igroup {0} does not exist on the storage system {1}.", info.szIGroupName, filer.Name);
                    }
                    igroups.Add(igroup.Name);
                }
                if (igroups.Count == 0)
                {
                    throw Refusal(Errors.InvalidArgument, "Select at least one igroup to map the LUN to.");
                }
                return igroups;
            }
            if (fcp.Count + iscsi.Count == 0)
            {
                throw Refusal(Errors.InvalidArgument, "Select at least one initiator for the disk.");
            }
            if (fcp.Count > 0)
            {
                igroups.Add(IGroupFor(filer, M_EInitiatorGroupType.eInitiatorGroupTypeFCP, fcp).Name);
            }
            if (iscsi.Count > 0)
            {
                igroups.Add(IGroupFor(filer, M_EInitiatorGroupType.eInitiatorGroupTypeISCSI, iscsi).Name);
            }
            return igroups;
        }

        /// <summary>
        /// A datastore for the disk's RDM file: only a VMware guest has one.
        /// </summary>
        private string CheckDataStore(string dataStore)
        {
            string name = (dataStore ?? "").Trim();
            if (name.Length > 0 && !state.Host.IsGuest)
            {
                throw Refusal(Errors.NotSupported, "{0} is not a virtual machine; it has no datastores.", state.Host.Name);
            }
            if (name.Length > 0 && !DataStores().Exists(d => d.strDsName == name))
            {
                throw Refusal(Errors.NotFound, "The datastore {0} does not exist.", name);
            }
            return name;
        }

        private void SetDataStore(Disk disk, string dataStore)
        {
            if (dataStore.Length > 0)
            {
                disk.DataStoreName = dataStore;
                disk.RdmFileName = string.Format("[{0}] {1}/{1}_{2}.vmdk", dataStore, state.Host.Name, disk.DiskNumber);
            }
        }

        public void CanConnectVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, out VDConnectInfo pConnectInfo, bool bDedicated)
        {
            Trace("CanConnectVirtualDiskUsingFilerNameAndPath", filername, filerpath, bDedicated);
            lock (state)
            {
                LunPath path = CheckConnectPath(FindStorageSystem(filername), filerpath);
                pConnectInfo = ConnectInfo(path);
            }
        }

        /// <summary>
        /// A LUN of the active file system that is not connected yet, or a LUN in a snapshot
        /// (connected through a clone backed by the snapshot).
        /// </summary>
        private LunPath CheckConnectPath(StorageSystem filer, string filerpath)
        {
            LunPath path = ParseLunPath(filer, filerpath);
            if (path.Snapshot != null)
            {
                if (path.Snapshot.FindLun(path.RelativePath) == null)
                {
                    throw Refusal(Errors.NotFound, "The snapshot {0} has no LUN {1}.", path.Snapshot.Name, path.RelativePath);
                }
                string clonePath = ".snapshot/" + path.Snapshot.Name + "/" + path.RelativePath;
                if (path.Volume.Luns.Exists(l => l.RelativePath == clonePath))
                {
                    throw Refusal(Errors.AlreadyExists, "The LUN {0}:{1}/{2} is already connected to {3}.", filer.Name, path.Volume.Path, clonePath, state.Host.Name);
                }
                return path;
            }
            Lun lun = path.Volume.FindLun(path.RelativePath);
            if (lun == null)
            {
                throw Refusal(Errors.NotFound, "The LUN {0}:{1}/{2} does not exist.", filer.Name, path.Volume.Path, path.RelativePath);
            }
            if (state.Disks.Exists(d => d.Lun == lun))
            {
                throw Refusal(Errors.AlreadyExists, "The LUN {0}:{1} is already connected to {2}.", filer.Name, lun.Path, state.Host.Name);
            }
            return path;
        }

        private static VDConnectInfo ConnectInfo(LunPath path)
        {
            Volume volume = path.Volume;
            VDConnectInfo info = new VDConnectInfo();
            if (path.Snapshot != null)
            {
                LunImage image = path.Snapshot.FindLun(path.RelativePath);
                info.uiDskSize = image.SizeMB;
                info.bReserved = image.SpaceReserved;
                info.eLUNPartitionStyle = image.PartitionStyle;
                info.bSnap = true;
                info.szDefUNCRWSnapPath = volume.Path + "/.snapshot/" + path.Snapshot.Name + "/" + path.RelativePath;
            }
            else
            {
                Lun lun = volume.FindLun(path.RelativePath);
                info.uiDskSize = lun.SizeMB;
                info.bReserved = lun.SpaceReserved;
                info.eLUNPartitionStyle = lun.PartitionStyle;
                info.szDefUNCRWSnapPath = "";
            }
            info.bSnapSched = volume.SnapSchedule;
            info.dwCreateUnicode = volume.CreateUnicode ? 1u : 0u;
            info.dwConvertUnicode = volume.ConvertUnicode ? 1u : 0u;
            info.dwNosnapdir = volume.NoSnapDir ? 1u : 0u;
            info.szVolName = volume.Name;
            info.szQtreeName = path.Qtree;
            return info;
        }

        public void ConnectVirtualDisk(VDConnectParam pConnectParam, out VDInfo VDInfo)
        {
            Trace("ConnectVirtualDisk", pConnectParam.filername, pConnectParam.filerpath, pConnectParam.szDrvLet);
            lock (state)
            {
                StorageSystem filer = FindStorageSystem(pConnectParam.filername);
                LunPath path = CheckConnectPath(filer, pConnectParam.filerpath);
                CheckNotInCluster(pConnectParam.bCSVDisk);
                string mountPoint = string.IsNullOrEmpty(pConnectParam.szDrvLet) ? null : CheckNewMountPoint(pConnectParam.szDrvLet, null);
                List<string> igroups = IGroupsToMap(filer, pConnectParam.mscs, pConnectParam.bManualIGroupMgmt, pConnectParam.pIGroupsArr);
                string dataStore = CheckDataStore(pConnectParam.szDataStoreName);

                Lun lun = path.Snapshot != null ? AddClone(path.Volume, path.Snapshot, path.Snapshot.FindLun(path.RelativePath)) : path.Volume.FindLun(path.RelativePath);
                lun.Shared = pConnectParam.bShared;
                string description = (pConnectParam.szLunDescription ?? "").Trim();
                if (description.Length > 0)
                {
                    lun.Description = description;
                }
                lun.MappedIGroups.Clear();
                lun.MappedIGroups.AddRange(igroups);
                Disk disk = AddDisk(lun, mountPoint);
                SetDataStore(disk, dataStore);
                VDInfo = ToVDInfo(disk);
            }
            // As in CreateVirtualDisk, the connect and mount steps are reported under the fixed
            // serial and only after the state has already changed; no disk is brought online.
            DiskProgress("DUMMY_SN", M_EPROGTYPE.PROG_PARAMETER_CHECK, M_EPROGTYPE.PROG_VLD_CONNECT, M_EPROGTYPE.PROG_VLD_MOUNT);
        }

        public void DeleteVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, bool manageConnections)
        {
            Trace("DeleteVirtualDiskUsingFilerNameAndPath", filername, filerpath, manageConnections);
            string serial;
            lock (state)
            {
                StorageSystem filer = FindStorageSystem(filername);
                string lunPath = (filerpath ?? "").Trim().Replace('\\', '/');
                Disk disk = state.Disks.Find(d => d.Lun.Volume.Filer == filer && d.Lun.Path == lunPath);
                Lun lun;
                if (disk != null)
                {
                    CheckNoMountPointsInside(disk);
                    lun = disk.Lun;
                    RemoveDisk(disk);
                }
                else
                {
                    LunPath path = ParseLunPath(filer, filerpath);
                    lun = path.Snapshot == null ? path.Volume.FindLun(path.RelativePath) : null;
                    if (lun == null)
                    {
                        throw Refusal(Errors.NotFound, "The LUN {0}:{1} does not exist.", filer.Name, lunPath);
                    }
                }
                serial = lun.Serial;
                DeleteLun(lun);
            }
            DiskProgress(serial, M_EPROGTYPE.PROG_VLD_DISMOUNT, M_EPROGTYPE.PROG_VLD_DISCONNECT, M_EPROGTYPE.PROG_VLD_DELETE);
        }

        public void DeleteConnectionToVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, bool manageConnections)
        {
            Trace("DeleteConnectionToVirtualDiskUsingFilerNameAndPath", filername, filerpath, manageConnections);
            string serial;
            lock (state)
            {
                Disk disk = FindConnectedDisk(filername, filerpath);
                CheckNoMountPointsInside(disk);
                serial = Disconnect(disk);
            }
            DiskProgress(serial, M_EPROGTYPE.PROG_VLD_DISMOUNT, M_EPROGTYPE.PROG_VLD_DISCONNECT);
        }

        /// <summary>
        /// Disconnects even a disk that others are mounted in; their mount points go with it.
        /// </summary>
        public void ForceDeleteConnectionToVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, bool manageConnections)
        {
            Trace("ForceDeleteConnectionToVirtualDiskUsingFilerNameAndPath", filername, filerpath, manageConnections);
            string serial;
            lock (state)
            {
                Disk disk = FindConnectedDisk(filername, filerpath);
                foreach (KeyValuePair<Disk, string> inside in MountPointsInside(disk))
                {
                    inside.Key.MountPoints.Remove(inside.Value);
                }
                serial = Disconnect(disk);
            }
            DiskProgress(serial, M_EPROGTYPE.PROG_VLD_FORCE_DISCONNECT);
        }

        private void CheckNoMountPointsInside(Disk disk)
        {
            List<KeyValuePair<Disk, string>> inside = MountPointsInside(disk);
            if (inside.Count > 0)
            {
                throw Refusal(Errors.Busy, "The disk {0} holds the mount point {1} of another disk; remove it first or force the disconnect.", disk.Lun.Path, inside[0].Value);
            }
        }

        /// <summary>
        /// Takes the disk off the host and unmaps its LUN; a clone backed by a snapshot is
        /// destroyed with it.
        /// </summary>
        private string Disconnect(Disk disk)
        {
            RemoveDisk(disk);
            disk.Lun.MappedIGroups.Clear();
            if (disk.Lun.BackingSnapshot != null)
            {
                DeleteLun(disk.Lun);
            }
            return disk.Lun.Serial;
        }

        private void RemoveDisk(Disk disk)
        {
            StopHolePunch(disk);
            state.Disks.Remove(disk);
        }

        private static void DeleteLun(Lun lun)
        {
            lun.Volume.Luns.Remove(lun);
            if (lun.BackingSnapshot == null)
            {
                lun.Volume.ChargeToSnapshots(lun.RelativePath, lun.AllocatedMB);
            }
        }

        #endregion

        #region Expand and shrink

        public void CanExpandVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, out VDExpandInfo pExpandInfo, out VDInfo pVDInfo)
        {
            Trace("CanExpandVirtualDiskUsingFilerNameAndPath", filername, filerpath);
            lock (state)
            {
                Disk disk = FindConnectedDisk(filername, filerpath);
                pExpandInfo = ExpandInfo(disk.Lun);
                pVDInfo = ToVDInfo(disk);
            }
        }

        public void CanResizeVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, out VDExpandInfo pExpandInfo, out VDShrinkInfo pShrinkInfo, out VDInfo pVDInfo)
        {
            Trace("CanResizeVirtualDiskUsingFilerNameAndPath", filername, filerpath);
            lock (state)
            {
                Disk disk = FindConnectedDisk(filername, filerpath);
                pExpandInfo = ExpandInfo(disk.Lun);
                pShrinkInfo = new VDShrinkInfo();
                pShrinkInfo.bShrinkSupported = disk.Lun.BackingSnapshot == null;
                pShrinkInfo.uiMinShrinkSize = 1;
                pShrinkInfo.uiNumberOfReclaimableBytes = pShrinkInfo.bShrinkSupported ? ShrinkableMB(disk.Lun) : 0;
                pVDInfo = ToVDInfo(disk);
            }
        }

        private static VDExpandInfo ExpandInfo(Lun lun)
        {
            VDExpandInfo info = new VDExpandInfo();
            info.uiDiskSize = lun.SizeMB;
            info.uiMaxNoSnapExpSize = MaxExpansionMB(lun, lun.Volume.FreeMB);
            info.uiMaxSnapExpSize = MaxExpansionMB(lun, lun.Volume.FreeWithSnapshotsMB);
            info.uiMinExpSize = 1;
            info.bShared = lun.Shared;
            info.bSpaceReserved = lun.SpaceReserved;
            info.ExpandBehaviour = M_EMSClusterBehaviour.eMSClusterPerformWithoutOffline;
            info.eLUNPartitionStyle = lun.PartitionStyle;
            return info;
        }

        /// <summary>
        /// Growth is bounded by the volume's free space and, on an MBR disk, by the MBR limit.
        /// </summary>
        private static ulong MaxExpansionMB(Lun lun, ulong freeMB)
        {
            ulong max = freeMB;
            if (lun.PartitionStyle == M_ELUNPartitionStyle.eMBRPartitionStyle)
            {
                max = Math.Min(max, lun.SizeMB >= MaxMbrDiskSizeMB ? 0 : MaxMbrDiskSizeMB - lun.SizeMB);
            }
            return max;
        }

        /// <summary>
        /// What a shrink can give back: the space the file system does not use, down to the
        /// smallest disk.
        /// </summary>
        private static ulong ShrinkableMB(Lun lun)
        {
            ulong floor = Math.Max(lun.UsedMB, MinDiskSizeMB);
            return lun.SizeMB > floor ? lun.SizeMB - floor : 0;
        }

        public void ExpandVirtualDisk(VDExpandParam pExpandParam, out VDInfo pVDInfo)
        {
            Trace("ExpandVirtualDisk", pExpandParam.filername, pExpandParam.filerpath, pExpandParam.uiDskExpSize);
            string serial;
            lock (state)
            {
                Disk disk = FindConnectedDisk(pExpandParam.filername, pExpandParam.filerpath);
                Lun lun = disk.Lun;
                if (pExpandParam.uiDskExpSize == 0)
                {
                    throw Refusal(Errors.InvalidArgument, "Enter the size by which the disk is to grow.");
                }
                ulong max = MaxExpansionMB(lun, lun.SpaceReserved ? lun.Volume.FreeMB : ulong.MaxValue);
                if (pExpandParam.uiDskExpSize > max)
                {
                    throw Refusal(Errors.DiskFull, "The disk {0} can grow by at most {1} MB: the volume {2} has {3} MB free.", lun.Path, max, lun.Volume.Name, lun.Volume.FreeMB);
                }
                lun.SizeMB += pExpandParam.uiDskExpSize;
                serial = lun.Serial;
                pVDInfo = ToVDInfo(disk);
            }
            DiskProgress(serial, M_EPROGTYPE.PROG_VLD_EXPAND_DISK, M_EPROGTYPE.PROG_VLD_EXPAND_PARTITION, M_EPROGTYPE.PROG_VLD_EXPAND_NTFS);
        }

        /// <summary>
        /// uiNumberOfReclaimableBytes is the number of MB the disk shrinks by.
        /// </summary>
        public void ShrinkVirtualDisk(VDShrinkParam pShrinkParam, out VDInfo pVDInfo)
        {
            Trace("ShrinkVirtualDisk", pShrinkParam.filername, pShrinkParam.filerpath, pShrinkParam.uiNumberOfReclaimableBytes);
            string serial;
            lock (state)
            {
                Disk disk = FindConnectedDisk(pShrinkParam.filername, pShrinkParam.filerpath);
                Lun lun = disk.Lun;
                if (lun.BackingSnapshot != null)
                {
                    throw Refusal(Errors.NotSupported, "The disk {0} is backed by a snapshot and cannot shrink.", lun.Path);
                }
                if (pShrinkParam.uiNumberOfReclaimableBytes == 0)
                {
                    throw Refusal(Errors.InvalidArgument, "Enter the size by which the disk is to shrink.");
                }
                ulong shrinkable = ShrinkableMB(lun);
                if (pShrinkParam.uiNumberOfReclaimableBytes > shrinkable)
                {
                    throw Refusal(Errors.InvalidArgument, "The disk {0} can shrink by at most {1} MB.", lun.Path, shrinkable);
                }
                lun.SizeMB -= pShrinkParam.uiNumberOfReclaimableBytes;
                if (lun.AllocatedMB > lun.SizeMB)
                {
                    lun.Volume.ChargeToSnapshots(lun.RelativePath, lun.AllocatedMB - lun.SizeMB);
                    lun.AllocatedMB = lun.SizeMB;
                }
                serial = lun.Serial;
                pVDInfo = ToVDInfo(disk);
            }
            DiskProgress(serial, M_EPROGTYPE.PROG_VLD_SHRINK_NTFS, M_EPROGTYPE.PROG_VLD_SHRINK_PARTITION, M_EPROGTYPE.PROG_VLD_SHRINK_DISK);
        }

        #endregion

        #region Disks and system information

        public void EnumVirtualDisks(out List<VDInfo> pBuffer)
        {
            Trace("EnumVirtualDisks");
            lock (state)
            {
                pBuffer = new List<VDInfo>();
                foreach (Disk disk in state.Disks)
                {
                    pBuffer.Add(ToVDInfo(disk));
                }
            }
        }

        public void GetVirtualDiskSystemInfo(bool bInternalCall, out VDSysInfoBuffer pBuffer)
        {
            Trace("GetVirtualDiskSystemInfo", bInternalCall);
            lock (state)
            {
                pBuffer = SystemInfo();
            }
        }

        public void GetVirtualDiskSystemInfo3(bool bInternalCall, out VDSysInfoBuffer pBuffer)
        {
            GetVirtualDiskSystemInfo(bInternalCall, out pBuffer);
        }

        /// <summary>
        /// One node, this host: its drives, MPIO, and its FC and Microsoft iSCSI drivers with
        /// their adapters and portals.
        /// </summary>
        private VDSysInfoBuffer SystemInfo()
        {
            HostInfo host = state.Host;
            VDSysInfo node = new VDSysInfo();
            node.szNodeName = host.Name;
            node.dwDrives = UsedDrives();
            node.bIsMPIOInstalled = !host.IsGuest;
            node.bIsGuestOS = host.IsGuest;
            node.bIsEsxEnabled = host.IsGuest;
            node.eVMFileSystemType = host.IsGuest ? VMFILESYSTEMType.eVMFILESYSTEM_VMFS : VMFILESYSTEMType.eVMFILESYSTEM_UNKNOWN;

            if (host.FcPorts.Count > 0)
            {
                VDDriverProp fcp = new VDDriverProp();
                fcp.driverType = M_EDriverType.eDriverType_FCP;
                VDFcpAdapterProp adapter = new VDFcpAdapterProp();
                adapter.adapter_name = "FC HBA 0";
                // The adapter name and node WWN are fixed texts, and each port's OS device name is
                // numbered from Scsi2 upward (port 0 gives Scsi2). The real service reports the
                // host's own HBA. Only the port WWNs come from the host data.
                adapter.nodeWWN = "20:00:00:00:5e:00:53:00";
                adapter.PortPropBuffer = new List<VDFcpPortProp>();
                for (int i = 0; i < host.FcPorts.Count; i++)
                {
                    VDFcpPortProp port = new VDFcpPortProp();
                    port.portWWN = host.FcPorts[i];
                    port.portSymbolicName = "FC HBA 0 port " + i;
                    port.OSDeviceName = "\\\\.\\Scsi" + (2 + i) + ":";
                    adapter.PortPropBuffer.Add(port);
                }
                fcp.FCPAdapterPropBuffer = new List<VDFcpAdapterProp>();
                fcp.FCPAdapterPropBuffer.Add(adapter);
                node.DriverPropBuffer.Add(fcp);
            }

            VDDriverProp iscsi = new VDDriverProp();
            iscsi.driverType = M_EDriverType.eDriverType_ISCSI;
            iscsi.FCPAdapterPropBuffer = new List<VDFcpAdapterProp>();
            iscsi.iscsi = new IscsiSpecDriverProp();
            iscsi.iscsi.vendorType = M_EISCSIVendor.eISCSIVendor_MSFT;
            iscsi.iscsi.msft = new IscsiMsftDriverProp();
            iscsi.iscsi.msft.initiator = HostIscsiInitiator();
            iscsi.iscsi.msft.adapters = new List<SDMsftIscsiAdapter>();
            iscsi.iscsi.msft.adapters.Add(HostIscsiAdapter());
            iscsi.iscsi.vmware = new IscsiVMwareDriverProp();
            iscsi.iscsi.vmware.adapters = new List<SDVMwareIscsiAdapter>();
            node.DriverPropBuffer.Add(iscsi);

            VDSysInfoBuffer buffer = new VDSysInfoBuffer();
            buffer.ulNumNodes = 1;
            buffer.bClusterSystem = false;
            buffer.Buffer.Add(node);
            return buffer;
        }

        private VDIscsiInitiator HostIscsiInitiator()
        {
            VDIscsiInitiator initiator = new VDIscsiInitiator();
            initiator.nodeName = state.Host.IscsiNodeName;
            initiator.iscsiInitiatorType = M_EInitiatorSubType.eIscsiInitiatorTypeMS;
            return initiator;
        }

        private SDMsftIscsiAdapter HostIscsiAdapter()
        {
            SDMsftIscsiAdapter adapter = new SDMsftIscsiAdapter();
            adapter.id = HostInfo.IscsiAdapterId;
            adapter.info_specified_flags = (uint)(IscsiAdapterInfoSpecifiedFlags.ISCSI_ADAPTER_ID | IscsiAdapterInfoSpecifiedFlags.ISCSI_ADAPTER_NAME
                | IscsiAdapterInfoSpecifiedFlags.ISCSI_ADAPTER_DESCRIPTION | IscsiAdapterInfoSpecifiedFlags.ISCSI_ADAPTER_CONTROLLER_PORTALS);
            adapter.name = HostInfo.IscsiAdapterName;
            adapter.description = HostInfo.IscsiAdapterName + " software adapter";
            adapter.portals = new List<IscsiPortal>();
            adapter.portals.Add(Portal(state.Host.IscsiPortal, 0, HostInfo.IscsiPortalId));
            return adapter;
        }

        private static IscsiPortal Portal(string address, uint port, uint id)
        {
            IscsiPortal portal = new IscsiPortal();
            portal.infoSpecifiedFlags = (int)M_EIscsiPortalInfoSpecifiedFlags.M_ELEMENT_TYPE;
            portal.id = id;
            portal.IPAddress = IPv4.ToUInt32(address);
            portal.IPPort = port;
            portal.tagID = id;
            portal.strIPAddress = address;
            portal.eAFType = M_EAFType.eAF_INET;
            return portal;
        }

        public void GetSharedVirtualDiskResInfo(string filername, string filerpath, string szClusName, out VDSharedResInfo pResInfo)
        {
            Trace("GetSharedVirtualDiskResInfo", filername, filerpath, szClusName);
            // This stub refuses every call because its host is never in a cluster. It does not
            // look up the cluster named by szClusName.
            throw Refusal(Errors.NotSupported, "{0} is not a member of a cluster {1}; shared disks have no cluster resource.", state.Host.Name, szClusName);
        }

        public void GetVSDataStores(out List<VDVSDataStores> pVmfsDataStoreArr)
        {
            Trace("GetVSDataStores");
            lock (state)
            {
                pVmfsDataStoreArr = state.Host.IsGuest ? DataStores() : new List<VDVSDataStores>();
            }
        }

        /// <summary>
        /// The datastore of the ESX server a guest runs on: 500 GB, of which the virtual machines'
        /// own files take 100 GB and each RDM mapping file of the guest's disks 1 MB.
        /// </summary>
        private List<VDVSDataStores> DataStores()
        {
            VDVSDataStores store = new VDVSDataStores();
            store.strDsName = "datastore1";
            store.strDsUrl = "ds:///vmfs/volumes/datastore1/";
            // The capacity and the 100 GB for virtual machine files are fixed numbers, not values
            // read from the server. For example, with two disks that have RDM files, free space is
            // 512000 − 102400 − 2 = 409598 MB.
            store.nTotalCapacity = 512000;
            ulong rdmFiles = 0;
            foreach (Disk disk in state.Disks)
            {
                rdmFiles += disk.RdmFileName.Length > 0 ? 1UL : 0UL;
            }
            store.nFreeSpace = store.nTotalCapacity - 102400 - rdmFiles;
            store.bTypeShared = true;
            store.eVMFileSystemType = VMFILESYSTEMType.eVMFILESYSTEM_VMFS;
            List<VDVSDataStores> stores = new List<VDVSDataStores>();
            stores.Add(store);
            return stores;
        }

        #endregion

        #region Settings

        public void GetNotificationInfo(out VDNotificationInfo pInfo)
        {
            Trace("GetNotificationInfo");
            lock (state)
            {
                pInfo = state.Notification;
            }
        }

        /// <summary>
        /// Stores the settings; with bTest a test message is sent instead, which needs a mail
        /// server, a sender and recipients. The stand-in has no mail transport: the message is
        /// shown on its console.
        /// </summary>
        public void SetNotificationInfo(VDNotificationInfo pInfo, bool bTest)
        {
            Trace("SetNotificationInfo", pInfo.wszSMTPSever, pInfo.wszFrom, pInfo.wszTo, pInfo.bSend, bTest);
            if (pInfo.bSend || bTest)
            {
                if (string.IsNullOrEmpty((pInfo.wszSMTPSever ?? "").Trim()))
                {
                    throw Refusal(Errors.InvalidArgument, "Enter the SMTP server that sends the notifications.");
                }
                CheckMailAddresses("sender", pInfo.wszFrom);
                CheckMailAddresses("recipient", pInfo.wszTo);
            }
            lock (state)
            {
                if (bTest)
                {
                    string message = string.Format("Test notification from {0} to {1} through {2}, sent by the SnapDrive service of {3}.",
                        pInfo.wszFrom, pInfo.wszTo, pInfo.wszSMTPSever, state.Host.Name);
                    // The real service sends mail for a test; this stub only writes the message to
                    // the console. It does not check that the SMTP server exists or accepts mail.
                    Console.WriteLine("  " + message);
                    return;
                }
                state.Notification = pInfo;
            }
        }

        private static void CheckMailAddresses(string what, string addresses)
        {
            string[] list = (addresses ?? "").Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (list.Length == 0)
            {
                throw Refusal(Errors.InvalidArgument, "Enter the {0} e-mail address.", what);
            }
            foreach (string address in list)
            {
                try
                {
                    new System.Net.Mail.MailAddress(address.Trim());
                }
                catch (FormatException)
                {
                    throw Refusal(Errors.InvalidArgument, "'{0}' is not a valid {1} e-mail address.", address.Trim(), what);
                }
            }
        }

        public void GetLicenseInformation(out List<ModuleStatus> pBuffer)
        {
            Trace("GetLicenseInformation");
            lock (state)
            {
                pBuffer = new List<ModuleStatus>(state.Modules);
            }
        }

        /// <summary>
        /// Every key is refused: the service has no valid licence key. Without a key only the
        /// reminder time is kept.
        /// </summary>
        public void SetLicenseInformation(ModuleStatus pLicenseInfo)
        {
            Trace("SetLicenseInformation", pLicenseInfo.moduleName, pLicenseInfo.lastTimeReminded);
            lock (state)
            {
                ModuleStatus module = state.Modules.Find(m => m.moduleName == pLicenseInfo.moduleName);
                if (module == null)
                {
                    throw Refusal(Errors.NotFound, "The module {0} is not installed.", pLicenseInfo.moduleName);
                }
                if (!string.IsNullOrEmpty((pLicenseInfo.szLicenseKey ?? "").Trim()))
                {
                    throw Refusal(Errors.NotLicensed, "The license key is not valid for the module {0}.", pLicenseInfo.moduleName);
                }
                module.lastTimeReminded = pLicenseInfo.lastTimeReminded;
            }
        }

        public void GetPreferredIP(out List<PreferredIPAddress> pPreferredIP)
        {
            Trace("GetPreferredIP");
            lock (state)
            {
                pPreferredIP = new List<PreferredIPAddress>(state.PreferredIPs);
            }
        }

        /// <summary>
        /// Replaces the whole list. Each entry needs an IP address and at most one entry per
        /// storage system.
        /// </summary>
        public void SetPreferredIP(List<PreferredIPAddress> pPreferredIP)
        {
            Trace("SetPreferredIP", pPreferredIP == null ? 0 : pPreferredIP.Count);
            List<PreferredIPAddress> list = pPreferredIP ?? new List<PreferredIPAddress>();
            for (int i = 0; i < list.Count; i++)
            {
                IPAddress address;
                // Only the form of the address is checked: IPAddress.TryParse accepts IPv4 and
                // IPv6 text. Whether the storage system answers on that address is not tested
                // here.
                if (string.IsNullOrEmpty(list[i].szFilerName) || !IPAddress.TryParse(list[i].szIPAddress ?? "", out address))
                {
                    throw Refusal(Errors.InvalidArgument, "'{0}' is not a valid IP address for the storage system {1}.", list[i].szIPAddress, list[i].szFilerName);
                }
                for (int j = 0; j < i; j++)
                {
                    if (string.Compare(list[j].szFilerName, list[i].szFilerName, true) == 0)
                    {
                        throw Refusal(Errors.AlreadyExists, "The storage system {0} has more than one preferred IP address.", list[i].szFilerName);
                    }
                }
            }
            lock (state)
            {
                state.PreferredIPs = new List<PreferredIPAddress>(list);
            }
        }

        public void GetLunDescription(string szFilerName, string szFilerPath, out string szDescription)
        {
            Trace("GetLunDescription", szFilerName, szFilerPath);
            lock (state)
            {
                szDescription = FindLun(szFilerName, szFilerPath).Description;
            }
        }

        public void SetLunDescription(string szFilerName, string szFilerPath, string szDescription)
        {
            Trace("SetLunDescription", szFilerName, szFilerPath);
            lock (state)
            {
                FindLun(szFilerName, szFilerPath).Description = szDescription;
            }
        }

        /// <summary>
        /// A LUN of the active file system, or one in a snapshot.
        /// </summary>
        private LunImage FindLun(string filerName, string filerPath)
        {
            StorageSystem filer = FindStorageSystem(filerName);
            LunPath path = ParseLunPath(filer, filerPath);
            // A snapshot LUN's description is changed only on the in-memory image that FindLun
            // returns. For a LUN of the active file system, that is the object Image() gives, so
            // SetLunDescription may not reach the Lun itself.
            LunImage image = path.Snapshot != null ? path.Snapshot.FindLun(path.RelativePath) : (path.Volume.FindLun(path.RelativePath) == null ? null : path.Volume.FindLun(path.RelativePath).Image());
            if (image == null)
            {
                throw Refusal(Errors.NotFound, "The LUN {0}:{1} does not exist.", filer.Name, filerPath);
            }
            return image;
        }

        #endregion

        #region Mount points

        /// <summary>
        /// Gives the disk a drive letter (replacing the one it has) or a folder mount point.
        /// </summary>
        public void AddVolumeMountPoint(string szVolumeName, string szNewMountPoint, bool bCreateFolder)
        {
            Trace("AddVolumeMountPoint", szVolumeName, szNewMountPoint, bCreateFolder);
            lock (state)
            {
                Disk disk = FindDiskByVolume(szVolumeName);
                string mountPoint = CheckNewMountPoint(szNewMountPoint, disk);
                if (disk.MountPoints.Contains(mountPoint))
                {
                    throw Refusal(Errors.AlreadyExists, "The disk is already mounted at {0}.", mountPoint);
                }
                if (MountPath.IsDriveLetter(mountPoint))
                {
                    disk.MountPoints.RemoveAll(MountPath.IsDriveLetter);
                    disk.MountPoints.Insert(0, mountPoint);
                }
                else
                {
                    disk.MountPoints.Add(mountPoint);
                }
            }
        }

        public void RemoveVolumeMountPoint(string szVolumeName, string szVolumeMountPoint)
        {
            Trace("RemoveVolumeMountPoint", szVolumeName, szVolumeMountPoint);
            lock (state)
            {
                Disk disk = FindDiskByVolume(szVolumeName);
                string mountPoint = MountPath.Normalize(szVolumeMountPoint);
                if (!disk.MountPoints.Exists(m => string.Compare(m, mountPoint, true) == 0))
                {
                    throw Refusal(Errors.NotFound, "The disk is not mounted at {0}.", mountPoint);
                }
                if (MountPath.IsDriveLetter(mountPoint))
                {
                    List<KeyValuePair<Disk, string>> inside = MountPointsInside(disk);
                    if (inside.Count > 0)
                    {
                        throw Refusal(Errors.Busy, "The drive {0} holds the mount point {1}; remove that first.", mountPoint, inside[0].Value);
                    }
                }
                disk.MountPoints.RemoveAll(m => string.Compare(m, mountPoint, true) == 0);
            }
        }

        public void CanCreateVolumeMountPoint(string szNewMountPoint, M_EVolumeCreateParameter pVolumeCreateType, string szVolumeName, out string szClusterGroupName)
        {
            throw Uncalled();
        }

        /// <summary>
        /// Mount point dependencies are managed for cluster resources only; this host has none.
        /// </summary>
        public void PerformDependancyManagement(string szMountPoint, string szVolumeName, M_ESharedMountPointOperation pMountPointOperation, out bool pbManage)
        {
            Trace("PerformDependancyManagement", szMountPoint, szVolumeName, pMountPointOperation);
            pbManage = false;
        }

        #endregion

        #region Storage system browsing

        public void DoesFilerVolumeExist(string szFilerName, string szVolumeName, out bool pbVolumeExist)
        {
            throw Uncalled();
        }

        public void DoesFilerExist(string szFilerName, out bool pbFilerExist)
        {
            throw Uncalled();
        }

        public void GetVolumeList(string szFilerName, out List<VolumeInfo> pBuffer)
        {
            Trace("GetVolumeList", szFilerName);
            lock (state)
            {
                StorageSystem filer = FindStorageSystem(szFilerName);
                pBuffer = new List<VolumeInfo>();
                foreach (Volume volume in filer.Volumes)
                {
                    VolumeInfo info = new VolumeInfo();
                    info.name = volume.Name;
                    info.bIsItStorageRoot = volume.IsStorageRoot;
                    pBuffer.Add(info);
                }
            }
        }

        /// <summary>
        /// The content of a volume, qtree or snapshot directory: "/vol/vol1/" lists the qtrees,
        /// the LUNs and (unless nosnapdir is set) ".snapshot"; "/vol/vol1/.snapshot/" the
        /// snapshots; "/vol/vol1/.snapshot/snap1/" what the snapshot holds.
        /// </summary>
        public void GetFileList(string szFilerName, string szVolumeName, string szpath, out List<FileInfo> pBuffer)
        {
            Trace("GetFileList", szFilerName, szVolumeName, szpath);
            lock (state)
            {
                StorageSystem filer = FindStorageSystem(szFilerName);
                string dir = (szpath ?? "").Trim().Replace('\\', '/');
                if (!dir.EndsWith("/"))
                {
                    dir += "/";
                }
                if (!dir.StartsWith("/vol/"))
                {
                    throw Refusal(Errors.InvalidArgument, "The path {0} is not valid; it must start with /vol/.", szpath);
                }
                List<string> parts = new List<string>(dir.Substring(5).Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
                Volume volume = parts.Count == 0 ? null : filer.FindVolume(parts[0]);
                if (volume == null)
                {
                    throw Refusal(Errors.NotFound, "The volume {0} does not exist on the storage system {1}.", parts.Count == 0 ? szVolumeName : parts[0], filer.Name);
                }
                parts.RemoveAt(0);
                pBuffer = new List<FileInfo>();
                List<LunImage> luns = new List<LunImage>();
                List<string> qtrees = new List<string>(volume.Qtrees);
                foreach (Lun lun in volume.Luns)
                {
                    if (lun.BackingSnapshot == null)
                    {
                        luns.Add(lun.Image());
                    }
                }
                if (parts.Count > 0 && parts[0] == ".snapshot" && !volume.NoSnapDir)
                {
                    if (parts.Count == 1)
                    {
                        foreach (Snapshot snapshot in volume.Snapshots)
                        {
                            pBuffer.Add(NewFileInfo(dir, snapshot.Name, M_FileType.eFile_type_directory));
                        }
                        return;
                    }
                    Snapshot snap = volume.FindSnapshot(parts[1]);
                    if (snap == null)
                    {
                        throw Refusal(Errors.NotFound, "The snapshot {0} does not exist in the volume {1}.", parts[1], volume.Name);
                    }
                    luns = snap.Luns;
                    parts.RemoveRange(0, 2);
                }
                else if (parts.Count == 0 && !volume.NoSnapDir && volume.Snapshots.Count > 0)
                {
                    pBuffer.Add(NewFileInfo(dir, ".snapshot", M_FileType.eFile_type_directory));
                }
                if (parts.Count > 1 || (parts.Count == 1 && !qtrees.Contains(parts[0])))
                {
                    throw Refusal(Errors.NotFound, "The directory {0} does not exist on the storage system {1}.", dir, filer.Name);
                }
                string prefix = parts.Count == 1 ? parts[0] + "/" : "";
                if (prefix.Length == 0)
                {
                    foreach (string qtree in qtrees)
                    {
                        pBuffer.Add(NewFileInfo(dir, qtree, M_FileType.eFile_type_qtree));
                    }
                }
                foreach (LunImage lun in luns)
                {
                    if (lun.RelativePath.StartsWith(prefix) && lun.RelativePath.IndexOf('/', prefix.Length) == -1)
                    {
                        pBuffer.Add(NewFileInfo(dir, lun.RelativePath.Substring(prefix.Length), M_FileType.eFile_type_lun));
                    }
                }
            }
        }

        private static FileInfo NewFileInfo(string dir, string name, M_FileType type)
        {
            FileInfo info = new FileInfo();
            info.path = dir;
            info.full_path = dir + name;
            info.name = name;
            info.filetype = type;
            return info;
        }

        #endregion

        #region Space reclamation

        public void IsHolePunchingRequired(string lpszMountPoint, out M_VDStatistics pM_VDStatistics)
        {
            Trace("IsHolePunchingRequired", lpszMountPoint);
            lock (state)
            {
                pM_VDStatistics = Statistics(FindDiskByVolume(lpszMountPoint));
            }
        }

        public void GetStatistics(string lpszMountPoint, out M_VDStatistics pM_VDStatistics)
        {
            IsHolePunchingRequired(lpszMountPoint, out pM_VDStatistics);
        }

        /// <summary>
        /// In bytes. Reclamation is worth it when the storage system holds at least a tenth of the
        /// disk more than the file system uses.
        /// </summary>
        private static M_VDStatistics Statistics(Disk disk)
        {
            const ulong MB = 1024 * 1024;
            Lun lun = disk.Lun;
            M_VDStatistics stats = new M_VDStatistics();
            stats.lpszUNCDiskPath = disk.VolumeName;
            stats.uiTotalLUNSizeonHost = lun.SizeMB * MB;
            stats.uiTotalLUNSizeonFiler = lun.SizeMB * MB;
            stats.nOccupiedSizeonHost = lun.UsedMB * MB;
            stats.nOccupiedSizeonFiler = lun.AllocatedMB * MB;
            stats.dwdifference = lun.AllocatedMB > lun.UsedMB ? (lun.AllocatedMB - lun.UsedMB) * MB : 0;
            // The start offset, the sector size and the cluster size are fixed in this stub (63
            // sectors, 512 bytes, 8 sectors per cluster), while the real service reports the
            // geometry of the disk itself.
            stats.nStartOffsetSectors = 63;
            stats.dwBytesPerSector = 512;
            stats.dwSectorsPerCluster = 8;
            // For example, a 1000 MB LUN with 100 MB used and 250 MB allocated differs by 150 MB.
            // That is at least 100 MB (a tenth of the LUN), so reclamation is reported as
            // required.
            stats.bIsRequired = stats.dwdifference >= stats.uiTotalLUNSizeonHost / 10;
            return stats;
        }

        /// <summary>
        /// Starts reclaiming in the background: percentage progress is sent once a second, ten
        /// percent at a time, until the space is returned, the time-out (minutes, 0 for none)
        /// passes or StopNTFSHolePunch is called.
        /// </summary>
        public void StartNTFSHolePunch(string lpszMountPoint, uint dwTimeOut)
        {
            Trace("StartNTFSHolePunch", lpszMountPoint, dwTimeOut);
            lock (state)
            {
                Disk disk = FindDiskByVolume(lpszMountPoint);
                HolePunchJob running;
                if (state.HolePunchJobs.TryGetValue(disk.Lun.Serial, out running) && running.Status == M_EHolePunchStatus.HOLE_PUNCHING_OP_RUNNING)
                {
                    throw Refusal(Errors.Busy, "Space reclamation already runs on {0}.", lpszMountPoint);
                }
                HolePunchJob job = new HolePunchJob();
                job.Disk = disk;
                job.MountPoint = lpszMountPoint;
                job.Status = M_EHolePunchStatus.HOLE_PUNCHING_OP_RUNNING;
                job.Started = DateTime.Now;
                job.TimeOutMinutes = dwTimeOut;
                job.ReclaimMB = disk.Lun.AllocatedMB > disk.Lun.UsedMB ? disk.Lun.AllocatedMB - disk.Lun.UsedMB : 0;
                state.HolePunchJobs[disk.Lun.Serial] = job;
                // No NTFS blocks are freed here: each timer tick only lowers AllocatedMB towards
                // UsedMB. For example, with ReclaimMB 100 and UsedMB 50, three ticks leave 30 MB
                // reclaimed and AllocatedMB at 120.
                job.Timer = new Timer(HolePunchStep, job, 1000, 1000);
            }
        }

        private void HolePunchStep(object data)
        {
            HolePunchJob job = (HolePunchJob)data;
            M_EPROGTYPE step;
            uint percent;
            lock (state)
            {
                if (job.Status != M_EHolePunchStatus.HOLE_PUNCHING_OP_RUNNING)
                {
                    return;
                }
                job.Percent = Math.Min(100, job.Percent + 10);
                ulong reclaimed = job.ReclaimMB * job.Percent / 100;
                Lun lun = job.Disk.Lun;
                // Math.Max keeps AllocatedMB from dropping below UsedMB even if UsedMB has changed
                // since the job started.
                lun.AllocatedMB = Math.Max(lun.UsedMB, lun.UsedMB + job.ReclaimMB - reclaimed);
                step = M_EPROGTYPE.E_STOP_NTFS_HOLE_PUNCH_STATUS;
                if (job.Percent == 100)
                {
                    job.Status = M_EHolePunchStatus.HOLE_PUNCHING_OP_COMPLETED;
                }
                else if (job.TimeOutMinutes > 0 && DateTime.Now - job.Started >= TimeSpan.FromMinutes(job.TimeOutMinutes))
                {
                    job.Status = M_EHolePunchStatus.HOLE_PUNCHING_OP_TIMED_OUT;
                }
                if (job.Status != M_EHolePunchStatus.HOLE_PUNCHING_OP_RUNNING)
                {
                    // The timer is disposed inside its own callback once the job is completed or
                    // timed out. The job stays in HolePunchJobs, so GetNTFSHolePunchProgress can
                    // still report its final status.
                    job.Timer.Dispose();
                    step = M_EPROGTYPE.E_STOP_NTFS_HOLE_PUNCH_DONE;
                }
                percent = job.Percent;
            }
            DiskPercentProgress(job.Disk.Lun.Serial, step, percent);
        }

        public void StopNTFSHolePunch(string lpszMountPoint)
        {
            Trace("StopNTFSHolePunch", lpszMountPoint);
            HolePunchJob job;
            lock (state)
            {
                Disk disk = FindDiskByVolume(lpszMountPoint);
                if (!state.HolePunchJobs.TryGetValue(disk.Lun.Serial, out job) || job.Status != M_EHolePunchStatus.HOLE_PUNCHING_OP_RUNNING)
                {
                    throw Refusal(Errors.NotFound, "Space reclamation does not run on {0}.", lpszMountPoint);
                }
                StopHolePunch(disk);
            }
            // Progress is sent outside the lock, as in HolePunchStep. That way a progress handler
            // that calls back into the service does not run while the state is held.
            DiskPercentProgress(job.Disk.Lun.Serial, M_EPROGTYPE.E_STOP_NTFS_HOLE_PUNCH_DONE, job.Percent);
        }

        private void StopHolePunch(Disk disk)
        {
            HolePunchJob job;
            if (state.HolePunchJobs.TryGetValue(disk.Lun.Serial, out job) && job.Status == M_EHolePunchStatus.HOLE_PUNCHING_OP_RUNNING)
            {
                job.Status = M_EHolePunchStatus.HOLE_PUNCHING_OP_STOPPED;
                job.Timer.Dispose();
            }
        }

        public void GetNTFSHolePunchProgress(out List<M_HolePunchDriveInfo> pHolePunchInfoArr)
        {
            Trace("GetNTFSHolePunchProgress");
            lock (state)
            {
                pHolePunchInfoArr = new List<M_HolePunchDriveInfo>();
                foreach (HolePunchJob job in state.HolePunchJobs.Values)
                {
                    // A job whose disk has been disconnected is kept in HolePunchJobs but is left
                    // out of this list. RemoveDisk stops such a job first.
                    if (!state.Disks.Contains(job.Disk))
                    {
                        continue;
                    }
                    M_HolePunchDriveInfo info = new M_HolePunchDriveInfo();
                    info.lpszVLD = job.MountPoint;
                    info.lpszVolumeName = job.Disk.VolumeName;
                    info.lpszSerialNumber = job.Disk.Lun.Serial;
                    info.bTimedOperation = job.TimeOutMinutes > 0;
                    info.nPercentageCompleted = job.Percent;
                    uint elapsed = (uint)(DateTime.Now - job.Started).TotalSeconds;
                    info.dwTotTime = job.TimeOutMinutes * 60;
                    // The time left is counted from the start time, e.g. a 5-minute job 90 seconds
                    // in reports 300 and 210. A job with no time-out reports 0 for both.
                    info.dwTimeLeft = info.dwTotTime > elapsed ? info.dwTotTime - elapsed : 0;
                    info.ePunchStatus = job.Status;
                    pHolePunchInfoArr.Add(info);
                }
            }
        }

        #endregion
    }
}
