/*
 * Holds a WCF contract that returns a connection string and proxy details through ref parameters.
 * It also holds a COM interface, fixed by its GUID, with create and release calls that return
 * SDResult.
 */
using System.ServiceModel;
using System.Runtime.InteropServices;

namespace SDManagedInterfaces
{
    [ServiceContractAttribute(CallbackContract = typeof(IGenericEvent))]
    public interface ISDMgmtSvcService
    {
        [OperationContractAttribute]
        SDResult GetConnectionString(string ServerName, string ConnectionString, ref string Modifiedconnectionstring);

        [OperationContractAttribute]
        SDResult GetProxy(string ServerName, ref string Proxy, ref string szHostName, ref bool bServerCore);
    }

    [GuidAttribute("89CB88E8-9BD5-4485-8050-7C9A9791C21F")]
    public interface ISDWCFServiceFactory
    { 
        SDResult CreateInstance();
        SDResult ReleaseInstance();
    }
}
