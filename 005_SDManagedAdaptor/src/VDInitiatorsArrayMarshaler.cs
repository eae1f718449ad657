/*
 * Converts lists of VDInitiator into a headerless, contiguous array of _VD_INITIATOR records and
 * back. Each record is tagged by nType, where 0 is FCP and 1 is iSCSI, and the tag decides which
 * member holds the name's string handle. The forward block carries no count, so blockCounts
 * remembers the count for each returned pointer. CleanUpNativeData uses it to free each record's
 * string and then the block. Pointers not found there are treated as a _VD_INITIATOR_ARRAY header
 * and passed to Module1.CleanUpVDInitiatorArray. Reading always starts from such a header, whose
 * nodesList points at the records.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
	/// <summary>
	/// Class to marshal lists of VDInitiator between native and Managed code.
	/// </summary>

	public class VDInitiatorsArrayMarshaler: ICustomMarshaler
	{
		// Native initiator type values.
		private const int VD_FCP_INITIATOR = 0;
		/// <summary>
		/// These values must match the nType values written and read below. VD_FCP_INITIATOR is 0,
		/// so a zeroed record reads as FCP.
		/// </summary>
		private const int VD_ISCSI_INITIATOR = 1;

		//This ICustomMarshaller implements methods used to marshall C# object to native
		//memory(unmanaged) and vice versa.
		private static VDInitiatorsArrayMarshaler marshaler = null;

		// Record counts of the headerless blocks handed out by MarshalManagedToNative.
		private static System.Collections.Generic.Dictionary<IntPtr, int> blockCounts = new System.Collections.Generic.Dictionary<IntPtr, int>();

		/// <summary>
		/// A null list returns IntPtr.Zero. Otherwise the result is Count consecutive _VD_INITIATOR
		/// records with no header.
		/// </summary>
		public virtual IntPtr MarshalManagedToNative(object managedObj)
		{
			if (managedObj == null)
				return (IntPtr.Zero);

			SDManagedInterfaces.VDInitiator tmpInitiators = null;
			System.Collections.Generic.List<SDManagedInterfaces.VDInitiator> myInitiatorsList = null;
			myInitiatorsList  = (System.Collections.Generic.List<SDManagedInterfaces.VDInitiator>)managedObj;
			unsafe{
				// The size is Count * sizeof(_VD_INITIATOR). For example, three initiators take
				// three record sizes in one CoTaskMemAlloc block.
				_VD_INITIATOR *nativeMemory = (_VD_INITIATOR *)Module1.CoTaskMemAlloc((uint)(myInitiatorsList.Count * sizeof(_VD_INITIATOR)));

				if(nativeMemory == null)
				{
					throw new System.Exception("Could not allocate memory");
				}

				// Zeroing means an initiator whose type matches neither branch below stays as
				// nType 0 with a zero name handle. That is, it reads back as an FCP initiator with
				// no port name.
				Module1.memset(nativeMemory, 0, (uint)(myInitiatorsList.Count * sizeof(_VD_INITIATOR)));
				int i = 0;
				foreach(SDManagedInterfaces.VDInitiator tmpInitiator in myInitiatorsList)
				{
					tmpInitiators = tmpInitiator;
					// The managed enum is translated explicitly, and only the two known types
					// write anything.
					if (tmpInitiators.initiatorType == M_EInitiatorType.M_FCP_INITIATOR)
					{
						// The literal 0 equals VD_FCP_INITIATOR, and reading back compares against
						// that constant.
						nativeMemory[i].nType = 0;
                        nativeMemory[i].fcpInitiator.initiatorPortName = (uint)StringMarshaler.ManagedToNativeComString(tmpInitiators.fcpInitiator.initiatorPortName);
					}
					else if (tmpInitiators.initiatorType == M_EInitiatorType.M_ISCSI_INITIATOR)
					{
						// For iSCSI, the node name goes into the iscsiInitiator member instead of
						// fcpInitiator.
						nativeMemory[i].nType = VD_ISCSI_INITIATOR;
                        nativeMemory[i].iscsiInitiator.nodeName = (uint)StringMarshaler.ManagedToNativeComString(tmpInitiators.iscsiInitiator.nodeName);
					}
					i++;
				}
				// The count is recorded under the pointer so CleanUpNativeData can walk the block
				// later. The lock is needed because the dictionary is static and shared by all
				// callers.
				lock (blockCounts)
					blockCounts[(IntPtr)nativeMemory] = myInitiatorsList.Count;
				return (IntPtr)nativeMemory;
			}
		}

		/// <summary>
		/// Converts one record. An nType other than 0 or 1 returns a VDInitiator with neither
		/// initiator member set. A zero pointer returns null.
		/// </summary>
		public virtual object MarshalNativeToManaged(IntPtr pNativeData )
		{
			if (pNativeData == IntPtr.Zero)
				return null;
			SDManagedInterfaces.VDInitiator  myInitiator = null;
			unsafe{
				_VD_INITIATOR *nativeMemory = (_VD_INITIATOR *)pNativeData.ToPointer();

				myInitiator = new SDManagedInterfaces.VDInitiator();
				if (myInitiator == null)
				{
					throw new System.Exception("Could not allocate memory");
				}

                if(nativeMemory == null)
                    LogUtility.WriteLog("VDInitiatorsArrayMarshaler::MarshalNativeToManaged in is NULL!");
				// The tag chooses which union member is read. Only that member's string is
				// converted.
				if (VD_FCP_INITIATOR == nativeMemory->nType)
				{
					myInitiator.initiatorType = M_EInitiatorType.M_FCP_INITIATOR;
					myInitiator.fcpInitiator = new SDManagedInterfaces.VDFcpInitiator();
                    myInitiator.fcpInitiator.initiatorPortName = StringMarshaler.NativeToManagedString((int)(nativeMemory->fcpInitiator.initiatorPortName));
                }
				else if (VD_ISCSI_INITIATOR ==  nativeMemory->nType )
				{
					myInitiator.initiatorType = M_EInitiatorType.M_ISCSI_INITIATOR;
					myInitiator.iscsiInitiator = new SDManagedInterfaces.VDIscsiInitiator();
                    myInitiator.iscsiInitiator.nodeName = StringMarshaler.NativeToManagedString((int)(nativeMemory->iscsiInitiator.nodeName));
				}
				return myInitiator;
			}
		}

		/// <summary>
		/// Takes a pointer to a _VD_INITIATOR_ARRAY header and converts count records starting at
		/// nodesList. A zero pointer returns null.
		/// </summary>
		public virtual System.Collections.Generic.List<SDManagedInterfaces.VDInitiator> MarshalNativeToManagedList(IntPtr nativeObj )
		{
			System.Collections.Generic.List<SDManagedInterfaces.VDInitiator> myListInitiator = null;
			SDManagedInterfaces.VDInitiator myInitiator = null;
			unsafe{
				_VD_INITIATOR_ARRAY *arrayNativeMemory = (_VD_INITIATOR_ARRAY *)nativeObj.ToPointer();
                if (nativeObj == System.IntPtr.Zero)
                    return null;
                myListInitiator = new System.Collections.Generic.List<SDManagedInterfaces.VDInitiator>();
                if (myListInitiator == null)
				{
					throw new System.Exception("Could not allocate memory");
				}
                ICustomMarshaler myInitiatorListMarshaler = null;
                // Each record is converted by the shared instance's MarshalNativeToManaged.
                myInitiatorListMarshaler = GetInstance("");

                for (uint i = 0; i < arrayNativeMemory->count; i++)
                {
                    // The record address is nodesList + i * sizeof(_VD_INITIATOR). For example, i
                    // = 2 is two record sizes past nodesList.
                    IntPtr nativeData = new IntPtr((int)((int)arrayNativeMemory->nodesList + (i * sizeof(_VD_INITIATOR))));
                    myInitiator = (SDManagedInterfaces.VDInitiator)myInitiatorListMarshaler.MarshalNativeToManaged(nativeData);
                    myListInitiator.Add(myInitiator);
                }
			}
			return myListInitiator;
		}

        /// <summary>
        /// A pointer that MarshalManagedToNative handed out has each record's string freed, and
        /// then the block itself. Any other pointer is treated as an array header.
        /// </summary>
        public virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return;
            unsafe
            {
                int count = 0;
                bool known;
                lock (blockCounts)
                {
                    // The lookup and the removal happen under one lock, so a given block is walked
                    // and freed through this path only once.
                    known = blockCounts.TryGetValue(pNativeData, out count);
                    if (known)
                        blockCounts.Remove(pNativeData);
                }
                if (known)
                {
                    // Each record is cleaned at its own offset. With a count of 2, the records are
                    // at offsets 0 and sizeof(_VD_INITIATOR).
                    for (int i = 0; i < count; i++)
                        CleanUpVDInitiatorNativeData(new IntPtr((byte*)pNativeData.ToPointer() + i * sizeof(_VD_INITIATOR)));
                    // Marshal.FreeCoTaskMem pairs with the CoTaskMemAlloc used in
                    // MarshalManagedToNative.
                    Marshal.FreeCoTaskMem(pNativeData);
                    return;
                }
                _VD_INITIATOR_ARRAY* nativeMemory = (_VD_INITIATOR_ARRAY*)pNativeData.ToPointer();
                // Pointers not recorded in blockCounts are handed to
                // Module1.CleanUpVDInitiatorArray as array headers.
                Module1.CleanUpVDInitiatorArray(nativeMemory);
            }

        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {

            return;
        }

        public virtual int GetNativeDataSize()
        {
            int dataSize = -1;
            return dataSize;
        }

        /// <summary>
        /// Frees the string owned by one record according to its tag, then zeroes the 4-byte tag.
        /// Unknown tags only get the tag zeroed.
        /// </summary>
        public unsafe void CleanUpVDInitiatorNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
                return;
            _VD_INITIATOR* nativeMemory = (_VD_INITIATOR*)pNativeData.ToPointer();
            int nType = (int)nativeMemory->nType;
            switch (nType)
            {
                case VD_FCP_INITIATOR:
                    // The union member is addressed 4 bytes past nType, which is where this code
                    // takes the member data to begin.
                    _VD_FCP_INITIATOR* fcpInitiatorMemory = (_VD_FCP_INITIATOR*)((byte*)(&(nativeMemory->nType)) + 4);
                    IntPtr innerMemory = new IntPtr(fcpInitiatorMemory);
                    CleanUpVDFcpInitiatorNativeData(innerMemory);
                    break;
                case VD_ISCSI_INITIATOR:
                    _VD_ISCSI_INITIATOR* iscsiInitiatorMemory = (_VD_ISCSI_INITIATOR*)((byte*)(&(nativeMemory->nType)) + 4);
                    innerMemory = new IntPtr(iscsiInitiatorMemory);
                    CleanUpVDIscsiInitiatorNativeData(innerMemory);
                    break;
                default:
                    break;
            }
            // Zeroing nType turns the record back into the zeroed FCP form.
            Module1.memset(nativeMemory, 0, sizeof(uint));
        }

        /// <summary>
        /// Frees the port name and then clears the handle. A second call sees 0 and does not free
        /// it again.
        /// </summary>
        private unsafe void CleanUpVDFcpInitiatorNativeData(IntPtr nativeObj)
        {
            if (nativeObj == IntPtr.Zero)
                return;
            // Free the string.
            _VD_FCP_INITIATOR* nativeMemory = (_VD_FCP_INITIATOR*)nativeObj.ToPointer();
            if (nativeMemory->initiatorPortName != 0)
            {
                StringMarshaler.CleanUpNativeComString((int)nativeMemory->initiatorPortName);
                nativeMemory->initiatorPortName = 0;
            }
            Module1.memset(nativeMemory, 0, sizeof(uint));

        }

        /// <summary>
        /// Same pattern as the FCP case, applied to the iSCSI node name.
        /// </summary>
        private unsafe void CleanUpVDIscsiInitiatorNativeData(IntPtr nativeObj)
        {
            // Free the string.
            if (nativeObj == IntPtr.Zero)
                return;
            _VD_ISCSI_INITIATOR* nativeMemory = (_VD_ISCSI_INITIATOR*)nativeObj.ToPointer();
            if (nativeMemory->nodeName != 0)
            {
                StringMarshaler.CleanUpNativeComString((int)nativeMemory->nodeName);
                nativeMemory->nodeName = 0;
            }
            Module1.memset(nativeMemory, 0, sizeof(uint));

        }

		//GetInstance static method for creating VDInitiatorsArrayMarshaller instance.
		public static ICustomMarshaler GetInstance(string cookie)
		{
			// The cookie is ignored, and every caller gets the same lazily created instance.
			if(marshaler == null)
				marshaler = new VDInitiatorsArrayMarshaler();
			return marshaler;
		}
	}
}
