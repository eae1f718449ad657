using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using RestoreAgentWCFSvc;
using VDiskService;

namespace RestoreAgent.Tests
{
    /// <summary>
    /// Starts two vDisk service stand-ins (clones live an hour on one, two seconds on the other)
    /// and the restore agent's host program with its own configuration, all on 127.0.0.1.
    /// </summary>
    public class AgentFixture : IDisposable
    {
        public const string FileServerId = "4c4c4544-0046-5310-8056-c2c04f533031";

        readonly ServiceHost vdisk, shortLivedVDisk;
        readonly Process agent;
        readonly int agentPort;
        public readonly int VDiskPort, ShortLivedVDiskPort;

        public AgentFixture()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // Each port is taken once the one before it is in use, so no two are the same.
            VDiskPort = FreePort();
            vdisk = Program.Start(VDiskPort, Inventory.Load(Path.Combine(dir, "inventory.xml")), TimeSpan.FromHours(1));
            ShortLivedVDiskPort = FreePort();
            shortLivedVDisk = Program.Start(ShortLivedVDiskPort, Inventory.Load(Path.Combine(dir, "inventory.xml")), TimeSpan.FromSeconds(2));
            agentPort = FreePort();

            string host = Path.Combine(dir, "RestoreAgentHost.exe");
            // Under Mono the program is run through the mono command with its quoted path as the
            // first argument; otherwise it is started directly. In both cases the agent port is
            // the remaining argument.
            bool mono = Type.GetType("Mono.Runtime") != null;
            var start = new ProcessStartInfo(mono ? "mono" : host, (mono ? "\"" + host + "\" " : "") + agentPort)
            {
                WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true,
            };
            agent = Process.Start(start);
            // Blocks until the agent writes its first line; end of output gives null, which fails
            // the start as well.
            string line = agent.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("Restore agent listening"))
            {
                throw new InvalidOperationException("Restore agent did not start: " + line);
            }
        }

        /// <summary>
        /// Binding port 0 lets the system pick a free loopback port; the listener is stopped before
        /// returning so the caller can bind that port.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public IRestoreAgent Connect(IRestoreAgentCallBack callback)
        {
            // Wrapping the callback in an InstanceContext is what lets the agent call
            // OnBackupExpired on the test's listener over this channel.
            var factory = new DuplexChannelFactory<IRestoreAgent>(new InstanceContext(callback), new NetTcpBinding(SecurityMode.None),
                new EndpointAddress("net.tcp://127.0.0.1:" + agentPort + "/RestoreAgentWCFSvc/RestoreAgent"));
            return factory.CreateChannel();
        }

        /// <summary>
        /// A session configuration as the backup server hands it over.
        /// </summary>
        public static string Configuration(int vdiskPort, string session = "SelfServiceRestoreSession")
        {
            return "<RestoreAgentConfiguration xmlns=\"http://www.galdalor.com/vdisk/v1\"><Header><SnapManagerService>"
                + "<Endpoint>http://127.0.0.1:" + vdiskPort + "/VDiskService</Endpoint></SnapManagerService></Header>"
                + "<" + session + " /></RestoreAgentConfiguration>";
        }

        public void Dispose()
        {
            agent.Kill();
            agent.WaitForExit();
            vdisk.Close();
            shortLivedVDisk.Close();
        }
    }
}
