using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace vDiskClient
{

    [Serializable]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://www.galdalor.com/vdisk/v1/error")]
    public enum ErrorCode
    {
        GenericError = 0,
        UnsupportedOperation = 1,
    }   // end of ErrorCode enum

    [Serializable]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://www.galdalor.com/vdisk/v1/domain")]
    public enum GuestIdentifierType
    {
        BIOSSerialNumber = 0,
    }   // end of GuestIdentifierType enum

    [Serializable]
    [GeneratedCode("svcutil", "3.0.4506.648")]
    [XmlType(Namespace = "http://www.galdalor.com/vdisk/v1/domain")]
    public enum HostBusAdapterType
    {
        FCP = 0,
        iSCSI = 1,
    }   // end of HostBusAdapterType enum

}   // end of namespace
