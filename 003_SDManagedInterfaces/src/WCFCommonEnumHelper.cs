/*
 * Enumerations shared by the contracts. CONNECTION_STATUS has no data contract attributes and
 * three values, numbered 0 to 2 in declaration order. EVLDICONDISKTYPE is a data contract whose
 * fourteen members are all marked EnumMember, so each one is serialized by name and renaming a
 * member changes what goes over the wire.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace SDManagedInterfaces
{    
    public enum CONNECTION_STATUS
    {
        e_NOT_CONNECTED,
        e_CONNECTED,
        e_ESTABLISHING_CONNECTION       
    }
    [DataContract]
    public enum EVLDICONDISKTYPE
    {
        [EnumMember]
        DEDICATED_LUN_DISK,
        [EnumMember]
        DEDICATED_VLD_DISK,
        [EnumMember]
        CLUSTERED_LUN_DISK,
        [EnumMember]
        CLUSTERED_VLD_DISK,
        [EnumMember]
        MIRRORED_DEDICATED_LUN_DISK,
        [EnumMember]
        MIRRORED_DEDICATED_VLD_DISK,
        [EnumMember]
        MIRRORED_CLUSTERED_LUN_DISK,
        [EnumMember]
        MIRRORED_CLUSTERED_VLD_DISK,
        [EnumMember]
        READ_WRITE_LUN_DISK_IN_SNAPSHOT,
        [EnumMember]
        READ_WRITE_VLD_DISK_IN_SNAPSHOT,
        [EnumMember]
        READ_ONLY_VLD_DISK_IN_SNAPSHOT,
        [EnumMember]
        DISK_IN_SNAPSHOT,
        [EnumMember]
        SAN_BOOT_DISK,
        [EnumMember]
        PASS_THROUGH_LUN
    }
}
