namespace SDManagedInterfaces
{
    using System.Runtime.Serialization;

    // Have to use non-Flags enum, generated web service will not include
    // flag definition properly.
    /// <summary>
    /// Define the value of different entities supported by host.
    /// </summary>
    [DataContract]
    public enum M_EOSType
    {
        #region Enum
        /// <summary>
        /// OS Type not recognized.
        /// </summary>
        [EnumMember]
        eOSTypeUnRecognized = 0,

        // unknown os
        /// <summary>
        /// Unknown OSType.
        /// </summary>
        [EnumMember]
        eOSTypeUnknown = 1,

        // default or FC guest OS
        /// <summary>
        /// Default OSType.
        /// </summary>
        [EnumMember]
        eOSTypeDefault = 2,

        // ISCSI specific guest OS Types
        #region iSCSI Relevant

        /// <summary>
        /// Solaris OS.
        /// </summary>
        [EnumMember]
        eOSTypeSolaris = 3,

        // IBM Windows
        // iSCSI start here
        /// <summary>
        /// Windows OS.
        /// </summary>
        [EnumMember]
        eOSTypeWindows = 4,

        /// <summary>
        /// HPUX OS.
        /// </summary>
        [EnumMember]
        eOSTypeHPUX = 5,

        /// <summary>
        /// AIX OS.
        /// </summary>
        [EnumMember]
        eOSTypeAIX = 6,

        /// <summary>
        /// Linux OS.
        /// </summary>
        [EnumMember]
        eOSTypeLinux = 7,

        /// <summary>
        /// Netware OS.
        /// </summary>
        [EnumMember]
        eOSTypeNetware = 8,

        /// <summary>
        /// VMWare OS type.
        /// </summary>
        [EnumMember]
        eOSTypeVmware = 9,

        // Microsoft HyperV
        // iSCSI stops here
        /// <summary>
        /// HyperV OS type.
        /// </summary>
        [EnumMember]
        eOSTypeHyperV = 10
        #endregion
        #endregion
    }

    /// <summary>
    /// Define the enumeration members for transferring Progress type information from 
    /// Agent to Client API/GUI via the event generation mechanism.
    /// </summary>
    [DataContract]
    public enum M_EPROGTYPE
    {
        #region type
        /// <summary>
        /// no error, used for unassigned purpose.
        /// </summary>
        [EnumMember]
        PROG_NO_ERROR = 0,

        /// <summary>
        /// checking for policy applicability.
        /// </summary>
        [EnumMember]
        PROG_POLICY_CHECK = 1,

        /// <summary>
        /// rechecking for policy applicability.
        /// </summary>
        [EnumMember]
        PROG_POLICY_RECHECK = 2,

        /// <summary>
        /// user confirmation when policy violation occurs.
        /// </summary>
        [EnumMember]
        PROG_CONFIRM = 3,

        /// <summary>
        /// storage enforcement for qtree operation.
        /// </summary>
        [EnumMember]
        PROG_QTREESTYLE_ENFORCE = 4,

        /// <summary>
        /// storage enforcement for NFSAccess.
        /// </summary>
        [EnumMember]
        PROG_NFSACCESS_ENFORCE = 5,

        /// <summary>
        /// storage enforcement for NFS Security.
        /// </summary>
        [EnumMember]
        PROG_NFSSEC_ENFORCE = 6,

        /// <summary>
        /// storage enforcement for Snapshot scheduling.
        /// </summary>
        [EnumMember]
        PROG_SNAPSCHED_ENFORCE = 7,

        // In the following section, all PROG_VLD_XXX were newly added in INTEG3
        /// <summary>
        /// disk is expanded.
        /// </summary>
        [EnumMember]
        PROG_VLD_EXPAND_DISK = 8,

        /// <summary>
        /// partition that is part of a VLD is expanded.
        /// </summary>
        [EnumMember]
        PROG_VLD_EXPAND_PARTITION = 9,

        /// <summary>
        /// NTFS that is part of a VLD is expanded.
        /// </summary>
        [EnumMember]
        PROG_VLD_EXPAND_NTFS = 10,

        /// <summary>
        /// Partitioning disk(s) for VLD.
        /// </summary>
        [EnumMember]
        PROG_VLD_PARTITION = 11,

        /// <summary>
        /// mount operation is in progress.
        /// </summary>
        [EnumMember]
        PROG_VLD_MOUNT = 12,

        /// <summary>
        /// dismount operation is in progress.
        /// </summary>
        [EnumMember]
        PROG_VLD_DISMOUNT = 13,

        /// <summary>
        /// remount operation is in progress.
        /// </summary>
        [EnumMember]
        PROG_VLD_REMOUNT = 14,

        /// <summary>
        /// create operation is in progress.
        /// </summary>
        [EnumMember]
        PROG_VLD_CREATE = 15,

        /// <summary>
        /// connect operation is in progress.
        /// </summary>
        [EnumMember]
        PROG_VLD_CONNECT = 16,

        /// <summary>
        /// delete operation is in progress.
        /// </summary>
        [EnumMember]
        PROG_VLD_DELETE = 17,

