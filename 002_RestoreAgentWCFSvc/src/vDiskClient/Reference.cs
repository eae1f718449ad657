namespace vDiskClient {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/vdisk/v1/operation")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(VDiskDiscoverResult)), System.Xml.Serialization.XmlIncludeAttribute(typeof(VDiskCloneCreateResult))]
    public class OperationInfo {
        
        private OperationReference operationReferenceField;
        
        private OperationStatus statusField;
        
        private Error errorField;
        
        private object resultField;
        
        private Message[] messagesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public OperationReference OperationReference {
            get {
                return this.operationReferenceField;
            }
            set {
                this.operationReferenceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public OperationStatus Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public Error Error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public object Result {
            get {
                return this.resultField;
            }
            set {
                this.resultField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=4)]
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false, Namespace="http://www.galdalor.com/vdisk/v1/message")]
        public Message[] Messages {
            get {
                return this.messagesField;
            }
            set {
                this.messagesField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/vdisk/v1/common")]
    public class Credential {
        
        private string usernameField;
        
        private string passwordField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/vdisk/v1/domain")]
    public class OperatingSystem {
        
        private string typeField;
        
        private string versionField;
        
        private string architectureField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string Architecture {
            get {
                return this.architectureField;
            }
            set {
                this.architectureField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.galdalor.com/vdisk/v1/domain")]
    public class GuestVisibleGuestInfo {
        
        private GuestIdentifier identifierField;
        
        private string hostNameField;
        
        private OperatingSystem operatingSystemField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public GuestIdentifier Identifier {
            get {
                return this.identifierField;
            }
            set {
                this.identifierField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string HostName {
            get {
                return this.hostNameField;
            }
            set {
                this.hostNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public OperatingSystem OperatingSystem {
            get {
                return this.operatingSystemField;
            }
            set {
                this.operatingSystemField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/vdisk/v1")]
    public class ClientIdentificationHeader {
        
        private string clientDescriptorField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string ClientDescriptor {
            get {
                return this.clientDescriptorField;
            }
            set {
                this.clientDescriptorField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/vdisk/v1")]
    public class GuestIdentificationHeader {
        
        private GuestVisibleGuestInfo guestInfoField;
        
        private string guestUsernameField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public GuestVisibleGuestInfo GuestInfo {
            get {
                return this.guestInfoField;
            }
            set {
                this.guestInfoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string GuestUsername {
            get {
                return this.guestUsernameField;
            }
            set {
                this.guestUsernameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/vdisk/v1")]
    public class AuthenticationHeader {
        
        private Credential serviceCredentialField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public Credential ServiceCredential {
            get {
                return this.serviceCredentialField;
            }
            set {
                this.serviceCredentialField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="VersionGet", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    public class VersionGetRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.VersionHeader VersionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.ClientIdentificationHeader ClientIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.GuestIdentificationHeader GuestIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.AuthenticationHeader AuthenticationHeader;
        
        public VersionGetRequest() {
        }
        
        public VersionGetRequest(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader) {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="VersionGetResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    public class VersionGetResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public vDiskClient.Version APIVersion;
        
        public VersionGetResponse() {
        }
        
        public VersionGetResponse(vDiskClient.Version APIVersion) {
            this.APIVersion = APIVersion;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IsGuestOperatingSystemSupported", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    public class IsGuestOperatingSystemSupportedRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.VersionHeader VersionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.ClientIdentificationHeader ClientIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.GuestIdentificationHeader GuestIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public vDiskClient.OperatingSystem OperatingSystem;
        
        public IsGuestOperatingSystemSupportedRequest() {
        }
        
        public IsGuestOperatingSystemSupportedRequest(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, vDiskClient.OperatingSystem OperatingSystem) {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.OperatingSystem = OperatingSystem;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IsGuestOperatingSystemSupportedResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    public class IsGuestOperatingSystemSupportedResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public bool IsSupported;
        
        public IsGuestOperatingSystemSupportedResponse() {
        }
        
        public IsGuestOperatingSystemSupportedResponse(bool IsSupported) {
            this.IsSupported = IsSupported;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ImplementationPropertiesGet", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    public class ImplementationPropertiesGetRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.VersionHeader VersionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.ClientIdentificationHeader ClientIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.GuestIdentificationHeader GuestIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.AuthenticationHeader AuthenticationHeader;
        
        public ImplementationPropertiesGetRequest() {
        }
        
        public ImplementationPropertiesGetRequest(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader) {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ImplementationPropertiesGetResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    public class ImplementationPropertiesGetResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public vDiskClient.ImplementationProperties ImplementationProperties;
        
        public ImplementationPropertiesGetResponse() {
        }
        
        public ImplementationPropertiesGetResponse(vDiskClient.ImplementationProperties ImplementationProperties) {
            this.ImplementationProperties = ImplementationProperties;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AttributeList", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    public class AttributeListRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.VersionHeader VersionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.ClientIdentificationHeader ClientIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.GuestIdentificationHeader GuestIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public string AttributeBundle;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("String", IsNullable=false, Namespace="http://www.galdalor.com/vdisk/v1/common")]
        public string[] AttributeNames;
        
        public AttributeListRequest() {
        }
        
        public AttributeListRequest(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, string AttributeBundle, string[] AttributeNames) {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.AttributeBundle = AttributeBundle;
            this.AttributeNames = AttributeNames;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="AttributeListResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    public class AttributeListResponse {
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false, Namespace="http://www.galdalor.com/vdisk/v1/common")]
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public vDiskClient.Attribute[] Attributes;
        
        public AttributeListResponse() {
        }
        
        public AttributeListResponse(vDiskClient.Attribute[] Attributes) {
            this.Attributes = Attributes;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="OperationQuery", WrapperNamespace="http://www.galdalor.com/vdisk/v1/operation", IsWrapped=true)]
    public class OperationQueryRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.VersionHeader VersionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.ClientIdentificationHeader ClientIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.GuestIdentificationHeader GuestIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/operation", Order=0)]
        public vDiskClient.OperationReference OperationReference;
        
        public OperationQueryRequest() {
        }
        
        public OperationQueryRequest(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, vDiskClient.OperationReference OperationReference) {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.OperationReference = OperationReference;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="OperationQueryResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1/operation", IsWrapped=true)]
    public class OperationQueryResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/operation", Order=0)]
        public vDiskClient.OperationInfo OperationInfo;
        
        public OperationQueryResponse() {
        }
        
        public OperationQueryResponse(vDiskClient.OperationInfo OperationInfo) {
            this.OperationInfo = OperationInfo;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="OperationIterate", WrapperNamespace="http://www.galdalor.com/vdisk/v1/operation", IsWrapped=true)]
    public class OperationIterateRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.VersionHeader VersionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.ClientIdentificationHeader ClientIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.GuestIdentificationHeader GuestIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/iteration", Order=0)]
        public uint MaxIterationSize;
        
        public OperationIterateRequest() {
        }
        
        public OperationIterateRequest(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, uint MaxIterationSize) {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.MaxIterationSize = MaxIterationSize;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="OperationIterateResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1/operation", IsWrapped=true)]
    public class OperationIterateResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/iteration", Order=0)]
        public vDiskClient.IterationResult IterationResult;
        
        public OperationIterateResponse() {
        }
        
        public OperationIterateResponse(vDiskClient.IterationResult IterationResult) {
            this.IterationResult = IterationResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="OperationCancel", WrapperNamespace="http://www.galdalor.com/vdisk/v1/operation", IsWrapped=true)]
    public class OperationCancelRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.VersionHeader VersionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.ClientIdentificationHeader ClientIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.GuestIdentificationHeader GuestIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/operation", Order=0)]
        public vDiskClient.OperationReference OperationReference;
        
        public OperationCancelRequest() {
        }
        
        public OperationCancelRequest(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, vDiskClient.OperationReference OperationReference) {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.OperationReference = OperationReference;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="OperationCancelResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1/operation", IsWrapped=true)]
    public class OperationCancelResponse {
        
        public OperationCancelResponse() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IteratorNext", WrapperNamespace="http://www.galdalor.com/vdisk/v1/iteration", IsWrapped=true)]
    public class IteratorNextRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.VersionHeader VersionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.ClientIdentificationHeader ClientIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.GuestIdentificationHeader GuestIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/iteration", Order=0)]
        public vDiskClient.IteratorReference Iterator;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/iteration", Order=1)]
        public uint MaxIterationSize;
        
        public IteratorNextRequest() {
        }
        
        public IteratorNextRequest(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, vDiskClient.IteratorReference Iterator, uint MaxIterationSize) {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.Iterator = Iterator;
            this.MaxIterationSize = MaxIterationSize;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IteratorNextResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1/iteration", IsWrapped=true)]
    public class IteratorNextResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/iteration", Order=0)]
        public vDiskClient.IterationResult IterationResult;
        
        public IteratorNextResponse() {
        }
        
        public IteratorNextResponse(vDiskClient.IterationResult IterationResult) {
            this.IterationResult = IterationResult;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IteratorCancel", WrapperNamespace="http://www.galdalor.com/vdisk/v1/iteration", IsWrapped=true)]
    public class IteratorCancelRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.VersionHeader VersionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.ClientIdentificationHeader ClientIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.GuestIdentificationHeader GuestIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/iteration", Order=0)]
        public vDiskClient.IteratorReference Iterator;
        
        public IteratorCancelRequest() {
        }
        
        public IteratorCancelRequest(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, vDiskClient.IteratorReference Iterator) {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.Iterator = Iterator;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="IteratorCancelResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1/iteration", IsWrapped=true)]
    public class IteratorCancelResponse {
        
        public IteratorCancelResponse() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="VDiskDiscover", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    public class VDiskDiscoverRequest {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.VersionHeader VersionHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.ClientIdentificationHeader ClientIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.GuestIdentificationHeader GuestIdentificationHeader;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://www.galdalor.com/vdisk/v1")]
        public vDiskClient.AuthenticationHeader AuthenticationHeader;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1", Order=0)]
        public vDiskClient.DiscoveryFilter DiscoveryFilter;
        
        public VDiskDiscoverRequest() {
        }
        
        public VDiskDiscoverRequest(vDiskClient.VersionHeader VersionHeader, vDiskClient.ClientIdentificationHeader ClientIdentificationHeader, vDiskClient.GuestIdentificationHeader GuestIdentificationHeader, vDiskClient.AuthenticationHeader AuthenticationHeader, vDiskClient.DiscoveryFilter DiscoveryFilter) {
            this.VersionHeader = VersionHeader;
            this.ClientIdentificationHeader = ClientIdentificationHeader;
            this.GuestIdentificationHeader = GuestIdentificationHeader;
            this.AuthenticationHeader = AuthenticationHeader;
            this.DiscoveryFilter = DiscoveryFilter;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="VDiskDiscoverResponse", WrapperNamespace="http://www.galdalor.com/vdisk/v1", IsWrapped=true)]
    public class VDiskDiscoverResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.galdalor.com/vdisk/v1/operation", Order=0)]
        public vDiskClient.OperationReference OperationReference;
        
        public VDiskDiscoverResponse() {
        }
        
        public VDiskDiscoverResponse(vDiskClient.OperationReference OperationReference) {
            this.OperationReference = OperationReference;
        }
    }
}
