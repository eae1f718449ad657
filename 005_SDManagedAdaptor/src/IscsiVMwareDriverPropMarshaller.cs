/*
 * Converts a native _ISCSI_VMWARE_DRIVER_PROP block into a managed IscsiVMwareDriverProp whose
 * only filled member is the adapter list. The native block is treated as starting with a VMware
 * adapter array header, which SDVMwareIscsiAdapterMarshaller.MarshalNativeToManagedList expands.
 * The reverse direction returns IntPtr.Zero. Callers use the shared instance from GetInstance.
 */
using System;
using System.Runtime.InteropServices;
namespace SDManagedAdaptor
{
    public partial class IscsiVMwareDriverPropMarshaller : ICustomMarshaler
    {
        /// <summary>
        /// Holds the one shared instance, which GetInstance creates on its first call.
        /// </summary>
        private static IscsiVMwareDriverPropMarshaller marshaler = null;

        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            // There is no managed-to-native conversion, so the result is always a null pointer.
            IntPtr nativeData = IntPtr.Zero;
            
            return nativeData;
        }
        public unsafe virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.IscsiVMwareDriverProp managedIscsiVMwareDriverProp;
            _ISCSI_VMWARE_DRIVER_PROP* nativeData;
            object retObj;
            SDVMwareIscsiAdapterMarshaller instance = null;

            // A null native pointer gives null, not an object with an empty adapter list.
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            nativeData = (_ISCSI_VMWARE_DRIVER_PROP*)pNativeData.ToPointer();
            managedIscsiVMwareDriverProp = new SDManagedInterfaces.IscsiVMwareDriverProp();
            if (managedIscsiVMwareDriverProp == null)
            {
                throw new System.Exception("Could not allocate memory");
            }
            // The cast to the concrete class is needed because MarshalNativeToManagedList is not
            // part of ICustomMarshaler.
            instance = (SDVMwareIscsiAdapterMarshaller)SDVMwareIscsiAdapterMarshaller.GetInstance("");
            //Marshal the populated structure to IscsiVMwareDriverProp Structure
            IntPtr temp;
            // The adapter array header sits at offset 0 of the native block, so the same address
            // is passed on unchanged.
            temp = new System.IntPtr((void *)nativeData);
            managedIscsiVMwareDriverProp.adapters = instance.MarshalNativeToManagedList(temp);
            retObj = managedIscsiVMwareDriverProp;
            return retObj;
        }
        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            _ISCSI_VMWARE_DRIVER_PROP* nativeData;
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }
            //Free IscsiVMwareDriverPropt unmanaged structure
            nativeData = (_ISCSI_VMWARE_DRIVER_PROP*)pNativeData.ToPointer();
            // The block is handed to FreeMemory as a whole.
            FreeMemory(nativeData);
        }
        public virtual void CleanUpManagedData(object ManagedObj)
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
                marshaler = new IscsiVMwareDriverPropMarshaller();
            }
            return marshaler;
        }
    }
}
