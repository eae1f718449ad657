/*
 * Hosts a small net.tcp calculator service on a free loopback port and checks that WCFExecutor,
 * given that address, calls the service through a CalculatorClient and hands a service fault back
 * to its caller. The service is a single instance, so its Calls counter counts every call made in
 * a test. The host is opened in the constructor and closed in Dispose, so each test gets its own
 * host.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using RestoreAgentUtils;
using Xunit;

namespace Libraries.Tests
{
    [ServiceContract]
    public interface ICalculator
    {
        [OperationContract]
        int Add(int a, int b);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class Calculator : ICalculator
    {
        public int Calls;
        public int Add(int a, int b)
        {
            Calls++;
            // A negative first operand makes the service answer with a fault, which the test uses
            // to see that faults reach the caller.
            if (a < 0) throw new FaultException("negative operand");
            return a + b;
        }
    }

    public class CalculatorClient : ClientBase<ICalculator>, ICalculator
    {
        // The executor sets the real address after construction.
        public CalculatorClient() : base(new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://127.0.0.1/")) { }
        public int Add(int a, int b) { return Channel.Add(a, b); }
    }

    public class WcfExecutorTests : IDisposable
    {
        readonly Calculator service = new Calculator();
        readonly ServiceHost host;
        readonly EndpointAddress address;

        public WcfExecutorTests()
        {
            // Port 0 lets the system pick a free loopback port; the listener is stopped straight
            // away so the service host can bind that port.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            address = new EndpointAddress("net.tcp://127.0.0.1:" + port + "/calc");
            host = new ServiceHost(service);
            host.AddServiceEndpoint(typeof(ICalculator), new NetTcpBinding(SecurityMode.None), address.Uri);
            host.Open();
        }

        public void Dispose() { host.Close(); }

        [Fact]
        public void CallsServiceAndPassesFaultToCaller()
        {
            using (var exec = new WCFExecutor<CalculatorClient, ICalculator, SingleWCFClientProvider<CalculatorClient, ICalculator>>(address))
            {
                int sum = 0;
                // Execute runs the delegate against a client; the result comes out through the
                // captured local sum.
                exec.Execute(c => sum = c.Add(2, 3));
                Assert.Equal(5, sum);

                Assert.ThrowsAny<FaultException>(() => exec.Execute(c => c.Add(-1, 3)));
                // A fault is the service's answer: no retry.
                Assert.Equal(2, service.Calls);
            }
        }
    }
}
