/*
 * Builds a native _VD_CREATE_PARAM from a VDCreateParam and rebuilds one from native memory.
 * Strings travel as StringMarshaler handles in uint fields. Two nested lists are handled by other
 * marshalers. VDMSCSNodeInitiatorsArrayMarshaler handles the MSCS node list, and
 * IGroupInformationMarshaler handles the optional igroup list. On the way back, pointers to the
 * embedded array headers inside the structure are passed to those marshalers' list readers. Native
 * release goes through Module1.CleanUp.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    /// <summary>
    /// Class to marshal VDCreateParam class between native and Managed code.
    /// </summary>
    public class VDCreateParamMarshaler: ICustomMarshaler
    {
        //This ICustomMarshaller implements methods used to marshall C# object to native
        //memory(unmanaged) and vice versa.
        private static VDCreateParamMarshaler marshaler = null;

        /// <summary>
        /// A null object returns IntPtr.Zero. A non-null one must have a non-null mscs list,
        /// because mscs.Count is read without a check.
        /// </summary>
        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null)
                return (IntPtr.Zero);

            SDManagedInterfaces.VDCreateParam myCreateParam = null;
            myCreateParam  = (SDManagedInterfaces.VDCreateParam)managedObj;
            IGroupInformationMarshaler groupInformationMarshaler = null;
            unsafe
            {
                // The structure is allocated with CoTaskMemAlloc and later released through
                // Module1.CleanUp in CleanUpNativeData.
                _VD_CREATE_PARAM *nativeMemory = (_VD_CREATE_PARAM *)Module1.CoTaskMemAlloc((uint)(sizeof(_VD_CREATE_PARAM)));

                if(nativeMemory == null)
                {
                    throw new System.Exception("Could not allocate memory");
                }

                ICustomMarshaler mscsMarshaler = null;
                // The shared node-initiators marshaler is fetched once here and used only for the
                // mscs list below.
                mscsMarshaler = VDMSCSNodeInitiatorsArrayMarshaler.GetInstance("");

                // Zeroing matters for the optional parts. When pIGroupsArr is null, the igroup
                // count and pointer stay 0.
                Module1.memset(nativeMemory, 0, (uint)(sizeof(_VD_CREATE_PARAM)));

                // The version is fixed at 1 and is not read back by MarshalNativeToManaged.
                nativeMemory->dwVersion = 1;
                // dwFilerPath and filerpath each get their own handle, from two separate calls on
                // the same filerpath value.
                nativeMemory->dwFilerPath = (uint)StringMarshaler.ManagedToNativeComString(myCreateParam.filerpath);
                nativeMemory->filerpath = (uint)StringMarshaler.ManagedToNativeComString(myCreateParam.filerpath);

                nativeMemory->filername = (uint)StringMarshaler.ManagedToNativeComString(myCreateParam.filername);

                nativeMemory->szDrvLet = (uint)StringMarshaler.ManagedToNativeComString(myCreateParam.szDrvLet);
                // Scalar and boolean fields are copied directly, with no conversion.
                nativeMemory->uiDskSize = myCreateParam.uiDskSize;
                nativeMemory->bShared = myCreateParam.bShared;
                nativeMemory->szGroupName = (uint)StringMarshaler.ManagedToNativeComString(myCreateParam.szGroupName);
                nativeMemory->szGroupDesc = (uint)StringMarshaler.ManagedToNativeComString(myCreateParam.szGroupDesc);
                nativeMemory->szLunDescription = (uint)StringMarshaler.ManagedToNativeComString(myCreateParam.szLunDescription);
                nativeMemory->szDataStoreName = (uint)StringMarshaler.ManagedToNativeComString(myCreateParam.szDataStoreName);
                nativeMemory->bNewClusGrp = myCreateParam.bNewClusGrp;
                // mscs
                LogUtility.WriteLog(myCreateParam.szGroupName);

                // The count is written here from the managed list. The node records themselves are
                // built by the nested marshaler on the next line.
                nativeMemory->myMSCSInitiatorsList.count = (uint)myCreateParam.mscs.Count;
                // Returns a headerless block of _VD_MSCS_NODE_INITIATORS records, one per mscs
                // entry. For example, two nodes give two consecutive records.
                IntPtr ptr = mscsMarshaler.MarshalManagedToNative(myCreateParam.mscs);
                // The block pointer is stored as nodesList next to the count, so the embedded
                // header describes the nested array.
                nativeMemory->myMSCSInitiatorsList.nodesList = (_VD_MSCS_NODE_INITIATORS_ARRAY *)ptr.ToPointer();
                nativeMemory->bManualIGroupMgmt = myCreateParam.bManualIGroupMgmt;
                nativeMemory->bSpaceReservation = myCreateParam.bSpaceReservation;
                nativeMemory->bCSVDisk = myCreateParam.bCSVDisk;
                // The igroup list is marshaled only when it is present. Otherwise its count and
                // pointer stay zero.
                if(myCreateParam.pIGroupsArr != null)
                {
                    groupInformationMarshaler = (IGroupInformationMarshaler)IGroupInformationMarshaler.GetInstance("");
                    // The count is taken from the managed list, the same value
                    // MarshalManagedToNativeList writes into its own header.
                    nativeMemory->pIGroupsArr.count = (uint)myCreateParam.pIGroupsArr.Count;
                    IntPtr myIGroupsPtr = groupInformationMarshaler.MarshalManagedToNativeList(myCreateParam.pIGroupsArr);
                    // The group records follow the header of the returned block, where
                    // MarshalManagedToNativeList writes them.
                    nativeMemory->pIGroupsArr.nodesList = (_VD_CSV_GROUP *)((byte *)&(((_VD_IGROUP_ARRAY *)myIGroupsPtr.ToPointer())->type) + sizeof(_VD_IGROUP_ARRAY));
                }
                return (IntPtr)nativeMemory;
            }
        }

        /// <summary>
        /// Reads back only the fields listed below. dwFilerPath is not read, and filerpath alone
        /// fills the managed filerpath. A zero pointer returns null.
        /// </summary>
        public virtual object MarshalNativeToManaged(IntPtr pNativeData )
        {
            if(pNativeData == IntPtr.Zero)
                return null;
            SDManagedInterfaces.VDCreateParam  myCreateParam = null;
            IGroupInformationMarshaler groupInformationMarshaler = null;
            VDMSCSNodeInitiatorsArrayMarshaler myMSCSInitiatorsMarshaller = null;
            unsafe
            {
                _VD_CREATE_PARAM* nativeMemory = (_VD_CREATE_PARAM*)pNativeData.ToPointer();
                myCreateParam = new SDManagedInterfaces.VDCreateParam();
                if(myCreateParam == null)
                {
                    throw new System.Exception("Could not allocate memory");
                }

                myCreateParam.filername = StringMarshaler.NativeToManagedString((int)nativeMemory->filername);
                myCreateParam.filerpath = StringMarshaler.NativeToManagedString((int)nativeMemory->filerpath);
                myCreateParam.szDrvLet = StringMarshaler.NativeToManagedString((int)nativeMemory->szDrvLet);
                myCreateParam.uiDskSize = nativeMemory->uiDskSize;
                myCreateParam.bShared = nativeMemory->bShared;
                // Each string handle is cast back to int before NativeToManagedString reads it.
                myCreateParam.szGroupName = StringMarshaler.NativeToManagedString((int)(nativeMemory->szGroupName));
                myCreateParam.szGroupDesc = StringMarshaler.NativeToManagedString((int)nativeMemory->szGroupDesc);
                myCreateParam.bNewClusGrp = nativeMemory->bNewClusGrp;
                myCreateParam.szLunDescription  = StringMarshaler.NativeToManagedString((int)nativeMemory->szLunDescription);
                myCreateParam.bManualIGroupMgmt = nativeMemory->bManualIGroupMgmt;
                myCreateParam.bSpaceReservation = nativeMemory->bSpaceReservation;
                myCreateParam.szDataStoreName = StringMarshaler.NativeToManagedString((int)nativeMemory->szDataStoreName);

                myCreateParam.bCSVDisk = nativeMemory->bCSVDisk;
                //Copy mscs structure from the global type to managed type....
                myMSCSInitiatorsMarshaller = (VDMSCSNodeInitiatorsArrayMarshaler)VDMSCSNodeInitiatorsArrayMarshaler.GetInstance("");
                // The pointer addresses the array header embedded in this structure, not a
                // separate allocation.
                IntPtr myptr = new IntPtr(&(nativeMemory->myMSCSInitiatorsList));
                // MarshalNativeToManagedList reads count and nodesList from that embedded header
                // and converts each node record.
                myCreateParam.mscs = myMSCSInitiatorsMarshaller.MarshalNativeToManagedList(myptr);
            

                // Initialize the pIGroupsArr if ManualIGroupManagement is on
                if (myCreateParam.bManualIGroupMgmt)
                {
                    // The reverse path depends on bManualIGroupMgmt, while the forward path
                    // depends on whether pIGroupsArr was non-null. When the flag is false,
                    // pIGroupsArr keeps whatever VDCreateParam's constructor gave it.
                    groupInformationMarshaler = (IGroupInformationMarshaler)IGroupInformationMarshaler.GetInstance("");
                    IntPtr myIGroupsPtr;
                    // Like myptr above, this points at the embedded pIGroupsArr field inside the
                    // structure.
                    myIGroupsPtr = new IntPtr(&(nativeMemory->pIGroupsArr));
                    myCreateParam.pIGroupsArr = groupInformationMarshaler.MarshalNativeToManagedList(myIGroupsPtr);
                }
                return myCreateParam;
            }
        }

        /// <summary>
        /// Module1.CleanUp receives the structure pointer and does the release. A zero pointer is
        /// ignored.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return;
            unsafe
            {
                _VD_CREATE_PARAM *nativeMemory = (_VD_CREATE_PARAM *)pNativeData.ToPointer();
                Module1.CleanUp(nativeMemory);
            }

        }

        public  virtual void CleanUpManagedData(object ManagedObj)
        {

            return;
        } 

        /// <summary>
        /// Returns -1 and reports no fixed native size.
        /// </summary>
        public virtual int GetNativeDataSize()
        {
            int dataSize = -1;
            return dataSize;
        }

        //GetInstance static method for creating VDCreateParamMarshaler instance.
        public static ICustomMarshaler GetInstance(string cookie)
        {
            // The cookie is ignored, and every caller gets the same lazily created instance.
            if(marshaler == null)
                marshaler = new VDCreateParamMarshaler();

            return marshaler;
        }
    }
}
