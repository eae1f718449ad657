/*
 * Defines the data contracts exchanged with the service for disks and their creation, connection,
 * expansion and shrinking, system and cluster nodes, notification settings, datastores, storage
 * listings, licences and space reclamation. Each type is marked DataContract, so only its
 * DataMember fields cross the wire, under their field names. VDInfo alone adds behaviour: from the
 * reported mount points, flags and disk number it derives a list of drive letters and mount paths,
 * a joined mount point text, a display name, a type label and an icon ordinal. It caches the path
 * list in a private field that the snap-in may also overwrite.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SDManagedInterfaces
{
    /// <summary>
    /// One connected disk (LUN) as the service reports it. The members without DataMember are kept
    /// by the snap-in only: display texts worked out from the reported fields, and view state.
    /// </summary>
    [DataContract]
    public class VDInfo
    {
        /// <summary>
        /// No DataMember here sets a Name, so renaming a field changes its name on the wire;
        /// reordering fields does not, because members without an Order are serialized
        /// alphabetically.
        /// </summary>
        [DataMember] public string szUNCDiskPath;
        [DataMember] public string szFilerName;
        [DataMember] public string szFilerDiskPath;
        [DataMember] public string szVolumeName;
        [DataMember] public string szDiskSerialNum;
        [DataMember] public string szBackedBySnapPath;
        [DataMember] public string szLunDescription;
        [DataMember] public string szDataStoreName;
        [DataMember] public string szRdmFileName;
        [DataMember] public string szCSVReparsePoint;
        /// <summary>
        /// Counts alongside szBackedBySnapPath in GetIconType: either one selects the snapshot
        /// icon.
        /// </summary>
        [DataMember] public bool bSnapShot;
        [DataMember] public bool bSpaceReservation;
        [DataMember] public bool bFlexCloneEnabled;
        /// <summary>
        /// Picks Shared or Dedicated in VirtualDiskType and the clustered or dedicated icons in
        /// GetIconType.
        /// </summary>
        [DataMember] public bool bShared;
        /// <summary>
        /// Selects the mirrored icons, but only for a disk that is not a boot, pass-through or
        /// snapshot-backed disk.
        /// </summary>
        [DataMember] public bool bSnapMirSrc;
        /// <summary>
        /// Outranks every other flag in GetIconType.
        /// </summary>
        [DataMember] public bool bBootOrSystemDisk;
        [DataMember] public bool bVolumeHasMountPoints;
        [DataMember] public bool bReadOnly;
        [DataMember] public bool bSnapVaultPrimary;
        [DataMember] public bool bHolePunchSupported;
        [DataMember] public bool bCSVDisk;
        /// <summary>
        /// Gives the pass-through icon and label, though the label yields to VMDK in
        /// VirtualDiskType.
        /// </summary>
        [DataMember] public bool bHyperVPassthrough;
        [DataMember] public bool bHypervVHDPresent;
        [DataMember] public byte SCSIPortNumber;
        [DataMember] public byte BusNumber;
        [DataMember] public byte TargetId;
        [DataMember] public byte Lun;
        /// <summary>
        /// Shown as the number in VirtualDiskName.
        /// </summary>
        [DataMember] public int DiskID;
        [DataMember] public uint dwDiskSignature;
        [DataMember] public ulong uiDiskSize;
        /// <summary>
        /// -1 when no restore runs on the LUN, otherwise the percentage a running restore has done.
        /// </summary>
        [DataMember] public int iLunRestoreStatus = -1;
        /// <summary>
        /// Only the two VMDK values change the label in VirtualDiskType.
        /// </summary>
        [DataMember] public M_EVirtualDiskType eVirtualDiskType;
        [DataMember] public M_ELUNPartitionStyle eLUNPartitionStyle;
        /// <summary>
        /// DataContractSerializer builds objects without running constructors or field
        /// initializers, so on a received VDInfo this list is null when the message has none, and
        /// iLunRestoreStatus is 0 rather than -1 when no value was sent; VolumePathNames guards the
        /// null list.
        /// </summary>
        [DataMember] public List<MountInfo> MountInfoBuffer = new List<MountInfo>();
        [DataMember] public List<FilerIPAddress> IpAddressBuffer = new List<FilerIPAddress>();
        /// <summary>
        /// No initializer, so null unless set here or received.
        /// </summary>
        [DataMember] public List<HyperVVMInfo> vmInfoArray;

        /// <summary>
        /// Not serialized, so every VDInfo received from the service starts with these false.
        /// </summary>
        public bool bInitialized;
        public bool bHolePunchProgress;
        public bool bMountPointModified;

        /// <summary>
        /// Null means not yet built or set; VolumePathNames fills it on first read and keeps it.
        /// </summary>
        private List<string> volumePathNames;
        /// <summary>
        /// Null means MountPoints rebuilds its text from VolumePathNames on every read; only the
        /// setter gives it a value.
        /// </summary>
        private string mountPoints;

        public VDInfo()
        {
        }

        /// <summary>
        /// A disk known by its storage system path alone, e.g. one still being created.
        /// </summary>
        public VDInfo(string szFilerDiskPath)
        {
            // Field initializers do run for this constructor, so both buffer lists start empty and
            // iLunRestoreStatus is -1.
            this.szFilerDiskPath = szFilerDiskPath;
        }

        /// <summary>
        /// The drive letters (one character each, e.g. "E") and mount point paths of the disk. Until
        /// the snap-in sets it, the list is made from MountInfoBuffer.
        /// </summary>
        public List<string> VolumePathNames
        {
            get
            {
                // Built once, so later changes to MountInfoBuffer are not seen until the setter is
                // given null.
                if (volumePathNames == null)
                {
                    volumePathNames = new List<string>();
                    // A null buffer gives an empty list instead of an exception.
                    foreach (MountInfo mountInfo in MountInfoBuffer ?? new List<MountInfo>())
                    {
                        // A null mount point becomes an empty string and is still added as an
                        // entry.
                        string path = mountInfo.szMountPoint ?? "";
                        // Accepts two or three characters with a colon second and, when three, a
                        // backslash third: E: and E:\ both become E, while C:\mnt\data is kept
                        // whole.
                        bool bDriveLetter = path.Length >= 2 && path.Length <= 3 && path[1] == ':' && (path.Length == 2 || path[2] == '\\');
                        volumePathNames.Add(bDriveLetter ? path.Substring(0, 1) : path);
                    }
                }
                return volumePathNames;
            }
            // Setting null makes the next read rebuild the list from MountInfoBuffer.
            set { volumePathNames = value; }
        }

        /// <summary>
        /// The mount points joined with "; ", drive letters written as "E:\". Until the snap-in sets
        /// it, the text is made from VolumePathNames.
        /// </summary>
        public string MountPoints
        {
            get
            {
                // Not cached, so each read rebuilds the text and follows VolumePathNames as it
                // changes.
                if (mountPoints == null)
                {
                    List<string> names = new List<string>();
                    foreach (string name in VolumePathNames)
                    {
                        // Single-character entries are taken as drive letters: the list E,
                        // C:\mnt\data gives E:\; C:\mnt\data, and an empty list gives an empty
                        // string.
                        names.Add(name.Length == 1 ? name + ":\\" : name);
                    }
                    return string.Join("; ", names.ToArray());
                }
                return mountPoints;
            }
            set { mountPoints = value; }
        }

        public string szMountPoints
        {
            // Read-only alias of MountPoints.
            get { return MountPoints; }
        }

        /// <summary>
        /// The name the snap-in shows for the disk: its mount points and disk number, e.g.
        /// "E:\ (Disk 2)", or "Disk 2" when it has no mount point.
        /// </summary>
        public string VirtualDiskName
        {
            get
            {
                string mount = MountPoints;
                // With DiskID 3, an empty list of mount points or MountPoints set to an empty
                // string gives Disk 3.
                return string.IsNullOrEmpty(mount) ? string.Format("Disk {0}", DiskID) : string.Format("{0} (Disk {1})", mount, DiskID);
            }
        }

        /// <summary>
        /// The kind of the disk as text: Shared or Dedicated, with VMDK or pass-through added.
        /// </summary>
        public string VirtualDiskType
        {
            get
            {
                string type = bShared ? "Shared" : "Dedicated";
                // The VMDK test comes first, so a VMDK disk with bHyperVPassthrough set still
                // reads Shared (VMDK) or Dedicated (VMDK), never Pass-through.
                if (eVirtualDiskType == M_EVirtualDiskType.eVirtualDiskType_VMDK_NFS || eVirtualDiskType == M_EVirtualDiskType.eVirtualDiskType_VMDK_VMFS)
                {
                    type += " (VMDK)";
                }
                else if (bHyperVPassthrough)
                {
                    type += " (Pass-through)";
                }
                return type;
            }
        }

        /// <summary>
        /// The EVLDICONDISKTYPE ordinal of the icon that stands for the disk.
        /// </summary>
        public int GetIconType()
        {
            // Tests run in a fixed order and the first match wins: a shared boot disk gets
            // SAN_BOOT_DISK, and a snapshot-backed SnapMirror source gets the snapshot icon rather
            // than a mirrored one.
            if (bBootOrSystemDisk)
            {
                return (int)EVLDICONDISKTYPE.SAN_BOOT_DISK;
            }
            if (bHyperVPassthrough)
            {
                return (int)EVLDICONDISKTYPE.PASS_THROUGH_LUN;
            }
            // Either the flag or a non-empty backing snapshot path is enough; an empty string
            // counts as no path.
            if (bSnapShot || !string.IsNullOrEmpty(szBackedBySnapPath))
            {
                return (int)EVLDICONDISKTYPE.READ_WRITE_LUN_DISK_IN_SNAPSHOT;
            }
            if (bSnapMirSrc)
            {
                // For both mirrored and plain disks, bShared picks the clustered icon over the
                // dedicated one.
                return (int)(bShared ? EVLDICONDISKTYPE.MIRRORED_CLUSTERED_LUN_DISK : EVLDICONDISKTYPE.MIRRORED_DEDICATED_LUN_DISK);
            }
            return (int)(bShared ? EVLDICONDISKTYPE.CLUSTERED_LUN_DISK : EVLDICONDISKTYPE.DEDICATED_LUN_DISK);
        }

        /// <summary>
        /// Image indexes of the disk in the snap-in's disk list, which holds one image per icon type.
        /// </summary>
        public void GetImageIndex(ref int iImage, ref int iSelectedImage)
        {
            iImage = GetIconType();
            // The selected image equals the normal one, so selecting a disk does not change its
            // icon.
            iSelectedImage = iImage;
        }
    }

    [DataContract]
    public class MountInfo
    {
        /// <summary>
        /// Feeds VDInfo.VolumePathNames, which shortens drive letter roots to a single character.
        /// </summary>
        [DataMember] public string szMountPoint;
    }

    [DataContract]
    public class FilerIPAddress
    {
        [DataMember] public string szIPAddress;
    }

    /// <summary>
    /// A Hyper-V virtual machine that uses a disk.
    /// </summary>
    [DataContract]
    public class HyperVVMInfo
    {
        /// <summary>
        /// Listed per disk in VDInfo.vmInfoArray.
        /// </summary>
        [DataMember] public string szName;
    }

    [DataContract]
    public class VDCreateInfo
    {
        [DataMember] public ulong uiMaxSnapDiskSize;
        [DataMember] public ulong uiMaxNoSnapDiskSize;
        [DataMember] public ulong uiMinDiskSize;
        [DataMember] public bool bSnapSched;
        [DataMember] public bool bIsGPTPartitionSupported;
        [DataMember] public bool bSpaceReserved;
        [DataMember] public uint dwCreateUnicode;
        [DataMember] public uint dwConvertUnicode;
        [DataMember] public uint dwNosnapdir;
        [DataMember] public string szVolName;
        [DataMember] public string szQtreeName;
    }

    /// <summary>
    /// Passed as the first argument of LUNProvisioningClient.CreateVirtualDisk, which returns the
    /// created disk as a VDInfo.
    /// </summary>
    [DataContract]
    public class VDCreateParam
    {
        [DataMember] public string filername;
        [DataMember] public string filerpath;
        [DataMember] public string szDrvLet;
        [DataMember] public string szGroupName;
        [DataMember] public string szGroupDesc;
        [DataMember] public string szLunDescription;
        [DataMember] public string szDataStoreName;
        [DataMember] public ulong uiDskSize;
        [DataMember] public bool bShared;
        [DataMember] public bool bSharedDiskType;
        [DataMember] public bool bNewClusGrp;
        [DataMember] public bool bManualIGroupMgmt;
        [DataMember] public bool bSpaceReservation;
        [DataMember] public bool bCSVDisk;
        /// <summary>
        /// Neither list has an initializer, so both are null unless the caller fills them.
        /// </summary>
        [DataMember] public List<MSCSNodeInitiators> mscs;
        [DataMember] public List<IGroupInformation> pIGroupsArr;
    }

    [DataContract]
    public class VDConnectInfo
    {
        [DataMember] public ulong uiDskSize;
        [DataMember] public bool bReserved;
        [DataMember] public bool bSnap;
        [DataMember] public bool bSnapMirDest;
        [DataMember] public bool bSnapMirDestBroken;
        [DataMember] public bool bSnapMirDestSFSR;
        [DataMember] public bool bSnapMirSyncDest;
        [DataMember] public bool bFlexCloneEnabled;
        [DataMember] public bool bSnapSched;
        [DataMember] public uint dwCreateUnicode;
        [DataMember] public uint dwConvertUnicode;
        [DataMember] public uint dwNosnapdir;
        [DataMember] public string szVolName;
        [DataMember] public string szQtreeName;
        [DataMember] public string szDefUNCRWSnapPath;
        [DataMember] public M_ELUNPartitionStyle eLUNPartitionStyle;
    }

    [DataContract]
    public class VDConnectParam
    {
        [DataMember] public string filername;
        [DataMember] public string filerpath;
        [DataMember] public string szDrvLet;
        [DataMember] public string szResName;
        [DataMember] public string szGroupName;
        [DataMember] public string szGroupDesc;
        [DataMember] public string szUNCRWSnapPath;
        [DataMember] public string szLunDescription;
        [DataMember] public string szDataStoreName;
        [DataMember] public string szRDMFileName;
        [DataMember] public string szSnapshot;
        [DataMember] public ulong uiDskSize;
        [DataMember] public bool bShared;
        [DataMember] public bool bSharedDiskType;
        [DataMember] public bool bReserved;
        [DataMember] public bool bNewClusGrp;
        [DataMember] public bool bWritableSnapshot;
        [DataMember] public bool bIsFromConvert;
        [DataMember] public bool bFlexCloneEnabled;
        [DataMember] public bool bManualIGroupMgmt;
        [DataMember] public bool bCSVDisk;
        /// <summary>
        /// As in VDCreateParam, these lists are null unless the caller fills them.
        /// </summary>
        [DataMember] public List<MSCSNodeInitiators> mscs;
        [DataMember] public List<IGroupInformation> pIGroupsArr;
    }

    [DataContract]
    public class VDExpandInfo
    {
        [DataMember] public ulong uiMaxSnapExpSize;
        [DataMember] public ulong uiMaxNoSnapExpSize;
        [DataMember] public ulong uiMinExpSize;
        [DataMember] public ulong uiDiskSize;
        [DataMember] public bool bShared;
        [DataMember] public bool bSpaceReserved;
        [DataMember] public M_EMSClusterBehaviour ExpandBehaviour;
        [DataMember] public M_ELUNPartitionStyle eLUNPartitionStyle;
    }

    [DataContract]
    public class VDExpandParam
    {
        /// <summary>
        /// Names the disk by filername and filerpath, as the create, connect and shrink parameters
        /// do.
        /// </summary>
        [DataMember] public string filername;
        [DataMember] public string filerpath;
        [DataMember] public ulong uiDskExpSize;
    }

    [DataContract]
    public class VDShrinkInfo
    {
        [DataMember] public bool bShrinkSupported;
        [DataMember] public ulong uiMinShrinkSize;
        [DataMember] public ulong uiNumberOfReclaimableBytes;
    }

    [DataContract]
    public class VDShrinkParam
    {
        [DataMember] public string filername;
        [DataMember] public string filerpath;
        [DataMember] public ulong uiNumberOfReclaimableBytes;
    }

    /// <summary>
    /// The host's system information: one entry per node, more than one on a cluster.
    /// </summary>
    [DataContract]
    public class VDSysInfoBuffer
    {
        /// <summary>
        /// Sent separately from Buffer, and nothing here keeps the two equal, so code walking the
        /// nodes should use the list's own count.
        /// </summary>
        [DataMember] public uint ulNumNodes;
        [DataMember] public bool bClusterSystem;
        /// <summary>
        /// The empty list exists only on objects built here; a received buffer can be null when the
        /// message omits it.
        /// </summary>
        [DataMember] public List<VDSysInfo> Buffer = new List<VDSysInfo>();
    }

    [DataContract]
    public class VDSysInfo
    {
        [DataMember] public string szNodeName;
        [DataMember] public uint dwDrives;
        [DataMember] public bool bIsMPIOInstalled;
        [DataMember] public bool bIsGuestOS;
        [DataMember] public bool bIsEsxEnabled;
        [DataMember] public VMFILESYSTEMType eVMFileSystemType;
        /// <summary>
        /// Same as VDSysInfoBuffer.Buffer: empty on objects built here, possibly null on received
        /// ones.
        /// </summary>
        [DataMember] public List<VDDriverProp> DriverPropBuffer = new List<VDDriverProp>();
    }

    [DataContract]
    public class VDSharedResInfo
    {
        [DataMember] public string szResourceName;
        [DataMember] public string szMountPoint;
        [DataMember] public bool bOnline;
    }

    [DataContract]
    public class VDNotificationInfo
    {
        [DataMember] public string wszSMTPSever;
        [DataMember] public string wszFrom;
        [DataMember] public string wszTo;
        /// <summary>
        /// Every flag is its own DataMember and is sent whatever bSend holds.
        /// </summary>
        [DataMember] public bool bSend;
        [DataMember] public bool bAutoSupport;
        [DataMember] public bool bErrorMessages;
        [DataMember] public bool bWarningMessages;
        [DataMember] public bool bInfoMessages;
        [DataMember] public bool bServiceExecutionStatusCategory;
        [DataMember] public bool bGenericEventCategory;
        [DataMember] public bool bLockManagerEventCategory;
        [DataMember] public bool bSpaceResMonitorEventCategory;
        [DataMember] public bool bSnapshotEventCategory;
        [DataMember] public bool bVirtualDiskEventCategory;
        [DataMember] public bool bQueuedSnapshotEventCategory;
        [DataMember] public bool bSnapMirrorEventCategory;
        [DataMember] public bool biSCSIFabricEventCategory;
        [DataMember] public bool bVSSSupportEventCategory;
        [DataMember] public bool bSpaceReclamationEventCategory;
        [DataMember] public bool bSnapVaultEventCategory;
    }

    /// <summary>
    /// A VMware datastore seen by the host.
    /// </summary>
    [DataContract]
    public class VDVSDataStores
    {
        [DataMember] public string strDsName;
        [DataMember] public string strDsUrl;
        [DataMember] public ulong nFreeSpace;
        /// <summary>
        /// Both are unsigned, so used space worked out as nTotalCapacity minus nFreeSpace, e.g. 100
        /// minus 40 giving 60, wraps to a huge number in unchecked code if free space ever exceeds
        /// capacity.
        /// </summary>
        [DataMember] public ulong nTotalCapacity;
        [DataMember] public bool bTypeShared;
        [DataMember] public VMFILESYSTEMType eVMFileSystemType;
    }

    [DataContract]
    public class VolumeInfo
    {
        [DataMember] public string name;
        [DataMember] public bool bIsItClone;
        [DataMember] public bool bIsItStorageRoot;
    }

    /// <summary>
    /// One entry of a storage system directory listing.
    /// </summary>
    [DataContract]
    public class FileInfo
    {
        [DataMember] public string path;
        [DataMember] public string full_path;
        [DataMember] public string name;
        [DataMember] public M_FileType filetype;
    }

    [DataContract]
    public class PreferredIPAddress
    {
        [DataMember] public string szFilerName;
        [DataMember] public string szIPAddress;
    }

    /// <summary>
    /// The licence state of one module on the server.
    /// </summary>
    [DataContract]
    public class ModuleStatus
    {
        [DataMember] public M_EModuleName moduleName;
        [DataMember] public M_EModuleLicenseStatus moduleLicenseStatus;
        [DataMember] public string szLicenseKey;
        [DataMember] public uint lastTimeReminded;
        /// <summary>
        /// Both versions are references and can be null on a received object that lacks them.
        /// </summary>
        [DataMember] public SDVersion minRequiredVersion;
        [DataMember] public SDVersion installedVersion;
    }

    [DataContract]
    public class SDVersion
    {
        [DataMember] public int Major;
        [DataMember] public int Minor;
        [DataMember] public int ProductBuild;
        [DataMember] public int BuildVersion;
        /// <summary>
        /// Kept as text; nothing here parses it.
        /// </summary>
        [DataMember] public string BuildDate;
    }

    /// <summary>
    /// Space usage of a disk, as the space reclaimer measures it.
    /// </summary>
    [DataContract]
    public class M_VDStatistics
    {
        [DataMember] public string lpszUNCDiskPath;
        [DataMember] public ulong nOccupiedSizeonHost;
        [DataMember] public ulong nOccupiedSizeonFiler;
        [DataMember] public ulong uiTotalLUNSizeonHost;
        [DataMember] public ulong uiTotalLUNSizeonFiler;
        [DataMember] public ulong nStartOffsetSectors;
        [DataMember] public ulong dwdifference;
        [DataMember] public uint dwBytesPerSector;
        [DataMember] public uint dwSectorsPerCluster;
        [DataMember] public bool bIsRequired;
    }

    /// <summary>
    /// Progress of the space reclaimer on one disk.
    /// </summary>
    [DataContract]
    public class M_HolePunchDriveInfo
    {
        [DataMember] public string lpszVLD;
        [DataMember] public string lpszVolumeName;
        [DataMember] public string lpszSerialNumber;
        [DataMember] public bool bTimedOperation;
        /// <summary>
        /// Unsigned, so unlike VDInfo.iLunRestoreStatus it cannot carry -1 to mean no operation.
        /// </summary>
        [DataMember] public uint nPercentageCompleted;
        [DataMember] public uint dwTimeLeft;
        [DataMember] public uint dwTotTime;
        [DataMember] public M_EHolePunchStatus ePunchStatus;
    }
}
