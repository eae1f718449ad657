// Stand-in for the SnapDrive service on a managed server (the service commands storage systems
// and is not rebuilt): snapshots of the disks' volumes (ISnapShotManagementService_v11), SnapMirror
// updates, SnapVault archives on the secondary (ISnapVaultManagementService), and the space
// reservation monitor settings (ISpaceReservationsMonitorService).
using System;
using System.Collections.Generic;
using SDManagedInterfaces;

namespace SnapDriveService
{
    public partial class SnapDriveServiceStandIn : ISnapShotManagementService_v11, ISnapVaultManagementService, ISpaceReservationsMonitorService
    {
        #region Snapshots

        /// <summary>
        /// The storage system volume behind a disk, given by the disk's volume name or mount point.
        /// </summary>
        private Volume VolumeOfDisk(string strVolPathName)
        {
            return FindDiskByVolume(strVolPathName).Lun.Volume;
        }

        public SDResult EnumSnapShot2(string strVolPathName, out List<SnapSVCStat3> pSnapList, out ulong pBlocksUsed, out ulong pBlocksTotal, out ulong pBlocksReserved)
        {
            Trace("EnumSnapShot2", strVolPathName);
            return EnumSnapshots(strVolPathName, false, out pSnapList, out pBlocksUsed, out pBlocksTotal, out pBlocksReserved);
        }

        /// <summary>
        /// The snapshots of the disk's volume (with bSecondary those archived on its SnapVault
        /// secondary), newest first. The counters are the MB those snapshots hold, the volume's
        /// size and its snapshot reserve.
        /// </summary>
        private SDResult EnumSnapshots(string strVolPathName, bool bSecondary, out List<SnapSVCStat3> pSnapList, out ulong pBlocksUsed, out ulong pBlocksTotal, out ulong pBlocksReserved)
        {
            List<SnapSVCStat3> list = null;
            ulong used = 0, total = 0, reserved = 0;
            SDResult result = Answer(delegate
            {
                lock (state)
                {
                    Volume volume = bSecondary ? VaultPrimary(strVolPathName) : VolumeOfDisk(strVolPathName);
                    List<Snapshot> snapshots = bSecondary ? volume.SecondarySnapshots : volume.Snapshots;
                    list = SnapshotList(volume, snapshots);
                    used = Volume.HeldMB(snapshots);
                    total = volume.SizeMB;
                    reserved = volume.SizeMB - volume.UsableMB;
                }
            });
            pSnapList = list;
            pBlocksUsed = used;
            pBlocksTotal = total;
            pBlocksReserved = reserved;
            return result;
        }

        /// <summary>
        /// Each snapshot with what it holds as a percentage of the volume's used space and of
        /// its whole size.
        /// </summary>
        private static List<SnapSVCStat3> SnapshotList(Volume volume, List<Snapshot> snapshots)
        {
            List<SnapSVCStat3> list = new List<SnapSVCStat3>();
            ulong usedMB = Math.Max(1, volume.ConsumedMB + Volume.HeldMB(volume.Snapshots));
            for (int i = snapshots.Count - 1; i >= 0; i--)
            {
                Snapshot snapshot = snapshots[i];
                SnapSVCStat3 stat = new SnapSVCStat3();
                stat.snapName = snapshot.Name;
                stat.strDateTime = snapshot.Created.ToString("MMM dd HH:mm");
                stat.strPercentUsed = (snapshot.HeldMB * 100 / usedMB) + "%";
                stat.strPercentTotal = (snapshot.HeldMB * 100 / volume.SizeMB) + "%";
                stat.eTypeOfSnapShot = snapshot.Consistent ? M_ESnapShotType.eConsistentSnapShot : M_ESnapShotType.eInconsistentSnapShot;
                list.Add(stat);
            }
            return list;
        }

        private static void CheckNewSnapshotName(Volume volume, string name)
        {
            CheckStorageName("snapshot", name);
            if (volume.FindSnapshot(name) != null)
            {
                throw Refusal(Errors.AlreadyExists, "A snapshot named {0} already exists in the volume {1}.", name, volume.Name);
            }
        }

