using System;
using System.Collections.Generic;

namespace SDManagedInterfaces
{
    /// <summary>
    /// One managed host running the SnapDrive service, as the snap-in knows it: the name and port
    /// it is reached at, and what GetServerInformation learned from it.
    /// </summary>
    public class SnapDriveServer
    {
        public const string strTypePhysicalMachine = "Physical Machine";
        public const string strHyperVTypeVirtualMachine = "Hyper-V Virtual Machine";
        public const string GALDALOR_STR = "GaldaLor";
        public const string IBM_STR = "IBM";
        public const string GaldaLorFullName = "ObdaLin";

        /// <summary>
        /// The name the server was added under; the clients reach the server at it.
        /// </summary>
        public string ServerName;
        /// <summary>
        /// The host's own name as its service reports it; the server name until then.
        /// </summary>
        public string HostName;
        public string PortNo;
        public string SystemType = strTypePhysicalMachine;
        public string OEMName = GALDALOR_STR;
        public string LastDiskRefreshTime = "";
        public bool IsGuestOs;
        public bool MPIOPresent;
        public bool CSVEnabled;
        public bool HyperVRoleEnabled;
        public bool ISCSIInstalled;
        public bool bClusterNode;
        public bool LocalMachine;
        public List<VDInfo> Lunlist = new List<VDInfo>();
        public ModuleStatus Modulestatus;
        public VDSysInfoBuffer sysInfo;
        public eWebServiceVersion eCurrentWebServiceVersion = eWebServiceVersion.eWebServiceVersion_10;
        public SDProxyServer proxyServer;
        public SDAdapterInfo SdAdapterInstance = new SDAdapterInfo();

        public SnapDriveServer(string serverName, string port)
        {
            ServerName = serverName;
            HostName = serverName;
            PortNo = port;
            LocalMachine = string.Compare(serverName, Environment.MachineName, true) == 0;
            proxyServer = new SDProxyServer(this);
            Modulestatus = new ModuleStatus();
            Modulestatus.moduleName = M_EModuleName.M_EMODULENAME_SNAPDRIVE_MODULE;
            Modulestatus.moduleLicenseStatus = M_EModuleLicenseStatus.M_EMODULELICENSESTATUS_UNLICENSED;
        }

        /// <summary>
        /// Throws when the disk provisioning service of the server cannot be reached.
        /// </summary>
        public void ValidateConnction()
        {
            LUNProvisioningClientFactory.CreateInstance(this);
        }

        /// <summary>
        /// Reads the server's system, licence, Hyper-V and web service version information into
        /// this object. bInternalCall is passed on to GetVirtualDiskSystemInfo. The first failure
        /// stops the reading and is returned.
        /// </summary>
        public SDResult GetServerInformation(bool bInternalCall)
        {
            try
            {
                ILUNProvisioningService lunService = LUNProvisioningClientFactory.CreateInstance(this).channel;
                VDSysInfoBuffer info;
                lunService.GetVirtualDiskSystemInfo(bInternalCall, out info);
                sysInfo = info;
                bClusterNode = info.bClusterSystem;
                VDSysInfo node = null;
                foreach (VDSysInfo entry in info.Buffer)
                {
                    if (node == null || string.Compare(entry.szNodeName, HostName, true) == 0)
                    {
                        node = entry;
                    }
                }
                if (node != null)
                {
                    MPIOPresent = node.bIsMPIOInstalled;
                    IsGuestOs = node.bIsGuestOS;
                    ISCSIInstalled = false;
                    foreach (VDDriverProp driver in node.DriverPropBuffer)
                    {
                        ISCSIInstalled |= driver.driverType == M_EDriverType.eDriverType_ISCSI;
                    }
                }

                List<ModuleStatus> modules;
                lunService.GetLicenseInformation(out modules);
                foreach (ModuleStatus module in modules ?? new List<ModuleStatus>())
                {
                    if (module.moduleName == M_EModuleName.M_EMODULENAME_SNAPDRIVE_MODULE)
                    {
                        Modulestatus = module;
                    }
                }

                WCFClientChannel<IHyperVManagementService> hyperV = new WCFClientChannel<IHyperVManagementService>(this, SnapDriveEndpoints.HyperVManagementService);
                try
                {
                    HyperVSystemDetails details;
                    hyperV.channel.IsHyperVRoleEnabled(out HyperVRoleEnabled);
                    hyperV.channel.GetHypervSystemDetails(out details);
                    SystemType = details != null && details.type == M_ESystemModel.TYPE_VIRTUAL_MACHINE ? strHyperVTypeVirtualMachine : strTypePhysicalMachine;
                }
                finally
                {
                    hyperV.CloseServiceChannel();
                }
                CSVEnabled = bClusterNode && HyperVRoleEnabled;

                WebServiceVersionProvider versionProvider = new WebServiceVersionProvider(this);
                eCurrentWebServiceVersion = versionProvider.GetWebServiceVersionInfo(SnapDriveEndpoints.LUNProvisioningServiceName);
                SDVersionInfo version = versionProvider.GetSnapDriveVersionInfo(SnapDriveEndpoints.LUNProvisioningServiceName);
                if (version != null)
                {
                    SdAdapterInstance.SDVersion = version;
                }
                return new SDResult();
            }
            catch (Exception ex)
            {
                return new SDExceptionHandler(ex).sdResult;
            }
        }
    }

    /// <summary>
    /// The SnapDrive service of a server, as far as the snap-in knows it: its version.
    /// </summary>
    public class SDAdapterInfo
    {
        public SDVersionInfo SDVersion = new SDVersionInfo();
    }

    /// <summary>
    /// Asks a server's management service through which proxy and under which host name the
    /// server is reached.
    /// </summary>
    public class SDProxyServer
    {
        private readonly SnapDriveServer server;

        public SDProxyServer(SnapDriveServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Sets the server's host name to the one the service reports.
        /// </summary>
        public void Initialize()
        {
            WCFClientChannel<ISDMgmtSvcService> client = new WCFClientChannel<ISDMgmtSvcService>(server, SnapDriveEndpoints.SDMgmtSvcService);
            try
            {
                string szProxy = "";
                string szHostName = server.HostName;
                bool bServerCore = false;
                SDResult.CheckSDResult(client.channel.GetProxy(server.ServerName, ref szProxy, ref szHostName, ref bServerCore));
                if (!string.IsNullOrEmpty(szHostName))
                {
                    server.HostName = szHostName;
                }
            }
            finally
            {
                client.CloseServiceChannel();
            }
        }
    }
}
