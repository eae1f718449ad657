/// <summary>  
/// Keys of the snap-in's messages  
/// </summary>  

namespace SDManagedResources
{
    /// <summary>
    /// Each value is the key of its text in the SnapDriveResource resource set; look it up with
    /// ResourceString.GetString or SDResourceAccessor.GetString.
    /// </summary>
    public class MessageConstants
    {
        /// <summary>
        /// Every value repeats its constant's name character for character, so the key looked up in
        /// the resource set is the name itself. When that lookup returns null,
        /// MessageConstructor.ConstructErrorString shows the name as it is, for example the literal
        /// text IDS_DATA_UNIT_GB.
        /// </summary>
        public const string IDS_DATA_UNIT_GB = "IDS_DATA_UNIT_GB";
        public const string IDS_DATA_UNIT_MB = "IDS_DATA_UNIT_MB";
        public const string IDS_DATA_UNIT_TB = "IDS_DATA_UNIT_TB";
        /// <summary>
        /// Being const, each value is copied into the assemblies that use it when they are
        /// compiled. A changed value reaches them only after they are rebuilt, and the resource set
        /// then needs an entry under the new text.
        /// </summary>
        public const string IDS_DELETE_ISCSI_CONNECTION_CONFIRM_SOME_LUNS = "IDS_DELETE_ISCSI_CONNECTION_CONFIRM_SOME_LUNS";
        public const string IDS_DELETE_SNAP = "IDS_DELETE_SNAP";
        public const string IDS_DISCONNECT_ISCSI_SESSION = "IDS_DISCONNECT_ISCSI_SESSION";
        public const string IDS_DISCONNECT_ISCSI_TARGET_CONFIRM = "IDS_DISCONNECT_ISCSI_TARGET_CONFIRM";
        public const string IDS_DISCONNECT_SESSION_FAIL = "IDS_DISCONNECT_SESSION_FAIL";
        public const string IDS_DISCONNECT_TARGET_FAIL = "IDS_DISCONNECT_TARGET_FAIL";
        public const string IDS_DLG_ERR_DSKMON_INTERVAL_INVALID = "IDS_DLG_ERR_DSKMON_INTERVAL_INVALID";
        public const string IDS_DLG_ERR_DSKMON_INTERVAL_NOENTRY = "IDS_DLG_ERR_DSKMON_INTERVAL_NOENTRY";
        public const string IDS_DLG_ERR_NOTIFY_SETUP = "IDS_DLG_ERR_NOTIFY_SETUP";
        public const string IDS_DLG_ERR_NOTIFY_SMTP = "IDS_DLG_ERR_NOTIFY_SMTP";
        public const string IDS_DLG_ERR_NOTIFY_TEST = "IDS_DLG_ERR_NOTIFY_TEST";
        public const string IDS_DLG_ERR_SNAPNAME_NOENTRY = "IDS_DLG_ERR_SNAPNAME_NOENTRY";
        public const string IDS_DLG_TESTMAIL_OK = "IDS_DLG_TESTMAIL_OK";
        public const string IDS_ERROR_RESIZE_VIRTUAL_DISK = "IDS_ERROR_RESIZE_VIRTUAL_DISK";
        public const string IDS_ERR_EXPAND_OPERATION = "IDS_ERR_EXPAND_OPERATION";
        public const string IDS_ERR_EXPAND_SIZE_EXCEEDED = "IDS_ERR_EXPAND_SIZE_EXCEEDED";
        public const string IDS_ERR_SHRINK_NOT_SUPPORTED = "IDS_ERR_SHRINK_NOT_SUPPORTED";
        public const string IDS_ERR_SHRINK_OPERATION = "IDS_ERR_SHRINK_OPERATION";
        public const string IDS_ERR_SHRINK_SIZE_EXCEEDED = "IDS_ERR_SHRINK_SIZE_EXCEEDED";
        public const string IDS_EXPIRED_LICENSE = "IDS_EXPIRED_LICENSE";
        public const string IDS_FAILED_CHANGE_VOLUME_PATH = "IDS_FAILED_CHANGE_VOLUME_PATH";
        public const string IDS_FCPVDISKINFOONENODE_PAGE_TITLE = "IDS_FCPVDISKINFOONENODE_PAGE_TITLE";
        public const string IDS_FILER_NAME_INCORRECT = "IDS_FILER_NAME_INCORRECT";
        public const string IDS_FILER_NAME_NOT_VALID = "IDS_FILER_NAME_NOT_VALID";
        public const string IDS_FILER_VOLUME_SETTINGS = "IDS_FILER_VOLUME_SETTINGS";
        public const string IDS_FIN_DEDICATED_CONNECT = "IDS_FIN_DEDICATED_CONNECT";
        public const string IDS_FIN_DEDICATED_CREATE = "IDS_FIN_DEDICATED_CREATE";
        public const string IDS_FIN_EXPAND_DISK = "IDS_FIN_EXPAND_DISK";
        public const string IDS_FIN_SHARED_MSCS_NORMAL = "IDS_FIN_SHARED_MSCS_NORMAL";
        public const string IDS_FIN_SHARED_MSCS_SOLITARY_NON_OWNER_NODE = "IDS_FIN_SHARED_MSCS_SOLITARY_NON_OWNER_NODE";
        public const string IDS_FIN_SHARED_NO_MSCS = "IDS_FIN_SHARED_NO_MSCS";
        public const string IDS_FIN_SHARED_NO_MSCS_SOLITARY_NON_OWNER_NODE = "IDS_FIN_SHARED_NO_MSCS_SOLITARY_NON_OWNER_NODE";
        /// <summary>
        /// Passed to ConstructErrorString with the detail "Access is denied.", a key returns its
        /// looked-up text, a line break and that detail; a null or empty detail returns the text
        /// alone.
        /// </summary>
        public const string IDS_GENERIC_ERROR = "IDS_GENERIC_ERROR";
        public const string IDS_INCORRECT_DATA_PREFERRED_IP = "IDS_INCORRECT_DATA_PREFERRED_IP";
        public const string IDS_INCORRECT_RATE_OF_CHANGE = "IDS_INCORRECT_RATE_OF_CHANGE";
        public const string IDS_INCORRECT_RESERVE_AVAIL_PERCENT = "IDS_INCORRECT_RESERVE_AVAIL_PERCENT";
        /// <summary>
        /// The keys are in ordinal order of their names, which puts shared prefixes such as
        /// IDS_INITIATORS and IDS_INITIATORS_NO_MIXED_TYPE side by side; a new key placed by the
        /// same order is easy to find.
        /// </summary>
        public const string IDS_INITIATORS = "IDS_INITIATORS";
        public const string IDS_INITIATORS_NO_MIXED_TYPE = "IDS_INITIATORS_NO_MIXED_TYPE";
        public const string IDS_IP_ADDRESS_INCORRECT = "IDS_IP_ADDRESS_INCORRECT";
        public const string IDS_LPSM_MODULE = "IDS_LPSM_MODULE";
        public const string IDS_LUN_CONNECT_SELECT_VOLUME_QTREE_LOCATION = "IDS_LUN_CONNECT_SELECT_VOLUME_QTREE_LOCATION";
        public const string IDS_LUN_CREATE_SELECT_VOLUME_QTREE_LOCATION = "IDS_LUN_CREATE_SELECT_VOLUME_QTREE_LOCATION";
        public const string IDS_LUN_NAME_NOT_VALID = "IDS_LUN_NAME_NOT_VALID";
        public const string IDS_LUN_PATH_NOT_VALID = "IDS_LUN_PATH_NOT_VALID";
        public const string IDS_NO_ISCSI_ADAPTERS = "IDS_NO_ISCSI_ADAPTERS";
        public const string IDS_NO_ISCSI_CONNECTIONS = "IDS_NO_ISCSI_CONNECTIONS";
        /// <summary>
        /// Shown by PortsManagementPage under GlobalConstants.InitiatorsCaption when a second
        /// initiator is ticked on a node whose buffer entry reports no MPIO, guest OS or ESX; the
        /// tick is then cancelled.
        /// </summary>
        public const string IDS_NO_MPIO = "IDS_NO_MPIO";
        public const string IDS_NO_TARGETS = "IDS_NO_TARGETS";
        public const string IDS_NO_TARGET_NAME = "IDS_NO_TARGET_NAME";
        public const string IDS_PORTS_VLD = "IDS_PORTS_VLD";
        public const string IDS_PROG_VLD_SNAPCREATE = "IDS_PROG_VLD_SNAPCREATE";
        public const string IDS_RECONNET_MS_ISCSI_TARGET = "IDS_RECONNET_MS_ISCSI_TARGET";
        public const string IDS_RENAME_SNAP = "IDS_RENAME_SNAP";
        public const string IDS_SAN_BOOT_LUN_SNAPSHOT = "IDS_SAN_BOOT_LUN_SNAPSHOT";
        public const string IDS_SHARED_VD_EXPAND_CONFIRM = "IDS_SHARED_VD_EXPAND_CONFIRM";
        public const string IDS_SNAPCREATE_SUCCESS = "IDS_SNAPCREATE_SUCCESS";
        public const string IDS_SNAPNAME_ERROR = "IDS_SNAPNAME_ERROR";
        public const string IDS_SNAPNAME_PERIOD = "IDS_SNAPNAME_PERIOD";
        public const string IDS_SNAPNAME_SPACE = "IDS_SNAPNAME_SPACE";
        /// <summary>
        /// Const members are static, so these are read through the type, as
        /// MessageConstants.IDS_NO_MPIO, without an instance of the class.
        /// </summary>
        public const string IDS_SPACERECLAIMER_ABORT = "IDS_SPACERECLAIMER_ABORT";
        public const string IDS_SPACERECLAIMER_PROGRESS = "IDS_SPACERECLAIMER_PROGRESS";
        public const string IDS_UNICODESETTINGS_PAGE_SUBTITLE = "IDS_UNICODESETTINGS_PAGE_SUBTITLE";
        /// <summary>
        /// Sixty-six keys in all, one per line from IDS_DATA_UNIT_GB to here; the class holds
        /// nothing else.
        /// </summary>
        public const string IDS_UNICODESETTINGS_PAGE_TITLE = "IDS_UNICODESETTINGS_PAGE_TITLE";
    }
}
