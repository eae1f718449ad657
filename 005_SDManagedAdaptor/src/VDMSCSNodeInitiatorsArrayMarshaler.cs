/*
 * Converts lists of MSCSNodeInitiators, each a node name plus its port initiators, into a
 * headerless array of _VD_MSCS_NODE_INITIATORS records and back. Each record's ports list is
 * passed to VDInitiatorsArrayMarshaler, and the returned pointer is stored as pInitiators
 * alongside dwPortsCount. Reading starts from a _VD_MSCS_NODE_INITIATORS_ARRAY header, which holds
 * count and nodesList. For each record, the name is read, and the bytes from offset 4 are treated
 * as an initiator-array header for VDInitiatorsArrayMarshaler.MarshalNativeToManagedList. Release
 * of a whole array goes through Module1.CleanUpMSCSNodeInitiatorsArray.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
	/// <summary>
	/// Class to marshal lists of MSCSNodeInitiators between native and Managed code.
	/// </summary>

	public class VDMSCSNodeInitiatorsArrayMarshaler: ICustomMarshaler
	{
        //This ICustomMarshaller implements methods used to marshall C# object to native
        //memory(unmanaged) and vice versa.
        private static VDMSCSNodeInitiatorsArrayMarshaler marshaler = null;

        /// <summary>
        /// A null list returns IntPtr.Zero. Otherwise the result is Count consecutive node records
        /// with no count header, so the caller stores the count itself.
        /// </summary>
        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null)
                return (IntPtr.Zero);

            SDManagedInterfaces.MSCSNodeInitiators mscsNodeInitiators = null;
            System.Collections.Generic.List<SDManagedInterfaces.MSCSNodeInitiators> myListMSCS = null;
            myListMSCS  = (System.Collections.Generic.List<SDManagedInterfaces.MSCSNodeInitiators>)managedObj;
            unsafe
            {
                // The size is Count * sizeof(_VD_MSCS_NODE_INITIATORS). For example, two nodes
                // take two record sizes in one block.
                _VD_MSCS_NODE_INITIATORS *nativeMemory = (_VD_MSCS_NODE_INITIATORS *)Module1.CoTaskMemAlloc((uint) (myListMSCS.Count*sizeof(_VD_MSCS_NODE_INITIATORS)));

                if(nativeMemory == null)
                {
                    throw new System.Exception("Could not allocate memory");
                }

                Module1.memset(nativeMemory, 0, (uint) (myListMSCS.Count*sizeof(_VD_MSCS_NODE_INITIATORS)));
                ICustomMarshaler initiatorsMarshaler = null;
                // The same shared initiators marshaler converts every node's ports.
                initiatorsMarshaler = VDInitiatorsArrayMarshaler.GetInstance("");
                int i = 0;
                
                foreach(SDManagedInterfaces.MSCSNodeInitiators tmpInitiators in myListMSCS)
                {
                    mscsNodeInitiators = tmpInitiators;
                    nativeMemory[i].MSCSNodeName = (uint)StringMarshaler.ManagedToNativeComString(mscsNodeInitiators.MSCSNodeName);
                    // A node whose ports list is null throws here, after the block has been
                    // allocated.
                    nativeMemory[i].dwPortsCount = (uint)mscsNodeInitiators.ports.Count;
                    // The returned block is headerless and is recorded in
                    // VDInitiatorsArrayMarshaler's blockCounts under its pointer.
                    IntPtr ptr = initiatorsMarshaler.MarshalManagedToNative(mscsNodeInitiators.ports);
                    nativeMemory[i].pInitiators = (_VD_INITIATOR_ARRAY *)ptr.ToPointer();
                    i++;
                }
                return (IntPtr)nativeMemory;
            }
        }

        /// <summary>
        /// Converts one node record. A zero pointer returns null.
        /// </summary>
        public virtual object MarshalNativeToManaged(IntPtr pNativeData )
        {
            if (pNativeData == IntPtr.Zero)
                return null;
            SDManagedInterfaces.MSCSNodeInitiators  myMSCSNodeInitiators = null;
            VDInitiatorsArrayMarshaler myInitiatorsArrayMarshaller = null;
            unsafe{
                _VD_MSCS_NODE_INITIATORS *nativeMemory = (_VD_MSCS_NODE_INITIATORS *)pNativeData.ToPointer();
                myMSCSNodeInitiators = new SDManagedInterfaces.MSCSNodeInitiators();
                if (myMSCSNodeInitiators == null)
                {
                    throw new System.Exception("Could not allocate memory");
                }
                LogUtility.WriteLog("VDMSCSNodeInitiatorsArrayMarshaler::MarshalNativeToManaged 1");
                myMSCSNodeInitiators.MSCSNodeName = StringMarshaler.NativeToManagedString((int)(nativeMemory->MSCSNodeName));
                LogUtility.WriteLog("VDMSCSNodeInitiatorsArrayMarshaler::MarshalNativeToManaged 2");
                myInitiatorsArrayMarshaller = (VDInitiatorsArrayMarshaler)VDInitiatorsArrayMarshaler.GetInstance("");
                //Copy initiatorarray structure from the global type to managed type....
                IntPtr myptr = new IntPtr((byte*)nativeMemory + 4);
                myMSCSNodeInitiators.ports = myInitiatorsArrayMarshaller.MarshalNativeToManagedList(myptr);
                LogUtility.WriteLog("VDMSCSNodeInitiatorsArrayMarshaler::MarshalNativeToManaged 3");
                return myMSCSNodeInitiators;
            }
        }

        /// <summary>
        /// Takes a pointer to a _VD_MSCS_NODE_INITIATORS_ARRAY header and converts count records
        /// starting at nodesList. A zero pointer returns null.
        /// </summary>
        public virtual System.Collections.Generic.List<SDManagedInterfaces.MSCSNodeInitiators> MarshalNativeToManagedList(IntPtr nativeObj )
        {
            System.Collections.Generic.List<SDManagedInterfaces.MSCSNodeInitiators> myListMSCSNodeInitiators = null;
            SDManagedInterfaces.MSCSNodeInitiators myMSCSNodeInitiators = null;
            unsafe
            {
                _VD_MSCS_NODE_INITIATORS_ARRAY* arrayNativeMemory = (_VD_MSCS_NODE_INITIATORS_ARRAY*)nativeObj.ToPointer();

                if (arrayNativeMemory == null)
                    return null;

                myListMSCSNodeInitiators = new System.Collections.Generic.List<SDManagedInterfaces.MSCSNodeInitiators>();
                if (myListMSCSNodeInitiators == null)
                {
                    throw new System.Exception("Could not allocate memory");
                }
                ICustomMarshaler myMSCSNodeInitiatorsListMarshaler = null;
                myMSCSNodeInitiatorsListMarshaler = GetInstance("");

                for (uint i = 0; i < arrayNativeMemory->count; i++)
                {
                    // The record address is nodesList + i * sizeof(_VD_MSCS_NODE_INITIATORS). For
                    // example, i = 1 is one record size past nodesList.
                    IntPtr nativeData = new IntPtr((int)((int)arrayNativeMemory->nodesList + (i * sizeof(_VD_MSCS_NODE_INITIATORS))));
                    myMSCSNodeInitiators = (SDManagedInterfaces.MSCSNodeInitiators)myMSCSNodeInitiatorsListMarshaler.MarshalNativeToManaged(nativeData);
                    myListMSCSNodeInitiators.Add(myMSCSNodeInitiators);
                }
            }
            return myListMSCSNodeInitiators;
        }

        /// <summary>
        /// Module1.CleanUpMSCSNodeInitiatorsArray receives the array header and does the release. A
        /// zero pointer is ignored.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return;
            unsafe
            {
                _VD_MSCS_NODE_INITIATORS_ARRAY *nativeMemory = (_VD_MSCS_NODE_INITIATORS_ARRAY *)pNativeData.ToPointer();
                Module1.CleanUpMSCSNodeInitiatorsArray(nativeMemory);
            }

        }

        /// <summary>
        /// Cleans one node record in two steps. First the initiator data at offset 4 is passed to
        /// the initiators marshaler's CleanUpNativeData. Then the name string is freed and its
        /// handle zeroed.
        /// </summary>
        private void CleanUpMSCSNodeInitiatorNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return;
            unsafe
            {
                _VD_MSCS_NODE_INITIATORS *nativeMemory = (_VD_MSCS_NODE_INITIATORS *)pNativeData.ToPointer();
                ICustomMarshaler initiatorsMarshaler = null;
                initiatorsMarshaler = VDInitiatorsArrayMarshaler.GetInstance("");
                _VD_INITIATOR_ARRAY * pInitiators = (_VD_INITIATOR_ARRAY*)((byte*)nativeMemory + 4);
                IntPtr innerMemory = new IntPtr(pInitiators);
                // This address points inside the record, not at a block the initiators marshaler
                // handed out. So that marshaler does not find it in blockCounts and uses its
                // array-header path.
                initiatorsMarshaler.CleanUpNativeData(innerMemory);
                if( nativeMemory->MSCSNodeName != 0)
                {
                    StringMarshaler.CleanUpNativeComString((int)nativeMemory->MSCSNodeName);
                    nativeMemory->MSCSNodeName = 0;
                }
                Module1.memset(nativeMemory, 0, sizeof(uint));

            }
        }
        /// <summary>
        /// No managed cleanup is needed.
        /// </summary>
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

        //GetInstance static method for creating VDMSCSNodeInitiatorsArrayMarshaller instance.
        public static ICustomMarshaler GetInstance(string cookie)
        {
            // The cookie is ignored, and every caller gets the same lazily created instance.
            if(marshaler == null)
                marshaler = new VDMSCSNodeInitiatorsArrayMarshaler();
            return marshaler;
        }
	}
}
