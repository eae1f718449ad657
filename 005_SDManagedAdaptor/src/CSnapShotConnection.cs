using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;
using SDAPIInterface;

namespace SDManagedAdaptor
{
    /// <summary>
    /// Implements the para interface used to pass SnapShot interface pointers.
    /// </summary>

    public partial class CSnapShotConnection : IDisposable
    {
        unsafe private ISnapShot* snapshot;        //pointer to ISnapShot interface
        unsafe private ISnapShot2* snapshot2;        //pointer to ISnapShot2 interface
        unsafe private ISnapShot3* snapshot3;        //pointer to ISnapShot3 interface
        unsafe private ISnapShot4* snapshot4;        //pointer to ISnapShot4 interface
        unsafe private ISnapVault* snapVault;        //pointer to ISnapVault interface
        
        unsafe private _ISnapShotEvents* _sdEventSink;   // pointer to _ISnapShotEvents object.
        unsafe private ATL.CComObject<_ISnapShotEvents>* _sdEventSinkObj; // Pointer to CComObject object
        unsafe private IConnectionPoint* _pCP; // Pointer to IConnectionPoint 
        uint _adviseCookie; // Cookie

        //added to hold connection object
        private string _serverName;

        /// <summary>
        /// The adaptor reference is public and is not released in Dispose.
        /// </summary>
        public CSnapShotAdaptor pAdapter;

        /// <summary>
        /// The pointers returned here are owned by this connection and become invalid once
        /// Disconnect has run through Dispose.
        /// </summary>
        unsafe public ISnapShot* GetSnapShot()
        {
            return snapshot;
        }

        unsafe public ISnapShot2* GetSnapShot2()
        {
            return snapshot2;
        }
        unsafe public ISnapShot3* GetSnapShot3()
        {
            return snapshot3;
        }
        unsafe public ISnapShot4* GetSnapShot4()
        {
            return snapshot4;
        }
        unsafe public ISnapVault* GetSnapVault()
        {
            return snapVault;
        }

        /// <summary>
        /// Constructor to connect to SnapShotAdaptor COM local server of the given server name or IP
        /// </summary>
        /// <returns> N/A</returns>
        /// <param name="server">The server name of IP</param>
        /// <exception name="COMException">Thrown when API call failed</exception>

        public CSnapShotConnection(string server)
        {
            // The server name is stored before Connect and also logged, so a failed connection can
            // be traced to its target.
            _serverName = server;
            LogUtility.WriteLog("CSnapShotConnection   : " + server);
            // Connect is called during construction, so a connection failure surfaces as an
            // exception from new.
            Connect();
        }

        private void ReleaseUnmanagedResources()
        {
            Disconnect();
        }

        /// <summary>
        /// Disconnect runs only when Dispose is called explicitly. Without a finalizer, no cleanup
        /// happens on collection.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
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
