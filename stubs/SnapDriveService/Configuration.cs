// Stand-in for the SnapDrive service on a managed server (the service commands storage systems
// and is not rebuilt): the service's configuration and the host's identity, i.e. transport
// protocol settings (ITransportProtocolService), web service and DFM configuration
// (IConfigManagementService), Hyper-V (IHyperVManagementService, IHyperVManagementService2), the
// ESX login of a virtual machine (IVirtualServerManagementService) and the host name and proxy
// (ISDMgmtSvcService).
using System;
using System.Collections.Generic;
using SDManagedInterfaces;

namespace SnapDriveService
{
    public partial class SnapDriveServiceStandIn : ITransportProtocolService, IConfigManagementService, IHyperVManagementService, IHyperVManagementService2, IVirtualServerManagementService, ISDMgmtSvcService
    {
        #region Transport protocols

        public SDResult GetProtocolInfo(out List<TransportProtocol> protocolBuffer)
        {
            Trace("GetProtocolInfo");
            lock (state)
            {
                protocolBuffer = new List<TransportProtocol>(state.TransportProtocols);
            }
            return new SDResult();
        }

        public SDResult DeleteProtocol(string protocol)
        {
            Trace("DeleteProtocol", protocol);
            return Answer(delegate
            {
                lock (state)
                {
                    if (state.TransportProtocols.RemoveAll(p => string.Compare(p.name, protocol, true) == 0) == 0)
                    {
                        throw Refusal(Errors.NotFound, "No transport protocol is set for {0}.", protocol);
                    }
                }
            });
        }

        /// <summary>
        /// Adds settings (or, without bAppend, replaces all of them). HTTP and HTTPS need a port
        /// and a user name; a storage system has at most one setting.
        /// </summary>
        public SDResult AddProtocol(bool bAppend, List<TransportProtocol> protocolBuffer)
        {
            Trace("AddProtocol", bAppend, protocolBuffer == null ? 0 : protocolBuffer.Count);
            return Answer(delegate
            {
                lock (state)
                {
                    List<TransportProtocol> protocols = bAppend ? new List<TransportProtocol>(state.TransportProtocols) : new List<TransportProtocol>();
                    foreach (TransportProtocol protocol in protocolBuffer ?? new List<TransportProtocol>())
                    {
                        if (string.IsNullOrEmpty(protocol.name))
                        {
                            throw Refusal(Errors.InvalidArgument, "Name the storage system the transport protocol is for.");
                        }
                        if (protocol.eType != M_EProtocolType.eProtocolType_RPC && protocol.eType != M_EProtocolType.eProtocolType_HTTP && protocol.eType != M_EProtocolType.eProtocolType_HTTPS)
                        {
                            throw Refusal(Errors.InvalidArgument, "The transport protocol of {0} must be RPC, HTTP or HTTPS.", protocol.name);
                        }
                        if (protocol.eType != M_EProtocolType.eProtocolType_RPC && (protocol.port == 0 || protocol.port > 65535 || string.IsNullOrEmpty(protocol.userName)))
                        {
                            throw Refusal(Errors.InvalidArgument, "HTTP and HTTPS need a port and a user name for {0}.", protocol.name);
                        }
                        if (protocols.Exists(p => string.Compare(p.name, protocol.name, true) == 0))
                        {
                            throw Refusal(Errors.AlreadyExists, "A transport protocol is already set for {0}.", protocol.name);
                        }
                        protocols.Add(protocol);
                    }
                    state.TransportProtocols = protocols;
                }
            });
        }

        /// <summary>
        /// Tests the setting for the named storage system (or the default one): the storage system
        /// must be known. The stored credentials are filled in (those given are used when none are
        /// stored).
        /// </summary>
        public SDResult VerifyProtocol(ref TransportProtocol protocol)
        {
            Trace("VerifyProtocol", protocol.name, protocol.eType, protocol.port);
            TransportProtocol tested = protocol;
            SDResult result = Answer(delegate
            {
                lock (state)
                {
                    StorageSystem filer = FindStorageSystem(tested.name);
                    TransportProtocol stored = state.TransportProtocols.Find(p => string.Compare(p.name, filer.Name, true) == 0)
                        ?? state.TransportProtocols.Find(p => p.name == ServiceState.DefaultProtocolName);
                    if (stored != null && !string.IsNullOrEmpty(stored.userName))
                    {
                        tested.userName = stored.userName;
                        tested.password = stored.password;
                    }
                    if (tested.eType != M_EProtocolType.eProtocolType_RPC && string.IsNullOrEmpty(tested.userName))
                    {
                        throw Refusal(Errors.AccessDenied, "No user name is set for {0} over {1}; set the credentials first.", filer.Name, tested.eType);
                    }
                    tested.name = filer.Name;
                }
            });
            protocol = tested;
            return result;
        }

