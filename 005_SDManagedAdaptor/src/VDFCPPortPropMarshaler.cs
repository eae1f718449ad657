/*
 * Converts between managed VDFcpPortProp objects and fixed-size native _VD_FCP_PORT_PROP records.
 * The native fields are addressed by byte offsets rather than by member names. portWWN fills the
 * first CONST_SDAPI_PORTPROPS_PORTWWN bytes, and portSymbolicName starts right after it.
 * OSDeviceName fills the last CONST_SDAPI_PORTPROPS_OSDEVICENAME bytes of the record. Writing
 * takes a managed list and produces a bare contiguous record array. Reading handles one record, or
 * walks a _VD_FCP_PORT_PROP_BUFFER header (headerArraySize plus data pointer) for a list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using SDManagedInterfaces;
namespace SDManagedAdaptor
{
    public partial class VDFcpPortPropMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Holds the one shared instance, which GetInstance creates on its first call;
        /// MarshalNativeToManagedList uses it per record.
        /// </summary>
        private static VDFcpPortPropMarshaler marshaler = null;
        /// <summary>
        /// Unlike the other marshallers' single-object method, this one expects a
        /// List&lt;VDFcpPortProp&gt; and returns an array of Count records, or IntPtr.Zero for null
        /// or empty input.
        /// </summary>
        public unsafe virtual IntPtr MarshalManagedToNative(Object managedObj)
        { 
            _VD_FCP_PORT_PROP * nativeFcpProt;
            
            List<VDFcpPortProp> managedFcpPortProtCfgInfo;
            VDFcpPortProp vdPortProp;
            IntPtr nativeFcpPortProt;
    
            if (managedObj == null) 
            {
                nativeFcpPortProt = IntPtr.Zero;
            }
            else
            {  
                managedFcpPortProtCfgInfo = (List<VDFcpPortProp>)managedObj;
                int i = 0;
                IntPtr ptrTemp;
                nativeFcpProt = null; 
                //Allocate Memory for the Count
                if (managedFcpPortProtCfgInfo.Count > 0)
                {
                    // One block holds all records, and it is zeroed so that unused tail bytes of
                    // each string field stay zero.
                    nativeFcpProt = (_VD_FCP_PORT_PROP *)CoTaskMemAlloc((UInt32)(managedFcpPortProtCfgInfo.Count * sizeof(_VD_FCP_PORT_PROP)));
                    
                    if (nativeFcpProt == null)
                    {
                        throw new Exception("Could not allocate memory");
                    }
                    memset((void*)nativeFcpProt, 0, (UInt32)(managedFcpPortProtCfgInfo.Count * sizeof(_VD_FCP_PORT_PROP)));
                    i = 0;
                    foreach (VDFcpPortProp item in managedFcpPortProtCfgInfo)
                    {
                        vdPortProp = item;
                        byte * ptrWWN;

                        unsafe
                        {
                            // The name is first converted to a native ANSI string by
                            // StringMarshaler, then copied into the record's inline buffer.
                            ptrTemp = StringMarshaler.ManagedToNativeAnsiString(vdPortProp.OSDeviceName);
                            // The OSDeviceName buffer of record i starts at base + i * sizeof +
                            // (sizeof - CONST_SDAPI_PORTPROPS_OSDEVICENAME). For i = 1, that is
                            // one record size plus the offset of the trailing name field. strcpy_s
                            // is bounded by that field's size.
                            strcpy_s(&((sbyte *)((byte *)nativeFcpProt + (i * (sizeof(_VD_FCP_PORT_PROP))) 
                                + (sizeof(_VD_FCP_PORT_PROP) - VAR.CONST_SDAPI_PORTPROPS_OSDEVICENAME))
                                )[0],
                                (uint)VAR.CONST_SDAPI_PORTPROPS_OSDEVICENAME, (sbyte *)ptrTemp.ToPointer());
                        }
                        // The WWN string is turned into its byte form by StringMarshaler, and
                        // exactly CONST_SDAPI_PORTPROPS_PORTWWN bytes of it are copied to the
                        // start of the record.
                        ptrWWN = StringMarshaler.ManagedStringWWNToCharArr(vdPortProp.portWWN);
                        unsafe
                        {
                            //Copy the value of portWWN
                            memcpy((void *)((byte *)nativeFcpProt + i * (sizeof(_VD_FCP_PORT_PROP))), (void *)ptrWWN, (uint)VAR.CONST_SDAPI_PORTPROPS_PORTWWN);
                            ptrTemp = StringMarshaler.ManagedToNativeAnsiString(vdPortProp.portSymbolicName);
                            
                            // The symbolic name goes at offset CONST_SDAPI_PORTPROPS_PORTWWN
                            // inside record i and is bounded by CONST_SDAPI_PORTPROPS_PORTSYMBNAME
                            // bytes.
                            strcpy_s(&((sbyte *)(((byte *)nativeFcpProt + i * (sizeof(_VD_FCP_PORT_PROP))) 
                                + VAR.CONST_SDAPI_PORTPROPS_PORTWWN))[0],
                                (uint)VAR.CONST_SDAPI_PORTPROPS_PORTSYMBNAME, (sbyte *)ptrTemp.ToPointer());
                        }

                        i++;
                    }
                }
                nativeFcpPortProt = (IntPtr)nativeFcpProt;
            }
            return nativeFcpPortProt;
        }
        /// <summary>
        /// Reads one record at the same three offsets used when writing, so the offsets in both
        /// methods must change together.
        /// </summary>
        public unsafe virtual object MarshalNativeToManaged(IntPtr pNativeData)
        { 
            VDFcpPortProp vDFcpPortProt = null;
            _VD_FCP_PORT_PROP *nativeFcpPortProt;
            object managedFcpProtInfoList;
            if (pNativeData == IntPtr.Zero)
            {
                managedFcpProtInfoList = null;
            }
            else
            {
                nativeFcpPortProt = (_VD_FCP_PORT_PROP *)pNativeData.ToPointer();
                vDFcpPortProt = new VDFcpPortProp();
                if (vDFcpPortProt == null)
                {
                    throw new Exception("Could not allocate memory");
                }

                vDFcpPortProt.portWWN = (StringMarshaler.NativeToManagedStringWWN((byte *)nativeFcpPortProt));
                vDFcpPortProt.portSymbolicName = (StringMarshaler.NativeToManagedString((byte *)nativeFcpPortProt + VAR.CONST_SDAPI_PORTPROPS_PORTWWN));
                vDFcpPortProt.OSDeviceName = (StringMarshaler.NativeToManagedString((byte *)nativeFcpPortProt + (sizeof(_VD_FCP_PORT_PROP) - VAR.CONST_SDAPI_PORTPROPS_OSDEVICENAME)));
                managedFcpProtInfoList = vDFcpPortProt;
            }
            return managedFcpProtInfoList;
        }
        /// <summary>
        /// Expands a _VD_FCP_PORT_PROP_BUFFER into a list: a null buffer gives null, and a
        /// headerArraySize of 0 gives an empty list.
        /// </summary>
        public unsafe virtual List<VDFcpPortProp> MarshalNativeToManagedList(IntPtr nativeObj)
        { 
            _VD_FCP_PORT_PROP_BUFFER* nativeFcpPortData;			
            _VD_FCP_PORT_PROP* fcpPortProtStruct;
            VDFcpPortProp managedFcpProtInfo;
            UInt32 j;
            List<VDFcpPortProp> managedFcpProtInfoList = null;
            ICustomMarshaler marshaler = null;
            managedFcpProtInfo = null;

            if (nativeObj == IntPtr.Zero) 
            {
                return null;
            }
            managedFcpProtInfoList = new List<VDFcpPortProp>();
            if (managedFcpProtInfoList == null) 
            {
                throw new Exception("Could not allocate memory");
            }

            nativeFcpPortData = (_VD_FCP_PORT_PROP_BUFFER*)nativeObj.ToPointer();
            fcpPortProtStruct = (_VD_FCP_PORT_PROP*)nativeFcpPortData->fcpPortData;
            // headerArraySize is the record count, and fcpPortData points to the first of the
            // contiguous records.
            UInt32 arrayTotalCount = nativeFcpPortData->headerArraySize;
            marshaler = GetInstance("");
            // Record j is read at base + j * sizeof(_VD_FCP_PORT_PROP). The zero-address test ends
            // the loop immediately when the data pointer is null.
            for (j = 0; j < arrayTotalCount && ((IntPtr)fcpPortProtStruct + (int)(j * sizeof(_VD_FCP_PORT_PROP))) != IntPtr.Zero; j++)
            {
                IntPtr ptr;
                //Convert the unmanaged structure to a Managed object.
                ptr = new System.IntPtr((byte *)fcpPortProtStruct + (int)(j * sizeof(_VD_FCP_PORT_PROP)));
                managedFcpProtInfo = (VDFcpPortProp)marshaler.MarshalNativeToManaged(ptr);
                managedFcpProtInfoList.Add(managedFcpProtInfo);                
            }
            return managedFcpProtInfoList;
        }

        /// <summary>
        /// Treats the pointer as a _VD_FCP_PORT_PROP_BUFFER and passes it to FreeMemory.
        /// </summary>
        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            _VD_FCP_PORT_PROP_BUFFER* fcpBuff;
            
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }
            fcpBuff = (_VD_FCP_PORT_PROP_BUFFER*)pNativeData.ToPointer();
            FreeMemory(fcpBuff);
        }
        public virtual void CleanUpManagedData(Object ManagedObj)
        {
            ;
        }
        public virtual int GetNativeDataSize()
        {
            // -1 reports no fixed native size.
            int size = -1;
            return size;
        }
		/// <summary>
		/// Creates the instance on the first call and returns that same object afterwards; the
		/// cookie is ignored.
		/// </summary>
		public static ICustomMarshaler GetInstance(string cookie) 
        {
            if (marshaler == null) 
            {
                marshaler = new VDFcpPortPropMarshaler();
            }
            return marshaler;
        }
    }
}
