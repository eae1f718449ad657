/*
 * Declares a duplex WCF contract for a restore agent through which clients set or clear its
 * configuration, list guest VMs visible to a hypervisor, browse a guest's backups and disks, and
 * mount or dismount virtual disks. Every operation declares two typed faults, and the four query
 * operations also hand back hypervisor errors through an out Exception instead of a fault. A
 * client on a duplex channel can subscribe to receive one-way notices when a backup expires.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using vDiskClient;
using vDiskClient.www.galdalor.com.vdisk.v1.error;

namespace RestoreAgentWCFSvc
{

    /// <summary>
    /// CallbackContract binds IRestoreAgentCallBack to this contract, so hosting it requires a
    /// binding that supports duplex, such as NetTcpBinding or WSDualHttpBinding.
    /// </summary>
    [ServiceContract(Name = "RestoreAgent", Namespace = "http://GaldaLor.RestoreAgentWCFSvc/RestoreAgent", CallbackContract=typeof(IRestoreAgentCallBack))]
    public interface IRestoreAgent
    {

        [OperationContract]
        [FaultContract(typeof(RAFault))]
        [FaultContract(typeof(HyperVisorServiceFaultResponse))]
        void SetConfiguration(string ConfigString);

        [OperationContract]
        [FaultContract(typeof(RAFault))]
        [FaultContract(typeof(HyperVisorServiceFaultResponse))]
        void ClearConfiguration();

        [OperationContract]
        [FaultContract(typeof(RAFault))]
        [FaultContract(typeof(HyperVisorServiceFaultResponse))]
        List<HyperVisorVisibleGuestInfo> GetAccessibleSourceVMs(out Exception exFromHyperVisor);

        /// <summary>
        /// The ServiceKnownType entries let the serializer recognize these two types when they
        /// appear inside the returned hierarchies; without them, serializing such instances fails
        /// at runtime.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RAFault))]
        [FaultContract(typeof(HyperVisorServiceFaultResponse))]
        [ServiceKnownType(typeof(GenericHyperVisorStorageTopology))]
        [ServiceKnownType(typeof(HyperVisorVisibleVDiskCloneInfo))]
        List<HyperVisorBackupRootedHierarchy> GetBackups(GuestIdentifier guest, out Exception exFromHyperVisor);

        [OperationContract]
        [FaultContract(typeof(RAFault))]
        [FaultContract(typeof(HyperVisorServiceFaultResponse))]
        [ServiceKnownType(typeof(GenericHyperVisorStorageTopology))]
        [ServiceKnownType(typeof(HyperVisorVisibleVDiskCloneInfo))]
        List<HyperVisorDiskRootedHierarchy> GetDisks(GuestIdentifier guest, out Exception exFromHyperVisor);

        /// <summary>
        /// Returns both lists through out parameters in a single round trip instead of two calls.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(RAFault))]
        [FaultContract(typeof(HyperVisorServiceFaultResponse))]
        [ServiceKnownType(typeof(GenericHyperVisorStorageTopology))]
        [ServiceKnownType(typeof(HyperVisorVisibleVDiskCloneInfo))]
        bool GetBackupsAndDisks(GuestIdentifier guest, out List<HyperVisorBackupRootedHierarchy> backups, out List<HyperVisorDiskRootedHierarchy> disks, out Exception exFromHyperVisor);

        [OperationContract]
        [FaultContract(typeof(RAFault))]
        [FaultContract(typeof(HyperVisorServiceFaultResponse))]
        [ServiceKnownType(typeof(GenericHyperVisorStorageTopology))]
        [ServiceKnownType(typeof(HyperVisorVisibleVDiskCloneInfo))]
        HyperVisorVisibleVDiskCloneInfo Mount(string backupId, VDiskIdentifier vDiskId, string mountPoint);

        [OperationContract]
        [FaultContract(typeof(RAFault))]
        [FaultContract(typeof(HyperVisorServiceFaultResponse))]
        void Dismount(VDiskIdentifier vDiskId);

        [OperationContract]
        [FaultContract(typeof(RAFault))]
        [FaultContract(typeof(HyperVisorServiceFaultResponse))]
        bool IsConfigured();

        [OperationContract]
        [FaultContract(typeof(RAFault))]
        [FaultContract(typeof(HyperVisorServiceFaultResponse))]
        SessionType GetSessionType();

        [OperationContract]
        [FaultContract(typeof(RAFault))]
        [FaultContract(typeof(HyperVisorServiceFaultResponse))]
        void SubscribToServerCallBack();

        [OperationContract]
        [FaultContract(typeof(RAFault))]
        [FaultContract(typeof(HyperVisorServiceFaultResponse))]
        void RemoveFromServerCallBackList();

    }   // end of IRestoreAgent interface

    /// <summary>
    /// Needs no ServiceContract attribute, since WCF treats it as a contract through the
    /// CallbackContract reference.
    /// </summary>
    public interface IRestoreAgentCallBack
    {
        /// <summary>
        /// One-way means the service does not wait for a reply from the client, and such an
        /// operation must return void.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        [ServiceKnownType(typeof(GenericHyperVisorStorageTopology))]
        [ServiceKnownType(typeof(HyperVisorVisibleVDiskCloneInfo))]
        void OnBackupExpired(HyperVisorVisibleVDiskCloneInfo disk);
    }   // end of IRestoreAgentCallBack interface

}   // end of namespace
