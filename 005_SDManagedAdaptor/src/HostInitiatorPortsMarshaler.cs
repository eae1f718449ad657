/*
 * Singleton custom marshaler for host initiator ports. Native-to-managed conversion returns null
 * for every input, and managed clean-up does nothing. StorageConnectParamsMarshaler obtains this
 * instance to clean up the initiator-port region at offset 148 of each connect-parameter entry.
 */
using System;
using System.Runtime.InteropServices;
using SDDRInterfaces;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    public partial class HostInitiatorPortsMarshaler : ICustomMarshaler
    {
        private static HostInitiatorPortsMarshaler marshaler = null;

        public static ICustomMarshaler GetInstance()
        {
            if (marshaler == null)
            {
                marshaler = new HostInitiatorPortsMarshaler();
            }
            return marshaler;
        }

        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
			object result = null;
			
			return result;
        }

       
        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            return -1;
        }

    }
}
