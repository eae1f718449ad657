using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using Xunit;

namespace SDManagedInterfaces.Tests
{
    // The configuration contract's version listing, under the contract name, and so the actions, of
    // the clients: a server that reports several versions of one service.
    [ServiceContract(Name = "IConfigManagementService", CallbackContract = typeof(IGenericEvent))]
    public interface ITestConfigService
    {
        [OperationContract]
        void GetWebServicesInfo(out GetWebServicesInfoResponse response);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class TestConfigService : ITestConfigService
    {
        public void GetWebServicesInfo(out GetWebServicesInfoResponse response)
        {
            // LUN provisioning is listed with four URLs in mixed order, /v_11, /v_13, unversioned
            // and /v_12, so taking the first or the last would be wrong; the second test expects
            // version 13.
            response = new GetWebServicesInfoResponse { WebServicesInfo = new List<SDWebServiceInfo> {
                Service("ConfigService", "/v_14/Config"),
                Service(SnapDriveEndpoints.LUNProvisioningServiceName, "/v_11/Lun", "/v_13/Lun", "/Lun", "/v_12/Lun") } };
        }

        private static SDWebServiceInfo Service(string name, params string[] paths)
        {
            List<string> urls = new List<string>();
            foreach (string path in paths) urls.Add("net.tcp://host1:1/SnapDrive" + path);
            return new SDWebServiceInfo { ServiceName = name, Interfaces = new List<SDInterfaceInfo> { new SDInterfaceInfo { InterfaceName = "I" + name, URLForInterface = urls } } };
        }
    }

    public class ClientFactoryTests
    {
        /// <summary>
        /// Same free-port step as elsewhere, returned as text because SnapDriveServer takes the
        /// port as a string.
        /// </summary>
        private static string FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port.ToString();
        }

        [Fact]
        public void FactoryKeepsOneClientPerServerWhoseChannelReachesTheService()
        {
            string port = FreePort();
            ServiceHost host = SnapDriveService.Program.Start(SnapDriveService.ServiceState.CreateInitial("localhost", false), port);
            try
            {
                LUNProvisioningClient client = LUNProvisioningClientFactory.CreateInstance(new SnapDriveServer("127.0.0.1", port));
                // A second CreateInstance for the same address and port must return the very same
                // client object.
                Assert.Same(client, LUNProvisioningClientFactory.CreateInstance(new SnapDriveServer("127.0.0.1", port)));

                ManualResetEvent progressed = new ManualResetEvent(false);
                // The handler is attached before CreateVirtualDisk, so a progress report sent
                // during that call is caught; the wait below allows ten seconds for it.
                client.vldProgressEvent += (path, machine, progress) => progressed.Set();
                VDInfo created;
                // The MSCS node list gives the new disk one FC initiator, on the node localhost.
                VDInitiator fcPort = new VDInitiator { initiatorType = M_EInitiatorType.eInitiatorType_FCP, fcpInitiator = new VDFcpInitiator { initiatorPortName = "10:00:00:00:5e:00:53:01" } };
                client.CreateVirtualDisk(new VDCreateParam { filername = "filer1", filerpath = "/vol/vol1/lun1", szDrvLet = "E", uiDskSize = 1024,
                    mscs = new List<MSCSNodeInitiators> { new MSCSNodeInitiators { MSCSNodeName = "localhost", ports = new List<VDInitiator> { fcPort } } } }, out created);
                List<VDInfo> disks;
                client.channel.EnumVirtualDisks(out disks);
                Assert.Contains(disks, d => d.szFilerDiskPath == "/vol/vol1/lun1");
                Assert.True(progressed.WaitOne(10000));

                // Deleting a LUN path the service does not have makes it fault with an SDResult,
                // whose message SDExceptionHandler reads back.
                var fault = Assert.Throws<FaultException<SDResult>>(() => client.channel.DeleteVirtualDiskUsingFilerNameAndPath("filer1", "/vol/vol1/nolun", false));
                Assert.Contains("does not exist", new SDExceptionHandler(fault).sdResult._message);

                // RemoveClient is keyed by the server address alone; after it, CreateInstance
                // builds a new client.
                LUNProvisioningClientFactory.RemoveClient("127.0.0.1");
                Assert.NotSame(client, LUNProvisioningClientFactory.CreateInstance(new SnapDriveServer("127.0.0.1", port)));
            }
            finally
            {
                // Runs even when an assert fails, so no client from this test is left in the
                // factory.
                LUNProvisioningClientFactory.ShutDownFactory();
                host.Close();
            }
        }

        [Fact]
        public void WebServiceVersionIsTheHighestReportedOrTenWhenUnreachable()
        {
            string port = FreePort();
            SDAPIServiceHost host = new SDAPIServiceHost(new TestConfigService());
            host.AddServiceEndpoint(typeof(ITestConfigService), SnapDriveEndpoints.Binding, SnapDriveEndpoints.FormatAddress(SnapDriveEndpoints.ConfigManagementService, "127.0.0.1", port));
            host.Open();
            try
            {
                WebServiceVersionProvider provider = new WebServiceVersionProvider(new SnapDriveServer("127.0.0.1", port));
                Assert.Equal(eWebServiceVersion.eWebServiceVersion_13, provider.GetWebServiceVersionInfo(SnapDriveEndpoints.LUNProvisioningServiceName));
            }
            finally
            {
                host.Close();
            }
            // A fresh free port with nothing listening, so the provider falls back to version 10.
            WebServiceVersionProvider unreachable = new WebServiceVersionProvider(new SnapDriveServer("127.0.0.1", FreePort()));
            Assert.Equal(eWebServiceVersion.eWebServiceVersion_10, unreachable.GetWebServiceVersionInfo(SnapDriveEndpoints.LUNProvisioningServiceName));
        }
    }
}
