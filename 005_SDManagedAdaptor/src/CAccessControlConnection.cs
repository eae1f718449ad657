using SDManagedInterfaces;
using System;
using System.Runtime.InteropServices;

namespace SDManagedAdaptor
{
    /// <summary>
    /// Implements the para interface used to pass IAccessControl interface pointers.
    /// </summary>

    public partial class CAccessControlConnection : System.IDisposable
    {
        unsafe private IAccessControl* accessControl;        //pointer to IAccessControl interface
        unsafe private IAccessControl2* accessControl2;        //pointer to IAccessControl2 interface

        unsafe private _IAccessControlEvents* _sdEventSink;   // pointer to _IAccessControlEvents object.
        unsafe private ATL.CComObject<_IAccessControlEvents>* _sdEventSinkObj; // Pointer to CComObject object
        unsafe private IConnectionPoint* _pCP; // Pointer to IConnectionPoint 
        uint _adviseCookie; // Cookie

        //added to hold connection object
        private string _serverName;
        public CAccessControlAdaptor pAdapter;

        /// <summary>
        /// Returns the raw IAccessControl pointer held by this connection. It is valid only until
        /// Dispose disconnects.
        /// </summary>
        unsafe public IAccessControl* GetAccessControl()
        {
            return accessControl;
        }

        unsafe public IAccessControl2* GetAccessControl2()
        {
            return accessControl2;
        }

        /// <summary>
        /// Constructor to connect to ACLAdaptor COM local server of the given server name or IP
        /// </summary>
        /// <returns> N/A</returns>
        /// <param name="server">The server name of IP</param>
        /// <exception name="COMException">Thrown when API call failed</exception>

        public CAccessControlConnection(string server)
        {
            // The server name must be stored before Connect uses it.
            _serverName = server;
            LogUtility.WriteLog("CAccessControlConnection   : " + server);
            // Connect runs in the constructor, so a COMException from it means no instance is
            // created.
            Connect();
        }

        private void ReleaseUnmanagedResources()
        {
            Disconnect();
        }

        /// <summary>
        /// Unlike the other connections, the flag is marshaled as I1 rather than U1. Either way it
        /// is a one-byte bool.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseUnmanagedResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
