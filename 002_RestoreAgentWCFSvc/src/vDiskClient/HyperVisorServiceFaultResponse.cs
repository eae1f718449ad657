namespace vDiskClient.www.galdalor.com.vdisk.v1.error {
    
    
    /// <summary>
    /// Detail of the faults the vDisk web service returns; Error.Code tells a generic error from an
    /// operation the service does not support.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.648")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.galdalor.com/vdisk/v1/error")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.galdalor.com/vdisk/v1/error", IsNullable=false)]
    public class HyperVisorServiceFaultResponse {
        
        private vDiskClient.Error errorField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public vDiskClient.Error Error {
            get {
                return this.errorField;
            }
            set {
                this.errorField = value;
            }
        }
    }
}
