/*
 * Second Hyper-V WCF contract. It covers virtual disk queries and the create and connect
 * operations, passthrough disks for a named virtual machine, and the Hyper-V parent configuration.
 * Results come back through out parameters and failures as SDResult faults. Like the other
 * contracts, it inherits SetRemoteServer and GetRemoteServer from IRemoteServer.
 */
using System;
using System.ServiceModel;

namespace SDManagedInterfaces
{
    [ServiceContractAttribute(CallbackContract = typeof(IGenericEvent))]
    public interface IHyperVManagementService2 : IRemoteServer
    {
        /// <summary>
        /// Unlike GetHypervSystemDetails, this call takes a virtual machine name, and the out
        /// parameter comes before it in the signature.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void GetHypervSystemDetails2(out HyperVSystemDetails2 details2, string vm_name);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void GetVirtualDiskSystemInfo(Boolean bInternalCall, out VDSysInfoBuffer pBuffer);
        
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void CanConnectVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, out VDConnectInfo pConnectInfo);
        
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void CanCreateVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, out VDCreateInfo vdCreateInfo);
        
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void ConnectVirtualDisk(VDConnectParam pConnectParam, out VDInfo VDInfo);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void CreateVirtualDisk(VDCreateParam pCreateParam, out VDInfo VDInfo);

        /// <summary>
        /// Attach and detach identify the disk by filer name and path and the target by virtual
        /// machine name; detach also takes an integer operation type.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void AttachPassthroughDiskToVM(string filername, string filerpath, string vm_name);
        
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void DetachPassthroughDiskFromVM(string filername, string filerpath, string vm_name, Int32 iOpType);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void SetHyperVParentConfig( HyperVParentConfig inParentConfig );

        /// <summary>
        /// The parent configuration is removed by host name alone, while setting it takes a whole
        /// HyperVParentConfig.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void RemoveHyperVParentConfig( string HostName );
     }
}
