/*
 * Converts a native _ISCSI_MSFT_DRIVER_PROP block into a managed IscsiMsftDriverProp. It works
 * only from native to managed: the managed-to-native method returns IntPtr.Zero. The native block
 * is read as an initiator record followed directly by an adapter array header.
 * VDIscsiInitiatorMarshaller turns the first part into the initiator, and
 * SDMsftIscsiAdapterMarshaller.MarshalNativeToManagedList turns the second part into the adapter
 * list. Callers reach the class through the shared instance returned by GetInstance.
 */
using System;
using System.Runtime.InteropServices;
namespace SDManagedAdaptor
{
    public partial class IscsiMsftDriverPropMarshaller : ICustomMarshaler
    {
        /// <summary>
        /// Holds the one shared instance, which GetInstance creates on its first call.
        /// </summary>
        private static IscsiMsftDriverPropMarshaller marshaler = null;

        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            // No native form is built for this type, so any managed object marshals to a null
            // pointer.
            IntPtr nativeData = IntPtr.Zero;
            
            return nativeData;
        }
        public unsafe virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SDManagedInterfaces.IscsiMsftDriverProp managedIscsiDriverProp;
            _ISCSI_MSFT_DRIVER_PROP* nativeData;
            object retObj;
            SDMsftIscsiAdapterMarshaller instance = null;
            ICustomMarshaler marshaler = null;

            // A null native pointer gives a null managed object instead of an empty one.
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            nativeData = (_ISCSI_MSFT_DRIVER_PROP*)pNativeData.ToPointer();
            managedIscsiDriverProp = new SDManagedInterfaces.IscsiMsftDriverProp();
            if (managedIscsiDriverProp == null)
            {
                throw new System.Exception("Could not allocate memory");
            }
            // The initiator marshaller is used through ICustomMarshaler. The adapter marshaller is
            // cast to its concrete class because MarshalNativeToManagedList is not an interface
            // member.
            marshaler = VDIscsiInitiatorMarshaller.GetInstance("");
            instance = (SDMsftIscsiAdapterMarshaller)SDMsftIscsiAdapterMarshaller.GetInstance("");
            //Marshal the populated structure to IscsiMsftDriverProp Structure
            IntPtr temp;
            temp = new System.IntPtr((void *)nativeData);
            managedIscsiDriverProp.initiator = (SDManagedInterfaces.VDIscsiInitiator)marshaler.MarshalNativeToManaged(temp);
            // The adapter array header is read at byte offset sizeof(_VD_ISCSI_INITIATOR),
            // directly after the initiator record, so any change in the initiator struct's size
            // moves where the adapters are read.
            temp = new System.IntPtr((byte *)nativeData + sizeof(_VD_ISCSI_INITIATOR));
            managedIscsiDriverProp.adapters = instance.MarshalNativeToManagedList(temp);
            retObj = managedIscsiDriverProp;
            return retObj;
        }
        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            _ISCSI_MSFT_DRIVER_PROP* nativeData;
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }
            //Free IscsiMsftDriverPropt unmanaged structure
            nativeData = (_ISCSI_MSFT_DRIVER_PROP*)pNativeData.ToPointer();
            // The whole block goes to FreeMemory; nothing nested is walked here.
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
                marshaler = new IscsiMsftDriverPropMarshaller();
            }
            return marshaler;
        }
    }
}
