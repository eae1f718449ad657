/*
 * Turns a native _tagDPBackupLocationInfo record into a managed BackupLocationInfo1 holding a
 * backup id and two snapshot locators, one primary and one secondary. Managed-to-native calls only
 * pass a pointer through, cleanup blanks the native record, and a lazily created shared instance
 * serves all callers.
 */
using System;
using System.Runtime.InteropServices;
using SDAPIWCFInterfaces;
using DatasetsNative;


namespace SDManagedAdaptor
{
    // DPBackupLocationInfo1Marshaller implementation
    public class DPBackupLocationInfo1Marshaller : ICustomMarshaler
    {
        /// <summary>
        /// Builds the instance on the first request; each later call returns that same object.
        /// </summary>
        public static DPBackupLocationInfo1Marshaller GetInstance()
        {
            if (null == marshaler)
                marshaler = new DPBackupLocationInfo1Marshaller();
            return marshaler;
        }

        public virtual IntPtr MarshalManagedToNative(Object managedObj)
        {
            if (null == managedObj)
                return IntPtr.Zero;
            // The cast unboxes, so a non-null argument must be a boxed IntPtr or an
            // InvalidCastException is thrown.
            return (IntPtr)managedObj;
        }

        /// <summary>
        /// A zero pointer yields null. Otherwise a new BackupLocationInfo1 is filled field by
        /// field, with each string converted through StringMarshaler.
        /// </summary>
        public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            BackupLocationInfo1 pManaged = null;
            if (IntPtr.Zero == pNativeData)
                return null;
            unsafe
            {
                DatasetsNative._tagDPBackupLocationInfo* pNative =
                    (DatasetsNative._tagDPBackupLocationInfo*)pNativeData.ToPointer();
                
                pManaged = new BackupLocationInfo1();
                if (null == pManaged)
                    throw new Exception("Could not allocate memory");

                pManaged.BackupId = pNative->backupId;
                pManaged.PrimarySnapshotLocator = new SnapshotLocator();
                // The snapshot name comes from primarySnapshotSN and the storage system name from
                // primarySnapshotSSN.
                pManaged.PrimarySnapshotLocator.SnapshotName = StringMarshaler.NativeToManagedString(&pNative->primarySnapshotSN);
                pManaged.PrimarySnapshotLocator.StorageSystemName = StringMarshaler.NativeToManagedString(&pNative->primarySnapshotSSN);

                pManaged.SecondarySnapshotLocator = new SnapshotLocator();
                pManaged.SecondarySnapshotLocator.StorageSystemName = StringMarshaler.NativeToManagedString(&pNative->secondarySnapshotSSN);
                // The secondary snapshot name is read only when a secondary storage system name is
                // present. An empty name leaves SnapshotName as the new SnapshotLocator holds it,
                // so the order of these two reads matters.
                if (pManaged.SecondarySnapshotLocator.StorageSystemName.Length != 0)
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
                // Writes 220 zero bytes from a fresh managed array over the record; the memory
                // itself is not freed.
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

        private static DPBackupLocationInfo1Marshaller marshaler = null;
    }
}
