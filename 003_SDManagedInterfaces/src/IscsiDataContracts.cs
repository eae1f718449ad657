using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SDManagedInterfaces
{
    /// <summary>
    /// An iSCSI target on a storage system. infoSpecifiedFlags (M_EISCSITargetInfoSpecifiedFlags)
    /// says which fields are filled.
    /// </summary>
    [DataContract]
    public class ISCSITarget
    {
        [DataMember] public string szNodeName;
        [DataMember] public uint infoSpecifiedFlags;
        [DataMember] public uint LUNCount;
        [DataMember] public AuthParams inboundAuth;
        [DataMember] public AuthParams outboundAuth;
        [DataMember] public List<IscsiPortal> portals;
    }

    /// <summary>
    /// An iSCSI portal (address and port) of a target or an initiator adapter.
    /// infoSpecifiedFlags holds M_EIscsiPortalInfoSpecifiedFlags.
    /// </summary>
    [DataContract]
    public class IscsiPortal
    {
        [DataMember] public int infoSpecifiedFlags;
        [DataMember] public uint id;
        [DataMember] public uint IPAddress;
        [DataMember] public uint IPPort;
        [DataMember] public uint tagID;
        [DataMember] public string strIPAddress;
        [DataMember] public M_EAFType eAFType;
    }

    [DataContract]
    public class AuthParams
    {
        [DataMember] public M_EAuthType authType;
        [DataMember] public ChapAuthParams chap;
    }

    [DataContract]
    public class ChapAuthParams
    {
        [DataMember] public string userName;
        [DataMember] public string password;
    }

    /// <summary>
    /// A target the host is logged in to, with its sessions.
    /// </summary>
    [DataContract]
    public class SDConnectedISCITarget
    {
        /// <summary>
        /// Bits of info_specified_flags.
        /// </summary>
        public enum InfoSpecifiedFlags
        {
            eSessions = 0x04
        }

        [DataMember] public string name;
        [DataMember] public uint info_specified_flags;
        [DataMember] public uint number_of_luns;
        [DataMember] public List<SDISCSISession> sessions;
    }

    /// <summary>
    /// An iSCSI session between a host adapter and a target.
    /// </summary>
    [DataContract]
    public class SDISCSISession
    {
        /// <summary>
        /// Bits of info_specified_flags.
        /// </summary>
        public enum InfoSpecifiedFlags
        {
            ADAPTER_ID_VALID = 0x04
        }

        [DataMember] public uint info_specified_flags;
        [DataMember] public SDISCSISessionID session_id;
        [DataMember] public string initiator_name;
        [DataMember] public SDMsftIscsiAdapter adapter;
        [DataMember] public List<SDISCSIConnection> connections;
    }

    [DataContract]
    public class SDISCSISessionID
    {
        [DataMember] public ulong adapter_unique;
        [DataMember] public ulong adapter_specific;
    }

    [DataContract]
    public class SDISCSIConnection
    {
        [DataMember] public uint info_specified_flags;
        [DataMember] public SDISCSISessionID connection_id;
        [DataMember] public byte[] CID;
        [DataMember] public IscsiPortal initiator_portal;
        [DataMember] public IscsiPortal target_portal;
    }

    /// <summary>
    /// A Microsoft iSCSI initiator adapter. info_specified_flags holds
    /// IscsiAdapterInfoSpecifiedFlags.
    /// </summary>
    [DataContract]
    public class SDMsftIscsiAdapter
    {
        [DataMember] public uint id;
        [DataMember] public uint info_specified_flags;
        [DataMember] public string name;
        [DataMember] public string description;
        [DataMember] public List<IscsiPortal> portals;
    }

    [DataContract]
    public class SDVMwareIscsiAdapter
    {
        [DataMember] public uint id;
        [DataMember] public VDIscsiInitiator initiator;
        [DataMember] public string ipaddress;
    }

    /// <summary>
    /// Bits of ISCSITarget.infoSpecifiedFlags and SDConnectedISCITarget.info_specified_flags.
    /// </summary>
    public enum M_EISCSITargetInfoSpecifiedFlags
    {
        M_NODE_NAME = 0x01,
        M_ACTIVE_SESSIONS = 0x04,
        M_ELEMENT_TYPE = 0x08
    }

    /// <summary>
    /// Bits of IscsiPortal.infoSpecifiedFlags.
    /// </summary>
    public enum M_EIscsiPortalInfoSpecifiedFlags
    {
        M_ELEMENT_TYPE = 0x01
    }

    /// <summary>
    /// Bits of SDISCSISession.info_specified_flags.
    /// </summary>
    public enum M_EIscsiSessionInfoSpecifiedFlags
    {
        M_ISCSI_SESSION_INITIATOR_PORTAL = 0x04,
        M_ISCSI_SESSION_CONNECTIONS = 0x08
    }

    /// <summary>
    /// Bits of SDISCSIConnection.info_specified_flags.
    /// </summary>
    public enum M_EIscsiSessionConnectionInfoSpecifiedFlags
    {
        M_ISCSI_SESSION_CONNECTION_INITIATOR_PORTAL = 0x08
    }

    /// <summary>
    /// Bits of SDMsftIscsiAdapter.info_specified_flags.
    /// </summary>
    public enum IscsiAdapterInfoSpecifiedFlags
    {
        ISCSI_ADAPTER_ID = 0x01,
        ISCSI_ADAPTER_NAME = 0x02,
        ISCSI_ADAPTER_DESCRIPTION = 0x04,
        ISCSI_ADAPTER_CONTROLLER_PORTALS = 0x08
    }
}
