/*
 * Converts native virtual-disk info buffers into lists of VDInfo and frees them through Module1
 * helpers. Two layouts are read. One is a buffer of _VD_INFO records stepped by their struct size.
 * The other is a buffer of 12-byte _VD_INFO_1 entries, each holding a 4-byte pointer to a _VD_INFO
 * at offset 0, FlexCloneLevel at offset 4 and a delete flag byte at offset 8. GetInstance hands
 * out one shared instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SnapDrive.Nsf.Interfaces;

namespace SDAdaptor
{
    public partial class VDInfoMarshaler : ICustomMarshaler
    {
        private static VDInfoMarshaler marshaler = null;

        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null)
            {
                return IntPtr.Zero;
            }

            // Unboxes the argument, so it must be a boxed IntPtr.
            return (IntPtr)managedObj;
        }

        /// <summary>
        /// A zero count or null record pointer gives an empty list. Otherwise entry + 1 advances by
        /// sizeof(_VD_INFO) until count items are converted.
        /// </summary>
        public virtual unsafe List<VDInfo> MarshalNativeToManagedList(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            List<VDInfo> list = new List<VDInfo>();
            if (list == null)
            {
                throw new Exception("Could not allocate memory");
            }

            _VD_INFO_BUFFER* ptr = (_VD_INFO_BUFFER*)pNativeData;
            uint count = ptr->count;

            ICustomMarshaler instance = GetInstance("");
            uint index = 0u;
            if (index < count)
            {
                _VD_INFO* entry = ptr->info;
                while (entry != null)
                {
                    VDInfo vDInfo = (VDInfo)instance.MarshalNativeToManaged(new IntPtr(entry));
                    list.Add(vDInfo);
                    index++;
                    entry = entry + 1;
                    if (index >= count)
                    {
                        break;
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Converts the referenced _VD_INFO first, then sets the clone level and treats any nonzero
        /// flag byte as true.
        /// </summary>
        public virtual unsafe object MarshalNativeToManagedVDInfo1(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            _VD_INFO_1* ptr = (_VD_INFO_1*)pNativeData;
            VDInfo vDInfo = new VDInfo();
            if (vDInfo == null)
            {
                throw new Exception("Could not allocate memory");
            }

            vDInfo = (VDInfo)MarshalNativeToManaged(new IntPtr(*(int*)ptr));
            vDInfo.FlexCloneLevel = ptr->FlexCloneLevel;

            bool value = ((*((byte*)ptr + 8)) != 0);
            vDInfo.bCanDeleteClone = value;
            return vDInfo;
        }
        /// <summary>
        /// Entries are 12 bytes apart, so for a count of 2 they are read at byte offsets 0 and 12.
        /// Offset 8 - 4 is the clone-level field at 4, which is read again after conversion along
        /// with the flag.
        /// </summary>
        public virtual unsafe List<VDInfo> MarshalNativeToManagedList1(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            List<VDInfo> list = new List<VDInfo>();
            if (list == null)
            {
                throw new Exception("Could not allocate memory");
            }

            _VD_INFO_BUFFER_1* ptr = (_VD_INFO_BUFFER_1*)pNativeData;
            uint count = ptr->count;
            uint index = 0u;
            if (index < count)
            {
                _VD_INFO_1* entry = ptr->info;
                while (entry != null)
                {
                    VDInfo vDInfo = (VDInfo)MarshalNativeToManagedVDInfo1(new IntPtr(entry));
                    list.Add(vDInfo);
                    bool value = ((*((byte*)entry + 8)) != 0);
                    vDInfo.FlexCloneLevel = *(int*)((byte*)entry + 8 - 4);
                    vDInfo.bCanDeleteClone = value;
                    index++;
                    entry = (_VD_INFO_1*)((byte*)entry + 12);
                    if (index >= count)
                    {
                        break;
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Frees a single _VD_INFO by passing a count of one.
        /// </summary>
        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
            {
                Module1.CleanUpVDInfoArray((_VD_INFO*)pNativeData, 1u);
            }
        }

        /// <summary>
        /// Frees the buffer's records using the buffer's own count.
        /// </summary>
        public virtual unsafe void CleanUpNativeVDInfoArrayData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
            {
                _VD_INFO_BUFFER* ptr = (_VD_INFO_BUFFER*)pNativeData;
                Module1.CleanUpVDInfoArray(ptr->info, ptr->count);
            }
        }

        /// <summary>
        /// Does the same for _VD_INFO_1 buffers, through CleanUpVDInfo1Array.
        /// </summary>
        public virtual unsafe void CleanUpNativeVDInfo1ArrayDataSMSQL(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
            {
                _VD_INFO_BUFFER_1* ptr = (_VD_INFO_BUFFER_1*)pNativeData;
                Module1.CleanUpVDInfo1Array(ptr->info, ptr->count);
            }
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        /// <summary>
        /// Lazily creates the shared instance; the cookie is unused.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new VDInfoMarshaler();
            }

            return marshaler;
        }
    }
}
