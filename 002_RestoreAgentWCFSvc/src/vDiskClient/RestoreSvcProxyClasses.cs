#pragma warning disable 1591

namespace vDiskClient {
    using System.ServiceModel;
    
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="VDiskPassThruCreateAndAttach", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class VDiskPassThruCreateAndAttachRequest
    {
        #region Message Input Headers
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public VersionHeader VersionHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public ClientIdentificationHeader ClientIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public GuestIdentificationHeader GuestIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public AuthenticationHeader AuthenticationHeader;
        #endregion

        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/vdisk/v1/domain", IsNullable=false)]
        public LUN[] LUNs;
        #endregion

        #region Constructors
        public VDiskPassThruCreateAndAttachRequest()
        {
        }

        public VDiskPassThruCreateAndAttachRequest(VersionHeader VersionHeader, ClientIdentificationHeader ClientIdentificationHeader, GuestIdentificationHeader GuestIdentificationHeader, AuthenticationHeader AuthenticationHeader, LUN[] LUNs)
        {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.LUNs = LUNs;
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="VDiskPassThruCreateAndAttachResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class VDiskPassThruCreateAndAttachResponse
    {
        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/operation", Order=0)]
        public OperationReference OperationReference;
        #endregion

        #region Constructors
        public VDiskPassThruCreateAndAttachResponse()
        {
        }

        public VDiskPassThruCreateAndAttachResponse(OperationReference OperationReference)
        {
            this.OperationReference = OperationReference;
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="VDiskPassThruDetachAndDelete", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class VDiskPassThruDetachAndDeleteRequest
    {
        #region Message Input Headers
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public VersionHeader VersionHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public ClientIdentificationHeader ClientIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public GuestIdentificationHeader GuestIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public AuthenticationHeader AuthenticationHeader;
        #endregion

        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/vdisk/v1/domain", IsNullable=false)]
        public LUN[] LUNs;
        #endregion

        #region Constructors
        public VDiskPassThruDetachAndDeleteRequest()
        {
        }

        public VDiskPassThruDetachAndDeleteRequest(VersionHeader VersionHeader, ClientIdentificationHeader ClientIdentificationHeader, GuestIdentificationHeader GuestIdentificationHeader, AuthenticationHeader AuthenticationHeader, LUN[] LUNs)
        {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.LUNs = LUNs;
        }
        #endregion
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="VDiskPassThruDetachAndDeleteResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class VDiskPassThruDetachAndDeleteResponse
    {
        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/operation", Order=0)]
        public OperationReference OperationReference;
        #endregion

        #region Constructors
        public VDiskPassThruDetachAndDeleteResponse()
        {
        }

        public VDiskPassThruDetachAndDeleteResponse(OperationReference OperationReference)
        {
            this.OperationReference = OperationReference;
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="VDiskCloneCreate", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class VDiskCloneCreateRequest
    {
        #region Message Input Headers
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public VersionHeader VersionHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public ClientIdentificationHeader ClientIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public GuestIdentificationHeader GuestIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public AuthenticationHeader AuthenticationHeader;
        #endregion

        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/vdisk/v1/domain", IsNullable=false)]
        public VDiskIdentifier[] VDisks;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=1)]
        public string BackupID;
        #endregion

        #region Constructors
        public VDiskCloneCreateRequest()
        {
        }

        public VDiskCloneCreateRequest(VersionHeader VersionHeader, ClientIdentificationHeader ClientIdentificationHeader, GuestIdentificationHeader GuestIdentificationHeader, AuthenticationHeader AuthenticationHeader, VDiskIdentifier[] VDisks, string BackupID)
        {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.VDisks = VDisks;
            this.BackupID = BackupID;
        }
        #endregion
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="VDiskCloneCreateResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class VDiskCloneCreateResponse
    {
        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/operation", Order=0)]
        public OperationReference OperationReference;
        #endregion

        #region Constructors
        public VDiskCloneCreateResponse()
        {
        }

        public VDiskCloneCreateResponse(OperationReference OperationReference)
        {
            this.OperationReference = OperationReference;
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="VDiskCloneDelete", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class VDiskCloneDeleteRequest
    {
        #region Message Input Headers
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public VersionHeader VersionHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public ClientIdentificationHeader ClientIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public GuestIdentificationHeader GuestIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public AuthenticationHeader AuthenticationHeader;
        #endregion

        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/vdisk/v1/domain", IsNullable=false)]
        public GuestVisibleVDiskInfo[] VDisks;
        #endregion

        #region Constructors
        public VDiskCloneDeleteRequest()
        {
        }

        public VDiskCloneDeleteRequest(VersionHeader VersionHeader, ClientIdentificationHeader ClientIdentificationHeader, GuestIdentificationHeader GuestIdentificationHeader, AuthenticationHeader AuthenticationHeader, GuestVisibleVDiskInfo[] VDisks)
        {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.VDisks = VDisks;
        }
        #endregion
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="VDiskCloneDeleteResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class VDiskCloneDeleteResponse
    {
        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/operation", Order=0)]
        public OperationReference OperationReference;
        #endregion

        #region Constructors
        public VDiskCloneDeleteResponse()
        {
        }

        public VDiskCloneDeleteResponse(OperationReference OperationReference)
        {
            this.OperationReference = OperationReference;
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GuestAccessPermissionIterate", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class GuestAccessPermissionIterateRequest
    {
        #region Message Input Headers
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public VersionHeader VersionHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public ClientIdentificationHeader ClientIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public GuestIdentificationHeader GuestIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public AuthenticationHeader AuthenticationHeader;
        #endregion

        #region Constructors
        public GuestAccessPermissionIterateRequest()
        {
        }

        public GuestAccessPermissionIterateRequest(VersionHeader VersionHeader, ClientIdentificationHeader ClientIdentificationHeader, GuestIdentificationHeader GuestIdentificationHeader, AuthenticationHeader AuthenticationHeader)
        {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
        }
        #endregion
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="GuestAccessPermissionIterateResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class GuestAccessPermissionIterateResponse
    {
        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/iteration", Order=0)]
        public IterationResult IterationResult;
        #endregion

        #region Constructors
        public GuestAccessPermissionIterateResponse()
        {
        }

        public GuestAccessPermissionIterateResponse(IterationResult IterationResult)
        {
            this.IterationResult = IterationResult;
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="BackupIterate", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class BackupIterateRequest
    {
        #region Message Input Headers
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public VersionHeader VersionHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public ClientIdentificationHeader ClientIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public GuestIdentificationHeader GuestIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public AuthenticationHeader AuthenticationHeader;
        #endregion

        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public GuestIdentifier GuestIdentifier;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=1)]
        public uint MaxIterationSize;
        #endregion

        #region Constructors
        public BackupIterateRequest()
        {
        }

        public BackupIterateRequest(VersionHeader VersionHeader, ClientIdentificationHeader ClientIdentificationHeader, GuestIdentificationHeader GuestIdentificationHeader, AuthenticationHeader AuthenticationHeader, GuestIdentifier GuestIdentifier, uint MaxIterationSize)
        {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.GuestIdentifier = GuestIdentifier;
            this.MaxIterationSize = MaxIterationSize;
        }
        #endregion
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="BackupIterateResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class BackupIterateResponse
    {
        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/iteration", Order=0)]
        public IterationResult IterationResult;
        #endregion

        #region Constructors
        public BackupIterateResponse()
        {
        }

        public BackupIterateResponse(IterationResult IterationResult)
        {
            this.IterationResult = IterationResult;
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="BackupQuery", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class BackupQueryRequest
    {
        #region Message Input Headers
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public VersionHeader VersionHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public ClientIdentificationHeader ClientIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public GuestIdentificationHeader GuestIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public AuthenticationHeader AuthenticationHeader;
        #endregion

        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public string Name;
        #endregion

        #region Constructors
        public BackupQueryRequest()
        {
        }

        public BackupQueryRequest(VersionHeader VersionHeader, ClientIdentificationHeader ClientIdentificationHeader, GuestIdentificationHeader GuestIdentificationHeader, AuthenticationHeader AuthenticationHeader, string Name)
        {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.Name = Name;
        }
        #endregion
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="BackupQueryResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class BackupQueryResponse
    {
        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public Backup Backup;
        #endregion

        #region Constructors
        public BackupQueryResponse()
        {
        }

        public BackupQueryResponse(Backup Backup)
        {
            this.Backup = Backup;
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="BackupCreate", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class BackupCreateRequest
    {
        #region Message Input Headers
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public VersionHeader VersionHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public ClientIdentificationHeader ClientIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public GuestIdentificationHeader GuestIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public AuthenticationHeader AuthenticationHeader;
        #endregion

        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public string BackupName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=1)]
        public bool UpdateSnapMirror;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/vdisk/v1/domain", IsNullable=false)]
        public VDiskIdentifier[] VDisks;
        #endregion

        #region Constructors
        public BackupCreateRequest()
        {
        }

        public BackupCreateRequest(VersionHeader VersionHeader, ClientIdentificationHeader ClientIdentificationHeader, GuestIdentificationHeader GuestIdentificationHeader, AuthenticationHeader AuthenticationHeader, string BackupName, bool UpdateSnapMirror, VDiskIdentifier[] VDisks)
        {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.BackupName = BackupName;
            this.UpdateSnapMirror = UpdateSnapMirror;
            this.VDisks = VDisks;
        }
        #endregion
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="BackupCreateResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class BackupCreateResponse
    {
        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/operation", Order=0)]
        public OperationReference OperationReference;
        #endregion

        #region Constructors
        public BackupCreateResponse()
        {
        }

        public BackupCreateResponse(OperationReference OperationReference)
        {
            this.OperationReference = OperationReference;
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="BackupRestore", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class BackupRestoreRequest
    {
        #region Message Input Headers
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public VersionHeader VersionHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public ClientIdentificationHeader ClientIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public GuestIdentificationHeader GuestIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public AuthenticationHeader AuthenticationHeader;
        #endregion

        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public string BackupID;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://www.galdalor.com/vdisk/v1/domain", IsNullable=false)]
        public VDiskIdentifier[] VDisks;
        #endregion

        #region Constructors
        public BackupRestoreRequest()
        {
        }

        public BackupRestoreRequest(VersionHeader VersionHeader, ClientIdentificationHeader ClientIdentificationHeader, GuestIdentificationHeader GuestIdentificationHeader, AuthenticationHeader AuthenticationHeader, string BackupID, VDiskIdentifier[] VDisks)
        {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.BackupID = BackupID;
            this.VDisks = VDisks;
        }
        #endregion
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="BackupRestoreResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class BackupRestoreResponse
    {
        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/operation", Order=0)]
        public OperationReference OperationReference;
        #endregion

        #region Constructors
        public BackupRestoreResponse()
        {
        }

        public BackupRestoreResponse(OperationReference OperationReference)
        {
            this.OperationReference = OperationReference;
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="BackupRename", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class BackupRenameRequest
    {
        #region Message Input Headers
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public VersionHeader VersionHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public ClientIdentificationHeader ClientIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public GuestIdentificationHeader GuestIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public AuthenticationHeader AuthenticationHeader;
        #endregion

        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public string ExistingBackupName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=1)]
        public string NewBackupName;
        #endregion

        #region Constructors
        public BackupRenameRequest()
        {
        }

        public BackupRenameRequest(VersionHeader VersionHeader, ClientIdentificationHeader ClientIdentificationHeader, GuestIdentificationHeader GuestIdentificationHeader, AuthenticationHeader AuthenticationHeader, string ExistingBackupName, string NewBackupName)
        {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.ExistingBackupName = ExistingBackupName;
            this.NewBackupName = NewBackupName;
        }
        #endregion
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="BackupRenameResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class BackupRenameResponse
    {
        #region Constructors
        public BackupRenameResponse()
        {
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="BackupDelete", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class BackupDeleteRequest
    {
        #region Message Input Headers
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public VersionHeader VersionHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public ClientIdentificationHeader ClientIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public GuestIdentificationHeader GuestIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public AuthenticationHeader AuthenticationHeader;
        #endregion

        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public string BackupID;
        #endregion

        #region Constructors
        public BackupDeleteRequest()
        {
        }

        public BackupDeleteRequest(VersionHeader VersionHeader, ClientIdentificationHeader ClientIdentificationHeader, GuestIdentificationHeader GuestIdentificationHeader, AuthenticationHeader AuthenticationHeader, string BackupID)
        {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.BackupID = BackupID;
        }
        #endregion
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="BackupDeleteResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class BackupDeleteResponse
    {
        #region Constructors
        public BackupDeleteResponse()
        {
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="HostBusAdapterList", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class HostBusAdapterListRequest
    {
        #region Message Input Headers
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public VersionHeader VersionHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public ClientIdentificationHeader ClientIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public GuestIdentificationHeader GuestIdentificationHeader;

        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public AuthenticationHeader AuthenticationHeader;
        #endregion

        #region Message Body
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public HostBusAdapterType Type;
        #endregion

        #region Constructors
        public HostBusAdapterListRequest()
        {
        }

        public HostBusAdapterListRequest(VersionHeader VersionHeader, ClientIdentificationHeader ClientIdentificationHeader, GuestIdentificationHeader GuestIdentificationHeader, AuthenticationHeader AuthenticationHeader, HostBusAdapterType Type)
        {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.Type = Type;
        }
        #endregion
    }
}

#pragma warning restore 1591
