/*
 * WCF contract to read and write the space reservation monitor settings; it inherits only
 * SetRemoteServer, from IRemoteServer2, and not GetRemoteServer.
 */
using System.ServiceModel;

namespace SDManagedInterfaces
{
    [ServiceContractAttribute(CallbackContract = typeof(IGenericEvent))]
    public interface ISpaceReservationsMonitorService : IRemoteServer2
    {
        [OperationContractAttribute]
        SDResult GetSpaceReservationMonitorSettings(out SpaceReservationSettings pBuffer);

        [OperationContractAttribute]
        SDResult SetSpaceReservationMonitorSettings(SpaceReservationSettings pBuffer);
    }
}
