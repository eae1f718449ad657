/*
 * Converts SnapMirror relationship status between the managed SnapMirrorRelationshipStatus and the
 * native SnapMirror_Status block. That block carries the four relationship strings plus state,
 * status, lag, a base snapshot name and an error record. Going to native, it borrows
 * SnapMirrorRelationshipMarshaler to build a temporary relationship block, copies that block's
 * strings into a zero-filled CoTaskMemAlloc block, and fills the remaining fields from the managed
 * object. Going back, it passes the status pointer itself to the relationship marshaler, then
 * reads the other fields and turns the error record into an SDMessage. MarshalNativeToManagedList
 * converts a NativeRelationshipStatusList, and StorageSystemVolumeSnapMirrorStatusMarshaler calls
 * it for the statuses nested in a volume status.
 */
using System;
using System.Runtime.InteropServices;
using SDAPIWCFInterfaces;
using SDManagedInterfaces;


namespace SDManagedAdaptor
{
	public class SnapMirrorStatusMarshaler : ICustomMarshaler
	{
		/// <summary>
		/// Holds the single instance that GetInstance creates on its first call and returns on
		/// every later call.
		/// </summary>
		static SnapMirrorStatusMarshaler marshaler = null;
		public virtual unsafe IntPtr MarshalManagedToNative(Object managedObj)
		{
			unsafe
			{
				SnapMirror_Status *pSnapMirrorStatus =null;
				SDAPIWCFInterfaces.SnapMirrorRelationshipStatus mSnapMirrorStatus = null;
				SnapMirror_Relationship *pSnapMirrorRel = null;
				ushort *pChar;

				SnapMirrorRelationshipMarshaler snapMirrorRelMarshaler =null;

				// A null managed status maps to IntPtr.Zero.
				if (managedObj == null)
					return IntPtr.Zero;

				mSnapMirrorStatus = (SDAPIWCFInterfaces.SnapMirrorRelationshipStatus ) managedObj;
				pSnapMirrorStatus = (SnapMirror_Status *)Unmanaged.CoTaskMemAlloc(sizeof(SnapMirror_Status));
				if (pSnapMirrorStatus ==  null)
					throw new Exception("Could not allocate memory");
				// Zeroing matters here beyond the strings: m_error is never assigned in this
				// method, so the native error record keeps the zero value set here.
				Unmanaged.memset ( pSnapMirrorStatus, 0, sizeof (SnapMirror_Status) ); 

				// The relationship is first marshaled to its own native block only to copy its
				// four strings from there. That block is released once the strings are copied.
				snapMirrorRelMarshaler = (SnapMirrorRelationshipMarshaler)SnapMirrorRelationshipMarshaler.GetInstance();
				// The relationship marshaler returns IntPtr.Zero for a null relationship, and the
				// four reads below go through this pointer, so the managed status must carry a
				// SnapMirrorRelationship.
				IntPtr item = snapMirrorRelMarshaler.MarshalManagedToNative(mSnapMirrorStatus.SnapMirrorRelationship);
				pSnapMirrorRel = (SnapMirror_Relationship *)item.ToPointer();

				// copy into our native SnapMirror_Status
				pSnapMirrorStatus->sourceSAN.AssignString(pSnapMirrorRel->sourceSAN.c_str());
				pSnapMirrorStatus->sourceVolume.AssignString(pSnapMirrorRel->sourceVolume.c_str());
				pSnapMirrorStatus->destinationSAN.AssignString(pSnapMirrorRel->destinationSAN.c_str());
				pSnapMirrorStatus->destinationVolume.AssignString(pSnapMirrorRel->destinationVolume.c_str());
				snapMirrorRelMarshaler.CleanUpNativeData(item);
				// Cleared so the freed relationship block cannot be reached through this pointer
				// later in the method.
				pSnapMirrorRel = null;
				// Plain enum casts keep the numeric value, so the managed SnapMirrorState and
				// SnapMirrorStatus members must share numbers with the native State and Status
				// members. For example, a managed value of 2 lands as native 2, whatever its name.
				pSnapMirrorStatus->state = (Storage_Volume_SnapMirror_Status.State)  mSnapMirrorStatus.SnapMirrorState;
				pSnapMirrorStatus->status = (Storage_Volume_SnapMirror_Status.Status)  mSnapMirrorStatus.SnapMirrorStatus;
				pSnapMirrorStatus->lag = mSnapMirrorStatus.Lag;
				pChar = StringMarshaler.ManagedToNativeComString(mSnapMirrorStatus.BaseSnapshotName);
				pSnapMirrorStatus->baseSnapshot.AssignString(pChar);
				StringMarshaler.CleanUpNativeComString(pChar);

				return new IntPtr((void *) pSnapMirrorStatus);
			} // end unsafe
		}

