/*
 * Custom marshalers for volume-expansion info and parameters, system-info records and cluster
 * groups. VDExpandInfoMarshaler and VDExpandParamMarshaler only read native data into managed
 * objects; their MarshalManagedToNative returns IntPtr.Zero. VDSysInfoMarshaler builds a native
 * system-info array from a managed list, including node-name strings and driver-property arrays
 * produced by VDDriverPropMarshaler, and reads records back. VDSysInfoBufferMarshaler walks a
 * native system-info buffer in 24-byte steps and decodes each entry with VDSysInfoMarshaler.
 * ClusterGroupMarshaler performs the same round trip for a group's name and active flag. Arrays
 * are allocated with Module1.CoTaskMemAlloc and zeroed before filling, and the pointer-and-count
 * CleanUpNativeData overloads free them.
 */
using System;
using System.Runtime.InteropServices;

namespace SDManagedAdaptor
{
    /// <summary>
    /// Reads native volume-expansion info into a managed VDExpandInfo.
    /// </summary>
    public class VDExpandInfoMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Instance handed out by GetInstance, created on first request.
        /// </summary>
        static VDExpandInfoMarshaler marshaler = null;

        public virtual IntPtr MarshalManagedToNative(Object managedObj)
        {
            IntPtr pNativeData = IntPtr.Zero;

            return pNativeData;
        }

