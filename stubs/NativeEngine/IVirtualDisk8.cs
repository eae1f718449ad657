// Stands in for the native engine's IVirtualDisk8 COM interface (the virtual disk service).
// SDAdaptor only holds pointers to it, so the type is opaque.
namespace SDAdaptor
{
    public struct IVirtualDisk8
    {
    }
}
