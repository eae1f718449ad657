// Stands in for the native engine's _PROTOCOLINFO struct and its buffer _PROTOCOLINFO__BUFFER.
// SDAdaptor reads _PROTOCOLINFO only through byte offsets inside 28-byte entries, so it is opaque here.
using System.Runtime.InteropServices;

namespace SDAdaptor
{
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    public struct _PROTOCOLINFO
    {
    }

    public unsafe struct _PROTOCOLINFO__BUFFER
    {
        public uint count;
        public _PROTOCOLINFO* protocolInfo;
    }
}
