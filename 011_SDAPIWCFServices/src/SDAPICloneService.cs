/*
 * Declares a WCF service class based on SDCloneSplit_v10, with two static fields.
 */
using System;

using System.ServiceModel;
using Microsoft.Win32;
using System.ServiceModel.Description;

using SDAPIWCFInterfaces;

namespace SDAPIWCFServices
{
    /// <summary>
    /// WCF runs one shared instance of this class for every call and lets calls run concurrently.
    /// </summary>
    [ServiceBehavior(Name = "SDAPIWCFInterfaces.SDAPICloneService", ConcurrencyMode = ConcurrencyMode.Multiple, InstanceContextMode = InstanceContextMode.Single)]
    [SerializableAttribute()]
    public class SDAPICloneService: SDCloneSplit_v10
    {
        private static SDAPICloneService theSDAPICloneSerive;
        /// <summary>
        /// Static, so all threads share one value; it starts at zero.
        /// </summary>
        private static int IsDisableAccessCheck = 0;
    }
}
