using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace SDManagedInterfaces
{
    /// <summary>
    /// Base of the clients through which the snap-in reaches one SnapDrive server: it opens duplex
    /// channels of the service contracts on that server, receives their callbacks, and closes them
    /// again. Callbacks arrive on WCF threads, not on the thread that made the client.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public abstract class WCFClientChannelBase : IGenericEvent
    {
        private readonly List<ICommunicationObject> communicationObjects = new List<ICommunicationObject>();
        protected readonly SnapDriveServer server;

        protected WCFClientChannelBase(SnapDriveServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Whether the user of this process logged on to a domain rather than to this machine.
        /// </summary>
        public static bool IsDomain()
        {
            return string.Compare(Environment.UserDomainName, Environment.MachineName, true) != 0;
        }

        /// <summary>
        /// Opens a channel of TChannel at the address of the contract on the server; this object
        /// receives the callbacks of the contract.
        /// The open is bounded by the binding's OpenTimeout and made once more on a new connection
        /// when that runs out: Mono's net.tcp listener, which serves all contracts of a port, drops
        /// a connection it has just taken in when another session on the port is ending at that
        /// moment (its check of the accepted sessions throws on the ending one's reset or disposed
        /// socket), and Mono's channel waits for the preamble ack of that connection with no timeout.
        /// </summary>
        protected TChannel OpenChannel<TChannel>(string addressFormat)
        {
            string address = SnapDriveEndpoints.FormatAddress(addressFormat, server.ServerName, server.PortNo);
            for (int attempt = 1; ; attempt++)
            {
                LogUtility.WriteLog(string.Format("Opening {0} at {1}", typeof(TChannel).Name, address));
                DuplexChannelFactory<TChannel> factory = new DuplexChannelFactory<TChannel>(new InstanceContext(this), SnapDriveEndpoints.Binding, new EndpointAddress(address));
                communicationObjects.Add(factory);
                TChannel channel = factory.CreateChannel();
                ICommunicationObject channelObject = (ICommunicationObject)channel;
                communicationObjects.Add(channelObject);
                IAsyncResult opening = channelObject.BeginOpen(null, null);
                if (opening.AsyncWaitHandle.WaitOne(SnapDriveEndpoints.Binding.OpenTimeout))
                {
                    channelObject.EndOpen(opening);
                    return channel;
                }
                channelObject.Abort();
                if (attempt == 2)
                {
                    throw new TimeoutException(string.Format("Opening {0} at {1} timed out", typeof(TChannel).Name, address));
                }
                factory.Abort();
                communicationObjects.Remove(channelObject);
                communicationObjects.Remove(factory);
            }
        }

        /// <summary>
        /// False once a channel of this client has failed or been closed.
        /// </summary>
        internal bool IsOpen
        {
            get
            {
                foreach (ICommunicationObject communicationObject in communicationObjects)
                {
                    if (communicationObject.State != CommunicationState.Opened)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Called before the channels close, while they can still be used.
        /// </summary>
        protected virtual void OnClosing()
        {
        }

        /// <summary>
        /// Ends the sessions of the client's channels and closes their factories. A session is
        /// ended by aborting its channel: closing it would wait for an end-of-session answer that
        /// Mono's service host never sends.
        /// </summary>
        public void CloseServiceChannel()
        {
            if (IsOpen)
            {
                try
                {
                    OnClosing();
                }
                catch (Exception ex)
                {
                    LogUtility.WriteLog("CloseServiceChannel: " + ex.Message);
                }
            }
            for (int i = communicationObjects.Count - 1; i >= 0; i--)
            {
                if (communicationObjects[i] is ChannelFactory)
                {
                    try
                    {
                        communicationObjects[i].Close();
                        continue;
                    }
                    catch (Exception ex)
                    {
                        LogUtility.WriteLog("CloseServiceChannel: " + ex.Message);
                    }
                }
                communicationObjects[i].Abort();
            }
        }

        /// <summary>
        /// Opens the channels through Open, and closes whatever was opened when that fails.
        /// </summary>
        protected void OpenOrClose(Action open)
        {
            try
            {
                open();
            }
            catch
            {
                CloseServiceChannel();
                throw;
            }
        }

        public void GenericMethod(string Param1)
        {
            LogUtility.WriteLog(string.Format("Event from {0}: {1}", server.ServerName, Param1));
        }
    }

    /// <summary>
    /// A client holding one channel of a service contract.
    /// </summary>
    public class WCFClientChannel<TChannel> : WCFClientChannelBase
    {
        public TChannel channel;

        public WCFClientChannel(SnapDriveServer server, string addressFormat)
            : base(server)
        {
            OpenOrClose(delegate { channel = OpenChannel<TChannel>(addressFormat); });
        }
    }

    /// <summary>
    /// The clients of one kind, one per server name (case-insensitive). A client whose channels
    /// have failed is replaced by a new one on the next request.
    /// </summary>
    internal class ClientCache<TClient> where TClient : WCFClientChannelBase
    {
        private readonly Dictionary<string, TClient> clients = new Dictionary<string, TClient>(StringComparer.OrdinalIgnoreCase);
        private readonly Func<SnapDriveServer, TClient> createClient;

        public ClientCache(Func<SnapDriveServer, TClient> createClient)
        {
            this.createClient = createClient;
        }

        public TClient GetClient(SnapDriveServer server)
        {
            lock (clients)
            {
                TClient client;
                if (clients.TryGetValue(server.ServerName, out client))
                {
                    if (client.IsOpen)
                    {
                        return client;
                    }
                    clients.Remove(server.ServerName);
                    client.CloseServiceChannel();
                }
                client = createClient(server);
                clients[server.ServerName] = client;
                return client;
            }
        }

        public void RemoveClient(string serverName)
        {
            lock (clients)
            {
                TClient client;
                if (clients.TryGetValue(serverName, out client))
                {
                    clients.Remove(serverName);
                    client.CloseServiceChannel();
                }
            }
        }

        public void RemoveAll()
        {
            lock (clients)
            {
                foreach (TClient client in clients.Values)
                {
                    client.CloseServiceChannel();
                }
                clients.Clear();
            }
        }
    }
}