        /// <summary>
        /// disconnect operation is in progress.
        /// </summary>
        [EnumMember]
        PROG_VLD_DISCONNECT = 18,

        /// <summary>
        /// force-disconnect operation is in progress.
        /// </summary>
        [EnumMember]
        PROG_VLD_FORCE_DISCONNECT = 19,

        /// <summary>
        /// snap create operation is in progress.
        /// </summary>
        [EnumMember]
        PROG_VLD_SNAPCREATE = 20,

        /// <summary>
        /// snap restore operation is in progress.
        /// </summary>
        [EnumMember]
        PROG_VLD_SNAPRESTORE = 21,

        /// <summary>
        /// format operation.
        /// </summary>
        [EnumMember]
        PROG_VLD_FORMAT = 22,

        // In the following sections, all PROG_DFM_XXX were newly added in INTEG2
        /// <summary>
        /// Agent has completed checking for the parameter.
        /// </summary>
        [EnumMember]
        PROG_PARAMETER_CHECK = 23,

        /// <summary>
        /// Agent has completed checking for the cluster.
        /// </summary>
        [EnumMember]
        PROG_CLUSTER_INFO = 24,

        /// <summary>
        /// consolidated stage for setup of owner node.
        /// </summary>
        [EnumMember]
        PROG_CONFIG_OWNER_NODE = 25,

        /// <summary>
        /// consolidated stage for setup of non-owner node.
        /// </summary>
        [EnumMember]
        PROG_CONFIG_NON_OWNER_NODE = 26,

        /// <summary>
        /// consolidated stage for setup of the shared Vld.
        /// </summary>
        [EnumMember]
        PROG_CONFIG_SHARED_VLD = 27,

        /// <summary>
        /// consolidate stage for transferring the setup to non-owner
        /// node.
        /// </summary>
        [EnumMember]
        PROG_CONNECT_NON_OWNER_NODE = 28,

        /// <summary>
        /// Presnap creation preparation is in progress.
        /// </summary>
        [EnumMember]
        PROG_VLD_SNAP_PREPARE = 29,

        /// <summary>
        /// SnapMirror update is in progress.
        /// </summary>
        [EnumMember]
        PROG_SENDING_SNAPMIRROR_UPDATE = 30,

        /// <summary>
        /// Consistency check for storage snapshot is in progress.
        /// </summary>
        [EnumMember]
        PROG_VLD_SNAP_CONSISTENCY_CHECK = 31,

        /// <summary>
        /// Space reservation for LUNs is ON.
        /// </summary>
        [EnumMember]
        PROG_VLD_SPACE_RESERVATION_ON = 32,

        /// <summary>
        /// Enforcement of deleting previously mounted cloned volume 
        /// snapshot.
        /// </summary>
        [EnumMember]
        PROG_MOUNTSNAP_MIRROR_START = 33,

        /// <summary>
        /// Completion of deleting previously mounted cloned volume 
        /// snapshot.
        /// </summary>
        [EnumMember]
        PROG_MOUNTSNAP_MIRROR_END = 34,

        /// <summary>
        /// Enforcement of replicating active file system to cloned 
        /// volume snapshot mounted same as active.
        /// </summary>
        [EnumMember]
        PROG_MOUNTSNAP_MIRROR_REPLICATE = 35,
        
        /// <summary>
        /// Mounting cloned volume snapshot operation was cancelled by
        /// user.
        /// </summary>
        [EnumMember]
        PROG_MOUNTSNAP_MIRROR_USER_CANCELLED = 36,

        /// <summary>
        /// During Vault,Qtree update has initiated. 
        /// </summary>
        [EnumMember]
        PROG_SNAPVAULT_QTREE_UPDATE_INITIATED = 37,

        /// <summary>
        /// During Vault, Qtree update has completed.
        /// </summary>
        [EnumMember]
        PROG_SNAPVAULT_QTREE_UPDATE_COMPLETED = 38,

        /// <summary>
        /// During Vault, Qtree update is pending.
        /// </summary>
        [EnumMember]
        PROG_SNAPVAULT_QTREE_UPDATE_PENDING = 39,

        /// <summary>
        /// During Vault, Archival Qtree Snapshot has been created
        /// </summary>
        [EnumMember]
        PROG_SNAPVAULT_ARCHIVAL_SNAPSHPT_CREATED = 40,

        /// <summary>
        /// During Hole Punching, Hole punching has initiated
        /// </summary>
        [EnumMember]
        PROG_VLD_HOLE_PUNCH_INITIATED = 41,

        /// <summary>
        /// During Hole Punching, Hole punching has completed
        /// </summary>
        [EnumMember]
        PROG_VLD_HOLE_PUNCH_COMPLETED = 42,
        
        /// <summary>
        /// Backup snapshots are disabled.
        /// </summary> 
        [EnumMember]
        PROG_BACKUP_SNAPSHOT_DISABLED = 43,

        /// <summary>
        /// Disk is shrinked.
        /// </summary>
        [EnumMember]
        PROG_VLD_SHRINK_DISK = 44,

