/*
 * Converts a native buffer of cluster groups into a managed SDClusterGroup array, and only the
 * native-to-managed direction does any work. The buffer starts with a 32-bit element count,
 * followed by a 32-bit pointer to contiguous 32-byte entries. Each entry is handed to the shared
 * SDClusterGroupMarshaler instance for conversion. Managed-to-native returns IntPtr.Zero and both
 * clean-up methods are empty, so the native buffer stays with whoever allocated it.
 */
using System;
using System.Runtime.InteropServices;
using SDDRInterfaces;
using SDAPIWCFInterfaces;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    public class ArrayOfSDClusterGroupMarshaler : ICustomMarshaler
    {
        private static ArrayOfSDClusterGroupMarshaler marshaler = null;

        public static ICustomMarshaler GetInstance()
        {
            if (marshaler == null)
            {
                marshaler = new ArrayOfSDClusterGroupMarshaler();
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
                uint count;
                IntPtr ptrSDClusterGroup;

                SDClusterGroup[] SDClusterGroupList = null;
                SDClusterGroup SDClusterGroupInfo = null;

                if (pNativeData != IntPtr.Zero)
                {
                    try
                    {
                        _tagSDClusterGroupBuffer* objSDClusterGroupBuffer = (_tagSDClusterGroupBuffer*)pNativeData.ToPointer();

                        // A zero count skips allocation entirely, so the result stays null rather
                        // than becoming an empty array.
                        if (*(uint*)objSDClusterGroupBuffer > 0)
                        {

                            SDClusterGroupList = new SDClusterGroup[*(int*)objSDClusterGroupBuffer];
                            for (count = 0; count < *(uint*)objSDClusterGroupBuffer; ++count)
                            {

                            // Entry addresses come from the pointer stored at offset 4 plus count
                            // times 32. For example, if that pointer is 0x1000, entry 2 is read
                            // from 0x1000 + 64 = 0x1040.
                            ptrSDClusterGroup = new IntPtr(*(int*)((byte*)objSDClusterGroupBuffer + 4) + (int)(count * 32U));

                            SDClusterGroupInfo = (SDClusterGroup)SDClusterGroupMarshaler.GetInstance().MarshalNativeToManaged(ptrSDClusterGroup);
                            SDClusterGroupList[count] = SDClusterGroupInfo;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception is logged and swallowed, so the caller gets null or the
                        // array filled up to the failing entry, with the later slots null.
                        LogUtility.WriteLog("ArrayOfSDClusterGroupMarshaler exception");
                    }
                }
                return SDClusterGroupList;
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
