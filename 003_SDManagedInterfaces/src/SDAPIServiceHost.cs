using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace SDManagedInterfaces
{
    /// <summary>
    /// The host of the SnapDrive service contracts. One endpoint may be marked as the local one for
    /// which ApplicationRole.CheckUserValidity lets every caller in.
    /// Failures of the operations go back to the client as faults carrying an SDResult, sent as the
    /// reply of the operation, so that duplex clients match them with the call they answer.
    /// </summary>
    public class SDAPIServiceHost : ServiceHost
    {
        private string urlToBypassAccessCheck = "";

        public SDAPIServiceHost(object singletonInstance, params Uri[] baseAddresses)
            : base(singletonInstance, baseAddresses)
        {
            Description.Behaviors.Add(new SDResultFaultBehavior());
        }

        public SDAPIServiceHost(Type serviceType, params Uri[] baseAddresses)
            : base(serviceType, baseAddresses)
        {
            Description.Behaviors.Add(new SDResultFaultBehavior());
        }

        /// <summary>
        /// Adds an endpoint whose callers are not checked by CheckUserValidity.
        /// </summary>
        public ServiceEndpoint AddServiceEndpointToBypassAccessCheck(Type implementedContract, Binding binding, string address)
        {
            ServiceEndpoint endpoint = AddServiceEndpoint(implementedContract, binding, address);
            urlToBypassAccessCheck = endpoint.Address.ToString();
            return endpoint;
        }

        public string GetURLToBypassAccessCheck()
        {
            return urlToBypassAccessCheck;
        }

        /// <summary>
        /// Makes the fault of a failed operation: a FaultException&lt;SDResult&gt; keeps its result,
        /// any other exception becomes a failed result with its message. Operations that declare no
        /// SDResult fault get the message alone.
        /// </summary>
        private class SDResultFaultBehavior : IServiceBehavior, IErrorHandler
        {
            public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
            {
            }

            public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
                foreach (ChannelDispatcherBase channelDispatcher in serviceHostBase.ChannelDispatchers)
                {
                    ((ChannelDispatcher)channelDispatcher).ErrorHandlers.Add(this);
                }
            }

            public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
            {
            }

            public bool HandleError(Exception error)
            {
                LogUtility.WriteLog("Service operation failed: " + error.Message);
                return false;
            }

            public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
            {
                OperationContext context = OperationContext.Current;
                DispatchOperation operation = null;
                if (context != null && context.IncomingMessageHeaders != null && context.EndpointDispatcher != null)
                {
                    foreach (DispatchOperation candidate in context.EndpointDispatcher.DispatchRuntime.Operations)
                    {
                        if (candidate.Action == context.IncomingMessageHeaders.Action)
                        {
                            operation = candidate;
                        }
                    }
                }
                if (operation == null || operation.IsOneWay)
                {
                    return;
                }
                FaultException<SDResult> sdFault = error as FaultException<SDResult>;
                SDResult result = sdFault != null ? sdFault.Detail : new SDExceptionHandler(error).sdResult;
                bool declaresSDResult = false;
                foreach (FaultContractInfo faultInfo in operation.FaultContractInfos)
                {
                    declaresSDResult |= faultInfo.Detail == typeof(SDResult);
                }
                FaultException reply = declaresSDResult ? new FaultException<SDResult>(result, new FaultReason(result._message ?? "")) : new FaultException(result._message ?? "");
                fault = Message.CreateMessage(version, reply.CreateMessageFault(), operation.ReplyAction);
            }
        }
    }
}
