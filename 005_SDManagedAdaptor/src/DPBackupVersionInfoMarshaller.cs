/*
 * Custom marshaler for native _tagBackupVersionInfo records. It shares that layout and the same
 * 140-byte zeroing cleanup with the numbered variant. Values passed toward native code must
 * already be boxed pointers, and one lazily created instance serves every caller.
 */
using System;
using System.Runtime.InteropServices;
using SDAPIWCFInterfaces;
using DatasetsNative;


namespace SDManagedAdaptor
{
    // DPBackupVersionInfoMarshaller implementation
    public partial class DPBackupVersionInfoMarshaller : ICustomMarshaler
    {
        /// <summary>
        /// Creates the marshaler only while the static field is null, then keeps returning it.
        /// </summary>
        public static DPBackupVersionInfoMarshaller GetInstance()
        {
            if ( null == marshaler )
                marshaler = new DPBackupVersionInfoMarshaller(); 
            return marshaler;
        }

        public virtual IntPtr MarshalManagedToNative(Object managedObj)
        {
            if ( null == managedObj )
                return IntPtr.Zero; 
            // The cast unboxes, so only null or a boxed IntPtr is accepted.
            return ( IntPtr )managedObj;
        }

        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (IntPtr.Zero == pNativeData)
                return;
            unsafe
            {
                DatasetsNative._tagBackupVersionInfo* pNative = 
                    (DatasetsNative._tagBackupVersionInfo*)pNativeData.ToPointer();
                // Clears the record in place with zeros from a new managed array and frees
                // nothing.
                Marshal.Copy(new byte[140], 0, (IntPtr)pNative, 140 ); //sizeof(_tagBackupVersionInfo)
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

        private static DPBackupVersionInfoMarshaller marshaler = null;
    }
}
