/*
 * Turns native snapshot-operation results into managed SnapShotRestoreParam objects, singly or
 * from a native list. A result record holds native strings at offsets 0, 28 and 56 for storage
 * system, volume and snapshot. It also holds a 32-bit error code at 84 and a message string at 88.
 * The two restore flags are always set to false rather than read. The list method fetches each
 * slot through Module1 helpers and converts it with the same singleton; managed-to-native returns
 * IntPtr.Zero and clean-up does nothing.
 */
using System;
using System.Runtime.InteropServices;
using SDDRInterfaces;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    public class SnapShotRestoreOpResultMarshaler : ICustomMarshaler
    {
        private static SnapShotRestoreOpResultMarshaler marshaler = null;

        public static ICustomMarshaler GetInstance()
        {
            if (marshaler == null)
            {
                marshaler = new SnapShotRestoreOpResultMarshaler();
            }
            return marshaler;
        }

        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            IntPtr result = IntPtr.Zero;
            return result;
        }

        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {

            unsafe
            {
                SnapShotRestoreParam snapShotRestoreInfo = null;

                LogUtility.WriteLog("entered SnapShotRestoreOpResultMarshaler::MarshalNativeToManaged");
                if (pNativeData != IntPtr.Zero)
                {
                    // The record is read as raw bytes at fixed offsets, and the three strings
                    // start 28 bytes apart.
                    SDSnapshot_Operation_Result* markResultBuffer = (SDSnapshot_Operation_Result*)((void*)pNativeData);
                    snapShotRestoreInfo = new SnapShotRestoreParam();
                    if (snapShotRestoreInfo == null)
                    {
                        throw new Exception("Could not allocate memory");
                    }
                    snapShotRestoreInfo.StorageSystemName = StringMarshaler.NativeToManagedString(Module1.NativeStringData((NativeString*)markResultBuffer));
                    snapShotRestoreInfo.StorageVolumeName = StringMarshaler.NativeToManagedString(Module1.NativeStringData((NativeString*)((byte*)markResultBuffer + 28)));
                    snapShotRestoreInfo.SnapShotName = StringMarshaler.NativeToManagedString(Module1.NativeStringData((NativeString*)((byte*)markResultBuffer + 56)));
                    snapShotRestoreInfo.bForce = false;
                    snapShotRestoreInfo.bVolumeBasedRestore = false;
                    snapShotRestoreInfo.Message = new SDMessage();
                    // The error code is copied before the message is read, so it is kept even if
                    // the message decode below fails.
                    snapShotRestoreInfo.Message.SDError = *(int*)((byte*)markResultBuffer + 84);
                    // If decoding the message throws, a fixed placeholder replaces it, and the
                    // conversion still returns the object.
                    try
                    {
                        snapShotRestoreInfo.Message.Message = StringMarshaler.NativeToManagedString(Module1.NativeStringData((NativeString*)((byte*)markResultBuffer + 88)));
                    }
                    catch (Exception)
                    {
                        snapShotRestoreInfo.Message.Message = "error occurred, see details in event log";
                    }
                    // Logging runs only after all fields are set, so the log shows the final
                    // values, including any placeholder message.
                    LogUtility.WriteLog("SnapShotRestoreOpResultMarshaler::MarshalNativeToManaged: filer=" + snapShotRestoreInfo.StorageSystemName);
                    LogUtility.WriteLog("SnapShotRestoreOpResultMarshaler::MarshalNativeToManaged: vol=" + snapShotRestoreInfo.StorageVolumeName);
                    LogUtility.WriteLog("SnapShotRestoreOpResultMarshaler::MarshalNativeToManaged: snap=" + snapShotRestoreInfo.SnapShotName);
                    LogUtility.WriteLog("SnapShotRestoreOpResultMarshaler::MarshalNativeToManaged: bForce=" + snapShotRestoreInfo.bForce);
                    LogUtility.WriteLog("SnapShotRestoreOpResultMarshaler::MarshalNativeToManaged: bVBR=" + snapShotRestoreInfo.bVolumeBasedRestore);
                    LogUtility.WriteLog("SnapShotRestoreOpResultMarshaler::MarshalNativeToManaged: SDErr=" + snapShotRestoreInfo.Message.SDError);
                    LogUtility.WriteLog("SnapShotRestoreOpResultMarshaler::MarshalNativeToManaged: ErrDesc=" + snapShotRestoreInfo.Message.Message);
                    LogUtility.WriteLog("exited SnapShotRestoreOpResultMarshaler::MarshalNativeToManaged");
                }
                else
                {
                    // Null input is logged and returns null without any native read.
                    LogUtility.WriteLog("SnapShotRestoreOpResultMarshaler::MarshalNativeToManaged: input is null!");
                    snapShotRestoreInfo = null;
                }
                return snapShotRestoreInfo;
            }
        }

        public virtual object MarshalNativeToManagedList(IntPtr pNativeData)
        {
            unsafe
            {
                LogUtility.WriteLog("entered SnapShotRestoreOpResultMarshaler::MarshalNativeToManagedList");
                SnapShotRestoreParam[] snapShotRestoreInfoList = null;
                if (pNativeData != IntPtr.Zero)
                {
                    NativeRestoreParamList* restoreParamList = (NativeRestoreParamList*)((void*)pNativeData);
                    // The count is read once to size the array, so an empty native list gives an
                    // empty array.
                    int count = (int)Module1.RestoreParamListCount(restoreParamList);
                    snapShotRestoreInfoList = new SnapShotRestoreParam[count];
                    if (snapShotRestoreInfoList == null)
                    {
                        throw new Exception("Could not allocate memory");
                    }
                    // Casting the singleton back to its concrete type lets the loop call
                    // MarshalNativeToManaged on it directly.
                    SnapShotRestoreOpResultMarshaler snapShotRestoreOpResultMarshaler = (SnapShotRestoreOpResultMarshaler)SnapShotRestoreOpResultMarshaler.GetInstance();
                    uint i = 0u;
                    IntPtr intPtr;
                    // For example, with a list of 3, i runs 0, 1 and 2. Each slot is dereferenced
                    // to a record pointer and converted into element i; a zero pointer yields a
                    // null element.
                    while (i < Module1.RestoreParamListCount(restoreParamList))
                    {
                        // Each list slot holds a pointer to one result, read at the full
                        // pointer width.
                        intPtr = *(IntPtr*)(Module1.RestoreParamListAt(restoreParamList, i));
                        snapShotRestoreInfoList[(int)i] = (SnapShotRestoreParam)snapShotRestoreOpResultMarshaler.MarshalNativeToManaged(intPtr);
                        i += 1u;
                    }
                    LogUtility.WriteLog("exited SnapShotRestoreOpResultMarshaler::MarshalNativeToManagedList");
                    return snapShotRestoreInfoList;
                }
                // A null list pointer returns null.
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
