namespace SDManagedInterfaces
{
    using System.Collections.Generic;
    using System.ServiceModel;

    /// <summary>
    /// The iGroup interface.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IGenericEvent))]
    public interface IiGroupManagementService : IRemoteServer
    {
        /// <summary>
        /// Returns the mapped iGroups.
        /// </summary>
        /// <param name="lpszFilerName">The filer name.</param>
        /// <param name="lpszLunPath">The Lun SnapDrive path.</param>
        /// <param name="pIGroupsArr">The resulted iGroups.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        [FaultContract(typeof(SDResult))]
        void GetLunMappedIGroups(string lpszFilerName, string lpszLunPath,
            out List<IGroupInformation> pIGroupsArr);

        /// <summary>
        /// Returns the list of iGroups configured on the Filer.
        /// </summary>
        /// <param name="lpszFilerName">The filer name.</param>
        /// <param name="pIGroupsArr">The resulted iGroups.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        [FaultContract(typeof(SDResult))]
        void GetFilerIGroups(string lpszFilerName, out List<IGroupInformation> pIGroupsArr);

        /// <summary>
        /// Creates the filer iGroup with the necessary configurations.
        /// </summary>
        /// <param name="lpszFilerName">The filer name.</param>
        /// <param name="IGroupInformation">The filer iGroup to create.</param>
        /// <param name="lpszHostName">The host.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        [FaultContract(typeof(SDResult))]
        void CreateFilerIGroup(string lpszFilerName, IGroupInformation IGroupInformation,
            string lpszHostName);

        /// <summary>
        /// Determines whether [the filer iGroup] [can be created].
        /// If the filer iGroup corresponding to the specified combination
        /// of initiators and initiators type exists, this API returns TRUE in the
        /// pbIGroupExist output parameter along with the reason in the lpReason
        /// output parameter.
        /// Most of the times the reason will be the presence of the iGroup
        /// with the same name.
        /// </summary>
        /// <param name="lpszFilerName">The filer name.</param>
        /// <param name="lpszIGroupName">Name of the iGroup.</param>
        /// <param name="pbIGroupExist">if set to <c>true</c> [the iGroup] exists.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        [FaultContract(typeof(SDResult))]
        void CanCreateFilerIGroup(string lpszFilerName, string lpszIGroupName, out bool pbIGroupExist);

        // The operation will fail if the iGroup is mapped or is mapped to another Lun,
        // the failure
        // reason will be captured and responded by eEVENT_NAS_IGROUP_DEL_FAILED event
        // that can be handled by
        // the IGenericEvent::Recieve() method implemented by the client.
        /// <summary>
        /// Deletes the filer iGroup.
        /// </summary>
        /// <param name="lpszFilerName">The filer name.</param>
        /// <param name="lpszIGroupName">Name of the iGroup.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        [FaultContract(typeof(SDResult))]
        void DeleteIGroup(string lpszFilerName, string lpszIGroupName);

        /// <summary>
        /// Determines whether igroup rename operation is supported.
        /// </summary>
        /// <param name="lpszFilerName">The filer name.</param>
        /// <param name="pbRenameSupported">Output parameter which indicates the igroup rename is supported or not.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        /// 
        [OperationContract]
        [FaultContract(typeof(SDResult))]
        void CanRenameIGroup(string lpszFilerName, out bool pbRenameSupported);

        /// <summary>
        /// Renames the iGroup
        /// </summary>
        /// <param name="lpszFilerName">The filer name.</param>
        /// <param name="lpszIGroupName">iGroup existing name.</param>
        /// <param name="lpszIGroupNewName">iGroup new name.</param>
        /// <returns>Possible error code defined in SDERROR.</returns>
        [OperationContract]
        [FaultContract(typeof(SDResult))]
        void RenameIGroup(string lpszFilerName, string lpszIGroupName, string lpszIGroupNewName);
    }
}
