// Stand-in for the vDisk web service the restore agent calls (the hypervisor's storage service,
// not rebuilt): the data file that seeds its state.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace VDiskService
{
    /// <summary>
    /// The virtual machines the stand-in knows: each with its disks, the VMs whose backups it may
    /// restore from, and its backups (each backup holds all its disks).
    /// </summary>
    [XmlRoot("Inventory")]
    public class Inventory
    {
        [XmlElement("Guest")]
        public List<InventoryGuest> Guests = new List<InventoryGuest>();

        public static Inventory Load(string fileName)
        {
            using (StreamReader reader = new StreamReader(fileName))
            {
                return (Inventory)new XmlSerializer(typeof(Inventory)).Deserialize(reader);
            }
        }
    }

    public class InventoryGuest
    {
        /// <summary>BIOS id, the guest's identifier.</summary>
        [XmlAttribute]
        public string Id;

        [XmlAttribute]
        public string Name;

        [XmlElement("Disk")]
        public List<InventoryDisk> Disks = new List<InventoryDisk>();

        [XmlElement("MayAccess")]
        public List<string> MayAccess = new List<string>();

        [XmlElement("Backup")]
        public List<InventoryBackup> Backups = new List<InventoryBackup>();
    }

    public class InventoryDisk
    {
        [XmlAttribute]
        public string Id;

        /// <summary>port:target:bus:lun in the guest.</summary>
        [XmlAttribute]
        public string ScsiAddress;
    }

    public class InventoryBackup
    {
        [XmlAttribute]
        public string Id;

        [XmlAttribute]
        public string Name;
    }
}
