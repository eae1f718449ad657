using System;
using System.Runtime.InteropServices;

namespace SDAdaptor
{
    public partial class SDConnection
    {
        /// <summary>
        /// Releases the native interfaces and clears them, so a second call releases nothing.
        /// </summary>
        public unsafe void Disconnect()
        {
            if (sdTransportProtocol != null)
            {
                Marshal.Release((IntPtr)sdTransportProtocol);
                sdTransportProtocol = null;
            }

            if (sdSrvr != null)
            {
                Marshal.Release((IntPtr)sdSrvr);
                sdSrvr = null;
            }
        }
    }
}
