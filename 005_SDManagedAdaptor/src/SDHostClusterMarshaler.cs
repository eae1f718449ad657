/*
 * Singleton custom marshaler for host clusters. SDHostMarshaler uses it to read the cluster record
 * embedded at offset 32 of a native host record, but only when that host is marked as clustered.
 * Managed-to-native returns IntPtr.Zero and clean-up does nothing, so the embedded record is never
 * freed here.
 */
using System;
using System.Runtime.InteropServices;
using SDDRInterfaces;
using SDAPIWCFInterfaces;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    public partial class SDHostClusterMarshaler : ICustomMarshaler
    {
        private static SDHostClusterMarshaler marshaler = null;


        public static ICustomMarshaler GetInstance()
        {
            if (marshaler == null)
            {
                marshaler = new SDHostClusterMarshaler();
            }
            return marshaler;
        }

        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            IntPtr result = IntPtr.Zero; //NA
            return result;
        }

      
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {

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
