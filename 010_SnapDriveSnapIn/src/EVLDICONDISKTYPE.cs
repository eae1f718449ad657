/*
 * Declares named disk categories covering dedicated, clustered, mirrored, snapshot and SAN boot
 * cases, with no explicit values.
 */
using System.Resources;

using SnapDrive;
using DataCollectionEngine;
using BaseControlLibrary;

namespace SnapDriveSnapIn
{
    public enum EVLDICONDISKTYPE
    {
        /// <summary>
        /// This member is 0 and each later one counts up by one, so reordering or inserting members
        /// renumbers every member after it.
        /// </summary>
        DEDICATED_LUN_DISK,
        DEDICATED_VLD_DISK,
        CLUSTERED_LUN_DISK,
        CLUSTERED_VLD_DISK,
        MIRRORED_DEDICATED_LUN_DISK,
        MIRRORED_DEDICATED_VLD_DISK,
        MIRRORED_CLUSTERED_LUN_DISK,
        MIRRORED_CLUSTERED_VLD_DISK,
        READ_WRITE_LUN_DISK_IN_SNAPSHOT,
        READ_WRITE_VLD_DISK_IN_SNAPSHOT,
        READ_ONLY_VLD_DISK_IN_SNAPSHOT,
        DISK_IN_SNAPSHOT,
        SAN_BOOT_DISK
    }
}
