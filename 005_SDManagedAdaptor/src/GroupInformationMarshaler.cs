/*
 * Converts GroupInformation objects, singly or as a list, to and from native _VD_CSV_GROUP records
 * allocated with CoTaskMemAlloc. A single group becomes one zeroed record whose clusterGroupName
 * holds a string handle from StringMarshaler. A list becomes one block: a _VD_IGROUP_ARRAY header
 * carrying the count, with records placed at sizeof(_VD_IGROUP_ARRAY) bytes past the header's type
 * field. MarshalNativeToManagedList walks the same offsets and hands each record to
 * MarshalNativeToManaged on the shared instance from GetInstance. The writer and the reader must
 * use the same offset from type, or records are read from the wrong place.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    class GroupInformationMarshaler : ICustomMarshaler
    {

        /// <summary>
        /// A null managedObj is not special-cased here. The cast yields null, and the groupName
        /// read then throws NullReferenceException after the block has been allocated.
        /// </summary>
        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            IntPtr valuePtr = IntPtr.Zero;
            SDManagedInterfaces.GroupInformation groupInfo = null;
            groupInfo = (SDManagedInterfaces.GroupInformation)managedObj;
            unsafe
            {
                // One record is allocated with CoTaskMemAlloc, so CleanUpNativeData can release it
                // with CoTaskMemFree.
                _VD_CSV_GROUP* nativeMemory = (_VD_CSV_GROUP*)Module1.CoTaskMemAlloc((uint)(sizeof(_VD_CSV_GROUP)));

                if (nativeMemory == null)
                {
                    throw new System.Exception("GroupInformationMarshaler:: Could not allocate memory");
                }

                // Zeroing first leaves every field that is not assigned below at 0.
                Module1.memset(nativeMemory, 0, (uint)sizeof(_VD_CSV_GROUP));

                // The string handle is narrowed to uint to fit the native field.
                // MarshalNativeToManaged widens it back to int for NativeToManagedString.
                nativeMemory->clusterGroupName = (uint)StringMarshaler.ManagedToNativeComString(groupInfo.groupName);
                // Clear out the unused field
                nativeMemory->node = 0;
                valuePtr = (IntPtr)nativeMemory;
            }
            return valuePtr;
        }

        /// <summary>
        /// Returns the start of the header, not of the records. A caller that needs the record area
        /// adds the same offset from type that this loop uses.
        /// </summary>
        public virtual IntPtr MarshalManagedToNativeList(List<SDManagedInterfaces.GroupInformation> managedObj)
        {
            IntPtr valuePtr = IntPtr.Zero;
            List<SDManagedInterfaces.GroupInformation> myIGroupList;
            myIGroupList = (List<SDManagedInterfaces.GroupInformation>)managedObj;
            LogUtility.WriteLog("GroupInformationMarshaler::MarshalManagedToNativeList");
            unsafe
            {
                // The header and all records share one allocation of sizeof(_VD_IGROUP_ARRAY) +
                // Count * sizeof(_VD_CSV_GROUP) bytes. For example, three groups need the header
                // plus three records.
                _VD_IGROUP_ARRAY* nativeMemory = (_VD_IGROUP_ARRAY*)Module1.CoTaskMemAlloc((uint)(sizeof(_VD_IGROUP_ARRAY) + ((myIGroupList.Count) * sizeof(_VD_CSV_GROUP))));

                if (nativeMemory == null)
                {
                    throw new System.Exception("Could not allocate memory");
                }

                Module1.memset(nativeMemory, 0, (uint)(sizeof(_VD_CSV_GROUP)));

                nativeMemory->count = (uint)myIGroupList.Count;

                LogUtility.WriteLog("GroupInformationMarshaler::MarshalManagedToNativeList:nativeMemory->count: " + nativeMemory->count);
                int i = 0;
                // j is the byte offset of the current record from the header's type field and
                // starts just past the header. jj is the stride, so record i sits at
                // sizeof(_VD_IGROUP_ARRAY) + i * jj.
                int j = sizeof(_VD_IGROUP_ARRAY);
                int jj = sizeof(_VD_CSV_GROUP);
                for (i = 0; i < nativeMemory->count; i++)
                {
						SDManagedInterfaces.GroupInformation myGroupInfo = (SDManagedInterfaces.GroupInformation)myIGroupList[i];
						_VD_CSV_GROUP* csvGroupMem = (_VD_CSV_GROUP*)((byte*)(&nativeMemory->type) + j);
						// In the list form, node carries the group's key. The single-record path
						// writes 0 to node instead.
						csvGroupMem->node = (uint)myGroupInfo.key;
						csvGroupMem->clusterGroupName = (uint)StringMarshaler.ManagedToNativeComString(myGroupInfo.groupName);

						LogUtility.WriteLog("GroupInformationMarshaler::myGroupInfo.node: " + csvGroupMem->node);
                        LogUtility.WriteLog("GroupInformationMarshaler::myGroupInfo.clusterGroupName: " + csvGroupMem->clusterGroupName);

                    // Moves the offset to the next record. With i = 2, the record sits at header
                    // size + 2 * jj.
                    j = j + jj;
                }
                valuePtr = (IntPtr)nativeMemory;
            }
            LogUtility.WriteLog("GroupInformationMarshaler::MarshalManagedToNativeList:end");
            return valuePtr;
        }

        /// <summary>
        /// Only clusterGroupName is copied back, so a GroupInformation rebuilt here does not get
        /// node or key back. A zero pointer returns null.
        /// </summary>
        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.GroupInformation groupInfo = null;

            if (pNativeData == IntPtr.Zero)
                return null;
			unsafe
			{
				_VD_CSV_GROUP* nativeMemory = (_VD_CSV_GROUP*)pNativeData.ToPointer();

				groupInfo = new SDManagedInterfaces.GroupInformation();

				if (groupInfo == null)
				{
					throw new System.Exception("Could not allocate memory");
				}

				groupInfo.groupName = StringMarshaler.NativeToManagedString((int)(nativeMemory->clusterGroupName));
			}
            return groupInfo;
        }

        /// <summary>
        /// Reads count from the header, then converts each record at the same offsets that
        /// MarshalManagedToNativeList wrote.
        /// </summary>
        public virtual List<SDManagedInterfaces.GroupInformation> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            List<SDManagedInterfaces.GroupInformation> myListIGroup = null;
            unsafe
            {
                _VD_IGROUP_ARRAY* nativeMemory = (_VD_IGROUP_ARRAY*)nativeObj.ToPointer();

            // A zero pointer returns null, not an empty list.
            if (nativeMemory == null)
                return null;

            myListIGroup = new List<SDManagedInterfaces.GroupInformation>();
            if (myListIGroup == null)
            {
                throw new System.Exception("Could not allocate memory");
            }

            SDManagedInterfaces.GroupInformation groupInfo;
            ICustomMarshaler myIGroupInformationMarshaler = null;
            // The cookie is ignored, and the shared instance is the one returned to every caller.
            myIGroupInformationMarshaler = GetInstance("");

            for (uint i = 0; i < nativeMemory->count; i++)
            {
                // For example, the record at i = 1 is found at &type + sizeof(_VD_IGROUP_ARRAY) +
                // 1 * sizeof(_VD_CSV_GROUP).
                IntPtr nativeData = (IntPtr)((byte*)(&(nativeMemory->type)) + sizeof(_VD_IGROUP_ARRAY) + (i * sizeof(_VD_CSV_GROUP)));
                groupInfo = (SDManagedInterfaces.GroupInformation)myIGroupInformationMarshaler.MarshalNativeToManaged(nativeData);
                myListIGroup.Add(groupInfo);
            }
            }
            return myListIGroup;
        }

        /// <summary>
        /// Frees the block with CoTaskMemFree, which matches the allocator used by both marshal
        /// methods. A zero pointer is ignored.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return;
            unsafe
            {
                _VD_CSV_GROUP* nativeMemory = (_VD_CSV_GROUP*)pNativeData.ToPointer();
                Module1.CoTaskMemFree(nativeMemory);
            }

        }

        /// <summary>
        /// No managed cleanup is needed, because the marshal methods hold no managed resources.
        /// </summary>
        public virtual void CleanUpManagedData(object ManagedObj)
        {

            return;
        }

        /// <summary>
        /// Reports the size of one _VD_CSV_GROUP record, not the size of a list block.
        /// </summary>
        public virtual int GetNativeDataSize()
        {
            int dataSize = -1;
            unsafe
            {
                dataSize = sizeof(_VD_CSV_GROUP);
            }
            return dataSize;
        }

        /// <summary>
        /// Creates the instance on first use and returns the same one afterward. The cookie
        /// argument has no effect.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
                marshaler = new GroupInformationMarshaler();
            return marshaler;
        }

        /// <summary>
        /// Backing field for the instance that GetInstance shares.
        /// </summary>
        static GroupInformationMarshaler marshaler = null;
    }
}
