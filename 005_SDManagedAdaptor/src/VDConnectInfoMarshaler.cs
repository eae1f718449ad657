/*
 * Converts a connect-info record between the managed VDConnectInfo object and a native
 * _VD_CONNECT_INFO block for interop calls. MarshalManagedToNative allocates a zeroed native block
 * and fills it, converting each string field through StringMarshaler. MarshalNativeToManaged
 * builds a new managed object from such a block, and CleanUpNativeData hands a block to
 * Module1.CleanUp for release. GetInstance creates one shared instance on first use, and the class
 * keeps no other state.
 */
using System;
using System.Runtime.InteropServices;
namespace SDManagedAdaptor
{
    public class VDConnectInfoMarshaler : ICustomMarshaler
    {
        /// <summary>Singleton instance for this marshaler</summary>
        private static VDConnectInfoMarshaler marshaler = null;

        /// Gets the singleton marshaler instance
        public static ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
                marshaler = new VDConnectInfoMarshaler();

            return marshaler;
        }

        unsafe public virtual IntPtr MarshalManagedToNative(Object managedObj)
        {
            if (managedObj == null)
                return System.IntPtr.Zero;

            _VD_CONNECT_INFO* NativeData = null;
            var obj = (SDManagedInterfaces.VDConnectInfo)managedObj;

            // The 80 bytes are taken as the size of _VD_CONNECT_INFO. The memset below clears the
            // same count, so both numbers must stay equal and cover the whole struct, or the field
            // writes go past the allocation.
            NativeData = (_VD_CONNECT_INFO*)SDManagedAdaptor.Module1.CoTaskMemAlloc(80U);
            if (NativeData == null)
                throw new Exception("Could not allocate memory");

            // Zeroing first leaves every field this method does not assign at zero, such as
            // dwCreateUnicode, dwConvertUnicode, dwNosnapdir and bSnapSched. String pointers stay
            // null until they are set below.
            SDManagedAdaptor.Module1.memset(NativeData, 0, 80U);
            (*NativeData).dwStructVersion = 1;
            (*NativeData).eLUNPartitionStyle = (int)obj.eLUNPartitionStyle;
            (*NativeData).uiDskSize = obj.uiDskSize;
            (*NativeData).bReserved = obj.bReserved;
            (*NativeData).bSnap = obj.bSnap;
            (*NativeData).bSnapMirDest = obj.bSnapMirDest;
            (*NativeData).bSnapMirDestBroken = obj.bSnapMirDestBroken;
            (*NativeData).bSnapMirDestSFSR = obj.bSnapMirDestSFSR;
            (*NativeData).bSnapMirSyncDest = obj.bSnapMirSyncDest;
            (*NativeData).bFlexCloneEnabled = obj.bFlexCloneEnabled;
            (*NativeData).szVolName = StringMarshaler.ManagedToNativeComString(obj.szVolName);
            (*NativeData).szQtreeName = StringMarshaler.ManagedToNativeComString(obj.szQtreeName);
            (*NativeData).szDefUNCRWSnapPath = StringMarshaler.ManagedToNativeComString(obj.szDefUNCRWSnapPath);

            // The block is not freed here; releasing it is left to CleanUpNativeData.
            return ((IntPtr)NativeData);
        }

        unsafe public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.VDConnectInfo obj = null;
            if (pNativeData == System.IntPtr.Zero)
                return null;

            _VD_CONNECT_INFO* nativeObj = (_VD_CONNECT_INFO*)pNativeData.ToPointer();
            obj = new SDManagedInterfaces.VDConnectInfo();
            if (obj == null)
                throw new Exception("Could not allocate memory");

            // Fields are copied back one by one; dwStructVersion is not read.
            obj.uiDskSize = (ulong)(*nativeObj).uiDskSize;
            obj.bReserved = ((*nativeObj).bReserved.Equals(Convert.ToByte(false))) ? false : true;

            obj.bSnap = ((*nativeObj).bSnap.Equals(Convert.ToByte(false))) ? false : true;
            obj.szVolName = StringMarshaler.NativeToManagedString((*nativeObj).szVolName);
            obj.szQtreeName = StringMarshaler.NativeToManagedString((*nativeObj).szQtreeName);

            obj.bSnapMirDest = ((*nativeObj).bSnapMirDest.Equals(Convert.ToByte(false))) ? false : true;
            obj.bSnapMirDestBroken = (*nativeObj).bSnapMirDestBroken.Equals(Convert.ToByte(false)) ? false : true;
            obj.bSnapMirDestSFSR = (*nativeObj).bSnapMirDestSFSR.Equals(Convert.ToByte(false)) ? false : true;
            obj.bSnapMirSyncDest = (*nativeObj).bSnapMirSyncDest.Equals(Convert.ToByte(false)) ? false : true;
            obj.dwCreateUnicode = (uint)(*nativeObj).dwCreateUnicode;

            obj.dwConvertUnicode = (uint)(*nativeObj).dwConvertUnicode;
            obj.dwNosnapdir = (uint)(*nativeObj).dwNosnapdir;
            obj.bSnapSched = ((*nativeObj).bSnapSched.Equals(Convert.ToByte(false))) ? false : true;
            obj.bFlexCloneEnabled = (*nativeObj).bFlexCloneEnabled.Equals(Convert.ToByte(false)) ? false : true;
            obj.szDefUNCRWSnapPath = StringMarshaler.NativeToManagedString((*nativeObj).szDefUNCRWSnapPath);

            // Only the four known partition styles are mapped. Any other native value leaves
            // eLUNPartitionStyle at whatever the new VDConnectInfo holds by default.
            if ((*nativeObj).eLUNPartitionStyle.Equals(_ELUNPartitionStyle._UNKNOWN))
                obj.eLUNPartitionStyle = SDManagedInterfaces.M_ELUNPartitionStyle.M_UNKNOWN;
            else if ((*nativeObj).eLUNPartitionStyle.Equals(_ELUNPartitionStyle._MBR))
                obj.eLUNPartitionStyle = SDManagedInterfaces.M_ELUNPartitionStyle.M_MBR;
            else if ((*nativeObj).eLUNPartitionStyle.Equals(_ELUNPartitionStyle._GPT))
                obj.eLUNPartitionStyle = SDManagedInterfaces.M_ELUNPartitionStyle.M_GPT;
            else if ((*nativeObj).eLUNPartitionStyle.Equals(_ELUNPartitionStyle._RAW))
                obj.eLUNPartitionStyle = SDManagedInterfaces.M_ELUNPartitionStyle.M_RAW;

            return obj;
        }
        unsafe public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            // A zero pointer, which MarshalManagedToNative returns for a null object, has nothing
            // to release and is skipped.
            if (pNativeData == System.IntPtr.Zero)
                return;
            
            _VD_CONNECT_INFO* connectInfo = (_VD_CONNECT_INFO*)pNativeData.ToPointer();
            SDManagedAdaptor.Module1.CleanUp(connectInfo);
        }


        /// <summary>
        /// Nothing is allocated on the managed side, so there is nothing to release here.
        /// </summary>
        unsafe public virtual void CleanUpManagedData(Object ManagedObj)
        {
        }

        unsafe public virtual int GetNativeDataSize()
        {
            // Returning -1 reports no fixed native size, the usual value for a marshaler of
            // reference types. The block size is chosen inside MarshalManagedToNative instead.
            int num = -1;
            return num;
        }

    }
};
