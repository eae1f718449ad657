namespace ManagedDiskServices
{
    using System.IO;
    using RestoreAgentUtils;

    /// <summary>
    /// Disk services of this machine.
    /// </summary>
    public static class ManagedDiskServices
    {
        private const string ScsiDevicesFolder = "/sys/bus/scsi/devices";

        /// <summary>
        /// Finds the disk device at a SCSI address (port, bus, target, lun). The SCSI devices the
        /// system lists are named host:channel:target:lun, with their block device below.
        /// Returns false when no disk is there.
        /// </summary>
        public static bool GetDeviceName(MVD_SCSI_ADDRESS scsiAddress, out string physicalDrive)
        {
            physicalDrive = null;
            string blockFolder = Path.Combine(ScsiDevicesFolder,
                string.Format("{0}:{1}:{2}:{3}", scsiAddress.port, scsiAddress.bus, scsiAddress.target, scsiAddress.lun), "block");
            if (Directory.Exists(blockFolder))
            {
                foreach (string device in Directory.GetDirectories(blockFolder))
                {
                    physicalDrive = "/dev/" + Path.GetFileName(device);
                    return true;
                }
            }
            return false;
        }
    }
}
