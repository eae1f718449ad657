/*
 * Holds the small shared types of the snap-in. Three event-argument classes carry data out of UI
 * events: a shell item ID list, an MMC site object, or text that failed validation. Several static
 * classes hold display captions, help topic page names and size limits; most captions are looked
 * up through SDResourceAccessor.GetString once, when each class is first used. The remaining
 * helpers map partition-style and snapshot-type enums to display text and hold lists of paths to
 * add or remove. SDOperationProgress keeps a per-machine list of progress messages under a lock on
 * itself and, for space-reclaim operations, turns the latest message into a numeric progress
 * value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using SDManagedInterfaces;
using SDManagedAdaptor;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Owns the shell item ID list it is given. Read CurSelFolderPath or use CurSelFolderPidl
    /// before calling Dispose, because Dispose frees that memory and both properties then refer to
    /// freed memory.
    /// </summary>
    public class FolderSelChangedEventArgs : EventArgs, IDisposable
    {
        /// <summary>
        /// Use this when getting the path at the time of event.
        /// </summary>
        private IntPtr pidlNewSelect;

        /// <summary>
        /// Stores the pointer as given without copying it, so from here on this object is
        /// responsible for freeing it.
        /// </summary>
        internal FolderSelChangedEventArgs(IntPtr pidlNewSelect)
        {
            this.pidlNewSelect = pidlNewSelect;
        }

        /// <summary>
        /// Returns the same raw pointer held by this object, so it stays usable only until Dispose
        /// is called.
        /// </summary>
        public IntPtr CurSelFolderPidl
        {
            get
            {
                return pidlNewSelect;
            }
        }

        public String CurSelFolderPath
        {
            get
            {
                // SHGetPathFromIDList writes into a caller-supplied buffer of at least MAX_PATH
                // (260) characters, so the builder is created with that capacity.
                StringBuilder szNewSelect = new StringBuilder(260);
                // The call's success result is ignored, so the returned string is whatever the
                // buffer holds afterwards.
                SMShellMethods.SHGetPathFromIDList(pidlNewSelect, szNewSelect);
                return szNewSelect.ToString();
            }
        }

        #region Public Members: IDisposable
        /// <summary>
        /// Frees the ID list passed to the constructor.
        /// </summary>
        public void Dispose()
        {
            SMShellMethods.SHMemFree(pidlNewSelect);
        }
        #endregion
    }

    /// <summary>
    /// Passes the site object along unchanged as a plain Object; this class neither casts nor
    /// releases it.
    /// </summary>
    public class IUnknownObtainedEventArgs : EventArgs
    {
        /// <summary>
        /// Obtained IUnknown for the MMC scope node
        /// </summary>
        private Object siteUnknown;

        internal IUnknownObtainedEventArgs(Object siteUnknown)
        {
            this.siteUnknown = siteUnknown;
        }

        public Object SiteUnknown
        {
            get
            {
                return siteUnknown;
            }
        }
    }

    /// <summary>
    /// Unlike the other argument classes this one does not derive from EventArgs. A handler may set
    /// DismissDialog, and the code that raised the event reads it back afterwards.
    /// </summary>
    public class ValidateFailedEventArgs
    {
        /// <summary>
        /// Invalid string for which validate failed
        /// </summary>
        private string invalidText;

        /// <summary>
        /// whether dismiss the dialog upon failure
        /// if false, user remains in the current dialog
        /// default is false.
        /// </summary>
        private bool dismissDialog;

        internal ValidateFailedEventArgs(string invalidText)
        {
            this.invalidText = invalidText;
        }

        public string InvalidText
        {
            get
            {
                return invalidText;
            }
        }

        /// <summary>
        /// Left at the bool default of false unless a handler sets it, which keeps the user in the
        /// current dialog.
        /// </summary>
        public bool DismissDialog
        {
            get
            {
                return dismissDialog;
            }
            set
            {
                dismissDialog = value;
            }
        }
    }

    /// <summary>
    /// Contains Help related constants
    /// </summary>
    public static class HelpConstants
    {
        /// <summary>
        /// Builds the help file path from the folder of the running assembly: for an assembly at
        /// C:\App\snapin.dll the result is C:\App\snapdrive.chm. The backslash is joined by plain
        /// concatenation, and the method does not check whether the file exists.
        /// </summary>
        public static string GetHelpPathName()
        {
            String sModulePath;
            sModulePath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            sModulePath = System.IO.Path.GetDirectoryName(sModulePath);
            sModulePath = sModulePath + "\\snapdrive.chm";
            return sModulePath;
        }
        /// <summary>
        /// Each topic field names a page inside the help file. Some pairs point to the same page:
        /// main and storage management, iSCSI base and manage iSCSI, and create and base disk
        /// topics. These are public static fields that are not readonly, so any code can reassign
        /// them.
        /// </summary>
        public static string IDS_MAIN_TOPIC = "GUID-D786F572-00D6-4360-A1E6-BE4B50E1D5AD.html";
        public static string IDS_STORAGE_SYSTEM_MGMT = "GUID-D786F572-00D6-4360-A1E6-BE4B50E1D5AD.html";
        public static string IDS_LICENSABLE_MODULES_TOPIC = "GUID-FB375581-4B22-4E10-9300-818D407D0A7E.html";
        public static string IDS_ISCSI_CONFIG_TOPIC = "GUID-ECD658E3-A29B-4287-98DC-F38956416406.html";
        public static string IDS_MULTI_SNAPDRIVES_TOPIC = "GUID-C21B4C3E-DC55-46BF-9A8A-892F8E497001.html";
        public static string IDS_INITIATOR_MGMNT_TOPIC = "GUID-14339A27-A349-4A6E-937F-ABF1F6142FAB.html";
        public static string IDS_NOTIFICATION_VLD_TOPIC = "GUID-9067CCF4-0B40-4540-A64E-D05810CA8ABB.html";
        public static string IDS_ISCSI_BASE_TOPIC = "GUID-6A65F346-1B0A-44CB-B004-8AA22B639B5A.html";
        public static string IDS_MANAGE_ISCSI_TOPIC = "GUID-6A65F346-1B0A-44CB-B004-8AA22B639B5A.html";
        public static string IDS_CREATE_VLD_TOPIC = "GUID-44F53AFF-7F2B-4060-8DE7-0A0A81E99BE7.html";
        public static string IDS_VLD_BASE_TOPIC = "GUID-44F53AFF-7F2B-4060-8DE7-0A0A81E99BE7.html";
        public static string IDS_CONNECT_VLD_TOPIC = "GUID-1FC3C6CB-6865-412C-B119-3C73CB1729D5.html";
        public static string IDS_DISCONNECT_VLD_TOPIC = "GUID-585EC88E-7112-4DF2-BF50-947FEF486DA2.html";
        public static string IDS_FORCEDISCONNECT_VLD_TOPIC = "GUID-92100CD0-DBC3-497E-A001-2648268DF5AB.html";
        public static string IDS_DELETE_VLD_TOPIC = "GUID-6921A836-43F6-4D98-AAA2-FD925E78A93F.html";
        public static string IDS_EXPAND_VLD_TOPIC = "GUID-E25EE81A-5250-415A-B68E-DEF98EECF388.html";
        public static string IDS_SNAPSHOT_BASE_TOPIC = "GUID-BE5C2048-A523-449E-A45E-44443772D312.html";
        public static string IDS_CREATE_VLD_SNAP_TOPIC = "GUID-A8B3A278-F801-4129-8777-9E0F36D020EA.html";
        public static string IDS_RESTORE_VLD_SNAP_TOPIC = "GUID-F4EDB5D2-7E4D-4AC8-9ADE-0559A52A3B3C.html";
        public static string IDS_DELETE_VLD_SNAP_TOPIC = "GUID-ED78F321-3FE5-4278-A19B-519AC9979167.html";
    }

    /// <summary>
    /// Labels for disk properties. Resource-backed values are read once at type initialization, so
    /// a later change of UI culture does not change them.
    /// </summary>
    public static class VirtualDiskConstants
    {
        public static string VolumeMountPoint = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_MOUNTPO_348");
        public static string DriveLetter = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DRIVELE_426");
        public static string FilerName = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_DISKPROP_STORAGE_242");
        public static string FilerDiskPath = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_LUNPATH_427");
        public static string DiskSize = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_LUNSIZE_349");
        public static string VolumeName = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_VOLUMEN_341");
        public static string BackedBySnapPath = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_BACKEDB_58");
        /// <summary>
        /// Unlike most neighbours this value, like CSVDisk, CSVReparsePoint, PartitionType,
        /// DiskSignature and SpaceReservation, is a fixed literal and is not localized.
        /// </summary>
        public static string SnapMirrorStatus = "SnapMirror";
        public static string DiskType = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKTYP_114");
        public static string CSVDisk = "CSV Disk";
        public static string CSVReparsePoint = "CSV Reparse Point";
        public static string DiskSerialNo = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKSER_106");
        public static string RestoreStatus = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_RESTORE_345");
        public static string OperationStatus = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_OPERATI_428");
        public static string LunDescription = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DESCRIP_355");
        public static string PartitionType = "PartitionType";
        public static string DiskSignature = "DiskSignature";
        public static string RefreshString = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_REFRESH_429");
        public static string LastModifiedTimeString = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_LASTLUN_430");
        public static string SpaceReservation = "SpaceReservation";
        public static string HyperVPassthrough = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_HYPERVP_431");
        public static string HyperVVHDPresent = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_HYPERVV_432");
        public static string RDMfileName = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_RDMFILE_346");
        public static string DataStoreName = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DATASTO_433");
        public static string VMDKfileName = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_VMDKFILE");
    }

    /// <summary>
    /// Captions for action menu items, all resolved once from resources when the class is first
    /// used.
    /// </summary>
    public static class ActionItemConstants
    {
        public static string actionStartSpaceReclaimer = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_STARTSP_434");
        public static string actionStopSpaceReclaimer = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_STOPSPA_435");
        public static string actionAddRemoveInitiator = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_ADDREMO_436");
        /// <summary>
        /// The appended "..." sets this caption apart from the plain resource text.
        /// </summary>
        public static string actionChangeDriveLetterAndPath = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CHANGEDR_CHANGED_502")+"...";
        public static string actionUpdateSnapMirror = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_UPDATES_450");
        public static string actionSnapVaultUpdate = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_SNAPVAU_451");
        public static string actionDisconnectDisk = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISCONN_438");
        public static string actionDeleteDisk = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DELETED_439");
        public static string actionExpandDisk = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_EXPAND_440");
        public static string actionShrinkDisk = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_SHRINK_558");
        public static string actionCreateSnapshot = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_CREATES_441");
        public static string actionForceDisconnectDisk = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_FORCEDI_442");
        public static string actionRestoreSnapshot = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_RESTORE_443");
        public static string actionRenameSnapshot = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_RENAME_444");
        public static string actionDeleteSnapshot = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DELETE_445");
        public static string actionConnectSnapshot = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_CONNECT_446");
        public static string actionDisconnectSession = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_ISCSICON_DISCONN_94");
        public static string actionDisconnectTarget = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_ISCSICON_DISCONN_95");
        public static string actionManageServer = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_ADDSNAP_448");
        public static string actionUnmanageServer = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_REMOVES_449");
        public static string actionUnmanageStorageSystem = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_REMOVES_447");
        public static string actionManageStorageSystem = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CONNECTI_ADDSTOR_40");
    }

    /// <summary>
    /// Pairs a display node name with a VDPathsParam. The constructor sets both again, so a new
    /// instance always starts with an empty name and a fresh VDPathsParam.
    /// </summary>
    public class VDPathsNodeParam
    {
        public string szNodeName = "";
        public VDPathsParam PathsParam;

        public VDPathsNodeParam()
        {
            szNodeName = "";
            PathsParam = new SDManagedInterfaces.VDPathsParam();
        }
    }

    /// <summary>
    /// The two count fields are separate from the list lengths; this class does not keep
    /// dwAddPathsCount or dwRemovePathsCount in step with the lists, so whoever fills the lists
    /// must set the counts too.
    /// </summary>
    internal class VDPathManagement
    {
         public List<VDPathsNodeParam> AddPathNodeParams;
         public uint dwAddPathsCount;

        public uint dwRemovePathsCount;
        public List<VDPathsNodeParam> RemovePathNodeParams;

        public VDPathManagement()
        {
            AddPathNodeParams = new List<VDPathsNodeParam>();
            RemovePathNodeParams = new List<VDPathsNodeParam>();
        }
    }

    public static class DiskPartitionType
    {
        public static string MBRPartition = "MBR";
        public static string GPTPartition = "GPT";
        public static string RAWPartition = "RAW";
        public static string UnknownPartition = "Unknown";

        /// <summary>
        /// Starts from a localized "unknown" text, not the UnknownPartition literal, and replaces
        /// it only for the three known styles. For example, LPS_GPT returns "GPT", and any other
        /// value returns the localized text.
        /// </summary>
        public static string ToString(M_ELUNPartitionStyle type)
        {
            string typeName = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEIS_UNKNOWN_485");
            if (type == M_ELUNPartitionStyle.LPS_GPT)
                typeName = DiskPartitionType.GPTPartition;
            else if (type == M_ELUNPartitionStyle.LPS_MBR)
                typeName = DiskPartitionType.MBRPartition;
            else if (type == M_ELUNPartitionStyle.LPS_RAW)
                typeName = DiskPartitionType.RAWPartition;
            return typeName;
        }
    }

    /// <summary>
    /// Contains snapshot related properties stuff
    /// </summary>
    /// 
    public static class SnapShotConstants
    {
        /// <summary>
        /// Properties of Snapshot
        /// </summary>
        /// 
        public static string DiskSnapShotName = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_SNAPSHO_452");
        /// <summary>
        /// OperationStatus below reads the same resource key as
        /// VirtualDiskConstants.OperationStatus, so both show identical text.
        /// </summary>
        public static string PercentageUsed = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_PERCENT_453");
        public static string PercentageTotal = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_PERCENT_454");
        public static string Created = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_CREATED_77");
        public static string SnapshotStatus = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_SNAPSHO_455");
        public static string OperationStatus = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_OPERATI_428");
    }

    /// <summary>
    /// Public static ints that are not readonly, so callers read them as limits and nothing here
    /// stops them from being changed.
    /// </summary>
    public static class OperationCountMaximum
    {
        public static int MAX_OPERATIONS_FOR_CONNECT = 11;
        public static int MAX_OPERATIONS_FOR_CREATE = 12;
        public static int MAX_OPERATIONS_FOR_DELETE = 6;
        public static int MAX_OPERATIONS_FOR_DISCONNECT = 5;
        public static int MAX_OPERATIONS_FOR_FORCE_DISCONNECT = 5;
        public static int MAX_OPERATIONS_FOR_EXPAND = 5;
        public static int MAX_OPERATIONS_FOR_SNAP_RESTORE = 6;
        public static int MAX_OPERATIONS_FOR_SNAP_CREATE = 6;
        public static int MAX_OPERATIONS_FOR_SNAP_CONNECT = 6;
    }


    class SnapShotStatus
    {
        /// <summary>
        /// Every branch assigns a resource string, so the empty initial value is never returned.
        /// The default case reuses the Inappropriate text, so any enum value not listed is shown
        /// the same way as ESnapShotType_Inappropriate.
        /// </summary>
        public static string GetSnapShotStatus(M_ESnapShotType eTypeOfSnapShot)
        {
            string OperationStatus = "";
            switch (eTypeOfSnapShot)
            {
                case M_ESnapShotType.ESnapShotType_Inconsistant:
                    OperationStatus = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_INCONSI_329");
                    break;
                case M_ESnapShotType.ESnapShotType_Consistent:
                    OperationStatus = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_CONSIST_330");
                    break;
                case M_ESnapShotType.ESnapShotType_VLD_Inconsistant:
                    OperationStatus = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_VLDTYPE_331");
                    break;
                case M_ESnapShotType.ESnapShotType_VLD_Crash_Consistant:
                    OperationStatus = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_VLDTYPE_332");
                    break;
                case M_ESnapShotType.ESnapShotType_Virtual:
                    OperationStatus = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_VIRTUAL_333");
                    break;
                case M_ESnapShotType.ESnapShotType_Inappropriate:
                    OperationStatus = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_INAPPRO_334");
                    break;
                default:
                    OperationStatus = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_INAPPRO_334");
                    break;
            }
            return OperationStatus;
        }
    }

    /// <summary>
    /// Size limits here share one unit. The note on MAX_SIZE_MBR_EXTEND shows 2097152 stands for 2
    /// TB, that is 2 × 1024 × 1024 MB, so sizes are in megabytes.
    /// </summary>
    public class GlobalConstants
    {
        public static string InitiatorsCaption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_INITIAT_456");
        public static string SnapDriveCaption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_SNAPDRI_460");
        public static string DiskCaption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_CREATEDI_DISKS_105");
        public static string SnapshotCaption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_SNAPSHO_457");
        public static string iSCSICaption = SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_ISCSIMA_459");
        public static string SkinNameNSnapIn = "iMaginary";
        public static int MAX_INITIATOR_NAME = 128;
        public static int SPACE_RECLAIMER_MAX_TIMEOUT_VAL = 10080;
        public static string VOL_IDENTIFIER = "vol/";
        public static string VOL_DELIMITER = "/";
        public static string SNAPSHOTPATHUNIX = ".snapshot/";
        public static UInt64 MIN_SIZE_GPT_STYLE_DISK = 64;
        public static UInt64 MIN_SIZE_MBR_STYLE_DISK = 32;
        public static UInt64 MAX_SIZE_MBR = 2088928;
        public static UInt64 MAX_SIZE_MBR_EXTEND = 2097152;     //2 TB;
        public static UInt64 MAX_SIZE_GPT = 16742279;
        public static UInt64 MAX_SIZE_GPT_EXTEND = 16742297;
        /// <summary>
        /// 1048576 * 16 = 16777216, which in the megabyte unit shown above is 16 TB.
        /// </summary>
        public static UInt64 MAX_SIZE_GPT_FOR_TB = 1048576 * 16; 
    }

    /// <summary>
    /// A mutable record: AddOperationProgressMessage may overwrite sMessage on an existing entry
    /// instead of adding a new one.
    /// </summary>
    public class SDOperationData
    {
        public string sMessage;
        public SDOperationStatus progress;

        public SDOperationData(string sMessage, SDOperationStatus progress)
        {
            this.sMessage = sMessage;
            this.progress = progress;
        }
    }

    /// <summary>
    /// Tracks one operation, sdoperation, for a host, and maps each machine name to the ordered
    /// messages received for it. Writes go through AddOperationProgressMessage under a lock on this
    /// instance, so any reader of machineOperationMap must take the same lock to see a consistent
    /// list.
    /// </summary>
    public class SDOperationProgress
    {
        public SDOperation sdoperation;
        
        public string sHostName;

        //key : machine name : this will contain all operations in progress for particular machine
        //value : List of Operations in Progress
        public Dictionary<string, List<SDOperationData>> machineOperationMap = new Dictionary<string, List<SDOperationData>>();

        public SDOperationProgress(string sHostName, SDOperation operation)
        {
            this.sHostName = sHostName;
            this.sdoperation = operation;
        }

        /// <summary>
        /// Finds the machine's list, then either updates it in place, appends to it, or creates it,
        /// depending on whether the machine is already known and on the operation type.
        /// </summary>
        public void AddOperationProgressMessage(string szMachineName, SDOperationData data)
        {
            // Messages may arrive from several threads; locking on this instance serializes the
            // lookup and the update, so two first messages for the same machine cannot both create
            // a list.
            lock (this)
            {
                List<SDOperationData> list = null;
                bool bMachineEntryExists = false;

                // A linear scan with string ==, which is an ordinal, case-sensitive match, the
                // same comparison the dictionary's default comparer uses for a direct lookup.
                foreach (var entry in machineOperationMap)
                {
                    if (entry.Key == szMachineName)
                    {
                        list = entry.Value;
                        bMachineEntryExists = true;
                        break;
                    }
                }

                //operation in progress for this machine already exists
                if (bMachineEntryExists)
                {
                    // For space reclaim the message must be the decimal text of a progress value,
                    // for example "42" sets dwProgress to 42. Non-numeric text makes
                    // Convert.ToUInt32 throw FormatException, and negative or too-large text
                    // throws OverflowException. The exception leaves through the lock statement,
                    // which still releases the lock.
                    if (this.sdoperation is SpaceReclaimOperation)
                    {
                        SpaceReclaimOperation reclaimOperation = (SpaceReclaimOperation)this.sdoperation;
                        // Because a new list starts with exactly one entry, this branch normally
                        // overwrites that single entry, so the list holds only the latest progress
                        // text. Note that sMessage is already replaced before the conversion,
                        // which can throw.
                        if (list.Count == 1)
                        {
                            list[0].sMessage = data.sMessage;
                            reclaimOperation.dwProgress = Convert.ToUInt32(data.sMessage);
                        }
                        else
                        {
                            list.Add(data);
                            reclaimOperation.dwProgress = Convert.ToUInt32(data.sMessage);
                        }
                    }
                    else
                    {
                        // For any other operation type every message is appended in arrival order,
                        // so the list grows for the life of the operation.
                        list.Add(data);
                    }
                }
                //new operation for this machine
                else
                {
                    // The first message for a machine only creates its list. For a space-reclaim
                    // operation dwProgress is not set from this first message; only later messages
                    // update it.
                    List<SDOperationData> newlist = new List<SDOperationData>();
                    newlist.Add(data);
                    machineOperationMap[szMachineName] = newlist;
                }
            }
        }
    }
}