        /// <summary>
        /// Vld is shrinked.
        /// </summary>
        [EnumMember]
        PROG_VLD_SHRINK_PARTITION = 45,

        /// <summary>
        /// NTFS is shrinked.
        /// </summary>
        [EnumMember]
        PROG_VLD_SHRINK_NTFS = 46,

        /// <summary>
        /// Verification of RBAC capabilities.
        /// </summary>
        [EnumMember]
        PROG_CHECK_RBAC = 47,

        /// <summary> 
        /// Passthrough disk is create. 
        /// </summary> 
        [EnumMember] 
        PROG_HYPERV_CREATE_PASSTHRUDISK = 48, 
        
        /// <summary>
        /// Disk is Passthrough disk. 
        /// </summary>
        [EnumMember]
        PROG_HYPERV_CONNECT_PASSTHRUDISK = 49, 
        
        /// <summary> 
        /// Attach disk to virtual machine. 
        /// </summary>
        [EnumMember]
        PROG_HYPERV_ATTACH_PASSTHRUDISK_TO_VM = 50,

        /// <summary> 
        /// Detach disk from Virtual guest OS. 
        /// </summary>
        [EnumMember]
        PROG_HYPERV_DETACH_PASSTHRUDISK_FROM_VM = 51,

        /// <summary> 
        /// Make disk visible in virtual machine OS.
        /// </summary>
        [EnumMember]
        PROG_HYPERV_OBTAIN_PASSTHRUDISK_IN_VM = 52,

        /// <summary> 
        /// Remove disk from virtual guest.
        /// </summary>
        [EnumMember]
        PROG_HYPERV_REMOVE_PASSTHRUDISK_FROM_VM = 53,
        
        /// <summary>
        /// Snapshot taken when WAFL volume in inconsistent state.
        /// </summary>
        [EnumMember]
        PROG_VLD_SNAP_INCONSISTENT = 54,

        /// <summary>
        /// Adding disk to cluster's shared volume(CSV).
        /// </summary>
        [EnumMember]
        PROG_ADD_TO_CSV = 55,

        /// <summary>
        /// Removing disk from cluster's shared volume(CSV).
        /// </summary>
        [EnumMember]
        PROG_REMOVE_FROM_CSV = 56,

        /// <summary>
        /// Mount backup from SMVI.
        /// </summary>
        [EnumMember]
        PROG_MOUNT_BACKUP_FROM_SMVI = 57,

        /// <summary>
        /// Unmount backup from SMVI.
        /// </summary>
        [EnumMember]
        PROG_UNMOUNT_BACKUP_FROM_SMVI = 58,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        EIden6 = PROG_NFSSEC_ENFORCE,
        EIden7 = PROG_SNAPSCHED_ENFORCE,
        M_EVENT_LUN_HOLE_PUNCH_PROGRESS = PROG_VLD_HOLE_PUNCH_INITIATED,
        M_EVENT_ENDVLD = PROG_VLD_HOLE_PUNCH_COMPLETED,
        E_STOP_NTFS_HOLE_PUNCH_STATUS = PROG_VLD_HOLE_PUNCH_INITIATED,
        E_STOP_NTFS_HOLE_PUNCH_DONE = PROG_VLD_HOLE_PUNCH_COMPLETED
        #endregion
    }
    
    /// <summary>
    /// Define the iSCSI Auth Type.
    /// </summary>
    [DataContract]
    public enum M_EAuthType
    {
        #region Enum
        /// <summary>
        /// Define the iSCSI Auth Type.
        /// </summary>
        [EnumMember]
        eAuthType_None = 0,
        /// <summary>
        /// Define the iSCSI Auth Type.
        /// </summary>
        [EnumMember]
        eAuthType_CHAP = 1
        #endregion
    }

    /// <summary>
    /// Define the value of different types of addresses supported by host platform.
    /// </summary>
    [DataContract]
    public enum M_EAFType
    {
        #region Enum
        /// <summary>
        /// Unknown address type. Given as output when inquiring session source and target addresses
        /// supported by networks that do not have an IP.
        /// </summary>
        [EnumMember]
        eAF_UNSPEC = 0,
        /// <summary>
        /// IPv4 address type. Given as output when inquiring session source and target addresses
        /// supported by networks that have an IP and the host supports only IPv4.
        /// </summary>
        [EnumMember]
        eAF_INET = 1,
        /// <summary>
        /// IPv6 address type. Given as output when inquiring session source and target addresses
        /// supported by networks that have an IP and the host supports IPv6.
        /// </summary>
        [EnumMember]
        eAF_INET6 = 2,
        /// <summary>
        /// Bluetooth address type.
        /// </summary>
        [EnumMember]
        eAF_BTH = 3,

        // Values the snap-in names that the list above lacks.
        [EnumMember]
        E_FAMILY_MIXED = 4,

        [EnumMember]
        E_FAMILY_DNS = 5,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        E_AFTYPE_UNKNOWN = eAF_UNSPEC,
        eAF_NONE = eAF_UNSPEC,
        eAF_BOTH = E_FAMILY_MIXED
        #endregion
    }

