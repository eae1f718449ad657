namespace SDAdaptor
{
    public partial class TransportProtocolInfoMarshaler
    {
        /// <summary>
        /// Frees the strings of count entries, 28 bytes apart, and then the array itself.
        /// </summary>
        public unsafe void CleanUpTransportProtocolInfo(_PROTOCOLINFO* p, uint count)
        {
            if (p != null)
            {
                for (uint i = 0; i < count; i++)
                {
                    freeNestedProtocol((_PROTOCOLINFO*)((byte*)p + i * 28));
                }

                Module1.CoTaskMemFree((void*)p);
            }
        }
    }
}
