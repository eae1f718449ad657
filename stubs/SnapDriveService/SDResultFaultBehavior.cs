// Stand-in for the SnapDrive service on a managed server (the service commands storage systems
// and is not rebuilt): how its failed operations reach the client, as faults carrying an SDResult.
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using SDManagedInterfaces;

namespace SnapDriveService
{
    /// <summary>
    /// Makes the fault of a failed operation, sent as the reply of the operation so that duplex
    /// clients match it with the call it answers: a FaultException&lt;SDResult&gt; keeps its result,
    /// any other exception becomes a failed result with its message. Operations that declare no
    /// SDResult fault get the message alone.
    /// </summary>
    internal class SDResultFaultBehavior : IServiceBehavior, IErrorHandler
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
