using System.ServiceModel;

namespace SDAPIWCFInterfaces
{
    /// <summary>
    /// Service contract of the clone split service, version 1.0.
    /// </summary>
    [ServiceContract]
    public interface SDCloneSplit_v10
    {
    }
}
