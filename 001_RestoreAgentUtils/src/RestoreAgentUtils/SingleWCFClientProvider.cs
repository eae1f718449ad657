using System;
using System.Threading;
using System.ServiceModel;
using RestoreAgentUtils;
using GaldaLor.SnapManager;


namespace RestoreAgentUtils
{
    /// <summary>
    /// Every proxy taken from GetClientProxy must be handed back through ReturnClientProxy, or
    /// later callers wait.
    /// </summary>
    public interface IWCFClientProxyProvider<ClientBaseT, WCFInterfaceT> where ClientBaseT : ClientBase<WCFInterfaceT>, new()
        where WCFInterfaceT : class
    {
        //
        // Get a client proxy
        //
        ClientBaseT GetClientProxy();
        /// <summary>
        /// Get a client proxy. If the provider is in transit state, use the default initialization state. The idea is try to always get the
        /// proxy, and keep track of connection internally.
        /// </summary>
        /// <param name="endPointAddress"></param>
        /// <returns></returns>
        ClientBaseT GetClientProxy (EndpointAddress endPointAddress);            

        //
        // Return client proxy. Provider should try take back proxy and dispose it if it's in failed state.
        //
        void ReturnClientProxy(ClientBaseT clientProxy);
    }


    /// <summary>
    /// A single WCF client connection provider, serialize access to the single connection. Once a client retrives the connection, 
    /// other clients have to wait until the connection is returned. 
    /// </summary>
    /// <typeparam name="ClientBaseT">WCF ClientBase Class</typeparam>
    /// <typeparam name="WCFInterfaceT">WCF service interface type</typeparam>
    public class SingleWCFClientProvider<ClientBaseT, WCFInterfaceT> : IWCFClientProxyProvider<ClientBaseT, WCFInterfaceT>
        , IDisposable
        where ClientBaseT : ClientBase<WCFInterfaceT>, new()
        where WCFInterfaceT : class
    {
        /// <summary>
        /// Starts signalled, so the first GetClientProxy does not block.
        /// </summary>
        public SingleWCFClientProvider()
        {
            m_ProxyAvailableEvent = new AutoResetEvent(true);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        virtual protected void Dispose(bool disposing)
        {
            if(disposing == true)
            m_ProxyAvailableEvent.Dispose();
        }
        #endregion

        #region IWCFConnectionProvider Members

        /// <summary>
        /// Get the client proxy. Client proxy initialized with default endpoint address. If no endpoint in config file, try to use binding and contract information
        /// from config file.
        /// </summary>
        /// <returns></returns>
        public ClientBaseT GetClientProxy ()
        {
            // WaitOne has no timeout and runs inside the lock. A second caller therefore blocks
            // here, holding the lock, until the proxy is returned. ReturnClientProxy does not take
            // the lock, so it can still release the waiter.
            lock (this)
            {

                RARuntimeException.CheckCondition(m_ProxyAvailableEvent.WaitOne(), "Wait on proxy available event failed.");

                
                if(m_ClientProxy == null)
                {
                    // Built with the default configured endpoint. It is built again after
                    // ReturnClientProxy discards a closed or faulted proxy.
                    m_ClientProxy = new ClientBaseT();
                }
                
                m_ProxyAvailableEvent.Reset();
                        
            }

            // From here until ReturnClientProxy, the caller holds the only proxy.
            return m_ClientProxy;
        }

        /// <summary>
        /// Get proxy with endpoint address. Assume that the proxy is already in listen state.
        /// </summary>
        public ClientBaseT GetClientProxy(EndpointAddress endPointAddress)
        {
            // The address is applied only when a new proxy is created. A proxy that already exists
            // must have an equal address, or CheckCondition throws.
            ClientBaseT clientProxy = null;

            //
            // Support reconnect to async operation endpoint.
            // 
            //
            lock (this)
            {
                ClientBaseT previousProxy = m_ClientProxy;
                clientProxy = GetClientProxy();
                if (clientProxy != previousProxy)
                {
                    clientProxy.Endpoint.Address = endPointAddress;

                }
                else  //Check if endpoint address matches to return clientProxy
                {

                    // A refused proxy is handed back first, so later callers do not wait for it.
                    if (!clientProxy.Endpoint.Address.Equals(endPointAddress))
                        ReturnClientProxy(clientProxy);


                    RARuntimeException.CheckCondition(clientProxy.Endpoint.Address.Equals(endPointAddress), "Once client proxy is initiated with an endpoint address, it can not change the endpoint address later.");
                }
            }
            
            return clientProxy;
        }

        public void ReturnClientProxy(ClientBaseT clientProxy)
        {
            // A different proxy throws here before the try block. The event then stays unset, and
            // later GetClientProxy calls keep waiting.
            RARuntimeException.CheckCondition(clientProxy == m_ClientProxy, "Proxy obtained and returned must be same.");
            
            // A closed or faulted proxy is disposed and cleared, so the next GetClientProxy builds
            // a fresh one.
            try
            {
                // Avoids an exception when the target machine is restarted unexpectedly
                if ((m_ClientProxy != null) && m_ClientProxy.InnerChannel.State == CommunicationState.Closed ||
                    m_ClientProxy.InnerChannel.State == CommunicationState.Faulted)
                {
                    ((IDisposable)m_ClientProxy).Dispose();
                    m_ClientProxy = null;
                }
            }
            finally
            {

                // Set in finally, so the next waiter is released even if Dispose throws.
                m_ProxyAvailableEvent.Set();
            }
        }
        #endregion

        private AutoResetEvent m_ProxyAvailableEvent;
        private ClientBaseT m_ClientProxy = null;
    }
}
