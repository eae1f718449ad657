using System;
using System.ServiceModel;
using System.Diagnostics;

namespace RestoreAgentUtils
{
    /// <summary>
    /// Runs a delegate against a provider's proxy. Each executor builds its own provider, so the
    /// single-proxy serialisation applies per executor, not across executors. ConnectionProviderT
    /// must also implement IDisposable for Dispose to work.
    /// </summary>
    public class WCFExecutor<ClientBaseT, WCFInterfaceT, ConnectionProviderT> : IDisposable
        where ClientBaseT : ClientBase<WCFInterfaceT>, WCFInterfaceT, new()
        where WCFInterfaceT : class
        where ConnectionProviderT:class, IWCFClientProxyProvider<ClientBaseT, WCFInterfaceT>,new()
    {
        /// <summary>
        /// A  delegate to be implemented to pass on the service  to be executed over WCF Channel
        /// </summary>
        /// <param name="wcfClientProxy"></param>
        public delegate void WCFMethod( ClientBaseT wcfClientProxy);
       
        /// <summary>
        /// Take a delegate to perform the action of the WCF Task.
        /// Take Care of Retrying for twice when CommunicationException Happens
        /// </summary>
        /// <param name="method"></param>
       public void Execute(WCFMethod method)
       {
            // At most two attempts. A CommunicationException gets one retry, but a FaultException
            // is a reply from the service and is rethrown at once. Other exception types propagate
            // on the first attempt.
            for (int trialsCount = 1; trialsCount <= 2; ++trialsCount)
            {
                //Get the Client Proxy
                ClientBaseT clientProxy = GetClientProxy();

                // A proxy is taken for each attempt, after the previous one was returned, so a
                // faulted proxy discarded on return is replaced for the retry.
                try
                {

                    // With LogTraceListener registered, these progress messages are logged at
                    // Error level.
                    Trace.TraceError("WCFExecutor.Execute() SMVI Called\n");
                    //
                    //User Code
                    method(clientProxy);
                    Trace.TraceError("WCFExecutor.Execute()- Call Succeed\n");
                    //
                    //Break out on success
                    break;
                }
                catch (CommunicationException ex)
                {
                    Trace.TraceError("WCFExecutor.Execute() exception.\n" + ex.ToString());
                    if ((trialsCount == 2) || (ex is FaultException))
                    {
                        Trace.TraceError("WCFExecutor.Execute() Throwing Exception...\n");
                        throw;
                    }
                    Trace.TraceError("WCFExecutor.Execute() Retrying..........\n");
                }
                finally
                {
                    // Runs on success, on rethrow and on retry alike; the break above still passes
                    // through here.
                    ReturnClientProxy(clientProxy);
                }
            }
       }
        /// <summary>
        /// WCF Calls are executed over a Connection Provider Channel.
        /// </summary>
        /// <param name="endPointAddress"></param>
       public WCFExecutor(EndpointAddress endPointAddress)
       {
           
           // A null address throws RARuntimeException with HResult 100.
           m_connectionProvider = new ConnectionProviderT();

           // Check propert initialization.
           RARuntimeException.CheckCondition(endPointAddress != null, "Invalid endpoint address.");

           m_endPointAddress = endPointAddress;
       }
       public WCFExecutor()
       {

           // Without an address, proxies use the default endpoint from configuration.
           m_connectionProvider = new ConnectionProviderT();
       }

       private EndpointAddress m_endPointAddress = null;
       private ConnectionProviderT m_connectionProvider = null;  

       private ClientBaseT GetClientProxy()
       {
           ClientBaseT clientProxy = null;

           if (m_endPointAddress == null)
           {
               clientProxy = m_connectionProvider.GetClientProxy();
           }
           else
           {
               clientProxy = m_connectionProvider.GetClientProxy(m_endPointAddress);
           }

           return clientProxy;
       }

       /// <summary>
       /// Return the client proxy to the connection provider.
       /// </summary>
       /// <param name="clientProxy"></param>
       private  void ReturnClientProxy(ClientBaseT clientProxy)
       {
          
           m_connectionProvider.ReturnClientProxy(clientProxy);
          
           
       }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        virtual protected void Dispose(bool disposing)
        {
            // Throws InvalidCastException if ConnectionProviderT does not implement IDisposable.
            if (disposing == true)
                ((IDisposable)m_connectionProvider).Dispose();
        }
        #endregion
    }
}
