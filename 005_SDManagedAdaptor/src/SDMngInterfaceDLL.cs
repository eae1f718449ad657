/*
 * Converts storage-management settings between managed objects and packed native records. Each
 * class implements ICustomMarshaler with raw pointer reads and writes at fixed byte offsets, where
 * pointers take 4-byte slots. Writers allocate a zeroed block with Module1.CoTaskMemAlloc, copy
 * scalars in place, and store strings through StringMarshaler as pointers that the block then
 * holds. Readers build a fresh managed object from an existing native record without freeing it.
 * The three list readers take a header with a count at offset 0 and an array pointer at offset 4,
 * then call the shared instance's single-record reader once per record at a fixed stride. Every
 * class keeps one lazily created instance in a static field, which GetInstance hands out whatever
 * cookie is passed.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.VisualC;

namespace SDManagedAdaptor
{
    /// <summary>
    /// Maps lists of iSCSI portal objects to a packed array of 28-byte records and reads such
    /// records back. A record is seven 4-byte slots: flags at 0, id at 4, numeric address at 8,
    /// port at 12, tag at 16, a pointer to the address string at 20, and an address-family code at
    /// 24.
    /// </summary>
    public class IscsiPortalMarshaller : ICustomMarshaler
    {
        /// <summary>
        /// Expects a List of IscsiPortal; null gives zero, and any other type fails at the cast
        /// before anything is allocated. The block is count × 28 bytes, so three portals take 84
        /// bytes and the second record starts at byte 28. The block has no count header, and each
        /// record's string slot holds a pointer that belongs to the block from then on.
        /// </summary>
        public virtual unsafe nint MarshalManagedToNative(object managedObj)
        {
            int num;
            List<SDManagedInterfaces.IscsiPortal> list = null;
            nint result;
            if (managedObj == null)
            {
                result = IntPtr.Zero;
            }
            else
            {
                list = (List<SDManagedInterfaces.IscsiPortal>)managedObj;
                _ISCSI_PORTAL* ptr = (_ISCSI_PORTAL*)Module1.CoTaskMemAlloc((uint)(list.Count * 28));
                if (ptr == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                // The block is zeroed first so that any bytes the loop below never writes stay 0
                // on the native side.
                Module1.memset((void*)ptr, 0, (uint)(list.Count * 28));
                num = 0;
                // Each field's address is computed from the record index on every write; for num =
                // 2 the port goes to 2 × 28 + 12 = 68 and the string pointer to 2 × 28 + 20 = 76.
                while (num < list.Count)
                {
                    *(int*)((long)ptr + (long)num * 28L) = list[num].infoSpecifiedFlags;
                    *(int*)((long)ptr + (long)num * 28L + 4L) = (int)list[num].id;
                    *(int*)((long)ptr + (long)num * 28L + 8L) = (int)list[num].IPAddress;
                    *(int*)((long)ptr + (long)num * 28L + 20L) = StringMarshaler.ManagedToNativeComString(list[num].strIPAddress);
                    *(int*)((long)ptr + (long)num * 28L + 12L) = (int)list[num].IPPort;
                    *(int*)((long)ptr + (long)num * 28L + 16L) = (int)list[num].tagID;
                    // The address family takes the codes MarshalNativeToManaged reads at offset 24.
                    *(int*)((long)ptr + (long)num * 28L + 24L) = (list[num].eAFType == SDManagedInterfaces.M_EAFType.EAF_IPV4) ? 1 : (list[num].eAFType == SDManagedInterfaces.M_EAFType.EAF_IPV6) ? 2 : (list[num].eAFType == SDManagedInterfaces.M_EAFType.EAF_IPV4_IPV6) ? 3 : 0;
                    // Each portal's address string is logged as it is written, so a list of n
                    // portals produces n log lines.
                    string message = "IscsiPortalMarshaller::MarshalManagedToNative :" + list[num].strIPAddress;
                    SDManagedInterfaces.LogUtility.WriteLog(message);
                    num++;
                }
                // The caller receives the start of the array, which is the first record's flags
                // slot.
                result = (IntPtr)(void*)ptr;
            }
            return result;
        }

        /// <summary>
        /// Reads one 28-byte record in place and returns a new IscsiPortal; zero gives null, and
        /// the native record is left untouched. The unsigned fields are reinterpreted from signed
        /// slots, so a slot holding -1 reads back as 4294967295.
        /// </summary>
        public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.IscsiPortal iscsiPortal = null;
            object result;
            if (pNativeData == IntPtr.Zero)
            {
                result = null;
            }
            else
            {
                _ISCSI_PORTAL* ptr = (_ISCSI_PORTAL*)pNativeData.ToPointer();
                iscsiPortal = new SDManagedInterfaces.IscsiPortal();
                if (iscsiPortal == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                iscsiPortal.infoSpecifiedFlags = *(int*)ptr;
                iscsiPortal.id = (uint)(*(int*)((long)ptr + 4L));
                iscsiPortal.IPAddress = (uint)(*(int*)((long)ptr + 8L));
                iscsiPortal.IPPort = (uint)(*(int*)((long)ptr + 12L));
                iscsiPortal.tagID = (uint)(*(int*)((long)ptr + 16L));
                // Offset 20 holds a pointer to the address string rather than inline characters,
                // so it is followed to get the text.
                iscsiPortal.strIPAddress = StringMarshaler.NativeToManagedString(*(int*)((long)ptr + 20L));
                // Codes 1, 2 and 3 map back to IPv4, IPv6 and dual-stack; 0 and any other value,
                // such as 7, become EAF_UNSPECIFIED, which matches the 0 the writer stores for a
                // family it does not match.
                if (*(int*)((long)ptr + 24L) == 1)
                {
                    iscsiPortal.eAFType = SDManagedInterfaces.M_EAFType.EAF_IPV4;
                }
                else if (*(int*)((long)ptr + 24L) == 2)
                {
                    iscsiPortal.eAFType = SDManagedInterfaces.M_EAFType.EAF_IPV6;
                }
                else if (*(int*)((long)ptr + 24L) == 3)
                {
                    iscsiPortal.eAFType = SDManagedInterfaces.M_EAFType.EAF_IPV4_IPV6;
                }
                else
                {
                    iscsiPortal.eAFType = SDManagedInterfaces.M_EAFType.EAF_UNSPECIFIED;
                }
                result = iscsiPortal;
            }
            return result;
        }

        /// <summary>
        /// Turns a native portal array header into a list of new IscsiPortal objects; a zero header
        /// pointer gives null rather than an empty list.
        /// </summary>
        public virtual unsafe List<SDManagedInterfaces.IscsiPortal> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            uint num = 0U;
            List<SDManagedInterfaces.IscsiPortal> list = null;
            List<SDManagedInterfaces.IscsiPortal> result;
            if (nativeObj == IntPtr.Zero)
            {
                result = null;
            }
            else
            {
                list = new List<SDManagedInterfaces.IscsiPortal>();
                if (list == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                _ISCSI_PORTAL_ARRAY* ptr = (_ISCSI_PORTAL_ARRAY*)nativeObj.ToPointer();
                // The header keeps the array pointer at offset 4 and the element count at offset
                // 0, read on the next line.
                _ISCSI_PORTAL* ptr2 = (_ISCSI_PORTAL*)(*(int*)((long)ptr + 4L));
                uint num2 = (uint)(*(int*)ptr);
                SDManagedInterfaces.IscsiPortal iscsiPortal = null;
                // Records are decoded through the shared instance from GetInstance, called through
                // the interface, not through this object directly.
                ICustomMarshaler pInstance = GetInstance("");
                // The address test only fails when the array pointer is zero at num = 0, so a zero
                // array pointer yields an empty list whatever the count says. Otherwise a count of
                // 3 visits base, base + 28 and base + 56.
                while (num < num2 && (long)ptr2 + (long)((ulong)num * 28UL) != 0L)
                {
                    nint pNativeData = new IntPtr((void*)((long)ptr2 + (long)((ulong)num * 28UL)));
                    iscsiPortal = (SDManagedInterfaces.IscsiPortal)pInstance.MarshalNativeToManaged(pNativeData);
                    list.Add(iscsiPortal);
                    num += 1U;
                }
                result = list;
            }
            return result;
        }

        /// <summary>
        /// Hands the whole portal array to Module1.CleanUpIscsiPortalArray. Zero is ignored.
        /// </summary>
        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
            {
                _ISCSI_PORTAL_ARRAY* ptr = (_ISCSI_PORTAL_ARRAY*)pNativeData.ToPointer();
                Module1.CleanUpIscsiPortalArray(ptr);
            }
        }

        /// <summary>
        /// Nothing is released for the managed side; the objects hold no native memory of their
        /// own.
        /// </summary>
        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        /// <summary>
        /// Reports -1 instead of a byte count; the record sizes this class uses come from the
        /// offsets above, not from this method.
        /// </summary>
        public virtual int GetNativeDataSize()
        {
            int result = -1;
            return result;
        }

        /// <summary>
        /// Creates the instance on the first call and returns that same object afterwards; the
        /// cookie is never read, so every caller shares one marshaler.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new IscsiPortalMarshaller();
            }
            return marshaler;
        }

        /// <summary>
        /// Shared instance for GetInstance; it stays null until the first call.
        /// </summary>
        private static IscsiPortalMarshaller marshaler = null;
    }

    /// <summary>
    /// Reads service file-info records in one direction only. Each record has two 32-bit version
    /// halves at offsets 0 and 4, followed by a wide-character string stored inline from offset 8.
    /// </summary>
    public class ServiceFileInfoMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Managed-to-native conversion is not provided here; any object, including null, produces
        /// zero.
        /// </summary>
        public virtual nint MarshalManagedToNative(object managedObj)
        {
            return IntPtr.Zero;
        }

        /// <summary>
        /// Builds a new ServiceFileInfo from a record read in place; zero gives null.
        /// </summary>
        public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.ServiceFileInfo serviceFileInfo = null;
            object result;
            if (pNativeData == IntPtr.Zero)
            {
                result = null;
            }
            else
            {
                _SERVICE_FILE_INFO* ptr = (_SERVICE_FILE_INFO*)pNativeData.ToPointer();
                serviceFileInfo = new SDManagedInterfaces.ServiceFileInfo();
                if (serviceFileInfo == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                // The most and least significant version halves stay separate unsigned fields,
                // each reinterpreted from its signed slot.
                serviceFileInfo.dwFileVersionMS = (uint)(*(int*)ptr);
                serviceFileInfo.dwFileVersionLS = (uint)(*(int*)((long)ptr + 4L));
                // The string is read from the record's own bytes at offset 8 through the ushort*
                // overload, unlike the pointer slots used by the other record types here.
                serviceFileInfo.szSpecialBuild = StringMarshaler.NativeToManagedString((ushort*)((long)ptr + 8L));
                result = serviceFileInfo;
            }
            return result;
        }

        /// <summary>
        /// There is nothing to free, because the reader allocates no native memory and the record
        /// belongs to whoever passed it in.
        /// </summary>
        public virtual void CleanUpNativeData(nint pNativeData)
        {
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            int result = -1;
            return result;
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new ServiceFileInfoMarshaler();
            }
            return marshaler;
        }

        private static ServiceFileInfoMarshaler marshaler = null;
    }

    /// <summary>
    /// Reads shared-resource records: a resource-name pointer at 0, a mount-point pointer at 4 and
    /// a one-byte online flag at 8.
    /// </summary>
    public class VDSharedResInfoMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Only the native-to-managed direction is handled; every object maps to zero.
        /// </summary>
        public virtual nint MarshalManagedToNative(object managedObj)
        {
            return IntPtr.Zero;
        }

        public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.VDSharedResInfo vdsharedResInfo = null;
            object result;
            if (pNativeData == IntPtr.Zero)
            {
                result = null;
            }
            else
            {
                _VD_SHARED_RES_INFO* ptr = (_VD_SHARED_RES_INFO*)pNativeData.ToPointer();
                vdsharedResInfo = new SDManagedInterfaces.VDSharedResInfo();
                if (vdsharedResInfo == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                // Both names are stored as pointers and are followed to read the text.
                vdsharedResInfo.szResourceName = StringMarshaler.NativeToManagedString(*(int*)ptr);
                vdsharedResInfo.szMountPoint = StringMarshaler.NativeToManagedString(*(int*)((long)ptr + 4L));
                bool flag;
                // Any nonzero byte counts as online, so 1 and 255 both give true.
                if (*(byte*)((long)ptr + 8L) != 0)
                {
                    flag = true;
                }
                else
                {
                    flag = false;
                }
                vdsharedResInfo.bOnline = flag;
                result = vdsharedResInfo;
            }
            return result;
        }

        /// <summary>
        /// A non-zero pointer is passed on to Module1.CleanUp, which receives the whole record
        /// rather than its separate string slots.
        /// </summary>
        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
            {
                _VD_SHARED_RES_INFO* ptr = (_VD_SHARED_RES_INFO*)pNativeData.ToPointer();
                Module1.CleanUp(ptr);
            }
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            int result = -1;
            return result;
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new VDSharedResInfoMarshaler();
            }
            return marshaler;
        }

        private static VDSharedResInfoMarshaler marshaler = null;
    }

    /// <summary>
    /// Carries notification settings in a 32-byte block. Three string pointers for the SMTP server,
    /// sender and recipient sit at 0, 4 and 8. They are followed by seventeen one-byte flags at
    /// offsets 12 through 28, leaving bytes 29 to 31 unused.
    /// </summary>
    public class VDNotificationInfoMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Null gives zero; otherwise the settings are packed into a newly allocated 32-byte block
        /// that is returned to the caller.
        /// </summary>
        public virtual unsafe nint MarshalManagedToNative(object managedObj)
        {
            SDManagedInterfaces.VDNotificationInfo vdnotificationInfo = null;
            _VD_NOTIFICATION_INFO* ptr;
            nint result;
            if (managedObj == null)
            {
                result = IntPtr.Zero;
            }
            else
            {
                // A non-null object that is not a VDNotificationInfo fails at this cast before
                // anything is allocated.
                vdnotificationInfo = (SDManagedInterfaces.VDNotificationInfo)managedObj;
                // The size is fixed at 32 bytes whatever the content; the memset then clears bytes
                // 29 to 31, which no field writes.
                ptr = (_VD_NOTIFICATION_INFO*)Module1.CoTaskMemAlloc(32U);
                if (ptr == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                Module1.memset((void*)ptr, 0, 32U);
                *(int*)ptr = StringMarshaler.ManagedToNativeComString(vdnotificationInfo.wszSMTPSever);
                *(int*)((long)ptr + 4L) = StringMarshaler.ManagedToNativeComString(vdnotificationInfo.wszFrom);
                *(int*)((long)ptr + 8L) = StringMarshaler.ManagedToNativeComString(vdnotificationInfo.wszTo);
                *(bool*)((long)ptr + 12L) = vdnotificationInfo.bSend;
                *(bool*)((long)ptr + 13L) = vdnotificationInfo.bAutoSupport;
                *(bool*)((long)ptr + 14L) = vdnotificationInfo.bErrorMessages;
                *(bool*)((long)ptr + 15L) = vdnotificationInfo.bWarningMessages;
                *(bool*)((long)ptr + 16L) = vdnotificationInfo.bInfoMessages;
                *(bool*)((long)ptr + 17L) = vdnotificationInfo.bServiceExecutionStatusCategory;
                *(bool*)((long)ptr + 18L) = vdnotificationInfo.bGenericEventCategory;
                *(bool*)((long)ptr + 19L) = vdnotificationInfo.bLockManagerEventCategory;
                *(bool*)((long)ptr + 20L) = vdnotificationInfo.bSpaceResMonitorEventCategory;
                *(bool*)((long)ptr + 21L) = vdnotificationInfo.bSnapshotEventCategory;
                *(bool*)((long)ptr + 22L) = vdnotificationInfo.bVirtualDiskEventCategory;
                *(bool*)((long)ptr + 23L) = vdnotificationInfo.bQueuedSnapshotEventCategory;
                *(bool*)((long)ptr + 24L) = vdnotificationInfo.bSnapMirrorEventCategory;
                *(bool*)((long)ptr + 25L) = vdnotificationInfo.biSCSIFabricEventCategory;
                *(bool*)((long)ptr + 26L) = vdnotificationInfo.bVSSSupportEventCategory;
                *(bool*)((long)ptr + 28L) = vdnotificationInfo.bSpaceReclamationEventCategory;
                *(bool*)((long)ptr + 27L) = vdnotificationInfo.bSnapVaultEventCategory;
                // The block returned holds the three string pointers written at 0, 4 and 8, which
                // CleanUpNativeData frees. SnapVault is stored at byte 27 and space reclamation at
                // byte 28, the same placement MarshalNativeToManaged reads.
                result = (IntPtr)(void*)ptr;
            }
            return result;
        }

        /// <summary>
        /// Builds a new settings object from a block read in place. The three strings are read
        /// through their pointers, and each flag byte counts as true when it is nonzero.
        /// </summary>
        public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.VDNotificationInfo vdnotificationInfo = null;
            object result;
            if (pNativeData == IntPtr.Zero)
            {
                result = null;
            }
            else
            {
                _VD_NOTIFICATION_INFO* ptr = (_VD_NOTIFICATION_INFO*)pNativeData.ToPointer();
                vdnotificationInfo = new SDManagedInterfaces.VDNotificationInfo();
                if (vdnotificationInfo == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                vdnotificationInfo.wszSMTPSever = StringMarshaler.NativeToManagedString(*(int*)ptr);
                vdnotificationInfo.wszFrom = StringMarshaler.NativeToManagedString(*(int*)((long)ptr + 4L));
                vdnotificationInfo.wszTo = StringMarshaler.NativeToManagedString(*(int*)((long)ptr + 8L));
                bool bSend;
                // Every flag uses the same test, so a native byte of 2 still reads as true;
                // writing the object back stores it as 1.
                if (*(byte*)((long)ptr + 12L) != 0)
                {
                    bSend = true;
                }
                else
                {
                    bSend = false;
                }
                vdnotificationInfo.bSend = bSend;
                bool bAutoSupport;
                if (*(byte*)((long)ptr + 13L) != 0)
                {
                    bAutoSupport = true;
                }
                else
                {
                    bAutoSupport = false;
                }
                vdnotificationInfo.bAutoSupport = bAutoSupport;
                bool bErrorMessages;
                if (*(byte*)((long)ptr + 14L) != 0)
                {
                    bErrorMessages = true;
                }
                else
                {
                    bErrorMessages = false;
                }
                vdnotificationInfo.bErrorMessages = bErrorMessages;
                bool bWarningMessages;
                if (*(byte*)((long)ptr + 15L) != 0)
                {
                    bWarningMessages = true;
                }
                else
                {
                    bWarningMessages = false;
                }
                vdnotificationInfo.bWarningMessages = bWarningMessages;
                bool bInfoMessages;
                if (*(byte*)((long)ptr + 16L) != 0)
                {
                    bInfoMessages = true;
                }
                else
                {
                    bInfoMessages = false;
                }
                vdnotificationInfo.bInfoMessages = bInfoMessages;
                bool bServiceExecutionStatusCategory;
                if (*(byte*)((long)ptr + 17L) != 0)
                {
                    bServiceExecutionStatusCategory = true;
                }
                else
                {
                    bServiceExecutionStatusCategory = false;
                }
                vdnotificationInfo.bServiceExecutionStatusCategory = bServiceExecutionStatusCategory;
                bool bGenericEventCategory;
                if (*(byte*)((long)ptr + 18L) != 0)
                {
                    bGenericEventCategory = true;
                }
                else
                {
                    bGenericEventCategory = false;
                }
                vdnotificationInfo.bGenericEventCategory = bGenericEventCategory;
                bool bLockManagerEventCategory;
                if (*(byte*)((long)ptr + 19L) != 0)
                {
                    bLockManagerEventCategory = true;
                }
                else
                {
                    bLockManagerEventCategory = false;
                }
                vdnotificationInfo.bLockManagerEventCategory = bLockManagerEventCategory;
                bool bSpaceResMonitorEventCategory;
                if (*(byte*)((long)ptr + 20L) != 0)
                {
                    bSpaceResMonitorEventCategory = true;
                }
                else
                {
                    bSpaceResMonitorEventCategory = false;
                }
                vdnotificationInfo.bSpaceResMonitorEventCategory = bSpaceResMonitorEventCategory;
                bool bSnapshotEventCategory;
                if (*(byte*)((long)ptr + 21L) != 0)
                {
                    bSnapshotEventCategory = true;
                }
                else
                {
                    bSnapshotEventCategory = false;
                }
                vdnotificationInfo.bSnapshotEventCategory = bSnapshotEventCategory;
                bool bVirtualDiskEventCategory;
                if (*(byte*)((long)ptr + 22L) != 0)
                {
                    bVirtualDiskEventCategory = true;
                }
                else
                {
                    bVirtualDiskEventCategory = false;
                }
                vdnotificationInfo.bVirtualDiskEventCategory = bVirtualDiskEventCategory;
                bool bQueuedSnapshotEventCategory;
                if (*(byte*)((long)ptr + 23L) != 0)
                {
                    bQueuedSnapshotEventCategory = true;
                }
                else
                {
                    bQueuedSnapshotEventCategory = false;
                }
                vdnotificationInfo.bQueuedSnapshotEventCategory = bQueuedSnapshotEventCategory;
                bool bSnapMirrorEventCategory;
                if (*(byte*)((long)ptr + 24L) != 0)
                {
                    bSnapMirrorEventCategory = true;
                }
                else
                {
                    bSnapMirrorEventCategory = false;
                }
                vdnotificationInfo.bSnapMirrorEventCategory = bSnapMirrorEventCategory;
                bool biSCSIFabricEventCategory;
                if (*(byte*)((long)ptr + 25L) != 0)
                {
                    biSCSIFabricEventCategory = true;
                }
                else
                {
                    biSCSIFabricEventCategory = false;
                }
                vdnotificationInfo.biSCSIFabricEventCategory = biSCSIFabricEventCategory;
                bool bVSSSupportEventCategory;
                if (*(byte*)((long)ptr + 26L) != 0)
                {
                    bVSSSupportEventCategory = true;
                }
                else
                {
                    bVSSSupportEventCategory = false;
                }
                vdnotificationInfo.bVSSSupportEventCategory = bVSSSupportEventCategory;
                bool bSpaceReclamationEventCategory;
                // Byte 28 carries space reclamation and byte 27 carries SnapVault, mirroring the
                // order the writer uses.
                if (*(byte*)((long)ptr + 28L) != 0)
                {
                    bSpaceReclamationEventCategory = true;
                }
                else
                {
                    bSpaceReclamationEventCategory = false;
                }
                vdnotificationInfo.bSpaceReclamationEventCategory = bSpaceReclamationEventCategory;
                bool bSnapVaultEventCategory;
                if (*(byte*)((long)ptr + 27L) != 0)
                {
                    bSnapVaultEventCategory = true;
                }
                else
                {
                    bSnapVaultEventCategory = false;
                }
                vdnotificationInfo.bSnapVaultEventCategory = bSnapVaultEventCategory;
                result = vdnotificationInfo;
            }
            return result;
        }

        /// <summary>
        /// Frees the sender, recipient and SMTP-server strings in that order with
        /// Module1.CoTaskMemFree, zeroing each slot, and then wipes all 32 bytes. Because freed
        /// slots are left at zero, a second call on the same block finds nothing to free.
        /// </summary>
        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
            {
                _VD_NOTIFICATION_INFO* ptr = (_VD_NOTIFICATION_INFO*)pNativeData.ToPointer();
                if (ptr != null)
                {
                    bool flag = *(int*)((long)ptr + 4L) != 0;
                    if (flag)
                    {
                        flag = (*(int*)((long)ptr + 4L) != 0);
                        if (flag)
                        {
                            Module1.CoTaskMemFree(*(int*)((long)ptr + 4L));
                            *(int*)((long)ptr + 4L) = 0;
                        }
                        *(int*)((long)ptr + 4L) = 0;
                    }
                    flag = (*(int*)((long)ptr + 8L) != 0);
                    if (flag)
                    {
                        flag = (*(int*)((long)ptr + 8L) != 0);
                        if (flag)
                        {
                            Module1.CoTaskMemFree(*(int*)((long)ptr + 8L));
                            *(int*)((long)ptr + 8L) = 0;
                        }
                        *(int*)((long)ptr + 8L) = 0;
                    }
                    flag = (*(int*)ptr != 0);
                    if (flag)
                    {
                        flag = (*(int*)ptr != 0);
                        if (flag)
                        {
                            Module1.CoTaskMemFree(*(int*)ptr);
                            *(int*)ptr = 0;
                        }
                        *(int*)ptr = 0;
                    }
                    // The final memset also clears the seventeen flags, so the block afterwards
                    // holds only zero bytes.
                    Module1.memset((void*)ptr, 0, 32U);
                }
            }
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            int result = -1;
            return result;
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new VDNotificationInfoMarshaler();
            }
            return marshaler;
        }

        private static VDNotificationInfoMarshaler marshaler = null;
    }

    /// <summary>
    /// Reads 332-byte module-status records. Each has a name code at 0, a license status at 4, a
    /// license key stored inline from 8, two embedded version records at 40 and 184, and a reminder
    /// time at 328.
    /// </summary>
    public class ModuleStatusMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Only the native-to-managed direction is handled; any object maps to zero.
        /// </summary>
        public virtual nint MarshalManagedToNative(object managedObj)
        {
            return IntPtr.Zero;
        }

        public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.ModuleStatus moduleStatus = null;
            SDVersionMarshaler SDVMarshal = null;
            ICustomMarshaler pInstance = null;
            moduleStatus = null;
            object result;
            if (pNativeData == IntPtr.Zero)
            {
                result = null;
            }
            else
            {
                _MODULE_STATUS* ptr = (_MODULE_STATUS*)pNativeData.ToPointer();
                // The version reader is fetched once and used for both embedded versions; the cast
                // holds because SDVersionMarshaler.GetInstance only ever creates an
                // SDVersionMarshaler.
                SDVMarshal = (SDVersionMarshaler)(pInstance = SDVersionMarshaler.GetInstance(""));
                moduleStatus = new SDManagedInterfaces.ModuleStatus();
                if (moduleStatus == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                // Codes 0 and 1 map to EMOD_VD and EMOD_SV; any other code leaves moduleName as
                // the new object had it, without an error.
                if (*(int*)ptr == 0)
                {
                    moduleStatus.moduleName = SDManagedInterfaces.M_EModuleName.EMOD_VD;
                }
                else if (*(int*)ptr == 1)
                {
                    moduleStatus.moduleName = SDManagedInterfaces.M_EModuleName.EMOD_SV;
                }
                // License codes 0 to 3 map to Invalid, success, expiring and expired; any other
                // code also leaves the field as it was on the new object.
                if (*(int*)((long)ptr + 4L) == 0)
                {
                    moduleStatus.moduleLicenseStatus = SDManagedInterfaces.M_EModuleLicenseStatus.Invalid;
                }
                else if (*(int*)((long)ptr + 4L) == 1)
                {
                    moduleStatus.moduleLicenseStatus = SDManagedInterfaces.M_EModuleLicenseStatus.LicenseSuccess;
                }
                else if (*(int*)((long)ptr + 4L) == 2)
                {
                    moduleStatus.moduleLicenseStatus = SDManagedInterfaces.M_EModuleLicenseStatus.LicenseExpring;
                }
                else if (*(int*)((long)ptr + 4L) == 3)
                {
                    moduleStatus.moduleLicenseStatus = SDManagedInterfaces.M_EModuleLicenseStatus.LicenseExpired;
                }
                // The key is read as wide characters from the record's own bytes, which run from
                // offset 8 up to the first version at 40.
                moduleStatus.szLicenseKey = StringMarshaler.NativeToManagedString((ushort*)((long)ptr + 8L));
                // The versions are decoded in place through pointers into this record. Each
                // version record spans 144 bytes: the second starts at 40 + 144 = 184 and ends at
                // 328, where the reminder field begins.
                nint pNativeData2 = new IntPtr((void*)((long)ptr + 40L));
                nint pNativeData3 = new IntPtr((void*)((long)ptr + 184L));
                moduleStatus.minRequiredVersion = (SDManagedInterfaces.SDVersion)SDVMarshal.MarshalNativeToManaged(pNativeData2);
                moduleStatus.installedVersion = (SDManagedInterfaces.SDVersion)SDVMarshal.MarshalNativeToManaged(pNativeData3);
                // The reminder value is taken as a raw unsigned number, reinterpreted from its
                // signed slot, with no conversion.
                moduleStatus.lastTimeReminded = (uint)(*(int*)((long)ptr + 328L));
                result = moduleStatus;
            }
            return result;
        }

        /// <summary>
        /// Uses the same header layout as the portal list, with the count at 0 and the array
        /// pointer at 4. Records sit 332 bytes apart, so a third record starts at base + 664.
        /// </summary>
        public virtual unsafe List<SDManagedInterfaces.ModuleStatus> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            uint num = 0U;
            List<SDManagedInterfaces.ModuleStatus> list = null;
            List<SDManagedInterfaces.ModuleStatus> result;
            if (nativeObj == IntPtr.Zero)
            {
                result = null;
            }
            else
            {
                list = new List<SDManagedInterfaces.ModuleStatus>();
                if (list == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                _MODULE_STATUS_BUFFER* ptr = (_MODULE_STATUS_BUFFER*)(nativeObj.ToPointer());
                _MODULE_STATUS* ptr2 = (_MODULE_STATUS*)(*(int*)((long)ptr + 4L));
                uint num2 = (uint)(*(int*)ptr);
                SDManagedInterfaces.ModuleStatus moduleStatus = null;
                ICustomMarshaler pInstance = GetInstance("");
                // A zero array pointer stops the loop at once and yields an empty list, whatever
                // the header count.
                while (num < num2 && (long)ptr2 + (long)((ulong)num * 332UL) != 0L)
                {
                    nint pNativeData = new IntPtr((void*)((long)ptr2 + (long)((ulong)num * 332UL)));
                    moduleStatus = (SDManagedInterfaces.ModuleStatus)pInstance.MarshalNativeToManaged(pNativeData);
                    list.Add(moduleStatus);
                    num += 1U;
                }
                result = list;
            }
            return result;
        }

        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
            {
                _MODULE_STATUS_BUFFER* ptr = (_MODULE_STATUS_BUFFER*)pNativeData.ToPointer();
            }
        }

        public virtual void CleanUpModuleStatus(nint nativeObj)
        {
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            int result = -1;
            return result;
        }

        /// <summary>
        /// Returns one shared instance, created on first use; the cookie plays no part.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new ModuleStatusMarshaler();
            }
            return marshaler;
        }

        private static ModuleStatusMarshaler marshaler = null;
    }

    /// <summary>
    /// Reads version records made of four 32-bit numbers (major, minor, product build, build
    /// version) followed by a date string stored inline from offset 16.
    /// </summary>
    public class SDVersionMarshaler : ICustomMarshaler
    {
        public virtual nint MarshalManagedToNative(object managedObj)
        {
            return IntPtr.Zero;
        }

        /// <summary>
        /// Builds a new SDVersion from a record read in place; zero gives null.
        /// </summary>
        public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.SDVersion sdversion = null;
            object result;
            if (pNativeData == IntPtr.Zero)
            {
                result = null;
            }
            else
            {
                _SD_VERSION* ptr = (_SD_VERSION*)pNativeData.ToPointer();
                sdversion = new SDManagedInterfaces.SDVersion();
                if (sdversion == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                sdversion.Major = *(int*)ptr;
                sdversion.Minor = *(int*)((long)ptr + 4L);
                sdversion.ProductBuild = *(int*)((long)ptr + 8L);
                sdversion.BuildVersion = *(int*)((long)ptr + 12L);
                // The byte* overload is used here, so the date is read as single-byte characters,
                // unlike the wide-character inline strings in the other records.
                sdversion.BuildDate = StringMarshaler.NativeToManagedString((byte*)((long)ptr + 16L));
                result = sdversion;
            }
            return result;
        }

        /// <summary>
        /// No native memory is allocated by this reader; version records are read in place,
        /// including those embedded in module-status records.
        /// </summary>
        public virtual void CleanUpNativeData(nint pNativeData)
        {
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            int result = -1;
            return result;
        }

        /// <summary>
        /// ModuleStatusMarshaler casts the result of this method to SDVersionMarshaler, so it must
        /// keep returning an instance of this class.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SDVersionMarshaler();
            }
            return marshaler;
        }

        private static SDVersionMarshaler marshaler = null;
    }

    /// <summary>
    /// Maps lists of preferred-address entries to packed 8-byte records of two string pointers,
    /// with the filer name at 0 and the IP address at 4.
    /// </summary>
    public class PreferredIPAddressMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Expects a List of PreferredIPAddress; null gives zero. The returned block has no count
        /// header, like the portal writer.
        /// </summary>
        public virtual unsafe nint MarshalManagedToNative(object managedObj)
        {
            int num = 0;
            List<SDManagedInterfaces.PreferredIPAddress> list = null;
            nint result;
            if (managedObj == null)
            {
                result = IntPtr.Zero;
            }
            else
            {
                list = (List<SDManagedInterfaces.PreferredIPAddress>)managedObj;
                // Two entries take 16 bytes, and the second entry's address pointer lands at 1 × 8
                // + 4 = 12.
                _PREFERRED_IP_ADDRESS* ptr = (_PREFERRED_IP_ADDRESS*)Module1.CoTaskMemAlloc((uint)(list.Count * 8));
                if (ptr == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                Module1.memset((void*)ptr, 0, (uint)(list.Count * 8));
                ICustomMarshaler pInstance = VDInitiatorsArrayMarshaler.GetInstance("");
                // num advances with the foreach, so entries land in list order at 8-byte steps.
                foreach (SDManagedInterfaces.PreferredIPAddress preferredIPAddress2 in list)
                {
                    *(int*)((long)ptr + (long)((ulong)num * 8UL)) = StringMarshaler.ManagedToNativeComString(preferredIPAddress2.szFilerName);
                    *(int*)((long)ptr + (long)((ulong)num * 8UL) + 4L) = StringMarshaler.ManagedToNativeComString(preferredIPAddress2.szIPAddress);
                    num++;
                }
                result = (IntPtr)(void*)ptr;
            }
            return result;
        }

        /// <summary>
        /// Reads one 8-byte record in place, following both string pointers into a new
        /// PreferredIPAddress; zero gives null.
        /// </summary>
        public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.PreferredIPAddress preferredIPAddress = null;
            object result;
            if (pNativeData == IntPtr.Zero)
            {
                result = null;
            }
            else
            {
                _PREFERRED_IP_ADDRESS* ptr = (_PREFERRED_IP_ADDRESS*)pNativeData.ToPointer();
                preferredIPAddress = new SDManagedInterfaces.PreferredIPAddress();
                if (preferredIPAddress == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                preferredIPAddress.szFilerName = StringMarshaler.NativeToManagedString(*(int*)ptr);
                preferredIPAddress.szIPAddress = StringMarshaler.NativeToManagedString(*(int*)((long)ptr + 4L));
                result = preferredIPAddress;
            }
            return result;
        }

        /// <summary>
        /// Reads the count at offset 0 and the array pointer at offset 4 of the header, then
        /// decodes each 8-byte record in turn; a zero header pointer gives null.
        /// </summary>
        public virtual unsafe List<SDManagedInterfaces.PreferredIPAddress> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            uint num = 0U;
            List<SDManagedInterfaces.PreferredIPAddress> list = null;
            List<SDManagedInterfaces.PreferredIPAddress> result;
            if (nativeObj == IntPtr.Zero)
            {
                result = null;
            }
            else
            {
                list = new List<SDManagedInterfaces.PreferredIPAddress>();
                if (list == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                _PREFERRED_IP_ADDRESS_BUFFER* ptr = (_PREFERRED_IP_ADDRESS_BUFFER*)nativeObj.ToPointer();
                _PREFERRED_IP_ADDRESS* ptr2 = (_PREFERRED_IP_ADDRESS*)(*(int*)((long)ptr + 4L));
                uint num2 = (uint)(*(int*)ptr);
                SDManagedInterfaces.PreferredIPAddress preferredIPAddress = null;
                ICustomMarshaler pInstance = GetInstance("");
                // A zero array pointer ends the loop before the first record, giving an empty
                // list; otherwise count 3 visits base, base + 8 and base + 16.
                while (num < num2 && (long)ptr2 + (long)((ulong)num * 8UL) != 0L)
                {
                    nint pNativeData = new IntPtr((void*)((long)ptr2 + (long)((ulong)num * 8UL)));
                    preferredIPAddress = (SDManagedInterfaces.PreferredIPAddress)pInstance.MarshalNativeToManaged(pNativeData);
                    list.Add(preferredIPAddress);
                    num += 1U;
                }
                result = list;
            }
            return result;
        }

        /// <summary>
        /// Hands the whole address buffer to Module1.CleanUpPreferredIPAddressBuffer. Zero is ignored.
        /// </summary>
        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
            {
                _PREFERRED_IP_ADDRESS_BUFFER* ptr = (_PREFERRED_IP_ADDRESS_BUFFER*)pNativeData.ToPointer();
                Module1.CleanUpPreferredIPAddressBuffer(ptr);
            }
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        /// <summary>
        /// Frees the two strings of one record, the address first and then the filer name, and
        /// zeroes each slot so a repeat call frees nothing. The 8-byte record itself is not freed
        /// here, and a zero pointer is ignored.
        /// </summary>
        public virtual unsafe void CleanUpPreferredIPAddress(IntPtr nativeObj)
        {
            if (nativeObj != IntPtr.Zero)
            {
                _PREFERRED_IP_ADDRESS* ptr = (_PREFERRED_IP_ADDRESS*)nativeObj.ToPointer();
                bool flag = *(int*)((long)ptr + 4L) != 0;
                if (flag)
                {
                    flag = (*(int*)((long)ptr + 4L) != 0);
                    if (flag)
                    {
                        Module1.CoTaskMemFree(*(int*)((long)ptr + 4L));
                        *(int*)((long)ptr + 4L) = 0;
                    }
                    *(int*)((long)ptr + 4L) = 0;
                }
                flag = (*(int*)ptr != 0);
                if (flag)
                {
                    flag = (*(int*)ptr != 0);
                    if (flag)
                    {
                        Module1.CoTaskMemFree(*(int*)ptr);
                        *(int*)ptr = 0;
                    }
                    *(int*)ptr = 0;
                }
            }
        }

        public virtual int GetNativeDataSize()
        {
            int result = -1;
            return result;
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new PreferredIPAddressMarshaler();
            }
            return marshaler;
        }

        private static PreferredIPAddressMarshaler marshaler = null;
    }

    /// <summary>
    /// Converts in neither direction: MarshalNativeToManaged returns null for any pointer, zero or
    /// not, and both cleanup methods do nothing.
    /// </summary>
    public class EVolumeCreateParameterMarshaler : ICustomMarshaler
    {
        public virtual object MarshalNativeToManaged(nint pNativeData)
        {
            object result = null;
            return result;
        }

        public virtual void CleanUpNativeData(nint pNativeData)
        {
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            int result = -1;
            return result;
        }

        /// <summary>
        /// Hands out one shared instance, created on the first call, and ignores the cookie.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new EVolumeCreateParameterMarshaler();
            }
            return marshaler;
        }

        private static EVolumeCreateParameterMarshaler marshaler = null;
    }

    /// <summary>
    /// Like the class above, it turns every native pointer into null and leaves native and managed
    /// data untouched during cleanup.
    /// </summary>
    public class ESharedMountPointOperationMarshaler : ICustomMarshaler
    {
        public virtual object MarshalNativeToManaged(nint pNativeData)
        {
            object result = null;
            return result;
        }

        public virtual void CleanUpNativeData(nint pNativeData)
        {
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            int result = -1;
            return result;
        }

        /// <summary>
        /// Lazily creates the one instance kept in the static field below and returns it on every
        /// call.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new ESharedMountPointOperationMarshaler();
            }
            return marshaler;
        }

        private static ESharedMountPointOperationMarshaler marshaler = null;
    }
}
