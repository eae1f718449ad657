/*
 * Custom marshaler for native _tagBackupVersionInfo records. Outbound values must already be
 * pointers and are passed through unchanged. Cleanup zeroes the native record without freeing it,
 * and a single lazily created instance is shared.
 */
using System;
using System.Runtime.InteropServices;
using SDAPIWCFInterfaces;
using DatasetsNative;


namespace SDManagedAdaptor
{
    // DPBackupVersionInfo1Marshaller implementation
    public partial class DPBackupVersionInfo1Marshaller : ICustomMarshaler
    {
        /// <summary>
        /// Builds the instance on the first call and reuses it afterwards.
        /// </summary>
        public static DPBackupVersionInfo1Marshaller GetInstance()
        {
            if (null == marshaler)
                marshaler = new DPBackupVersionInfo1Marshaller();
            return marshaler;
        }

        public virtual IntPtr MarshalManagedToNative(Object managedObj)
        {
            if (null == managedObj)
                return IntPtr.Zero;
            // Unboxing cast: a non-null argument that is not a boxed IntPtr throws
            // InvalidCastException.
            return (IntPtr)managedObj;
        }

        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (IntPtr.Zero == pNativeData)
                return;
            unsafe
            {
                DatasetsNative._tagBackupVersionInfo* pNative =
                    (DatasetsNative._tagBackupVersionInfo*)pNativeData.ToPointer();
                // Zero bytes from a fresh managed array are written over the record; its memory
                // stays allocated.
                Marshal.Copy(new byte[140], 0, (IntPtr)pNative, 140); //sizeof(_tagBackupVersionInfo)
                pNative = null;
            }
        }

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            // Nothing to do, since we return .Net-allocated memory
        }

        public virtual int GetNativeDataSize()
        {
            // -1 reports no fixed native size.
            int nBytes = -1;
            return nBytes;
        }

        private static DPBackupVersionInfo1Marshaller marshaler = null;
    }
}
