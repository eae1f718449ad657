using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    /// <summary>
    /// Implements the para interface used to pass VirtualDisk interface pointers.
    /// </summary>

    public partial class CVirtualDiskConnection : IDisposable
    {
        unsafe private IVirtualDisk* virtualDisk;    //pointer to IVirtualDisk interface
        unsafe private IVirtualDisk2* virtualDisk2;    //pointer to IVirtualDisk2 interface
        unsafe private IVirtualDisk4* virtualDisk4;    //pointer to IVirtualDisk4 interface
        unsafe private IPathManagement* pathmanagement;        //pointer to IPathManagement interface
        unsafe private IIGroupMgmt* iGroupManagement;   //pointer to IIGroupMgmt interface
        unsafe private INTFSHolePunch* iNTFSHolePunch; //pointer to INTFSHolePunch interface
        unsafe private ISnapDriveInterfaceVersion* snapDriveInterfaceVersion; //pointer to ISnapDriveInterfaceVersion interface

        /// <summary>
        /// The event sink, its CComObject holder, the connection point and the advise cookie
        /// together track one event subscription. They are set up by Connect and released by
        /// Disconnect.
        /// </summary>
        unsafe private _IVirtualDiskEvents* _sdEventSink;   // pointer to _IVirtualDiskEvents object.
        unsafe private ATL.CComObject<_IVirtualDiskEvents>* _sdEventSinkObj; // Pointer to CComObject object
        unsafe private IConnectionPoint* _pCP; // Pointer to IConnectionPoint 
        uint _adviseCookie; // Cookie

        //using for adapter connection
        private string _serverName;
        public CVirtualDiskAdaptor pAdapter;  //keep a pointer of CVirtualDiskAdaptor


        /// <summary>
        /// Constructor to connect to LUNAdaptor COM local server of the given server name or IP
        /// </summary>
        /// <returns> N/A</returns>
        /// <param name="server">The server name of IP</param>
        /// <exception name="COMException">Thrown when API call failed</exception>

        public CVirtualDiskConnection(string server)
        {
            // _serverName must be set before Connect runs, because that is the server Connect
            // reaches.
            _serverName = server;
            LogUtility.WriteLog("CVirtualDiskConnection constructor called");
            // Connect runs inside the constructor, so a failed connection throws a COMException
            // and no object is created.
            Connect();
        }

        private void ReleaseUnmanagedResources()
        {
            Disconnect();
        }
        /// <summary>
        /// These getters return raw interface pointers held by this connection. A pointer is only
        /// usable until Dispose runs Disconnect.
        /// </summary>
        unsafe public IVirtualDisk* GetVirtualDisk()
        {
            return virtualDisk;
        }
        unsafe public IVirtualDisk2* GetVirtualDisk2()
        {
            return virtualDisk2;
        }
        unsafe public IVirtualDisk4* GetVirtualDisk4()
        {
            return virtualDisk4;
        }
        unsafe public INTFSHolePunch* GetINTFSHolePunch()
        {
            return iNTFSHolePunch;
        }
        unsafe public ISnapDriveInterfaceVersion* GetSnapDriveInterfaceVersion()
        {
            return snapDriveInterfaceVersion;
        }

        /// <summary>
        /// Disconnect runs only on the disposing path. There is no finalizer, so a connection that
        /// is never disposed is never disconnected.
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
            // SuppressFinalize is called even though no finalizer is declared here.
            GC.SuppressFinalize(this);
        }
    }
}
