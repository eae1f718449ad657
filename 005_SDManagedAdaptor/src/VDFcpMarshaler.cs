/*
 * Converts native driver-property records and FCP adapter records into managed SDManagedInterfaces
 * objects, and releases the native memory behind them. VDDriverPropMarshaler reads a leading Int32
 * tag in each driver record and hands the payload after it to the FCP adapter marshaler or to one
 * of two iSCSI marshalers. VDFcpAdapterPropMarshaler in turn hands each adapter's embedded port
 * list to VDFcpPortPropMarshaler. The list methods take a buffer header holding an entry count and
 * a pointer to a contiguous array, and call the single-record method once per element. Each class
 * keeps one lazily created instance, reached through GetInstance, and the classes use these
 * instances to reach each other.
 */
using System;
using System.Runtime.InteropServices;

namespace SDManagedAdaptor
{
    public partial class VDDriverPropMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// Instance returned by GetInstance. It stays null until the first call, and later calls
        /// reuse it.
        /// </summary>
        static VDDriverPropMarshaler marshaler = null;

        /// <summary>
        /// Decodes one native driver record. The first Int32 is the driver-type tag, and the
        /// payload position depends on it. For FCP the payload starts one Int32 (4 bytes) in. For
        /// SPECIFIC, the second Int32 is an iSCSI subtype and the payload starts two Int32s (8
        /// bytes) in. If the tag or subtype matches no case, the returned object keeps its default
        /// driverType and has no payload.
        /// </summary>
        public virtual unsafe Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.VDDriverProp VDDriverPropManagedObj = null;
            _VD_DRIVER_PROP* pVDDriverPropBuffer = null;
            Int32 iMarshalType = 0;
            Int32 iISCSIType = 0;
            IntPtr Buffer = IntPtr.Zero;
            VDFcpAdapterPropMarshaler FcpMarshaler = null;
            IscsiMsftDriverPropMarshaller IscsiMsftMarshaler = null;
            IscsiVMwareDriverPropMarshaller IscsiVMwareMarshaler = null;

