/*
 * Base WCF contracts that set the remote server name and read a protocol string back by ref;
 * IRemoteServer2 carries only the setter, and both return SDResult.
 */
using System.ServiceModel;

namespace SDManagedInterfaces
{
    [ServiceContractAttribute]
    public interface IRemoteServer
    {
        [OperationContractAttribute]
        SDResult SetRemoteServer(string RemoteServer);
        [OperationContractAttribute]
        SDResult GetRemoteServer(ref string protocol);
    }

    [ServiceContractAttribute]
    public interface IRemoteServer2
    {
        [OperationContractAttribute]
        SDResult SetRemoteServer(string RemoteServer);
    }
}