        #endregion

        #region Configuration

        /// <summary>
        /// The real service lists its DFM configurations; this stub throws instead of answering, as
        /// do the other DFM members below.
        /// </summary>
        public void GetDFMConfigList(out List<DFMConfig> DFMConfigBuffer)
        {
            throw Uncalled();
        }

        public void SetDFMConfig(DFMConfig config)
        {
            throw Uncalled();
        }

        public void DeleteDFMConfig(string szHostName, string szUserName)
        {
            throw Uncalled();
        }

        /// <summary>
        /// Each hosted service with the URLs of its interfaces; the v11 contracts are announced by
        /// their "/v_11" addresses.
        /// </summary>
        public void GetWebServicesInfo(out GetWebServicesInfoResponse response)
        {
            Trace("GetWebServicesInfo");
            response = new GetWebServicesInfoResponse();
            response.WebServicesInfo = new List<SDWebServiceInfo>();
            foreach (Endpoint endpoint in Endpoints)
            {
                SDWebServiceInfo service = new SDWebServiceInfo();
                service.ServiceName = endpoint.ServiceName;
                service.Interfaces = new List<SDInterfaceInfo>();
                SDInterfaceInfo contract = new SDInterfaceInfo();
                contract.InterfaceName = endpoint.Contract.Name;
                contract.URLForInterface = new List<string>();
                string address = SnapDriveEndpoints.FormatAddress(endpoint.AddressFormat, state.Host.Name, port);
                contract.URLForInterface.Add(address);
                if (endpoint.Version11)
                {
                    contract.URLForInterface.Add(address + Version11Suffix);
                }
                service.Interfaces.Add(contract);
                response.WebServicesInfo.Add(service);
            }
            response.SnapDriveVersion = new SDVersionInfo();
            response.SnapDriveVersion.Major = ServiceVersion.Major;
            response.SnapDriveVersion.Minor = ServiceVersion.Minor;
        }

        #endregion

        #region Hyper-V

        /// <summary>
        /// The host is not a Hyper-V parent, and not a Hyper-V guest either.
        /// </summary>
        public void IsHyperVRoleEnabled(out bool bRoleEnabled)
        {
            // Always false in this stub, whatever the host is; the real service reports whether
            // the host actually has the Hyper-V role.
            Trace("IsHyperVRoleEnabled");
            bRoleEnabled = false;
        }

        public void GetHypervSystemDetails(out HyperVSystemDetails details)
        {
            Trace("GetHypervSystemDetails");
            details = new HyperVSystemDetails();
            FillSystemDetails(details);
        }

        private void FillSystemDetails(HyperVSystemDetails details)
        {
            details.type = M_ESystemModel.TYPE_PHYSICAL_MACHINE;
            details.bServerCore = false;
            details.bWebServiceSupport = true;
            details.szHostName = state.Host.Name;
        }

        /// <summary>
        /// No SCSI controller of a Hyper-V virtual machine is available for pass-through disks.
        /// </summary>
        public void GetHypervSystemDetails2(out HyperVSystemDetails2 details2, string vm_name)
        {
            Trace("GetHypervSystemDetails2", vm_name);
            details2 = new HyperVSystemDetails2();
            FillSystemDetails(details2);
        }

        void IHyperVManagementService2.CanConnectVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, out VDConnectInfo pConnectInfo)
        {
            CanConnectVirtualDiskUsingFilerNameAndPath(filername, filerpath, out pConnectInfo, true);
        }

        void IHyperVManagementService2.CanCreateVirtualDiskUsingFilerNameAndPath(string filername, string filerpath, out VDCreateInfo vdCreateInfo)
        {
            CanCreateVirtualDiskUsingFilerNameAndPath(filername, filerpath, out vdCreateInfo, true);
        }

