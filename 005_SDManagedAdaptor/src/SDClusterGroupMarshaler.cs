/*
 * Singleton custom marshaler for single cluster groups. ArrayOfSDClusterGroupMarshaler obtains it
 * to convert each 32-byte entry of a native cluster-group buffer. Managed-to-native returns
 * IntPtr.Zero and both clean-up methods are empty, so entries stay owned by whoever allocated the
 * enclosing buffer.
 */
using System;
using System.Runtime.InteropServices;
using SDDRInterfaces;
using SDAPIWCFInterfaces;

namespace SDManagedAdaptor
{
    public partial class SDClusterGroupMarshaler : ICustomMarshaler
    {
        private static SDClusterGroupMarshaler marshaler = null;



        public static ICustomMarshaler GetInstance()
        {
            if (marshaler == null)
            {
                marshaler = new SDClusterGroupMarshaler();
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
