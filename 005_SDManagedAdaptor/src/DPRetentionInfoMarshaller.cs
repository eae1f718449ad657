/*
 * Converts a native _tagRetentionInfo record into a managed RetentionInfo by mapping a numeric
 * type code to a RetentionType and copying a count and a duration. Outbound values pass through as
 * pointers, cleanup zeroes the 12-byte native record, and one lazily created instance is shared.
 */
using System;
using System.Runtime.InteropServices;
using SDAPIWCFInterfaces;
using DatasetsNative;

namespace SDManagedAdaptor
{
    // DPRetentionInfoMarshaller implementation
    public class DPRetentionInfoMarshaller : ICustomMarshaler
    {
        /// <summary>
        /// Creates the marshaler on the first call and returns that same instance afterwards.
        /// </summary>
        public static DPRetentionInfoMarshaller GetInstance()
        {
            if ( null == marshaler )
                marshaler = new DPRetentionInfoMarshaller(); 
            return marshaler;
        }

        public virtual IntPtr MarshalManagedToNative(Object managedObj)
        {
            if ( null == managedObj )
                return IntPtr.Zero;
            // The cast unboxes, so a non-null argument must be a boxed IntPtr.
            return ( IntPtr )managedObj;
        }

        /// <summary>
        /// A zero pointer yields null; otherwise a new RetentionInfo is filled from the native
        /// type, count and days fields.
        /// </summary>
        public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            RetentionInfo pManaged = null;

            if ( IntPtr.Zero == pNativeData )
                return null;
            unsafe
            {
                DatasetsNative._tagRetentionInfo* pNative = 
                    (DatasetsNative._tagRetentionInfo*)pNativeData.ToPointer();
                pManaged = new RetentionInfo();
                if ( null == pManaged )
                    throw new Exception( "Could not allocate memory" );

                // Codes 0 to 3 each pick one retention type. These are independent checks, and
                // only one can match; any other code leaves RetentionType as the new object holds
                // it.
                if(0 == pNative->type)
                    pManaged.RetentionType = RetentionType.RETENTION_UNLIMITED;
                if(1 == pNative->type)
                    pManaged.RetentionType = RetentionType.RETENTION_NUMBER_OF_BACKUPS;
                if(2 == pNative->type)
                    pManaged.RetentionType = RetentionType.RETENTION_BACKUPS_OLDER_THAN_DAYS;
                if(3 == pNative->type)
                    pManaged.RetentionType = RetentionType.RETENTION_BACKUPS_OLDER_THAN_HOURS;

                pManaged.Count = pNative->count;
                // Duration always comes from the native days field, whatever the type code. For
                // example, type 2 with days 30 gives RETENTION_BACKUPS_OLDER_THAN_DAYS with
                // Duration 30, and type 3 also reads days.
                pManaged.Duration = pNative->days;

                return pManaged;
            }
        }
        
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (IntPtr.Zero == pNativeData)
                return;
            unsafe
            {
                DatasetsNative._tagRetentionInfo* pNative = 
                    (DatasetsNative._tagRetentionInfo*)pNativeData.ToPointer();
                // Writes zeros from a fresh managed array over the record; nothing is freed.
                Marshal.Copy(new byte[12], 0, (IntPtr)pNative, 12 ); //sizeof(_tagRetentionInfo)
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

        private static DPRetentionInfoMarshaller marshaler = null;
    }
}
