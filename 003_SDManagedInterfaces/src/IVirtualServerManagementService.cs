namespace SDManagedInterfaces
{
    using System.ServiceModel;

    /// <summary>
    /// Things that can be only done on virtual machine with ONTAP.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IGenericEvent))]
    public interface IVirtualServerManagementService
    {
        /// <summary>
        /// Set the management IP address and user credential.
        /// </summary>
        /// <param name="strIp">The specified IP address.</param>
        /// <param name="strUserName">User name for discovery.</param>
        /// <param name="strPassword">Password.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        SDResult SetVirtualServerAuthentication(string strIp, string strUserName, string strPassword);

        /// <summary>
        /// Get the management IP address and user credential.
        /// </summary>
        /// <param name="usrCrd">The discover user credential.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        SDResult GetVirtualServerAuthentication(out UserCredentials usrCrd);

        /// <summary>
        /// Determines if the operation system is guest os or not.
        /// </summary>
        /// <param name="boolGuestOs"><para>
        /// VMWARE VSC runs in a Windows Server on a virtual machine. It should always return true.
        /// </para><para>
        /// Hyper-V SnapDrive server may run in either a physical machine or guest os of
        /// a virtual machine. For physical machine, it returns false; otherwise, true.
        /// </para></param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        SDResult IsGuestOs(out bool boolGuestOs);
        
        /// <summary>
        /// Deletes the virtual server configuration.
        /// </summary>
        /// <returns>Return EINV_OP_NOT_SUPPORTED_ON_HOST at non-virtual machine. other possible
        /// error code are defined in SDERROR.</returns>
        [OperationContract]
        SDResult DeleteVSConfig();
    }
}