        void IHyperVManagementService2.ConnectVirtualDisk(VDConnectParam pConnectParam, out VDInfo VDInfo)
        {
            throw NotHyperVGuest();
        }

        void IHyperVManagementService2.CreateVirtualDisk(VDCreateParam pCreateParam, out VDInfo VDInfo)
        {
            throw NotHyperVGuest();
        }

        public void AttachPassthroughDiskToVM(string filername, string filerpath, string vm_name)
        {
            throw NotHyperVGuest();
        }

        public void DetachPassthroughDiskFromVM(string filername, string filerpath, string vm_name, int iOpType)
        {
            throw NotHyperVGuest();
        }

        public void SetHyperVParentConfig(HyperVParentConfig inParentConfig)
        {
            throw NotHyperVGuest();
        }

        public void RemoveHyperVParentConfig(string HostName)
        {
            throw NotHyperVGuest();
        }

        private Exception NotHyperVGuest()
        {
            return Refusal(Errors.NotSupported, "{0} is not a Hyper-V virtual machine; pass-through disks are not supported on it.", state.Host.Name);
        }

        #endregion

        #region Virtual server (ESX login)

        private void CheckGuest()
        {
            if (!state.Host.IsGuest)
            {
                throw Refusal(Errors.NotSupported, "{0} is not a virtual machine; it has no VirtualCenter or ESX server login.", state.Host.Name);
            }
        }

        /// <summary>
        /// strIp is the server's address or its SDK URL (https://server:443/sdk); the address is
        /// kept.
        /// </summary>
        public SDResult SetVirtualServerAuthentication(string strIp, string strUserName, string strPassword)
        {
            Trace("SetVirtualServerAuthentication", strIp, strUserName);
            return Answer(delegate
            {
                lock (state)
                {
                    CheckGuest();
                    string address = (strIp ?? "").Trim();
                    Uri uri;
                    if (Uri.TryCreate(address, UriKind.Absolute, out uri) && uri.Host.Length > 0)
                    {
                        address = uri.DnsSafeHost;
                    }
                    if (address.Length == 0 || Uri.CheckHostName(address) == UriHostNameType.Unknown)
                    {
                        throw Refusal(Errors.InvalidArgument, "'{0}' is not the address of a VirtualCenter or ESX server.", strIp);
                    }
                    if (string.IsNullOrEmpty(strUserName))
                    {
                        throw Refusal(Errors.InvalidArgument, "Enter the user name for {0}.", address);
                    }
                    UserCredentials credentials = new UserCredentials();
                    credentials.szIPaddress = address;
                    credentials.szUserName = strUserName;
                    credentials.szPassword = strPassword ?? "";
                    state.VirtualServerCredentials = credentials;
                }
            });
        }

        public SDResult GetVirtualServerAuthentication(out UserCredentials usrCrd)
        {
            Trace("GetVirtualServerAuthentication");
            UserCredentials credentials = null;
            SDResult result = Answer(delegate
            {
                lock (state)
                {
                    CheckGuest();
                    credentials = state.VirtualServerCredentials ?? new UserCredentials();
                }
            });
            usrCrd = credentials;
            return result;
        }

        public SDResult IsGuestOs(out bool boolGuestOs)
        {
            Trace("IsGuestOs");
            boolGuestOs = state.Host.IsGuest;
            return new SDResult();
        }

        public SDResult DeleteVSConfig()
        {
            Trace("DeleteVSConfig");
            return Answer(delegate
            {
                lock (state)
                {
                    CheckGuest();
                    if (state.VirtualServerCredentials == null)
                    {
                        throw Refusal(Errors.NotFound, "No VirtualCenter or ESX server login is set.");
                    }
                    state.VirtualServerCredentials = null;
                }
            });
        }

        #endregion

        #region Host name and proxy

        public SDResult GetConnectionString(string ServerName, string ConnectionString, ref string Modifiedconnectionstring)
        {
            throw Uncalled();
        }

        /// <summary>
        /// The host is reached directly (no proxy) under its own name.
        /// </summary>
        public SDResult GetProxy(string ServerName, ref string Proxy, ref string szHostName, ref bool bServerCore)
        {
            Trace("GetProxy", ServerName);
            Proxy = "";
            szHostName = state.Host.Name;
            bServerCore = false;
            return new SDResult();
        }

        #endregion
    }
}
