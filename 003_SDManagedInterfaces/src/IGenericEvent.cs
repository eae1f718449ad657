/*
 * Callback contract whose single one-way call carries one string to the client.
 */
using System.ServiceModel;

namespace SDManagedInterfaces
{
    public interface IGenericEvent
    {
        [OperationContractAttribute(IsOneWay = true)]
        void GenericMethod(string Param1);
    }
}
