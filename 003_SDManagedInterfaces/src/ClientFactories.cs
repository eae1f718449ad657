/*
 * Builds the per-server WCF clients used to reach the service's endpoints. Each factory except the
 * configuration one keeps a ClientCache whose lambda says how to build a client for a server.
 * CreateInstance asks that cache for a client, and RemoveClient and ShutDownFactory, where a
 * factory has them, drop one server's client or all of them. The provisioning and snapshot clients
 * also implement callback interfaces: their constructor opens the channel and subscribes, the
 * service's callbacks arrive through their callback methods and are raised as events, and
 * OnClosing unsubscribes. The configuration factory skips the cache and returns a new client on
 * each call.
 */
using System;

namespace SDManagedInterfaces
{
    /// <summary>
    /// The disk provisioning client of one server. It subscribes to the service's progress
    /// callbacks and raises them as events.
    /// </summary>
    public class LUNProvisioningClient : WCFClientChannelBase, ILUNProvisioningServiceEvent
    {
        /// <summary>
        /// Assigned only inside the delegate handed to OpenOrClose; CreateVirtualDisk and OnClosing
        /// both call through it, so they rely on that delegate having run.
        /// </summary>
        public ILUNProvisioningService_v11 channel;

        /// <summary>
        /// Raised by VirtualDiskEvent with the path, machine name and progress kind the service
        /// calls back with; with no subscriber the callback is simply dropped.
        /// </summary>
        public event VLDOpProgress vldProgressEvent;
        /// <summary>
        /// Raised by VirtualDiskEventPercentageProgress, which carries the disk's serial number in
        /// place of a path and adds a percentage.
        /// </summary>
        public event VLDOpPercentageProgress vldPercentageProgressEvent;

        public LUNProvisioningClient(SnapDriveServer server)
            : base(server)
        {
            // The channel must be assigned before Subscribe is called on it, so both steps sit in
            // one delegate in this order; what happens when either step throws is up to
            // OpenOrClose in the base class.
            OpenOrClose(delegate
            {
                channel = OpenChannel<ILUNProvisioningService_v11>(SnapDriveEndpoints.LUNProvisioningService);
                channel.Subscribe();
            });
        }

        /// <summary>
        /// Forwards to the service unchanged; VDInfo is filled by the service call, and the
        /// progress callbacks of the operation come back through the two event methods below.
        /// </summary>
        public void CreateVirtualDisk(VDCreateParam pCreateParam, out VDInfo VDInfo)
        {
            channel.CreateVirtualDisk(pCreateParam, out VDInfo);
        }

        protected override void OnClosing()
        {
            // Pairs with the Subscribe call in the constructor; as an override of the base class's
            // closing hook it runs when the base class closes this client.
            channel.UnSubscribe();
        }

        public void VirtualDiskEvent(string szPath, string szMachineName, M_EPROGTYPE eProgress)
        {
            // Copying the event to a local before the null check keeps a subscriber that leaves
            // between the check and the call from causing a NullReferenceException.
            VLDOpProgress handler = vldProgressEvent;
            if (handler != null)
            {
                handler(szPath, szMachineName, eProgress);
            }
        }

        public void VirtualDiskEventPercentageProgress(string serialnumber, string szMachineName, M_EPROGTYPE eProgress, UInt32 dwPercent)
        {
            // Same local-copy pattern as VirtualDiskEvent; all four values are passed through
            // unchanged.
            VLDOpPercentageProgress handler = vldPercentageProgressEvent;
            if (handler != null)
            {
                handler(serialnumber, szMachineName, eProgress, dwPercent);
            }
        }
    }

    public static class LUNProvisioningClientFactory
    {
        /// <summary>
        /// The cache's only way to make a LUNProvisioningClient; callers go through CreateInstance
        /// rather than the public constructor to share what the cache holds.
        /// </summary>
        private static readonly ClientCache<LUNProvisioningClient> clients = new ClientCache<LUNProvisioningClient>(server => new LUNProvisioningClient(server));

        public static LUNProvisioningClient CreateInstance(SnapDriveServer server)
        {
            return clients.GetClient(server);
        }

        /// <summary>
        /// Takes a name, not a SnapDriveServer, so a caller can drop a server's client knowing only
        /// its name.
        /// </summary>
        public static void RemoveClient(string serverName)
        {
            clients.RemoveClient(serverName);
        }

        public static void ShutDownFactory()
        {
            clients.RemoveAll();
        }
    }

