#pragma warning disable 1591

namespace vDiskClient {
    using System.ServiceModel;
    
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="HostBusAdapterListResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class HostBusAdapterListResponse
    {
        #region Constructors
        public HostBusAdapterListResponse()
        {
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="StorageResourceAttach", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class StorageResourceAttachRequest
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
        public StorageResourceAttachRequest()
        {
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="StorageResourceAttachResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class StorageResourceAttachResponse
    {
        #region Constructors
        public StorageResourceAttachResponse()
        {
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="StorageResourceDetach", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class StorageResourceDetachRequest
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
        public StorageResourceDetachRequest()
        {
        }
        #endregion
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="StorageResourceDetachResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class StorageResourceDetachResponse
    {
        #region Constructors
        public StorageResourceDetachResponse()
        {
        }
        #endregion
    }
}

#pragma warning restore 1591
