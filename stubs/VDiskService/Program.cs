// Stand-in for the vDisk web service the restore agent calls (the hypervisor's storage service,
// not rebuilt): the console program that serves it over BasicHttpBinding on this machine.
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;

namespace VDiskService
{
    /// <summary>
    /// Usage: VDiskService.exe [port] [inventory file] [clone lifetime in seconds]
    /// (defaults: 8731, inventory.xml beside the program, 3600).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
            string inventoryFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "inventory.xml");
            TimeSpan cloneLifetime = TimeSpan.FromSeconds(args.Length > 2 ? int.Parse(args[2]) : 3600);

            ServiceHost host = Start(port, Inventory.Load(inventoryFile), cloneLifetime);
            Console.WriteLine("vDisk service stand-in listening at {0}. Press Ctrl+C to stop.", host.Description.Endpoints[0].Address);

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            host.Close();
            return 0;
        }

        public static ServiceHost Start(int port, Inventory inventory, TimeSpan cloneLifetime)
        {
            ServiceHost host = new ServiceHost(new HyperVisorStorageServiceStandIn(inventory, cloneLifetime));
            // Exact host name matching makes the listener take 127.0.0.1 only, not every address.
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.HostNameComparisonMode = HostNameComparisonMode.Exact;
            host.AddServiceEndpoint(typeof(vDiskClient.HyperVisorStorageService), binding,
                string.Format("http://127.0.0.1:{0}/VDiskService", port));
            host.Open();
            return host;
        }
    }
}
