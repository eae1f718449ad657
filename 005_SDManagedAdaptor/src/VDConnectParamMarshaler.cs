/*
 * Converts connection parameters between the managed VDConnectParam object and a native
 * _VD_CONNECT_PARAM block. Going to native, it fills a zeroed block field by field and converts
 * strings with StringMarshaler. The cluster-node list goes to VDMSCSNodeInitiatorsArrayMarshaler
 * and the igroup list to IGroupInformationMarshaler, and the pointers they return are stored next
 * to their counts. Going back, it reads the same fields and passes each count field, by address,
 * to the matching list marshaler. A lazily created shared instance serves all calls, and native
 * release goes through Module1.CleanUp.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    public class VDConnectParamMarshaler : ICustomMarshaler
    {
        /// <summary>Singleton instance for this marshaler</summary>
        private static VDConnectParamMarshaler marshaler = null;

        /// Gets the singleton marshaler instance
        public static ICustomMarshaler GetInstance(String cookie)
        {
            if (marshaler == null)
                marshaler = new VDConnectParamMarshaler();

            return marshaler;
        }

        unsafe public virtual IntPtr MarshalManagedToNative(Object managedObj)
        {
            if (managedObj == null)
                return System.IntPtr.Zero;

            _VD_CONNECT_PARAM* NativeData = null;
            var obj = (SDManagedInterfaces.VDConnectParam)managedObj;

            // The 104 bytes are taken as the size of _VD_CONNECT_PARAM, and the allocation and
            // memset use the same count. Any field left unassigned therefore stays zero, including
            // dwIGroupArrCnt and pIGroupsArr when there is no igroup list.
            NativeData = (_VD_CONNECT_PARAM*)SDManagedAdaptor.Module1.CoTaskMemAlloc(104U);
            if (NativeData == null)
                throw new Exception("Could not allocate memory");

            SDManagedAdaptor.Module1.memset(NativeData, 0, 104U);

            // The node-list marshaler is fetched up front; it builds the separate array whose
            // pointer is stored in pMscsArr below.
            ICustomMarshaler mscsMarshaler = VDMSCSNodeInitiatorsArrayMarshaler.GetInstance("");
            
            (*NativeData).lunpath = StringMarshaler.ManagedToNativeComString(obj.filerpath);
            (*NativeData).filername = StringMarshaler.ManagedToNativeComString(obj.filername);
            (*NativeData).filerpath = StringMarshaler.ManagedToNativeComString(obj.filerpath);
            (*NativeData).szDrvLet = StringMarshaler.ManagedToNativeComString(obj.szDrvLet);
            (*NativeData).bShared = obj.bShared;
            (*NativeData).bReserved = obj.bReserved;
            (*NativeData).szResName = StringMarshaler.ManagedToNativeComString(obj.szResName);
            (*NativeData).szGroupName = StringMarshaler.ManagedToNativeComString(obj.szGroupName);
            (*NativeData).szGroupDesc = StringMarshaler.ManagedToNativeComString(obj.szGroupDesc);
            (*NativeData).bNewClusGrp = obj.bNewClusGrp;
            (*NativeData).bWritableSnapshot = obj.bWritableSnapshot;
            (*NativeData).bIsFromConvert = obj.bIsFromConvert;
            (*NativeData).uiDskSize = obj.uiDskSize;
            (*NativeData).szUNCRWSnapPath = StringMarshaler.ManagedToNativeComString(obj.szUNCRWSnapPath);
            (*NativeData).bFlexCloneEnabled = obj.bFlexCloneEnabled;
            (*NativeData).dwStructVersion = 1;
            (*NativeData).szLunDescription = StringMarshaler.ManagedToNativeComString(obj.szLunDescription);
            (*NativeData).dwCount = obj.mscs.Count;
            // The node array is a separate native allocation. dwCount is set from obj.mscs.Count
            // just above, so the native side knows how many entries pMscsArr holds.
            IntPtr mscsData = mscsMarshaler.MarshalManagedToNative(obj.mscs);
            (*NativeData).pMscsArr = (IMSCSNodeInitiatorsArr*)mscsData.ToPointer();
            (*NativeData).bManualIGroupMgmt = obj.bManualIGroupMgmt;
            //set data store name
            (*NativeData).szDataStoreName = StringMarshaler.ManagedToNativeComString(obj.szDataStoreName);
            (*NativeData).szRDMFileName = StringMarshaler.ManagedToNativeComString(obj.szRDMFileName);
            //set CSV

            (*NativeData).bCSVDisk = obj.bCSVDisk;
            // The instance is cast to its concrete type because MarshalManagedToNativeList is not
            // part of ICustomMarshaler.
            IGroupInformationMarshaler iGroupListMarshaler = (IGroupInformationMarshaler)IGroupInformationMarshaler.GetInstance("");
            // A null igroup list leaves both the count and the array pointer at their zeroed
            // values. Otherwise the count and the list marshaler's pointer are stored as a pair.
            if (obj.pIGroupsArr != null)
            {
                (*NativeData).dwIGroupArrCnt = obj.pIGroupsArr.Count;
                IntPtr marshalerPointer=iGroupListMarshaler.MarshalManagedToNativeList(obj.pIGroupsArr);
                (*NativeData).pIGroupsArr = (IGroupList*)marshalerPointer.ToPointer();
            }

            (*NativeData).szSnapshot = StringMarshaler.ManagedToNativeComString(obj.szSnapshot); 

            // The block is not freed here; CleanUpNativeData passes it to Module1.CleanUp for
            // release.
            return ((IntPtr)NativeData);
        }

        unsafe public virtual Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.VDConnectParam obj = null;
            if (pNativeData == System.IntPtr.Zero)
                return null;

            _VD_CONNECT_PARAM* nativeObj = (_VD_CONNECT_PARAM*)pNativeData.ToPointer();
            obj = new SDManagedInterfaces.VDConnectParam();
            if (obj == null)
                throw new Exception("Could not allocate memory");

            // Fields are copied back one by one; lunpath and dwStructVersion are not read.
            obj.filername = StringMarshaler.NativeToManagedString((*nativeObj).filername);
            obj.filerpath = StringMarshaler.NativeToManagedString((*nativeObj).filerpath);
            obj.szDrvLet = StringMarshaler.NativeToManagedString((*nativeObj).szDrvLet);

            obj.uiDskSize = (ulong)(*nativeObj).uiDskSize;
            obj.bShared = ((*nativeObj).bShared.Equals(Convert.ToByte(false))) ? false : true;

            obj.bReserved = ((*nativeObj).bReserved.Equals(Convert.ToByte(false))) ? false : true;
            obj.szResName = StringMarshaler.NativeToManagedString((*nativeObj).szResName);
            obj.szGroupName = StringMarshaler.NativeToManagedString((*nativeObj).szGroupName);
            obj.szGroupDesc = StringMarshaler.NativeToManagedString((*nativeObj).szGroupDesc);
            obj.bNewClusGrp = (*nativeObj).bNewClusGrp.Equals(Convert.ToByte(false)) ? false : true;

            obj.bWritableSnapshot = (*nativeObj).bWritableSnapshot.Equals(Convert.ToByte(false)) ? false : true;
            obj.bIsFromConvert = (*nativeObj).bIsFromConvert.Equals(Convert.ToByte(false)) ? false : true;
            obj.uiDskSize = (ulong)(*nativeObj).uiDskSize;
            obj.szUNCRWSnapPath = StringMarshaler.NativeToManagedString((*nativeObj).szUNCRWSnapPath);
            obj.bFlexCloneEnabled = (*nativeObj).bFlexCloneEnabled.Equals(Convert.ToByte(false)) ? false : true;
            obj.szLunDescription = StringMarshaler.NativeToManagedString((*nativeObj).szLunDescription);
            obj.bManualIGroupMgmt = (*nativeObj).bManualIGroupMgmt.Equals(Convert.ToByte(false)) ? false : true;

            obj.szDataStoreName = StringMarshaler.NativeToManagedString((*nativeObj).szDataStoreName);
            obj.szRDMFileName = StringMarshaler.NativeToManagedString((*nativeObj).szRDMFileName);
            obj.bCSVDisk = ((*nativeObj).bCSVDisk.Equals(Convert.ToByte(false))) ? false : true;

            // Both list marshalers are cast to their concrete types to reach their
            // MarshalNativeToManagedList methods.
            VDMSCSNodeInitiatorsArrayMarshaler mscsNodeMarshaler = (VDMSCSNodeInitiatorsArrayMarshaler)VDMSCSNodeInitiatorsArrayMarshaler.GetInstance("");
            IGroupInformationMarshaler iGroupListMarshaler = (IGroupInformationMarshaler)IGroupInformationMarshaler.GetInstance("");

            // The list marshaler gets the address of dwCount, not of pMscsArr. It reads the count
            // and the fields laid out after it in _VD_CONNECT_PARAM, so reordering those fields
            // changes what it reads.
            IntPtr mscsData = new IntPtr(&(*nativeObj).dwCount);
            obj.mscs = mscsNodeMarshaler.MarshalNativeToManagedList(mscsData);

            // The igroup list follows the same pattern: reading starts at dwIGroupArrCnt, so the
            // result depends on the layout that follows that count in the struct.
            IntPtr iGroupListData = new IntPtr(&(*nativeObj).dwIGroupArrCnt);
            obj.pIGroupsArr = iGroupListMarshaler.MarshalNativeToManagedList(iGroupListData);

            obj.szSnapshot = StringMarshaler.NativeToManagedString((*nativeObj).szSnapshot);
            // The snapshot name is logged on every conversion, including when it is null.
            LogUtility.WriteLog("VDConnectParamMarshaler::MarshalNativeToManaged: out->szSnapshot=" + obj.szSnapshot);


            return obj;
        }
        unsafe public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            // Zero, returned for a null VDConnectParam, has nothing to release.
            if (pNativeData == System.IntPtr.Zero)
                return;

            _VD_CONNECT_PARAM* connectParam = (_VD_CONNECT_PARAM*)pNativeData.ToPointer();
            SDManagedAdaptor.Module1.CleanUp(connectParam);
        }


        unsafe public virtual void CleanUpManagedData(Object ManagedObj)
        {
        }

        unsafe public virtual int GetNativeDataSize()
        {
            // Returning -1 reports no fixed native size; the size is decided inside
            // MarshalManagedToNative.
            int num = -1;
            return num;
        }      
    }
};