        /// <summary>
        /// Takes a consistent snapshot of the volume of every listed disk (with bSnapSiblings the
        /// other disks of those volumes are in it as well, as a volume snapshot always holds
        /// them).
        /// </summary>
        public SDResult CreateSnapShot(SnapShotDriveInput pDriveInfo, string strSnapName, bool bInitiateSnapMirrorUpdate)
        {
            Trace("CreateSnapShot", strSnapName, bInitiateSnapMirrorUpdate);
            List<Volume> mirrored = new List<Volume>();
            SDResult result = Answer(delegate
            {
                lock (state)
                {
                    List<Volume> volumes = new List<Volume>();
                    foreach (SnapShotDriveInfo drive in pDriveInfo.pDriveInfo)
                    {
                        Volume volume = VolumeOfDisk(drive.wszVLD);
                        if (!volumes.Contains(volume))
                        {
                            volumes.Add(volume);
                        }
                    }
                    foreach (Volume volume in volumes)
                    {
                        CheckNewSnapshotName(volume, strSnapName);
                    }
                    foreach (Volume volume in volumes)
                    {
                        volume.Snapshots.Add(volume.TakeSnapshot(strSnapName, true));
                        if (bInitiateSnapMirrorUpdate && volume.SnapMirrorDestination != null)
                        {
                            UpdateMirror(volume);
                            mirrored.Add(volume);
                        }
                    }
                }
            });
            if (!result.Failed())
            {
                SnapshotProgress(strSnapName, M_EPROGTYPE.PROG_VLD_SNAP_PREPARE, M_EPROGTYPE.PROG_VLD_SNAPCREATE);
                if (mirrored.Count > 0)
                {
                    SnapshotProgress(strSnapName, M_EPROGTYPE.PROG_SENDING_SNAPMIRROR_UPDATE);
                }
            }
            return result;
        }

        /// <summary>
        /// Restores the disk's LUN from the snapshot: its size and data go back to what the
        /// snapshot holds. The blocks written since are charged to the snapshot.
        /// </summary>
        public SDResult RestoreSnapShot(string strVolPathName, string strSnapName, M_ERESTORETYPE eRestoreType)
        {
            Trace("RestoreSnapShot", strVolPathName, strSnapName, eRestoreType);
            SDResult result = Answer(delegate
            {
                lock (state)
                {
                    Disk disk = FindDiskByVolume(strVolPathName);
                    Lun lun = disk.Lun;
                    Snapshot snapshot = FindSnapshot(lun.Volume, strSnapName);
                    LunImage image = snapshot.FindLun(lun.RelativePath);
                    if (image == null || lun.BackingSnapshot != null)
                    {
                        throw Refusal(Errors.NotFound, "The snapshot {0} does not hold the LUN {1}.", strSnapName, lun.Path);
                    }
                    if (image.SizeMB > lun.SizeMB && lun.SpaceReserved && image.SizeMB - lun.SizeMB > lun.Volume.FreeMB)
                    {
                        throw Refusal(Errors.DiskFull, "The volume {0} has too little free space to restore the LUN {1} to {2} MB.", lun.Volume.Name, lun.Path, image.SizeMB);
                    }
                    snapshot.HeldMB += lun.AllocatedMB > image.UsedMB ? lun.AllocatedMB - image.UsedMB : 0;
                    lun.SizeMB = image.SizeMB;
                    lun.UsedMB = image.UsedMB;
                    lun.AllocatedMB = image.UsedMB;
                    lun.PartitionStyle = image.PartitionStyle;
                }
            });
            if (!result.Failed())
            {
                SnapshotProgress(strSnapName, M_EPROGTYPE.PROG_VLD_DISMOUNT, M_EPROGTYPE.PROG_VLD_SNAPRESTORE, M_EPROGTYPE.PROG_VLD_REMOUNT);
            }
            return result;
        }

        private static Snapshot FindSnapshot(Volume volume, string name)
        {
            Snapshot snapshot = volume.FindSnapshot(name);
            if (snapshot == null)
            {
                throw Refusal(Errors.NotFound, "The snapshot {0} does not exist in the volume {1}.", name, volume.Name);
            }
            return snapshot;
        }

        /// <summary>
        /// The snapshot, refused while it backs a connected LUN.
        /// </summary>
        private static Snapshot FindIdleSnapshot(Volume volume, string name)
        {
            Snapshot snapshot = FindSnapshot(volume, name);
            Lun clone = volume.Luns.Find(l => l.BackingSnapshot == snapshot);
            if (clone != null)
            {
                throw Refusal(Errors.Busy, "The snapshot {0} is busy: it backs the connected LUN {1}.", name, clone.Path);
            }
            return snapshot;
        }

