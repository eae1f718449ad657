using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace RestoreAgentHost
{
    /// <summary>
    /// Sends each fault of the restore agent under the reply action of the operation that raised
    /// it. Mono's duplex clients take a message for the reply to their pending call only when its
    /// action is the operation's reply action, so a fault sent under its fault contract's action
    /// would never reach the waiting call.
    /// </summary>
    public class FaultReplyBehavior : IServiceBehavior, IErrorHandler
    {
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
            {
                channelDispatcher.ErrorHandlers.Add(this);
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        public bool HandleError(Exception error)
        {
            return false;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            FaultException faultException = error as FaultException;
            if (faultException == null)
            {
                return;
            }
            string action = OperationContext.Current.IncomingMessageHeaders.Action;
            foreach (DispatchOperation operation in OperationContext.Current.EndpointDispatcher.DispatchRuntime.Operations)
            {
                if (operation.Action == action)
                {
                    fault = Message.CreateMessage(version, faultException.CreateMessageFault(), operation.ReplyAction);
                }
            }
        }
    }
}