    /// <summary>
    /// Define the value of different type of drivers used on host OS
    /// </summary>
    [DataContract]
    public enum M_EDriverType
    {
        #region Enum
        /// <summary>
        /// VLD Driver type
        /// </summary>
        [EnumMember]
        eDriverType_VLD = 0,
        /// <summary>
        /// FCP Driver type
        /// </summary>
        [EnumMember]
        eDriverType_FCP = 1,
        /// <summary>
        /// iSCSI Driver type
        /// </summary>
        [EnumMember]
        eDriverType_ISCSI = 2,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        eFCPDriver = eDriverType_FCP,
        EDRIVER_TYPE_FCP = eDriverType_FCP,
        eiSCSIDriver = eDriverType_ISCSI,
        iscsi = eDriverType_ISCSI,
        M_EDRIVERTYPE_ISCSI = eDriverType_ISCSI,
        EDRIVER_TYPE_ISCSI = eDriverType_ISCSI
        #endregion
    }
    
    /// <summary>
    /// Enumerations that define the iSCSI SessionInfo Specified.
    /// </summary>
    [DataContract]
    public enum M_EInfoSpecified_SD_ISCSI_SESSION
    {
        #region Enum
        /// <summary>
        /// Indicates whether the session id specified.
        /// </summary>
        [EnumMember]
        eInfoSpecified_SD_ISCSI_SESSION_session_id = 0x00000001,

        /// <summary>
        /// Indicates whether the session initiator name specified.
        /// </summary>
        [EnumMember]
        eInfoSpecified_SD_ISCSI_SESSION_initiator_name = 0x00000002,

        /// <summary>
        /// Indicates whether the session initiator vendor specified.
        /// </summary>
        [EnumMember]
        eInfoSpecified_SD_ISCSI_SESSION_initiator_vendor_union = 0x00000004,

        /// <summary>
        /// Indicates whether the session connections specified.
        /// </summary>
        [EnumMember]
        eInfoSpecified_SD_ISCSI_SESSION_connections = 0x00000008
        #endregion
    }

    /// <summary>
    /// Enumerations that define the different initiator group types.
    /// </summary>
    [DataContract]
    public enum M_EInitiatorGroupType
    {
        #region Enum
        /// <summary>
        /// The initiator is an FCP initiator.
        /// </summary>
        [EnumMember]
        eInitiatorGroupTypeFCP = 0,

        /// <summary>
        /// The initiator is an iSCSI initiator.
        /// </summary>
        [EnumMember]
        eInitiatorGroupTypeISCSI = 1,
        
        /// <summary>
        /// The initiator group is not sure.
        /// </summary>
        [EnumMember]
        eInitiatorGroupTypeUnknown = 2,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        eIGroupType_FCP = eInitiatorGroupTypeFCP
        #endregion
    }

    /// <summary>
    /// Enumerations that define the initiator sub types.
    /// </summary>
    [DataContract]
    public enum M_EInitiatorSubType
    {
        #region Enum
        /// <summary>
        /// The initiator is not sure.
        /// </summary>
        [EnumMember]
        eInitiatorTypeUnknown = 0,

        /// <summary>
        /// The FCP Initiator.
        /// </summary>
        [EnumMember]
        eInitiatorTypeFCP = 1,

        /// <summary>
        /// The iSCSI Software Initiator from Microsoft.
        /// </summary>
        [EnumMember]
        eIscsiInitiatorTypeMS = 2,

        /// <summary>
        /// The iSCSI Software Initiator for ESX.
        /// </summary>
        [EnumMember]
        eIscsiInitiatorTypeESXSoft = 3,

        /// <summary>
        /// The iSCSI Hardware Initiator for ESX.
        /// </summary>
        [EnumMember]
        eIscsiInitiatorTypeESXHba = 4,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        nat = eIscsiInitiatorTypeMS,
        OneToMany = eIscsiInitiatorTypeESXSoft,
        Manual = eIscsiInitiatorTypeESXHba
        #endregion
    }

    /// <summary>
    /// Enumerations that define the different initiator types.
    /// </summary>
    [DataContract]
    public enum M_EInitiatorType
    {
        #region Enum
        /// <summary>
        /// The initiator is an FCP initiator.
        /// </summary>
        [EnumMember]
        eInitiatorType_FCP = 0,

        /// <summary>
        /// The initiator is an iSCSI initiator.
        /// </summary>
        [EnumMember]
        eInitiatorType_ISCSI = 1,

        // Values the snap-in names that the list above lacks.
        [EnumMember]
        Predefined = 2,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        E_Fcp_Initiator = eInitiatorType_FCP,
        fcp = eInitiatorType_FCP,
        eFcpInitiator = eInitiatorType_FCP,
        M_EIT_FC = eInitiatorType_FCP,
        EINITIATOR_FCPORT = eInitiatorType_FCP,
        E_Iscsi_Initiator = eInitiatorType_ISCSI,
        iscsi = eInitiatorType_ISCSI,
        eISCSIInitiator = eInitiatorType_ISCSI,
        M_EIT_ISCSI = eInitiatorType_ISCSI,
        EINITIATOR_ISCSI = eInitiatorType_ISCSI
        #endregion
    }