        /// <summary>
        /// bQueued stays false, as nothing is deferred.
        /// </summary>
        public SDResult DeleteSnapShot(string strVolPathName, string strSnapName, out bool bQueued)
        {
            Trace("DeleteSnapShot", strVolPathName, strSnapName);
            bQueued = false;
            return Answer(delegate
            {
                lock (state)
                {
                    Volume volume = VolumeOfDisk(strVolPathName);
                    volume.Snapshots.Remove(FindIdleSnapshot(volume, strSnapName));
                }
            });
        }

        public SDResult RenameSnapShot(string strVolPathName, string strOldSnapName, string strNewSnapName)
        {
            Trace("RenameSnapShot", strVolPathName, strOldSnapName, strNewSnapName);
            return Answer(delegate
            {
                lock (state)
                {
                    Volume volume = VolumeOfDisk(strVolPathName);
                    Snapshot snapshot = FindIdleSnapshot(volume, strOldSnapName);
                    CheckNewSnapshotName(volume, strNewSnapName);
                    snapshot.Name = strNewSnapName;
                }
            });
        }

        public SDResult UpdateSnapMirror(string strVolPathName)
        {
            Trace("UpdateSnapMirror", strVolPathName);
            string baseSnapshot = null;
            SDResult result = Answer(delegate
            {
                lock (state)
                {
                    Volume volume = VolumeOfDisk(strVolPathName);
                    if (volume.SnapMirrorDestination == null)
                    {
                        throw Refusal(Errors.NotSupported, "The volume {0} of {1} is not a SnapMirror source.", volume.Name, volume.Filer.Name);
                    }
                    baseSnapshot = UpdateMirror(volume);
                }
            });
            if (!result.Failed())
            {
                SnapshotProgress(baseSnapshot, M_EPROGTYPE.PROG_SENDING_SNAPMIRROR_UPDATE);
            }
            return result;
        }

        /// <summary>
        /// A transfer to the destination: a new base snapshot replaces the previous one.
        /// </summary>
        private static string UpdateMirror(Volume volume)
        {
            string prefix = "snapmirror." + volume.SnapMirrorDestination.Replace(':', '.') + ".";
            volume.Snapshots.RemoveAll(s => s.Name.StartsWith(prefix) && !volume.Luns.Exists(l => l.BackingSnapshot == s));
            volume.SnapMirrorTransfers++;
            Snapshot snapshot = volume.TakeSnapshot(prefix + volume.SnapMirrorTransfers, false);
            volume.Snapshots.Add(snapshot);
            return snapshot.Name;
        }

        /// <summary>
        /// Mounts a disk's LUN as it is in a snapshot: a clone backed by the snapshot, mounted at
        /// the given drive letter or folder.
        /// </summary>
        public SDResult MountSnapShot(string strRemoteMachine, string strVolPathName, string strSnapName, string strSnapVolPathName)
        {
            Trace("MountSnapShot", strRemoteMachine, strVolPathName, strSnapName, strSnapVolPathName);
            SDResult result = Answer(delegate
            {
                lock (state)
                {
                    if (!string.IsNullOrEmpty(strRemoteMachine))
                    {
                        CheckHost(strRemoteMachine);
                    }
                    Disk source = FindDiskByVolume(strVolPathName);
                    Volume volume = source.Lun.Volume;
                    Snapshot snapshot = FindSnapshot(volume, strSnapName);
                    LunImage image = snapshot.FindLun(source.Lun.RelativePath);
                    if (image == null)
                    {
                        throw Refusal(Errors.NotFound, "The snapshot {0} does not hold the LUN {1}.", strSnapName, source.Lun.Path);
                    }
                    string mountPoint = CheckNewMountPoint(strSnapVolPathName, null);
                    string clonePath = ".snapshot/" + snapshot.Name + "/" + image.RelativePath;
                    if (volume.Luns.Exists(l => l.RelativePath == clonePath))
                    {
                        throw Refusal(Errors.AlreadyExists, "The LUN {0} of the snapshot {1} is already mounted.", image.RelativePath, strSnapName);
                    }
                    Lun clone = AddClone(volume, snapshot, image);
                    clone.MappedIGroups.AddRange(source.Lun.MappedIGroups);
                    AddDisk(clone, mountPoint).MountedSnapshot = true;
                }
            });
            if (!result.Failed())
            {
                SnapshotProgress(strSnapName, M_EPROGTYPE.PROG_VLD_CONNECT, M_EPROGTYPE.PROG_VLD_MOUNT);
            }
            return result;
        }

