using System.Collections.Generic;
using System.Globalization;
using SDManagedInterfaces;

/// <summary>  
/// Message and progress texts of the snap-in  
/// </summary>  

namespace SDManagedResources
{
    public class ResourceString
    {
        /// <summary>
        /// Resource key of the text of each progress type the service reports. The keys are
        /// "IDS_" and the progress type's name.
        /// </summary>
        static readonly Dictionary<M_EPROGTYPE, string> progressKeys = new Dictionary<M_EPROGTYPE, string>
        {
            { M_EPROGTYPE.PROG_NO_ERROR, "IDS_PROG_NO_ERROR" },
            { M_EPROGTYPE.PROG_POLICY_CHECK, "IDS_PROG_POLICY_CHECK" },
            { M_EPROGTYPE.PROG_POLICY_RECHECK, "IDS_PROG_POLICY_RECHECK" },
            { M_EPROGTYPE.PROG_CONFIRM, "IDS_PROG_CONFIRM" },
            { M_EPROGTYPE.PROG_QTREESTYLE_ENFORCE, "IDS_PROG_QTREESTYLE_ENFORCE" },
            { M_EPROGTYPE.PROG_NFSACCESS_ENFORCE, "IDS_PROG_NFSACCESS_ENFORCE" },
            { M_EPROGTYPE.PROG_NFSSEC_ENFORCE, "IDS_PROG_NFSSEC_ENFORCE" },
            { M_EPROGTYPE.PROG_SNAPSCHED_ENFORCE, "IDS_PROG_SNAPSCHED_ENFORCE" },
            { M_EPROGTYPE.PROG_VLD_EXPAND_DISK, "IDS_PROG_VLD_EXPAND_DISK" },
            { M_EPROGTYPE.PROG_VLD_EXPAND_PARTITION, "IDS_PROG_VLD_EXPAND_PARTITION" },
            { M_EPROGTYPE.PROG_VLD_EXPAND_NTFS, "IDS_PROG_VLD_EXPAND_NTFS" },
            { M_EPROGTYPE.PROG_VLD_PARTITION, "IDS_PROG_VLD_PARTITION" },
            { M_EPROGTYPE.PROG_VLD_MOUNT, "IDS_PROG_VLD_MOUNT" },
            { M_EPROGTYPE.PROG_VLD_DISMOUNT, "IDS_PROG_VLD_DISMOUNT" },
            { M_EPROGTYPE.PROG_VLD_REMOUNT, "IDS_PROG_VLD_REMOUNT" },
            { M_EPROGTYPE.PROG_VLD_CREATE, "IDS_PROG_VLD_CREATE" },
            { M_EPROGTYPE.PROG_VLD_CONNECT, "IDS_PROG_VLD_CONNECT" },
            { M_EPROGTYPE.PROG_VLD_DELETE, "IDS_PROG_VLD_DELETE" },
            { M_EPROGTYPE.PROG_VLD_DISCONNECT, "IDS_PROG_VLD_DISCONNECT" },
            { M_EPROGTYPE.PROG_VLD_FORCE_DISCONNECT, "IDS_PROG_VLD_FORCE_DISCONNECT" },
            { M_EPROGTYPE.PROG_VLD_SNAPCREATE, MessageConstants.IDS_PROG_VLD_SNAPCREATE },
            { M_EPROGTYPE.PROG_VLD_SNAPRESTORE, "IDS_PROG_VLD_SNAPRESTORE" },
            { M_EPROGTYPE.PROG_VLD_FORMAT, "IDS_PROG_VLD_FORMAT" },
            { M_EPROGTYPE.PROG_PARAMETER_CHECK, "IDS_PROG_PARAMETER_CHECK" },
            { M_EPROGTYPE.PROG_CLUSTER_INFO, "IDS_PROG_CLUSTER_INFO" },
            { M_EPROGTYPE.PROG_CONFIG_OWNER_NODE, "IDS_PROG_CONFIG_OWNER_NODE" },
            { M_EPROGTYPE.PROG_CONFIG_NON_OWNER_NODE, "IDS_PROG_CONFIG_NON_OWNER_NODE" },
            { M_EPROGTYPE.PROG_CONFIG_SHARED_VLD, "IDS_PROG_CONFIG_SHARED_VLD" },
            { M_EPROGTYPE.PROG_CONNECT_NON_OWNER_NODE, "IDS_PROG_CONNECT_NON_OWNER_NODE" },
            { M_EPROGTYPE.PROG_VLD_SNAP_PREPARE, "IDS_PROG_VLD_SNAP_PREPARE" },
            { M_EPROGTYPE.PROG_SENDING_SNAPMIRROR_UPDATE, "IDS_PROG_SENDING_SNAPMIRROR_UPDATE" },
            { M_EPROGTYPE.PROG_VLD_SNAP_CONSISTENCY_CHECK, "IDS_PROG_VLD_SNAP_CONSISTENCY_CHECK" },
            { M_EPROGTYPE.PROG_VLD_SPACE_RESERVATION_ON, "IDS_PROG_VLD_SPACE_RESERVATION_ON" },
            { M_EPROGTYPE.PROG_MOUNTSNAP_MIRROR_START, "IDS_PROG_MOUNTSNAP_MIRROR_START" },
            { M_EPROGTYPE.PROG_MOUNTSNAP_MIRROR_END, "IDS_PROG_MOUNTSNAP_MIRROR_END" },
            { M_EPROGTYPE.PROG_MOUNTSNAP_MIRROR_REPLICATE, "IDS_PROG_MOUNTSNAP_MIRROR_REPLICATE" },
            { M_EPROGTYPE.PROG_MOUNTSNAP_MIRROR_USER_CANCELLED, "IDS_PROG_MOUNTSNAP_MIRROR_USER_CANCELLED" },
            { M_EPROGTYPE.PROG_SNAPVAULT_QTREE_UPDATE_INITIATED, "IDS_PROG_SNAPVAULT_QTREE_UPDATE_INITIATED" },
            { M_EPROGTYPE.PROG_SNAPVAULT_QTREE_UPDATE_COMPLETED, "IDS_PROG_SNAPVAULT_QTREE_UPDATE_COMPLETED" },
            { M_EPROGTYPE.PROG_SNAPVAULT_QTREE_UPDATE_PENDING, "IDS_PROG_SNAPVAULT_QTREE_UPDATE_PENDING" },
            { M_EPROGTYPE.PROG_SNAPVAULT_ARCHIVAL_SNAPSHPT_CREATED, "IDS_PROG_SNAPVAULT_ARCHIVAL_SNAPSHPT_CREATED" },
            { M_EPROGTYPE.PROG_VLD_HOLE_PUNCH_INITIATED, "IDS_PROG_VLD_HOLE_PUNCH_INITIATED" },
            { M_EPROGTYPE.PROG_VLD_HOLE_PUNCH_COMPLETED, "IDS_PROG_VLD_HOLE_PUNCH_COMPLETED" },
            { M_EPROGTYPE.PROG_BACKUP_SNAPSHOT_DISABLED, "IDS_PROG_BACKUP_SNAPSHOT_DISABLED" },
            { M_EPROGTYPE.PROG_VLD_SHRINK_DISK, "IDS_PROG_VLD_SHRINK_DISK" },
            { M_EPROGTYPE.PROG_VLD_SHRINK_PARTITION, "IDS_PROG_VLD_SHRINK_PARTITION" },
            { M_EPROGTYPE.PROG_VLD_SHRINK_NTFS, "IDS_PROG_VLD_SHRINK_NTFS" },
            { M_EPROGTYPE.PROG_CHECK_RBAC, "IDS_PROG_CHECK_RBAC" },
            { M_EPROGTYPE.PROG_HYPERV_CREATE_PASSTHRUDISK, "IDS_PROG_HYPERV_CREATE_PASSTHRUDISK" },
            { M_EPROGTYPE.PROG_HYPERV_CONNECT_PASSTHRUDISK, "IDS_PROG_HYPERV_CONNECT_PASSTHRUDISK" },
            { M_EPROGTYPE.PROG_HYPERV_ATTACH_PASSTHRUDISK_TO_VM, "IDS_PROG_HYPERV_ATTACH_PASSTHRUDISK_TO_VM" },
            { M_EPROGTYPE.PROG_HYPERV_DETACH_PASSTHRUDISK_FROM_VM, "IDS_PROG_HYPERV_DETACH_PASSTHRUDISK_FROM_VM" },
            { M_EPROGTYPE.PROG_HYPERV_OBTAIN_PASSTHRUDISK_IN_VM, "IDS_PROG_HYPERV_OBTAIN_PASSTHRUDISK_IN_VM" },
            { M_EPROGTYPE.PROG_HYPERV_REMOVE_PASSTHRUDISK_FROM_VM, "IDS_PROG_HYPERV_REMOVE_PASSTHRUDISK_FROM_VM" },
            { M_EPROGTYPE.PROG_VLD_SNAP_INCONSISTENT, "IDS_PROG_VLD_SNAP_INCONSISTENT" },
            { M_EPROGTYPE.PROG_ADD_TO_CSV, "IDS_PROG_ADD_TO_CSV" },
            { M_EPROGTYPE.PROG_REMOVE_FROM_CSV, "IDS_PROG_REMOVE_FROM_CSV" },
            { M_EPROGTYPE.PROG_MOUNT_BACKUP_FROM_SMVI, "IDS_PROG_MOUNT_BACKUP_FROM_SMVI" },
            { M_EPROGTYPE.PROG_UNMOUNT_BACKUP_FROM_SMVI, "IDS_PROG_UNMOUNT_BACKUP_FROM_SMVI" },
        };

