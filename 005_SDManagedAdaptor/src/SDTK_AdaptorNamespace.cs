using System;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace SDManagedAdaptor
{
    /// <summary>
    /// Custom marshaler that marshals a SnapshotDeleteParam.
    /// </summary>
	public class SnapshotDeleteParamsMarshaler : ICustomMarshaler
	{
		#region ICustomMarshaler Members

		/// <summary>
		/// Builds a single native delete block from a SnapshotDeleteParam and returns it, or
		/// IntPtr.Zero for null. The string slots hold COM strings, which CleanUpNativeData frees
		/// one by one before freeing the block.
		/// </summary>
		public virtual unsafe IntPtr MarshalManagedToNative(object managedObj)
		{
			// Method to convert the managed param into native data
			_SnapshotDeleteParam* param;
			SDAPIWCFInterfaces.SnapshotDeleteParam managedParam = null;
			IntPtr mem;
			if (managedObj == null)
			{
				mem = IntPtr.Zero;
			}
			else
			{
				managedParam = (SDAPIWCFInterfaces.SnapshotDeleteParam)managedObj;
				// The block is 20 bytes. The snapshot name pointer goes in the first 32-bit slot,
				// the resource name pointer in the second, and the associated-snapshots flag in
				// the byte at offset 16. The rest stays zero from the memset below.
				param = (_SnapshotDeleteParam*)NativeMethods.CoTaskMemAlloc(20);
				if (param == null)
				{
					throw new Exception("Could not allocate memory");
				}
				// Zeroing first means any slot not written here reads as 0. Cleanup treats 0 as
				// "nothing to free", so a partly filled block can still be released.
				NativeMethods.memset((void*)param, 0, 20);
				*((int*)param) = (int)StringMarshaler.ManagedToNativeComString(managedParam.SnapshotLocator.SnapshotName);
				*((int*)param + 1) = (int)StringMarshaler.ManagedToNativeComString(managedParam.SnapshotLocator.AccessPoint.ResourceName);
				// When the flag is not specified, the byte at offset 16 is written as 0
				// explicitly, so native code sees false rather than leftover memory.
				if (managedParam.DeleteAssociatedSnapshotsSpecified)
					*((bool*)((byte*)param + 16)) = managedParam.DeleteAssociatedSnapshots;
				else
					*((sbyte*)((byte*)param + 16)) = 0;
				mem = (IntPtr)param;
			}
			return mem;
		}

		public virtual object MarshalNativeToManaged(IntPtr pNativeData)
		{
			// Method to convert data from native to managed, not needed for this function
			object managedObj = null;
			return managedObj;
		}

		/// <summary>
		/// Here pNativeData is read as a native delete-param list, not as one block. Each element
		/// points to a block laid out as in MarshalManagedToNative. For each element the strings
		/// are freed first and then the block, and only after that is the list cleared and deleted.
		/// Freeing a block before its strings would leave the string pointers unreachable.
		/// </summary>
		public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
		{
            SDManagedInterfaces.LogUtility.WriteLog("entered SnapshotDeleteParamsMarshaler::CleanUpNativeData");
			if (pNativeData == IntPtr.Zero)
			{
				return;
			}

			// Release memory used by the native data
			NativeSnapshotDeleteParamList* pParamList;
            unsafe
            {
                pParamList = (NativeSnapshotDeleteParamList*)(void*)pNativeData;
            }
			unsafe {
				_SnapshotDeleteParam* paraArr;
				uint count;
				paraArr = null;
				count = 0;
				// The list size is read again on every pass. The list must not change while it is
				// being released. An empty list skips straight to Clear and Delete.
				for (count = 0; count < NativeMethods.DeleteParamListSize(pParamList); count = count + 1)
				{
					// The list slot holds a pointer to the block, so it is dereferenced once to
					// reach the block itself.
					paraArr = *(_SnapshotDeleteParam**)NativeMethods.DeleteParamListAt(pParamList, count);
					// paraArr.ResourceName
					if (*((int*)paraArr + 1) != 0)
					{
						// Each slot is set to 0 after its string is freed, so a second pass over
						// the same block would not free that string twice.
						StringMarshaler.CleanUpNativeComString((ushort*)*((int*)paraArr + 1));
						*((int*)paraArr + 1) = 0;
					}
					// paraArr.SnapshotName
					if (*((int*)paraArr) != 0)
					{
						StringMarshaler.CleanUpNativeComString((ushort*)*((int*)paraArr));
						*((int*)paraArr) = 0;
					}
					if (paraArr != null)
					{
						NativeMethods.CoTaskMemFree(paraArr);
						paraArr = null;
					}
					paraArr = null;
				}
			}
			// Clear empties the list of the block pointers freed above before the list object
			// itself is deleted.
			NativeMethods.DeleteParamListClear(pParamList);
			NativeSnapshotDeleteParamList* pParamList2;
            unsafe
            {
            	pParamList2 = pParamList;
            }
			if (pParamList2 != null)
			{
				unsafe {
				// The second argument 1 is passed through to the native delete routine unchanged.
				NativeMethods.DeleteParamListDelete(pParamList2, 1);
				}
			}
            SDManagedInterfaces.LogUtility.WriteLog("exited SnapshotDeleteParamsMarshaler::CleanUpNativeData");
		}

		/// <summary>
		/// Nothing is allocated on the managed side, so there is nothing to release here.
		/// </summary>
		public virtual void CleanUpManagedData(object ManagedObj)
		{
			// Method to release memory used by the data passed in from managed code
			// This method does nothing
		}

		/// <summary>
		/// -1 tells the runtime this marshaler does not describe a fixed-size value type.
		/// </summary>
		public virtual int GetNativeDataSize()
		{
			// Return the size of the native data
			int size = -1;
			return size;
		}
		#endregion

		#region static methods

		static SnapshotDeleteParamsMarshaler marshaler = null;
		/// <summary>
		/// The instance is created lazily and is not synchronized. Two first calls at the same
		/// moment may each create one, but the marshaler keeps no state, so either instance serves
		/// the same.
		/// </summary>
		public static ICustomMarshaler GetInstance()
		{
			// This method return an ICustomMarshaler interface to the instance of the marshaler
			if (marshaler == null)
			{
				marshaler = new SnapshotDeleteParamsMarshaler();
			}
			ICustomMarshaler tempMarshaler = marshaler;
			return tempMarshaler;
		}

		#endregion
	}
    /// <summary>
    /// Custom marshaler that marshals a SnapshotDeleteResult.
    /// </summary>
	public class SnapshotDeleteResponseMarshaler : ICustomMarshaler
	{
		#region ICustomMarshaler Members

        static SnapshotDeleteResponseMarshaler marshaler = null;

		public virtual IntPtr MarshalManagedToNative(object managedObj)
		{
			IntPtr mem = IntPtr.Zero;
			return mem;
		}

		/// <summary>
		/// Copies one native delete result into a new SnapshotDeleteResult and returns null for a
		/// zero pointer. The native memory is only read here; CleanUpNativeData releases the whole
		/// list.
		/// </summary>
		public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
		{
            SDManagedInterfaces.LogUtility.WriteLog("entered SnapshotDeleteResponseMarshaler::MarshalNativeToManaged");
			SDAPIWCFInterfaces.SnapshotDeleteResult managedResult = null;
			_SnapshotDeleteResult* nativeResult;
			if (pNativeData == (IntPtr)0)
			{
                SDManagedInterfaces.LogUtility.WriteLog("exited SnapshotDeleteResponseMarshaler::MarshalNativeToManaged, input is null!");
				return null;
			}
			nativeResult = (_SnapshotDeleteResult*)(void*)pNativeData;
			managedResult = new SDAPIWCFInterfaces.SnapshotDeleteResult();
			if (managedResult == null)
			{
				throw new Exception("Could not allocate memory");
			}

			managedResult.Snapshot = new SDAPIWCFInterfaces.SnapshotLocator();
			if (managedResult.Snapshot == null)
			{
				throw new Exception("Could not allocate memory");
			}

			managedResult.Snapshot.SnapshotName = StringMarshaler.NativeToManagedString(nativeResult->SnapshotName);
			SDManagedInterfaces.LogUtility.WriteLog("SnapshotDeleteResponseMarshaler::MarshalNativeToManaged: SnapshotName=" + managedResult.Snapshot.SnapshotName);

			managedResult.Snapshot.AccessPoint = new SDAPIWCFInterfaces.SDStorageResource();
			if (managedResult.Snapshot.AccessPoint == null)
			{
				throw new Exception("Could not allocate memory");
			}

			// The access point type is always set to FILESYSTEMVOLUME; the native result carries
			// no type to copy.
			managedResult.Snapshot.AccessPoint.ResourceType = SDAPIWCFInterfaces.ResourceType.FILESYSTEMVOLUME;
			managedResult.Snapshot.AccessPoint.ResourceName = StringMarshaler.NativeToManagedString(nativeResult->ResourceName);
			SDManagedInterfaces.LogUtility.WriteLog("SnapshotDeleteResponseMarshaler::MarshalNativeToManaged: ResourceName=" + managedResult.Snapshot.AccessPoint.ResourceName);

			// Any nonzero native value counts as queued. The Specified flag is always set to true,
			// so serializers always emit QueuedForDeletion.
			if (nativeResult->QueuedForDeletion != 0)
				managedResult.QueuedForDeletion = true;
			else
				managedResult.QueuedForDeletion = false;
			managedResult.QueuedForDeletionSpecified = true;

			managedResult.Message = new SDAPIWCFInterfaces.SDMessage();
			managedResult.Message.SDError = nativeResult->errorCode;
			SDManagedInterfaces.LogUtility.WriteLog("SnapshotDeleteResponseMarshaler::MarshalNativeToManaged: SDError=" + managedResult.Message.SDError);

			// If the error text cannot be converted, the exception text becomes the message. The
			// result is still returned, and SDError is already filled in.
			try
			{
				managedResult.Message.Message = StringMarshaler.NativeToManagedString(nativeResult->errorText);
			}
			catch (Exception ex)
			{
				managedResult.Message.Message = ex.Message;
			}
			SDManagedInterfaces.LogUtility.WriteLog("SnapshotDeleteResponseMarshaler::MarshalNativeToManaged: Message=" + managedResult.Message.Message);
			
			SDManagedInterfaces.LogUtility.WriteLog("exited SnapshotDeleteResponseMarshaler::MarshalNativeToManaged");
			return managedResult;
		}

		public virtual IntPtr MarshalManagedToNativeList(object managedObj)
		{
			IntPtr mem = IntPtr.Zero;
			return mem;
		}

		/// <summary>
		/// Turns a native delete-result list into a managed array of the same length. A zero
		/// pointer gives null, and an empty list gives an empty array.
		/// </summary>
		public virtual unsafe object MarshalNativeToManagedList(IntPtr pNativeData)
		{
            SDManagedInterfaces.LogUtility.WriteLog("entered SnapshotDeleteResponseMarshaler::MarshalNativeToManagedList");
			SDAPIWCFInterfaces.SnapshotDeleteResult result = null;
			SDAPIWCFInterfaces.SnapshotDeleteResult[] resultArr;
			int resultCount;
			int index;
			NativeSnapshotDeleteResultList* pResultList;
            unsafe
            {
                // The cast happens before the null test but does not touch memory, so the test
                // still guards every read.
                pResultList = (NativeSnapshotDeleteResultList*)(void*)pNativeData;
            }

			if (pNativeData == (System.IntPtr)0)
			{
                SDManagedInterfaces.LogUtility.WriteLog("exited SnapshotDeleteResponseMarshaler::MarshalNativeToManagedList, input is null");
				return null;
			}

			// Create an array of the result object
			resultCount = (int)NativeMethods.DeleteResultListSize(pResultList);
            SDManagedInterfaces.LogUtility.WriteLog("SnapshotDeleteResponseMarshaler::MarshalNativeToManagedList: total native=" + resultCount);
			resultArr = new SDAPIWCFInterfaces.SnapshotDeleteResult[resultCount];
			if (resultArr == null)
			{
				throw new Exception("Could not allocate memory");
			}

			for (index = 0; index < resultCount; index = index + 1)
			{
				// Convert a single _SnapshotDeleteResult structure into a managed SnapshotDeleteResult object
				IntPtr ptr2 = (IntPtr)(*(int*)NativeMethods.DeleteResultListAt(pResultList, (uint)index));
				result = (SDAPIWCFInterfaces.SnapshotDeleteResult)SnapshotDeleteResponseMarshaler.GetInstance().MarshalNativeToManaged(ptr2);
				// Add the managed object to a .Net array
				resultArr[index] = result;
			}
            SDManagedInterfaces.LogUtility.WriteLog("exited SnapshotDeleteResponseMarshaler::MarshalNativeToManagedList: total managed=" + resultArr.Length);
			return resultArr;
		}

		/// <summary>
		/// The whole native result list, including the results it holds, is handed back in one call
		/// to the native release routine.
		/// </summary>
		public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
		{
			NativeSnapshotDeleteResultList* pResultList;
            unsafe
            {
                pResultList = (NativeSnapshotDeleteResultList*)(void*)pNativeData;
            }

			if (pNativeData == (IntPtr)0)
			{
				return;
			}
			NativeMethods.DeleteResultListRelease(pResultList);
		}

		public virtual void CleanUpManagedData(object ManagedObj)
		{
			// Method to release memory used by the data passed in from managed code
			// This method does nothing
		}

		public virtual int GetNativeDataSize()
		{
			// Return the size of the native data
			int size = -1;
			return size;
		}
		#endregion

		#region static methods
		public static ICustomMarshaler GetInstance()
		{
			// This method return an ICustomMarshaler interface to the instance of the marshaler
			if (marshaler == null)
			{
				marshaler = new SnapshotDeleteResponseMarshaler();
			}
			ICustomMarshaler tempMarshaler = marshaler;
			return tempMarshaler;
		}
		#endregion
	}
    /// <summary>
    /// Custom marshaler that marshals a SnapshotRenameParams.
    /// </summary>
	public class SnapshotRenameParamsMarshaler : ICustomMarshaler
	{
		#region ICustomMarshaler Members

		public virtual unsafe IntPtr MarshalManagedToNative(object managedObj)
		{
			// Method to convert the managed param into native data
			_SnapshotRenameParam* param;
			SDAPIWCFInterfaces.SnapshotRenameParams managedParams = null;
			IntPtr mem;
			if (managedObj == null)
			{
				mem = IntPtr.Zero;
			}
			else
			{
				managedParams = (SDAPIWCFInterfaces.SnapshotRenameParams)managedObj;
				// The rename block is five 32-bit slots, 5 x 4 = 20 bytes. In order they hold the
				// old snapshot name, resource name, storage system name, storage volume name and
				// the new snapshot name, each as a COM string.
				param = (_SnapshotRenameParam*)NativeMethods.CoTaskMemAlloc(20);
				if (param == null)
				{
					throw new Exception("Could not allocate memory");
				}
				// Zeroing lets cleanup use 0 to mean an empty slot.
				NativeMethods.memset((void*)param, 0, 20);
				*((int*)param) = (int)StringMarshaler.ManagedToNativeComString(managedParams.OldSnapshot.SnapshotName);
				*((int*)param + 1) = (int)StringMarshaler.ManagedToNativeComString(managedParams.OldSnapshot.AccessPoint.ResourceName);
				*((int*)param + 2) = (int)StringMarshaler.ManagedToNativeComString(managedParams.OldSnapshot.StorageSystemName);
				*((int*)param + 3) = (int)StringMarshaler.ManagedToNativeComString(managedParams.OldSnapshot.StorageVolumeName);
				*((int*)param + 4) = (int)StringMarshaler.ManagedToNativeComString(managedParams.NewSnapshotName);
				mem = (IntPtr)param;
			}
			return mem;
		}

		public virtual object MarshalNativeToManaged(IntPtr pNativeData)
		{
			// Method to convert data from native to managed, not needed for this function
			object managedObj = null;
			return managedObj;
		}

		/// <summary>
		/// Reads pNativeData as a native rename-param list. For each element it frees the string
		/// slots it handles, then the block, and only then clears and deletes the list. The string
		/// pointers live inside the block, so the block must go last.
		/// </summary>
		public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
		{
            SDManagedInterfaces.LogUtility.WriteLog("entered SnapshotRenameParamsMarshaler::CleanUpNativeData");
			if (pNativeData == IntPtr.Zero)
			{
				return;
			}
            // Release memory used by the native data
			NativeSnapshotRenameParamList* pParamList;
            unsafe
            {
                pParamList = (NativeSnapshotRenameParamList*)(void*)pNativeData;
            }
			unsafe{
			_SnapshotRenameParam* paraArr;
			uint count;
			paraArr = null;
			count = 0;
			for(count = 0; count < NativeMethods.RenameParamListSize(pParamList); count = count + 1)
			{
				// The list slot holds a pointer to the rename block and is dereferenced once.
				paraArr = *(_SnapshotRenameParam**)NativeMethods.RenameParamListAt(pParamList, count);
				// paraArr.ResourceName
				if (*((int*)paraArr + 1) != 0)
				{
					StringMarshaler.CleanUpNativeComString((ushort*)*((int*)paraArr + 1));
					*((int*)paraArr + 1) = 0;
				}
				// paraArr.snapshotName
				if (*((int*)paraArr) != 0)
				{
					StringMarshaler.CleanUpNativeComString((ushort*)*((int*)paraArr));
					*((int*)paraArr) = 0;
				}
				// paraArr.NewSnapshotName
				if (*((int*)paraArr + 4) != 0)
				{
					StringMarshaler.CleanUpNativeComString((ushort*)*((int*)paraArr + 4));
					*((int*)paraArr + 4) = 0;
				}
				if (paraArr != null)
				{
					NativeMethods.CoTaskMemFree(paraArr);
					paraArr = null;
				}
				paraArr = null;
			}
            }
			NativeMethods.RenameParamListClear(pParamList);
			NativeSnapshotRenameParamList* pParamList2;
            unsafe
            {
            	pParamList2 = pParamList;
            }
			if(pParamList2 != null)
			{
				unsafe {
				NativeMethods.RenameParamListDelete(pParamList2, 1);
				}
			}
            SDManagedInterfaces.LogUtility.WriteLog("exited SnapshotRenameParamsMarshaler::CleanUpNativeData");
		}

		public virtual void CleanUpManagedData(object ManagedObj)
		{
			// Method to release memory used by the data passed in from managed code
			// This method does nothing
		}

		public virtual int GetNativeDataSize()
		{
			// Return the size of the native data
			int size = -1;
			return size;
		}
		#endregion

		#region static methods

		static SnapshotRenameParamsMarshaler marshaler = null;
		public static ICustomMarshaler GetInstance()
		{
			// This method return an ICustomMarshaler interface to the instance of the marshaler
			if (marshaler == null)
			{
				marshaler = new SnapshotRenameParamsMarshaler();
			}
			ICustomMarshaler tempMarshaler = marshaler;
			return tempMarshaler;
		}
		#endregion
	}
    /// <summary>
    /// Custom marshaler that marshals a SnapShotRenameResult.
    /// </summary>
	public class SnapshotRenameResponseMarshaler : ICustomMarshaler
	{
		#region ICustomMarshaler Members

        static SnapshotRenameResponseMarshaler marshaler = null;

		public virtual IntPtr MarshalManagedToNative(object managedObj)
		{
			IntPtr mem = IntPtr.Zero;
			return mem;
		}

		/// <summary>
		/// Copies one native rename result into a new SnapshotRenameResult and returns null for a
		/// zero pointer. Unlike the delete result, it also copies the storage system and volume
		/// names.
		/// </summary>
		public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
		{
            SDManagedInterfaces.LogUtility.WriteLog("entered SnapshotRenameResponseMarshaler::MarshalNativeToManaged");
			SDAPIWCFInterfaces.SnapshotRenameResult managedResult = null;
			_SnapshotRenameResult* nativeResult;
			if (pNativeData == (IntPtr)0)
			{
                SDManagedInterfaces.LogUtility.WriteLog("exited SnapshotRenameResponseMarshaler::MarshalNativeToManaged, input is null!");
				return null;
			}
			nativeResult = (_SnapshotRenameResult*)(void*)pNativeData;
			managedResult = new SDAPIWCFInterfaces.SnapshotRenameResult();
			if (managedResult == null)
			{
				throw new Exception("Could not allocate memory");
			}
			managedResult.Snapshot = new SDAPIWCFInterfaces.SnapshotLocator();
			if (managedResult.Snapshot == null)
			{
				throw new Exception("Could not allocate memory");
			}
			managedResult.Snapshot.SnapshotName = StringMarshaler.NativeToManagedString(nativeResult->SnapshotName);
            SDManagedInterfaces.LogUtility.WriteLog("SnapshotRenameResponseMarshaler::MarshalNativeToManaged: SnapshotName=" + managedResult.Snapshot.SnapshotName);
			managedResult.Snapshot.StorageSystemName = StringMarshaler.NativeToManagedString(nativeResult->StorageSystemName);
			managedResult.Snapshot.StorageVolumeName = StringMarshaler.NativeToManagedString(nativeResult->StorageVolumeName);
			managedResult.Snapshot.AccessPoint = new SDAPIWCFInterfaces.SDStorageResource();
			if (managedResult.Snapshot.AccessPoint == null)
			{
				throw new Exception("Could not allocate memory");
			}
			// As with delete results, the access point type is fixed to FILESYSTEMVOLUME.
			managedResult.Snapshot.AccessPoint.ResourceType = SDAPIWCFInterfaces.ResourceType.FILESYSTEMVOLUME;
			managedResult.Snapshot.AccessPoint.ResourceName = StringMarshaler.NativeToManagedString(nativeResult->ResourceName);
            SDManagedInterfaces.LogUtility.WriteLog("SnapshotRenameResponseMarshaler::MarshalNativeToManaged: ResourceName=" + managedResult.Snapshot.AccessPoint.ResourceName);
			managedResult.Message = new SDAPIWCFInterfaces.SDMessage();
			managedResult.Message.SDError = nativeResult->errorCode;
			SDManagedInterfaces.LogUtility.WriteLog("SnapshotRenameResponseMarshaler::MarshalNativeToManaged: SDError=" + managedResult.Message.SDError);
			// A failed error-text conversion stores the exception text as the message instead of
			// failing the whole result.
			try
			{
				managedResult.Message.Message = StringMarshaler.NativeToManagedString(nativeResult->errorText);
			}
			catch (Exception ex)
			{
				managedResult.Message.Message = ex.Message;
			}
            SDManagedInterfaces.LogUtility.WriteLog("SnapshotRenameResponseMarshaler::MarshalNativeToManaged: Message=" + managedResult.Message.Message);
            SDManagedInterfaces.LogUtility.WriteLog("exited SnapshotRenameResponseMarshaler::MarshalNativeToManaged");
			return managedResult;
		}

		public virtual IntPtr MarshalManagedToNativeList(object managedObj)
		{
			IntPtr mem = IntPtr.Zero;
			return mem;
		}

		/// <summary>
		/// Returns one managed rename result per native list element, in list order. A zero input
		/// gives null, and an empty list gives an empty array.
		/// </summary>
		public virtual unsafe object MarshalNativeToManagedList(IntPtr pNativeData)
		{
            SDManagedInterfaces.LogUtility.WriteLog("entered SnapshotRenameResponseMarshaler::MarshalNativeToManagedList");
			SDAPIWCFInterfaces.SnapshotRenameResult result = null;
			SDAPIWCFInterfaces.SnapshotRenameResult[] resArray;
			int resCount;
			int index;
			NativeSnapshotRenameResultList* pResultList;
            unsafe
            {
                pResultList = (NativeSnapshotRenameResultList*)(void*)pNativeData;
            }
			if (pNativeData == (IntPtr)0)
			{
                SDManagedInterfaces.LogUtility.WriteLog("exited SnapshotRenameResponseMarshaler::MarshalNativeToManagedList, input is null");
				return null;
			}
			// Create an array of the result object
			resCount = (int)NativeMethods.RenameResultListSize(pResultList);
            SDManagedInterfaces.LogUtility.WriteLog("SnapshotRenameResponseMarshaler::MarshalNativeToManagedList: total native=" + resCount);
			resArray = new SDAPIWCFInterfaces.SnapshotRenameResult[resCount];
			if (resArray == null)
			{
				throw new Exception("Could not allocate memory");
			}
			for (index = 0; index < resCount; index = index + 1)
			{
				// Convert a single _SnapshotRenameResult structure into a managed SnapshotRenameResult object
				IntPtr ptr2 = (IntPtr)(*(int*)NativeMethods.RenameResultListAt(pResultList, (uint)index));
				result = (SDAPIWCFInterfaces.SnapshotRenameResult)SnapshotRenameResponseMarshaler.GetInstance().MarshalNativeToManaged(ptr2);
				// Add the managed object to a .Net array
				resArray[index] = result;
			}
            SDManagedInterfaces.LogUtility.WriteLog("exited SnapshotRenameResponseMarshaler::MarshalNativeToManagedList: total managed=" + resArray.Length);
			return resArray;
		}

		/// <summary>
		/// Releases the native rename result list and its contents in one native call.
		/// </summary>
		public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
		{
			NativeSnapshotRenameResultList* pResultList;
            unsafe
            {
                pResultList = (NativeSnapshotRenameResultList*)(void*)pNativeData;
            }
			if (pNativeData == (IntPtr)0)
			{
				return;
			}
			NativeMethods.RenameResultListRelease(pResultList);
		}

		public virtual void CleanUpManagedData(object ManagedObj)
		{
			// Method to release memory used by the data passed in from managed code
			// This method does nothing
		}

		public virtual int GetNativeDataSize()
		{
			// Return the size of the native data
			int size = -1;
			return size;
		}
		#endregion

		#region static methods
		public static ICustomMarshaler GetInstance()
		{
			// This method return an ICustomMarshaler interface to the instance of the marshaler
			if (marshaler == null)
			{
				marshaler = new SnapshotRenameResponseMarshaler();
			}
			ICustomMarshaler tempMarshaler = marshaler;
			return tempMarshaler;
		}
		#endregion
	}

    /// <summary>
    /// Holds no state or behaviour; only the default constructor exists.
    /// </summary>
    public class ADObjectPickerAdaptor
	{
		public ADObjectPickerAdaptor()
		{
		}
    };

    #region StringListMarshaler
    /// <summary>
    /// Custom marshaler that marshals a System.String to a native wide string.
    /// </summary>
    public partial class StringListMarshaler : ICustomMarshaler
    {
        #region MarshalManagedToNative
        /// <summary>
        /// ICustomMarshaler overridden method
        /// MarshalManagedToNative:
        /// Converts a System.String to a native wide string.
        /// </summary>
        /// <param name="managedObj">A System.String containing the text to convert.</param>
        /// <returns>A pointer to the native string holding the contents of managedObj.</returns>
        public virtual unsafe IntPtr MarshalManagedToNative(object managedObj)
        {
            // Method to convert the managed param into native data
            IntPtr mem;
            string managedParam = null;
            if (managedObj == null)
            {
                mem = IntPtr.Zero;
            }
            else
            {
                managedParam = (string)managedObj;
                // Allocates 28 bytes for a NativeString and initialises it before assigning, so
                // the assign runs on a constructed object.
                NativeString* nativeResult = (NativeString*)(void*)NativeMethods.CoTaskMemAlloc(28);
                if (nativeResult == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                NativeMethods.NativeStringInit(nativeResult);
                ushort* s = StringMarshaler.ManagedToNativeComString(managedParam);
                // The string must be copied by the assign, because the temporary COM string is
                // freed on the next line.
                NativeMethods.NativeStringAssign(nativeResult, s);
                StringMarshaler.CleanUpNativeComString(s);
                mem = (IntPtr)nativeResult;
            }
            return mem;
        }
        #endregion

        #region MarshalNativeToManaged
        /// <summary>
        /// ICustomMarshaler overridden method
        /// MarshalNativeToManaged:
        /// This method is a dummy method and does nothing.
        /// All that is required to be present is that the type and its
        /// CustomMarshaler metadata are written to the output assembly.
        /// When interop requires a translation of type T from ManagedSpace to
        /// NativeSpace or vice versa, the CLR uses the metadata associated
        /// with that type to determine where to look for and what methods
        /// to call in the associated custom marshaler--if the metadata for
        /// T is not present, then the CLR instead uses its default marshaling
        /// rules.
        /// </summary>
        /// <param name="pNativeData">Not used.</param>
        /// <returns>null</returns>
        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            // Method to convert data from native to managed, not needed for this function
            object managedObj = null;
            return managedObj;
        }
        
        /// <summary>
        /// ICustomMarshaler overridden method
        /// MarshalNativeToManagedList:
        /// This method is a dummy method and does nothing.
        /// All that is required to be present is that the type and its
        /// CustomMarshaler metadata are written to the output assembly.
        /// When interop requires a translation of type T from ManagedSpace to
        /// NativeSpace or vice versa, the CLR uses the metadata associated
        /// with that type to determine where to look for and what methods
        /// to call in the associated custom marshaler--if the metadata for
        /// T is not present, then the CLR instead uses its default marshaling
        /// rules.
        /// </summary>
        /// <param name="pNativeData">Not used.</param>
        /// <returns>null</returns>
        public virtual object MarshalNativeToManagedList(IntPtr pNativeData)
        {
            // Method to convert data from native to managed, not needed for this function
            object managedObj = null;
            return managedObj;
        }
        #endregion

        #region CleanUpManagedData
        /// <summary>
        /// ICustomMarshaler overridden method
        /// CleanUpManagedData:
        /// This method is a dummy method and does nothing.  All that is
        /// required to be present is that the type and its CustomMarshaler
        /// metadata are written to the output assembly.  When interop requires
        /// a translation of type T from ManagedSpace to NativeSpace or vice
        /// versa, the CLR uses the metadata associated with that type to
        /// determine where to look for and what methods to call in the
        /// associated custom marshaler--if the metadata for T is not present,
        /// then the CLR instead uses its default marshaling rules.
        /// </summary>
        public virtual void CleanUpManagedData(object ManagedObj)
        {
            // Method to release memory used by the data passed in from managed code
            // This method does nothing
        }
        #endregion

        #region GetNativeDataSize
        /// <summary>
        /// ICustomMarshaler overridden method
        /// GetNativeDataSize:
        /// This method is a dummy method and does nothing.  All that is
        /// required to be present is that the type and its CustomMarshaler
        /// metadata are written to the output assembly.  When interop requires
        /// a translation of type T from ManagedSpace to NativeSpace or vice
        /// versa, the CLR uses the metadata associated with that type to
        /// determine where to look for and what methods to call in the
        /// associated custom marshaler--if the metadata for T is not present,
        /// then the CLR instead uses its default marshaling rules.
        /// </summary>
        /// <returns>-1</returns>
        public virtual int GetNativeDataSize()
        {
            // Return the size of the native data
            int size = -1;
            return size;
        }
        #endregion

        #region static methods
        /// <summary>
        /// This method returns an ICustomMarshaler interface to the instance
        /// of this marshaler.  This method must be present for the .Net
        /// runtime to acquire the CustomMarshaler.
        /// </summary>
        /// <returns></returns>
        static StringListMarshaler marshaler = null;
        public static ICustomMarshaler GetInstance()
        {
            // This method return an ICustomMarshaler interface to the instance of the marshaler
            if (marshaler == null)
            {
                marshaler = new StringListMarshaler();
            }
            ICustomMarshaler tempMarshaler = marshaler;
            return tempMarshaler;
        }
        #endregion
    };
    #endregion

    /// <summary>
    /// Custom marshaler that converts an SDStorageResource managed object
    /// to a DatasetAccessPoint native object.
    /// </summary>
    public partial class DatasetAccessPointMarshaler : ICustomMarshaler
    {
        /// <summary>
        /// A public static byte with the value 1.
        /// </summary>
        public static byte isList = (byte)1;

        #region MarshalManagedToNative

        /// <summary>
        /// Converts a managed dataset access point specified in the form of
        /// an SDStorageResource into a native DatasetAccessPoint.
        /// </summary>
        /// <param name="managedObj">
        /// A managed SDStorageResource object that specifies a valid
        /// storage resource to which the dataset should be promoted.
        /// </param>
        /// <returns>
        /// A valid pointer to the dataset access pointer converted into
        /// a native instance of the class DatasetAccessPoint.
        /// </returns>
        public virtual unsafe IntPtr MarshalManagedToNative(object managedObj)
        {
            // Method to convert the managed param into native data
            IntPtr mem;
            if (managedObj == null)
            {
                mem = IntPtr.Zero;
            }
            else
            {
                SDAPIWCFInterfaces.SDStorageResource managedObject = (SDAPIWCFInterfaces.SDStorageResource)managedObj;
                // Allocates a 32-byte access point. The resource type is an int at offset 0, and a
                // NativeString for the name starts at offset 4.
                DatasetsNative._tagDatasetAccessPoint* pNativeObject = (DatasetsNative._tagDatasetAccessPoint*)(void*)NativeMethods.CoTaskMemAlloc(32);
                
                if (pNativeObject == null)
                {
                    throw new Exception("Could not allocate memory");
                }
                // After zeroing, offset 0 holds 0 unless it is written below.
                NativeMethods.memset((void*)pNativeObject, 0, 32);
                ushort* pName = StringMarshaler.ManagedToNativeComString(managedObject.ResourceName);
                // The name object is built from a temporary COM string, which is freed right
                // after. The NativeString therefore has to keep its own copy.
                NativeMethods.NativeStringInitFrom((NativeString*)((byte*)pNativeObject + 4), pName);
                StringMarshaler.CleanUpNativeComString(pName);
                if (managedObject.ResourceType == SDAPIWCFInterfaces.ResourceType.FILESYSTEMVOLUME)
                    *((int*)pNativeObject + 0 / 4) = 0;
                mem = (System.IntPtr)(void*)(pNativeObject);
            }
            return mem;
        }
        #endregion

        #region MarshalNativeToManaged
        /// <summary>
        /// This method is a dummy method and does nothing.  All that is required to be present is that the type and its 
        /// CustomMarshaler metadata are written to the output assembly.  When interop requires a translation of type T 
        /// from ManagedSpace to NativeSpace or vice versa, the CLR uses the metadata associated with that type to determine 
        /// where to look for and what methods to call in the associated custom marshaler--if the metadata for T is not 
        /// present, then the CLR instead uses its default marshaling rules.
        /// </summary>
        /// <param name="pNativeData"></param>
        /// <returns></returns>
        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            // Method to convert data from native to managed, not needed for this function
            object managedObj = null;
            return managedObj;
        }
        /// <summary>
        /// This method is a dummy method and does nothing.  All that is required to be present is that the type and its 
        /// CustomMarshaler metadata are written to the output assembly.  When interop requires a translation of type T 
        /// from ManagedSpace to NativeSpace or vice versa, the CLR uses the metadata associated with that type to determine 
        /// where to look for and what methods to call in the associated custom marshaler--if the metadata for T is not 
        /// present, then the CLR instead uses its default marshaling rules.
        /// </summary>
        /// <param name="pNativeData"></param>
        /// <returns></returns>
        public virtual object MarshalNativeToManagedList(IntPtr pNativeData)
        {
            // Method to convert data from native to managed, not needed for this function
            object managedObj = null;
            return managedObj;
        }
        #endregion

        #region CleanUpManagedData
        /// <summary>
        /// This method is a dummy method and does nothing.  All that is required to be present is that the type and its 
        /// CustomMarshaler metadata are written to the output assembly.  When interop requires a translation of type T 
        /// from ManagedSpace to NativeSpace or vice versa, the CLR uses the metadata associated with that type to determine 
        /// where to look for and what methods to call in the associated custom marshaler--if the metadata for T is not 
        /// present, then the CLR instead uses its default marshaling rules.
        /// </summary>
        public virtual void CleanUpManagedData(object ManagedObj)
        {
            // Method to release memory used by the data passed in from managed code
            // This method does nothing
        }
        #endregion

        #region GetNativeDataSize
        /// <summary>
        /// This method is a dummy method and does nothing.  All that is required to be present is that the type and its 
        /// CustomMarshaler metadata are written to the output assembly.  When interop requires a translation of type T 
        /// from ManagedSpace to NativeSpace or vice versa, the CLR uses the metadata associated with that type to determine 
        /// where to look for and what methods to call in the associated custom marshaler--if the metadata for T is not 
        /// present, then the CLR instead uses its default marshaling rules.
        /// </summary>
        /// <returns></returns>
        public virtual int GetNativeDataSize()
        {
            // Return the size of the native data
            int size = -1;
            return size;
        }
        #endregion

        #region static methods

        ///<summary>
        /// This method return an ICustomMarshaler interface to the instance of the marshaler
        ///</summary>
        ///<returns></returns>
        static DatasetAccessPointMarshaler marshaler = null;
        public static ICustomMarshaler GetInstance()
        {
            // This method return an ICustomMarshaler interface to the instance of the marshaler
            if (marshaler == null)
            {
                marshaler = new DatasetAccessPointMarshaler();
            }
            ICustomMarshaler tempMarshaler = marshaler;
            return tempMarshaler;
        }
        #endregion
    };

    /// <summary>
    /// Custom marshaler that passes a boxed native pointer through unchanged.
    /// </summary>
    public partial class DatasetInfoMarshaler : ICustomMarshaler
    {
        #region MarshalManagedToNative
        /// <summary>
        ///  Method to convert the managed param into native data
        /// </summary>
        /// <param name="managedObj">A boxed native pointer.</param>
        /// <returns> </returns>
        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            // Method to convert the managed param into native data
            IntPtr mem;
            if (managedObj == null)
            {
                mem = IntPtr.Zero;
            }
            else
            {
                // managedObj must be a boxed IntPtr; any other type throws InvalidCastException on
                // unboxing. The pointer is passed on as-is, with no copy.
                mem = (IntPtr)managedObj;
            }
            return mem;
        }
        #endregion

        #region CleanUpNativeData
        /// <summary>
        /// Nothing is freed here, so the memory behind the pointer stays owned by whoever created
        /// it.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
		{
			if (pNativeData == (IntPtr)0)
			{
				return;
			}
		}
		#endregion

		#region CleanUpManagedData
		/// <summary>
		/// This method is a dummy method and does nothing.  All that is required to be present is that the type and its 
		/// CustomMarshaler metadata are written to the output assembly.  When interop requires a translation of type T 
		/// from ManagedSpace to NativeSpace or vice versa, the CLR uses the metadata associated with that type to determine 
		/// where to look for and what methods to call in the associated custom marshaler--if the metadata for T is not 
		/// present, then the CLR instead uses its default marshaling rules.
		/// </summary>
		public virtual void CleanUpManagedData(object ManagedObj)
		{
			// Method to release memory used by the data passed in from managed code
			// This method does nothing
		}
		#endregion

		#region GetNativeDataSize
		/// <summary>
		/// This method is a dummy method and does nothing.  All that is required to be present is that the type and its 
		/// CustomMarshaler metadata are written to the output assembly.  When interop requires a translation of type T 
		/// from ManagedSpace to NativeSpace or vice versa, the CLR uses the metadata associated with that type to determine 
		/// where to look for and what methods to call in the associated custom marshaler--if the metadata for T is not 
		/// present, then the CLR instead uses its default marshaling rules.
		/// </summary>
		/// <returns></returns>
		public virtual int GetNativeDataSize()
		{
			// Return the size of the native data
			int size = -1;
			return size;
		}
		#endregion

		#region static methods
		///<summary>
		///This method return an ICustomMarshaler interface to the instance of the marshaler
		///</summary>
		///<returns></returns>
		static DatasetInfoMarshaler marshaler = null;
		public static ICustomMarshaler GetInstance()
		{
			// This method return an ICustomMarshaler interface to the instance of the marshaler
			if (marshaler == null)
			{
				marshaler = new DatasetInfoMarshaler();
			}
			ICustomMarshaler tempMarshaler = marshaler;
			return tempMarshaler;
		}
		#endregion
	};

	/// <summary>
	/// Custom marshaler that passes a boxed native pointer through unchanged.
	/// </summary>
	public partial class DatasetInfo1Marshaler : ICustomMarshaler
	{
		#region MarshalManagedToNative
		/// <summary>
		///  Method to convert the managed param into native data
		/// </summary>
		/// <param name="managedObj">A boxed native pointer.</param>
		/// <returns> </returns>
		public virtual IntPtr MarshalManagedToNative(object managedObj)
		{
			// Method to convert the managed param into native data
			IntPtr mem;
			if (managedObj == null)
			{
				mem = IntPtr.Zero;
			}
			else
			{
				// managedObj must be a boxed IntPtr; any other type throws InvalidCastException.
				// The pointer is returned unchanged.
				mem = (IntPtr)managedObj;
			}
			return mem;
		}
		#endregion

		#region CleanUpNativeData
		/// <summary>
		/// Nothing is freed here; ownership of the pointed-to memory stays with the caller.
		/// </summary>
		public virtual void CleanUpNativeData(IntPtr pNativeData)
		{
			if (pNativeData == (IntPtr)0)
			{
				return;
			}
		}
		#endregion

		#region CleanUpManagedData
		/// <summary>
		/// This method is a dummy method and does nothing.  All that is required to be present is that the type and its 
		/// CustomMarshaler metadata are written to the output assembly.  When interop requires a translation of type T 
		/// from ManagedSpace to NativeSpace or vice versa, the CLR uses the metadata associated with that type to determine 
		/// where to look for and what methods to call in the associated custom marshaler--if the metadata for T is not 
		/// present, then the CLR instead uses its default marshaling rules.
		/// </summary>
		public virtual void CleanUpManagedData(object ManagedObj)
		{
			// Method to release memory used by the data passed in from managed code
			// This method does nothing
		}
		#endregion

		#region GetNativeDataSize
		/// <summary>
		/// This method is a dummy method and does nothing.  All that is required to be present is that the type and its 
		/// CustomMarshaler metadata are written to the output assembly.  When interop requires a translation of type T 
		/// from ManagedSpace to NativeSpace or vice versa, the CLR uses the metadata associated with that type to determine 
		/// where to look for and what methods to call in the associated custom marshaler--if the metadata for T is not 
		/// present, then the CLR instead uses its default marshaling rules.
		/// </summary>
		/// <returns></returns>
		public virtual int GetNativeDataSize()
		{
			// Return the size of the native data
			int size = -1;
			return size;
		}
		#endregion

		#region static methods
		///<summary>
		///This method return an ICustomMarshaler interface to the instance of the marshaler
		///</summary>
		///<returns></returns>
		static DatasetInfo1Marshaler marshaler = null;
		public static ICustomMarshaler GetInstance()
		{
			// This method return an ICustomMarshaler interface to the instance of the marshaler
			if (marshaler == null)
			{
				marshaler = new DatasetInfo1Marshaler();
			}
			ICustomMarshaler tempMarshaler = marshaler;
			return tempMarshaler;
		}
		#endregion
	};

    /// <summary>
    /// Custom marshaler that converts a native DatasetMemberInfo object
    /// obtained from the associated native API call into a managed
    /// SDAPIWCFInterfaces.DatasetMemberInfo object holding the dataset
    /// access points.
    /// </summary>
    public class DatasetMemberInfoMarshaler : ICustomMarshaler
    {
        #region MarshalManagedToNative
        /// <summary>
        /// Passes a boxed native pointer through unchanged.
        /// </summary>
        /// <param name="managedObj">A boxed native pointer.</param>
        /// <returns>Return a void ptr that is simply the native *.</returns>
        public virtual unsafe IntPtr MarshalManagedToNative(object managedObj)
        {
            // Method to convert the managed param into native data
            IntPtr mem;
            if (null == managedObj)
            {
                mem = IntPtr.Zero;
            }
            else
            {
                // managedObj must be a boxed IntPtr, passed through unchanged.
                mem = (IntPtr)managedObj;
            }
            return mem;
        }
        #endregion

        #region MarshalNativeToManaged
        /// <summary>
        /// Method to convert data from native to managed.
        /// </summary>
        /// <param name="pNativeData">The native data to be converted.</param>
        /// <returns>The managed object representing the converted data.</returns>
        public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (System.IntPtr.Zero == pNativeData)
            {
                return null;
            }

            DatasetsNative._tagDatasetMemberInfo* nativeDatasetMemberInfo;
            unsafe
            {
                    nativeDatasetMemberInfo = (DatasetsNative._tagDatasetMemberInfo*)(void*)pNativeData;
            }
            SDAPIWCFInterfaces.DatasetMemberInfo managedDatasetMemberInfo = new SDAPIWCFInterfaces.DatasetMemberInfo();
            if (null == managedDatasetMemberInfo)
            {
                throw new Exception("Could not allocate memory");
            }
            // The access point list sits at byte offset 80 inside the native member info. The
            // array is sized from that list, so every index below has a slot.
            managedDatasetMemberInfo.DatasetAccessPoints = new SDAPIWCFInterfaces.SDStorageResource[(int)NativeMethods.AccessPointListSize((NativeAccessPointList*)((byte*)nativeDatasetMemberInfo + 80))];
            if (managedDatasetMemberInfo.DatasetAccessPoints == null)
            {
                throw new Exception("Could not allocate memory");
            }

            // The size is read again on each pass and must match the size used for the array
            // above. A change between the two reads would make an index fall outside the array.
            for (uint count = (uint)0; count < NativeMethods.AccessPointListSize((NativeAccessPointList*)((byte*)nativeDatasetMemberInfo + 80)); count = count + 1)
            {
                DatasetsNative._tagDatasetAccessPoint* nativeDatasetAccessPoint;
                unsafe 
                {
                  nativeDatasetAccessPoint = NativeMethods.AccessPointListAt((NativeAccessPointList*)((byte*)nativeDatasetMemberInfo + 80), count);
                  SDAPIWCFInterfaces.SDStorageResource managedStorageResource = new SDAPIWCFInterfaces.SDStorageResource();
			      if (null == (object)managedStorageResource)
			      {
				    throw new Exception("Could not allocate memory");
			      }
			      // The name is read from the NativeString at offset 4 of each access point, the
			      // same layout DatasetAccessPointMarshaler writes.
			      managedStorageResource.ResourceName = StringMarshaler.NativeToManagedString(NativeMethods.NativeStringData((NativeString*)((byte*)nativeDatasetAccessPoint + 4)));
			      // The type is set only when the name is not empty and the int at offset 0 is 0.
			      // Otherwise ResourceType keeps its default value.
			      if (NativeMethods.NativeStringLength((NativeString*)((byte*)nativeDatasetAccessPoint + 4)) > 0 && 0 == *(int*)nativeDatasetAccessPoint)
			      {
				    managedStorageResource.ResourceType = SDAPIWCFInterfaces.ResourceType.FILESYSTEMVOLUME;
			      }
			      managedDatasetMemberInfo.DatasetAccessPoints[(int)count] = managedStorageResource;
			    }
            }
            return managedDatasetMemberInfo;
        }
        #endregion

        #region CleanUpNativeData
        /// <summary>
        /// Method to release data used by the marshaler.
        /// </summary>
        /// <param name="pNativeData">Ptr to allocated data.</param>
        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            if (System.IntPtr.Zero == pNativeData)
            {
                return;
            }            
            DatasetsNative._tagDatasetMemberInfo* nativeDatasetMemberInfo;
            unsafe 
            {
                nativeDatasetMemberInfo = (DatasetsNative._tagDatasetMemberInfo*)(void*)pNativeData;
                NativeMethods.memset((void*)nativeDatasetMemberInfo, 0, 104);
                nativeDatasetMemberInfo = null;
           }
        }
        #endregion

        #region CleanUpManagedData
        /// <summary>
        /// This method is a dummy method and does nothing.  All that is required to be present is that the type and its
        /// CustomMarshaler metadata are written to the output assembly.  When interop requires a translation of type T
        /// from ManagedSpace to NativeSpace or vice versa, the CLR uses the metadata associated with that type to determine
        /// where to look for and what methods to call in the associated custom marshaler--if the metadata for T is not
        /// present, then the CLR instead uses its default marshaling rules.
        /// </summary>
        /// <param name="ManagedObj">Not used, always returns without performing an operation.</param>
        public virtual void CleanUpManagedData(object ManagedObj)
        {
            // Method to release memory used by the data passed in from managed code
            // This method does nothing
        }
        #endregion

        #region GetNativeDataSize
        /// <summary>
        /// This method is a dummy method and does nothing.  All that is required to be present is that the type and its
        /// CustomMarshaler metadata are written to the output assembly.  When interop requires a translation of type T
        /// from ManagedSpace to NativeSpace or vice versa, the CLR uses the metadata associated with that type to determine
        /// where to look for and what methods to call in the associated custom marshaler--if the metadata for T is not
        /// present, then the CLR instead uses its default marshaling rules.
        /// </summary>
        /// <returns>Not used by the marshaler, always returns -1.</returns>
        public virtual int GetNativeDataSize()
        {
            // Return the size of the native data
            int size = -1;
            return size;
        }
        #endregion

        #region static methods

        /// <summary>
        ///Method to return an DatasetMemberInfoMarshaler object
        /// </summary>
        /// <returns></returns>
        static DatasetMemberInfoMarshaler marshaler = null;
        /// <summary>
        /// Unlike the other marshalers, this returns the concrete type, so callers can reach
        /// MarshalNativeToManaged without a cast. Creation is lazy and not synchronized; the
        /// marshaler holds no state.
        /// </summary>
        public static DatasetMemberInfoMarshaler GetInstance()
        {
            // This method return an ICustomMarshaler interface to the instance of the marshaler
            if (null == marshaler)
            {
                marshaler = new DatasetMemberInfoMarshaler();
            }
            DatasetMemberInfoMarshaler tempMarshaler = marshaler;
            return tempMarshaler;
        }
        #endregion
    };
}
