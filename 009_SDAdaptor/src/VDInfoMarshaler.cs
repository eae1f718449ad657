using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SnapDrive.Nsf.Interfaces;

namespace SDAdaptor
{
    public partial class VDInfoMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Lazily created shared instance; creation is not locked, so two threads may briefly build
        /// separate instances.
        /// </summary>
        private static VDInfoMarshaler marshaler = null;

        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null)
            {
                return IntPtr.Zero;
            }

            // Unboxes managedObj; it must already be a boxed IntPtr or the cast throws.
            return (IntPtr)managedObj;
        }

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

            _VD_INFO_BUFFER* ptr = (_VD_INFO_BUFFER*)((void*)pNativeData);
            uint num = ptr->count;

            _VD_INFO* ptr2 = ptr->info;
            ICustomMarshaler instance = GetInstance("");
            uint num2 = 0u;
            if (num2 < num)
            {
                _VD_INFO* ptr3 = ptr2;
                // Stops after count entries or on a null pointer, so a count of zero yields an
                // empty list.
                while (ptr3 != null)
                {
                    IntPtr intPtr = new IntPtr(ptr3);
                    VDInfo vDInfo = (VDInfo)instance.MarshalNativeToManaged(intPtr);
                    list.Add(vDInfo);
                    num2++;
                    ptr3 = ptr3 + 1;
                    if (num2 >= num)
                    {
                        break;
                    }
                }
            }

            return list;
        }

        public virtual unsafe object MarshalNativeToManagedVDInfo1(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            _VD_INFO_1* ptr = (_VD_INFO_1*)((void*)pNativeData);
            VDInfo vDInfo = new VDInfo();
            if (vDInfo == null)
            {
                throw new Exception("Could not allocate memory");
            }

            // The first 4 bytes of _VD_INFO_1 hold a pointer to the embedded _VD_INFO, which is
            // converted on its own.
            IntPtr pNativeData2 = new IntPtr(*(int*)ptr);
            vDInfo = (VDInfo)MarshalNativeToManaged(pNativeData2);
            vDInfo.FlexCloneLevel = *(&ptr->FlexCloneLevel);

            // Byte offset 8 holds the clone-delete flag; any nonzero value means true.
            bool value = ((*((byte*)ptr + 8)) != 0);
            vDInfo.bCanDeleteClone = value;
            return vDInfo;
        }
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

            _VD_INFO_BUFFER_1* ptr = (_VD_INFO_BUFFER_1*)((void*)pNativeData);
            uint num = ptr->count;
            _VD_INFO_1* ptr2 = ptr->info;
            uint num2 = 0u;
            if (num2 < num)
            {
                _VD_INFO_1* ptr3 = ptr2;
                while (ptr3 != null)
                {
                    IntPtr pNativeData2 = new IntPtr(ptr3);
                    VDInfo vDInfo = (VDInfo)MarshalNativeToManagedVDInfo1(pNativeData2);
                    list.Add(vDInfo);
                    // Offsets are read again here: FlexCloneLevel at byte 4 and the flag at byte
                    // 8, overwriting values already set by MarshalNativeToManagedVDInfo1.
                    bool value = ((*((byte*)ptr3 + 8)) != 0);
                    vDInfo.FlexCloneLevel = *(int*)((byte*)ptr3 + 8 - 4);
                    vDInfo.bCanDeleteClone = value;
                    num2++;
                    // Entries are 12 bytes apart: a 4-byte pointer, a 4-byte level and a 4-byte
                    // flag slot.
                    ptr3 = (_VD_INFO_1*)((byte*)ptr3 + 12);
                    if (num2 >= num)
                    {
                        break;
                    }
                }
            }

            return list;
        }

        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            if (!(pNativeData == IntPtr.Zero))
            {
                // Frees a single entry; arrays go through CleanUpNativeVDInfoArrayData so that
                // each element is freed.
                Module1.CleanUpVDInfoArray((_VD_INFO*)((void*)pNativeData), 1u);
            }
        }

        public virtual unsafe void CleanUpNativeVDInfoArrayData(IntPtr pNativeData)
        {
            if (!(pNativeData == IntPtr.Zero))
            {
                _VD_INFO_BUFFER* ptr = (_VD_INFO_BUFFER*)((void*)pNativeData);
                Module1.CleanUpVDInfoArray(*(&ptr->info), ptr->count);
            }
        }

        public virtual unsafe void CleanUpNativeVDInfo1ArrayDataSMSQL(IntPtr pNativeData)
        {
            if (!(pNativeData == IntPtr.Zero))
            {
                _VD_INFO_BUFFER_1* ptr = (_VD_INFO_BUFFER_1*)((void*)pNativeData);
                Module1.CleanUpVDInfo1Array(*(&ptr->info), (uint)ptr->count);
            }
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        /// <summary>
        /// -1 marks a size that is not fixed, as ICustomMarshaler allows.
        /// </summary>
        public virtual int GetNativeDataSize()
        {
            return -1;
        }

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
