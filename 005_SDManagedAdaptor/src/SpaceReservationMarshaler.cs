/*
 * Moves space-reservation monitoring settings between managed SpaceReservationSettings and native
 * memory in both directions. MarshalManagedToNative builds a bare CoTaskMem array of
 * _SPACE_RES_MON_SETTINGS_ENTRY and records its entry count in entryCounts, keyed by the array
 * address, because the array itself carries no length. CleanUpNativeData later looks that count up
 * to free each entry's strings before freeing the block. The native-to-managed direction instead
 * reads a _SPACE_RES_MON_SETTINGS header, copying its polling period and letting
 * MarshalNativeToManagedList convert the wEntriesListed entries behind pSpaceLimitArr.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;
using System.Collections.Generic;

namespace SDManagedAdaptor
{
    public class SpaceReservationMarshaler : ICustomMarshaler
    {
        private static SpaceReservationMarshaler marshaler = null;
        /// <summary>
        /// All callers of the static singleton share this dictionary, so every read and write
        /// happens under a lock on it; each key is removed when its array is cleaned up.
        /// </summary>
        private static Dictionary<IntPtr, int> entryCounts = new Dictionary<IntPtr, int>();
        public unsafe virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            _SPACE_RES_MON_SETTINGS_ENTRY* native = null;
            SpaceReservationSettings managedObj1;
            int i;
            if (managedObj == null)
            {
                return IntPtr.Zero;
            }
            managedObj1 = (SpaceReservationSettings)managedObj;

            // A null entry list returns IntPtr.Zero and records nothing. For example, 3 entries
            // allocate 3 * sizeof(_SPACE_RES_MON_SETTINGS_ENTRY) zeroed bytes and store 3 under
            // the returned address.
            if (managedObj1.pEntries != null)
            {
                native = (_SPACE_RES_MON_SETTINGS_ENTRY*)Module1.CoTaskMemAlloc((uint)(managedObj1.pEntries.Count * sizeof(_SPACE_RES_MON_SETTINGS_ENTRY)));
                Module1.memset(native, 0, (uint)(managedObj1.pEntries.Count * sizeof(_SPACE_RES_MON_SETTINGS_ENTRY)));
                i = 0;
                while (i < managedObj1.pEntries.Count)
                {
                    native[i].filerName = StringMarshaler.ManagedToNativeComString(managedObj1.pEntries[i].filerName);
                    native[i].volumeName = StringMarshaler.ManagedToNativeComString(managedObj1.pEntries[i].volumeName);
                    native[i].trigger_if_no_space_for_snapshot = managedObj1.pEntries[i].trigger_if_no_space_for_snapshot;
                    // The rate-of-change threshold is cast to long and the percentage to uint on
                    // the way in; the reverse casts are applied when reading native data.
                    native[i].threshold_for_rateofchange_active_vs_recentsnapshot_bytes = (long)(managedObj1.pEntries[i].threshold_for_rateofchange_active_vs_recentsnapshot_bytes);
                    native[i].threshold_for_reserve_available_percent = (uint)(managedObj1.pEntries[i].threshold_for_reserve_available_percent);
                    i++;
                }
                // Only a non-null array address is recorded as a key.
                if (native != null)
                {
                    lock (entryCounts)
                    {
                        entryCounts[(IntPtr)native] = managedObj1.pEntries.Count;
                    }
                }
            }
            return (IntPtr)native;
        }

        /// <summary>
        /// Returns null for a zero pointer; otherwise fills polling_period_in_minutes and pEntries
        /// from the native settings header.
        /// </summary>
        public unsafe virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            SpaceReservationSettings managed = null;
            _SPACE_RES_MON_SETTINGS* _space_res_mon_settings_;
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }
            
            _space_res_mon_settings_ = (_SPACE_RES_MON_SETTINGS*)pNativeData.ToPointer();
            managed = new SpaceReservationSettings();
            if (managed == null)
            {
                throw new Exception("Could not allocate memory");
            }

            // The shared instance supplies the list conversion for the entries.
            SpaceReservationMarshaler marshaler = (SpaceReservationMarshaler)GetInstance("");

            managed.polling_period_in_minutes = _space_res_mon_settings_->polling_period_in_minutes;
            // Passes on the header address, not the entry array; the list method reads
            // pSpaceLimitArr and wEntriesListed from it itself.
            IntPtr nativePtr = new IntPtr(_space_res_mon_settings_);
            managed.pEntries = marshaler.MarshalNativeToManagedList(nativePtr);
            return managed;
        }
        public unsafe virtual List<SpaceReservationSettingsEntry> MarshalNativeToManagedList(IntPtr nativeObj)
        {
            uint i;
            List<SpaceReservationSettingsEntry> listObj = null;
            SpaceReservationSettingsEntry obj = null;
            _SPACE_RES_MON_SETTINGS_ENTRY* native;
            bool result;
            if (nativeObj == IntPtr.Zero)
            {
                return null;
            }
            listObj = new List<SpaceReservationSettingsEntry>();
            if (listObj == null)
            {
                throw new Exception("Could not allocate memory");
            }
            _SPACE_RES_MON_SETTINGS* native1=(_SPACE_RES_MON_SETTINGS*)nativeObj.ToPointer();
            native = native1->pSpaceLimitArr;
            i = 0;
            // Loops over wEntriesListed entries; a count of 0 gives an empty list, and a zero
            // input pointer has already returned null before this point.
            while (i < native1->wEntriesListed && native + i != null)
            {
                obj = new SpaceReservationSettingsEntry();
                obj.filerName = StringMarshaler.NativeToManagedString(native[i].filerName);
                obj.volumeName = StringMarshaler.NativeToManagedString(native[i].volumeName);
                if (native[i].trigger_if_no_space_for_snapshot)
                { 
                    result = true;
                }
                else
                {
                    result = false;
                }
                obj.trigger_if_no_space_for_snapshot = result;
                obj.threshold_for_reserve_available_percent = (uint)native[i].threshold_for_reserve_available_percent;
                obj.threshold_for_rateofchange_active_vs_recentsnapshot_bytes = (ulong)native[i].threshold_for_rateofchange_active_vs_recentsnapshot_bytes;
                listObj.Add(obj);
                i++;
            }
            return listObj;
        }

        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
               return;
            }
            _SPACE_RES_MON_SETTINGS_ENTRY* pEntries = (_SPACE_RES_MON_SETTINGS_ENTRY*)pNativeData.ToPointer();
            // The entry array built by MarshalManagedToNative is released entry by entry, then
            // the array block itself.
            int count = 0;
            // If the address was never recorded, or was already cleaned up, count stays 0 and no
            // entry strings are freed. Removing the key means a second cleanup of the same address
            // finds no entries to free.
            lock (entryCounts)
            {
                if (entryCounts.TryGetValue(pNativeData, out count))
                {
                    entryCounts.Remove(pNativeData);
                }
            }
            // Each pointer step moves one whole entry, so j = 2 addresses the third entry.
            for (int j = 0; j < count; j++)
            {
                CleanUpSpaceReservationSettingsEntry(new IntPtr(pEntries + j));
            }
            Marshal.FreeCoTaskMem(pNativeData);
        }
        public virtual void CleanUpManagedData(object ManagedObj)
        {

        }
        /// <summary>
        /// Frees filerName and volumeName when set and writes 0 back, so cleaning an entry twice
        /// does not free the strings again.
        /// </summary>
        public unsafe virtual void CleanUpSpaceReservationSettingsEntry(IntPtr nativeObj)
        {
            if (nativeObj == IntPtr.Zero)
            {
                return;
            }
            _SPACE_RES_MON_SETTINGS_ENTRY* front = (_SPACE_RES_MON_SETTINGS_ENTRY*)nativeObj.ToPointer();
            if (front->filerName != 0)
            {
                if (front->filerName != 0)
                {
                    Module1.CoTaskMemFree(front->filerName);
                    front->filerName = 0;
                }
                front->filerName = 0;
            }
            if (front->volumeName != 0)
            {
                if (front->volumeName != 0)
                {
                    Module1.CoTaskMemFree(front->volumeName);
                    front->volumeName = 0;
                }
                front->volumeName = 0;
            }
            Module1.memset(front, 0, 4U);
        }

        public virtual int GetNativeDataSize()
        {
            int iData;
            iData = -1;
            return iData;
        }

        /// <summary>
        /// Creates the shared instance on first use; the cookie is ignored.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new SpaceReservationMarshaler();
            }
            return marshaler;
        }

	}
}
