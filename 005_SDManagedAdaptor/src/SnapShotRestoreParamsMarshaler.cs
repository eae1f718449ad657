/*
 * Converts snapshot restore parameters between the managed SnapShotRestoreParam and the native
 * Storage_Volume_Snapshot block. The block holds the storage system, volume and snapshot names
 * plus the force and volume-based-restore flags. MarshalManagedToNative allocates the block with
 * CoTaskMemAlloc, zero-fills it and fills it in, and CleanUpNativeData frees it with
 * CoTaskMemFree. MarshalNativeToManaged reads a block back, and MarshalNativeToManagedList
 * converts a NativeRestoreParamList of element pointers through the shared GetInstance object.
 */
using System;
using System.Runtime.InteropServices;
using System.CodeDom;
using SDDRInterfaces;


namespace SDManagedAdaptor
{
	public class SnapShotRestoreParamsMarshaler : ICustomMarshaler
	{
		/// <summary>
		/// Holds the single instance that GetInstance creates on its first call and returns on
		/// every later call.
		/// </summary>
		static SnapShotRestoreParamsMarshaler marshaler = null;
		public virtual unsafe IntPtr MarshalManagedToNative(Object managedObj)
		{
			unsafe
			{
				ushort *pChar;
				Storage_Volume_Snapshot *pStorageVolumeSnapShot;
				SnapShotRestoreParam mStorageVolumeSnapShot = null;

				if (managedObj == null)
					return IntPtr.Zero;

				mStorageVolumeSnapShot = (SnapShotRestoreParam ) managedObj;
				pStorageVolumeSnapShot = (Storage_Volume_Snapshot *) Unmanaged.CoTaskMemAlloc(sizeof(Storage_Volume_Snapshot)); 
				if (pStorageVolumeSnapShot ==  null)
					throw new Exception("Could not allocate memory");

				// Zeroing puts the uninitialised allocation into a known state before the string
				// fields are assigned.
				Unmanaged.memset ( pStorageVolumeSnapShot, 0, sizeof (Storage_Volume_Snapshot) ); 

				// Each name is turned into a temporary native string, assigned into its field, and
				// the temporary is released at once.
				pChar = StringMarshaler.ManagedToNativeComString(mStorageVolumeSnapShot.StorageSystemName);
				pStorageVolumeSnapShot->szStorageSystemName.AssignString(pChar);
				StringMarshaler.CleanUpNativeComString(pChar);

				pChar = StringMarshaler.ManagedToNativeComString(mStorageVolumeSnapShot.StorageVolumeName);
				pStorageVolumeSnapShot->szStorageVolumeName.AssignString(pChar);
				StringMarshaler.CleanUpNativeComString(pChar);

				pChar = StringMarshaler.ManagedToNativeComString(mStorageVolumeSnapShot.SnapShotName);
			    pStorageVolumeSnapShot->szSnapShotName.AssignString(pChar);
				StringMarshaler.CleanUpNativeComString(pChar);

				// Managed booleans are stored as bytes: true becomes 1 and false becomes 0.
				pStorageVolumeSnapShot->bForce = (byte)(mStorageVolumeSnapShot.bForce ? 1 : 0);
				pStorageVolumeSnapShot->bVolumeBasedRestore = (byte)(mStorageVolumeSnapShot.bVolumeBasedRestore ? 1 : 0);

				return new IntPtr((void *) pStorageVolumeSnapShot);
			} // end unsafe
		}

		public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
		{
			unsafe
			{
				SnapShotRestoreParam mStorageVolumeSnapShot = null;
				Storage_Volume_Snapshot *pStorageVolumeSnapShot;

				if (pNativeData == IntPtr.Zero)
					return null;

				pStorageVolumeSnapShot = (Storage_Volume_Snapshot *)pNativeData.ToPointer();
				mStorageVolumeSnapShot = new SnapShotRestoreParam();
				
				if (mStorageVolumeSnapShot ==  null)
					throw new Exception("Could not allocate memory");

				mStorageVolumeSnapShot.StorageSystemName = StringMarshaler.NativeToManagedString(pStorageVolumeSnapShot->szStorageSystemName.c_str());
				mStorageVolumeSnapShot.StorageVolumeName = StringMarshaler.NativeToManagedString(pStorageVolumeSnapShot->szStorageVolumeName.c_str());
				mStorageVolumeSnapShot.SnapShotName = StringMarshaler.NativeToManagedString(pStorageVolumeSnapShot->szSnapShotName.c_str());
				// Any non-zero byte reads back as true, so a native 2 maps to true just as 1 does;
				// only 0 gives false.
				mStorageVolumeSnapShot.bForce = pStorageVolumeSnapShot->bForce==0?false:true;
				mStorageVolumeSnapShot.bVolumeBasedRestore = pStorageVolumeSnapShot->bVolumeBasedRestore==0?false:true;
				return mStorageVolumeSnapShot;
			} // end unsafe
		}


		/// <summary>
		/// Returns null for IntPtr.Zero, otherwise one SnapShotRestoreParam per list element in
		/// list order, with an empty array for an empty list.
		/// </summary>
		public virtual unsafe object MarshalNativeToManagedList(IntPtr pNativeData)
		{
			unsafe
			{
				uint n;
				SnapShotRestoreParam[] mStorageVolumeSnapShotList = null;
				NativeRestoreParamList *pvStorageVolumeSnapShot;
				SnapShotRestoreParam mStorageVolumeSnapShot =null;
				ICustomMarshaler mSnapshotRestoreParamsMarshaler =null;

				if (pNativeData == IntPtr.Zero)
					return null;
				pvStorageVolumeSnapShot = (NativeRestoreParamList *)pNativeData.ToPointer();
				mStorageVolumeSnapShotList = new SnapShotRestoreParam[pvStorageVolumeSnapShot->size()];
				if (mStorageVolumeSnapShotList ==  null)
					throw new Exception("Could not allocate memory");
			
				mSnapshotRestoreParamsMarshaler = GetInstance();
				// Each at(n) slot holds a pointer to a Storage_Volume_Snapshot, which is
				// dereferenced and converted; size() is called again on every loop test.
				for (n = 0; n < pvStorageVolumeSnapShot->size(); n ++)
				{
					// Not checking for null.
					IntPtr item = *((IntPtr *)pvStorageVolumeSnapShot->at(n));
					mStorageVolumeSnapShot = (SnapShotRestoreParam ) mSnapshotRestoreParamsMarshaler.MarshalNativeToManaged(item);
					mStorageVolumeSnapShotList[n] = mStorageVolumeSnapShot;
				}

				return mStorageVolumeSnapShotList;
			} //end unsafe
		}

		/// <summary>
		/// Frees the single Storage_Volume_Snapshot block made by MarshalManagedToNative with
		/// CoTaskMemFree.
		/// </summary>
		public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
		{
			unsafe
			{
				if (pNativeData == IntPtr.Zero)
					return;
				// Pass only pointers returned by MarshalManagedToNative here, because the block is
				// released with CoTaskMemFree.
				Unmanaged.CoTaskMemFree((Storage_Volume_Snapshot *)pNativeData.ToPointer());
			} //end unsafe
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
		/// The list method uses this shared instance rather than creating a new marshaler per
		/// element.
		/// </summary>
		public static ICustomMarshaler GetInstance()
		{
			// We only need one marshaler because it can be reused between
			// multiple parameters and fields. For simplicity, we make the
			// GetInstance method use a singleton pattern
			if (marshaler == null)
			{
				marshaler = new SnapShotRestoreParamsMarshaler();
			}
			return marshaler;
		}
	}
}