		public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
		{
			unsafe
			{
				SDAPIWCFInterfaces.SnapMirrorRelationshipStatus mSnapMirrorStatus = null;
				SnapMirror_Status *pSnapMirrorStatus;
				ICustomMarshaler snapRelMarshaler =null;

				LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManaged entered");
				if (pNativeData == IntPtr.Zero)
					return null;

				pSnapMirrorStatus = (SnapMirror_Status *)pNativeData.ToPointer();

				LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManaged debug 1");
				mSnapMirrorStatus = new SDAPIWCFInterfaces.SnapMirrorRelationshipStatus();
				if (mSnapMirrorStatus ==  null)
					throw new Exception("Could not allocate memory");

				snapRelMarshaler = SnapMirrorRelationshipMarshaler.GetInstance();
				
				LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManaged debug 2");
				// The status pointer is handed to the relationship marshaler as if it pointed to a
				// SnapMirror_Relationship. This depends on SnapMirror_Status beginning with
				// sourceSAN, sourceVolume, destinationSAN and destinationVolume laid out as in
				// that struct.
				IntPtr item = new IntPtr((void *)pSnapMirrorStatus);
				mSnapMirrorStatus.SnapMirrorRelationship = (SnapMirrorRelationship ) snapRelMarshaler.MarshalNativeToManaged(item);
				
				LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManaged debug 3");
				mSnapMirrorStatus.SnapMirrorState = (SnapMirrorState ) pSnapMirrorStatus->state;
				LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManaged SnapMirrorState=" + mSnapMirrorStatus.SnapMirrorState);
				mSnapMirrorStatus.SnapMirrorStatus = (SnapMirrorStatus) pSnapMirrorStatus->status;
				LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManaged SnapMirrorStatus=" + mSnapMirrorStatus.SnapMirrorStatus);
				// LagSpecified is set to true unconditionally, so the lag is reported even when
				// the native value is 0.
				mSnapMirrorStatus.LagSpecified = true;

				int iLag = pSnapMirrorStatus->lag;
				LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManaged iLag=" + pSnapMirrorStatus->lag);
				mSnapMirrorStatus.Lag = iLag;
				LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManaged Lag=" + mSnapMirrorStatus.Lag);
				mSnapMirrorStatus.BaseSnapshotName = StringMarshaler.NativeToManagedString(pSnapMirrorStatus->baseSnapshot.c_str());
				LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManaged BaseSnapshot=" + mSnapMirrorStatus.BaseSnapshotName);

				// The native error record becomes a new SDMessage: SDErr is cast to int, and its
				// text is read separately below.
				mSnapMirrorStatus.Message = new SDMessage();
				mSnapMirrorStatus.Message.SDError = (int) pSnapMirrorStatus->m_error.SDErr;
				LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManaged SDErr=" + mSnapMirrorStatus.Message.SDError);
				// If reading the error text throws, a fixed message takes its place, so a bad
				// error string does not fail the whole conversion and the status is still
				// returned.
				try
				{
					mSnapMirrorStatus.Message.Message = StringMarshaler.NativeToManagedString(pSnapMirrorStatus->m_error.szErr.c_str());
				}
				catch(Exception)
				{
					mSnapMirrorStatus.Message.Message = "error occurred, see details in event log";
				}

				LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManaged Message=" + mSnapMirrorStatus.Message.Message);

				return mSnapMirrorStatus;
			}
		}

		/// <summary>
		/// Returns null for IntPtr.Zero, otherwise one converted status per list element in list
		/// order, with an empty array for an empty list.
		/// </summary>
		public virtual unsafe object MarshalNativeToManagedList(IntPtr pNativeData)
		{
			unsafe
			{
				uint n;
				NativeRelationshipStatusList *pvSnapMirrorStatus;
				SDAPIWCFInterfaces.SnapMirrorRelationshipStatus[] mSnapMirrorStatusList = null;
				SDAPIWCFInterfaces.SnapMirrorRelationshipStatus mSnapMirrorStatus = null;
				ICustomMarshaler snapMirrorStatusMarshaler =null;

				LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManagedList entered");
				if (pNativeData == IntPtr.Zero)
					return null;

				pvSnapMirrorStatus = (NativeRelationshipStatusList *)pNativeData.ToPointer();
				
				LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManagedList debug 1, total=" + pvSnapMirrorStatus->size());
				mSnapMirrorStatusList = new SDAPIWCFInterfaces.SnapMirrorRelationshipStatus[pvSnapMirrorStatus->size()];
				if (mSnapMirrorStatusList ==  null)
					throw new Exception("Could not allocate memory");

				snapMirrorStatusMarshaler = GetInstance();
				// Each at(n) slot holds a pointer to a SnapMirror_Status, and that pointer is
				// dereferenced before conversion; size() is re-read on every loop test.
				for (n = 0; n < pvSnapMirrorStatus->size(); n ++)
				{
					// Not checking for null.
					IntPtr item = *((IntPtr *)pvSnapMirrorStatus->at(n));
					mSnapMirrorStatus = (SDAPIWCFInterfaces.SnapMirrorRelationshipStatus ) snapMirrorStatusMarshaler.MarshalNativeToManaged(item);
					LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManagedList debug 2, index=" + n);
					mSnapMirrorStatusList[n] = mSnapMirrorStatus;
					LogUtility.WriteLog("SnapMirrorStatusMarshaler::MarshalNativeToManagedList debug 3, index=" + n);
				}
				return mSnapMirrorStatusList;
			} //end unsafe
		}

		public virtual void CleanUpNativeData(IntPtr pNativeData)
		{
			// nothing to do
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
		/// The list method here and StorageSystemVolumeSnapMirrorStatusMarshaler obtain the shared
		/// instance through this method.
		/// </summary>
		public static ICustomMarshaler GetInstance()
		{
			// We only need one marshaler because it can be reused between
			// multiple parameters and fields. For simplicity, we make the
			// GetInstance method use a singleton pattern
			if (marshaler == null)
			{
				marshaler = new SnapMirrorStatusMarshaler();
			}
			return marshaler;
		}
	}
}
