using System;
using System.ServiceModel;

namespace SDManagedInterfaces
{
    /// <summary>
    /// The host of the SnapDrive service contracts, whose calls ApplicationRole.CheckUserValidity
    /// may let in without the check through an endpoint marked as the local one. This host marks
    /// none, so every call takes the full check.
    /// </summary>
    public class SDAPIServiceHost : ServiceHost
    {
        public SDAPIServiceHost(object singletonInstance, params Uri[] baseAddresses)
            : base(singletonInstance, baseAddresses)
        {
        }

        public string GetURLToBypassAccessCheck()
        {
            return "";
        }
    }
}
