namespace vDiskClient {
    
    
    /// <summary>
    /// Client of the vDisk web service. The parameterless constructor takes its binding and address
    /// from the client endpoint whose contract is "HyperVisorStorageService" in the application
    /// configuration; the restore agent then sets the address of the session's service.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public partial class HyperVisorStorageServiceClient : System.ServiceModel.ClientBase<vDiskClient.HyperVisorStorageService>, vDiskClient.HyperVisorStorageService {
        
        public HyperVisorStorageServiceClient() {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.VersionGetResponse vDiskClient.HyperVisorStorageService.VersionGet(vDiskClient.VersionGetRequest request) {
            return base.Channel.VersionGet(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.IsGuestOperatingSystemSupportedResponse vDiskClient.HyperVisorStorageService.IsGuestOperatingSystemSupported(vDiskClient.IsGuestOperatingSystemSupportedRequest request) {
            return base.Channel.IsGuestOperatingSystemSupported(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.ImplementationPropertiesGetResponse vDiskClient.HyperVisorStorageService.ImplementationPropertiesGet(vDiskClient.ImplementationPropertiesGetRequest request) {
            return base.Channel.ImplementationPropertiesGet(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.AttributeListResponse vDiskClient.HyperVisorStorageService.AttributeList(vDiskClient.AttributeListRequest request) {
            return base.Channel.AttributeList(request);
        }
        
        public vDiskClient.Attribute[] AttributeList(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, string AttributeBundle, string[] AttributeNames) {
            vDiskClient.AttributeListRequest inValue = new vDiskClient.AttributeListRequest(VersionHeader, ClientIdentificationHeader, GuestIdentificationHeader, AuthenticationHeader, AttributeBundle, AttributeNames);
            vDiskClient.AttributeListResponse retVal = ((vDiskClient.HyperVisorStorageService)(this)).AttributeList(inValue);
            return retVal.Attributes;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.OperationQueryResponse vDiskClient.HyperVisorStorageService.OperationQuery(vDiskClient.OperationQueryRequest request) {
            return base.Channel.OperationQuery(request);
        }
        
        public vDiskClient.OperationInfo OperationQuery(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, vDiskClient.OperationReference OperationReference) {
            vDiskClient.OperationQueryRequest inValue = new vDiskClient.OperationQueryRequest(VersionHeader, ClientIdentificationHeader, GuestIdentificationHeader, AuthenticationHeader, OperationReference);
            vDiskClient.OperationQueryResponse retVal = ((vDiskClient.HyperVisorStorageService)(this)).OperationQuery(inValue);
            return retVal.OperationInfo;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.OperationIterateResponse vDiskClient.HyperVisorStorageService.OperationIterate(vDiskClient.OperationIterateRequest request) {
            return base.Channel.OperationIterate(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.OperationCancelResponse vDiskClient.HyperVisorStorageService.OperationCancel(vDiskClient.OperationCancelRequest request) {
            return base.Channel.OperationCancel(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.IteratorNextResponse vDiskClient.HyperVisorStorageService.IteratorNext(vDiskClient.IteratorNextRequest request) {
            return base.Channel.IteratorNext(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.IteratorCancelResponse vDiskClient.HyperVisorStorageService.IteratorCancel(vDiskClient.IteratorCancelRequest request) {
            return base.Channel.IteratorCancel(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.VDiskDiscoverResponse vDiskClient.HyperVisorStorageService.VDiskDiscover(vDiskClient.VDiskDiscoverRequest request) {
            return base.Channel.VDiskDiscover(request);
        }
        
        public vDiskClient.OperationReference VDiskDiscover(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, vDiskClient.DiscoveryFilter DiscoveryFilter) {
            vDiskClient.VDiskDiscoverRequest inValue = new vDiskClient.VDiskDiscoverRequest(VersionHeader, ClientIdentificationHeader, GuestIdentificationHeader, AuthenticationHeader, DiscoveryFilter);
            vDiskClient.VDiskDiscoverResponse retVal = ((vDiskClient.HyperVisorStorageService)(this)).VDiskDiscover(inValue);
            return retVal.OperationReference;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.VDiskPassThruCreateAndAttachResponse vDiskClient.HyperVisorStorageService.VDiskPassThruCreateAndAttach(vDiskClient.VDiskPassThruCreateAndAttachRequest request) {
            return base.Channel.VDiskPassThruCreateAndAttach(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.VDiskPassThruDetachAndDeleteResponse vDiskClient.HyperVisorStorageService.VDiskPassThruDetachAndDelete(vDiskClient.VDiskPassThruDetachAndDeleteRequest request) {
            return base.Channel.VDiskPassThruDetachAndDelete(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.VDiskCloneCreateResponse vDiskClient.HyperVisorStorageService.VDiskCloneCreate(vDiskClient.VDiskCloneCreateRequest request) {
            return base.Channel.VDiskCloneCreate(request);
        }
        
        public vDiskClient.OperationReference VDiskCloneCreate(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, vDiskClient.VDiskIdentifier[] VDisks, string BackupID) {
            vDiskClient.VDiskCloneCreateRequest inValue = new vDiskClient.VDiskCloneCreateRequest(VersionHeader, ClientIdentificationHeader, GuestIdentificationHeader, AuthenticationHeader, VDisks, BackupID);
            vDiskClient.VDiskCloneCreateResponse retVal = ((vDiskClient.HyperVisorStorageService)(this)).VDiskCloneCreate(inValue);
            return retVal.OperationReference;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.VDiskCloneDeleteResponse vDiskClient.HyperVisorStorageService.VDiskCloneDelete(vDiskClient.VDiskCloneDeleteRequest request) {
            return base.Channel.VDiskCloneDelete(request);
        }
        
        public vDiskClient.OperationReference VDiskCloneDelete(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, vDiskClient.GuestVisibleVDiskInfo[] VDisks) {
            vDiskClient.VDiskCloneDeleteRequest inValue = new vDiskClient.VDiskCloneDeleteRequest(VersionHeader, ClientIdentificationHeader, GuestIdentificationHeader, AuthenticationHeader, VDisks);
            vDiskClient.VDiskCloneDeleteResponse retVal = ((vDiskClient.HyperVisorStorageService)(this)).VDiskCloneDelete(inValue);
            return retVal.OperationReference;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.GuestAccessPermissionIterateResponse vDiskClient.HyperVisorStorageService.GuestAccessPermissionIterate(vDiskClient.GuestAccessPermissionIterateRequest request) {
            return base.Channel.GuestAccessPermissionIterate(request);
        }
        
        public vDiskClient.IterationResult GuestAccessPermissionIterate(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader) {
            vDiskClient.GuestAccessPermissionIterateRequest inValue = new vDiskClient.GuestAccessPermissionIterateRequest(VersionHeader, ClientIdentificationHeader, GuestIdentificationHeader, AuthenticationHeader);
            vDiskClient.GuestAccessPermissionIterateResponse retVal = ((vDiskClient.HyperVisorStorageService)(this)).GuestAccessPermissionIterate(inValue);
            return retVal.IterationResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.BackupIterateResponse vDiskClient.HyperVisorStorageService.BackupIterate(vDiskClient.BackupIterateRequest request) {
            return base.Channel.BackupIterate(request);
        }
        
        public vDiskClient.IterationResult BackupIterate(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, vDiskClient.GuestIdentifier GuestIdentifier, uint MaxIterationSize) {
            vDiskClient.BackupIterateRequest inValue = new vDiskClient.BackupIterateRequest(VersionHeader, ClientIdentificationHeader, GuestIdentificationHeader, AuthenticationHeader, GuestIdentifier, MaxIterationSize);
            vDiskClient.BackupIterateResponse retVal = ((vDiskClient.HyperVisorStorageService)(this)).BackupIterate(inValue);
            return retVal.IterationResult;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.BackupQueryResponse vDiskClient.HyperVisorStorageService.BackupQuery(vDiskClient.BackupQueryRequest request) {
            return base.Channel.BackupQuery(request);
        }
        
        public vDiskClient.Backup BackupQuery(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, string Name) {
            vDiskClient.BackupQueryRequest inValue = new vDiskClient.BackupQueryRequest(VersionHeader, ClientIdentificationHeader, GuestIdentificationHeader, AuthenticationHeader, Name);
            vDiskClient.BackupQueryResponse retVal = ((vDiskClient.HyperVisorStorageService)(this)).BackupQuery(inValue);
            return retVal.Backup;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.BackupCreateResponse vDiskClient.HyperVisorStorageService.BackupCreate(vDiskClient.BackupCreateRequest request) {
            return base.Channel.BackupCreate(request);
        }
        
        public vDiskClient.OperationReference BackupCreate(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, string BackupName, bool UpdateSnapMirror, vDiskClient.VDiskIdentifier[] VDisks) {
            vDiskClient.BackupCreateRequest inValue = new vDiskClient.BackupCreateRequest(VersionHeader, ClientIdentificationHeader, GuestIdentificationHeader, AuthenticationHeader, BackupName, UpdateSnapMirror, VDisks);
            vDiskClient.BackupCreateResponse retVal = ((vDiskClient.HyperVisorStorageService)(this)).BackupCreate(inValue);
            return retVal.OperationReference;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.BackupRestoreResponse vDiskClient.HyperVisorStorageService.BackupRestore(vDiskClient.BackupRestoreRequest request) {
            return base.Channel.BackupRestore(request);
        }
        
        public vDiskClient.OperationReference BackupRestore(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, string BackupID, vDiskClient.VDiskIdentifier[] VDisks) {
            vDiskClient.BackupRestoreRequest inValue = new vDiskClient.BackupRestoreRequest(VersionHeader, ClientIdentificationHeader, GuestIdentificationHeader, AuthenticationHeader, BackupID, VDisks);
            vDiskClient.BackupRestoreResponse retVal = ((vDiskClient.HyperVisorStorageService)(this)).BackupRestore(inValue);
            return retVal.OperationReference;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.BackupRenameResponse vDiskClient.HyperVisorStorageService.BackupRename(vDiskClient.BackupRenameRequest request) {
            return base.Channel.BackupRename(request);
        }
        
        public void BackupRename(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, string ExistingBackupName, string NewBackupName) {
            vDiskClient.BackupRenameRequest inValue = new vDiskClient.BackupRenameRequest(VersionHeader, ClientIdentificationHeader, GuestIdentificationHeader, AuthenticationHeader, ExistingBackupName, NewBackupName);
            vDiskClient.BackupRenameResponse retVal = ((vDiskClient.HyperVisorStorageService)(this)).BackupRename(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.BackupDeleteResponse vDiskClient.HyperVisorStorageService.BackupDelete(vDiskClient.BackupDeleteRequest request) {
            return base.Channel.BackupDelete(request);
        }
        
        public void BackupDelete(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, string BackupID) {
            vDiskClient.BackupDeleteRequest inValue = new vDiskClient.BackupDeleteRequest(VersionHeader, ClientIdentificationHeader, GuestIdentificationHeader, AuthenticationHeader, BackupID);
            vDiskClient.BackupDeleteResponse retVal = ((vDiskClient.HyperVisorStorageService)(this)).BackupDelete(inValue);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.HostBusAdapterListResponse vDiskClient.HyperVisorStorageService.HostBusAdapterList(vDiskClient.HostBusAdapterListRequest request) {
            return base.Channel.HostBusAdapterList(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.StorageResourceAttachResponse vDiskClient.HyperVisorStorageService.StorageResourceAttach(vDiskClient.StorageResourceAttachRequest request) {
            return base.Channel.StorageResourceAttach(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        vDiskClient.StorageResourceDetachResponse vDiskClient.HyperVisorStorageService.StorageResourceDetach(vDiskClient.StorageResourceDetachRequest request) {
            return base.Channel.StorageResourceDetach(request);
        }
    }
}
