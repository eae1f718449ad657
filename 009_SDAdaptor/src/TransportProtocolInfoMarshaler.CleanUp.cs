namespace SDAdaptor
{
    public partial class TransportProtocolInfoMarshaler
    {
        /// <summary>
        /// Frees the strings of count entries and then the array itself.
        /// </summary>
        public unsafe void CleanUpTransportProtocolInfo(_PROTOCOLINFO* p, uint count)
        {
            _PROTOCOLINFO__BUFFER buffer = new _PROTOCOLINFO__BUFFER { count = count, protocolInfo = p };
            CleanUpTransportProtocolInfo(&buffer);
        }
    }
}
