/*
 * Singleton custom marshaler for storage-volume arrays. GetInstance builds the one instance lazily
 * and reuses it afterwards. The members here return IntPtr.Zero for managed-to-native, and both
 * clean-up methods are empty. Native data passed in is therefore never freed or written through
 * this class.
 */
using System;
using System.Runtime.InteropServices;
using SDDRInterfaces;

namespace SDManagedAdaptor
{
    public partial class ArrayOfStorageVolumeInfoMarshaler : ICustomMarshaler
    {
        private static ArrayOfStorageVolumeInfoMarshaler marshaler = null;

        public static ICustomMarshaler GetInstance()
        {
            if (marshaler == null)
            {
                marshaler = new ArrayOfStorageVolumeInfoMarshaler();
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
