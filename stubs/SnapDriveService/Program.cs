// Stand-in for the SnapDrive service on a managed server (the service commands storage systems
// and is not rebuilt): the console program that hosts its contracts over net.tcp on this machine.
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using SDManagedInterfaces;

namespace SnapDriveService
{
    /// <summary>
    /// Usage: SnapDriveService.exe port [--host name] [--guest]
    /// The contracts listen on 127.0.0.1 at the port. --host is the name the host reports for
    /// itself (default localhost; the snap-in also connects to that name, so it must resolve to
    /// 127.0.0.1). --guest makes the host a VMware guest: iSCSI only, no MPIO, ESX login settings.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string port = null;
            string hostName = "localhost";
            bool bGuest = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--host" && i + 1 < args.Length)
                {
                    hostName = args[++i];
                }
                else if (args[i] == "--guest")
                {
                    bGuest = true;
                }
                else if (port == null)
                {
                    port = args[i];
                }
            }
            ushort portNumber;
            if (port == null || !ushort.TryParse(port, out portNumber) || portNumber == 0)
            {
                Console.Error.WriteLine("Usage: SnapDriveService.exe port [--host name] [--guest]");
                return 1;
            }

            ServiceHost host = Start(ServiceState.CreateInitial(hostName, bGuest), port);
            Console.WriteLine("SnapDrive service stand-in for host {0} listening on 127.0.0.1:{1}. Press Ctrl+C to stop.", hostName, port);

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            host.Close();
            return 0;
        }

        /// <summary>
        /// Hosts every contract on 127.0.0.1 at the port, all endpoints on the one shared binding.
        /// </summary>
        public static ServiceHost Start(ServiceState state, string port)
        {
            SDAPIServiceHost host = new SDAPIServiceHost(new SnapDriveServiceStandIn(state, port));
            host.Description.Behaviors.Add(new SDResultFaultBehavior());
            // Each snap-in keeps a session open per contract, more than the default limit of ten.
            ServiceThrottlingBehavior throttle = new ServiceThrottlingBehavior();
            throttle.MaxConcurrentSessions = 1000;
            throttle.MaxConcurrentCalls = 100;
            host.Description.Behaviors.Add(throttle);
            foreach (SnapDriveServiceStandIn.Endpoint endpoint in SnapDriveServiceStandIn.Endpoints)
            {
                string address = SnapDriveEndpoints.FormatAddress(endpoint.AddressFormat, "127.0.0.1", port);
                host.AddServiceEndpoint(endpoint.Contract, SnapDriveEndpoints.Binding, address);
                if (endpoint.Version11)
                {
                    host.AddServiceEndpoint(endpoint.Contract, SnapDriveEndpoints.Binding, address + SnapDriveServiceStandIn.Version11Suffix);
                }
            }
            host.Open();
            return host;
        }
    }
}
