/*
 * Converts a native _SNAPLIST3 snapshot list into a List<SnapSVCStat3> and frees the native memory
 * afterwards. MarshalNativeToManagedList walks the list's entries and hands each entry's address
 * to the MarshalNativeToManaged of the shared instance from GetInstance, collecting the results in
 * order. CleanUpNativeData releases the whole list through Module1.CleanUp, while
 * CleanUpSnapBuffer frees just the filer name string of a single entry. The managed-to-native
 * direction returns IntPtr.Zero.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;
using System.Collections.Generic;

namespace SDManagedAdaptor
{
    public partial class EnumSnapShotMarshaller : ICustomMarshaler
    {
        private static EnumSnapShotMarshaller marshaler = null;
        public virtual IntPtr MarshalManagedToNative(object managedObj)
        { 
            IntPtr iNative = IntPtr.Zero;
            return iNative;
        }
        public unsafe virtual  List<SnapSVCStat3> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            uint i;
            List<SnapSVCStat3> listObj = null;
            _Snapsvc_stats3* pSnapSvcStat3;
            _SNAPLIST3* native;
            SnapSVCStat3 obj = null;
            ICustomMarshaler marshaler;
            // A zero pointer yields null rather than an empty list, so callers must handle both
            // results.
            if (nativeObj == IntPtr.Zero)
            {
                return null;
            }
            listObj = new List<SnapSVCStat3>();
            if (listObj == null)
            {
                throw new Exception("Could not allocate memory");
            }
            native = (_SNAPLIST3*)nativeObj.ToPointer();
            pSnapSvcStat3 = native->Snapsvc_stats3;
            IntPtr ptrItem;

            marshaler = GetInstance("");

            i = 0;
            // Reads at most entryNum entries; an entryNum of 0 gives an empty list.
            while (i < native->entryNum && pSnapSvcStat3 + i != null)
            { 
                // Pointer arithmetic on a _Snapsvc_stats3* steps in whole entries, so for i = 2
                // the address is the array start plus 2 * sizeof(_Snapsvc_stats3) bytes.
                ptrItem = new IntPtr(pSnapSvcStat3 + i);
                obj = (SnapSVCStat3)marshaler.MarshalNativeToManaged(ptrItem);
                listObj.Add(obj);
                i++;
            }
            return listObj;
        }

        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }
            _SNAPLIST3* pTempStruct = (_SNAPLIST3*)pNativeData.ToPointer();
           Module1.CleanUp(pTempStruct);
           
        }
        public virtual void CleanUpManagedData(object ManagedObj)
        {

        }

        /// <summary>
        /// Frees the filer name with CoTaskMemFree and resets the field to 0, so calling this twice
        /// on the same entry does not free the string again.
        /// </summary>
        public unsafe virtual void CleanUpSnapBuffer(IntPtr nativeObj)
        {
            if (nativeObj == IntPtr.Zero)
            {
                return;
            }
            _Snapsvc_stats3* front = (_Snapsvc_stats3*)nativeObj.ToPointer();
            if (front->strFilerName != 0)
            {
                if (front->strFilerName != 0)
                {
                    Module1.CoTaskMemFree(front->strFilerName);
                    front->strFilerName = 0;
                }
                front->strFilerName = 0;
            }
        }
        public virtual int GetNativeDataSize()
        {
            int iData;
            iData = -1;
            return iData;
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new EnumSnapShotMarshaller();
            }
            return marshaler;
        }
    }
}