    /// <summary>
    /// Enumerations that define the different partition styles used on the LUN.
    /// </summary>
    [DataContract]
    public enum M_ELUNPartitionStyle
    {
        #region Enum
        /// <summary>
        /// Unknown Partition style.
        /// </summary>
        [EnumMember]
        eUnknownPartitionStyle = 0,

        /// <summary>
        /// Master Boot record partition style.
        /// </summary>
        [EnumMember]
        eMBRPartitionStyle = 1,

        /// <summary>
        /// GUID partition style
        /// </summary>
        [EnumMember]
        eGPTPartitionStyle = 2,

        /// <summary>
        /// LUN is in raw state i.e. not initialized.
        /// </summary>
        [EnumMember]
        eRawPartitionStyle = 3,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        LPS_MBR = eMBRPartitionStyle,
        LPS_GPT = eGPTPartitionStyle,
        LPS_RAW = eRawPartitionStyle
        #endregion
    }

    #region HidingObjects
    /// <summary>
    /// Specify SnapDrive method to make operations to MSCS volume.
    /// </summary>
    [DataContract]
    public enum M_EMSClusterBehaviour
    {
        #region Enum
        /// <summary>
        /// Ignore cluster resources and directly operate on disk.
        /// This mimics the behaviour of SD 4.1
        /// </summary>
        [EnumMember]
        eMSClusterOldBehaviour = 0,

        /// <summary>
        /// Attempt operation without taking down MSCS resources.
        /// Best effort will be made to carry out operations like Disconnect, Restore    
        /// or not self fail.
        /// For example Disconnect will move to next resource if one resource says it
        /// cannot takedown the resource. SD does not rename mount points on MSCS cluster.
        /// </summary>
        [EnumMember]
        eMSClusterPerformWithoutOffline = 1,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        EMSClusterBehaviourOther = eMSClusterOldBehaviour
        #endregion
    }
    #endregion
    
    /// <summary>
    /// Define the protocol type to talk with ONTAP.
    /// </summary>
    [DataContract]
    public enum M_EProtocolType
    {
        #region Enum
        /// <summary>
        /// Can not recognize the protocol type.
        /// </summary>
        [EnumMember]
        eProtocolType_Unknown = 0,
        /// <summary>
        /// Type RPC.
        /// </summary>
        [EnumMember]
        eProtocolType_RPC = 1,
        /// <summary>
        /// Type HTTP
        /// </summary>
        [EnumMember]
        eProtocolType_HTTP = 2,
        /// <summary>
        /// Type HTTPS.
        /// </summary>
        [EnumMember]
        eProtocolType_HTTPS = 3,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        M_EPT_RPC = eProtocolType_RPC,
        M_EPT_HTTP = eProtocolType_HTTP,
        M_EPT_HTTPS = eProtocolType_HTTPS
        #endregion
    }

    /// <summary>
    /// Defines the types of restore.
    /// </summary>
    [DataContract]
    public enum M_ERESTORETYPE
    {
        #region Type
        /// <summary>
        /// Restore by volume-based SnapRestore.
        /// </summary>
        [EnumMember]
        TYPE_SNAPRESTORE = 0,
        /// <summary>
        /// Restore by file-based SnapRestore.
        /// </summary>
        [EnumMember]
        TYPE_NETFILECOPY = 1,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        SMO_RESTORE_VD_ONLY = TYPE_NETFILECOPY
        #endregion
    }

    /// <summary>
    /// Define the virtual disk type.
    /// </summary>
    [DataContract]
    public enum M_EVirtualDiskType
    {
        #region Type
        /// <summary>
        /// Disk type is Lun.
        /// </summary>
        [EnumMember]
        eVirtualDiskType_LUN = 0,

        /// <summary>
        /// Disk type is VMDK type with NFS file.
        /// </summary>
        [EnumMember]
        eVirtualDiskType_VMDK_NFS = 1,

        /// <summary>
        /// Disk type is VMDK type with VMFS file.
        /// </summary>
        [EnumMember]
        eVirtualDiskType_VMDK_VMFS = 2,

        // Values the snap-in names that the list above lacks.
        [EnumMember]
        M_VT_DEDICATED_IN_USE = 3,

        [EnumMember]
        M_VT_DEDICATED_USED = 4,

        [EnumMember]
        M_VDT_SNAPSHOT_VDISK = 5,

        [EnumMember]
        M_VDT_SNAPSHOT_PTDISK = 6,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        M_VDT_UnKnown = eVirtualDiskType_LUN,
        M_DEV_TYPE_UNKNOWN = eVirtualDiskType_LUN,
        e_virtual_vmdk_disk = eVirtualDiskType_VMDK_NFS,
        e_virtual_rdm_disk = eVirtualDiskType_VMDK_VMFS
        #endregion
    }

