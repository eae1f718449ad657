namespace SDManagedInterfaces
{
    using System.ServiceModel;
    using System.Collections.Generic;

    /// <summary>
    /// This interface provides methods needed for iSCSI management
    /// and iSCSI Connectivity.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IGenericEvent))]
    public interface IiSCSIManagementService : IRemoteServer
    {
        /// <summary>
        /// Enumerates the filer targets.
        /// </summary>
        /// <param name="sFilerName">Name of the filer.</param>
        /// <param name="ppTargets">The pp targets.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        [FaultContract(typeof(SDResult))]
        void EnumerateFilerTargets(string sFilerName, out List<ISCSITarget> ppTargets);

        /// <summary>
        /// Enumerates the filer targets.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="ppTargets">The pp targets.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        [FaultContract(typeof(SDResult))]
        void EnumerateConnectedTargets(string hostName, out List<SDConnectedISCITarget> ppTargets);

        /// <summary>
        /// Initiate a session with a iSCSI node.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="targetNodename">The target iscsi node name.</param>
        /// <param name="managedsession">The iscsi session to be established.</param>
        /// <param name="managedauthParams">The authentication parameters for target node login
        /// process.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        [FaultContract(typeof(SDResult))]
        void EstablishSession(string hostName, string targetNodename,
            SDISCSISession managedsession, AuthParams managedauthParams);

        /// <summary>
        /// Terminate a session with the iSCSI node.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="managedsession">The session details as obtained
        /// from the PkgSDConnectedISCITarget structure returned by
        /// the RPC SdSanConnectedISCITargets.
        /// </param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        [FaultContract(typeof(SDResult))]
        void TerminateSession(string hostName, SDISCSISession managedsession);

        /// <summary>
        /// Disconnects the host from the target.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="targetNodename">The target iscsi node name.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        [FaultContract(typeof(SDResult))]
        void DisconnectTarget(string hostName, string targetNodename);
    }
}
