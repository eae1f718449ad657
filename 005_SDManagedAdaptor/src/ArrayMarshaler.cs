using System;
using System.Runtime.InteropServices;
using SDAPIWCFInterfaces;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
	/// <summary>
	/// CustomConverter For Converting Native SDInitiatorPort Array To SDInititatorPort Array
	/// </summary>
	public partial class ArrayOfSDInitiatorPortMarshaler : ICustomMarshaler
	{

		private static ArrayOfSDInitiatorPortMarshaler marshaler = null;	


		/// <summary>
		/// Converts the managed data to native data
		/// </summary>
		/// <param name="managedObj">Object holding managed data</param>
		/// <returns>Object holding native data</returns>
		public virtual System.IntPtr MarshalManagedToNative(System.Object managedObj)
		{
			// Managed-to-native conversion is not done; a zero pointer is always returned.
			System.IntPtr ptr = System.IntPtr.Zero;

			return ptr;
		}

		/// <summary>
		/// Cleans up the native data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		public virtual void CleanUpNativeData(System.IntPtr pNativeData)
		{
			if(System.IntPtr.Zero == pNativeData)
			{
				return;
			}
		}

		/// <summary>
		/// Clean up the managed data
		/// </summary>
		/// <param name="ManagedObj">Object holding managed data</param>
		public virtual void CleanUpManagedData(System.Object ManagedObj)
		{
		}

		/// <summary>
		/// Obtain the size of the native data to be marshalled
		/// </summary>
		/// <returns>Size of the native data</returns>
		public virtual int GetNativeDataSize()
		{
			// -1 tells the runtime this marshaler does not report a fixed native size.
			int size = (-1);

			return size;
		}


		// The static getInstance method is required

                /// <summary>
                /// Returns the shared marshaler instance
                /// </summary>
                /// <returns>The marshaler instance</returns>
		public static ICustomMarshaler GetInstance() 
		{
			// Lazy creation has no lock, so two threads calling at the same time may each create
			// an instance; the marshaler keeps no state, so either one works.
			if (marshaler == null) 
			{
				marshaler = new ArrayOfSDInitiatorPortMarshaler();
			}
			return marshaler;
		}
		
	} //end of class ArrayOfSDInitiatorPortMarshaler


	/// <summary>
	/// CustomConverter For Converting Native SDTargetPort Array To SDTargetPort Array
	/// </summary>
	public partial class ArrayOfSDTargetPortMarshaler : ICustomMarshaler
	{

		private static ArrayOfSDTargetPortMarshaler marshaler = null;	


		/// <summary>
		/// Converts the managed data to native data
		/// </summary>
		/// <param name="managedObj">Object holding managed data</param>
		/// <returns>Object holding native data</returns>
		public virtual System.IntPtr MarshalManagedToNative(System.Object managedObj)
		{
			System.IntPtr ptr = System.IntPtr.Zero;

			return ptr;
		}

		/// <summary>
		/// Cleans up the native data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		public virtual void CleanUpNativeData(System.IntPtr pNativeData)
		{
			if(System.IntPtr.Zero == pNativeData)
			{
				return;
			}
		}

		/// <summary>
		/// Clean up the managed data
		/// </summary>
		/// <param name="ManagedObj">Object holding managed data</param>
		public virtual void CleanUpManagedData(System.Object ManagedObj)
		{
		}

		/// <summary>
		/// Obtain the size of the native data to be marshalled
		/// </summary>
		/// <returns>Size of the native data</returns>
		public virtual int GetNativeDataSize()
		{
			int size = (-1);

			return size;
		}


		// The static getInstance method is required

                /// <summary>
                /// Returns the shared marshaler instance
                /// </summary>
                /// <returns>The marshaler instance</returns>
		public static ICustomMarshaler GetInstance() 
		{
			if (marshaler == null) 
			{
				marshaler = new ArrayOfSDTargetPortMarshaler();
			}
			return marshaler;
		}
		
	} //end of class ArrayOfSDTargetPortMarshaler


	/// <summary>
	/// CustomConverter For Converting Native SDFileSystem Array To SDFileSystem Array
	/// </summary>
	public class ArrayOfSDFileSystemMarshaler : ICustomMarshaler
	{

		private static ArrayOfSDFileSystemMarshaler marshaler = null;	


		/// <summary>
		/// Converts the managed data to native data
		/// </summary>
		/// <param name="managedObj">Object holding managed data</param>
		/// <returns>Object holding native data</returns>
		public virtual System.IntPtr MarshalManagedToNative(System.Object managedObj)
		{
			System.IntPtr ptr = System.IntPtr.Zero;

			return ptr;
		}

		/// <summary>
		/// Converts the native data to managed data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		/// <returns>Object holding the managed data</returns>
		public virtual object MarshalNativeToManaged(System.IntPtr pNativeData)
		{
			object tmpObj = null;

			if(IntPtr.Zero == pNativeData)
			{
				tmpObj = null;
			}
			else
			{
				SDFileSystem[] fsCollection = null;				
				SDFileSystem pInout = null;
				string [] tmpStr = null;
				SDStorageResource storageResource = null;
				SDClusterResourceAttributes clusterAttrb = null;
				try 
				{
					unsafe
					{

						IntPtr fileSystemsPtr = pNativeData;		
						_tagSDFSInfoBuffer* pTagSDfileSystem = (_tagSDFSInfoBuffer*)fileSystemsPtr.ToPointer();

						// The native buffer starts with an int element count; the pointer to the
						// first element array sits immediately after it, one int further on.
						uint numCount = (uint)(*((int *)pTagSDfileSystem));
					
						// With a zero count the array stays null, so callers get null rather than
						// an empty array for an empty buffer.
						if(numCount > 0)
						{
							fsCollection = new  SDFileSystem[numCount];
						}
						for(uint i = 0; i < numCount;i++)
						{
							// Reads the array pointer stored after the count, then steps i whole
							// _tagSDFSInfo structs along it; for i = 2 this is the base pointer
							// plus 2 * sizeof(_tagSDFSInfo). The int* step of one assumes the
							// count and the pointer are packed with no padding between them.
							_tagSDFSInfo* pTagSDFSInfo = *((_tagSDFSInfo**)((int *)pTagSDfileSystem + 1)) + i;
					
							pInout = new SDFileSystem();
							pInout.BlockSize = (int)pTagSDFSInfo->pAllocationUnitSize;
							pInout.FileSystemType = FileSystemType.REGULAR;
							pInout.Clustered = pTagSDFSInfo->pbClustered != 0;
							pInout.Expandable = pTagSDFSInfo->pbExpandable != 0;
							pInout.MountedFromSnapshot = pTagSDFSInfo->pbMountedFromSnapshot != 0;
							pInout.OwnerNode = pTagSDFSInfo->pbOwnerNode != 0;
							// Mount paths are an array of _MOUNTINFO of length pNumOfMountPaths;
							// with zero paths MountPaths is left unset.
							if((uint)pTagSDFSInfo->pNumOfMountPaths > 0)
							{	
								tmpStr = new string[pTagSDFSInfo->pNumOfMountPaths];
								pInout.MountPaths = tmpStr;
								for(uint j = 0; j < (uint)pTagSDFSInfo->pNumOfMountPaths; j++)
								{
									_MOUNTINFO* mountInfo = pTagSDFSInfo->pMountPaths + j;
									tmpStr[j] = StringMarshaler.NativeToManagedString(mountInfo->pszMountPath);
								}
							}
							pInout.FileSystemIdentifier = StringMarshaler.NativeToManagedString(pTagSDFSInfo->pszFileSystemIdentifier);
							pInout.UsedSpace = (ulong)pTagSDFSInfo->pUsedSpace;
							pInout.TotalSize = (ulong)pTagSDFSInfo->pTotalSize;
							pInout.Name = StringMarshaler.NativeToManagedString(pTagSDFSInfo->pszName);
							// Each file system gets exactly one parent, a physical disk resource
							// named from pszResourceName.
							pInout.parents = new SDStorageResource[1];
							storageResource = new SDStorageResource();
							pInout.parents[0] = storageResource;
							storageResource.ResourceName = StringMarshaler.NativeToManagedString(pTagSDFSInfo->pszResourceName);
							storageResource.ResourceType = ResourceType.PHYSICAL_DISK;
							// The entry is stored before the cluster and boot fields are filled,
							// so if a later read throws, the caught exception leaves this entry
							// partly filled and later slots null.
							fsCollection[i] = pInout;
							if(pTagSDFSInfo->pbClustered != 0)
							{
								clusterAttrb = new SDClusterResourceAttributes();
								pInout.ClusterAttributes = clusterAttrb;
								clusterAttrb.State = SDAPIHelper.GetResourceState(pTagSDFSInfo->pClusterAttrb.pState);
								clusterAttrb.ResourceName = StringMarshaler.NativeToManagedString(pTagSDFSInfo->pClusterAttrb.pszResourceName);
								clusterAttrb.QuorumResource = pTagSDFSInfo->pClusterAttrb.pbQuorumResource != 0;
								// The Specified flag is set only when the value is true, so a
								// false quorum flag is reported as not specified.
								if(pTagSDFSInfo->pClusterAttrb.pbQuorumResource != 0)
								{
									clusterAttrb.QuorumResourceSpecified = true;
								}
								// The cluster group is embedded inside the struct, so its address
								// is passed on to the group marshaler rather than a separate
								// native allocation.
								IntPtr tmpPtr = new IntPtr(&pTagSDFSInfo->pClusterAttrb.ClusterGroup);
								pInout.ClusterAttributes.ClusterGroup = (SDClusterGroup)SDClusterGroupMarshaler.GetInstance().MarshalNativeToManaged(tmpPtr);
							}
							pInout.BootFileSystem = pTagSDFSInfo->pbBootFileSystem != 0;
							// BootFileSystemSpecified follows the same rule: set only when the
							// native flag is nonzero.
							if(pTagSDFSInfo->pbBootFileSystem != 0)
							{
								pInout.BootFileSystemSpecified = true;
							}
							pInout.bIsPathOnCSV = pTagSDFSInfo->pbIsPathOnCSV != 0;
							// The reparse point path is read only when the path is on CSV;
							// otherwise CSVReparsePointPath stays unset.
							if(pTagSDFSInfo->pbIsPathOnCSV != 0)
							{
								pInout.bIsPathOnCSVSpecified = true;
								pInout.CSVReparsePointPath = StringMarshaler.NativeToManagedString(pTagSDFSInfo->pCSVReparsePointPath);
							}
						} 
					}
				}	
				catch(System.Exception exp)
				{
					LogUtility.WriteLog("ArrayOfSDFileSystemMarshaler exception");
				}
				tmpObj =  fsCollection;
			}

			return tmpObj;
		}
		/// <summary>
		/// Cleans up the native data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		public virtual void CleanUpNativeData(System.IntPtr pNativeData)
		{
		}

		/// <summary>
		/// Clean up the managed data
		/// </summary>
		/// <param name="ManagedObj">Object holding managed data</param>
		public virtual void CleanUpManagedData(System.Object ManagedObj)
		{
		}

		/// <summary>
		/// Obtain the size of the native data to be marshalled
		/// </summary>
		/// <returns>Size of the native data</returns>
		public virtual int GetNativeDataSize()
		{
			int size = (-1);

			return size;
		}


		// The static getInstance method is required

                /// <summary>
                /// Returns the shared marshaler instance
                /// </summary>
                /// <returns>The marshaler instance</returns>
		public static ICustomMarshaler GetInstance() 
		{
			if (marshaler == null) 
			{
				marshaler = new ArrayOfSDFileSystemMarshaler();
			}
			return marshaler;
		}
		
	} //end of class ArrayOfSDFileSystemMarshaler

	/// <summary>
	/// CustomConverter For Converting Native SDHostVolume Array To SDHostVolume Array
	/// </summary>
	public class ArrayOfSDHostVolumeMarshaler : ICustomMarshaler
	{

		private static ArrayOfSDHostVolumeMarshaler marshaler = null;	


		/// <summary>
		/// Converts the managed data to native data
		/// </summary>
		/// <param name="managedObj">Object holding managed data</param>
		/// <returns>Object holding native data</returns>
		public virtual System.IntPtr MarshalManagedToNative(System.Object managedObj)
		{
			System.IntPtr ptr = System.IntPtr.Zero;

			return ptr;
		}

		/// <summary>
		/// Converts the native data to managed data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		/// <returns>Object holding the managed data</returns>
		public virtual object MarshalNativeToManaged(System.IntPtr pNativeData)
		{
			object tmpObj = null;

			if(IntPtr.Zero == pNativeData)
			{
				tmpObj = null;
			}
			else
			{
				SDHostVolume[] hostVolumeCollection = null;
				SDHostVolume pInout = null;
				SDStorageResource parent = null;
				SDStorageResource fs = null;
				HostVolumeParams volumeInfo = null;
				try
				{
					unsafe
					{

						IntPtr hostVolumesPtr = pNativeData;
						_tagSDHostVolInfoBuffer* pTagSDhostVolume = (_tagSDHostVolInfoBuffer*)hostVolumesPtr.ToPointer();
						// Same layout as the file system buffer: an int count followed by a
						// pointer to a contiguous array of _tagSDHostVolInfo.
						uint numCount = (uint)(*((int *)pTagSDhostVolume));
					
						if(numCount > 0)
						{
							hostVolumeCollection = new SDHostVolume[numCount];
						}
						for(uint i = 0; i < numCount;i++)
						{
							// Element i is found by pointer arithmetic on the array pointer stored
							// just past the count.
							_tagSDHostVolInfo* pTagSDHostVolInfo = *((_tagSDHostVolInfo**)((int *)pTagSDhostVolume + 1)) + i;
					
							pInout = new SDHostVolume();
							parent = new SDStorageResource();
							fs = new SDStorageResource();
							pInout.UsedSpace = (ulong)pTagSDHostVolInfo->pUsedSpace;
							pInout.UsedSpaceSpecified = true;
							pInout.UniqueVolumeName = StringMarshaler.NativeToManagedString(pTagSDHostVolInfo->pszUniqueVolumeName);
							pInout.Parent = parent;
							pInout.FileSystem = fs;
							parent.ResourceType = ResourceType.UNKNOWN;
							parent.ResourceName = StringMarshaler.NativeToManagedString(pTagSDHostVolInfo->pszParentName);
							fs.ResourceType = ResourceType.LUN;
							fs.ResourceName = StringMarshaler.NativeToManagedString(pTagSDHostVolInfo->pszDiskName);
							volumeInfo = new HostVolumeParams();
							pInout.VolumeInfo = volumeInfo;
							volumeInfo.HostVolumeName = StringMarshaler.NativeToManagedString(pTagSDHostVolInfo->pszVolumeName);
							volumeInfo.Size = (ulong)pTagSDHostVolInfo->pSizeInBytes;
							volumeInfo.SizeSpecified = true;
							// Expandable is always reported true here, independent of the native
							// data.
							volumeInfo.Expandable = true;
							volumeInfo.ExpandableSpecified = true;
							volumeInfo.Logical = pTagSDHostVolInfo->pbLogical != 0;
							hostVolumeCollection[i] = pInout;
						}
					}
				}	
				catch(System.Exception exp)
				{
					LogUtility.WriteLog("ArrayOfSDHostVolumeMarshaler exception");
				}
				tmpObj =  hostVolumeCollection;

			}

			return tmpObj;
		}

		/// <summary>
		/// Cleans up the native data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		public virtual void CleanUpNativeData(System.IntPtr pNativeData)
		{
		}

		/// <summary>
		/// Clean up the managed data
		/// </summary>
		/// <param name="ManagedObj">Object holding managed data</param>
		public virtual void CleanUpManagedData(System.Object ManagedObj)
		{
		}

		/// <summary>
		/// Obtain the size of the native data to be marshalled
		/// </summary>
		/// <returns>Size of the native data</returns>
		public virtual int GetNativeDataSize()
		{
			int size = (-1);

			return size;
		}


		// The static getInstance method is required

                /// <summary>
                /// Returns the shared marshaler instance
                /// </summary>
                /// <returns>The marshaler instance</returns>
		public static ICustomMarshaler GetInstance() 
		{
			if (marshaler == null) 
			{
				marshaler = new ArrayOfSDHostVolumeMarshaler();
			}
			return marshaler;
		}
		
	} //end of class ArrayOfSDHostVolumeMarshaler

	/// <summary>
	/// CustomConverter For Converting Native SDBaseDevice Array To SDBaseDevice Array
	/// </summary>
	public partial class ArrayOfSDBaseDeviceMarshaler : ICustomMarshaler
	{

		private static ArrayOfSDBaseDeviceMarshaler marshaler = null;	


		/// <summary>
		/// Converts the managed data to native data
		/// </summary>
		/// <param name="managedObj">Object holding managed data</param>
		/// <returns>Object holding native data</returns>
		public virtual System.IntPtr MarshalManagedToNative(System.Object managedObj)
		{
			System.IntPtr ptr = System.IntPtr.Zero;

			return ptr;
		}

		/// <summary>
		/// Cleans up the native data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		public virtual void CleanUpNativeData(System.IntPtr pNativeData)
		{
		}

		/// <summary>
		/// Clean up the managed data
		/// </summary>
		/// <param name="ManagedObj">Object holding managed data</param>
		public virtual void CleanUpManagedData(System.Object ManagedObj)
		{
		}

		/// <summary>
		/// Obtain the size of the native data to be marshalled
		/// </summary>
		/// <returns>Size of the native data</returns>
		public virtual int GetNativeDataSize()
		{
			int size = (-1);

			return size;
		}


		// The static getInstance method is required

                /// <summary>
                /// Returns the shared marshaler instance
                /// </summary>
                /// <returns>The marshaler instance</returns>
		public static ICustomMarshaler GetInstance() 
		{
			if (marshaler == null) 
			{
				marshaler = new ArrayOfSDBaseDeviceMarshaler();
			}
			return marshaler;
		}
		
	} //end of class ArrayOfSDBaseDeviceMarshaler

	/// <summary>
	/// CustomConverter For Converting Native StorageSystemResource To ManagedStorageSystemResource
	/// </summary>
	public class StorageSystemResourceMarshaler : ICustomMarshaler
	{

		private static StorageSystemResourceMarshaler marshaler = null;	


		/// <summary>
		/// Converts the managed data to native data
		/// </summary>
		/// <param name="managedObj">Object holding managed data</param>
		/// <returns>Object holding native data</returns>
		public virtual System.IntPtr MarshalManagedToNative(System.Object managedObj)
		{
			System.IntPtr ptr = System.IntPtr.Zero;

			return ptr;
		}

		/// <summary>
		/// Converts the native data to managed data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		/// <returns>Object holding the managed data</returns>
		public virtual unsafe object MarshalNativeToManaged(System.IntPtr pNativeData)
		{
			if(IntPtr.Zero == pNativeData)
			{
				return null;
			}
			else
			{
				_tagSDFilerResource* filerResourcePtr = (_tagSDFilerResource*)pNativeData.ToPointer();
				StorageSystemResource pInout = null;
				LunInformation lunInfo = null;
				try 
				{
					pInout = new StorageSystemResource();
					lunInfo = new LunInformation();
					pInout.LunInfo = lunInfo;
					// The LUN id is used for both the LUN name and the storage volume name of the
					// LUN info.
					lunInfo.LunName = StringMarshaler.NativeToManagedString((filerResourcePtr->LunId));
					lunInfo.StorageVolumeName = StringMarshaler.NativeToManagedString((filerResourcePtr->LunId));
					lunInfo.StorageSystemName = StringMarshaler.NativeToManagedString((filerResourcePtr->FilerName));
					pInout.StorageSystemName = StringMarshaler.NativeToManagedString((filerResourcePtr->FilerName));
					pInout.StorageVolumeName = StringMarshaler.NativeToManagedString((filerResourcePtr->VolumeName));
				} 
				catch(System.Exception exp)
				{
					LogUtility.WriteLog("StorageSystemResourceMarshaler exception");							
				}
				return pInout;
						
			}
		}
		/// <summary>
		/// Cleans up the native data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		public virtual void CleanUpNativeData(System.IntPtr pNativeData)
		{
		}

		/// <summary>
		/// Clean up the managed data
		/// </summary>
		/// <param name="ManagedObj">Object holding managed data</param>
		public virtual void CleanUpManagedData(System.Object ManagedObj)
		{
		}

		/// <summary>
		/// Obtain the size of the native data to be marshalled
		/// </summary>
		/// <returns>Size of the native data</returns>
		public virtual int GetNativeDataSize()
		{
			int size = (-1);

			return size;
		}


		// The static getInstance method is required

                /// <summary>
                /// Returns the shared marshaler instance
                /// </summary>
                /// <returns>The marshaler instance</returns>
		public static ICustomMarshaler GetInstance() 
		{
			if (marshaler == null) 
			{
				marshaler = new StorageSystemResourceMarshaler();
			}
			return marshaler;
		}
		
	} //end of class StorageSystemResourceMarshaler

	/// <summary>
	/// CustomConverter For Converting Native SDStorageSnapshot Array To SDStorageSnapshot Array
	/// </summary>
	public class ArrayOfSDStorageSnapshotMarshaler : ICustomMarshaler
	{

		private static ArrayOfSDStorageSnapshotMarshaler marshaler = null;	


		/// <summary>
		/// Converts the managed data to native data
		/// </summary>
		/// <param name="managedObj">Object holding managed data</param>
		/// <returns>Object holding native data</returns>
		public virtual System.IntPtr MarshalManagedToNative(System.Object managedObj)
		{
			System.IntPtr ptr = System.IntPtr.Zero;

			return ptr;
		}
		/// <summary>
		/// Converts the native data to managed data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		/// <returns>Object holding the managed data</returns>
		public virtual object MarshalNativeToManaged(System.IntPtr pNativeData)
		{
			object tmpObj = null;

			if(IntPtr.Zero == pNativeData)
			{
				tmpObj = null;
			}
			else
			{
				SDStorageSnapshot[] snapShotCollection = null;
				SDStorageSnapshot pInout = null;
				SnapshotLocator snapLocator = null;
				try 
				{
					unsafe
					{
						IntPtr buf = pNativeData;
						_tagSDSnapListInfoBuffer* inBuffer = (_tagSDSnapListInfoBuffer*)buf.ToPointer();
						// The first field is read as an unsigned count; since it is unsigned, the
						// check below only rejects zero.
						uint bufferSize = (uint)(*((uint *)inBuffer));
						if (bufferSize <= 0)
						{
							// An empty list returns null directly from inside the try.
							return null;
						}
						if (bufferSize > 0)
						{
							snapShotCollection = new SDStorageSnapshot[bufferSize];
							for (uint i = 0; i < bufferSize; i++)
							{
								// Element i is located past the count word the same way as in the
								// other array marshalers.
								_tagSDSnapListInfo* curStruct = *((_tagSDSnapListInfo**)((int*)inBuffer + 1)) + i;

								pInout = new SDStorageSnapshot();
								snapLocator = new SnapshotLocator();
								pInout.Snapshot = snapLocator;
								pInout.Snapshot.SnapshotName = StringMarshaler.NativeToManagedString((curStruct->SnapName));
								pInout.SnapshotUniqueId = StringMarshaler.NativeToManagedString((curStruct->UniqueID));
								pInout.Snapshot.StorageVolumeName = StringMarshaler.NativeToManagedString((curStruct->VolumeName));
								pInout.Snapshot.StorageSystemName = StringMarshaler.NativeToManagedString((curStruct->FilerName));
								pInout.CreationTime = (ulong)(curStruct->CreationTime);
								pInout.PercentUsed = (int)(curStruct->ReservePercentUsed);
								snapShotCollection[i] = pInout;
							}
						}
					}
				}	
				catch(System.Exception exp)
				{
					LogUtility.WriteLog("ArrayOfSDStorageSnapshotMarshaler exception");
				}
				tmpObj =  snapShotCollection;

			}

			return tmpObj;
		}

		/// <summary>
		/// Cleans up the native data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		public virtual void CleanUpNativeData(System.IntPtr pNativeData)
		{
		}

		/// <summary>
		/// Clean up the managed data
		/// </summary>
		/// <param name="ManagedObj">Object holding managed data</param>
		public virtual void CleanUpManagedData(System.Object ManagedObj)
		{
		}

		/// <summary>
		/// Obtain the size of the native data to be marshalled
		/// </summary>
		/// <returns>Size of the native data</returns>
		public virtual int GetNativeDataSize()
		{
			int size = (-1);

			return size;
		}


		// The static getInstance method is required

                /// <summary>
                /// Returns the shared marshaler instance
                /// </summary>
                /// <returns>The marshaler instance</returns>
		public static ICustomMarshaler GetInstance() 
		{
			if (marshaler == null) 
			{
				marshaler = new ArrayOfSDStorageSnapshotMarshaler();
			}
			return marshaler;
		}
		
	} //end of class ArrayOfSDStorageSnapshotMarshaler

        /// <summary>
        /// Marshaler for Snapshot_GetFlexCloneStatus
        /// </summary>
        public partial class SnapshotGetFlexCloneStatusMarshaler : ICustomMarshaler
        {

                private static SnapshotGetFlexCloneStatusMarshaler marshaler = null;	

                /// <summary>
                /// MarshalNativeToManaged method
                /// </summary>
                /// <param name="pNativeData"></param>
                /// <returns></returns>
                public virtual unsafe object MarshalNativeToManaged(System.IntPtr pNativeData)
                {
                    // Converts a single status struct; the caller still owns the native memory,
                    // which is freed only by CleanUpNativeData.
                    if (IntPtr.Zero == pNativeData)
                    {
                        return null;
                    }
                    Snapshot_GetFlexCloneStatus* pNativeFlexCloneStatus = (Snapshot_GetFlexCloneStatus*)pNativeData.ToPointer();
                    SDDRInterfaces.FlexCloneStatus newFlexCloneStatus = new SDDRInterfaces.FlexCloneStatus();
                    if (newFlexCloneStatus == null) 
			throw new System.Exception("Could not allocate memory");

                    // Convert Filer Name
                    newFlexCloneStatus.StorageSystemName = StringMarshaler.NativeToManagedString(NativeInterop.GetStringBuffer( &(pNativeFlexCloneStatus->StorageSystemName)));

                    // Convert Volume Name
                    newFlexCloneStatus.StorageVolumeName = StringMarshaler.NativeToManagedString(NativeInterop.GetStringBuffer( &(pNativeFlexCloneStatus->StorageVolumeName)));

                    // Convert MountPoint
                    newFlexCloneStatus.MountPoint = StringMarshaler.NativeToManagedString(NativeInterop.GetStringBuffer( &(pNativeFlexCloneStatus->MountPoint)));

                    // Convert FlexClone Status
                    newFlexCloneStatus.FlexCloneStatus1 = (int)(pNativeFlexCloneStatus->FlexCloneStatus);

                    // Convert Message
                    newFlexCloneStatus.Message = new SDDRInterfaces.SDMessage();
                    newFlexCloneStatus.Message.SDError = (int)(pNativeFlexCloneStatus->Message.SDError);
                    try
                    {
                        newFlexCloneStatus.Message.Message = StringMarshaler.NativeToManagedString(NativeInterop.GetStringBuffer( &(pNativeFlexCloneStatus->Message.Message)));
                    }
                    catch(System.Exception ex)
                    {
                        // A failure reading the message text is replaced with a fixed message so
                        // the rest of the status is still returned.
                        newFlexCloneStatus.Message.Message = "error occurred, see details in event log";
                    }
                    
                    return newFlexCloneStatus;
                }

                /// <summary>
                /// MarshalNativeToManagedList - custom marshalling for list of Snapshot_GetFlexCloneStatus*
                /// </summary>
                /// <param name="pNativeData">Pointer to list of type Snapshot_GetFlexCloneStatus</param>
                /// <returns></returns>
                public virtual unsafe object MarshalNativeToManagedList(System.IntPtr pNativeData)
                {
                    if (IntPtr.Zero == pNativeData) {
                        return null;
                    }

                    // The list is a NativeArray of pointers, each pointing to a separate
                    // Snapshot_GetFlexCloneStatus.
                    NativeArray* nativeDataList = (NativeArray*)pNativeData.ToPointer();
                    SDDRInterfaces.FlexCloneStatus[] managedFlexCloneStatusList = new SDDRInterfaces.FlexCloneStatus[NativeInterop.GetArraySize(nativeDataList)];
                    if (managedFlexCloneStatusList == null)
                        throw new System.Exception("Could not allocate memory");

                    SnapshotGetFlexCloneStatusMarshaler snapshotFlexMarshaler = (SnapshotGetFlexCloneStatusMarshaler)SnapshotGetFlexCloneStatusMarshaler.GetInstance();

                    for (uint i = 0; i < NativeInterop.GetArraySize(nativeDataList); i++)
                    {
                        // The element pointer is passed through void*, which holds a full address
                        // in both 32-bit and 64-bit processes.
                        IntPtr pTempFlexCloneStatus = new IntPtr((void*) *(NativeInterop.GetArrayElement(nativeDataList, i)));
                        // Null elements convert to null entries, since MarshalNativeToManaged
                        // returns null for a zero pointer.
                        SDDRInterfaces.FlexCloneStatus pFlexCloneStatus= (SDDRInterfaces.FlexCloneStatus)snapshotFlexMarshaler.MarshalNativeToManaged(pTempFlexCloneStatus);
                        managedFlexCloneStatusList[i] = pFlexCloneStatus;
                    }
                    return managedFlexCloneStatusList;
                }
    
                /// <summary>
                /// Frees the native list and its entries
                /// </summary>
                /// <param name="pNativeData">Object holding the native data</param>
                public virtual unsafe void CleanUpNativeData(System.IntPtr pNativeData)
                {
                    if (IntPtr.Zero == pNativeData)
                    {
                        return ;
                    }

                    Snapshot_GetFlexCloneStatus* pNativeFlexCloneStatus;
                    NativeArray* nativeFlexCloneStatusList = (NativeArray*)pNativeData.ToPointer();
                    pNativeFlexCloneStatus = null;

                    // Each entry was allocated separately, so every one is freed with
                    // CoTaskMemFree before the array itself.
                    for (uint i = 0; i < NativeInterop.GetArraySize(nativeFlexCloneStatusList); i++)
                    {
                        pNativeFlexCloneStatus = (Snapshot_GetFlexCloneStatus*)(*(NativeInterop.GetArrayElement(nativeFlexCloneStatusList, i)));
                        
                        if (null != pNativeFlexCloneStatus)
                        {
                            // Cleanup nativeFlexCloneStatus
                            NativeInterop.CoTaskMemFree((void*)pNativeFlexCloneStatus);
                            pNativeFlexCloneStatus = null;
                        }
                    }
                    //cleanup nativeFlexCloneStatusList
                    NativeInterop.ClearArray(nativeFlexCloneStatusList);
                    NativeArray* ptr = nativeFlexCloneStatusList;

                    // The array is released as a single object, with a count of 1.
                    if (ptr != null)
                        NativeInterop.DeleteArray(ptr, 1u);
                }

                public virtual void CleanUpManagedData(System.Object ManagedObj)
                {
                }


                /// <summary>
                /// Obtain the size of the native data to be marshalled
                /// </summary>
                /// <returns>Size of the native data</returns>
                public virtual int GetNativeDataSize()
                {
                        int size = (-1);

                        return size;
                }


		// The static getInstance method is required

                /// <summary>
                /// Returns the shared marshaler instance
                /// </summary>
                /// <returns>The marshaler instance</returns>
		public static ICustomMarshaler GetInstance() 
		{
			if (marshaler == null) 
			{
				marshaler = new SnapshotGetFlexCloneStatusMarshaler();
			}
			return marshaler;
		}
		
        } //end of class SnapshotGetFlexCloneStatusMarshaler

	/// <summary>
	/// CustomConverter For Converting Native HyperVSystemDetails To ManagedHyperVSystemDetails
	/// </summary>
	public class HyperVSystemDetailsMarshaler : ICustomMarshaler
	{

		private static HyperVSystemDetailsMarshaler marshaler = null;	

		/// <summary>
		/// Converts the managed data to native data
		/// </summary>
		/// <param name="managedObj">Object holding managed data</param>
		/// <returns>Object holding native data</returns>
		public virtual System.IntPtr MarshalManagedToNative(System.Object managedObj)
		{
			System.IntPtr ptr = System.IntPtr.Zero;
			if(managedObj != null)
			{
				// The managed object must already be a boxed IntPtr; any other type makes this
				// unboxing cast throw.
				ptr = (System.IntPtr) managedObj;
			}
			return ptr;
		}

		/// <summary>
		/// Convert the native data to managed data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		/// <returns>Object holding the managed data</returns>
		public virtual object MarshalNativeToManaged(System.IntPtr pNativeData)
		{
			HyperVSystemDetails tmpObj = null;

			if(IntPtr.Zero == pNativeData)
			{
			    tmpObj = null;
			}
			else
			{
				unsafe
				{
					_HyperVSystemDetails* curStruct = (_HyperVSystemDetails*) pNativeData.ToPointer();
					tmpObj = new HyperVSystemDetails();
					// A pType of 1 means virtual machine, 2 means virtual partition, and any other
					// value, including 0, is treated as a physical system.
					if (curStruct->pType == 1)
						((HyperVSystemDetails)tmpObj).type = M_ESystemModel.VIRTUAL_MACHINE;
					else if (curStruct->pType == 2)
						((HyperVSystemDetails)tmpObj).type = M_ESystemModel.VIRTUAL_PARTITION;
					else
						((HyperVSystemDetails)tmpObj).type = M_ESystemModel.PHYSICAL_SYSTEM;
					((HyperVSystemDetails)tmpObj).bServerCore = (curStruct->pbServerCore != 0);
					((HyperVSystemDetails)tmpObj).bWebServiceSupport = (curStruct->pbWebServiceSupport != 0);
					((HyperVSystemDetails)tmpObj).szHostName = (bool)(curStruct->pszHostName != null) ? StringMarshaler.NativeToManagedString(curStruct->pszHostName) : null;
				}

			}
			return tmpObj;
		}

		/// <summary>
		/// Cleans up the native data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		public virtual void CleanUpNativeData(System.IntPtr pNativeData)
		{
			if(IntPtr.Zero == pNativeData)
			{
				return;
			}
		}
		/// <summary>
		/// Clean up the managed data
		/// </summary>
		/// <param name="ManagedObj">Object holding managed data</param>
		public virtual void CleanUpManagedData(System.Object ManagedObj)
		{
		}

		/// <summary>
		/// Obtain the size of the native data to be marshalled
		/// </summary>
		/// <returns>Size of the native data</returns>
		public virtual int GetNativeDataSize()
		{
			int size = (-1);

			return size;
		}


		// The static getInstance method is required

                /// <summary>
                /// Returns the shared marshaler instance
                /// </summary>
                /// <returns>The marshaler instance</returns>
		public static ICustomMarshaler GetInstance() 
		{
			if (marshaler == null) 
			{
				marshaler = new HyperVSystemDetailsMarshaler();
			}
			return marshaler;
		}
		
	} //end of class HyperVSystemDetailsMarshaler

	/// <summary>
	/// CustomConverter For Converting Native HyperVSystemDetails2 To ManagedHyperVSystemDetails2
	/// </summary>
	public class HyperVSystemDetails2Marshaler : ICustomMarshaler
	{

		private static HyperVSystemDetails2Marshaler marshaler = null;	

		/// <summary>
		/// Converts the managed data to native data
		/// </summary>
		/// <param name="managedObj">Object holding managed data</param>
		/// <returns>Object holding native data</returns>
		public virtual System.IntPtr MarshalManagedToNative(System.Object managedObj)
		{
			System.IntPtr ptr = System.IntPtr.Zero;
			if(managedObj != null)
			{
				ptr = (System.IntPtr) managedObj;
			}
			return ptr;
		}

		/// <summary>
		/// Convert the native data to managed data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		/// <returns>Object holding the managed data</returns>
		public virtual object MarshalNativeToManaged(System.IntPtr pNativeData)
		{
			HyperVSystemDetails2 tmpObj = null;

			if(IntPtr.Zero == pNativeData)
			{
			    tmpObj = null;
			}
			else
			{
				unsafe
				{
					_HyperVSystemDetails2* curStruct = (_HyperVSystemDetails2*) pNativeData.ToPointer();
					tmpObj = new HyperVSystemDetails2();
					// HyperVSystemDetails2 is set through the HyperVSystemDetails cast, so the
					// shared fields use the base type's members.
					if (curStruct->pType == 1)
						((HyperVSystemDetails)tmpObj).type = (SDManagedInterfaces.M_ESystemModel)M_ESystemModel.VIRTUAL_MACHINE;
					else if (curStruct->pType == 2)
						((HyperVSystemDetails)tmpObj).type = (SDManagedInterfaces.M_ESystemModel)M_ESystemModel.VIRTUAL_PARTITION;
					else
						((HyperVSystemDetails)tmpObj).type = (SDManagedInterfaces.M_ESystemModel)M_ESystemModel.PHYSICAL_SYSTEM;
					((HyperVSystemDetails)tmpObj).bServerCore = (bool)(curStruct->pbServerCore == 1) ? true : false;
					((HyperVSystemDetails)tmpObj).bWebServiceSupport = (bool)(curStruct->pbWebServiceSupport == 1) ? true : false;
					((HyperVSystemDetails)tmpObj).szHostName = (bool)(curStruct->pszHostName != null) ? StringMarshaler.NativeToManagedString(curStruct->pszHostName) : null;
					// The extra fields follow the same rule: true only when the native value is
					// exactly 1.
					tmpObj.bHotAddRemoveSupported = (bool)(curStruct->pbHotAddRemoveSupported == 1) ? true : false;
					tmpObj.bSCSIControllerAssigned = (bool)(curStruct->pbSCSIControllerAssigned == 1) ? true : false;
					tmpObj.bSCSIControllerAvailable = (bool)(curStruct->pbSCSIControllerAvailable == 1) ? true : false;
					tmpObj.bSharedDisk = (bool)(curStruct->pbSharedDisk == 1) ? true : false;
				}

			}
			return tmpObj;
		}

		/// <summary>
		/// Cleans up the native data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		public virtual void CleanUpNativeData(System.IntPtr pNativeData)
		{
			if(IntPtr.Zero == pNativeData)
			{
				return;
			}
		}
		/// <summary>
		/// Clean up the managed data
		/// </summary>
		/// <param name="ManagedObj">Object holding managed data</param>
		public virtual void CleanUpManagedData(System.Object ManagedObj)
		{
		}

		/// <summary>
		/// Obtain the size of the native data to be marshalled
		/// </summary>
		/// <returns>Size of the native data</returns>
		public virtual int GetNativeDataSize()
		{
			int size = (-1);

			return size;
		}


		// The static getInstance method is required

                /// <summary>
                /// Returns the shared marshaler instance
                /// </summary>
                /// <returns>The marshaler instance</returns>
		public static ICustomMarshaler GetInstance() 
		{
			if (marshaler == null) 
			{
				marshaler = new HyperVSystemDetails2Marshaler();
			}
			return marshaler;
		}
		
	} //end of class HyperVSystemDetails2Marshaler

	/// <summary>
	/// CustomConverter For Converting Native SDStorageResourceInfo Array To SDStorageResourceInfo Array
	/// </summary>
	public partial class ArrayOfSDSDStorageResourceInfoMarshaler : ICustomMarshaler
	{

		private static ArrayOfSDSDStorageResourceInfoMarshaler marshaler = null;	


		/// <summary>
		/// Converts the managed data to native data
		/// </summary>
		/// <param name="managedObj">Object holding managed data</param>
		/// <returns>Object holding native data</returns>
		public virtual System.IntPtr MarshalManagedToNative(System.Object managedObj)
		{
			System.IntPtr ptr = System.IntPtr.Zero;

			return ptr;
		}

		/// <summary>
		/// Cleans up the native data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		public virtual void CleanUpNativeData(System.IntPtr pNativeData)
		{
		}

		/// <summary>
		/// Clean up the managed data
		/// </summary>
		/// <param name="ManagedObj">Object holding managed data</param>
		public virtual void CleanUpManagedData(System.Object ManagedObj)
		{
		}

		/// <summary>
		/// Obtain the size of the native data to be marshalled
		/// </summary>
		/// <returns>Size of the native data</returns>
		public virtual int GetNativeDataSize()
		{
			int size = (-1);

			return size;
		}


		// The static getInstance method is required

                /// <summary>
                /// Returns the shared marshaler instance
                /// </summary>
                /// <returns>The marshaler instance</returns>
		public static ICustomMarshaler GetInstance() 
		{
			if (marshaler == null) 
			{
				marshaler = new ArrayOfSDSDStorageResourceInfoMarshaler();
			}
			return marshaler;
		}
		
	} //end of class ArrayOfSDSDStorageResourceInfoMarshaler

	/// <summary>
	/// CustomConverter For Converting Native VD_SHRINK_INFO To ManagedVD_SHRINK_INFO
	/// </summary>
	public class VDShrinkInfoMarshaler : ICustomMarshaler
	{

		private static VDShrinkInfoMarshaler marshaler = null;	


		/// <summary>
		/// Converts the managed data to native data
		/// </summary>
		/// <param name="managedObj">Object holding managed data</param>
		/// <returns>Object holding native data</returns>
		public virtual System.IntPtr MarshalManagedToNative(System.Object managedObj)
		{
			System.IntPtr ptr = System.IntPtr.Zero;

			return ptr;
		}
		
		/// <summary>
		/// Convert the native data to managed data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		/// <returns>Object holding the managed data</returns>
		public virtual object MarshalNativeToManaged(System.IntPtr pNativeData)
		{
			VDShrinkInfo vdShrinkInfo = null;

			if(IntPtr.Zero == pNativeData)
			{
				return null;
			}
			else
			{
				unsafe
				{
					_VD_SHRINK_INFO* nativeVDShrink = (_VD_SHRINK_INFO*)pNativeData.ToPointer();
					vdShrinkInfo = new VDShrinkInfo();
					if (vdShrinkInfo == null) 
						throw new System.Exception("Could not allocate memory");

					// Shrink sizes are copied as they are, with no conversion of units.
					vdShrinkInfo.bShrinkSupported = nativeVDShrink->bShrinkSupported != 0;
					vdShrinkInfo.uiMinShrinkSize = nativeVDShrink->uiMinShrinkSize;
					vdShrinkInfo.uiNumberOfReclaimableBytes = nativeVDShrink->uiNumberOfReclaimableBytes;
				}
			} 
			return vdShrinkInfo;
		}

		/// <summary>
		/// Cleans up the native data
		/// </summary>
		/// <param name="pNativeData">Object holding the native data</param>
		public virtual void CleanUpNativeData(System.IntPtr pNativeData)
		{
			if(IntPtr.Zero == pNativeData)
			{
				return;
			}
		}
	
		/// <summary>
		/// Clean up the managed data
		/// </summary>
		/// <param name="ManagedObj">Object holding managed data</param>
		public virtual void CleanUpManagedData(System.Object ManagedObj)
		{
		}

		/// <summary>
		/// Obtain the size of the native data to be marshalled
		/// </summary>
		/// <returns>Size of the native data</returns>
		public virtual int GetNativeDataSize()
		{
			int size = (-1);

			return size;
		}


		// The static getInstance method is required
        /// <summary>
        /// Returns the shared marshaler instance
        /// </summary>
        /// <param name="cookie"></param>
        /// <returns>The marshaler instance</returns>
		public static ICustomMarshaler GetInstance(string cookie) 
		{
			if (marshaler == null) 
			{
				marshaler = new VDShrinkInfoMarshaler();
			}
			return marshaler;
		}
		
	} //end of class VDShrinkInfoMarshaler
} //end of namespace
