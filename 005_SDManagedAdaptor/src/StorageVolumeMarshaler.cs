using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;

using SDAPIWCFInterfaces;


namespace SDManagedAdaptor
{
	public class StorageVolumeMarshaler : ICustomMarshaler
	{
		static StorageVolumeMarshaler marshaler = null;
		public virtual unsafe IntPtr MarshalManagedToNative(Object managedObj)
		{
			unsafe
			{
				ushort *pChar;
				Storage_Volume *pStorageVolume;
				StorageVolume mStorageVolume = null;

				if (managedObj == null)
					return IntPtr.Zero;

				mStorageVolume = (StorageVolume) managedObj;
				// The block is allocated with CoTaskMemAlloc, so whoever frees it must use
				// CoTaskMemFree, as CleanUpNativeData does.
				pStorageVolume = (Storage_Volume *) Unmanaged.CoTaskMemAlloc(sizeof(Storage_Volume));
				if (pStorageVolume ==  null)
					throw new Exception("Could not allocate memory");

				// Zeroing first leaves the string members of the block in an empty state before
				// AssignString writes to them.
				Unmanaged.memset ( pStorageVolume, 0, sizeof (Storage_Volume) ); 

				pChar = StringMarshaler.ManagedToNativeComString(mStorageVolume.StorageSystemName);
				pStorageVolume->szStorageSystemName.AssignString(pChar);
				// AssignString copies the characters, so the temporary native string is released
				// straight after each assignment.
				StringMarshaler.CleanUpNativeComString(pChar);

				pChar = StringMarshaler.ManagedToNativeComString(mStorageVolume.StorageVolumeName);
				pStorageVolume->szStorageVolumeName.AssignString(pChar);
				StringMarshaler.CleanUpNativeComString(pChar);

				return new IntPtr((void *) pStorageVolume);
			} // end unsafe
		}

		/// <summary>
		/// Reads a single Storage_Volume; the native block is only read here and is neither changed
		/// nor freed.
		/// </summary>
		public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
		{
			unsafe
			{
				StorageVolume mStorageVolume =null;
				Storage_Volume *pStorageVolume;

				if (pNativeData == IntPtr.Zero)
					return null;
				pStorageVolume = (Storage_Volume *)pNativeData.ToPointer();
				mStorageVolume = new StorageVolume();
			
				if (mStorageVolume ==  null)
					throw new Exception("Could not allocate memory");

				mStorageVolume.StorageSystemName = StringMarshaler.NativeToManagedString(pStorageVolume->szStorageSystemName.c_str());
				mStorageVolume.StorageVolumeName = StringMarshaler.NativeToManagedString(pStorageVolume->szStorageVolumeName.c_str());

				return mStorageVolume;
			} // end unsafe
		}

		/// <summary>
		/// Expects a native list whose entries hold pointers to Storage_Volume, and returns an
		/// array of the same length, which is empty for an empty list.
		/// </summary>
		public virtual unsafe object MarshalNativeToManagedList(IntPtr pNativeData)
		{
			unsafe
			{
				uint n;
				StorageVolume[] mStorageVolumeList = null;
				NativeVolumeList *pvStorageVolumes;
				StorageVolume mStorageVolume =null;
				ICustomMarshaler mVolumeMarshaler =null;

				if (pNativeData == IntPtr.Zero)
					return null;
				pvStorageVolumes = (NativeVolumeList *)pNativeData.ToPointer();
				mStorageVolumeList = new StorageVolume[pvStorageVolumes->size()];
				if (mStorageVolumeList ==  null)
					throw new Exception("Could not allocate memory");
			
				mVolumeMarshaler = GetInstance();

				for (n = 0; n < pvStorageVolumes->size(); n ++)
				{
					// Not checking for null
					IntPtr item = *((IntPtr *)pvStorageVolumes->at(n));
					mStorageVolume = (StorageVolume ) mVolumeMarshaler.MarshalNativeToManaged(item);
					mStorageVolumeList[n] = mStorageVolume;
				}

				return mStorageVolumeList;
			} //end unsafe
		}

		/// <summary>
		/// Frees the single Storage_Volume block made by MarshalManagedToNative with CoTaskMemFree.
		/// </summary>
		public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
		{
			unsafe
			{
				if (pNativeData == IntPtr.Zero)
					return;
				Unmanaged.CoTaskMemFree((Storage_Volume *)pNativeData.ToPointer());
			} //end unsafe
		}


		public virtual void CleanUpManagedData(Object ManagedObj)
		{
			// nothing to do
		}


		/// <summary>
		/// A return of -1 tells the interop layer that the native data is not a value type of fixed
		/// size.
		/// </summary>
		public virtual int GetNativeDataSize()
		{
			int n = -1; // this is not a value type
			return n;
		}


		/// <summary>
		/// The singleton is created lazily without a lock, so two threads starting together may
		/// each build an instance; each instance holds no state.
		/// </summary>
		public static ICustomMarshaler GetInstance()
		{
			// We only need one marshaler because it can be reused between
			// multiple parameters and fields. For simplicity, we make the
			// GetInstance method use a singleton pattern
			if (marshaler == null)
			{
				marshaler = new StorageVolumeMarshaler();
			}
			return marshaler;
		}
	}
}
