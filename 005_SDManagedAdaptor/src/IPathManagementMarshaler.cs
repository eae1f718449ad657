/*
 * Converts native path information for a virtual disk into managed VDPathInfo objects, one per
 * initiator path. MarshalNativeToManagedList reads the _VD_PATH_INFO_ARRAY, computes each
 * element's address and passes it to the shared instance's MarshalNativeToManaged. That method
 * fills either FC or iSCSI details, depending on the initiator type, and then the SCSI address.
 * CleanUpNativeData releases the array through Module1.CleanUp; the per-element cleanup and the
 * managed-to-native conversion do no work.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;
using System.Collections.Generic;

namespace SDManagedAdaptor
{
    public class IPathManagementMarshaler : ICustomMarshaler
    {
        private static IPathManagementMarshaler marshaler = null;
        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            
            IntPtr iNative =IntPtr.Zero;
            return iNative;

        }
        /// <summary>
        /// Returns null for a zero pointer; otherwise returns a new VDPathInfo whose populated
        /// sub-object depends on lInitiatorType.
        /// </summary>
        public unsafe virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            VDPathInfo obj = null;
            _VD_PATH_INFO* native;
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            native = (_VD_PATH_INFO*)pNativeData.ToPointer();

            obj = new VDPathInfo();
            if (obj == null)
            {
                throw new Exception("Could not allocate memory");
            }

            // Type 0 fills only FCPPathInfo, from the WWN, and type 1 fills only iSCSIPathInfo.
            // Any other value fills neither, and initiatorType is not assigned here.
            if (native->lInitiatorType == 0)
            {
                 obj.initiatorType = M_EInitiatorType.M_EIT_FCP_INITIATOR ;
                 obj.FCPPathInfo = new VDFCPPathInfo();
                 obj.FCPPathInfo.initiatorPortName = StringMarshaler.NativeToManagedStringWWN(native->wwn);
            }
            else if (native->lInitiatorType == 1)
            {
                 obj.initiatorType = M_EInitiatorType.M_EIT_ISCSI_INITIATOR;
                 obj.iSCSIPathInfo = new VDISCSIPathInfo();
                 obj.iSCSIPathInfo.initiatorName = StringMarshaler.NativeToManagedString(native->lpszInitiatorName);
                 obj.iSCSIPathInfo.hba_id = (uint)native->dwHBAId;
                 obj.iSCSIPathInfo.hba_description = StringMarshaler.NativeToManagedString(native->lpszHBADescription);
                 obj.iSCSIPathInfo.targetName = StringMarshaler.NativeToManagedString(native->lpszTargetName);
                 obj.iSCSIPathInfo.portal_id = (uint)native->dwPortalId;
                 // The target address is kept both as the numeric dwTargetIpAddress and as the
                 // string lpszTargetIPAddress, and both are copied.
                 obj.iSCSIPathInfo.target_ip_address = (uint)native->dwTargetIpAddress;
                 obj.iSCSIPathInfo.target_ip_port = (uint)native->dwTargetIpPort;
                 obj.iSCSIPathInfo.strTargetIPAddress = StringMarshaler.NativeToManagedString(native->lpszTargetIPAddress);
            }
            // The SCSI address is filled for every initiator type, including values that match
            // neither branch above.
            obj.SCSIAddress = new VDSCSIAddress();
            obj.SCSIAddress.bus = native->ucBus;
            obj.SCSIAddress.port = native->ucPort;
            obj.SCSIAddress.target = native->ucTargetID;
            obj.SCSIAddress.lun = native->ucLun;
            return obj;
        }

        public unsafe virtual List<VDPathInfo> MarshalNativeToManagedList(IntPtr pNativeData)
        {
            uint i;
            List<VDPathInfo> listObj = null;
            VDPathInfo obj = null;
            _VD_PATH_INFO_ARRAY* native;


            // The cast happens before the null test, so a zero input returns null instead of an
            // empty list.
            native = (_VD_PATH_INFO_ARRAY*)pNativeData.ToPointer();

            ICustomMarshaler marshaler;
            marshaler = IPathManagementMarshaler.GetInstance(""); 

            if (native == null)
            {
                return null;
            }
            listObj = new List<VDPathInfo>();
            if (listObj == null)
            {
                throw new Exception("Could not allocate memory");
            }

            i = 0;
            while (i < native->A_SIZE)
            {
                // Element i lies i * sizeof(_VD_PATH_INFO) bytes past initiator_path_info; an
                // A_SIZE of 0 yields an empty list.
                IntPtr ptrInitiator = new IntPtr(native->initiator_path_info + (i * sizeof(_VD_PATH_INFO)));

                obj = (VDPathInfo)marshaler.MarshalNativeToManaged(ptrInitiator);

                listObj.Add(obj);
                i++;
            }
            return listObj;
        }

        /// <summary>
        /// Takes the array pointer, not an element pointer, and passes it to Module1.CleanUp.
        /// </summary>
        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }
            _VD_PATH_INFO_ARRAY* pTempStruct = (_VD_PATH_INFO_ARRAY*)pNativeData.ToPointer();
            Module1.CleanUp(pTempStruct);
        }
        public virtual void CleanUpManagedData(object ManagedObj)
        {

        }
        public virtual int GetNativeDataSize()
        {
            int iData;
            iData = -1;
            return iData;
        }
        /// <summary>
        /// Has an empty body; elements are not freed individually here.
        /// </summary>
        public virtual void CleanUpVDPathInfoElement(IntPtr nativeObj)
        {

        }

        /// <summary>
        /// Creates the shared instance on the first call; the cookie argument is ignored.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new IPathManagementMarshaler();
            }
            return marshaler;
        }

    }
}