            IscsiMsftMarshaler = null;
            IscsiVMwareMarshaler = null;

            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            pVDDriverPropBuffer = (_VD_DRIVER_PROP*)pNativeData.ToPointer();
            VDDriverPropManagedObj = new SDManagedInterfaces.VDDriverProp();
            if (VDDriverPropManagedObj == null)
            {
                throw new Exception("Could not allocate memory");
            }
            // The tag comes from the first four bytes of the record, but the payload offsets below
            // are counted from &iMarshalType. The two agree only while iMarshalType is the
            // record's first field.
            iMarshalType = *(Int32*)pVDDriverPropBuffer;
            switch (iMarshalType)
            {
                case ((Int32)SDManagedInterfaces.M_EDriverType.FCP):
                    FcpMarshaler = (VDFcpAdapterPropMarshaler)VDFcpAdapterPropMarshaler.GetInstance("");
                    VDDriverPropManagedObj.driverType = SDManagedInterfaces.M_EDriverType.FCP;
                    // The bytes after the tag are read as an adapter buffer header (count plus
                    // entry pointer) and expanded into a list. For a record at address A, the
                    // header is at A + 4.
                    Buffer = new IntPtr(&pVDDriverPropBuffer->iMarshalType + 1);
                    VDDriverPropManagedObj.FCPAdapterPropBuffer = FcpMarshaler.MarshalNativeToManagedList(Buffer);
                    break;
                case ((Int32)SDManagedInterfaces.M_EDriverType.SPECIFIC):
                    // The subtype is the Int32 at the record start plus 4 bytes, read before any
                    // payload is touched.
                    iISCSIType = *((Int32*)pVDDriverPropBuffer + 1);
                    switch (iISCSIType)
                    {
                        case((Int32) VDSystemInfoCtrlCodes.VDISCSIDriverType.M_VDPROP_ISCSI_MSFT_DRIVER):
                        {
                            SDManagedInterfaces.LogUtility.WriteLog("**** VDDriverPropMarshaler::MarshalNativeToManaged MSFT-ISCSI");
                            IscsiMsftMarshaler = (IscsiMsftDriverPropMarshaller)IscsiMsftDriverPropMarshaller.GetInstance("");
                            VDDriverPropManagedObj.driverType = SDManagedInterfaces.M_EDriverType.SPECIFIC;
                            VDDriverPropManagedObj.iscsi = new SDManagedInterfaces.IscsiSpecDriverProp();
                            VDDriverPropManagedObj.iscsi.vendorType = SDManagedInterfaces.M_EISCSIVendor.MSFT;
                            // Two Int32 steps past iMarshalType skip both the tag and the subtype,
                            // so a record at A has its MSFT payload at A + 8.
                            Buffer = new IntPtr(&pVDDriverPropBuffer->iMarshalType + 2);
                            VDDriverPropManagedObj.iscsi.msft = (SDManagedInterfaces.IscsiMsftDriverProp)IscsiMsftMarshaler.MarshalNativeToManaged(Buffer);
                        }
                        break;

                        case ((Int32)VDSystemInfoCtrlCodes.VDISCSIDriverType.M_VDPROP_ISCSI_VMWARE_DRIVER):
                        {
                            IscsiVMwareMarshaler = (IscsiVMwareDriverPropMarshaller)IscsiVMwareDriverPropMarshaller.GetInstance("");
                            VDDriverPropManagedObj.driverType = SDManagedInterfaces.M_EDriverType.SPECIFIC;
                            VDDriverPropManagedObj.iscsi = new SDManagedInterfaces.IscsiSpecDriverProp();
                            // Same A + 8 offset as the MSFT branch, but passed to the VMware
                            // marshaler.
                            Buffer = new IntPtr(&pVDDriverPropBuffer->iMarshalType + 2);
                            VDDriverPropManagedObj.iscsi.vmware = (SDManagedInterfaces.IscsiVMwareDriverProp)IscsiVMwareMarshaler.MarshalNativeToManaged(Buffer);
                            VDDriverPropManagedObj.iscsi.vendorType = SDManagedInterfaces.M_EISCSIVendor.VMWARE;
                            break;
                        }
                    }
                    break;    
            }
            return VDDriverPropManagedObj;
        }

        /// <summary>
        /// Expands a driver-property buffer header into a managed list. nativeObj is dereferenced
        /// with no zero check, so it must point at a header whose pBuffer is a contiguous array of
        /// NumEntries records. Each element's address goes back through the shared instance's
        /// MarshalNativeToManaged, so every entry passes through the tag dispatch above. NumEntries
        /// of 0 gives an empty list.
        /// </summary>
        public virtual unsafe System.Collections.Generic.List<SDManagedInterfaces.VDDriverProp> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            UInt32 i;
            System.Collections.Generic.List<SDManagedInterfaces.VDDriverProp> VDDriverPropList = null;
            _VD_DRIVER_PROP* pVDDriverProp = null;
            _VD_DRIVER_PROP_BUFFER* pVDDriverPropBuffer = null;
            IntPtr pVDDriverPropObj = IntPtr.Zero;
            SDManagedInterfaces.VDDriverProp VDDriverPropObj = null;
            ICustomMarshaler driverPropMarshaller = null;
            VDDriverPropObj = null;

            VDDriverPropList = new System.Collections.Generic.List<SDManagedInterfaces.VDDriverProp>();
            if (VDDriverPropList == null)
            {
                throw new Exception("Could not allocate memory");
            }
            
            pVDDriverPropBuffer = (_VD_DRIVER_PROP_BUFFER*)nativeObj.ToPointer();
            pVDDriverProp = pVDDriverPropBuffer->pBuffer;

            driverPropMarshaller = GetInstance("");

            // Arithmetic on _VD_DRIVER_PROP* moves a whole record per step, so entry i is i
            // records past pBuffer, not i bytes.
            for (i = 0; i < pVDDriverPropBuffer->NumEntries && (pVDDriverProp + i) != null; i++)
            {
                pVDDriverPropObj = new IntPtr(pVDDriverProp + i);
                VDDriverPropObj = (SDManagedInterfaces.VDDriverProp)driverPropMarshaller.MarshalNativeToManaged(pVDDriverPropObj);
                VDDriverPropList.Add(VDDriverPropObj);
            }
            
            return VDDriverPropList;
        }

        /// <summary>
        /// Passes a whole driver-property buffer header to Module1.CleanUp, which decides what is
        /// freed. VDSysInfoMarshaler calls this with the address of an entry's
        /// iDriverPropBufferSize field.
        /// </summary>
        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }

            _VD_DRIVER_PROP_BUFFER* pVDDriverPropBuffer = (_VD_DRIVER_PROP_BUFFER*)pNativeData.ToPointer();
            Module1.CleanUp(pVDDriverPropBuffer);
        }

        /// <summary>
        /// Releases the payload of one driver record. It uses the same tag and subtype dispatch,
        /// and the same 4- and 8-byte offsets, as MarshalNativeToManaged. FCP payloads go to the
        /// adapter marshaler's CleanUpNativeData, and iSCSI payloads to the matching iSCSI
        /// marshaler. The record's own memory is not freed.
        /// </summary>
        public virtual unsafe void CleanUpVDDriverPropData(IntPtr nativeObj)
        {
            _VD_DRIVER_PROP* pVDDriverProp = null;
            Int32 iMarshalType = 0;
            Int32 iISCSIType = 0;
            IscsiVMwareDriverPropMarshaller IscsiVMwareMarshaler = null;
            IscsiMsftDriverPropMarshaller IscsiMsftMarshaler = null;

            IscsiMsftMarshaler = null;
            IscsiVMwareMarshaler = null;

            if (nativeObj == IntPtr.Zero)
            {
                return;
            }

            pVDDriverProp = (_VD_DRIVER_PROP*)nativeObj.ToPointer();
            iMarshalType = *(Int32*)pVDDriverProp;
            switch (iMarshalType)
            {
                case ((Int32)SDManagedInterfaces.M_EDriverType.FCP):
                    VDFcpAdapterPropMarshaler  FcpMarshaler = (VDFcpAdapterPropMarshaler)VDFcpAdapterPropMarshaler.GetInstance("");
                    IntPtr FcpBuffer = new IntPtr(&pVDDriverProp->iMarshalType + 1);
                    FcpMarshaler.CleanUpNativeData(FcpBuffer);
                    break;

                case ((Int32)SDManagedInterfaces.M_EDriverType.SPECIFIC):
                    iISCSIType = *((Int32*)pVDDriverProp + 1);
                    switch (iISCSIType)
                    {
                        case ((Int32)VDSystemInfoCtrlCodes.VDISCSIDriverType.M_VDPROP_ISCSI_MSFT_DRIVER):
                            {
                                IscsiMsftMarshaler = (IscsiMsftDriverPropMarshaller)IscsiMsftDriverPropMarshaller.GetInstance("");
                                IntPtr IscsiMsftBuffer = new IntPtr(&pVDDriverProp->iMarshalType + 2);
                                IscsiMsftMarshaler.CleanUpNativeData(IscsiMsftBuffer);
                            }
                            break;

                        case ((Int32)VDSystemInfoCtrlCodes.VDISCSIDriverType.M_VDPROP_ISCSI_VMWARE_DRIVER):
                            {
                                IscsiVMwareMarshaler = (IscsiVMwareDriverPropMarshaller)IscsiVMwareDriverPropMarshaller.GetInstance("");
                                IntPtr IscsiVMwareBuffer = new IntPtr(&pVDDriverProp->iMarshalType + 2);
                                IscsiVMwareMarshaler.CleanUpNativeData(IscsiVMwareBuffer);
                            }
                            break;
                    }
                    break;
            }
            // Zeroes the four bytes the tag was read from. This runs after every branch, including
            // an unmatched tag.
            Module1.memset(pVDDriverProp, 0, 4);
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
        /// ignored, and the instance is created on the first call and stored for later ones.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new VDDriverPropMarshaler();
            }
            return marshaler;
        }
    }

    /// <summary>
    /// Converts FCP adapter lists in both directions, and passes each adapter's ports to
    /// VDFcpPortPropMarshaler.
    /// </summary>
    public class VDFcpAdapterPropMarshaler : ICustomMarshaler
    {
        static VDFcpAdapterPropMarshaler marshaler = null;
        /// <summary>
        /// Builds a native adapter array from a List&lt;VDFcpAdapterProp&gt;. It allocates count ×
        /// 528 bytes with Module1.CoTaskMemAlloc and zeroes them first, so 3 adapters take 1584
        /// bytes. A null or empty list returns IntPtr.Zero. The result is the bare array with no
        /// count, so the caller must keep the list's Count.
        /// </summary>
        public virtual unsafe IntPtr MarshalManagedToNative(Object managedObj)
        {
            _VD_FCP_ADAPTER_PROP* pVDFcpAdapterProp = null;
            Int32 i;
            System.Collections.Generic.List<SDManagedInterfaces.VDFcpAdapterProp> pVDFcpAdapterPropBuffer = null;
            SDManagedInterfaces.VDFcpAdapterProp VDFcpAdapterPropObj = null;

            AutoManagedNativeString ws = null;
            byte[] NodeWWNBuf = null;
            byte* pByte = null;


            IntPtr pNativePortBuffer;
            VDFcpPortPropMarshaler pVDFcpPortPropMarshaler = null;

            if (managedObj == null)
            {
                return IntPtr.Zero;
            }
            pVDFcpAdapterPropBuffer = (System.Collections.Generic.List<SDManagedInterfaces.VDFcpAdapterProp>)managedObj;

            pVDFcpAdapterProp = null;
            if (pVDFcpAdapterPropBuffer.Count > 0)
            {
                pVDFcpPortPropMarshaler = (VDFcpPortPropMarshaler)VDFcpPortPropMarshaler.GetInstance("");
                pVDFcpAdapterProp = (_VD_FCP_ADAPTER_PROP*)(Module1.CoTaskMemAlloc((UInt32)(pVDFcpAdapterPropBuffer.Count * 528)));
                if (pVDFcpAdapterProp == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                Module1.memset(pVDFcpAdapterProp, 0, (UInt32)(pVDFcpAdapterPropBuffer.Count * 528));
                 
                i = 0;
                foreach (SDManagedInterfaces.VDFcpAdapterProp myVDFcpAdapterPropObj in pVDFcpAdapterPropBuffer)
                {
                    VDFcpAdapterPropObj = myVDFcpAdapterPropObj;

                    // The native copy of the name is disposed in finally on every pass, after
                    // Module1.AssignAdapterName has used it.
                    ws = new AutoManagedNativeString(VDFcpAdapterPropObj.adapter_name);
                    try
                    {
                   
                        // The name is written into element i's adapter_name field through an
                        // AdapterNameBlock* cast, using the native copy held by ws.
                        Module1.AssignAdapterName((AdapterNameBlock*)pVDFcpAdapterProp[i].adapter_name, ws.wszString);
                        NodeWWNBuf = VDFcpAdapterPropObj.nodeWWN;
                        // The managed WWN is turned into a byte pointer, and exactly 8 bytes are
                        // copied into node_wwn whatever the length of nodeWWN.
                        pByte = StringMarshaler.ManagedStringWWNToCharArr(NodeWWNBuf);
                        Module1.memcpy(pVDFcpAdapterProp[i].node_wwn, pByte, 8);
                        // The port count is set from the managed list, and the port array pointer
                        // is stored beside it. Together they form the count-plus-pointer header
                        // that MarshalNativeToManaged later reads in place.
                        pVDFcpAdapterProp[i].PortPropBuffer.NumEntries = VDFcpAdapterPropObj.PortPropBuffer.Count;
                        pNativePortBuffer = pVDFcpPortPropMarshaler.MarshalManagedToNative(VDFcpAdapterPropObj.PortPropBuffer);
                        pVDFcpAdapterProp[i].PortPropBuffer.pBuffer = (_VD_FCP_PORT_PROP*)pNativePortBuffer.ToPointer();
                        // i moves only after element i is fully written, so each adapter lands in
                        // its own slot.
                        i++;

                    }
                    finally
                    {
                        ((System.IDisposable)ws).Dispose();
                    }
                }
            }

            return ((IntPtr)pVDFcpAdapterProp);
        }

        /// <summary>
        /// Decodes one native adapter record. The name and WWN go through StringMarshaler, and the
        /// address of the embedded PortPropBuffer header is expanded into the managed port list. A
        /// zero pointer yields null.
        /// </summary>
        public virtual unsafe Object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.VDFcpAdapterProp VDFcpAdapterPropManagedObj = null;
            _VD_FCP_ADAPTER_PROP* pVDFcpAdapterProp = null;
            VDFcpPortPropMarshaler pVDFcpPortPropMarshaler = null;
            IntPtr pNativePortBuffer;
            
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            
            pVDFcpAdapterProp = (_VD_FCP_ADAPTER_PROP*)pNativeData.ToPointer();
            VDFcpAdapterPropManagedObj = new SDManagedInterfaces.VDFcpAdapterProp();
            if (VDFcpAdapterPropManagedObj == null)
            {
                throw new Exception("Could not allocate memory");
            }
            pVDFcpPortPropMarshaler = (VDFcpPortPropMarshaler)VDFcpPortPropMarshaler.GetInstance("");

            
            VDFcpAdapterPropManagedObj.adapter_name = StringMarshaler.NativeToManagedString(pVDFcpAdapterProp->adapter_name);
            VDFcpAdapterPropManagedObj.nodeWWN = StringMarshaler.NativeToManagedStringWWN(pVDFcpAdapterProp->node_wwn);
            pNativePortBuffer = new IntPtr(&pVDFcpAdapterProp->PortPropBuffer);
            VDFcpAdapterPropManagedObj.PortPropBuffer = pVDFcpPortPropMarshaler.MarshalNativeToManagedList(pNativePortBuffer);
            
            return VDFcpAdapterPropManagedObj;
        }

        /// <summary>
        /// Expands an adapter buffer header, calling MarshalNativeToManaged for each element at
        /// pBuffer + i. A zero nativeObj returns null, while NumEntries of 0 returns an empty list,
        /// so callers must handle both.
        /// </summary>
        public virtual unsafe System.Collections.Generic.List<SDManagedInterfaces.VDFcpAdapterProp> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            UInt32 i;
            System.Collections.Generic.List<SDManagedInterfaces.VDFcpAdapterProp> VDFcpAdapterPropList = null;
            _VD_FCP_ADAPTER_PROP* pVDFcpAdapterProp = null;
            _VD_FCP_ADAPTER_PROP_BUFFER* pVDFcpAdapterPropBuffer = null;
            System.Collections.Generic.List<SDManagedInterfaces.VDFcpAdapterProp> FcpAdapterPropList = null;
            IntPtr pFcpAdapterPropObj = IntPtr.Zero;
            SDManagedInterfaces.VDFcpAdapterProp FcpAdapterPropObj = null;
            ICustomMarshaler FcpAdapterMarshaler = null;

            FcpAdapterPropObj = null;

            if (nativeObj == IntPtr.Zero)
            {
                return null;
            }
            else
            {
                VDFcpAdapterPropList = new System.Collections.Generic.List<SDManagedInterfaces.VDFcpAdapterProp>();
                if (VDFcpAdapterPropList == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                pVDFcpAdapterPropBuffer = (_VD_FCP_ADAPTER_PROP_BUFFER*)nativeObj.ToPointer();
                pVDFcpAdapterProp = pVDFcpAdapterPropBuffer->pBuffer;

                FcpAdapterMarshaler = GetInstance("");

                for (i = 0; i < pVDFcpAdapterPropBuffer->NumEntries && (pVDFcpAdapterProp + i) != null; i++)
                {
                    pFcpAdapterPropObj = new IntPtr(pVDFcpAdapterProp + i);
                    FcpAdapterPropObj = (SDManagedInterfaces.VDFcpAdapterProp)FcpAdapterMarshaler.MarshalNativeToManaged(pFcpAdapterPropObj);
                    VDFcpAdapterPropList.Add(FcpAdapterPropObj);
                }

            }
            
            FcpAdapterPropList = VDFcpAdapterPropList;

            return FcpAdapterPropList;
        }

        /// <summary>
        /// Frees one adapter's port array through the port marshaler, reached via the address of
        /// the embedded PortPropBuffer header. It then zeroes the record's first four bytes. The
        /// adapter record itself stays allocated.
        /// </summary>
        public virtual unsafe void CleanUpVDFcpAdapterProp(IntPtr nativeObj)
        {
            _VD_FCP_ADAPTER_PROP* pVDFcpAdapterProperty = null;
            VDFcpPortPropMarshaler pVDFcpPortPropMarshaler = null;

            if (nativeObj == IntPtr.Zero)
            {
                return;
            }

            pVDFcpAdapterProperty = (_VD_FCP_ADAPTER_PROP*)nativeObj.ToPointer();
            pVDFcpPortPropMarshaler = (VDFcpPortPropMarshaler)VDFcpPortPropMarshaler.GetInstance("");
            IntPtr Buffer = new IntPtr(&pVDFcpAdapterProperty->PortPropBuffer);
            pVDFcpPortPropMarshaler.CleanUpNativeData(Buffer);
            Module1.memset(pVDFcpAdapterProperty, 0, 4);
            
        }

        /// <summary>
        /// CleanUpVDDriverPropData reaches this method with an FCP payload address, 4 bytes past a
        /// driver record's start. The header found there is handed to Module1.CleanUp.
        /// </summary>
        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }

            _VD_FCP_ADAPTER_PROP_BUFFER* pVDFcpAdapterPropBuffer = (_VD_FCP_ADAPTER_PROP_BUFFER*)pNativeData.ToPointer();
            Module1.CleanUp(pVDFcpAdapterPropBuffer);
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
        /// The cookie is ignored; the instance is created once and then reused.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new VDFcpAdapterPropMarshaler();
            }
            return marshaler;
        }
    }
    
}
