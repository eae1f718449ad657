/*
 * Turns the native per-volume SnapMirror status, Storage_Volume_SnapMirror_Status, into the
 * managed StorageSystemVolumeSnapMirrorStatus. It only works from native to managed:
 * MarshalManagedToNative returns IntPtr.Zero for every input. Each conversion reads the storage
 * system and volume names and the SnapMirror flag. When the flag is set, it hands the embedded
 * smStatus list to SnapMirrorStatusMarshaler.MarshalNativeToManagedList.
 * MarshalNativeToManagedList walks a NativeSnapMirrorStatusList, so data flows from volume list to
 * volume status to relationship status to relationship.
 */
using System;
using System.Runtime.InteropServices;
using SDAPIWCFInterfaces;
using SDManagedInterfaces;


namespace SDManagedAdaptor
{
	public class StorageSystemVolumeSnapMirrorStatusMarshaler : ICustomMarshaler
	{
		/// <summary>
		/// Holds the single instance that GetInstance creates on its first call and returns on
		/// every later call.
		/// </summary>
		static StorageSystemVolumeSnapMirrorStatusMarshaler marshaler = null;
		public virtual IntPtr MarshalManagedToNative(Object managedObj)
		{
			IntPtr ptr = IntPtr.Zero;
			return ptr;
		}

		public virtual unsafe Object MarshalNativeToManaged(IntPtr pNativeData)
		{
			unsafe
			{
				StorageSystemVolumeSnapMirrorStatus mStorageVolumeStatus = null;
				Storage_Volume_SnapMirror_Status *pStorageVolumeStatus;
				SnapMirrorStatusMarshaler snapMirrorStatusMarshaler = null;

				LogUtility.WriteLog("StorageSystemVolumeSnapMirrorStatusMarshaler::MarshalNativeToManaged entered");
				if (pNativeData == IntPtr.Zero)
					return null;


				LogUtility.WriteLog("StorageSystemVolumeSnapMirrorStatusMarshaler::MarshalNativeToManaged debug 1");
				pStorageVolumeStatus = (Storage_Volume_SnapMirror_Status *)pNativeData.ToPointer();
				LogUtility.WriteLog("StorageSystemVolumeSnapMirrorStatusMarshaler::MarshalNativeToManaged debug 2");
					mStorageVolumeStatus = new StorageSystemVolumeSnapMirrorStatus();

				if (mStorageVolumeStatus ==  null)
						throw new Exception("Could not allocate memory");

				mStorageVolumeStatus.StorageVolume = new StorageVolume();

				mStorageVolumeStatus.StorageVolume.StorageSystemName = StringMarshaler.NativeToManagedString(pStorageVolumeStatus->szStorageSystemName.c_str());
				LogUtility.WriteLog("StorageSystemVolumeSnapMirrorStatusMarshaler::MarshalNativeToManaged debug 3, filer=" + mStorageVolumeStatus.StorageVolume.StorageSystemName);
				mStorageVolumeStatus.StorageVolume.StorageVolumeName = StringMarshaler.NativeToManagedString(pStorageVolumeStatus->szStorageVolumeName.c_str());
				LogUtility.WriteLog("StorageSystemVolumeSnapMirrorStatusMarshaler::MarshalNativeToManaged debug 4, vol=" + mStorageVolumeStatus.StorageVolume.StorageVolumeName);
				// Any non-zero flag byte counts as on; for example, 1 or 5 both give true, and
				// only 0 gives false.
				mStorageVolumeStatus.bSnapMirrorOn = (pStorageVolumeStatus->bSnapMirrorOn != 0);
				LogUtility.WriteLog("StorageSystemVolumeSnapMirrorStatusMarshaler::MarshalNativeToManaged debug 5, bSnapMirOn=" + mStorageVolumeStatus.bSnapMirrorOn);

				// When the flag is off, no status list is read and SnapMirrorRelationshipStatus is
				// null rather than an empty array, so callers must check for null.
				if (mStorageVolumeStatus.bSnapMirrorOn)
				{
					snapMirrorStatusMarshaler = (SnapMirrorStatusMarshaler)SnapMirrorStatusMarshaler.GetInstance();

					LogUtility.WriteLog("StorageSystemVolumeSnapMirrorStatusMarshaler::MarshalNativeToManaged debug 6");
					// smStatus is a list stored inside the volume status, so its address is taken
					// here. That address stays valid only while the native volume status does.
					IntPtr item = new IntPtr((void *)&pStorageVolumeStatus->smStatus);
					mStorageVolumeStatus.SnapMirrorRelationshipStatus = (SnapMirrorRelationshipStatus[])snapMirrorStatusMarshaler.MarshalNativeToManagedList(item);
					LogUtility.WriteLog("StorageSystemVolumeSnapMirrorStatusMarshaler::MarshalNativeToManaged debug 7");
				}
				else
				{
					mStorageVolumeStatus.SnapMirrorRelationshipStatus = null;
				}


				return mStorageVolumeStatus;
			}
		}

		public virtual unsafe object MarshalNativeToManagedList(IntPtr pNativeData)
		{
			unsafe
			{
				uint n;
				NativeSnapMirrorStatusList *pvStorageVolumeStatus;
				StorageSystemVolumeSnapMirrorStatus [] mStorageVolumeStatusList = null;
				StorageSystemVolumeSnapMirrorStatus mStorageVolumeStatus = null;
				ICustomMarshaler storageSnapMirrorStatusMarshaler =null;

				if (pNativeData == IntPtr.Zero)
					return null;

				pvStorageVolumeStatus = (NativeSnapMirrorStatusList *)pNativeData.ToPointer();

				// Returns null for IntPtr.Zero, otherwise one converted volume status per list
				// element in list order, with an empty array for an empty list.
				mStorageVolumeStatusList = new StorageSystemVolumeSnapMirrorStatus[pvStorageVolumeStatus->size()];
				if (mStorageVolumeStatusList ==  null)
					throw new Exception("Could not allocate memory");

				storageSnapMirrorStatusMarshaler = GetInstance();
				// Reading the slot as void** yields the same element pointer that the other list
				// methods read as IntPtr; size() is re-read on every loop test.
				for (n = 0; n < pvStorageVolumeStatus->size(); n ++)
				{
					// Not checking for null.
					IntPtr item = new IntPtr(*((void **)pvStorageVolumeStatus->at(n)));
					mStorageVolumeStatus = (StorageSystemVolumeSnapMirrorStatus ) storageSnapMirrorStatusMarshaler.MarshalNativeToManaged(item);
					mStorageVolumeStatusList[n] = mStorageVolumeStatus;
				}

				return mStorageVolumeStatusList;
			} //end unsafe
		}

		public virtual void CleanUpNativeData(IntPtr pNativeData)
		{
			// nothing to do -- this data is not allocated by managed code.
		}
		public virtual void CleanUpManagedData(Object ManagedObj)
		{
			// nothing to do
		}
		public virtual int GetNativeDataSize()
		{
			// Under the ICustomMarshaler contract, -1 reports that the native data is not a
			// fixed-size value type.
			int n = -1; // this is not a value type
			return n;
		}

		/// <summary>
		/// The list method uses this shared instance for each element instead of creating a new
		/// marshaler.
		/// </summary>
		public static ICustomMarshaler GetInstance()
		{
			// We only need one marshaler because it can be reused between
			// multiple parameters and fields. For simplicity, we make the
			// GetInstance method use a singleton pattern
			if (marshaler == null)
			{
				marshaler = new StorageSystemVolumeSnapMirrorStatusMarshaler();
			}
			return marshaler;
		}
	}
}
