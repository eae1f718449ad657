/*
 * Converts SnapMirror relationships between the managed SnapMirrorRelationship (source and
 * destination storage system and volume names) and the native SnapMirror_Relationship block,
 * acting as an ICustomMarshaler. MarshalManagedToNative builds one zero-filled CoTaskMemAlloc
 * block and fills its four string fields from the managed object. CleanUpNativeData releases that
 * block with CoTaskMemFree. MarshalNativeToManaged reads the same four fields back into new
 * managed objects, and MarshalNativeToManagedList walks a NativeRelationshipList of element
 * pointers, sending each one through the shared instance from GetInstance.
 * SnapMirrorStatusMarshaler also uses this class for the relationship part of a status, in both
 * directions.
 */
using System;
using System.Runtime.InteropServices;
using SDAPIWCFInterfaces;
using SDManagedInterfaces;


namespace SDManagedAdaptor
{
	public class SnapMirrorRelationshipMarshaler : ICustomMarshaler
	{
		/// <summary>
		/// Holds the single instance that GetInstance creates on its first call and returns on
		/// every later call.
		/// </summary>
		static SnapMirrorRelationshipMarshaler marshaler = null;
		public virtual unsafe IntPtr MarshalManagedToNative(Object managedObj)
		{
			unsafe
			{
				ushort *pChar;
				SnapMirror_Relationship *pStorageRel;
				SDAPIWCFInterfaces.SnapMirrorRelationship mStorageRel = null;

				// A null managed object maps to IntPtr.Zero, which CleanUpNativeData in turn
				// ignores.
				if (managedObj == null)
					return IntPtr.Zero;

				mStorageRel = (SDAPIWCFInterfaces.SnapMirrorRelationship ) managedObj;
				 pStorageRel = (SnapMirror_Relationship *) Unmanaged.CoTaskMemAlloc(sizeof(SnapMirror_Relationship));
				if (pStorageRel ==  null)
					throw new Exception("Could not allocate memory");

				// CoTaskMemAlloc memory is uninitialised, so zeroing gives the string fields a
				// known all-zero state before AssignString runs on them, and leaves any field not
				// set below at zero.
				Unmanaged.memset ( pStorageRel, 0, sizeof (SnapMirror_Relationship) ); 

				// Each of the four strings takes the same three steps: a temporary native string
				// from ManagedToNativeComString, assignment into the struct field, then release of
				// the temporary. SourceStorageLocation and DestinationStorageLocation are
				// dereferenced without a check, so both must be set on the managed object.
				pChar = StringMarshaler.ManagedToNativeComString(mStorageRel.SourceStorageLocation.StorageSystemName);
				pStorageRel->sourceSAN.AssignString(pChar);
				StringMarshaler.CleanUpNativeComString(pChar);

				pChar = StringMarshaler.ManagedToNativeComString(mStorageRel.SourceStorageLocation.StorageVolumeName);
				pStorageRel->sourceVolume.AssignString(pChar);
				StringMarshaler.CleanUpNativeComString(pChar);

				pChar = StringMarshaler.ManagedToNativeComString(mStorageRel.DestinationStorageLocation.StorageSystemName);
				pStorageRel->destinationSAN.AssignString(pChar);
				StringMarshaler.CleanUpNativeComString(pChar);

				pChar = StringMarshaler.ManagedToNativeComString(mStorageRel.DestinationStorageLocation.StorageVolumeName);
				pStorageRel->destinationVolume.AssignString(pChar);
				StringMarshaler.CleanUpNativeComString(pChar);

				// The caller owns the returned block and releases it through CleanUpNativeData.
				return new IntPtr((void *) pStorageRel);
			} // end unsafe
		}

