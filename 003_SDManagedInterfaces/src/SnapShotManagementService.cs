/*
 * WCF contracts for snapshots of a volume path: listing, creating, restoring, deleting and
 * renaming them, and updating SnapMirror. The _v11 contract adds mounting and unmounting. Most
 * operations return SDResult values, while Subscribe and UnSubscribe return void and raise
 * SDResult faults. Progress and readiness reach the client through one-way calls on
 * ISnapShotManagementServiceEvent.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace SDManagedInterfaces
{
    public interface ISnapShotManagementServiceEvent
    {
        [OperationContractAttribute(IsOneWay = true)]
        void SnapShotProgressEvent(string strSnapName, string szMachineName, M_EPROGTYPE eProgress);
        /// <summary>
        /// The ready event hands back the same SnapShotDriveInput type that CreateSnapShot
        /// receives, along with the snapshot name.
        /// </summary>
        [OperationContractAttribute(IsOneWay = true)]
        void SnapShotReadyEvent(SnapShotDriveInput pDriveInfo, string strSnapName, string szMachineName);
    }

    [ServiceContractAttribute(CallbackContract = typeof(ISnapShotManagementServiceEvent))]
    public interface ISnapShotManagementService : IRemoteServer
    {
        /// <summary>
        /// Besides the list of snapshots, returns three UInt64 block counters: used, total and
        /// reserved.
        /// </summary>
        [OperationContractAttribute]
        SDResult EnumSnapShot2(string strVolPathName, out List<SnapSVCStat3> pSnapList, out UInt64 pBlocksUsed, out UInt64 pBlocksTotal, out UInt64 pBlocksReserved);
        [OperationContractAttribute]
        SDResult CreateSnapShot(SnapShotDriveInput pDriveInfo, string strSnapName, bool bInitiateSnapMirrorUpdate);
        [OperationContractAttribute]
        SDResult RestoreSnapShot(string strVolPathName, string strSnapName, M_ERESTORETYPE eRestoreType);
        /// <summary>
        /// bQueued reports back whether the delete was queued.
        /// </summary>
        [OperationContractAttribute]
        SDResult DeleteSnapShot(string strVolPathName, string strSnapName, out Boolean bQueued);
        [OperationContractAttribute]
        SDResult RenameSnapShot(string strVolPathName, string strOldSnapName, string strNewSnapName);
        [OperationContractAttribute]
        SDResult UpdateSnapMirror(string strVolPathName);
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void Subscribe();
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void UnSubscribe();
    }

    /// <summary>
    /// Mounting takes a remote machine name and the volume path to give the mounted snapshot, while
    /// unmounting needs only the volume path and snapshot name.
    /// </summary>
    [ServiceContractAttribute(CallbackContract = typeof(ISnapShotManagementServiceEvent))]
    public interface ISnapShotManagementService_v11 : ISnapShotManagementService, IRemoteServer
    {
        [OperationContractAttribute]
        SDResult MountSnapShot(string strRemoteMachine, string strVolPathName, string strSnapName, string strSnapVolPathName);
        
        [OperationContractAttribute]
        SDResult UnMountSnapShot(string strVolPathName, string strSnapName);
    }
}
