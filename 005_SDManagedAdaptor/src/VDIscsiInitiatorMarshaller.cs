/*
 * Converts between a managed VDIscsiInitiator and a native _VD_ISCSI_INITIATOR record made of a
 * name string pointer and a numeric type code. The other iSCSI marshallers use it to read
 * initiator records, both standalone and embedded. Writing and reading use the same code table:
 * eInitiatorIName↔2, eInitiatorOther↔4, eInitiatorIQN↔3. Writing turns any other enum value into
 * 0, and reading turns any code outside the table into eInitiatorUnknown.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;
using SDManagedInterfaces;
namespace SDManagedAdaptor
{
    public partial class VDIscsiInitiatorMarshaller : ICustomMarshaler
    {
        /// <summary>
        /// Holds the one shared instance, which GetInstance creates on its first call.
        /// </summary>
        private static VDIscsiInitiatorMarshaller marshaler = null;
        /// <summary>
        /// Allocates and fills one native initiator record, or returns IntPtr.Zero for null input.
        /// </summary>
        public unsafe virtual IntPtr MarshalManagedToNative(Object managedObj)
        { 
            _VD_ISCSI_INITIATOR * nativeIscsiInit;
            IntPtr iscsiInitiator;

            VDIscsiInitiator vDIscsiInit;

            if (managedObj == null) 
            {
                iscsiInitiator = IntPtr.Zero;
            }
            else
            {  
                vDIscsiInit = (VDIscsiInitiator)managedObj;
                nativeIscsiInit = null;
                nativeIscsiInit = (_VD_ISCSI_INITIATOR *)CoTaskMemAlloc((uint)sizeof(_VD_ISCSI_INITIATOR));
                // Zeroing leaves the name pointer null when nodeName is null.
                memset((void*)nativeIscsiInit, 0, (uint)sizeof(_VD_ISCSI_INITIATOR));
                if (vDIscsiInit.nodeName != null)
                {
                    (&nativeIscsiInit->name)[0] = StringMarshaler.ManagedToNativeComString(vDIscsiInit.nodeName);
                }
                // Unlike the VMware adapter marshaller, this sets the type even when no name is
                // present.
                if (vDIscsiInit.iscsiInitiatorType == M_EInitiatorSubType.eInitiatorIName)
                {
                    nativeIscsiInit->type = 2;
                }
                else if (vDIscsiInit.iscsiInitiatorType == M_EInitiatorSubType.eInitiatorOther)
                {
                    nativeIscsiInit->type = 4;
                }
                else if (vDIscsiInit.iscsiInitiatorType == M_EInitiatorSubType.eInitiatorIQN)
                {
                    nativeIscsiInit->type = 3;
                }
                else
                {
                    nativeIscsiInit->type = 0;
                }
                iscsiInitiator = (IntPtr)nativeIscsiInit;
            }
            return iscsiInitiator;
        }
        /// <summary>
        /// Reads a native initiator record. It also works on records embedded in larger structs, as
        /// long as the pointer is the embedded field's address.
        /// </summary>
        public unsafe virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            VDIscsiInitiator vDIscsiInit = null;
            _VD_ISCSI_INITIATOR* iscsiInit;
            object retObj;
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            iscsiInit = (_VD_ISCSI_INITIATOR*)pNativeData.ToPointer();
            vDIscsiInit = new VDIscsiInitiator();
            if (vDIscsiInit == null)
            {
                throw new System.Exception("Could not allocate memory");
            }
            // The name pointer is read through StringMarshaler as a byte string.
            vDIscsiInit.nodeName = StringMarshaler.NativeToManagedString((byte *)(&iscsiInit->name)[0]);
            // Example: a stored code of 3 becomes eInitiatorIQN, while a code of 0 or 7 becomes
            // eInitiatorUnknown.
            if (iscsiInit->type == 2)
            {
                vDIscsiInit.iscsiInitiatorType = M_EInitiatorSubType.eInitiatorIName;
            }
            else if (iscsiInit->type == 4)
            {
                vDIscsiInit.iscsiInitiatorType = M_EInitiatorSubType.eInitiatorOther;
            }
            else if (iscsiInit->type == 3)
            {
                vDIscsiInit.iscsiInitiatorType = M_EInitiatorSubType.eInitiatorIQN;
            }
            else
            {
                vDIscsiInit.iscsiInitiatorType = M_EInitiatorSubType.eInitiatorUnknown;
            }
            retObj = vDIscsiInit;

            return retObj;
        }
        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            _VD_ISCSI_INITIATOR* iscsiInit;
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }
            // The record is passed to FreeMemory.
            iscsiInit = (_VD_ISCSI_INITIATOR*)pNativeData.ToPointer();
            FreeMemory(iscsiInit);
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
                marshaler = new VDIscsiInitiatorMarshaller();
            }
            return marshaler;
        }
    }
}