    /// <summary>
    /// Define the snapshot type.
    /// </summary>
    [DataContract]
    public enum M_ESnapShotType
    {
        #region Enum
        /// <summary>
        /// Defines the snapshot is inconsistent.
        /// </summary>
        [EnumMember]
        eInconsistentSnapShot = 0,
        
        /// <summary>
        /// Defines the snapshot is consistent.
        /// </summary>
        [EnumMember]
        eConsistentSnapShot = 1,
        
        /// <summary>
        /// Defines the VLD converted snapshot is inconsistent.
        /// </summary>
        [EnumMember]
        eVLDConvertedInconsistentSnapShot = 2,
        
        /// <summary>
        /// Defines the VLD converted snapshot is consistent.
        /// </summary>
        [EnumMember]
        eVLDConvertedConsistentSnapShot = 3,
        
        /// <summary>
        /// Defines the disk in snapshot does not exist.
        /// </summary>
        [EnumMember]
        eDiskInSnapShotDoesNotExist = 4,
        
        /// <summary>
        /// Defines the inappropriate disk in snapshot.
        /// </summary>
        [EnumMember]
        eInappropriateDiskInSnapShot = 5,

        // Values the snap-in names that the list above lacks.
        [EnumMember]
        H_SC_SYNC = 6,

        [EnumMember]
        V_SC_SYNC = 7,

        [EnumMember]
        H_SA_SYNC = 8,

        [EnumMember]
        V_SA_SYNC = 9,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        ESnapShotType_Inconsistant = eInconsistentSnapShot,
        ESnapShotType_Consistent = eConsistentSnapShot,
        ESnapShotType_VLD_Inconsistant = eVLDConvertedInconsistentSnapShot,
        ESnapShotType_VLD_Crash_Consistant = eVLDConvertedConsistentSnapShot,
        ESnapShotType_Virtual = eDiskInSnapShotDoesNotExist,
        ESnapShotType_Inappropriate = eInappropriateDiskInSnapShot,
        M_INCONSNAP_WITHDEVICE = eInconsistentSnapShot,
        M_INCONSNAP_WITHNODEVICE = eInconsistentSnapShot,
        M_SIS_INCONSNAP_WITHDEVICE = eVLDConvertedInconsistentSnapShot,
        M_SIS_INCONSNAP_WITHNODEVICE = eVLDConvertedInconsistentSnapShot
        #endregion
    }

    /// <summary>
    /// Define the ModuleLicenseStatus of a given module in a storage system.
    /// </summary>
    [DataContract]
    public enum M_EModuleLicenseStatus
    {
        #region eModuleLicenseStatus

        /// <summary>
        /// Module not licensed on the  storage system.
        /// </summary>
        [EnumMember]
        eModuleNotLicensed = 0,

        /// <summary>
        /// Module is licensed permanently to the storage system.
        /// </summary>
        [EnumMember]
        eModuleHasPermanentLicense = 1,

        /// <summary>
        /// Module has demo license to make use of.
        /// </summary>
        [EnumMember]
        eModuleHasDemoLicense = 2,

        /// <summary>
        /// Module has an expired demo license on the storage system.
        /// </summary>
        [EnumMember]
        eModuleHasExpiredDemoLicense = 3,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        M_EMODULELICENSESTATUS_UNLICENSED = eModuleNotLicensed,
        M_EMODULELICENSESTATUS_GRACEPERIOD = eModuleHasExpiredDemoLicense

        #endregion eModuleLicenseStatus
    }

    /// <summary>
    /// Define the ModuleLicenseStatus of a given module name.
    /// </summary>
    [DataContract]
    public enum M_EModuleName
    {
        #region eModuleName

        /// <summary>
        /// MultiPath Input Output.
        /// </summary>
        [EnumMember]
        eModuleMPIO,

        /// <summary>
        /// Logical Policy and Storage Mapping.
        /// </summary>  
        [EnumMember]
        eModuleLPSM,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        M_EMODULENAME_SNAPDRIVE_MODULE = eModuleLPSM

        #endregion eModuleName
    }

    /// <summary>
    /// Define the virtual disk operation.
    /// </summary>
    [DataContract]
    public enum M_ESharedMountPointOperation
    {
        #region Enum
        /// <summary>
        /// The mount point is being created.
        /// </summary>
        [EnumMember]
        eMountPointCreate = 0,

        /// <summary>
        /// The mount point is being removed.
        /// </summary>
        [EnumMember]
        eMountPointRemove = 1
        #endregion
    }

    /// <summary>
    /// Define the virtual volume creation parameter
    /// </summary>
    [DataContract]
    public enum M_EVolumeCreateParameter
    {
        #region Enum
        /// <summary>
        /// Used to indicate that the virtual volume creation param is unknown.
        /// </summary>
        [EnumMember]
        eVolumeCreateUnknown = 0,

        /// <summary>
        /// Used to indicate the virtual volume created is a dedicated one.
        /// </summary>
        [EnumMember]
        eVolumeCreateDedicated = 1,

        /// <summary>
        /// Used to indicate the virtual volume created is a shared one.
        /// </summary>
        [EnumMember]
        eVolumeCreateShared = 2
        #endregion
    }

