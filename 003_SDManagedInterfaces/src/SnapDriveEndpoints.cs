using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using SnapDrive.Proxy;

namespace SDManagedInterfaces
{
    /// <summary>
    /// Where each service contract of a SnapDrive server listens, and the binding both sides use.
    /// Each address is a format: {0} is the server name, {1} its port.
    /// </summary>
    public static class SnapDriveEndpoints
    {
        /// <summary>
        /// ILUNProvisioningService and ILUNProvisioningService_v11.
        /// </summary>
        public const string LUNProvisioningService = LegacyEndpointUrls.LUNProvisioningServiceBaseAddress;

        /// <summary>
        /// ISnapShotManagementService and ISnapShotManagementService_v11.
        /// </summary>
        public const string SnapShotManagementService = LegacyEndpointUrls.ServiceBaseAddress + "SnapShotManagementService";

        public const string SpaceReservationsMonitorService = LegacyEndpointUrls.ServiceBaseAddress + "SpaceReservationsMonitorService";

        public const string SnapVaultManagementService = LegacyEndpointUrls.SnapVaultServiceBaseAddress;

        public const string iSCSIManagementService = LegacyEndpointUrls.iSCSIServiceBaseAddress;

        public const string FCPManagementService = LegacyEndpointUrls.ServiceBaseAddress + "FCPManagementService";

        public const string PathManagementService = LegacyEndpointUrls.PathManagementServiceBaseAddress;

        public const string iGroupManagementService = LegacyEndpointUrls.iGroupManagementServiceBaseAddress;

        public const string TransportProtocolService = LegacyEndpointUrls.ServiceBaseAddress + "TransportProtocolService";

        public const string ConfigManagementService = LegacyEndpointUrls.ServiceBaseAddress + "ConfigManagementService";

        public const string HyperVManagementService = LegacyEndpointUrls.ServiceBaseAddress + "HyperVManagementService";

        public const string HyperVManagementService2 = LegacyEndpointUrls.ServiceBaseAddress + "HyperVManagementService2";

        /// <summary>
        /// IVirtualServerManagementService and IVirtualServerManagementService_v11.
        /// </summary>
        public const string VirtualServerManagementService = LegacyEndpointUrls.ServiceBaseAddress + "VirtualServerManagementService";

        public const string SDMgmtSvcService = LegacyEndpointUrls.ServiceBaseAddress + "SDMgmtSvcService";

        /// <summary>
        /// The service name under which GetWebServicesInfo reports the URLs, and so the version,
        /// of the disk provisioning service.
        /// </summary>
        public const string LUNProvisioningServiceName = "LUNProvisioningService";

        /// <summary>
        /// The address of a contract on a server, e.g. FormatAddress(LUNProvisioningService,
        /// "host1", port) gives "net.tcp://host1:{port}/SnapDrive/SDProvision_DR".
        /// </summary>
        public static string FormatAddress(string addressFormat, string serverName, string port)
        {
            return string.Format(addressFormat, serverName, port);
        }

        /// <summary>
        /// The binding of every client and endpoint: net.tcp without transport or message
        /// security, with room for long lists of disks and snapshots, and a channel open that ends
        /// within ten seconds. A service host gives all its endpoints this one instance, so that
        /// they share one listener on the port.
        /// </summary>
        public static readonly Binding Binding = CreateBinding();

        private static Binding CreateBinding()
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            binding.MaxReceivedMessageSize = 16 * 1024 * 1024;
            binding.ReaderQuotas.MaxArrayLength = 16 * 1024 * 1024;
            binding.ReaderQuotas.MaxStringContentLength = 16 * 1024 * 1024;
            binding.OpenTimeout = TimeSpan.FromSeconds(10);
            return binding;
        }
    }
}
