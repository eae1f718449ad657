/*
 * Custom marshaler for native _tagDPBackupInfo records. Managed-to-native calls pass a pointer
 * straight through, and native cleanup zeroes the record in place instead of freeing it.
 * GetInstance hands every caller one shared marshaler.
 */
using System;
using System.Runtime.InteropServices;
using SDAPIWCFInterfaces;
using DatasetsNative;


namespace SDManagedAdaptor
{
    public partial class DPBackupInfoMarshaller : ICustomMarshaler
    {
        /// <summary>
        /// Creates the marshaler on the first call and returns that same object on every later
        /// call.
        /// </summary>
        public static DPBackupInfoMarshaller GetInstance()
        {
            if ( null == marshaler )
                marshaler = new DPBackupInfoMarshaller(); 
            return marshaler;
        }


        /// <summary>
        /// A null argument becomes IntPtr.Zero; anything else must be a boxed IntPtr, because the
        /// cast unboxes and throws InvalidCastException for any other type.
        /// </summary>
        public virtual IntPtr MarshalManagedToNative(Object managedObj)
        {
            if ( null == managedObj )
                return IntPtr.Zero;
            return ( IntPtr )managedObj;
        }

       
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (IntPtr.Zero == pNativeData)
                return;
            unsafe
            {
                DatasetsNative._tagDPBackupInfo* pNative =
                        (DatasetsNative._tagDPBackupInfo*)pNativeData.ToPointer();
                // Copies 180 zero bytes from a new managed array over the record; no memory is
                // released here.
                Marshal.Copy(new byte[180], 0, (IntPtr)pNative, 180); //sizeof(_tagDPBackupInfo)
                pNative = null;
            }
        }

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            // Nothing to do, since we return .Net-allocated memory
        }

        public virtual int GetNativeDataSize()
        {
            // -1 means no fixed native size is reported.
            int nBytes = -1;
            return nBytes;
        }

        private static DPBackupInfoMarshaller marshaler = null;
    }
}
