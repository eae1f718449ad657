/*
 * WCF contract for DSM information and for listing, adding and removing paths on a named host.
 * These operations return SDResult as their value instead of declaring SDResult faults, so callers
 * have to check the result.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace SDManagedInterfaces
{
    [ServiceContractAttribute(CallbackContract = typeof(IGenericEvent))]
    public interface IPathManagementService : IRemoteServer
    {
        [OperationContractAttribute]
        SDResult GetNTAPDSMInfo( string hostName, out MPIOInfo info );

        [OperationContractAttribute]
        SDResult EnumeratePaths( string hostName, string lunSerialNumber, out List<VDPathInfo> paths);

        [OperationContractAttribute]
        SDResult AddPaths( string hostName, VDPathsParam param );

        [OperationContractAttribute]
        SDResult RemovePaths( string hostName, VDPathsParam param );
    }
}
