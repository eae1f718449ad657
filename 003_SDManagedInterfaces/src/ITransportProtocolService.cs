namespace SDManagedInterfaces
{
    using System.Collections.Generic;
    using System.ServiceModel;

    /// <summary>
    /// Starting from v1.6, ProtocolManagement component supports HTTP/HTTPS as transport protocol.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IGenericEvent))]
    public interface ITransportProtocolService : IRemoteServer
    {
        /// <summary>
        /// Get the transport protocols and credentials.
        /// </summary>
        /// <param name="protocolBuffer">Transport protocols are outputed.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        SDResult GetProtocolInfo(out List<TransportProtocol> protocolBuffer);

        /// <summary>
        /// Deletes a transport protocol and credentials.
        /// </summary>
        /// <param name="protocol">Protocol types to be deleted. Other attributes are ignored.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        SDResult DeleteProtocol(string protocol);

        /// <summary>
        /// Adds a transport protocol and credentials.
        /// </summary>
        /// <param name="bAppend" >if true, The transport protocol will be appended; otherwise,
        /// the transport protocol will be replaced by the specified protocol.
        /// </param>
        /// <param name="protocolBuffer">Transport protocol configuration parameters that will be added.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        SDResult AddProtocol(bool bAppend, List<TransportProtocol> protocolBuffer);

        /// <summary>
        /// Verifies if the transport protocol is usable.
        /// </summary>
        /// <param name="protocol">The transport protocol that is to be tested. It contains
        /// only protocol type and port number, the details like credentials will be
        /// filled.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        SDResult VerifyProtocol(ref TransportProtocol protocol);
    }
}