    /// <summary>
    /// Define the return status of hole punching operation
    /// </summary>
    [DataContract]
    public enum M_EHolePunchStatus
    {
        #region Enum
        /// <summary>
        /// Used to indicate that hole punching operation is treated as sucessfully started.
        /// </summary>
        [EnumMember]
        HOLE_PUNCHING_OP_STARTED = 0,

       /// <summary>
        /// Used to indicate that hole punching operation is now treated as on-going operation.
        /// </summary>
        [EnumMember]
        HOLE_PUNCHING_OP_RUNNING = 1,

       /// <summary>
        /// Used to indicate that hole punching operation specified has been successfully stopped
       /// </summary>
        [EnumMember]
        HOLE_PUNCHING_OP_STOPPED = 2,

       /// <summary>
        /// Used to indicate that hole punching operation has been now compeleted.
       /// </summary>
        [EnumMember]
        HOLE_PUNCHING_OP_COMPLETED = 3,

       /// <summary>
        /// Used to indicate that hole punching operation has timed out.
       /// </summary>
        [EnumMember]
        HOLE_PUNCHING_OP_TIMED_OUT = 4,

       /// <summary>
        /// Used to indicate that hole punching operation was not yet initiated.
       /// </summary>
        [EnumMember]
        HOLE_PUNCHING_OP_NOT_INITIATED = 5,

      /// <summary>
        /// Used to indicate that no candidate drive letter(either hard mount point or qtree mount point) was found for hole punching operation.
      /// </summary>
        [EnumMember]
        HOLE_PUNCHING_OP_DRV_LETTER_NOT_FOUND = 6,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        EHolePunchInProgress = HOLE_PUNCHING_OP_RUNNING
        #endregion
    }

    /// <summary>
    /// Defines the Hyper-V virtual machine state as given in WMI Hyper-V provider.
    /// </summary>
    [DataContract]
    public enum M_EHyperV_VM_State
    {
        /// <summary>
        /// Cannot be obtained.
        /// </summary>
        [EnumMember]
        eHyperV_VM_state_Unknown = 0,
        
        /// <summary>
        /// Cannot be obtained and Hyper-V Server doesnt know.
        /// </summary>
        [EnumMember]
        eHyperV_VM_state_Other = 1,

        /// <summary>
        /// VM is ready to be started.
        /// </summary>
        [EnumMember]
        eHyperV_VM_state_Enabled = 2,

        /// <summary>
        /// VM state is Disabled.
        /// </summary>
        [EnumMember]
        eHyperV_VM_state_Disabled = 3,

        /// <summary>
        /// VM state is Paused.
        /// </summary>
        [EnumMember]
        eHyperV_VM_state_Paused = 0x00008000,

        /// <summary>
        /// VM state is Suspended.
        /// </summary>
        [EnumMember]
        eHyperV_VM_state_Suspended = 0x00008001,

        /// <summary>
        /// VM state is Starting.
        /// </summary>
        [EnumMember]
        eHyperV_VM_state_Starting = 0x00008002,

        /// <summary>
        /// VM state is Snapshotting.
        /// </summary>
        [EnumMember]
        eHyperV_VM_state_Snapshotting = 0x00008003,

        /// <summary>
        /// VM state is migrating.
        /// </summary>
        [EnumMember]
        eHyperV_VM_state_Migrating = 0x00008004,

        /// <summary>
        /// VM state is saving.
        /// </summary>
        [EnumMember]
        eHyperV_VM_state_Saving = 0x00008005,

        /// <summary>
        /// VM state is Stopping.
        /// </summary>
        [EnumMember]
        eHyperV_VM_state_Stopping = 0x00008006,

        /// <summary>
        /// VM state is Deleted.
        /// </summary>
        [EnumMember]
        eHyperV_VM_state_Deleted = 0x00008007,

        /// <summary>
        /// VM state is Pausing.
        /// </summary>
        [EnumMember]
        eHyperV_VM_state_Pausing = 0x00008008
    }

    /// <summary>
    /// Defines the iscsi vendor - valid only when eDriverType_ISCSI in Driver type field.
    /// </summary>
    [DataContract]
    public enum M_EISCSIVendor
    {
        /// <summary>
        /// For MS iscsi client.
        /// 
        /// </summary> 
        [EnumMember]
        eISCSIVendor_MSFT = 0,
        
        /// <summary> 
        /// For VMWARE iscsi client. 
        /// 
        /// </summary> 
        [EnumMember]
        eISCSIVendor_VMWARE = 1,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        ePriMSFT = eISCSIVendor_MSFT,
        microsoft = eISCSIVendor_MSFT,
        M_EISCSI_MICROSOFT = eISCSIVendor_MSFT,
        EISCSI_VENDOR_MSFT = eISCSIVendor_MSFT
    };

    /// <summary>
    /// Define the OEM type of the host OS
    /// </summary>
    [DataContract]
    public enum M_EOEMTYPE
    {
        #region Enum
        /// <summary>
        /// Galdalor OEM Type
        /// </summary>
        [EnumMember]
        TYPE_GALDALOR = 0,
        /// <summary>
        /// IBM OEM Type
        /// </summary>
        [EnumMember]
        TYPE_IBM = 1,

