/*
 * Copies a VDVSDataStores into a zeroed _VD_VS_DATASTORE allocated with CoTaskMemAlloc, and back
 * again. The file-system type is mapped explicitly in both directions, so only VMFS2 and VMFS3 are
 * carried over and every other value becomes NOT_APPLICABLE. Name and URL travel as
 * StringMarshaler handles in uint fields. MarshalNativeToManagedList walks a
 * _VD_VS_DATASTORE_ARRAY header's nodesList and converts each record with MarshalNativeToManaged.
 * Native release goes through Module1.CleanUp.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
	/// <summary>
	/// Class to marshal VDVSDataStores between native and Managed code.
	/// </summary>

	public class VDVmfsDataStoreMarshaler: ICustomMarshaler
	{
		/// <summary>
		/// Backing field for the instance that GetInstance shares.
		/// </summary>
		private static VDVmfsDataStoreMarshaler marshaler = null;

		/// <summary>
		/// A null object returns IntPtr.Zero. Otherwise the result is one structure that the caller
		/// releases through CleanUpNativeData.
		/// </summary>
		public virtual IntPtr MarshalManagedToNative(object managedObj)
		{
			if (managedObj == null)
				return (IntPtr.Zero);
			SDManagedInterfaces.VDVSDataStores dataStore = null;
			dataStore = (SDManagedInterfaces.VDVSDataStores)managedObj;

			unsafe{
				_VD_VS_DATASTORE *nativeMemory = (_VD_VS_DATASTORE *)Module1.CoTaskMemAlloc((uint)(sizeof(_VD_VS_DATASTORE)));
				if(nativeMemory == null)
				{
					throw new System.Exception("Could not allocate memory");
				}
				// Zeroing first leaves any field not assigned below at 0.
				Module1.memset(nativeMemory, 0, (uint)(sizeof(_VD_VS_DATASTORE)));

				nativeMemory->bTypeShared = dataStore.bTypeShared;

				// Only the two named file-system types pass through unchanged. For example, any
				// value other than VMFS2 or VMFS3 is written as NOT_APPLICABLE.
				if(dataStore.eVMFileSystemType == VMFILESYSTEMType.VMFS2)
					nativeMemory->eVMFileSystemType = (int)VMFILESYSTEMType.VMFS2;
				else if(dataStore.eVMFileSystemType == VMFILESYSTEMType.VMFS3)
					nativeMemory->eVMFileSystemType = (int)VMFILESYSTEMType.VMFS3;
				else
					nativeMemory->eVMFileSystemType = (int)VMFILESYSTEMType.NOT_APPLICABLE;

                // Name and URL each become a separate native string handle, narrowed to uint for
                // the structure.
                nativeMemory->strDsName = (uint)StringMarshaler.ManagedToNativeComString(dataStore.strDsName);
                nativeMemory->strDsUrl = (uint)StringMarshaler.ManagedToNativeComString(dataStore.strDsUrl);
                nativeMemory->nFreeSpace = dataStore.nFreeSpace;
                nativeMemory->nTotalCapacity = dataStore.nTotalCapacity;
                LogUtility.WriteLog("MarshalManagedToNative:: in->nTotalCapacity: " + dataStore.nTotalCapacity);
                LogUtility.WriteLog(dataStore.strDsName);


				return (IntPtr)nativeMemory;
			}
		}

		/// <summary>
		/// Builds a fresh VDVSDataStores from one structure. A zero pointer returns null.
		/// </summary>
		public virtual object MarshalNativeToManaged(IntPtr pNativeData )
		{
			if (pNativeData == IntPtr.Zero)
				return null;
			SDManagedInterfaces.VDVSDataStores  myVDVSDataStores = null;
			unsafe{
				_VD_VS_DATASTORE *nativeMemory = (_VD_VS_DATASTORE *)pNativeData.ToPointer();
				myVDVSDataStores = new SDManagedInterfaces.VDVSDataStores();
				if (myVDVSDataStores == null)
				{
					throw new System.Exception("Could not allocate memory");
				}

                myVDVSDataStores.strDsName = StringMarshaler.NativeToManagedString((int)nativeMemory->strDsName);
                myVDVSDataStores.strDsUrl = StringMarshaler.NativeToManagedString((int)nativeMemory->strDsUrl);
                myVDVSDataStores.bTypeShared = nativeMemory->bTypeShared;
                myVDVSDataStores.nFreeSpace = nativeMemory->nFreeSpace;
                myVDVSDataStores.nTotalCapacity = nativeMemory->nTotalCapacity;
                LogUtility.WriteLog("MarshalNativeToManaged:: in->nTotalCapacity: " + nativeMemory->nTotalCapacity);

				// The mapping back mirrors the forward one. An unrecognized native integer becomes
				// NOT_APPLICABLE.
				if ((int)VMFILESYSTEMType.VMFS3 ==  nativeMemory->eVMFileSystemType)
					myVDVSDataStores.eVMFileSystemType = VMFILESYSTEMType.VMFS3;
				else if ((int)VMFILESYSTEMType.VMFS2 == nativeMemory->eVMFileSystemType)
					myVDVSDataStores.eVMFileSystemType = VMFILESYSTEMType.VMFS2;
				else
					myVDVSDataStores.eVMFileSystemType = VMFILESYSTEMType.NOT_APPLICABLE;

				return myVDVSDataStores;
			}
		}

        /// <summary>
        /// Takes a pointer to a _VD_VS_DATASTORE_ARRAY header and converts count records starting
        /// at nodesList.
        /// </summary>
        public virtual System.Collections.Generic.List<SDManagedInterfaces.VDVSDataStores> MarshalNativeToManagedList(IntPtr nativeObj )
        {
            System.Collections.Generic.List<SDManagedInterfaces.VDVSDataStores> myListVDVSDataStores = null;
            SDManagedInterfaces.VDVSDataStores myVDVSDataStore = null;
            unsafe
            {
                _VD_VS_DATASTORE_ARRAY* arrayNativeMemory = (_VD_VS_DATASTORE_ARRAY*)nativeObj.ToPointer();
                ICustomMarshaler myVDVSDataStoresListMarshaler = null;
                // The shared instance is fetched before the zero check, and nothing else happens
                // before that check.
                myVDVSDataStoresListMarshaler = GetInstance("");

                // A zero pointer returns null, not an empty list.
                if (arrayNativeMemory == null)
                    return null;

                myListVDVSDataStores = new System.Collections.Generic.List<SDManagedInterfaces.VDVSDataStores>();
                if (myListVDVSDataStores == null)
                {
                    throw new System.Exception("Could not allocate memory");
                }

                for (uint i = 0; i < arrayNativeMemory->count; i++)
                {
                    // The record address is nodesList + i * sizeof(_VD_VS_DATASTORE). For example,
                    // i = 3 is three record sizes past nodesList.
                    IntPtr nativeData = new IntPtr((int)((int)arrayNativeMemory->nodesList + (i * sizeof(_VD_VS_DATASTORE))));
                    myVDVSDataStore = (SDManagedInterfaces.VDVSDataStores)myVDVSDataStoresListMarshaler.MarshalNativeToManaged(nativeData);
                    myListVDVSDataStores.Add(myVDVSDataStore);
                }
            }
            return myListVDVSDataStores;
        }

        /// <summary>
        /// Module1.CleanUp receives the structure pointer and does the release. A zero pointer is
        /// ignored.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return;
            unsafe
            {
                _VD_VS_DATASTORE* nativeMemory = (_VD_VS_DATASTORE*)pNativeData.ToPointer();
                Module1.CleanUp(nativeMemory);
            }

        }

        public  virtual void CleanUpManagedData(object ManagedObj)
        {

            return;
        } 

        /// <summary>
        /// Returns -1 and reports no fixed native size.
        /// </summary>
        public virtual int GetNativeDataSize()
        {
            int dataSize = -1;
            return dataSize;
        }

        //GetInstance static method for creating VDVmfsDataStoreMarshaller instance.
        public static ICustomMarshaler GetInstance(string cookie)
        {
            // The cookie is ignored, and every caller gets the same lazily created instance.
            if(marshaler == null)
                marshaler = new VDVmfsDataStoreMarshaler();
            return marshaler;
        }
	}
}
