/*
 * WCF contract that lists the FCP initiators connected for a given host and filer, reporting
 * failures as SDResult faults.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace SDManagedInterfaces
{
    [ServiceContractAttribute(CallbackContract = typeof(IGenericEvent))]
    public interface IFCPManagementService : IRemoteServer
    {
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void GetConnectedFCPInitiators(string sHostName, string sFilerName,out List<VDInitiator> ppInitiators);
    }
}
