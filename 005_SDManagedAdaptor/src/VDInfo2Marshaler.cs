/*
 * Converts _VD_INFO_2 records into managed VDInfo objects, and builds native _VD_INFO_2 arrays
 * from VDInfo lists; each record holds a pointer to a _VD_INFO plus Hyper-V fields. Reading passes
 * the referenced _VD_INFO to VDInfoMarshaler, then fills in the Hyper-V flags and VM info. Writing
 * asks VDInfoMarshaler for a separate _VD_INFO per entry and stores its pointer in the array.
 * Single entries and whole buffers are released through Module1.CleanUpVirtualDiskInfo2, with a
 * count of 1 or the buffer's dwCount.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    public partial class VDInfo2Marshaler : ICustomMarshaler
    {

        /// <summary>Singleton instance for this marshaler</summary>
        private static VDInfo2Marshaler marshaler = null;

        /// Gets the singleton marshaler instance
        public static ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
                marshaler = new VDInfo2Marshaler();

            return marshaler;
        }

        public virtual IntPtr MarshalManagedToNative(Object managedObj)
        {
            if (managedObj == null)
                return System.IntPtr.Zero;

            // No conversion is done here. The managed object must already be a boxed IntPtr, which
            // is unboxed and returned unchanged; any other type throws InvalidCastException.
            return (IntPtr)managedObj;
        }
        public virtual unsafe Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            VDInfo Info = null;

            if (pNativeData == System.IntPtr.Zero)
                return null;

            _VD_INFO_2* Info2 = (_VD_INFO_2*)pNativeData.ToPointer();

            ICustomMarshaler vdInfoMarshaler = VDInfoMarshaler.GetInstance("");
            // vdInfo points to a separate _VD_INFO, so it is wrapped as an IntPtr and converted by
            // VDInfoMarshaler. The Hyper-V fields are then added to that same VDInfo.
            IntPtr pData1 = new IntPtr((*Info2).vdInfo);
            Info = (VDInfo)vdInfoMarshaler.MarshalNativeToManaged(pData1);

            Info.bHyperVPassthrough = ((*Info2).bHyperVPassthrough) ? true : false;
            // The helper gets the address of the vmInfoArray embedded in the _VD_INFO_2, not a
            // pointer stored in it.
            Info.vmInfoArray = MarshalHyperVVMInfoBufferToManaged(&(*Info2).vmInfoArray);
            Info.bHypervVHDPresent = ((*Info2).bHypervVHDPresent) ? true : false;
            return Info;
        }
        unsafe public virtual List<VDInfo> MarshalNativeToManagedList(IntPtr pNativeData)
        {
            List<VDInfo> managedObj = null;
            if (pNativeData == System.IntPtr.Zero)
                return null;

            _VD_INFO_2* pVDInfoFirst;
            _VD_INFO_BUFFER_2* pVDInfoBuffer = (_VD_INFO_BUFFER_2*)pNativeData.ToPointer();
            // The buffer supplies the array start and dwCount. Entries are read at a stride of
            // sizeof(_VD_INFO_2).
            pVDInfoFirst = (*pVDInfoBuffer).pVDInfo2;
            managedObj = new List<VDInfo>();
            if (managedObj == null)
                throw new Exception("Could not allocate memory");

            VDInfo vdInfo = null;
            uint count = (uint)(*pVDInfoBuffer).dwCount;
            ICustomMarshaler vdInfoMarshaler = VDInfo2Marshaler.GetInstance("");
            // (pVDInfoFirst + i) is null only when the array pointer is null and i is 0. A null
            // array therefore yields an empty list even if dwCount is, say, 3.
            for (uint i = 0; (i < count) && (pVDInfoFirst + i) != null; i++)
            {
                IntPtr pData1 = new IntPtr(pVDInfoFirst + i);
                vdInfo = (VDInfo)vdInfoMarshaler.MarshalNativeToManaged(pData1);
                managedObj.Add(vdInfo);
            }
            return managedObj;
        }

        unsafe public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == System.IntPtr.Zero)
                return;

            _VD_INFO_2* pVDInfo = (_VD_INFO_2*)pNativeData.ToPointer();
            // A single entry is released with a count of 1; whole buffers go through
            // CleanUpNativeVDInfo2ArrayData instead.
            SDManagedAdaptor.Module1.CleanUpVirtualDiskInfo2(pVDInfo, 1);
        }

        unsafe public virtual void CleanUpNativeVDInfo2ArrayData(IntPtr pNativeData)
        {
            if (pNativeData == System.IntPtr.Zero)
                return;

            _VD_INFO_BUFFER_2* pVDInfoBuffer = (_VD_INFO_BUFFER_2*)pNativeData.ToPointer();
            // Releases dwCount entries starting at pVDInfo2; the buffer struct itself is not
            // passed on.
            SDManagedAdaptor.Module1.CleanUpVirtualDiskInfo2((*pVDInfoBuffer).pVDInfo2, (uint)((*pVDInfoBuffer).dwCount));
        }

        public virtual void CleanUpManagedData(Object ManagedObj)
        { }
        
        public virtual int GetNativeDataSize()
        {
            int num = -1;
            return num;
        }
        /// <summary>
        /// Builds a zeroed _VD_INFO_2 array with sizeof(_VD_INFO_2) bytes per entry. Each
        /// entry points to a _VD_INFO made separately by VDInfoMarshaler.
        /// </summary>
        unsafe public virtual IntPtr MarshalManagedToNativeList(Object managedObj)
        {
            _VD_INFO_2* NativeData = null;
            List<VDInfo> vdInfoList = null;
            VDInfo Info = null;
            if (managedObj == null)
                return System.IntPtr.Zero;

            vdInfoList = (List<VDInfo>)managedObj;

            // For example, 3 entries allocate 3 * sizeof(_VD_INFO_2) bytes. The returned pointer
            // carries no count, so the caller must pair it with the list's Count.
            NativeData = (_VD_INFO_2*)SDManagedAdaptor.Module1.CoTaskMemAlloc((uint)(vdInfoList.Count * sizeof(_VD_INFO_2)));
            if (NativeData == null)
                throw new Exception("Could not allocate memory");

            SDManagedAdaptor.Module1.memset(NativeData, 0, (uint)(vdInfoList.Count * sizeof(_VD_INFO_2)));
            int i = 0;
            ICustomMarshaler vdInfoMarshaler = VDInfoMarshaler.GetInstance("");
            foreach (VDInfo Info_loopVariable in vdInfoList)
            {
                Info = Info_loopVariable;
                IntPtr pData1 = vdInfoMarshaler.MarshalManagedToNative(Info);
                NativeData[i].vdInfo = (_VD_INFO*)pData1.ToPointer();
                NativeData[i].bHypervVHDPresent = (Info.bHypervVHDPresent) ? (bool)true : (bool)false;
                NativeData[i].bHyperVPassthrough = (Info.bHyperVPassthrough) ? (bool)true : (bool)false;              
                // A null VM list leaves count and vmInfo at zero from the memset. Otherwise the
                // count is stored next to the pointer the helper returns.
                if (Info.vmInfoArray != null)
                {                                        
                    NativeData[i].vmInfoArray.count = Info.vmInfoArray.Count;
                    IntPtr dwVmInfo = MarshalHyperVVMInfoBufferToNative(Info.vmInfoArray);
                    NativeData[i].vmInfoArray.vmInfo= (_HYPERV_VM_INFO*)dwVmInfo.ToPointer();
                }
                ++i;
            }

            return ((IntPtr)NativeData);
        }
    };
}