    /// <summary>
    /// The snapshot client of one server, which is its own factory: channel reaches the snapshot
    /// service, whose progress callbacks are raised as snapProgressEvent, and
    /// channelspaceReservation the space reservation monitor.
    /// </summary>
    public class SnapShotClientFactory : WCFClientChannelBase, ISnapShotManagementServiceEvent
    {
        /// <summary>
        /// Static, so one cache serves all instances; with the constructor private, this lambda and
        /// so CreateInstance are the only way to get a SnapShotClientFactory.
        /// </summary>
        private static readonly ClientCache<SnapShotClientFactory> clients = new ClientCache<SnapShotClientFactory>(server => new SnapShotClientFactory(server));

        public ISnapShotManagementService_v11 channel;
        /// <summary>
        /// Opened after channel has subscribed and never subscribed itself, so OnClosing has
        /// nothing to undo for it.
        /// </summary>
        public ISpaceReservationsMonitorService channelspaceReservation;

        public event SnapOpProgress snapProgressEvent;

        private SnapShotClientFactory(SnapDriveServer server)
            : base(server)
        {
            OpenOrClose(delegate
            {
                channel = OpenChannel<ISnapShotManagementService_v11>(SnapDriveEndpoints.SnapShotManagementService);
                channel.Subscribe();
                channelspaceReservation = OpenChannel<ISpaceReservationsMonitorService>(SnapDriveEndpoints.SpaceReservationsMonitorService);
            });
        }

        public static SnapShotClientFactory CreateInstance(SnapDriveServer server)
        {
            return clients.GetClient(server);
        }

        public static void RemoveClient(string serverName)
        {
            clients.RemoveClient(serverName);
        }

        public static void ShutDownFactory()
        {
            clients.RemoveAll();
        }

        protected override void OnClosing()
        {
            // Only channel is unsubscribed, since channelspaceReservation made no Subscribe call.
            channel.UnSubscribe();
        }

        public void SnapShotProgressEvent(string strSnapName, string szMachineName, M_EPROGTYPE eProgress)
        {
            // Local copy before the null check, as in LUNProvisioningClient, so a subscriber
            // leaving mid-call cannot cause a NullReferenceException.
            SnapOpProgress handler = snapProgressEvent;
            if (handler != null)
            {
                handler(strSnapName, szMachineName, eProgress);
            }
        }

        public void SnapShotReadyEvent(SnapShotDriveInput pDriveInfo, string strSnapName, string szMachineName)
        {
            // Only logs; no event is raised, so subscribers to snapProgressEvent hear nothing when
            // a snapshot becomes ready.
            LogUtility.WriteLog(string.Format("Snapshot {0} ready on {1}", strSnapName, szMachineName));
        }
    }

    public static class SnapVaultClientFactory
    {
        /// <summary>
        /// Services with no callbacks use the generic WCFClientChannel built from the server and an
        /// endpoint, so no subclass is needed.
        /// </summary>
        private static readonly ClientCache<WCFClientChannel<ISnapVaultManagementService>> clients = new ClientCache<WCFClientChannel<ISnapVaultManagementService>>(server => new WCFClientChannel<ISnapVaultManagementService>(server, SnapDriveEndpoints.SnapVaultManagementService));

        public static WCFClientChannel<ISnapVaultManagementService> CreateInstance(SnapDriveServer server)
        {
            return clients.GetClient(server);
        }

        public static void RemoveClient(string serverName)
        {
            clients.RemoveClient(serverName);
        }

        public static void ShutDownFactory()
        {
            clients.RemoveAll();
        }
    }

    public static class IISCSIFabricServiceFactory
    {
        private static readonly ClientCache<WCFClientChannel<IiSCSIManagementService>> clients = new ClientCache<WCFClientChannel<IiSCSIManagementService>>(server => new WCFClientChannel<IiSCSIManagementService>(server, SnapDriveEndpoints.iSCSIManagementService));

        public static WCFClientChannel<IiSCSIManagementService> CreateInstance(SnapDriveServer server)
        {
            return clients.GetClient(server);
        }

        public static void RemoveClient(string serverName)
        {
            clients.RemoveClient(serverName);
        }

        public static void ShutDownFactory()
        {
            clients.RemoveAll();
        }
    }

    /// <summary>
    /// Exposes only CreateInstance; its private cache has no removal path in this class.
    /// </summary>
    public static class IFCPFabricServiceFactory
    {
        private static readonly ClientCache<WCFClientChannel<IFCPManagementService>> clients = new ClientCache<WCFClientChannel<IFCPManagementService>>(server => new WCFClientChannel<IFCPManagementService>(server, SnapDriveEndpoints.FCPManagementService));

