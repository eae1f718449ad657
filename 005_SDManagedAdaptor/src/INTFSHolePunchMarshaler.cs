/*
 * Converts native hole-punch data into managed objects: per-drive hole-punch status records, a
 * list of them read from a _tagHolePunchInfoArray, and virtual-disk space statistics.
 * MarshalNativeToManagedList steps through the array's A_SIZE entries and hands each address to
 * the shared instance's MarshalNativeToManaged. That method copies strings through
 * StringMarshaler, turns integer flags into bools and maps the numeric status to
 * M_EHolePunchStatus. MarshalNativeToManagedVDStatistics is a separate entry point that the list
 * path does not use. CleanUpNativeData frees the whole array through Module1, and the
 * managed-to-native direction returns IntPtr.Zero.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;
using System.Collections.Generic;

namespace SDManagedAdaptor
{
    public class INTFSHolePunchMarshaler : ICustomMarshaler
    {
        private static INTFSHolePunchMarshaler marshaler = null;
        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            IntPtr iNative = IntPtr.Zero;
            return iNative;
        }
        /// <summary>
        /// Returns null for a zero pointer; otherwise builds one M_HolePunchDriveInfo from a
        /// _tagHolePunchDriveInfo.
        /// </summary>
        public unsafe virtual object MarshalNativeToManaged(IntPtr pNativeData)
        { 
            M_HolePunchDriveInfo managed = null;
            bool result;
            _tagHolePunchDriveInfo* native;
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            native = (_tagHolePunchDriveInfo*)pNativeData.ToPointer();
            managed = new M_HolePunchDriveInfo();
            if (managed == null)
            {
                throw new Exception("Could not allocate memory");
            }
            managed.lpszVLD = StringMarshaler.NativeToManagedString(native->lpszVLD);
            managed.lpszVolumeName = StringMarshaler.NativeToManagedString(native->lpszVolumeName);
            managed.lpszSerialNumber = StringMarshaler.NativeToManagedString(native->lpszSerialNumber);

            // Any nonzero native flag counts as true, so 1 and 255 both give true.
            if (native->bTimedOperation != 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            managed.bTimedOperation = result;
            managed.nPercentageCompleted = native->nPercentageCompleted;
            managed.dwTimeLeft = (uint)native->dwTimeLeft;
            managed.dwTotTime = (uint)native->dwTotTime;
            // Maps status codes 0 through 6 one to one onto the enum; for example, 4 becomes
            // M_EHPS_COMPLETED. Any other code matches no branch, and this method leaves
            // ePunchStatus unassigned.
            if (native->ePunchStatus == 0)
            {
                managed.ePunchStatus =  M_EHolePunchStatus.M_EHPS_NOT_STARTED;
            }
            else if (native->ePunchStatus == 1)
            {
                managed.ePunchStatus = M_EHolePunchStatus.M_EHPS_IN_INITIAL_PHRASE;
            }
            else if (native->ePunchStatus == 2)
            {
                managed.ePunchStatus = M_EHolePunchStatus.M_EHPS_DISCLAIMED;
            }
            else if (native->ePunchStatus == 3)
            {
                managed.ePunchStatus = M_EHolePunchStatus.M_EHPS_FAILED;
            }
            else if (native->ePunchStatus == 4)
            {
                managed.ePunchStatus = M_EHolePunchStatus.M_EHPS_COMPLETED;
            }
            else if (native->ePunchStatus == 5)
            {
                managed.ePunchStatus = M_EHolePunchStatus.M_EHPS_UNSPECIFIED;
            }
            else if (native->ePunchStatus == 6)
            {
                managed.ePunchStatus = M_EHolePunchStatus.M_EHPS_DISCLAIMING;
            }
            return managed;
        }
        /// <summary>
        /// Converts a _tagVDStatistics into M_VDStatistics with the same null and allocation checks
        /// as the drive-info path. Sizes are widened to ulong and sector fields to uint.
        /// </summary>
        public unsafe virtual object MarshalNativeToManagedVDStatistics(IntPtr pNativeData)
        {
            M_VDStatistics managed = null;
            _tagVDStatistics* native;
            bool result;
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            native = (_tagVDStatistics*)pNativeData.ToPointer();
            managed = new M_VDStatistics();
            if (managed == null)
            {
                throw new Exception("Could not allocate memory");
            }
            managed.lpszUNCDiskPath = StringMarshaler.NativeToManagedString(native->lpszUNCDiskPath);
            managed.nOccupiedSizeonHost = (ulong)native->nOccupiedSizeonHost;
            managed.nOccupiedSizeonFiler = (ulong)native->nOccupiedSizeonFiler;
            managed.uiTotalLUNSizeonHost = (ulong)native->uiTotalLUNSizeonHost;
            managed.uiTotalLUNSizeonFiler = (ulong)native->uiTotalLUNSizeonFiler;
            managed.dwBytesPerSector = (uint)native->dwBytesPerSector;
            managed.dwSectorsPerCluster = (uint)native->dwSectorsPerCluster;
            managed.nStartOffsetSectors = (ulong)native->nStartOffsetSectors;
            managed.dwdifference = (ulong)native->dwdifference;
            // As with bTimedOperation, any nonzero bIsRequired becomes true.
            if (native->bIsRequired != 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            managed.bIsRequired = result;
            return managed;
        }

        /// <summary>
        /// Expects a pointer to the whole _tagHolePunchInfoArray, not to a single drive-info entry,
        /// and leaves the freeing to Module1.CleanUpHolePunchInfoArray.
        /// </summary>
        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return;
            }
            _tagHolePunchInfoArray* pTempStruct = (_tagHolePunchInfoArray*)pNativeData.ToPointer();
            Module1.CleanUpHolePunchInfoArray(pTempStruct);
        }
        public virtual void CleanUpManagedData(object ManagedObj)
        {

        }
        /// <summary>
        /// Reports -1 instead of a byte size.
        /// </summary>
        public virtual int GetNativeDataSize()
        {
            int iData;
            iData = -1;
            return iData;
        }
        public unsafe virtual List<M_HolePunchDriveInfo> MarshalNativeToManagedList(IntPtr pNativeData)
        {
            uint i;
            List<M_HolePunchDriveInfo> listObj = null;
            M_HolePunchDriveInfo obj = null;
            _tagHolePunchInfoArray* native;
            // The cast happens before the null test, so a zero input pointer returns null rather
            // than an empty list.
            native = (_tagHolePunchInfoArray*)pNativeData.ToPointer();
            ICustomMarshaler marshaler;
            marshaler = INTFSHolePunchMarshaler.GetInstance("");
            if (native == null)
            {
                return null;
            }
            listObj = new List<M_HolePunchDriveInfo>();
            if (listObj == null)
            {
                throw new Exception("Could not allocate memory");
            }
            i = 0;
            // A_SIZE bounds the loop; a value of 0 gives an empty list.
            while (i < native->A_SIZE)
            {
                // Element i is at arr plus i * sizeof(_tagHolePunchDriveInfo); for i = 1 that is
                // one element size past the start.
                IntPtr ptrItem = new IntPtr(native->arr + (i * sizeof(_tagHolePunchDriveInfo)));
                
                obj = (M_HolePunchDriveInfo)marshaler.MarshalNativeToManaged(ptrItem);
                
                listObj.Add(obj);
                i++;
            }
            return listObj;
        }
        /// <summary>
        /// Lazily creates one shared instance, which the list method also uses; the cookie is not
        /// read.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new INTFSHolePunchMarshaler();
            }
            return marshaler;
        }
	}
}
