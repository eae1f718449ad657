/*
 * WCF contract that reports through out parameters whether the Hyper-V role is enabled and what
 * the Hyper-V system details are, with SDResult faults on failure.
 */
using System.ServiceModel;

namespace SDManagedInterfaces
{
    [ServiceContractAttribute(CallbackContract = typeof(IGenericEvent))]
    public interface IHyperVManagementService : IRemoteServer
    {
        [FaultContractAttribute(typeof(SDResult))]
        [OperationContractAttribute]
        void IsHyperVRoleEnabled(out bool bRoleEnabled);
        [OperationContractAttribute]
        [FaultContractAttribute(typeof(SDResult))]
        void GetHypervSystemDetails(out HyperVSystemDetails details);
    }
}
