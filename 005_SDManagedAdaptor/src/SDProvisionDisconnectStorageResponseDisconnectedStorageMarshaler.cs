/*
 * Converts native operation-result records from a disconnect-storage request into managed
 * ConnectedStorage objects, singly or as a list. Each record yields the string at offset 0, the
 * mount path at offset 56, the 32-bit error code at 84 and the message at 88. The string at offset
 * 28 is not read here. The list method reads each record pointer from a native list and calls the
 * single-record method through the singleton. Managed-to-native returns IntPtr.Zero and clean-up
 * does nothing, so the native records stay owned by the caller.
 */
using System;
using System.Runtime.InteropServices;
using SDDRInterfaces;

namespace SDManagedAdaptor
{
    /// <summary>
    /// this marshaler will convert SDProvision_Operation_Result native type
    /// to ConnectedStorage managed type
    /// </summary>
    public class SDProvisionDisconnectStorageResponseDisconnectedStorageMarshaler : ICustomMarshaler
    {
        private static SDProvisionDisconnectStorageResponseDisconnectedStorageMarshaler marshaler = null;

        public static ICustomMarshaler GetInstance()
        {
            if (marshaler == null)
            {
                marshaler = new SDProvisionDisconnectStorageResponseDisconnectedStorageMarshaler();
            }
            return marshaler;
        }

        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            IntPtr result = IntPtr.Zero; //NA
            return result;
        }

        public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
        {
            
            {
                ConnectedStorage obj = null;

                // Null input skips every read, and obj stays null.
                if (pNativeData != IntPtr.Zero)
                {
                    SDProvision_Operation_Result* native_connectedstorage = (SDProvision_Operation_Result*)pNativeData.ToPointer();
                    obj = new ConnectedStorage();
                    if (obj == null)
                    {
                        throw new Exception("Could not allocate memory");
                    }
                    //lunpath
                    obj.LunInformation.StorageSystemName = StringMarshaler.NativeToManagedString(Module1.NativeStringData((NativeString*)native_connectedstorage));
                    //fs path
                    obj.HostFileSystem.MountPaths[0] = StringMarshaler.NativeToManagedString(Module1.NativeStringData((NativeString*)((byte*)native_connectedstorage + 56)));

                    //message
                    obj.message.SDError = *(int*)((byte*)native_connectedstorage + 84);
                    // If decoding the message throws, a fixed placeholder replaces it, so the
                    // error code already copied from offset 84 still reaches the caller.
                    try
                    {
                        obj.message.Message = StringMarshaler.NativeToManagedString(Module1.NativeStringData((NativeString*)((byte*)native_connectedstorage + 88)));
                    }
                    catch (Exception)
                    {
                        obj.message.Message = "error occurred, see details in event log";
                    }
                }

                return obj;
            }
            
        }

        public virtual unsafe object MarshalNativeToManagedList(IntPtr pNativeData)
        {
            unsafe
            {
                ConnectedStorage[] hostvolumeList = null;
                if (pNativeData != IntPtr.Zero)
                {
                    NativeConnectedStorageList* connectedStorageList = (NativeConnectedStorageList*)((void*)pNativeData);
                    // The count is read once to size the array, and the loop below re-reads it
                    // through ConnectedStorageListCount on each pass.
                    int count = (int)Module1.ConnectedStorageListCount(connectedStorageList);
                    hostvolumeList = new ConnectedStorage[count];
                    if (hostvolumeList == null)
                    {
                        throw new Exception("Could not allocate memory");
                    }
                    for (uint i = 0; i < Module1.ConnectedStorageListCount(connectedStorageList); i++)
                    {
                        // Each slot is dereferenced as a 32-bit int to get the record address. A
                        // zero slot gives a null element, because the single-record method returns
                        // null for IntPtr.Zero.
                        IntPtr native_ConnectedStorage = (IntPtr)(*(int*)(Module1.ConnectedStorageListAt(connectedStorageList, i)));
                        ConnectedStorage obj;
                        obj = (ConnectedStorage)GetInstance().MarshalNativeToManaged(native_ConnectedStorage);
                        hostvolumeList[i] = obj;
                    }
                    return (object)hostvolumeList;
                }

                // A null list pointer returns null, while an empty native list returns an empty
                // array.
                return null;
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
