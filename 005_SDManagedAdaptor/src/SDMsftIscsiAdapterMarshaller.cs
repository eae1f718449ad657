/*
 * Converts between managed SDMsftIscsiAdapter objects and native _SD_MSFT_ISCSI_ADAPTER records,
 * both one at a time and as lists. Each native record holds an id, info_specified_flags, name and
 * description string pointers, a portal count and a pointer to a portal array. The portal parts
 * are delegated to IscsiPortalMarshaller in both directions. Reading a list starts from an
 * _SD_MSFT_ISCSI_ADAPTER_ARRAY header (adapt_count plus element pointer) and calls
 * MarshalNativeToManaged once per element. Writing a list produces a bare contiguous element array
 * with no header. The class is reached through its shared instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using SDManagedInterfaces;
namespace SDManagedAdaptor
{
    public partial class SDMsftIscsiAdapterMarshaller : ICustomMarshaler
    {        
        /// <summary>
        /// Holds the one shared instance, which GetInstance creates on its first call;
        /// MarshalNativeToManagedList also uses it for per-element conversion.
        /// </summary>
        private static SDMsftIscsiAdapterMarshaller marshaler = null;
        /// <summary>
        /// Builds one native adapter record from one managed adapter and returns its address, or
        /// IntPtr.Zero for null input.
        /// </summary>
        public unsafe virtual IntPtr MarshalManagedToNative(Object managedObj)
        { 
            SDMsftIscsiAdapter managedIscsiAdapProp;
            _SD_MSFT_ISCSI_ADAPTER * nativeIscsiAdap;
            IntPtr iscsiAdapter;
            IscsiPortalMarshaller iscsiPortalInstance = null;
            if (managedObj == null) 
            {
                iscsiAdapter = IntPtr.Zero;
            }
            else
            {  
                managedIscsiAdapProp = (SDMsftIscsiAdapter)managedObj;
                // The portal marshaller is cast to its concrete class so its list-aware
                // MarshalManagedToNative overload can be reached.
                iscsiPortalInstance = (IscsiPortalMarshaller)IscsiPortalMarshaller.GetInstance("");
                nativeIscsiAdap = null;
                nativeIscsiAdap = (_SD_MSFT_ISCSI_ADAPTER *)CoTaskMemAlloc((uint)sizeof(_SD_MSFT_ISCSI_ADAPTER));
                // Zeroing the record first means every string or portal field skipped below stays
                // a null pointer or a zero count.
                memset((void*)nativeIscsiAdap, 0, (uint)sizeof(_SD_MSFT_ISCSI_ADAPTER));
                if (managedIscsiAdapProp.description != null)
                {
                    // Strings are copied into separate native allocations, and the record stores
                    // only their pointers.
                    nativeIscsiAdap->description = StringMarshaler.ManagedToNativeComString(managedIscsiAdapProp.description);
                }
                nativeIscsiAdap->id = managedIscsiAdapProp.id;
                nativeIscsiAdap->info_specified_flags = managedIscsiAdapProp.info_specified_flags;
                if (managedIscsiAdapProp.name != null)
                {
                    nativeIscsiAdap->name = StringMarshaler.ManagedToNativeComString(managedIscsiAdapProp.name);
                }
                IntPtr portalsInManagedData;
                if (managedIscsiAdapProp.portals != null)
                {
                    // The count comes from the managed list, and the native portal array is built
                    // by IscsiPortalMarshaller. When portals is null, the count stays 0 and the
                    // pointer stays null.
                    nativeIscsiAdap->portals_count_valid = managedIscsiAdapProp.portals.Count;
                    portalsInManagedData = iscsiPortalInstance.MarshalManagedToNative(managedIscsiAdapProp.portals);
                    unsafe
                    {
                        nativeIscsiAdap->portals = ((_ISCSI_MSFT_PORTAL*)portalsInManagedData.ToPointer());
                    }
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
            SDMsftIscsiAdapter managedIscsiAdapt = null;
            _SD_MSFT_ISCSI_ADAPTER *nativeIscsiAdapt;
            object retObj;
            IscsiPortalMarshaller iscsiPortalInstance = null;
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            nativeIscsiAdapt = (_SD_MSFT_ISCSI_ADAPTER *)pNativeData.ToPointer();
            managedIscsiAdapt = new SDMsftIscsiAdapter();
            if (managedIscsiAdapt == null)
            {
                throw new System.Exception("Could not allocate memory");
            }
            iscsiPortalInstance = (IscsiPortalMarshaller)IscsiPortalMarshaller.GetInstance("");

            managedIscsiAdapt.id = nativeIscsiAdapt->id;
            managedIscsiAdapt.info_specified_flags = nativeIscsiAdapt->info_specified_flags;
            // Both strings are read through StringMarshaler as byte strings from the stored
            // pointers.
            managedIscsiAdapt.name = StringMarshaler.NativeToManagedString((byte *)nativeIscsiAdapt->name);
            managedIscsiAdapt.description = StringMarshaler.NativeToManagedString((byte *)nativeIscsiAdapt->description);
            IntPtr temp;
            unsafe
            {
                // The portal marshaller gets the address of portals_count_valid rather than the
                // portals pointer, so it reads starting at the count field. Reordering those
                // fields in _SD_MSFT_ISCSI_ADAPTER changes what it sees.
                temp = new System.IntPtr((void*)&(nativeIscsiAdapt->portals_count_valid));
            }
            List<IscsiPortal> managedPortalData = iscsiPortalInstance.MarshalNativeToManagedList(temp);
            managedIscsiAdapt.portals = managedPortalData;
            retObj = managedIscsiAdapt;
            return retObj;
        }
        /// <summary>
        /// Expands an adapter array header into a managed list: a null header gives null, and a
        /// zero adapt_count gives an empty list.
        /// </summary>
        public unsafe virtual List<SDMsftIscsiAdapter> MarshalNativeToManagedList(IntPtr nativeObj)
        { 
            List<SDMsftIscsiAdapter> managedIscsiIntiPropList = null;
            _SD_MSFT_ISCSI_ADAPTER* nativeIscsiMSFTAdapt;
            _SD_MSFT_ISCSI_ADAPTER_ARRAY* nativeIscsiMsftAdaptArray;			
            SDMsftIscsiAdapter managedIscsiAdapt;
            UInt32 j;
            managedIscsiAdapt = null;
            if (nativeObj == IntPtr.Zero)
            {
                return null;
            }
            managedIscsiIntiPropList = new List<SDMsftIscsiAdapter>();
            if (managedIscsiIntiPropList == null)
            {
                throw new System.Exception("Could not allocate memory");
            }
            nativeIscsiMsftAdaptArray =	(_SD_MSFT_ISCSI_ADAPTER_ARRAY*)nativeObj.ToPointer();
            // The header carries a pointer to the first element plus adapt_count; the elements
            // themselves are contiguous records of sizeof(_SD_MSFT_ISCSI_ADAPTER) bytes.
            nativeIscsiMSFTAdapt = nativeIscsiMsftAdaptArray->iscsiAdapter;
            UInt32 arrayTotalCount = nativeIscsiMsftAdaptArray->adapt_count;
            ICustomMarshaler marshaler = null;
            marshaler = GetInstance("");
            // Besides the count, the loop stops when the computed element address is zero.
            // Example: a null element pointer with j = 0 gives address zero, so the result is an
            // empty list even if adapt_count is nonzero.
            for (j = 0;( j < (arrayTotalCount) ) && ( (IntPtr)nativeIscsiMSFTAdapt + (int)(j * sizeof(_SD_MSFT_ISCSI_ADAPTER) ) != IntPtr.Zero ) ; j++)
            {
                IntPtr ptr;
                //Convert the unmanaged structure to a Managed object.
                unsafe
                {
                    // Element j starts at base + j * sizeof(_SD_MSFT_ISCSI_ADAPTER); for j = 2,
                    // that is two record sizes past the base.
                    ptr = new System.IntPtr((byte *)nativeIscsiMSFTAdapt + (int)(j * sizeof(_SD_MSFT_ISCSI_ADAPTER)));
                }
                managedIscsiAdapt = (SDMsftIscsiAdapter)marshaler.MarshalNativeToManaged(ptr);
                managedIscsiIntiPropList.Add(managedIscsiAdapt);
            }
            return managedIscsiIntiPropList;
        }

        /// <summary>
        /// Treats the pointer as an _SD_MSFT_ISCSI_ADAPTER_ARRAY header and passes it to
        /// FreeMemory.
        /// </summary>
        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            _SD_MSFT_ISCSI_ADAPTER_ARRAY *nativeData;
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }

            nativeData = (_SD_MSFT_ISCSI_ADAPTER_ARRAY*)pNativeData.ToPointer();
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
        /// Turns a managed adapter list into one contiguous native array of records filled like
        /// MarshalManagedToNative does. The count is not stored, so the caller must keep it
        /// alongside the returned pointer.
        /// </summary>
        public unsafe virtual IntPtr MarshalManagedListToNative(Object managedObj)
        {
            _SD_MSFT_ISCSI_ADAPTER* nativeIscsiAdapt;
           
            SDMsftIscsiAdapter managedIscsiIntiProp;
            int n;
            List<SDMsftIscsiAdapter> managedIscsiIntPropList;
            managedIscsiIntiProp = null;
            IntPtr iscsiProp;
            IscsiPortalMarshaller instance = null;
            if (managedObj == null) 
            {
                iscsiProp = IntPtr.Zero;
            }
            else
            {  
                managedIscsiIntPropList = (List<SDMsftIscsiAdapter>)managedObj;
                instance = (IscsiPortalMarshaller)IscsiPortalMarshaller.GetInstance("");
                nativeIscsiAdapt = null;
                // An empty list allocates nothing; the null record pointer left above becomes
                // IntPtr.Zero.
                if (managedIscsiIntPropList.Count > 0)
                {
                    // One allocation holds Count records. It is zeroed before filling so that
                    // absent strings and portals stay null.
                    nativeIscsiAdapt = (_SD_MSFT_ISCSI_ADAPTER*)CoTaskMemAlloc((uint)(managedIscsiIntPropList.Count * sizeof(_SD_MSFT_ISCSI_ADAPTER)));
                    if (nativeIscsiAdapt == null)
                    {
                        throw new System.Exception("Could not allocate memory");
                    }
                    memset((void*)nativeIscsiAdapt, 0, (UInt32)(managedIscsiIntPropList.Count * sizeof(_SD_MSFT_ISCSI_ADAPTER)));
                    n = 0;
                    
                    foreach (SDMsftIscsiAdapter item in managedIscsiIntPropList)
                    {
                        managedIscsiIntiProp = item;
                        //Copy the string values
                        if (managedIscsiIntiProp.description != null)
                        {
                            (nativeIscsiAdapt + n)->description = StringMarshaler.ManagedToNativeComString(managedIscsiIntiProp.description);
                        }
                        //Copy the integer values
                        (nativeIscsiAdapt + n)->id = managedIscsiIntiProp.id;
                        (nativeIscsiAdapt + n)->info_specified_flags = managedIscsiIntiProp.info_specified_flags;
                        if (managedIscsiIntiProp.name != null)
                        {
                            (nativeIscsiAdapt + n)->name = StringMarshaler.ManagedToNativeComString(managedIscsiIntiProp.name);
                        }
                        // Each element's portals get their own native array from
                        // IscsiPortalMarshaller, with the count written next to the pointer.
                        if (managedIscsiIntiProp.portals != null)
                        {
                            System.IntPtr ptr;
                            (nativeIscsiAdapt + n)->portals_count_valid = managedIscsiIntiProp.portals.Count;
                            ptr = instance.MarshalManagedToNative(managedIscsiIntiProp.portals);
                            unsafe
                            {
                                (nativeIscsiAdapt + n)->portals = (_ISCSI_MSFT_PORTAL*)ptr.ToPointer();
                            }
                        }
                        // n is the element index, so the record for the k-th list item is written
                        // at nativeIscsiAdapt + k.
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
                marshaler = new SDMsftIscsiAdapterMarshaller();
            }
            return marshaler;
        }

    }
}
