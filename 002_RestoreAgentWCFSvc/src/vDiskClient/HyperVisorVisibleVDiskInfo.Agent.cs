using System;
using System.Xml.Serialization;
using RestoreAgentUtils;

namespace vDiskClient
{
    /// <summary>
    /// The restore agent's part of the vDisk info: where the disk is mounted in this guest. It is not
    /// part of the vDisk web service's messages, but travels with the disk to the agent's clients
    /// and into the session data.
    /// </summary>
    public partial class HyperVisorVisibleVDiskInfo
    {
        private string accessPointField;

        [XmlIgnore]
        public string AccessPoint
        {
            get { return this.accessPointField; }
            set { this.accessPointField = value; }
        }
    }

    /// <summary>
    /// The restore agent's part of the cloned disk info: the local time the clone expires and its
    /// SCSI address in this guest.
    /// </summary>
    public partial class HyperVisorVisibleVDiskCloneInfo
    {
        private DateTime timeOfExpirationField;

        [XmlIgnore]
        public DateTime TimeOfExpiration
        {
            get { return this.timeOfExpirationField; }
            set { this.timeOfExpirationField = value; }
        }

        /// <summary>
        /// Fills the address from the guest attachment, written port:target:bus:lun.
        /// </summary>
        public void GetSCSIAddress(ref MVD_SCSI_ADDRESS scsiAddress)
        {
            scsiAddress.initilize(this.GuestAttachment.SCSIAddress);
        }
    }
}
