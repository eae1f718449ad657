using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using SDManagedInterfaces;
using Xunit;

namespace SDManagedInterfaces.Tests
{
    // The few operations of the disk provisioning and configuration contracts that the tests call,
    // under the contract names, and so the actions, of the clients.
    [ServiceContract(Name = "ILUNProvisioningService", CallbackContract = typeof(ILUNProvisioningServiceEvent))]
    public interface ITestLunService
    {
        [OperationContract]
        void Subscribe();
        [OperationContract]
        void UnSubscribe();
        [OperationContract]
        void EnumVirtualDisks(out List<VDInfo> pBuffer);
        [OperationContract]
        [FaultContract(typeof(SDResult))]
        void GetVirtualDiskSystemInfo(bool bInternalCall, out VDSysInfoBuffer pBuffer);
    }

    [ServiceContract(Name = "IConfigManagementService", CallbackContract = typeof(IGenericEvent))]
    public interface ITestConfigService
    {
        [OperationContract]
        void GetWebServicesInfo(out GetWebServicesInfoResponse response);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class TestService : ITestLunService, ITestConfigService
    {
        private ILUNProvisioningServiceEvent subscriber;

        public void Subscribe() { subscriber = OperationContext.Current.GetCallbackChannel<ILUNProvisioningServiceEvent>(); }
        public void UnSubscribe() { subscriber = null; }

        public void EnumVirtualDisks(out List<VDInfo> pBuffer)
        {
            subscriber.VirtualDiskEvent("/vol/vol1/lun1", "host1", M_EPROGTYPE.PROG_VLD_CONNECT);
            pBuffer = new List<VDInfo> { new VDInfo("/vol/vol1/lun1") };
        }

        public void GetVirtualDiskSystemInfo(bool bInternalCall, out VDSysInfoBuffer pBuffer)
        {
            throw new FaultException<SDResult>(new SDResult(7, "system information unavailable"), "system information unavailable");
        }

        public void GetWebServicesInfo(out GetWebServicesInfoResponse response)
        {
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
        private static string FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port.ToString();
        }

        private static SDAPIServiceHost OpenService(string port)
        {
            SDAPIServiceHost host = new SDAPIServiceHost(new TestService());
            host.AddServiceEndpoint(typeof(ITestLunService), SnapDriveEndpoints.Binding, SnapDriveEndpoints.FormatAddress(SnapDriveEndpoints.LUNProvisioningService, "127.0.0.1", port));
            host.AddServiceEndpoint(typeof(ITestConfigService), SnapDriveEndpoints.Binding, SnapDriveEndpoints.FormatAddress(SnapDriveEndpoints.ConfigManagementService, "127.0.0.1", port));
            host.Open();
            return host;
        }

        [Fact]
        public void FactoryKeepsOneClientPerServerWhoseChannelReachesTheService()
        {
            string port = FreePort();
            SDAPIServiceHost host = OpenService(port);
            try
            {
                LUNProvisioningClient client = LUNProvisioningClientFactory.CreateInstance(new SnapDriveServer("127.0.0.1", port));
                Assert.Same(client, LUNProvisioningClientFactory.CreateInstance(new SnapDriveServer("127.0.0.1", port)));

                ManualResetEvent progressed = new ManualResetEvent(false);
                client.vldProgressEvent += (path, machine, progress) => { if (progress == M_EPROGTYPE.PROG_VLD_CONNECT) progressed.Set(); };
                List<VDInfo> disks;
                client.channel.EnumVirtualDisks(out disks);
                Assert.Equal("/vol/vol1/lun1", disks[0].szFilerDiskPath);
                Assert.True(progressed.WaitOne(10000));

                VDSysInfoBuffer info;
                var fault = Assert.Throws<FaultException<SDResult>>(() => client.channel.GetVirtualDiskSystemInfo(false, out info));
                Assert.Equal("system information unavailable", new SDExceptionHandler(fault).sdResult._message);

                LUNProvisioningClientFactory.RemoveClient("127.0.0.1");
                Assert.NotSame(client, LUNProvisioningClientFactory.CreateInstance(new SnapDriveServer("127.0.0.1", port)));
            }
            finally
            {
                LUNProvisioningClientFactory.ShutDownFactory();
                host.Close();
            }
        }

        [Fact]
        public void WebServiceVersionIsTheHighestReportedOrTenWhenUnreachable()
        {
            string port = FreePort();
            SDAPIServiceHost host = OpenService(port);
            try
            {
                WebServiceVersionProvider provider = new WebServiceVersionProvider(new SnapDriveServer("127.0.0.1", port));
                Assert.Equal(eWebServiceVersion.eWebServiceVersion_13, provider.GetWebServiceVersionInfo(SnapDriveEndpoints.LUNProvisioningServiceName));
            }
            finally
            {
                host.Close();
            }
            WebServiceVersionProvider unreachable = new WebServiceVersionProvider(new SnapDriveServer("127.0.0.1", FreePort()));
            Assert.Equal(eWebServiceVersion.eWebServiceVersion_10, unreachable.GetWebServiceVersionInfo(SnapDriveEndpoints.LUNProvisioningServiceName));
        }
    }
}
