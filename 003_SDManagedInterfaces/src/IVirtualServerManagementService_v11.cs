namespace SDManagedInterfaces
{
    using System.ServiceModel;

    /// <summary>
    /// Things that can be only done on virtual machine with ONTAP.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IGenericEvent))]
    public interface IVirtualServerManagementService_v11 : IVirtualServerManagementService
    {
        /// <summary>
        /// Set the configuration for accessing SMVI Server.
        /// </summary>
        /// <param name="strIp">The specified IP address.</param>
        /// <param name="iPortNumber">TCP port number that SMVI Server is listening on.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        SDResult SetSMVIConfig(string strIp, uint iPortNumber);

        /// <summary>
        /// Lists the SMVI server configuration.
        /// </summary>
        /// <param name="strIp">The specified IP address.</param>
        /// <param name="iPortNumber">TCP port number that SMVI Server is listening on.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        SDResult ListSMVIConfig(out string strIp, out uint iPortNumber);

        /// <summary>
        /// Deletes the SMVI Server configuration.
        /// </summary>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        SDResult DeleteSMVIConfig();
    }
}