        /// <summary>
        /// Takes a mounted snapshot off the host (given by its mount point or volume name) and
        /// destroys its clone.
        /// </summary>
        public SDResult UnMountSnapShot(string strVolPathName, string strSnapName)
        {
            Trace("UnMountSnapShot", strVolPathName, strSnapName);
            string snapName = null;
            SDResult result = Answer(delegate
            {
                lock (state)
                {
                    Disk disk = FindDiskByVolume(strVolPathName);
                    if (disk.Lun.BackingSnapshot == null)
                    {
                        throw Refusal(Errors.InvalidArgument, "{0} is not a mounted snapshot.", strVolPathName);
                    }
                    snapName = disk.Lun.BackingSnapshot.Name;
                    CheckNoMountPointsInside(disk);
                    Disconnect(disk);
                }
            });
            if (!result.Failed())
            {
                SnapshotProgress(snapName, M_EPROGTYPE.PROG_VLD_DISMOUNT, M_EPROGTYPE.PROG_VLD_DISCONNECT);
            }
            return result;
        }

        #endregion

        #region SnapVault

        /// <summary>
        /// The SnapVault primary volume of a disk (LUNIdentification is the disk's volume name).
        /// </summary>
        private Volume VaultPrimary(string lunIdentification)
        {
            Volume volume = VolumeOfDisk(lunIdentification);
            if (volume.SnapVaultSecondary == null)
            {
                throw Refusal(Errors.NotSupported, "The volume {0} of {1} is not a SnapVault primary.", volume.Name, volume.Filer.Name);
            }
            return volume;
        }

        public SDResult GetSnapvaultRelationshipStatus(string szPrimaryFilerName, string szPrimaryFilerPath, out SnapVaultStatusInfo snapVaultStatusInfo)
        {
            // Every call throws in this stub, whereas the SnapDrive service reports the status of
            // the SnapVault relationship for the given primary storage system and path.
            throw Uncalled();
        }

        public SDResult FreeSnapVaultStatus(SnapVaultStatusInfo p)
        {
            return new SDResult();
        }

        public SDResult GetPrimaryFilerNameandPath(string LUNIdentification, out string swzFilerName, out string swzQtreePath)
        {
            // Every call throws in this stub, whereas the SnapDrive service returns the storage
            // system name and qtree path for the given LUN.
            throw Uncalled();
        }

        public SDResult VerifySnapVaultConfiguration(InputBackupSet pBackupSet)
        {
            // Every call throws in this stub, whereas the SnapDrive service checks the SnapVault
            // configuration of the backup set and answers with a result.
            throw Uncalled();
        }

        /// <summary>
        /// Transfers each disk's source snapshot to the secondary and keeps it there under the
        /// secondary name, replacing an archive of that name (the snap-in always forces that).
        /// </summary>
        public SDResult SnapVaultArchive(InputBackupSet pBackupSet, string SecondarySnapShotName, bool bForceSecondarySnapshot)
        {
            Trace("SnapVaultArchive", SecondarySnapShotName, bForceSecondarySnapshot);
            return Answer(delegate
            {
                lock (state)
                {
                    CheckStorageName("snapshot", SecondarySnapShotName);
                    foreach (InputBackupSetElem element in pBackupSet.InputBackupSetElem)
                    {
                        Volume volume = VaultPrimary(element.LUNIdentification);
                        Snapshot source = FindSnapshot(volume, element.SourceSnapshot);
                        volume.SecondarySnapshots.RemoveAll(s => s.Name == SecondarySnapShotName);
                        Snapshot archive = new Snapshot();
                        archive.Name = SecondarySnapShotName;
                        archive.Created = DateTime.Now;
                        archive.Consistent = source.Consistent;
                        archive.HeldMB = source.HeldMB;
                        archive.Luns.AddRange(source.Luns);
                        volume.SecondarySnapshots.Add(archive);
                    }
                }
            });
        }

