/*
 * Reads the same native _tagDPBackupLocationInfo layout as the numbered variant but fills a
 * BackupLocationInfo object: a backup id plus primary and secondary SnapshotLocator objects. The
 * managed-to-native direction just unboxes a pointer, and cleanup overwrites the native record
 * with zeros. All callers share one lazily built instance.
 */
using System;
using System.Runtime.InteropServices;
using SDAPIWCFInterfaces;
using DatasetsNative;


namespace SDManagedAdaptor
{
    // DPBackupLocationInfoMarshaller implementation
    public class DPBackupLocationInfoMarshaller : ICustomMarshaler
    {
        /// <summary>
        /// Creates the marshaler when the static field is still null; every later call returns that
        /// same instance.
        /// </summary>
        public static DPBackupLocationInfoMarshaller GetInstance()
        {
            if ( null == marshaler )
                marshaler = new DPBackupLocationInfoMarshaller(); 
            return marshaler;
        }

        public virtual IntPtr MarshalManagedToNative(Object managedObj)
        {
            if ( null == managedObj )
                return IntPtr.Zero;
            // A null argument gives IntPtr.Zero; any other argument must be a boxed IntPtr, since
            // this is an unboxing cast.
            return ( IntPtr )managedObj;
        }

        /// <summary>
        /// Returns null for a zero pointer. Otherwise the backup id is copied directly, and each
        /// name field goes through StringMarshaler into freshly created locator objects.
        /// </summary>
        public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            BackupLocationInfo pManaged = null;
            if ( IntPtr.Zero == pNativeData )
                return null;
            unsafe
            {
                DatasetsNative._tagDPBackupLocationInfo* pNative =
                    (DatasetsNative._tagDPBackupLocationInfo*)pNativeData.ToPointer();
                pManaged = new BackupLocationInfo();
                if ( null == pManaged )
                    throw new Exception("Could not allocate memory");

                pManaged.BackupId = pNative->backupId;
                pManaged.PrimarySnapshotLocator = new SnapshotLocator();
                pManaged.PrimarySnapshotLocator.SnapshotName = StringMarshaler.NativeToManagedString(&pNative->primarySnapshotSN);
                // The primary locator always gets both names, taken from primarySnapshotSN and
                // primarySnapshotSSN.
                pManaged.PrimarySnapshotLocator.StorageSystemName = StringMarshaler.NativeToManagedString(&pNative->primarySnapshotSSN);
                
                pManaged.SecondarySnapshotLocator = new SnapshotLocator();
                pManaged.SecondarySnapshotLocator.StorageSystemName = StringMarshaler.NativeToManagedString(&pNative->secondarySnapshotSSN);
                // The secondary storage system name is fetched first and acts as a gate. Only when
                // it is non-empty is secondarySnapshotSN read; otherwise SnapshotName keeps the
                // value the new locator started with.
                if(pManaged.SecondarySnapshotLocator.StorageSystemName.Length != 0 )
                    pManaged.SecondarySnapshotLocator.SnapshotName = StringMarshaler.NativeToManagedString(&pNative->secondarySnapshotSN);
                
                return pManaged;
            }
        }

        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (IntPtr.Zero == pNativeData)
                return;
            unsafe
            {
                DatasetsNative._tagDPBackupLocationInfo* pNative =
                           (DatasetsNative._tagDPBackupLocationInfo*)pNativeData.ToPointer();
                // Overwrites 220 bytes at the record's start with zeros from a new managed array;
                // nothing is deallocated.
                Marshal.Copy(new byte[220], 0, (IntPtr)pNative, 220); 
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

        private static DPBackupLocationInfoMarshaller marshaler = null;
    }
}
