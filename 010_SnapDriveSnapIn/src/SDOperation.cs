/*
 * Tracks running disk and snapshot operations per host so their progress can be looked up and
 * updated. SDOperation and its disk and snapshot subclasses carry an operation's type, status,
 * result and target disk or snapshot, and build a log-style text through ToString.
 * SDOperationProgressHolder keeps one shared list of SDOperationProgress entries, each pairing a
 * host name with an operation. Callers add progress messages, swap in newer operation objects,
 * remove finished or failed entries, and look entries up by disk or snapshot, with every holder
 * method locking the holder while it walks the list. SpaceReclaimOperation updates the holder from
 * its own constructor, so creating one can add or remove list entries.
 */
using System;
using System.Collections.Generic;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Holds the process-wide list of operation progress entries. Entries are keyed by host name,
    /// compared without regard to case, plus either the operation type or, for space reclaims, the
    /// disk serial number.
    /// </summary>
    public class SDOperationProgressHolder
    {
        private static SDOperationProgressHolder uniqueInstance;
        
        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static SDOperationProgressHolder GetUniqueInstance()
        {
            if (uniqueInstance == null)
            {
                uniqueInstance = new SDOperationProgressHolder();
            }
            return uniqueInstance;
        }

        /// <summary>
        /// Each entry pairs a host name (sHostName) with its current operation (sdoperation). Add,
        /// update, remove and find calls all search it in list order and act on the first match.
        /// </summary>
        public List<SDOperationProgress> operationProgressList = new List<SDOperationProgress>();

        /// <summary>
        /// Private, so the only instance comes from GetUniqueInstance.
        /// </summary>
        private SDOperationProgressHolder() { }

        /// <summary>
        /// Appends a progress message to the entry for this host and operation, creating the entry
        /// first if none matches. The entry is keyed by server while the message carries
        /// szMachineName, so the two can differ. A new entry is added only when the search finds
        /// nothing, so calls through this method keep one entry per host and type, or per host and
        /// disk serial for space reclaims.
        /// </summary>
        public void AddOperationProgressMessage(string server, SDOperation operation, string szMachineName, SDOperationData data)
        {
            lock (this)
            {
                bool bOperationAlreadyExists = false;
                SDOperationProgress DiskOperProgess = null;
                foreach (SDOperationProgress op in operationProgressList)
                {
                    if (string.Compare(op.sHostName, server, true) == 0)
                    {
                        // Space reclaims on several disks of one host are told apart by disk
                        // serial number rather than by type. For example, reclaims on disks with
                        // serials A and B on host H give two entries, and a second call for serial
                        // A finds the first one. A listed entry that is not a
                        // SpaceReclaimOperation never matches here.
                        if (operation is SpaceReclaimOperation && operation.OperationType == SDOperationType.SpaceReclaimer)
                        {
                            SpaceReclaimOperation newRecOper = (SpaceReclaimOperation)operation;
                            SpaceReclaimOperation oldRecOper = op.sdoperation as SpaceReclaimOperation;
                            if (oldRecOper == null || newRecOper.VirtualDiskInfo.szDiskSerialNum != oldRecOper.VirtualDiskInfo.szDiskSerialNum)
                                continue;
                        }
                        else if (op.sdoperation.OperationType != operation.OperationType)
                            continue;
                        bOperationAlreadyExists = true;
                        DiskOperProgess = op;
                        break;
                    }
                }

                // On a match the message joins the existing entry; otherwise a new entry starts
                // with this operation and this first message.
                if (bOperationAlreadyExists)
                {
                    DiskOperProgess.AddOperationProgressMessage(szMachineName, data);
                }
                else
                {
                    SDOperationProgress opProg = new SDOperationProgress(server, operation);
                    // The message goes in before the entry is listed, so the entry never appears
                    // in the list without its first message.
                    opProg.AddOperationProgressMessage(szMachineName, data);
                    operationProgressList.Add(opProg);
                }
            }
        }

        /// <summary>
        /// Replaces the operation object held by the matching entry, so later reads of that entry
        /// see the new status and result. If no entry matches, nothing is added.
        /// </summary>
        public void UpdateOperation(string server, SDOperation operation)
        {
            lock (this)
            {
                bool bOperationAlreadyExists = false;
                SDOperationProgress DiskOperProgess = null;

                foreach (SDOperationProgress op in operationProgressList)
                {
                    if (string.Compare(op.sHostName, server, true) == 0)
                    {
                        // A SpaceReclaimOperation is matched against listed space reclaims by disk
                        // serial number. This mirrors the matching in AddOperationProgressMessage.
                        if (operation is SpaceReclaimOperation)
                        {
                            SpaceReclaimOperation newRecOper = (SpaceReclaimOperation)operation;
                            SpaceReclaimOperation oldRecOper = op.sdoperation as SpaceReclaimOperation;
                            if (oldRecOper == null || newRecOper.VirtualDiskInfo.szDiskSerialNum != oldRecOper.VirtualDiskInfo.szDiskSerialNum)
                                continue;
                        }
                        else if (op.sdoperation.OperationType != operation.OperationType)
                            continue;

                        bOperationAlreadyExists = true;
                        DiskOperProgess = op;
                        break;
                    }
                }

                if (bOperationAlreadyExists)
                {
                    // The entry keeps its place in the list; only its operation reference changes.
                    DiskOperProgess.sdoperation = operation;
                }
            }
        }

        /// <summary>
        /// Removes the first entry for this host whose operation type equals the given one. For
        /// space reclaims the disk serial must match too, so finishing a reclaim on one disk leaves
        /// reclaims on other disks listed. Nothing happens when no entry matches.
        /// </summary>
        public void RemoveOperationProgress(string server, SDOperation operation)
        {
            lock (this)
            {
                foreach (SDOperationProgress op in operationProgressList)
                {
                    if (string.Compare(op.sHostName, server, true) == 0 && op.sdoperation.OperationType == operation.OperationType)
                    {
                        if (operation is SpaceReclaimOperation && operation.OperationType == SDOperationType.SpaceReclaimer)
                        {
                            SpaceReclaimOperation newRecOper = (SpaceReclaimOperation)operation;
                            SpaceReclaimOperation oldRecOper = (SpaceReclaimOperation)op.sdoperation;
                            if (newRecOper.VirtualDiskInfo.szDiskSerialNum != oldRecOper.VirtualDiskInfo.szDiskSerialNum)
                                continue;
                        }
                        
                        // Removing from a list while a foreach walks it makes the next enumeration
                        // step throw, so the loop breaks right after the removal.
                        operationProgressList.Remove(op);                        
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the first entry for this host whose operation is any DiskOperation and whose
        /// status is OperationFailed. Subclasses such as create, connect and space reclaim count as
        /// DiskOperation. Entries that are still running or that succeeded stay.
        /// </summary>
        public void RemoveDiskOperationProgress(string server)
        {
            lock (this)
            {
                bool bOperationAlreadyExists = false;
                SDOperationProgress DiskOperProgess = null;
                foreach (SDOperationProgress op in operationProgressList)
                {
                    if (string.Compare(op.sHostName, server, true) == 0 && op.sdoperation is DiskOperation && op.sdoperation.OperationStatus == SDOperationStatus.OperationFailed)
                    {
                        bOperationAlreadyExists = true;
                        DiskOperProgess = op;
                        break;
                    }
                }
                // The removal happens after the loop has ended, so the list is not changed while
                // it is being enumerated.
                if (bOperationAlreadyExists && DiskOperProgess != null)
                {
                    operationProgressList.Remove(DiskOperProgess);
                }
            }            
        }

        /// <summary>
        /// Works like RemoveDiskOperationProgress but for any operation kind. Only the first failed
        /// entry for the host is removed, so a host with two failed entries needs two calls.
        /// </summary>
        public void RemoveFailedOperationProgress(string server)
        {
            lock (this)
            {
                bool bOperationAlreadyExists = false;
                SDOperationProgress DiskOperProgess = null;

                foreach (SDOperationProgress op in operationProgressList)
                {
                    if (string.Compare(op.sHostName, server, true) == 0 && op.sdoperation.OperationStatus == SDOperationStatus.OperationFailed)
                    {
                        bOperationAlreadyExists = true;
                        DiskOperProgess = op;
                        break;
                    }
                }
                if (bOperationAlreadyExists && DiskOperProgess != null)
                {
                    operationProgressList.Remove(DiskOperProgess);
                }
            }
        } 

        /// <summary>
        /// Finds the entry for a disk on this host and returns its operation, with the entry itself
        /// in op. Returns null with op null when nothing matches. Entries are checked in list order
        /// and the first match wins.
        /// </summary>
        public DiskOperation FindDiskOperation(string hostname, SDManagedInterfaces.VDInfo info, out SDOperationProgress op)
        {
            lock (this)
            {
                op = null;
                SDOperationProgress currOp = null;
                foreach (SDOperationProgress op_tmp in operationProgressList)
                {
                    if (string.Compare(op_tmp.sHostName, hostname, true) == 0)
                    {
                        currOp = op_tmp;                        
                        // The create and connect checks must come before the general DiskOperation
                        // check because both classes derive from DiskOperation. Their constructors
                        // leave vdInfo null, so they are matched by filer path instead of serial
                        // number, and only while the disk reports bInitialized as false.
                        if (currOp.sdoperation is DiskCreateOperation)
                        {
                            DiskCreateOperation dcop = (DiskCreateOperation)currOp.sdoperation;
                            if (dcop.diskCreateInfo.szFilerBasedPath == info.szFilerDiskPath && !info.bInitialized)
                            {
                                op = currOp;
                                return dcop;
                            }
                        }
                        else if (currOp.sdoperation is DiskConnectOperation)
                        {
                            // The branches are exclusive, so a create or connect entry whose path
                            // does not match is never tried against the serial number.
                            DiskConnectOperation dcop = (DiskConnectOperation)currOp.sdoperation;
                            if (dcop.diskConnectInfo.szFilerBasedPath == info.szFilerDiskPath && !info.bInitialized)
                            {
                                op = currOp;
                                return dcop;
                            }
                        }
                        else if (currOp.sdoperation is DiskOperation)
                        {
                            DiskOperation dop = (DiskOperation)currOp.sdoperation;
                            // Every other DiskOperation, space reclaims and path management
                            // included, matches by disk serial number alone, whatever the disk's
                            // initialized state.
                            if (dop.VirtualDiskInfo.szDiskSerialNum == info.szDiskSerialNum)
                            {
                                op = currOp;
                                return dop;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the snapshot operation entry on this host that matches the given snapshot,
        /// returning the operation and setting op to its entry, or returning null with op null.
        /// Only SnapCreate, SnapRestore and SnapConnect entries are considered; other snapshot
        /// operation types on the host are skipped.
        /// </summary>
        public SnapOperation FindSnapOperation(string hostname, SDManagedInterfaces.SnapSVCStat3 info, out SDOperationProgress op)
        {
            lock (this)
            {
                op = null;
                SDOperationProgress currOp = null;
                foreach (SDOperationProgress op_tmp in operationProgressList)
                {
                    if (string.Compare(op_tmp.sHostName, hostname, true) == 0)
                    {
                        currOp = op_tmp;

                        if (currOp.sdoperation is SnapOperation)
                        {
                            SnapOperation sop = (SnapOperation)currOp.sdoperation;
                            if (sop.OperationType == SDOperationType.SnapCreate)
                            {
                                // A null info matches the first SnapCreate entry for the host
                                // whatever its snapshot name. Restore and connect entries need
                                // info to compare names, so a null info passes them over.
                                if (info == null)
                                {
                                    op = currOp;
                                    return sop;
                                }
                                else if (sop.SnapName == info.snapName)
                                {
                                    op = currOp;
                                    return sop;
                                }
                            }
                            else if (sop.OperationType == SDOperationType.SnapRestore ||
                                sop.OperationType == SDOperationType.SnapConnect)
                            {
                                // Snapshot names are compared with ordinal equality, so case must
                                // match exactly, unlike host names.
                                if (info != null && sop.SnapName == info.snapName)
                                {
                                    op = currOp;
                                    return sop;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Base for all tracked operations. It holds the type, the status, the machine the operation
    /// runs on, its result, and a step count kept against a maximum taken from the type.
    /// </summary>
    public class SDOperation
    {
        /// <summary>
        /// _type is public and also settable through OperationType. Changing it after construction
        /// does not recompute the maximum taken in the constructor.
        /// </summary>
        public SDOperationType _type;
        protected SDOperationStatus _status;
        protected string sMachineName;
        /// <summary>
        /// _result starts null, and the subclasses' ToString prints result text only once it is
        /// set.
        /// </summary>
        protected SDManagedInterfaces.SDResult _result;

        private int iOperationCountMax;
        private int iOperationsCount;

        public int OperationCountMax
        {
            get { return iOperationCountMax; }
        }

        public int OperationsCount
        {
            get { return iOperationsCount; }
        }

        public string MachineName
        {
            get { return sMachineName; }
        }

        /// <summary>
        /// The base operation has no text of its own; DiskOperation and SnapOperation override this
        /// with their log lines.
        /// </summary>
        public override string ToString()
        {
            string toStr = "";
            return toStr;
        }

        public SDOperation(SDOperationType type, SDOperationStatus status, string sMachineName)
        {
            _type = type;
            _status = status;
            this.sMachineName = sMachineName;
            _result = null;
            // The maximum is looked up from the type once here, so it reflects the type passed to
            // the constructor.
            iOperationCountMax = GetOperationCountMax();
            iOperationsCount = 0;
        }

        private void IncrementOperationCountMax()
        {
            iOperationCountMax++;
        }

        private void IncrementOperationCount()
        {
            iOperationsCount++;
        }

        /// <summary>
        /// Counts one more step, and when the count catches up with a positive maximum, raises the
        /// maximum by one so the count stays below it. With a maximum of 3, calls one and two give
        /// counts 1 and 2; call three gives 3, the maximum becomes 4, and from then on each call
        /// raises both. A maximum of 0 is never raised.
        /// </summary>
        public void ReEvaluateOperationCount()
        {
            IncrementOperationCount();
            if (iOperationsCount > 0 && iOperationCountMax > 0 && iOperationsCount == iOperationCountMax)
            {
                IncrementOperationCountMax();
            }
        }

        /// <summary>
        /// Types with no case here, such as expand, shrink, space reclaim and path management, get
        /// 0.
        /// </summary>
        private int GetOperationCountMax()
        {
            int iRet = 0;
            switch (_type)
            {
                case SDOperationType.DiskCreate:
                    iRet = OperationCountMaximum.MAX_OPERATIONS_FOR_CREATE;
                    break;
                case SDOperationType.DiskConnect:
                    iRet = OperationCountMaximum.MAX_OPERATIONS_FOR_CONNECT;
                    break;
                case SDOperationType.DiskDelete:
                    iRet = OperationCountMaximum.MAX_OPERATIONS_FOR_DELETE;
                    break;
                case SDOperationType.DiskDisconnect:
                    iRet = OperationCountMaximum.MAX_OPERATIONS_FOR_DISCONNECT;
                    break;
                case SDOperationType.DiskForceDisconnect:
                    iRet = OperationCountMaximum.MAX_OPERATIONS_FOR_FORCE_DISCONNECT;
                    break;
                case SDOperationType.SnapRestore:
                    iRet = OperationCountMaximum.MAX_OPERATIONS_FOR_SNAP_RESTORE;
                    break;
                case SDOperationType.SnapCreate:
                    iRet = OperationCountMaximum.MAX_OPERATIONS_FOR_SNAP_CREATE;
                    break;
                case SDOperationType.SnapConnect:
                    iRet = OperationCountMaximum.MAX_OPERATIONS_FOR_SNAP_CONNECT;
                    break;
                default:
                    iRet = 0;
                    break;
            }
            return iRet;
        }

        public SDOperationType OperationType
        {
            get { return _type; }
            set { _type = value; }
        }

        public SDOperationStatus OperationStatus
        {
            get { return _status; }
            set { _status = value; }
        }

        public SDManagedInterfaces.SDResult OperationResult
        {
            get { return _result; }
            set { _result = value; }
        }
    }

    /// <summary>
    /// Operation on one virtual disk, identified through vdInfo. Holder lookups match most of these
    /// by vdInfo's disk serial number.
    /// </summary>
    public class DiskOperation : SDOperation
    {
        public SDManagedInterfaces.VDInfo vdInfo;
        public DiskOperation(SDOperationType type, SDOperationStatus status, SDManagedInterfaces.VDInfo info, string sMachineName)
            : base(type, status, sMachineName)
        {
            vdInfo = info;
        }

        /// <summary>
        /// Shorter form that starts the operation as not started.
        /// </summary>
        public DiskOperation(SDOperationType type, SDManagedInterfaces.VDInfo info, string sMachineName)
            : base(type, SDOperationStatus.OperationNotStarted, sMachineName)
        {
            vdInfo = info;
        }

        /// <summary>
        /// Builds a log entry from a start banner, a localized phrase for the operation type, the
        /// localized server phrase with the machine name, and, once finished, a result line. Types
        /// with no branch here, such as space reclaim and path management, get no type phrase.
        /// </summary>
        public override string ToString()
        {
            string toStr = "-------------------------  SnapDrive Operation Start ---------------------------------\n";
            if (OperationType == SDOperationType.DiskDisconnect)
            {
                toStr = toStr + SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKDIS_100");
            }
            else if (OperationType == SDOperationType.DiskDelete)
            {
                toStr = toStr + SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKDEL_98");
            }
            else if (OperationType == SDOperationType.DiskExpand)
            {
                toStr = toStr + SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKEXP_101");
            }
            else if (OperationType == SDOperationType.DiskShrink)
            {
                toStr = toStr + SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKSHRINK_559");
            }
            else if (OperationType == SDOperationType.DiskForceDisconnect)
            {
                toStr = toStr + SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKFOR_102");
            }
            else if (OperationType == SDOperationType.DiskCreate)
            {
                toStr = toStr + SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKCRE_97");
            }
            else if (OperationType == SDOperationType.DiskConnect)
            {
                toStr = toStr + SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKCON_96");
            }

            toStr = toStr + SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_ONSERVE_335") + sMachineName;

            // Result text is added only when a result exists and the status is success or failed.
            // The wording then follows OperationResult.Failed() rather than the status.
            if (OperationResult != null && (OperationStatus == SDOperationStatus.OperationSuccess || OperationStatus == SDOperationStatus.OperationFailed))
            {
                if (OperationResult.Failed())
                {
                    toStr = toStr + " failed for reason \n" + OperationResult._message;
                }
                else
                {
                    toStr = toStr + " finished sucessfully \n" + OperationResult._message;
                }
            }

            return toStr;
        }

        public SDManagedInterfaces.VDInfo VirtualDiskInfo
        {
            get { return vdInfo; }
            set { vdInfo = value; }
        }
    }
    /// <summary>
    /// Tracks space reclamation on one disk, with dwProgress as its progress value and bAborted as
    /// its abort flag. Constructing one with a success or progress status changes the shared
    /// holder.
    /// </summary>
    public class SpaceReclaimOperation : DiskOperation
    {
        public UInt32 dwProgress;
        public bool bAborted;

        public SpaceReclaimOperation(SDOperationStatus status, SDManagedInterfaces.VDInfo info, string sMachineName, UInt32 dwProgress, bool bAborted)
            : base(SDOperationType.SpaceReclaimer, status, info, sMachineName)
        {
            this.dwProgress = dwProgress;
            this.bAborted = bAborted;
            // By this point the base constructors and the field assignments have run, and the
            // holder reads VirtualDiskInfo to match by serial number. A success status removes the
            // entry for this host and disk serial. A progress status adds dwProgress as text to
            // that entry, creating the entry if needed. Any other status leaves the holder
            // unchanged. sMachineName serves as both the server key and the message machine name.
            if (status == SDOperationStatus.OperationSuccess)
            {
                SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(sMachineName, this);
            }
            else if (status == SDOperationStatus.OperationProgress)
            {
                SDOperationProgressHolder.GetUniqueInstance().AddOperationProgressMessage(sMachineName, this, sMachineName, new SDOperationData(dwProgress.ToString(), SDOperationStatus.OperationProgress));
            }
        }
    }

    /// <summary>
    /// Disk creation starts with vdInfo null, and FindDiskOperation reads diskCreateInfo's filer
    /// path instead. That info must therefore be set through the property before a lookup reaches
    /// this entry.
    /// </summary>
    public class DiskCreateOperation : DiskOperation
    {
        protected DiskCreateInfo diskcreateInfo;

        public DiskCreateOperation(string szMachineName)
            : base(SDOperationType.DiskCreate, SDOperationStatus.OperationNotStarted, null, szMachineName)
        {
            diskcreateInfo = null;
        }

        public DiskCreateInfo diskCreateInfo
        {
            get { return diskcreateInfo; }
            set { diskcreateInfo = value; }
        }

    }

    /// <summary>
    /// Disk connection starts with vdInfo null, and FindDiskOperation reads diskConnectInfo's filer
    /// path instead. That info must therefore be set through the property before a lookup reaches
    /// this entry.
    /// </summary>
    public class DiskConnectOperation : DiskOperation
    {
        protected DiskConnectInfo diskconnectInfo;

        public DiskConnectOperation(string szMachineName)
            : base(SDOperationType.DiskConnect, SDOperationStatus.OperationNotStarted, null, szMachineName)
        {
            diskconnectInfo = null;
        }

        public DiskConnectInfo diskConnectInfo
        {
            get { return diskconnectInfo; }
            set { diskconnectInfo = value; }
        }
    }

    /// <summary>
    /// Disk operation for path management. The constructor leaves PathNodeParam and
    /// ePathManagementOperation at their default values.
    /// </summary>
    public class PathManagementOperation : DiskOperation
    {
        public VDPathsNodeParam PathNodeParam;
        public EPATHMANAGEMENTOPERATION ePathManagementOperation;
        public PathManagementOperation(SDManagedInterfaces.VDInfo info, string szMachineName)
            : base(SDOperationType.PathManagement, SDOperationStatus.OperationNotStarted, info, szMachineName)
        {
        }
    }

    /// <summary>
    /// Operation on a snapshot of a virtual disk. FindSnapOperation matches these by SnapName.
    /// </summary>
    public class SnapOperation : SDOperation
    {
        private SDManagedInterfaces.VDInfo vdInfo;
        private string snapName;
        private string sNewSnapName;
        private bool bRefreshVDInfo;
        private eSnapShotNodeType nodetype;
        private List<SDManagedInterfaces.SnapSVCStat3> snaplist;
        private string sSnapVolPathName;
        public SnapOperation(SDOperationType type, SDOperationStatus status, SDManagedInterfaces.VDInfo info, string snapName, eSnapShotNodeType nodetype, string szMachineName)
            : base(type, status, szMachineName)
        {
            vdInfo = info;
            this.snapName = snapName;
            this.nodetype = nodetype;
        }

        /// <summary>
        /// This form leaves snapName null. FindSnapOperation can then match such an entry only as a
        /// SnapCreate with null info, or through a SnapSVCStat3 whose snapName is also null.
        /// </summary>
        public SnapOperation(SDOperationType type, SDOperationStatus status, SDManagedInterfaces.VDInfo info, eSnapShotNodeType nodetype, string szMachineName)
            : base(type, status, szMachineName)
        {
            vdInfo = info;            
            this.nodetype = nodetype;
        }

        /// <summary>
        /// Uses the same layout as DiskOperation.ToString. Only SnapCreate and SnapRestore get a
        /// type phrase, so a SnapConnect line has just the banner and the server part.
        /// </summary>
        public override string ToString()
        {
            string toStr = "-------------------------  SnapDrive Operation Start ---------------------------------\n";
            if (OperationType == SDOperationType.SnapCreate)
            {
                toStr = toStr + SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_SNAPCRE_336");
            }
            else if (OperationType == SDOperationType.SnapRestore)
            {
                toStr = toStr + SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_SNAPRES_337");
            }

            toStr = toStr + SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_ONSERVE_335") + sMachineName;

            if (OperationResult != null && (OperationStatus == SDOperationStatus.OperationSuccess || OperationStatus == SDOperationStatus.OperationFailed))
            {
                if (OperationResult.Failed())
                {
                    toStr = toStr + " failed for reason given below\n" + OperationResult._message;
                }
                else
                {
                    toStr = toStr + " finished sucessfully \n" + OperationResult._message;
                }
            }

            return toStr;
        }

        public SDManagedInterfaces.VDInfo VirtualDiskInfo
        {
            get { return vdInfo; }
            set { vdInfo = value; }
        }

        public bool RefreshVDInfo
        {
            get { return bRefreshVDInfo; }
            set { bRefreshVDInfo = value; }
        }

        public List<SDManagedInterfaces.SnapSVCStat3> SnapList
        {
            get { return snaplist; }
            set { snaplist = value; }
        }

        public string SnapName
        {
            get { return snapName; }
            set { snapName = value; }
        }

        public string SnapNewName
        {
            get { return sNewSnapName; }
            set { sNewSnapName = value; }
        }

        public eSnapShotNodeType snapShotNodeType
        {
            get { return nodetype; }
            set { nodetype = value; }
        }

        public string SnapVolPathName
        {
            get { return sSnapVolPathName; }
            set { sSnapVolPathName = value; }
        }
    }

    /// <summary>
    /// Maps disk operation types to localized display names. The strings are read from resources
    /// once, when the class is first used, not on each call.
    /// </summary>
    public static class DiskOperationHelper
    {
        static string NoOperation = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_NOOPERA_424");
        static string DiskCreate = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKCRE_526");
        static string DiskConnect = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKCON_421");
        static string DiskDelete = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKDEL_422");
        static string DiskDisconnect = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKDIS_423");
        static string DiskForceDisconnect = SDManagedResources.SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_SNAPDRIV_DISKFOR_527");

        /// <summary>
        /// Types other than the five disk types listed, snapshot types included, return the
        /// no-operation string.
        /// </summary>
        public static string GetSDOperationTypeString(SDOperationType type)
        {
            switch (type)
            {
                case SDOperationType.DiskCreate:
                    return DiskCreate;
                case SDOperationType.DiskConnect:
                    return DiskConnect;
                case SDOperationType.DiskDelete:
                    return DiskDelete;
                case SDOperationType.DiskDisconnect:
                    return DiskDisconnect;
                case SDOperationType.DiskForceDisconnect:
                    return DiskForceDisconnect;
            }
            return NoOperation;
        }
    }

    /// <summary>
    /// Transport protocol names and their default ports; 80 and 443 are the standard HTTP and HTTPS
    /// ports.
    /// </summary>
    public static class TransportProtocolConstants
    {
        public static string DefaultProtocol = "#!Default#!SSProtocol";
        public static string ProtocolTypeHTTP = "HTTP";
        public static string ProtocolTypeHTTPS = "HTTPS";
        public static string ProtocolTypeRPC = "RPC";
        public static uint ProtocolPortHTTP = 80;
        public static uint ProtocolPortHTTPS = 443;
    }
}
