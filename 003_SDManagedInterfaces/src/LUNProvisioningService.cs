/*
 * WCF contracts for virtual disk provisioning: creating, connecting, expanding and deleting disks
 * by filer name and path, listing disks and system information, and notification and license
 * settings. They also cover preferred IP addresses, mount points, filer and volume browsing, and
 * NTFS hole punching. Every operation returns void, reports failure as an SDResult fault and
 * passes data back through out parameters. Progress reaches the client through the
 * ILUNProvisioningServiceEvent callback contract, so a client needs a duplex channel.
 * ILUNProvisioningService_v11 extends the base contract, so an endpoint for it serves every base
 * operation as well.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace SDManagedInterfaces
{
    [ServiceContractAttribute(CallbackContract = typeof(ILUNProvisioningServiceEvent))]
    public interface ILUNProvisioningService : IRemoteServer
    {
        /// <summary>
        /// The Can operations take a filer name and path and only return an info object, while the
        /// matching action takes a param object and returns the resulting VDInfo. The bDedicated
        /// flag appears only on the Can calls.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void CanCreateVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, out VDCreateInfo vdCreateInfo, bool bDedicated);
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void CreateVirtualDisk(VDCreateParam pCreateParam, out VDInfo VDInfo);
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void CanConnectVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, out VDConnectInfo pConnectInfo, bool bDedicated);
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void ConnectVirtualDisk(VDConnectParam pConnectParam, out VDInfo VDInfo);

        /// <summary>
        /// The three delete variants share one signature: filer name, filer path and the
        /// manageConnections flag.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void DeleteVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, Boolean manageConnections);
                
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void DeleteConnectionToVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, Boolean manageConnections);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void ForceDeleteConnectionToVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, Boolean manageConnections);

        /// <summary>
        /// Returns two out values: the expand info and a VDInfo for the disk.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void CanExpandVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, out VDExpandInfo pExpandInfo, out VDInfo pVDInfo);
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void ExpandVirtualDisk(VDExpandParam pExpandParam, out VDInfo pVDInfo);
        
        /// <summary>
        /// Takes no filter argument and returns the disks as a list of VDInfo.
        /// </summary>
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void EnumVirtualDisks(out List<VDInfo> pBuffer);
        
        /// <summary>
        /// GetVirtualDiskSystemInfo3, further down, has the same parameters and out type; an
        /// operation with this name and signature also appears on IHyperVManagementService2.
        /// </summary>
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void GetVirtualDiskSystemInfo(Boolean bInternalCall, out VDSysInfoBuffer pBuffer);

        /// <summary>
        /// Looks up the shared resource information for a disk, given by filer name and path,
        /// within the named cluster.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void GetSharedVirtualDiskResInfo(string filername, string filerpath, string szClusName, out VDSharedResInfo pResInfo);
                
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void GetNotificationInfo(out VDNotificationInfo pInfo);

        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void SetNotificationInfo(VDNotificationInfo pInfo, Boolean bTest);

        /// <summary>
        /// License status is read as a list of ModuleStatus entries but set one entry per call.
        /// </summary>
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void GetLicenseInformation(out List<ModuleStatus> pBuffer);

        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void SetLicenseInformation(ModuleStatus pLicenseInfo);

        //For LUN Preferred IP
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void GetPreferredIP(out List<PreferredIPAddress> pPreferredIP);
        
        /// <summary>
        /// Takes a whole list, the same type that GetPreferredIP returns.
        /// </summary>
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void SetPreferredIP(List<PreferredIPAddress> pPreferredIP);
        
        /// <summary>
        /// bCreateFolder travels with the volume name and the new mount point; removal takes only
        /// the volume name and the mount point.
        /// </summary>
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void AddVolumeMountPoint(string szVolumeName, string szNewMountPoint, bool bCreateFolder);
        
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void RemoveVolumeMountPoint(string szVolumeName, string szVolumeMountPoint);
        
        /// <summary>
        /// The kind of volume is given by M_EVolumeCreateParameter, and the cluster group name
        /// comes back through szClusterGroupName.
        /// </summary>
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void CanCreateVolumeMountPoint(string szNewMountPoint, M_EVolumeCreateParameter pVolumeCreateType, string szVolumeName, out string szClusterGroupName);
        
        /// <summary>
        /// Takes an M_ESharedMountPointOperation for a mount point and volume and answers through
        /// pbManage.
        /// </summary>
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void PerformDependancyManagement(string szMountPoint, string szVolumeName, M_ESharedMountPointOperation pMountPointOperation,out bool pbManage);
        
        /// <summary>
        /// Both existence checks answer through a bool out parameter, yet each still declares an
        /// SDResult fault for failed calls.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void DoesFilerVolumeExist(string szFilerName, string szVolumeName, out bool pbVolumeExist);
        
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void DoesFilerExist(string szFilerName, out bool pbFilerExist);

        //Browse LUNs
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void GetFileList(string szFilerName,string szVolumeName, string szpath, out List<FileInfo> pBuffer);
        
        /// <summary>
        /// Lists the volumes on a filer; GetFileList above takes one of these volume names plus a
        /// path inside it.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void GetVolumeList(string szFilerName, out List<VolumeInfo> pBuffer);

        //Hole Punch APIs
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void IsHolePunchingRequired(string lpszMountPoint, out M_VDStatistics pM_VDStatistics);

        /// <summary>
        /// The hole punch operations are keyed by mount point. StartNTFSHolePunch also takes a
        /// timeout value, and IsHolePunchingRequired and GetStatistics return the same
        /// M_VDStatistics type.
        /// </summary>
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void StartNTFSHolePunch(string lpszMountPoint, UInt32 dwTimeOut);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void StopNTFSHolePunch(string lpszMountPoint);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void GetStatistics(string lpszMountPoint, out M_VDStatistics pM_VDStatistics);

        /// <summary>
        /// Takes no mount point and returns a list of M_HolePunchDriveInfo entries.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void GetNTFSHolePunchProgress(out List<M_HolePunchDriveInfo> pHolePunchInfoArr);

        /// <summary>
        /// Subscribe and UnSubscribe carry no arguments; events reach the client through the
        /// callback contract declared on the interface.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void Subscribe();

        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void UnSubscribe();

        /// <summary>
        /// The description is read and written by filer name and path, the same key the disk
        /// operations use.
        /// </summary>
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void GetLunDescription(string szFilerName, string szFilerPath, out string szDescription);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void SetLunDescription(string szFilerName, string szFilerPath, string szDescription);

        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void GetVirtualDiskSystemInfo3(Boolean bInternalCall, out VDSysInfoBuffer pBuffer);
    }
    /// <summary>
    /// Adds shrink, a combined resize query and a data store listing to the base provisioning
    /// contract, with the same callback contract.
    /// </summary>
    [ServiceContractAttribute(CallbackContract = typeof(ILUNProvisioningServiceEvent))]
    public interface ILUNProvisioningService_v11 : ILUNProvisioningService, IRemoteServer
    {
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void ShrinkVirtualDisk(VDShrinkParam pShrinkParam, out VDInfo pVDInfo);

        /// <summary>
        /// One call returns both a VDExpandInfo and a VDShrinkInfo together with the disk's VDInfo,
        /// while ShrinkVirtualDisk takes its own VDShrinkParam.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void CanResizeVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, out VDExpandInfo pExpandInfo, out VDShrinkInfo pShrinkInfo, out VDInfo pVDInfo);
        
        /// <summary>
        /// Takes no input and returns a list of VDVSDataStores.
        /// </summary>
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void GetVSDataStores( out List<VDVSDataStores> pVmfsDataStoreArr);

        
    }
}