		public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
		{
			unsafe
			{
				SDAPIWCFInterfaces.SnapMirrorRelationship mStorageRel =null;
				LogUtility.WriteLog("SnapMirrorRelationshipMarshaler::MarshalNativeToManaged entered");
				SnapMirror_Relationship *pStorageRel;

				if (pNativeData == IntPtr.Zero)
					return null;

				pStorageRel = (SnapMirror_Relationship *)pNativeData.ToPointer();

				LogUtility.WriteLog("SnapMirrorRelationshipMarshaler::MarshalNativeToManaged debug 1");
				// Both StorageVolume objects are created before any field is read, because each
				// string assignment below goes through one of them.
				mStorageRel = new SDAPIWCFInterfaces.SnapMirrorRelationship();
				if (mStorageRel ==  null)
					throw new Exception("Could not allocate memory");

				mStorageRel.SourceStorageLocation = new SDAPIWCFInterfaces.StorageVolume();
				if (mStorageRel.SourceStorageLocation ==  null)
					throw new Exception("Could not allocate memory");

				mStorageRel.DestinationStorageLocation = new SDAPIWCFInterfaces.StorageVolume();
				if (mStorageRel.DestinationStorageLocation ==  null)
					throw new Exception("Could not allocate memory");

				// NativeToManagedString turns each field's c_str() into a managed string; the four
				// fields are the ones MarshalManagedToNative fills, so a block from that method
				// round-trips.
				mStorageRel.SourceStorageLocation.StorageSystemName = StringMarshaler.NativeToManagedString(pStorageRel->sourceSAN.c_str());
				LogUtility.WriteLog("SnapMirrorRelationshipMarshaler::MarshalNativeToManaged debug 2, srcfiler=" + mStorageRel.SourceStorageLocation.StorageSystemName);
				mStorageRel.SourceStorageLocation.StorageVolumeName = StringMarshaler.NativeToManagedString(pStorageRel->sourceVolume.c_str());
				LogUtility.WriteLog("SnapMirrorRelationshipMarshaler::MarshalNativeToManaged debug 3, srcvol=" + mStorageRel.SourceStorageLocation.StorageVolumeName);
				mStorageRel.DestinationStorageLocation.StorageSystemName = StringMarshaler.NativeToManagedString(pStorageRel->destinationSAN.c_str());
				LogUtility.WriteLog("SnapMirrorRelationshipMarshaler::MarshalNativeToManaged debug 2, destfiler=" + mStorageRel.DestinationStorageLocation.StorageSystemName);
				mStorageRel.DestinationStorageLocation.StorageVolumeName = StringMarshaler.NativeToManagedString(pStorageRel->destinationVolume.c_str());
				LogUtility.WriteLog("SnapMirrorRelationshipMarshaler::MarshalNativeToManaged debug 3, destvol=" + mStorageRel.DestinationStorageLocation.StorageVolumeName);

				return mStorageRel;
			}
		}

		/// <summary>
		/// Returns null when pNativeData is IntPtr.Zero, otherwise an array with one entry per list
		/// element, in list order. An empty native list gives an empty array rather than null, and
		/// a list of size 3 gives a three-element array filled by three MarshalNativeToManaged
		/// calls.
		/// </summary>
		public virtual unsafe object MarshalNativeToManagedList(IntPtr pNativeData)
		{
			unsafe
			{
				uint n;
				NativeRelationshipList *pvStorageRel;
				SDAPIWCFInterfaces.SnapMirrorRelationship[] mStorageTableList = null;
				SDAPIWCFInterfaces.SnapMirrorRelationship mStorageList = null;
				ICustomMarshaler mSnapMirrorRelMarshaler =null;

				LogUtility.WriteLog("SnapMirrorRelationshipMarshaler::MarshalNativeToManagedList entered");
				if (pNativeData == IntPtr.Zero)
					return null;

				pvStorageRel = (NativeRelationshipList *)pNativeData.ToPointer();
				
				LogUtility.WriteLog("SnapMirrorRelationshipMarshaler::MarshalNativeToManagedList debug 1, total=" + pvStorageRel->size());
				// size() fixes the array length here and is called again on each loop test, so the
				// list must not change while it is being read.
				mStorageTableList = new SDAPIWCFInterfaces.SnapMirrorRelationship[pvStorageRel->size()];
				if (mStorageTableList ==  null)
					throw new Exception("Could not allocate memory");

				mSnapMirrorRelMarshaler = GetInstance();
				// at(n) yields the address of the n-th slot, and that slot holds a pointer to a
				// SnapMirror_Relationship; the dereference takes that pointer, so the list stores
				// pointers, not structs.
				for (n = 0; n < pvStorageRel->size(); n ++)
				{
					// Not checking for null.
					IntPtr item = *((IntPtr *)pvStorageRel->at(n));
					mStorageList = (SDAPIWCFInterfaces.SnapMirrorRelationship) mSnapMirrorRelMarshaler.MarshalNativeToManaged(item);
					LogUtility.WriteLog("SnapMirrorRelationshipMarshaler::MarshalNativeToManagedList debug 2, index=" + n);
					mStorageTableList[n] = mStorageList;
					LogUtility.WriteLog("SnapMirrorRelationshipMarshaler::MarshalNativeToManagedList debug 3, index=" + n);
				}

				return mStorageTableList;
			} //end unsafe
		}

		/// <summary>
		/// Frees the single SnapMirror_Relationship block made by MarshalManagedToNative with
		/// CoTaskMemFree.
		/// </summary>
		public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
		{
			unsafe
			{
				if (pNativeData == IntPtr.Zero)
					return;
				Unmanaged.CoTaskMemFree((SnapMirror_Relationship *)pNativeData.ToPointer());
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
		/// The list method here and SnapMirrorStatusMarshaler both get the shared instance through
		/// this method rather than creating their own.
		/// </summary>
		public static ICustomMarshaler GetInstance()
		{
			// We only need one marshaler because it can be reused between
			// multiple parameters and fields. For simplicity, we make the
			// GetInstance method use a singleton pattern
			if (marshaler == null)
			{
				marshaler = new SnapMirrorRelationshipMarshaler();
			}
			return marshaler;
		}
	}
}
