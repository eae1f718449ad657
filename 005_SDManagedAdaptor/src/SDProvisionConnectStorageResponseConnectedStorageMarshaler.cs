/*
 * Converts native operation-result records from a connect-storage request into managed
 * ConnectedStorage objects, one at a time or as a list. A record is read at fixed byte offsets:
 * native strings at 0, 28 and 56, a 32-bit error code at 84 and a message string at 88. The list
 * method walks a native list of record pointers through Module1 helpers and reuses the
 * single-record method for each. Managed-to-native returns IntPtr.Zero and both clean-up methods
 * are empty, so nothing is freed here. Entry, exit and every value read are traced through
 * LogUtility.
 */
using System;
using System.Runtime.InteropServices;
using SDDRInterfaces;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    /// <summary>
    /// this marshaler will convert SDProvision_Operation_Result native type
    /// to ConnectedStorage managed type
    /// </summary>
    public class SDProvisionConnectStorageResponseConnectedStorageMarshaler : ICustomMarshaler
    {
        private static SDProvisionConnectStorageResponseConnectedStorageMarshaler marshaler = null;

        public static ICustomMarshaler GetInstance()
        {
            if (marshaler == null)
            {
                marshaler = new SDProvisionConnectStorageResponseConnectedStorageMarshaler();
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
                ConnectedStorage obj = null;
                LogUtility.WriteLog("entered SDProvisionConnectStorageResponseConnectedStorageMarshaler::MarshalNativeToManaged");

                if (pNativeData != IntPtr.Zero)
                {
                    // The record is addressed as raw bytes rather than through its fields.
                    // Module1.NativeStringData yields the character data of the NativeString found
                    // at each offset, which StringMarshaler then turns into a managed string.
                    SDProvision_Operation_Result* native_connectedstorage = (SDProvision_Operation_Result*)pNativeData.ToPointer();
                    obj = new ConnectedStorage();
                    if (obj == null)
                    {
                        throw new Exception("Could not allocate memory");
                    }
                    //lunpath
                    obj.LunInformation.StorageSystemName = StringMarshaler.NativeToManagedString(Module1.NativeStringData((NativeString*)native_connectedstorage));
                LogUtility.WriteLog("SDProvisionConnectStorageResponseConnectedStorageMarshaler::MarshalNativeToManaged: StorageSystemName=" + obj.LunInformation.StorageSystemName);
                    // The volume name starts 28 bytes after the storage-system name, and the mount
                    // path below starts 28 bytes after that, at offset 56.
                    obj.LunInformation.StorageVolumeName = StringMarshaler.NativeToManagedString(Module1.NativeStringData((NativeString*)((byte*)native_connectedstorage + 28)));
                    LogUtility.WriteLog("SDProvisionConnectStorageResponseConnectedStorageMarshaler::MarshalNativeToManaged: StorageVolumeName=" + obj.LunInformation.StorageVolumeName);
            //fs path
                    obj.HostFileSystem.MountPaths[0] = StringMarshaler.NativeToManagedString(Module1.NativeStringData((NativeString*)((byte*)native_connectedstorage + 56)));
                   LogUtility.WriteLog("SDProvisionConnectStorageResponseConnectedStorageMarshaler::MarshalNativeToManaged: MountPath=" + obj.HostFileSystem.MountPaths[0]);

                    //message
                    obj.message = new SDMessage();
                    // The error code is a 32-bit int at offset 84, between the third string and
                    // the message at 88. It is set before the message is read, so it survives a
                    // failed message decode.
                    obj.message.SDError = *(int*)((byte*)native_connectedstorage + 84);
                LogUtility.WriteLog("SDProvisionConnectStorageResponseConnectedStorageMarshaler::MarshalNativeToManaged: SDError=" + obj.message.SDError);
                
                    // Only the message read is guarded. If decoding the string at offset 88
                    // throws, a fixed placeholder is stored instead and the object is still
                    // returned.
                    try
                    {
                        obj.message.Message = StringMarshaler.NativeToManagedString(Module1.NativeStringData((NativeString*)((byte*)native_connectedstorage + 88)));
                    }
                    catch (Exception)
                    {
                        obj.message.Message = "error occurred, see details in event log";
                    }
                LogUtility.WriteLog("SDProvisionConnectStorageResponseConnectedStorageMarshaler::MarshalNativeToManaged: Message=" + obj.message.Message);
                LogUtility.WriteLog("exited SDProvisionConnectStorageResponseConnectedStorageMarshaler::MarshalNativeToManaged");
                }
                else
                {
                    // A null pointer is logged and returns null without throwing.
                    LogUtility.WriteLog("exited SDProvisionConnectStorageResponseConnectedStorageMarshaler::MarshalNativeToManaged, input is null!");
                }

                return obj;
            }
            
        }

        /// <summary>
        /// Managed lists are not converted to native form; every call returns IntPtr.Zero.
        /// </summary>
        public virtual IntPtr MarshalManagedToNativeList(object managedObj)
        {
            return IntPtr.Zero; //NA
        }

        public virtual object MarshalNativeToManagedList(IntPtr pNativeData)
        {
            unsafe
            {
                ConnectedStorage[] hostvolumeList = null;
                LogUtility.WriteLog("entered SDProvisionConnectStorageResponseConnectedStorageMarshaler::MarshalNativeToManagedList");
                if (pNativeData != IntPtr.Zero)
                {
                    NativeConnectedStorageList* connectedStorageList = (NativeConnectedStorageList*)pNativeData.ToPointer();
                    // The count is taken once and sizes the array. A count of zero returns an
                    // empty array, not null.
                    int count = (int)Module1.ConnectedStorageListCount(connectedStorageList);
                LogUtility.WriteLog("SDProvisionConnectStorageResponseConnectedStorageMarshaler::MarshalNativeToManagedList: total native=" + count);
                    hostvolumeList = new ConnectedStorage[count];
                    if (hostvolumeList == null)
                    {
                        throw new Exception("Could not allocate memory");
                    }
                    for (int i = 0; i < count; i++)
                    {
                        // Each list slot holds a record pointer, read as a 32-bit int and wrapped
                        // in an IntPtr. For example, with a count of 2, slots 0 and 1 give two
                        // record addresses and two ConnectedStorage objects.
                        IntPtr native_ConnectedStorage = (IntPtr)(*(int*)(Module1.ConnectedStorageListAt(connectedStorageList, (uint)i)));
                        ConnectedStorage obj;
                        // The call goes through GetInstance and the ICustomMarshaler interface,
                        // reaching the same singleton's single-record conversion. A zero slot
                        // becomes a null array element, because that conversion returns null for
                        // IntPtr.Zero.
                        obj = (ConnectedStorage)GetInstance().MarshalNativeToManaged(native_ConnectedStorage);
                        hostvolumeList[i] = obj;
                    }
                LogUtility.WriteLog("exited SDProvisionConnectStorageResponseConnectedStorageMarshaler::MarshalNativeToManagedList: total managed=" + hostvolumeList.Length);
                    return (object)hostvolumeList;
                }

                // A null list pointer returns null, while an empty native list returns an empty
                // array.
                LogUtility.WriteLog("exited SDProvisionConnectStorageResponseConnectedStorageMarshaler::MarshalNativeToManagedList, input is null");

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
