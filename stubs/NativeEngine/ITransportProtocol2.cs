// Stands in for the native engine's ITransportProtocol2 COM interface (the transport protocol service).
// SDAdaptor only holds pointers to it, so the type is opaque.
namespace SDAdaptor
{
    public struct ITransportProtocol2
    {
    }
}