        /// <summary>  
        /// Get a message text from resource  
        /// </summary>  
        /// <param name="key">  
        /// Resource Key, usually a MessageConstants value  
        /// </param>  
        /// <returns>  
        /// string from resource, null for an unknown key  
        /// </returns>  
        public static string GetString(string key)
        {
            return SDResourceAccessor.GetString(key);
        }

        /// <summary>
        /// Get the text of a progress type reported by the service
        /// </summary>
        /// <param name="eProgress">
        /// Progress type
        /// </param>
        /// <param name="bInvariantCulture">
        /// false: the text in the current UI culture, as shown in the operation status panel and
        /// the balloon messages; true: the text of the neutral (invariant) resource set
        /// </param>
        /// <returns>
        /// the progress text; the progress type's name when no text is held for it
        /// </returns>
        public static string GetString(M_EPROGTYPE eProgress, bool bInvariantCulture)
        {
            string key;
            if (!progressKeys.TryGetValue(eProgress, out key))
            {
                key = "IDS_" + eProgress.ToString();
            }
            CultureInfo culture = bInvariantCulture ? CultureInfo.InvariantCulture : null;
            string returnString = SDResourceAccessor.Instance.resourceManager.GetString(key, culture);
            if (returnString == null)
            {
                returnString = eProgress.ToString();
            }
            return returnString;
        }
    }
}
