/*
 * Singleton custom marshaler for storage-system arrays. GetInstance creates the instance on the
 * first call and returns it on every later call. SDHostMarshaler obtains it this way to convert a
 * host's storage-system list. Managed-to-native returns IntPtr.Zero and both clean-up methods do
 * nothing, so the native memory stays owned by its caller.
 */
using System;
using System.Runtime.InteropServices;
using SDDRInterfaces;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{    
    public partial class ArrayOfStorageSystemInfoMarshaler : ICustomMarshaler
    {
        private static ArrayOfStorageSystemInfoMarshaler marshaler = null;

        public static ICustomMarshaler GetInstance()
        {
            if (marshaler == null)
            {
                marshaler = new ArrayOfStorageSystemInfoMarshaler();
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
