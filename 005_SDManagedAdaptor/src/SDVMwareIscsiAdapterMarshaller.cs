/*
 * Converts between managed SDVMwareIscsiAdapter objects and native _SD_VMWARE_ISCSI_ADAPTER
 * records, singly and as lists. Each native record holds an id, an initiator record embedded
 * inline, and an ipAddress string pointer. Writing maps the initiator name and type directly.
 * Reading delegates the embedded initiator to VDIscsiInitiatorMarshaller. List reading walks an
 * _SD_VMWARE_ISCSI_ADAPTER_ARRAY header (adapt_count plus element pointer) and converts each
 * element with this class's shared instance. List writing produces a bare contiguous array without
 * a header.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using SDManagedInterfaces;
namespace SDManagedAdaptor
{
    public partial class SDVMwareIscsiAdapterMarshaller : ICustomMarshaler
    {        
        /// <summary>
        /// Holds the one shared instance, which GetInstance creates on its first call;
        /// MarshalNativeToManagedList uses it for each element.
        /// </summary>
        private static SDVMwareIscsiAdapterMarshaller marshaler = null;
        /// <summary>
        /// Builds one native adapter record and returns its address, or IntPtr.Zero for null input.
        /// </summary>
        public unsafe virtual IntPtr MarshalManagedToNative(Object managedObj)
        { 
            _SD_VMWARE_ISCSI_ADAPTER * nativeIscsiAdap;
            IntPtr iscsiAdapter;
            SDVMwareIscsiAdapter managedIscsiAdapter = null;

            if (managedObj == null) 
            {
                iscsiAdapter = IntPtr.Zero;
            }
            else
            {  
                managedIscsiAdapter = (SDManagedInterfaces.SDVMwareIscsiAdapter)managedObj;
                nativeIscsiAdap = null;
                nativeIscsiAdap = (_SD_VMWARE_ISCSI_ADAPTER*)CoTaskMemAlloc((uint)sizeof(_SD_VMWARE_ISCSI_ADAPTER));
                // Zeroing means a missing initiator name leaves both the embedded initiator name
                // and type at zero, and a missing ipaddress leaves that pointer null.
                memset((void*)nativeIscsiAdap, 0, (uint)sizeof(_SD_VMWARE_ISCSI_ADAPTER));
                nativeIscsiAdap->id = managedIscsiAdapter.id;
                // initiator itself is read without a null check, so a managed adapter with a null
                // initiator throws NullReferenceException here.
                if (managedIscsiAdapter.initiator.nodeName != null)
                {
                    nativeIscsiAdap->initiator.name = StringMarshaler.ManagedToNativeComString(managedIscsiAdapter.initiator.nodeName);
                    // The type is written only when a node name exists. eInitiatorIName maps to 2,
                    // eInitiatorOther to 4, eInitiatorIQN to 3, and anything else to 0.
                    // VDIscsiInitiatorMarshaller reads these values back the same way, with 0
                    // becoming eInitiatorUnknown.
                    if (managedIscsiAdapter.initiator.iscsiInitiatorType == M_EInitiatorSubType.eInitiatorIName)
                    {
                        nativeIscsiAdap->initiator.type = 2;
                    }
                    else if (managedIscsiAdapter.initiator.iscsiInitiatorType == M_EInitiatorSubType.eInitiatorOther)
                    {
                        nativeIscsiAdap->initiator.type = 4;
                    }
                    else if (managedIscsiAdapter.initiator.iscsiInitiatorType == M_EInitiatorSubType.eInitiatorIQN)
                    {
                        nativeIscsiAdap->initiator.type = 3;
                    }
                    else
                    {
                        nativeIscsiAdap->initiator.type = 0;
                    }
                }
                if (managedIscsiAdapter.ipaddress != null)
                {
                    nativeIscsiAdap->ipAddress = StringMarshaler.ManagedToNativeComString(managedIscsiAdapter.ipaddress);
                }
                iscsiAdapter = (IntPtr)nativeIscsiAdap;
            }
            return iscsiAdapter;
        }
        /// <summary>
        /// Reads one native adapter record into a new managed object, or returns null for a null
        /// pointer.
        /// </summary>
        public unsafe virtual object MarshalNativeToManaged(IntPtr pNativeData)
        { 
            SDVMwareIscsiAdapter managedIscsiAdapt = null;
            _SD_VMWARE_ISCSI_ADAPTER *nativeIscsiAdapt;
            object retObj;
            ICustomMarshaler marshaler = null;

            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            nativeIscsiAdapt = (_SD_VMWARE_ISCSI_ADAPTER *)pNativeData.ToPointer();
            managedIscsiAdapt = new SDVMwareIscsiAdapter();
            if (managedIscsiAdapt == null)
            {
                throw new System.Exception("Could not allocate memory");
            }
            marshaler = VDIscsiInitiatorMarshaller.GetInstance("");
            managedIscsiAdapt.id = nativeIscsiAdapt->id;
            IntPtr temp;
            // The initiator is embedded in the record, not pointed to, so the address of the field
            // itself is handed to the initiator marshaller.
            temp = new System.IntPtr((void*)&(nativeIscsiAdapt->initiator));
            managedIscsiAdapt.initiator = (SDManagedInterfaces.VDIscsiInitiator)marshaler.MarshalNativeToManaged(temp);
            // ipAddress is read as a UTF-16 string; Marshal.PtrToStringUni returns null when the
            // stored pointer is zero.
            managedIscsiAdapt.ipaddress = Marshal.PtrToStringUni(new System.IntPtr((void*)(nativeIscsiAdapt->ipAddress)));
            retObj = managedIscsiAdapt;
            return retObj;
        }
        /// <summary>
        /// Expands an adapter array header into a managed list: a null header gives null, and a
        /// zero adapt_count gives an empty list.
        /// </summary>
        public unsafe virtual List<SDVMwareIscsiAdapter> MarshalNativeToManagedList(IntPtr nativeObj)
        { 
            List<SDVMwareIscsiAdapter> managedIscsiIntiPropList = null;
            _SD_VMWARE_ISCSI_ADAPTER* nativeIscsiMSFTAdapt;
            _SD_VMWARE_ISCSI_ADAPTER_ARRAY* nativeIscsiMsftAdaptArray;			
            SDVMwareIscsiAdapter managedIscsiAdapt;
            UInt32 j;
            managedIscsiAdapt = null;
            if (nativeObj == IntPtr.Zero)
            {
                return null;
            }
            managedIscsiIntiPropList = new List<SDVMwareIscsiAdapter>();
            if (managedIscsiIntiPropList == null)
            {
                throw new System.Exception("Could not allocate memory");
            }
            nativeIscsiMsftAdaptArray =	(_SD_VMWARE_ISCSI_ADAPTER_ARRAY*)nativeObj.ToPointer();
            // The elements are contiguous records reached through the header's pointer, and
            // adapt_count says how many there are.
            nativeIscsiMSFTAdapt = nativeIscsiMsftAdaptArray->iscsiAdapter;
            UInt32 arrayTotalCount = nativeIscsiMsftAdaptArray->adapt_count;
            ICustomMarshaler marshaler = null;
            marshaler = GetInstance("");
            // The loop also stops if the computed element address is zero. For example, a null
            // element pointer at j = 0 ends it at once and yields an empty list.
            for (j = 0; (j < arrayTotalCount) && ((IntPtr)nativeIscsiMSFTAdapt + (int)(j * sizeof(_SD_VMWARE_ISCSI_ADAPTER)) != IntPtr.Zero); j++)
            {
                IntPtr ptr;
                //Convert the unmanaged structure to a Managed object.
                unsafe
                {
                    // Element j is at base + j * sizeof(_SD_VMWARE_ISCSI_ADAPTER).
                    ptr = new System.IntPtr((byte *)nativeIscsiMSFTAdapt + (int)(j * sizeof(_SD_VMWARE_ISCSI_ADAPTER)));
                }
                managedIscsiAdapt = (SDVMwareIscsiAdapter)marshaler.MarshalNativeToManaged(ptr);
                managedIscsiIntiPropList.Add(managedIscsiAdapt);
            }
            return managedIscsiIntiPropList;
        }
        /// <summary>
        /// Treats the pointer as an _SD_VMWARE_ISCSI_ADAPTER_ARRAY header and passes it to
        /// FreeMemory.
        /// </summary>
        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            _SD_VMWARE_ISCSI_ADAPTER_ARRAY *nativeData;
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }
            nativeData = (_SD_VMWARE_ISCSI_ADAPTER_ARRAY*)pNativeData.ToPointer();
            FreeMemory(nativeData);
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

        #region IMarshaler Members
        /// <summary>
        /// Turns a managed adapter list into one contiguous native array filled the same way as
        /// MarshalManagedToNative. No count is stored, so the caller keeps it.
        /// </summary>
        public unsafe virtual IntPtr MarshalManagedListToNative(Object managedObj)
        {
            _SD_VMWARE_ISCSI_ADAPTER* nativeIscsiAdapt;
            SDVMwareIscsiAdapter managedIscsiIntiProp;
            int n;
            List<SDVMwareIscsiAdapter> managedIscsiIntPropList;
            managedIscsiIntiProp = null;
            IntPtr iscsiProp;
            if (managedObj == null) 
            {
                iscsiProp = IntPtr.Zero;
            }
            else
            {  
                managedIscsiIntPropList = (List<SDVMwareIscsiAdapter>)managedObj;
                nativeIscsiAdapt = null;
                // An empty list allocates nothing and returns IntPtr.Zero.
                if (managedIscsiIntPropList.Count > 0)
                {
                    nativeIscsiAdapt = (_SD_VMWARE_ISCSI_ADAPTER*)CoTaskMemAlloc((uint)(managedIscsiIntPropList.Count * sizeof(_SD_VMWARE_ISCSI_ADAPTER)));
                    if (nativeIscsiAdapt == null)
                    {
                        throw new System.Exception("Could not allocate memory");
                    }
                    // The zeroed array keeps skipped names, types and addresses at zero in every
                    // element.
                    memset((void*)nativeIscsiAdapt, 0, (UInt32)(managedIscsiIntPropList.Count * sizeof(_SD_VMWARE_ISCSI_ADAPTER)));
                    n = 0;
                    
                    foreach (SDVMwareIscsiAdapter item in managedIscsiIntPropList)
                    {
                        managedIscsiIntiProp = item;
                        //Copy the integer values
                        (nativeIscsiAdapt + n)->id = managedIscsiIntiProp.id;
                        // As in the single-record path, initiator must be non-null, and the type
                        // code is set only when nodeName is present.
                        if (managedIscsiIntiProp.initiator.nodeName != null)
                        {
                            (nativeIscsiAdapt + n)->initiator.name = StringMarshaler.ManagedToNativeComString(managedIscsiIntiProp.initiator.nodeName);
                            if (managedIscsiIntiProp.initiator.iscsiInitiatorType == M_EInitiatorSubType.eInitiatorIName)
                            {
                                (nativeIscsiAdapt + n)->initiator.type = 2;
                            }
                            else if (managedIscsiIntiProp.initiator.iscsiInitiatorType == M_EInitiatorSubType.eInitiatorOther)
                            {
                                (nativeIscsiAdapt + n)->initiator.type = 4;
                            }
                            else if (managedIscsiIntiProp.initiator.iscsiInitiatorType == M_EInitiatorSubType.eInitiatorIQN)
                            {
                                (nativeIscsiAdapt + n)->initiator.type = 3;
                            }
                            else
                            {
                                (nativeIscsiAdapt + n)->initiator.type = 0;
                            }
                        }
                        if (managedIscsiIntiProp.ipaddress != null)
                        {
                            (nativeIscsiAdapt + n)->ipAddress = StringMarshaler.ManagedToNativeComString(managedIscsiIntiProp.ipaddress);
                        }
                        // n tracks the list position, so item k is written at nativeIscsiAdapt +
                        // k.
                        n++;
                    }
                }
                iscsiProp = (IntPtr)nativeIscsiAdapt;
            }
            return iscsiProp;
        }
        #endregion
		/// <summary>
		/// Creates the instance on the first call and returns that same object afterwards; the
		/// cookie is ignored.
		/// </summary>
		public static ICustomMarshaler GetInstance(string cookie) 
        {
            if (marshaler == null) 
            {
                marshaler = new SDVMwareIscsiAdapterMarshaller();
            }
            return marshaler;
        }

    }
}
