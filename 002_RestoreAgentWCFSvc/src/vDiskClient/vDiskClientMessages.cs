namespace vDiskClient {
    
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="HostBusAdapterListResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class HostBusAdapterListResponse
    {
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="StorageResourceAttach", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class StorageResourceAttachRequest
    {
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="StorageResourceAttachResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class StorageResourceAttachResponse
    {
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="StorageResourceDetach", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class StorageResourceDetachRequest
    {
    }

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="StorageResourceDetachResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class StorageResourceDetachResponse
    {
    }
}
