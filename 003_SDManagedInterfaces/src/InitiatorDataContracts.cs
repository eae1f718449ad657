using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SDManagedInterfaces
{
    /// <summary>
    /// One host initiator: an FC port or an iSCSI node, as initiatorType says.
    /// </summary>
    [DataContract]
    public class VDInitiator
    {
        [DataMember] public M_EInitiatorType initiatorType;
        [DataMember] public VDFcpInitiator fcpInitiator;
        [DataMember] public VDIscsiInitiator iscsiInitiator;
    }

    [DataContract]
    public class VDFcpInitiator
    {
        /// <summary>
        /// The port's WWN as text.
        /// </summary>
        [DataMember] public string initiatorPortName;
    }

    [DataContract]
    public class VDIscsiInitiator
    {
        [DataMember] public string nodeName;
        [DataMember] public M_EInitiatorSubType iscsiInitiatorType;
    }

    /// <summary>
    /// The initiators of one cluster node.
    /// </summary>
    [DataContract]
    public class MSCSNodeInitiators
    {
        [DataMember] public string MSCSNodeName;
        [DataMember] public List<VDInitiator> ports;
    }

    /// <summary>
    /// An initiator group on a storage system.
    /// </summary>
    [DataContract]
    public class IGroupInformation
    {
        [DataMember] public string szIGroupName;
        [DataMember] public M_EInitiatorGroupType eIGroupType;
        [DataMember] public List<IGroupInitiator> initiatorsArr;
    }

    /// <summary>
    /// One member of an initiator group: a WWPN or an iSCSI node name.
    /// </summary>
    [DataContract]
    public class IGroupInitiator
    {
        [DataMember] public string szName;
    }

    /// <summary>
    /// The properties of one driver (FCP or iSCSI) on a host node.
    /// </summary>
    [DataContract]
    public class VDDriverProp
    {
        [DataMember] public M_EDriverType driverType;
        [DataMember] public IscsiSpecDriverProp iscsi;
        [DataMember] public List<VDFcpAdapterProp> FCPAdapterPropBuffer;
    }

    [DataContract]
    public class IscsiSpecDriverProp
    {
        [DataMember] public M_EISCSIVendor vendorType;
        [DataMember] public IscsiMsftDriverProp msft;
        [DataMember] public IscsiVMwareDriverProp vmware;
    }

    [DataContract]
    public class IscsiMsftDriverProp
    {
        [DataMember] public VDIscsiInitiator initiator;
        [DataMember] public List<SDMsftIscsiAdapter> adapters;
    }

    [DataContract]
    public class IscsiVMwareDriverProp
    {
        [DataMember] public List<SDVMwareIscsiAdapter> adapters;
    }

    [DataContract]
    public class VDFcpAdapterProp
    {
        [DataMember] public string adapter_name;
        [DataMember] public string nodeWWN;
        [DataMember] public List<VDFcpPortProp> PortPropBuffer;
    }

    [DataContract]
    public class VDFcpPortProp
    {
        [DataMember] public string portWWN;
        [DataMember] public string portSymbolicName;
        [DataMember] public string OSDeviceName;
    }

    /// <summary>
    /// The initiators whose paths to a LUN are to be added or removed.
    /// </summary>
    [DataContract]
    public class VDPathsParam
    {
        [DataMember] public string filerName;
        [DataMember] public string serialNumber;
        [DataMember] public string lunPath;
        [DataMember] public List<VDInitiator> initiators;
    }

    /// <summary>
    /// One path from the host to a LUN.
    /// </summary>
    [DataContract]
    public class VDPathInfo
    {
        [DataMember] public M_EInitiatorType initiatorType;
        [DataMember] public VDFCPPathInfo FCPPathInfo;
        [DataMember] public VDISCSIPathInfo iSCSIPathInfo;
        [DataMember] public VDSCSIAddress SCSIAddress;
    }

    [DataContract]
    public class VDFCPPathInfo
    {
        [DataMember] public string initiatorPortName;
    }

    [DataContract]
    public class VDISCSIPathInfo
    {
        [DataMember] public string initiatorName;
        [DataMember] public string hba_description;
        [DataMember] public string targetName;
        [DataMember] public string strTargetIPAddress;
        [DataMember] public uint hba_id;
        [DataMember] public uint portal_id;
        [DataMember] public uint target_ip_address;
        [DataMember] public uint target_ip_port;
    }

    [DataContract]
    public class VDSCSIAddress
    {
        [DataMember] public byte port;
        [DataMember] public byte bus;
        [DataMember] public byte target;
        [DataMember] public byte lun;
    }

    /// <summary>
    /// Multipath driver information of a host.
    /// </summary>
    [DataContract]
    public class MPIOInfo
    {
    }
}