        /// <summary>
        /// Copies the four size fields, widened to UInt64, and the two flags. The two enum fields
        /// are mapped case by case from VDSystemInfoCtrlCodes values to the SDManagedInterfaces
        /// enums. A native value matching none of the listed cases leaves the managed field at its
        /// default. A zero pointer yields null.
        /// </summary>
        public virtual unsafe Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.VDExpandInfo VDExpandInfoManagedObj = null;
            
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            _VD_EXPAND_INFO* pVDExpandInfoBuffer = (_VD_EXPAND_INFO*)pNativeData.ToPointer();
            VDExpandInfoManagedObj = new SDManagedInterfaces.VDExpandInfo();
            if (VDExpandInfoManagedObj == null)
            {
                throw new Exception("Could not allocate memory");
            }
            VDExpandInfoManagedObj.uiMaxSnapExpSize = (UInt64)pVDExpandInfoBuffer->uiMaxSnapExpSize;
            VDExpandInfoManagedObj.uiMaxNoSnapExpSize = (UInt64)pVDExpandInfoBuffer->uiMaxNoSnapExpSize;
            VDExpandInfoManagedObj.uiMinExpSize = (UInt64)pVDExpandInfoBuffer->uiMinExpSize;
            VDExpandInfoManagedObj.uiDiskSize = (UInt64)pVDExpandInfoBuffer->uiDiskSize;
            VDExpandInfoManagedObj.bShared = pVDExpandInfoBuffer->bShared ? true : false;
            VDExpandInfoManagedObj.bSpaceReserved = pVDExpandInfoBuffer->bSpaceReserved ? true : false;
            // Only CP_NONE and EXPAND_NA are recognised here. Any other native behaviour code is
            // left unmapped.
            if (pVDExpandInfoBuffer->ExpandBehaviour == (int)VDSystemInfoCtrlCodes.M_EMSClusterBehaviour.CP_NONE)
            {
                VDExpandInfoManagedObj.ExpandBehaviour = SDManagedInterfaces.M_EMSClusterBehaviour.CP_NONE;
            }
            else if (pVDExpandInfoBuffer->ExpandBehaviour == (int)VDSystemInfoCtrlCodes.M_EMSClusterBehaviour.EXPAND_NA)
            {
                VDExpandInfoManagedObj.ExpandBehaviour = SDManagedInterfaces.M_EMSClusterBehaviour.EXPAND_NA;
            }
            // Checks UNKNOWN, MBR, GPT and UNDEFINED in turn; the first match sets the managed
            // style.
            if (pVDExpandInfoBuffer->eLUNPartitionStyle == (int)VDSystemInfoCtrlCodes.M_ELUNPartitionStyle.M_PARTITION_STYLE_UNKNOWN)
            {
                VDExpandInfoManagedObj.eLUNPartitionStyle = SDManagedInterfaces.M_ELUNPartitionStyle.M_PARTITION_STYLE_UNKNOWN;
            }
            else if (pVDExpandInfoBuffer->eLUNPartitionStyle == (int)VDSystemInfoCtrlCodes.M_ELUNPartitionStyle.M_PARTITION_STYLE_MBR)
            {
                VDExpandInfoManagedObj.eLUNPartitionStyle = SDManagedInterfaces.M_ELUNPartitionStyle.M_PARTITION_STYLE_MBR;
            }
            else if (pVDExpandInfoBuffer->eLUNPartitionStyle == (int)VDSystemInfoCtrlCodes.M_ELUNPartitionStyle.M_PARTITION_STYLE_GPT)
            {
                VDExpandInfoManagedObj.eLUNPartitionStyle = SDManagedInterfaces.M_ELUNPartitionStyle.M_PARTITION_STYLE_GPT;
            }
            else if (pVDExpandInfoBuffer->eLUNPartitionStyle == (int)VDSystemInfoCtrlCodes.M_ELUNPartitionStyle.M_PARTITION_STYLE_UNDEFINED)
            {
                VDExpandInfoManagedObj.eLUNPartitionStyle = SDManagedInterfaces.M_ELUNPartitionStyle.M_PARTITION_STYLE_UNDEFINED;
            }
            return (VDExpandInfoManagedObj);
        }

        /// <summary>
        /// Only the zero check runs; no native memory is released by this marshaler.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }
        }

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            
        }

        public virtual Int32 GetNativeDataSize()
        {
            Int32 size = -1;
            return size;
        }

        /// <summary>
        /// The interop runtime calls this static method to obtain the marshaler. The cookie is
        /// ignored, and the instance is created on the first call and returned afterwards.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if(marshaler == null)
            {
                marshaler = new VDExpandInfoMarshaler();
            }
            return marshaler;
        }

    }

    public class VDExpandParamMarshaler : ICustomMarshaler
    {
        static VDExpandParamMarshaler marshaler = null;

        public virtual IntPtr MarshalManagedToNative(Object managedObj)
        {
            IntPtr pNativeData = IntPtr.Zero;
            
            return pNativeData;
        }

        /// <summary>
        /// Converts the filer name and path with StringMarshaler.NativeToManagedString and widens
        /// uiDskExpSize to UInt64. A zero pointer yields null.
        /// </summary>
        public virtual unsafe Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.VDExpandParam VDExpandParamManagedObj = null;
            
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            _VD_EXPAND_PARAM* pVDExpandParamBuffer = (_VD_EXPAND_PARAM*)pNativeData.ToPointer();

            VDExpandParamManagedObj = new SDManagedInterfaces.VDExpandParam();
            if (VDExpandParamManagedObj == null)
            {
                throw new Exception("Could not allocate memory");
            }
            VDExpandParamManagedObj.filername = StringMarshaler.NativeToManagedString(pVDExpandParamBuffer->filername);
            VDExpandParamManagedObj.filerpath = StringMarshaler.NativeToManagedString(pVDExpandParamBuffer->filerpath);
            VDExpandParamManagedObj.uiDskExpSize = (UInt64)pVDExpandParamBuffer->uiDskExpSize;
            return VDExpandParamManagedObj;
        }

        /// <summary>
        /// Releases nothing beyond the zero check.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }
        }

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
        }

        public virtual Int32 GetNativeDataSize()
        {
            Int32 size = -1;
            return size;
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new VDExpandParamMarshaler();
            }
            return marshaler;
        }
    }

    public partial class VDSysInfoBufferMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Instance handed out by GetInstance, created on first request.
        /// </summary>
        static VDSysInfoBufferMarshaler marshaler = null;

        /// <summary>
        /// Decodes NumEntries records from a typed buffer header, one VDSysInfoMarshaler call per
        /// entry. A null header returns null, and NumEntries of 0 returns an empty list. Entries
        /// are located by byte offsets from Buffer rather than by typed indexing.
        /// </summary>
        public virtual unsafe System.Collections.Generic.List<SDManagedInterfaces.VDSysInfo> MarshalNativeToManagedList(_VD_SYS_INFO_BUFFER* pVDSysInfoBuffer)
        {
            UInt32 i;
            System.Collections.Generic.List<SDManagedInterfaces.VDSysInfo> SysInfoList = null;
            ICustomMarshaler SysInfoMarshaler = null;
            IntPtr pVDSysInfo = IntPtr.Zero;
            SDManagedInterfaces.VDSysInfo VDSysInfoObj = null;
            
            SysInfoMarshaler = VDSysInfoMarshaler.GetInstance("");

            if (pVDSysInfoBuffer == null)
            {
                return null;
            }

            SysInfoList = new System.Collections.Generic.List<SDManagedInterfaces.VDSysInfo>();
            if (SysInfoList == null)
            {
                throw new Exception("Could not allocate memory");
            }

            for (i = 0; i < pVDSysInfoBuffer->NumEntries; i++)
            {
                // Entry i starts i × 24 bytes past Buffer, so entry 0 is at Buffer and entry 2 at
                // Buffer + 48. The 24 matches the per-record size VDSysInfoMarshaler uses when
                // allocating the array.
                pVDSysInfo = new IntPtr(pVDSysInfoBuffer->Buffer.ToInt32() + (Int32)(i * 24));
                VDSysInfoObj = (SDManagedInterfaces.VDSysInfo)(SysInfoMarshaler.MarshalNativeToManaged(pVDSysInfo));
                SysInfoList.Add(VDSysInfoObj);
            }
            return SysInfoList;
        }

        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }

            _VD_SYS_INFO_BUFFER* pVDSysInfoBuffer = (_VD_SYS_INFO_BUFFER*)pNativeData.ToPointer();
            // The whole header is passed to Module1.CleanUpVDSysInfoBuffer. Nothing else in this class releases the
            // entries or their buffer.
            Module1.CleanUpVDSysInfoBuffer(pVDSysInfoBuffer);
        }

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
        }

        public virtual Int32 GetNativeDataSize()
        {
            Int32 size = -1;
            return size;
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new VDSysInfoBufferMarshaler();
            }
            return marshaler;
        }
    }

    /// <summary>
    /// Converts system-info records. MarshalManagedToNative allocates the array, node-name strings
    /// and driver-property arrays. The pointer-and-count CleanUpNativeData frees the node names,
    /// driver-property data and the array.
    /// </summary>
    public class VDSysInfoMarshaler : ICustomMarshaler
    {
        static VDSysInfoMarshaler marshaler = null;

        /// <summary>
        /// Builds a native _VD_SYS_INFO array of count × 24 bytes, zeroed first, so 2 entries take
        /// 48 bytes. A null or empty list returns IntPtr.Zero. The pointer carries no count, so the
        /// caller must keep the list's Count for the cleanup overload.
        /// </summary>
        public virtual unsafe IntPtr MarshalManagedToNative(Object managedObj)
        {
            _VD_SYS_INFO* pVDSysInfo = null;
            Int32 i;
            System.Collections.Generic.List<SDManagedInterfaces.VDSysInfo> SysInfoManagedList = null;
            SDManagedInterfaces.VDSysInfo SysInfoManagedObj = null;
            IntPtr pNativeData;
            IntPtr pNativeInfoPropBuffer = IntPtr.Zero;
            VDDriverPropMarshaler VDDriverPropMarshalerObj = null;

            if (managedObj == null)
            {
                return IntPtr.Zero;
            }
            SysInfoManagedList = (System.Collections.Generic.List<SDManagedInterfaces.VDSysInfo>)managedObj;

            pVDSysInfo = null;
            if (SysInfoManagedList.Count > 0)
            {
                pVDSysInfo = (_VD_SYS_INFO*)(Module1.CoTaskMemAlloc((UInt32)(SysInfoManagedList.Count * 24)));
                if (pVDSysInfo == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                Module1.memset(pVDSysInfo, 0, (UInt32)(SysInfoManagedList.Count * 24));

                i = 0;
                VDDriverPropMarshalerObj = (VDDriverPropMarshaler)VDDriverPropMarshaler.GetInstance("");
                foreach (SDManagedInterfaces.VDSysInfo mySysInfoManagedObj in SysInfoManagedList)
                {
                    SysInfoManagedObj = mySysInfoManagedObj;
                    if (SysInfoManagedObj.bIsGuestOS == true)
                    {
                        pVDSysInfo[i].bIsGuestOS = true;
                    }
                    else
                    {
                        pVDSysInfo[i].bIsGuestOS = false;
                    }
                    if (SysInfoManagedObj.bIsEsxEnabled == true)
                    {
                        pVDSysInfo[i].bIsEsxEnabled = true;
                    }
                    else
                    {
                        pVDSysInfo[i].bIsEsxEnabled = false;
                    }
                    pVDSysInfo[i].dwDrives = SysInfoManagedObj.dwDrives;
                    pVDSysInfo[i].bIsMPIOInstalled = SysInfoManagedObj.bIsMPIOInstalled;
                    // Each entry gets its own native copy of the node name. The cleanup overload
                    // frees it with CoTaskMemFree.
                    pVDSysInfo[i].szNodeName = StringMarshaler.ManagedToNativeComString(SysInfoManagedObj.szNodeName);

                    // A null DriverPropBuffer leaves the entry's count and pointer at zero from
                    // the memset. On the way back this reads as a header with no entries, giving
                    // an empty list.
                    if (SysInfoManagedObj.DriverPropBuffer != null)
                    {
                        // The count and the array pointer from VDDriverPropMarshaler are stored
                        // side by side. The reading and cleanup paths treat the address of
                        // iDriverPropBufferSize as a driver-property buffer header, so these
                        // fields act as its count and pointer.
                        pVDSysInfo[i].iDriverPropBufferSize = SysInfoManagedObj.DriverPropBuffer.Count;
                        pNativeInfoPropBuffer = VDDriverPropMarshalerObj.MarshalManagedToNative(SysInfoManagedObj.DriverPropBuffer);
                        pVDSysInfo[i].pDriverPropBuffer = (_VD_DRIVER_PROP*)pNativeInfoPropBuffer.ToPointer();
                    }

                    // VMFS maps to M_VMFS and NFS to M_NFS. Every other managed value becomes
                    // M_NA.
                    if (SysInfoManagedObj.eVMFileSystemType == SDManagedInterfaces.VMFILESYSTEMType.VMFST_VMFS)
                    {
                        pVDSysInfo[i].eVMFileSystemType = (int)VDSystemInfoCtrlCodes.VMFileSystemType.M_VMFS;
                    }
                    else if (SysInfoManagedObj.eVMFileSystemType == SDManagedInterfaces.VMFILESYSTEMType.VMFST_NFS)
                    {
                        pVDSysInfo[i].eVMFileSystemType = (int)VDSystemInfoCtrlCodes.VMFileSystemType.M_NFS;
                    }
                    else
                    {
                        pVDSysInfo[i].eVMFileSystemType = (int)VDSystemInfoCtrlCodes.VMFileSystemType.M_NA;
                    }
                    i++;
                }
            }

            pNativeData = (IntPtr)pVDSysInfo;

            return (pNativeData);
        }

        /// <summary>
        /// Decodes one system-info record. The address of iDriverPropBufferSize is passed as a
        /// driver-property buffer header, so the bytes from that field on supply the entry count
        /// and array pointer. eVMFileSystemType is cast straight to the managed enum, without the
        /// case mapping used when marshaling to native. A zero pointer yields null.
        /// </summary>
        public virtual unsafe Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.VDSysInfo VDSysInfoManagedObj = null;
            VDDriverPropMarshaler pVDDriverPropMarshaler = null;
            _VD_SYS_INFO* pVDSysInfoBuffer = null;
            IntPtr pNativeInfoPropBuffer;
           
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            pVDSysInfoBuffer = (_VD_SYS_INFO*)pNativeData.ToPointer();
            
            VDSysInfoManagedObj = new SDManagedInterfaces.VDSysInfo();
            if (VDSysInfoManagedObj == null)
            {
                throw new Exception("Could not allocate memory");
            }
            
            pVDDriverPropMarshaler = (VDDriverPropMarshaler)VDDriverPropMarshaler.GetInstance("");
            VDSysInfoManagedObj.dwDrives = pVDSysInfoBuffer->dwDrives;
            VDSysInfoManagedObj.szNodeName = StringMarshaler.NativeToManagedString(pVDSysInfoBuffer->szNodeName);
            pNativeInfoPropBuffer = new IntPtr(&pVDSysInfoBuffer->iDriverPropBufferSize);
            VDSysInfoManagedObj.DriverPropBuffer = pVDDriverPropMarshaler.MarshalNativeToManagedList(pNativeInfoPropBuffer);
            VDSysInfoManagedObj.bIsMPIOInstalled = pVDSysInfoBuffer->bIsMPIOInstalled ? true : false;
            VDSysInfoManagedObj.bIsGuestOS = pVDSysInfoBuffer->bIsGuestOS ? true : false;
            VDSysInfoManagedObj.bIsEsxEnabled = pVDSysInfoBuffer->bIsEsxEnabled ? true : false;
            VDSysInfoManagedObj.eVMFileSystemType = (SDManagedInterfaces.VMFILESYSTEMType)pVDSysInfoBuffer->eVMFileSystemType;
            return VDSysInfoManagedObj;
        }

        /// <summary>
        /// Frees an array built by MarshalManagedToNative; NumEntries must not exceed the number of
        /// entries allocated. For each entry with a non-null node name, it frees the name and
        /// zeroes dwDrives. It then hands the entry's embedded driver-property header to
        /// VDDriverPropMarshaler.CleanUpNativeData, which passes it on to Module1.CleanUp. Entries
        /// whose name is already null are skipped, driver data included. Finally the array itself
        /// is freed.
        /// </summary>
        public virtual unsafe void CleanUpNativeData(_VD_SYS_INFO* pBuf, UInt32 NumEntries)
        {
            UInt32 i = 0;
            VDDriverPropMarshaler pVDDriverPropMarshaler = null;
            IntPtr pNativeData;

            if (pBuf != null)
            {
                for (i = 0; i < NumEntries; i++)
                {
                    if (pBuf[i].szNodeName != null)
                    {
                        if ((void*)pBuf[i].szNodeName != null)
                        {
                            Module1.CoTaskMemFree(pBuf[i].szNodeName);
                            pBuf[i].szNodeName = null;
                        }
                        pBuf[i].szNodeName = null;
                        pBuf[i].dwDrives = 0;

                        pVDDriverPropMarshaler = (VDDriverPropMarshaler)VDDriverPropMarshaler.GetInstance("");
                        pNativeData = new IntPtr(&pBuf[i].iDriverPropBufferSize);
                        pVDDriverPropMarshaler.CleanUpNativeData(pNativeData);
                    }
                }
                if (pBuf != null)
                {
                    Module1.CoTaskMemFree(pBuf);
                    pBuf = null;
                }
                pBuf = null;
            }
        }

        /// <summary>
        /// This overload frees nothing; arrays are released through the pointer-and-count overload.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }
        }

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            
        }

        public virtual Int32 GetNativeDataSize()
        {
            Int32 size = -1;
            return size;
        }

        /// <summary>
        /// The cookie is ignored, and the stored instance is reused after the first call.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new VDSysInfoMarshaler();
            }
            return marshaler;
        }
    }
    
    /// <summary>
    /// Converts cluster groups (name and active flag) between a managed list and a native array.
    /// </summary>
    public class ClusterGroupMarshaler : ICustomMarshaler
    {
        static ClusterGroupMarshaler marshaler = null;
        /// <summary>
        /// Allocates count × 8 bytes and zeroes them, so 3 groups take 24 bytes. Each element
        /// receives the active flag and a newly allocated native copy of the group name. A null or
        /// empty list returns IntPtr.Zero, and no count is returned with the pointer.
        /// </summary>
        public virtual unsafe IntPtr MarshalManagedToNative(Object managedObj)
        {
            _CLUSTER_GROUP* pClusterGroupList = null;
            System.Collections.Generic.List<SDManagedInterfaces.ClusterGroup> pClusterGroupBuffer = null;
            Int32 i;
            SDManagedInterfaces.ClusterGroup ClusterGroupObj = null;

            if (managedObj == null)
            {
                return IntPtr.Zero;
            }
            pClusterGroupBuffer = (System.Collections.Generic.List<SDManagedInterfaces.ClusterGroup>)managedObj;

            pClusterGroupList = null;
            if (pClusterGroupBuffer.Count > 0)
            {
                pClusterGroupList = (_CLUSTER_GROUP*)(Module1.CoTaskMemAlloc((UInt32)(pClusterGroupBuffer.Count * 8)));
                if (pClusterGroupList == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                Module1.memset(pClusterGroupList, 0, (UInt32)(pClusterGroupBuffer.Count * 8));

                i = 0;
                foreach (SDManagedInterfaces.ClusterGroup myClusterGroupObj in pClusterGroupBuffer)
                {
                    ClusterGroupObj = myClusterGroupObj;
                    pClusterGroupList[i].bIsActive = ClusterGroupObj.bIsActive;
                    pClusterGroupList[i].szGroupName = StringMarshaler.ManagedToNativeComString(ClusterGroupObj.szGroupName);
               
                    i++;
                }
            }

            return ((IntPtr)pClusterGroupList);
        }

        /// <summary>
        /// Copies the active flag and converts the group name through StringMarshaler. A zero
        /// pointer yields null.
        /// </summary>
        public virtual unsafe Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.ClusterGroup ClusterGroupManagedObj = null;
            _CLUSTER_GROUP* pClusterGroupBuffer = null;

            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            pClusterGroupBuffer = (_CLUSTER_GROUP*)pNativeData.ToPointer();
            ClusterGroupManagedObj = new SDManagedInterfaces.ClusterGroup();
            if (ClusterGroupManagedObj == null)
            {
                throw new Exception("Could not allocate memory");
            }
            ClusterGroupManagedObj.bIsActive = pClusterGroupBuffer->bIsActive ? true : false;
            ClusterGroupManagedObj.szGroupName = StringMarshaler.NativeToManagedString(pClusterGroupBuffer->szGroupName);

            return ClusterGroupManagedObj;
        }

        /// <summary>
        /// Expands a cluster-group buffer header, calling MarshalNativeToManaged for each element
        /// at pBuffer + i. A zero pointer returns null, while NumEntries of 0 returns an empty
        /// list.
        /// </summary>
        public virtual unsafe System.Collections.Generic.List<SDManagedInterfaces.ClusterGroup> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            UInt32 i;
            System.Collections.Generic.List<SDManagedInterfaces.ClusterGroup> clusterGroups = null;
            _CLUSTER_GROUP* pClusterGroup = null;
            _CLUSTER_GROUP_BUFFER* pClusterGroupBuffer = null;
            System.Collections.Generic.List<SDManagedInterfaces.ClusterGroup> ClusterGroupList = null;
            IntPtr pClusterGroupObj = IntPtr.Zero;
            SDManagedInterfaces.ClusterGroup ClusterGroupObj = null;
            ICustomMarshaler clusterMarshaller = null;
            
            if (nativeObj == IntPtr.Zero)
            {
                return null;
            }
            else
            {
                clusterGroups = new System.Collections.Generic.List<SDManagedInterfaces.ClusterGroup>();
                if (clusterGroups == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                pClusterGroupBuffer = (_CLUSTER_GROUP_BUFFER*)nativeObj.ToPointer();
                pClusterGroup = pClusterGroupBuffer->pBuffer;

                clusterMarshaller = GetInstance("");

                for (i = 0; i < pClusterGroupBuffer->NumEntries && (pClusterGroup + i) != null; i++)
                {
                    pClusterGroupObj = new IntPtr(pClusterGroup + i);
                    ClusterGroupObj = (SDManagedInterfaces.ClusterGroup)clusterMarshaller.MarshalNativeToManaged(pClusterGroupObj);
                    clusterGroups.Add(ClusterGroupObj);
                }
            }

            ClusterGroupList = clusterGroups;

            return ClusterGroupList;
        }

        /// <summary>
        /// Undoes MarshalManagedToNative. It frees each non-null group name among the first
        /// NumEntries elements with CoTaskMemFree, then frees the array. NumEntries must not exceed
        /// the number allocated.
        /// </summary>
        public virtual unsafe void CleanUpNativeData(_CLUSTER_GROUP* @in, int NumEntries)
        {
            int i;
            if (@in != null)
            {
                for (i = 0; i < NumEntries; ++i)
                {
                    if (@in[i].szGroupName != null)
                    {
                        if ((byte*)@in[i].szGroupName != null)
                        {
                            Module1.CoTaskMemFree(@in[i].szGroupName);
                            @in[i].szGroupName = null;
                        }
                        @in[i].szGroupName = null;
                    }
                }
                if (@in != null)
                {
                    Module1.CoTaskMemFree(@in);
                    @in = null;
                }
                @in = null;
            }
            
        }

        /// <summary>
        /// Frees nothing; native arrays go through the pointer-and-count overload.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }
        }

        public virtual void CleanUpManagedData(Object ManagedObj)
        {
        }

        public virtual Int32 GetNativeDataSize()
        {
            Int32 size = -1;
            return size;
        }

        /// <summary>
        /// The cookie is ignored, and the instance is created once and reused.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new ClusterGroupMarshaler();
            }
            return marshaler;
        }
    }
}
