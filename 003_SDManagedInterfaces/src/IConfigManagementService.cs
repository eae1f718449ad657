/*
 * WCF contract for reading, setting and deleting DFM configuration entries and for fetching web
 * service information. Failures come back as SDResult faults, and server callbacks use
 * IGenericEvent.
 */
using System.Collections.Generic;
using System.ServiceModel;


namespace SDManagedInterfaces
{
    [ServiceContractAttribute(CallbackContract = typeof(IGenericEvent))]
    public interface IConfigManagementService : IRemoteServer
    {
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void GetDFMConfigList(out List<DFMConfig> DFMConfigBuffer);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void SetDFMConfig(DFMConfig config);

        /// <summary>
        /// An entry to delete is named by its host name and user name together.
        /// </summary>
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void DeleteDFMConfig(string szHostName, string szUserName);

        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void GetWebServicesInfo(out GetWebServicesInfoResponse response);
    }
}
