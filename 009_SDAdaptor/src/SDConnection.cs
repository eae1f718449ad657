/*
 * Holds the native transport-protocol and virtual-disk interface pointers for one server
 * connection and exposes them along with the server name. Disposing disconnects and then
 * uninitializes COM through Module1.
 */
using System;
using System.Runtime.InteropServices;

namespace SDAdaptor
{
    public partial class SDConnection : IDisposable
    {
        private unsafe ITransportProtocol2* sdTransportProtocol;
        private unsafe IVirtualDisk8* sdSrvr;
        private string _serverName;

        /// <summary>
        /// Disconnect is called while COM is still initialized on this thread, and CoUninitialize
        /// comes last.
        /// </summary>
        private void ReleaseConnection()
        {
            Disconnect();
            Module1.CoUninitialize();
        }

        public string ServerName => _serverName;

        public unsafe IVirtualDisk8* VirtualDiskService => sdSrvr;

        public unsafe ITransportProtocol2* TransportProtocolService => sdTransportProtocol;

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing false this method releases nothing.
            if (disposing)
            {
                ReleaseConnection();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }


}
