/*
 * Builds a managed SDHost from a native host record; managed-to-native returns IntPtr.Zero and
 * clean-up does nothing. Six strings are read through pointers stored in the record, and the
 * leading byte decides whether the host is clustered. Two regions of the same record are passed
 * on, one to SDHostClusterMarshaler and one to ArrayOfStorageSystemInfoMarshaler. The OS type and
 * the supported file-system list are fixed values, not read from memory. An exception during the
 * read is logged, and the partly filled host is returned.
 */
using System;
using System.Runtime.InteropServices;
using SDDRInterfaces;
using SDManagedInterfaces;
using SDAPIWCFInterfaces;

namespace SDManagedAdaptor
{
    public class SDHostMarshaler : ICustomMarshaler
    {
        private static SDHostMarshaler marshaler = null;

        public static ICustomMarshaler GetInstance()
        {
            if (marshaler == null)
            {
                marshaler = new SDHostMarshaler();
            }
            return marshaler;
        }

        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            IntPtr result = IntPtr.Zero; //NA
            return result;
        }

        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            unsafe
            {
                SDHost host = null;
                IntPtr objIntPtr;
                if (pNativeData != System.IntPtr.Zero)
                {
                    try
                    {
                        _tagSDHostInfo* sdHostInfoBuf = (_tagSDHostInfo*)pNativeData.ToPointer();
                        host = new SDHost();
                        // Each string is reached through a pointer stored in the record, at
                        // offsets 4, 8, 20, 24, 12 and 28 in the order read here.
                        host.CompanyName = StringMarshaler.NativeToManagedString(*(ushort**)((byte*)sdHostInfoBuf + 4));
                        host.HWPlatform = StringMarshaler.NativeToManagedString(*(ushort**)((byte*)sdHostInfoBuf + 8));
                        host.OSName = StringMarshaler.NativeToManagedString(*(ushort**)((byte*)sdHostInfoBuf + 20));
                        host.OSVersion = StringMarshaler.NativeToManagedString(*(ushort**)((byte*)sdHostInfoBuf + 24));
                        host.UniqueHostName = StringMarshaler.NativeToManagedString(*(ushort**)((byte*)sdHostInfoBuf + 12));
                        host.OSServicePack = StringMarshaler.NativeToManagedString(*(ushort**)((byte*)sdHostInfoBuf + 28));
                        byte ret;
                        // Any non-zero leading byte counts as clustered. For example, 0x02 gives
                        // ret 1, so Clustered is true.
                        if (*(byte*)sdHostInfoBuf != 0)
                            ret = 1;
                        else
                            ret = 0;

                        host.Clustered = (byte)ret == 0 ? false : true;

                        host.ostype = SDHostOstype.WINDOWS;
                        // This is set to true on every successful read, so Clustered counts as
                        // supplied even when it is false.
                        host.ClusteredSpecified = true;
                        host.SupportedFileSystemTypes = new FileSystemType?[1]; // as only NTFS, allocate one size
                        host.SupportedFileSystemTypes[0] = FileSystemType.NTFS;

                        // The same leading byte gates the cluster read. The cluster record sits
                        // inline at offset 32, and its address, not a pointer stored there, is
                        // passed on; for a non-clustered host ParentCluster is not assigned here.
                        if (*(byte*)sdHostInfoBuf != 0)
                        {
                            IntPtr objClusterIntPtr = new IntPtr((void*)((byte*)sdHostInfoBuf + 32));
                            host.ParentCluster = (SDHostCluster)SDHostClusterMarshaler.GetInstance().MarshalNativeToManaged(objClusterIntPtr);
                        }

                        // Offset 80 starts the storage-system region, whose first 32-bit value is
                        // its count. A count of zero skips the call and leaves StorageSystems
                        // unassigned; otherwise the region's address is handed over whole.
                        if (*(uint*)((byte*)sdHostInfoBuf + 80) > 0)
                        {
                            objIntPtr = new IntPtr((void*)((byte*)sdHostInfoBuf + 80));

                            host.StorageSystems = (StorageSystemInfo[])ArrayOfStorageSystemInfoMarshaler.GetInstance().MarshalNativeToManaged(objIntPtr);
                        }

                    }
                    catch (Exception)
                    {
                        // The exception is swallowed, so the caller receives the host with only
                        // the fields set before the failure.
                        LogUtility.WriteLog("SDHostMarshaler exception");
                    }
                }
                return host;


            }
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
