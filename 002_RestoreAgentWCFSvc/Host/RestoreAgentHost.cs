using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading;
using GaldaLor.SnapManager;
using RestoreAgentUtils;
using RestoreAgentWCFSvc;

namespace RestoreAgentHost
{
    /// <summary>
    /// Host program of the restore agent: creates the log, starts the restore session and serves
    /// RestoreAgent on a duplex net.tcp endpoint on this machine until Ctrl+C.
    /// Usage: RestoreAgentHost.exe [port]; without a port, the RestoreAgentPort setting is used.
    /// </summary>
    public static class RestoreAgentHost
    {
        public static int Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["RestoreAgentPort"]);
            LogUtility.GetUniqueInstance("RestoreAgent.log");
            Singleton<RestoreAgentWCFSvc.RestoreSession.RestoreSession>.Instance.Startup();

            ServiceHost host = new ServiceHost(typeof(RestoreAgent));
            host.Description.Behaviors.Add(new FaultReplyBehavior());
            host.AddServiceEndpoint(typeof(IRestoreAgent), new NetTcpBinding(SecurityMode.None),
                string.Format("net.tcp://127.0.0.1:{0}/RestoreAgentWCFSvc/RestoreAgent", port));
            host.Open();
            Console.WriteLine("Restore agent listening at {0}. Press Ctrl+C to stop.", host.Description.Endpoints[0].Address);

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();

            host.Close();
            Singleton<RestoreAgentWCFSvc.RestoreSession.RestoreSession>.Instance.Shutdown();
            Singleton<RestoreAgentWCFSvc.RestoreSession.RestoreSession>.Instance.Dispose();
            return 0;
        }
    }
}
