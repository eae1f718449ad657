using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SDManagedInterfaces
{
    /// <summary>
    /// One snapshot of a volume, with its sizes as percentage texts.
    /// </summary>
    [DataContract]
    public class SnapSVCStat3
    {
        [DataMember] public string snapName;
        [DataMember] public string strDateTime;
        [DataMember] public string strPercentUsed;
        [DataMember] public string strPercentTotal;
        [DataMember] public M_ESnapShotType eTypeOfSnapShot;
    }

    /// <summary>
    /// The disks a snapshot is taken of.
    /// </summary>
    [DataContract]
    public class SnapShotDriveInput
    {
        [DataMember] public bool bFailOneAbort;
        [DataMember] public bool bSnapSiblings;
        [DataMember] public List<SnapShotDriveInfo> pDriveInfo;
    }

    [DataContract]
    public class SnapShotDriveInfo
    {
        /// <summary>
        /// The volume name of the disk.
        /// </summary>
        [DataMember] public string wszVLD;
    }

    /// <summary>
    /// The LUNs and source snapshots a SnapVault archive covers.
    /// </summary>
    [DataContract]
    public class InputBackupSet
    {
        [DataMember] public List<InputBackupSetElem> InputBackupSetElem;
        [DataMember] public bool is_verified;
    }

    [DataContract]
    public class InputBackupSetElem
    {
        [DataMember] public string LUNIdentification;
        [DataMember] public string SourceSnapshot;
    }

    /// <summary>
    /// The SnapVault relationship state of a primary path.
    /// </summary>
    [DataContract]
    public class SnapVaultStatusInfo
    {
    }

    /// <summary>
    /// The progress of a SnapVault archive, as ISnapVaultManagementServiceEvent reports it.
    /// </summary>
    public class SnapVaultProgress
    {
    }

    /// <summary>
    /// Space reservation monitoring: the polling period and one entry per monitored volume.
    /// </summary>
    [DataContract]
    public class SpaceReservationSettings
    {
        [DataMember] public int polling_period_in_minutes;
        [DataMember] public List<SpaceReservationSettingsEntry> pEntries;
    }

    [DataContract]
    public class SpaceReservationSettingsEntry
    {
        [DataMember] public string filerName;
        [DataMember] public string volumeName;
        [DataMember] public bool trigger_if_no_space_for_snapshot;
        [DataMember] public uint threshold_for_reserve_available_percent;
        [DataMember] public ulong threshold_for_rateofchange_active_vs_recentsnapshot_bytes;
    }

    /// <summary>
    /// A transport protocol the service uses to reach storage systems, with its port and
    /// credentials.
    /// </summary>
    [DataContract]
    public class TransportProtocol
    {
        /// <summary>
        /// The storage system the setting applies to; the default setting, used for every other
        /// storage system, carries the name "#!Default#!SSProtocol".
        /// </summary>
        [DataMember] public string name;
        [DataMember] public M_EProtocolType eType;
        [DataMember] public uint port;
        [DataMember] public string userName;
        [DataMember] public string password;
    }

    /// <summary>
    /// The management address and credentials of a virtual server.
    /// </summary>
    [DataContract]
    public class UserCredentials
    {
        [DataMember] public string szIPaddress;
        [DataMember] public string szUserName;
        [DataMember] public string szPassword;
    }

    [DataContract]
    public class HyperVSystemDetails
    {
        [DataMember] public M_ESystemModel type;
        [DataMember] public bool bServerCore;
        [DataMember] public bool bWebServiceSupport;
        [DataMember] public string szHostName;
    }

    /// <summary>
    /// HyperVSystemDetails plus what a Hyper-V guest offers for pass-through disks.
    /// </summary>
    [DataContract]
    public class HyperVSystemDetails2 : HyperVSystemDetails
    {
        [DataMember] public bool bHotAddRemoveSupported;
        [DataMember] public bool bSCSIControllerAssigned;
        [DataMember] public bool bSCSIControllerAvailable;
        [DataMember] public bool bSharedDisk;
    }

    [DataContract]
    public class HyperVParentConfig
    {
    }

    [DataContract]
    public class DFMConfig
    {
    }

    /// <summary>
    /// The web services a server offers, with the URLs of each interface, and the server's
    /// SnapDrive version.
    /// </summary>
    [DataContract]
    public class GetWebServicesInfoResponse
    {
        [DataMember] public List<SDWebServiceInfo> WebServicesInfo;
        [DataMember] public SDVersionInfo SnapDriveVersion;
    }

    [DataContract]
    public class SDWebServiceInfo
    {
        [DataMember] public string ServiceName;
        [DataMember] public List<SDInterfaceInfo> Interfaces;
    }

    /// <summary>
    /// One interface of a web service; its URLs end in a version marker such as "/v_11".
    /// </summary>
    [DataContract]
    public class SDInterfaceInfo
    {
        [DataMember] public string InterfaceName;
        [DataMember] public List<string> URLForInterface;
    }

    [DataContract]
    public class SDVersionInfo
    {
        [DataMember] public int Major;
        [DataMember] public int Minor;
        [DataMember] public int Build;
        [DataMember] public int Revision;

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3}", Major, Minor, Build, Revision);
        }
    }
}
