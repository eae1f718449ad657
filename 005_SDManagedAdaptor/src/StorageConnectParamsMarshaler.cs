/*
 * Frees a native list of storage-connect parameter entries; native-to-managed conversion returns
 * null for any input, and managed clean-up does nothing. For each entry pointer in the list, the
 * region at offset 148 goes to HostInitiatorPortsMarshaler first, and then the entry is freed with
 * CoTaskMemFree. Finally the list is cleared and deleted through Module1 helpers.
 */
using System;
using System.Runtime.InteropServices;
using SDDRInterfaces;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    public partial class StorageConnectParamsMarshaler : ICustomMarshaler
    {
        private static StorageConnectParamsMarshaler marshaler = null;

        public static ICustomMarshaler GetInstance()
        {
            if (marshaler == null)
            {
                marshaler = new StorageConnectParamsMarshaler();
            }
            return marshaler;
        }


        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            object result = null;

            return result;
        }

        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {       
            // IntPtr.Zero returns at once, before any list helper is called.
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }

            unsafe
            {
                Storage_Connect_Params* pItem;
                NativeStorageConnectList* connectParamsList = (NativeStorageConnectList*)((void*)pNativeData);
                pItem = (Storage_Connect_Params*)((void*)0);
                ICustomMarshaler initorInfoPortsMarshaler = HostInitiatorPortsMarshaler.GetInstance();
                // The list is cleared only after this loop, so every slot is read while the list
                // still holds it.
                for (uint i = 0U; i < Module1.StorageConnectListCount(connectParamsList); ++i)
                {
                    pItem = (Storage_Connect_Params*)((void*)(*(int*)(Module1.StorageConnectListAt(connectParamsList, i))));
                    // The nested region at offset 148 is handed over before the entry is freed,
                    // because ptr2 points inside the entry's own memory.
                    IntPtr ptr2 = (IntPtr)((void*)((byte*)pItem + 148));
                    initorInfoPortsMarshaler.CleanUpNativeData(ptr2);
                    // Null slots are not freed, and pItem is reset after each free.
                    if (pItem != (Storage_Connect_Params*)((void*)0))
                    {
                        Module1.CoTaskMemFree((void*)pItem);
                        pItem = (Storage_Connect_Params*)((void*)0);
                    }
                }
                // The list is emptied first and then deleted, so no slot is read after the list
                // object is gone.
                Module1.StorageConnectListClear(connectParamsList);
                NativeStorageConnectList* connectParamsList2 = connectParamsList;
                if (connectParamsList2 != (NativeStorageConnectList*)((void*)0))
                {
                    Module1.StorageConnectListDelete(connectParamsList2, 1U);
                }
            }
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