        public SDResult RenameSecondarySnapshot(string LUNIdentification, string SecondarySnapShotName, string SecondarySnapShotNewName)
        {
            Trace("RenameSecondarySnapshot", LUNIdentification, SecondarySnapShotName, SecondarySnapShotNewName);
            return Answer(delegate
            {
                lock (state)
                {
                    Volume volume = VaultPrimary(LUNIdentification);
                    Snapshot snapshot = FindSecondarySnapshot(volume, SecondarySnapShotName);
                    CheckStorageName("snapshot", SecondarySnapShotNewName);
                    if (volume.FindSecondarySnapshot(SecondarySnapShotNewName) != null)
                    {
                        throw Refusal(Errors.AlreadyExists, "The secondary {0} already has a snapshot named {1}.", volume.SnapVaultSecondary, SecondarySnapShotNewName);
                    }
                    snapshot.Name = SecondarySnapShotNewName;
                }
            });
        }

        public SDResult DeleteSecondarySnapshot(string LUNIdentification, string SecondarySnapShotName)
        {
            Trace("DeleteSecondarySnapshot", LUNIdentification, SecondarySnapShotName);
            return Answer(delegate
            {
                lock (state)
                {
                    Volume volume = VaultPrimary(LUNIdentification);
                    volume.SecondarySnapshots.Remove(FindSecondarySnapshot(volume, SecondarySnapShotName));
                }
            });
        }

        private static Snapshot FindSecondarySnapshot(Volume volume, string name)
        {
            Snapshot snapshot = volume.FindSecondarySnapshot(name);
            if (snapshot == null)
            {
                throw Refusal(Errors.NotFound, "The secondary {0} has no snapshot named {1}.", volume.SnapVaultSecondary, name);
            }
            return snapshot;
        }

        public SDResult EnumSnapvaultSecondarySnapShot(string strVolPathName, out List<SnapSVCStat3> pSnapList, out ulong pBlocksUsed, out ulong pBlocksTotal, out ulong pBlocksReserved)
        {
            Trace("EnumSnapvaultSecondarySnapShot", strVolPathName);
            return EnumSnapshots(strVolPathName, true, out pSnapList, out pBlocksUsed, out pBlocksTotal, out pBlocksReserved);
        }

        #endregion

        #region Space reservation monitor

        public SDResult GetSpaceReservationMonitorSettings(out SpaceReservationSettings pBuffer)
        {
            Trace("GetSpaceReservationMonitorSettings");
            lock (state)
            {
                pBuffer = state.SpaceReservation;
            }
            return new SDResult();
        }

        /// <summary>
        /// The polling period is 0 (off) to one week in minutes; each entry names a volume of a
        /// known storage system.
        /// </summary>
        public SDResult SetSpaceReservationMonitorSettings(SpaceReservationSettings pBuffer)
        {
            Trace("SetSpaceReservationMonitorSettings", pBuffer == null ? -1 : pBuffer.polling_period_in_minutes);
            return Answer(delegate
            {
                if (pBuffer == null || pBuffer.polling_period_in_minutes < 0 || pBuffer.polling_period_in_minutes > 10080)
                {
                    throw Refusal(Errors.InvalidArgument, "The polling period must be between 0 and 10080 minutes.");
                }
                lock (state)
                {
                    foreach (SpaceReservationSettingsEntry entry in pBuffer.pEntries ?? new List<SpaceReservationSettingsEntry>())
                    {
                        StorageSystem filer = FindStorageSystem(entry.filerName);
                        if (filer.FindVolume(entry.volumeName) == null)
                        {
                            throw Refusal(Errors.NotFound, "The volume {0} does not exist on the storage system {1}.", entry.volumeName, filer.Name);
                        }
                        if (entry.threshold_for_reserve_available_percent > 100)
                        {
                            throw Refusal(Errors.InvalidArgument, "The reserve threshold of {0}:{1} must be a percentage.", filer.Name, entry.volumeName);
                        }
                    }
                    if (pBuffer.pEntries == null)
                    {
                        pBuffer.pEntries = new List<SpaceReservationSettingsEntry>();
                    }
                    state.SpaceReservation = pBuffer;
                }
            });
        }

        #endregion
    }
}