        /// <summary>
        /// Unknown OEM Type
        /// </summary>
        [EnumMember]
        TYPE_OEMUNKNOWN = 2
        #endregion
    };

    /// <summary>
    /// Define the CPUArchitecture of the host OS
    /// </summary>
    [DataContract]
    public enum M_ECPUARCHITTYPE
    {
        #region Enum
        /// <summary>
        /// X86 CPU Architecture Type
        /// </summary>
        [EnumMember]
        TYPE_X86 = 0,
        /// <summary>
        /// X64 CPU Architecture Type
        /// </summary>
        [EnumMember]
        TYPE_X64 = 1,
        /// <summary>
        /// IA64 CPU Architecture Type
        /// </summary>
        [EnumMember]
        TYPE_IA64 = 2,
        /// <summary>
        /// Unknown CPU Architecture Type
        /// </summary>
        [EnumMember]
        TYPE_CPUUNKNOWN = 3
        #endregion
    };

    /// <summary>
    /// Define the System Model information.
    /// </summary>
    [DataContract]
    public enum M_ESystemModel
    {
        #region Enum
        /// <summary>
        /// Unknown machine type.
        /// </summary>
        [EnumMember]
        TYPE_UNKNOWN = 0,
        
        /// <summary>
        /// Physical Machine.
        /// </summary>
        [EnumMember]
        TYPE_PHYSICAL_MACHINE = 1,
        
        /// <summary>
        /// Virtual Machine.
        /// </summary>
        [EnumMember]
        TYPE_VIRTUAL_MACHINE = 2
        #endregion
    }

    /// <summary>
    /// Enumeration of File Type
    /// </summary>
    [DataContract]
    public enum M_FileType
    {
        #region NONE
        /// <summary>
        /// File type not recognized.
        /// </summary>
        [EnumMember]
        eFile_type_unrecognized = 0,

        // File Type Classifications for
        // Win32 file and directory enumeration functions.
        /// <summary>
        /// Regular File
        /// </summary>
        [EnumMember]
        eFile_type_file = 1,

        // NFS Directory type files..
        /// <summary>
        /// Directory
        /// </summary>
        [EnumMember]
        eFile_type_directory = 2,

        /// <summary>
        /// Block Device.
        /// </summary>
        [EnumMember]
        eFile_type_blockdev = 3,

        /// <summary>
        /// Character Device.
        /// </summary>
        [EnumMember]
        eFile_type_chardev = 4,

        /// <summary>
        /// Unix Symlinked File.
        /// </summary>
        [EnumMember]
        eFile_type_symlink = 5,

        /// <summary>
        /// NFS Socket.
        /// </summary>
        [EnumMember]
        eFile_type_socket = 6,

        /// <summary>
        /// Pipe
        /// </summary>
        [EnumMember]
        eFile_type_fifo = 7,

        // NTFS Stream
        /// <summary>
        /// NTFS Stream.
        /// </summary>
        [EnumMember]
        eFile_type_stream = 8,

        // NTFS Streams refactoring:
        // defined enum value for LUN file type.
        /// <summary>
        /// LUN File.
        /// </summary>
        [EnumMember]
        eFile_type_lun = 9,

        // Started supporting unencoded path with qtree name.
        /// <summary>
        /// Qtree Type.
        /// </summary>
        [EnumMember]
        eFile_type_qtree = 10,

        // Further names of the same values, used by the snap-in; they are not part of the data contract.
        e_LUN = eFile_type_lun
        #endregion NONE
    };

    /// <summary>
    /// VM file system types.
    /// </summary>
    public enum VMFILESYSTEMType
    {
        #region Enum
        /// <summary>
        /// Denotes unknown file type.
        /// </summary>
        [EnumMember]
        eVMFILESYSTEM_UNKNOWN = 0,

        /// <summary>
        /// Denotes VMFileSystem type.
        /// </summary>
        [EnumMember]
        eVMFILESYSTEM_VMFS = 1,

        /// <summary>
        /// Denotes NFS type.
        /// </summary>
        [EnumMember]
        eVMFILESYSTEM_NFS = 2
        #endregion
    }

    /// <summary>
    /// Defines version number to accomplish compatibilities between
    /// different versions of client and server.
    /// </summary>
    public enum eWebServiceVersion
    {
        /// <summary>
        /// Initial version.
        /// </summary>
        eWebServiceVersion_10 = 10,

        /// <summary>
        /// Added iSCSI management function support.
        /// </summary>
        eWebServiceVersion_11 = 11,

        /// <summary>
        /// Added cDOT function support.
        /// </summary>
        eWebServiceVersion_12 = 12,

        /// <summary>
        /// Added LPSM function support.
        /// </summary>
        eWebServiceVersion_13 = 13,

        /// <summary>
        /// Added cDOT function support.
        /// </summary>
        eWebServiceVersion_14 = 14
    }
}
