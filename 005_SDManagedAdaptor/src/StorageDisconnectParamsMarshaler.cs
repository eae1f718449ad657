/*
 * Converts storage-disconnect parameters between a managed StorageDisconnectParams and a native
 * struct of 0x74 bytes. The struct holds native strings at offsets 0, 0x1C (28) and 0x38 (56).
 * MarshalManagedToNative allocates and fills the struct, MarshalNativeToManaged reads it back, and
 * CleanUpNativeData releases it. A list method converts each entry of a native disconnect list
 * through the same singleton. Only the first mount path is carried in either direction.
 */
using System;
using System.Runtime.InteropServices;
using SDDRInterfaces;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    /// <summary>
    /// Converts storage disconnect requests both ways and frees the native struct.
    /// </summary>
    public class StorageDisconnectParamsMarshaler : ICustomMarshaler
    {
        private static StorageDisconnectParamsMarshaler marshaler = null;

        public static ICustomMarshaler GetInstance()
        {
            if (marshaler == null)
            {
                marshaler = new StorageDisconnectParamsMarshaler();
            }
            return marshaler;
        }

        public virtual unsafe IntPtr MarshalManagedToNative(object managedObj)
        {
            unsafe
            {
                // A null managed object yields IntPtr.Zero, which CleanUpNativeData later ignores.
                if (managedObj == null)
                {
                    return IntPtr.Zero;
                }

                Storage_Disconnect_Params* pst;
                ushort* managedObjPointer;
                StorageDisconnectParams pstManaged = (StorageDisconnectParams)managedObj;
                // The struct is allocated with CoTaskMemAlloc and zeroed with memset at the same
                // size before any string is assigned. Fields not written below therefore stay
                // zero.
                pst = (Storage_Disconnect_Params*)((void*)Module1.CoTaskMemAlloc(0x74U));
                if (pst == (Storage_Disconnect_Params*)((void*)0))
                {
                    throw new Exception("Could not allocate memory");
                }
                Module1.memset((void*)pst, 0, 0x74);
                // Each string takes the same three steps: convert to a temporary native string,
                // assign it into the struct at its offset, then release the temporary with
                // CleanUpNativeComString.
                managedObjPointer = StringMarshaler.ManagedToNativeComString(pstManaged.StorageSystem);
                Module1.NativeStringAssign((NativeString*)pst, managedObjPointer);
                StringMarshaler.CleanUpNativeComString(managedObjPointer);
                managedObjPointer = StringMarshaler.ManagedToNativeComString(pstManaged.LunPath);
                Module1.NativeStringAssign((NativeString*)((byte*)pst + 0x1C), managedObjPointer);
                StringMarshaler.CleanUpNativeComString(managedObjPointer);
                // Only MountPaths[0] is written; any further mount paths are not sent.
                managedObjPointer = StringMarshaler.ManagedToNativeComString(pstManaged.FileSystemName.MountPaths[0]);
                Module1.NativeStringAssign((NativeString*)((byte*)pst + 0x38), managedObjPointer);
                StringMarshaler.CleanUpNativeComString(managedObjPointer);
                // The caller owns the returned block and releases it through CleanUpNativeData,
                // whose CoTaskMemFree matches this allocation.
                return (IntPtr)(void*)pst;
            }
        }

        public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
        {
            unsafe
            {
                StorageDisconnectParams storageDisconnectParams = null;
                // Null input returns null before any memory is read.
                if (pNativeData == IntPtr.Zero)
                {
                    return null;
                }
                Storage_Disconnect_Params* markParamBuffer = (Storage_Disconnect_Params*)((void*)pNativeData);
                storageDisconnectParams = new StorageDisconnectParams();
                if (storageDisconnectParams == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                storageDisconnectParams.StorageSystem = StringMarshaler.NativeToManagedString(Module1.NativeStringData((NativeString*)markParamBuffer));
                storageDisconnectParams.LunPath = StringMarshaler.NativeToManagedString(Module1.NativeStringData((NativeString*)((byte*)markParamBuffer + 28)));
                // The three reads use the same offsets MarshalManagedToNative writes: 0, 28 (0x1C)
                // and 56 (0x38).
                storageDisconnectParams.FileSystemName.MountPaths[0] = StringMarshaler.NativeToManagedString(Module1.NativeStringData((NativeString*)((byte*)markParamBuffer + 56)));
                return storageDisconnectParams;
            }
        }

        public virtual unsafe object MarshalNativeToManagedList(IntPtr pNativeData)
        {
            unsafe
            {
                StorageDisconnectParams[] storageDisconnectInfoList = null;
                if (pNativeData == IntPtr.Zero)
                {
                    return null;
                }
                NativeStorageDisconnectList* disconnectParamsList = (NativeStorageDisconnectList*)((void*)pNativeData);
                // The count sizes the array once, and the loop re-reads it through
                // StorageDisconnectListCount on each pass. An empty list gives an empty array.
                int numElements = (int)Module1.StorageDisconnectListCount(disconnectParamsList);
                storageDisconnectInfoList = new StorageDisconnectParams[numElements];
                if (storageDisconnectInfoList == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                StorageDisconnectParamsMarshaler storageDisconnectParamsMarshaler = (StorageDisconnectParamsMarshaler)((object)StorageDisconnectParamsMarshaler.GetInstance());
                uint i = 0;
                while (i < Module1.StorageDisconnectListCount(disconnectParamsList))
                {
                    // Each slot holds an entry pointer read as a 32-bit int, and a zero slot
                    // becomes a null element. For example, with 2 slots, entries 0 and 1 fill
                    // elements 0 and 1 of the result.
                    IntPtr intPtr = (IntPtr)((int)(*(int*)(Module1.StorageDisconnectListAt(disconnectParamsList, i))));
                    storageDisconnectInfoList[(int)i] = (StorageDisconnectParams)storageDisconnectParamsMarshaler.MarshalNativeToManaged(intPtr);
                    i += 1U;
                }
                return (object)storageDisconnectInfoList;
            }
        }

        /// <summary>
        /// Frees the single struct made by MarshalManagedToNative with CoTaskMemFree, matching its
        /// CoTaskMemAlloc.
        /// </summary>
        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            {
                unsafe
                {
                    // IntPtr.Zero, as returned for a null managed object, is ignored rather than
                    // passed to CoTaskMemFree.
                    if (pNativeData == IntPtr.Zero)
                    {
                        return;
                    }
                    Module1.CoTaskMemFree((void*)pNativeData);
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