        public static WCFClientChannel<IFCPManagementService> CreateInstance(SnapDriveServer server)
        {
            return clients.GetClient(server);
        }
    }

    public static class PathManagementClientFactory
    {
        private static readonly ClientCache<WCFClientChannel<IPathManagementService>> clients = new ClientCache<WCFClientChannel<IPathManagementService>>(server => new WCFClientChannel<IPathManagementService>(server, SnapDriveEndpoints.PathManagementService));

        public static WCFClientChannel<IPathManagementService> CreateInstance(SnapDriveServer server)
        {
            return clients.GetClient(server);
        }

        public static void RemoveClient(string serverName)
        {
            clients.RemoveClient(serverName);
        }

        public static void ShutDownFactory()
        {
            clients.RemoveAll();
        }
    }

    public static class iGroupManagementClientFactory
    {
        private static readonly ClientCache<WCFClientChannel<IiGroupManagementService>> clients = new ClientCache<WCFClientChannel<IiGroupManagementService>>(server => new WCFClientChannel<IiGroupManagementService>(server, SnapDriveEndpoints.iGroupManagementService));

        public static WCFClientChannel<IiGroupManagementService> CreateInstance(SnapDriveServer server)
        {
            return clients.GetClient(server);
        }

        public static void RemoveClient(string serverName)
        {
            clients.RemoveClient(serverName);
        }

        public static void ShutDownFactory()
        {
            clients.RemoveAll();
        }
    }

    public static class TransportProtocolClientFactory
    {
        private static readonly ClientCache<WCFClientChannel<ITransportProtocolService>> clients = new ClientCache<WCFClientChannel<ITransportProtocolService>>(server => new WCFClientChannel<ITransportProtocolService>(server, SnapDriveEndpoints.TransportProtocolService));

        public static WCFClientChannel<ITransportProtocolService> CreateInstance(SnapDriveServer server)
        {
            return clients.GetClient(server);
        }

        public static void RemoveClient(string serverName)
        {
            clients.RemoveClient(serverName);
        }

        public static void ShutDownFactory()
        {
            clients.RemoveAll();
        }
    }

    /// <summary>
    /// A named subclass of the generic channel bound to HyperVManagementService2, so callers and
    /// the cache below refer to one concrete type.
    /// </summary>
    public class HyperVManagement2Client : WCFClientChannel<IHyperVManagementService2>
    {
        public HyperVManagement2Client(SnapDriveServer server)
            : base(server, SnapDriveEndpoints.HyperVManagementService2)
        {
        }
    }

    /// <summary>
    /// Like the FCP factory, it offers CreateInstance only, with no RemoveClient or
    /// ShutDownFactory.
    /// </summary>
    public static class HyperVManagement2ClientFactory
    {
        private static readonly ClientCache<HyperVManagement2Client> clients = new ClientCache<HyperVManagement2Client>(server => new HyperVManagement2Client(server));

        public static HyperVManagement2Client CreateInstance(SnapDriveServer server)
        {
            return clients.GetClient(server);
        }
    }

    /// <summary>
    /// Has RemoveClient but no ShutDownFactory.
    /// </summary>
    public static class VirtualServerManagementClientFactory
    {
        private static readonly ClientCache<WCFClientChannel<IVirtualServerManagementService>> clients = new ClientCache<WCFClientChannel<IVirtualServerManagementService>>(server => new WCFClientChannel<IVirtualServerManagementService>(server, SnapDriveEndpoints.VirtualServerManagementService));

        public static WCFClientChannel<IVirtualServerManagementService> CreateInstance(SnapDriveServer server)
        {
            return clients.GetClient(server);
        }

        public static void RemoveClient(string serverName)
        {
            clients.RemoveClient(serverName);
        }
    }

    /// <summary>
    /// A configuration service client that the caller closes itself after use.
    /// </summary>
    public class ConfigManagementServiceClient : WCFClientChannel<IConfigManagementService>
    {
        public ConfigManagementServiceClient(SnapDriveServer server)
            : base(server, SnapDriveEndpoints.ConfigManagementService)
        {
        }
    }

    public static class ConfigManagementClientFactory
    {
        /// <summary>
        /// A new client on every call; the caller closes it with CloseServiceChannel.
        /// </summary>
        public static ConfigManagementServiceClient CreateInstanceWebServiceVersionInfoChannel(SnapDriveServer server)
        {
            return new ConfigManagementServiceClient(server);
        }
    }
}
