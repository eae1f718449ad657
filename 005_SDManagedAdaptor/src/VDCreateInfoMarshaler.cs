/*
 * Copies the fields of a VDCreateInfo into a zeroed _VD_CREATE_INFO allocated with CoTaskMemAlloc,
 * and back again. The two names, volume and qtree, travel as StringMarshaler handles stored in
 * uint fields. Every other field is copied by value. Freeing the native structure is left to
 * Module1.CleanUp, and GetInstance hands out one shared instance.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
	/// <summary>
	/// Class to marshal VDCreateInfo class between native and Managed code.
	/// </summary>
	public class VDCreateInfoMarshaler: ICustomMarshaler{

		//This ICustomMarshaller implements methods used to marshall C# object to native
		//memory(unmanaged) and vice versa.
		private static VDCreateInfoMarshaler marshaler = null;

		/// <summary>
		/// A null object returns IntPtr.Zero and allocates nothing.
		/// </summary>
		public virtual IntPtr MarshalManagedToNative(object managedObj)
		{
			if (managedObj == null)
				return (IntPtr.Zero);
			SDManagedInterfaces.VDCreateInfo myCreateInfo = null;
			myCreateInfo  = (SDManagedInterfaces.VDCreateInfo)managedObj;
			unsafe{
				// The structure is allocated with CoTaskMemAlloc, and CleanUpNativeData later
				// passes it to Module1.CleanUp.
				_VD_CREATE_INFO *nativeMemory = (_VD_CREATE_INFO *)Module1.CoTaskMemAlloc((uint)(sizeof(_VD_CREATE_INFO)));
				if(nativeMemory == null)
				{
					throw new System.Exception("Could not allocate memory");
				}
				// Zeroing first leaves any field not assigned below at 0.
				Module1.memset(nativeMemory, 0, (uint)(sizeof(_VD_CREATE_INFO)));

				// The version is fixed at 1 on the way out. MarshalNativeToManaged does not read
				// it back.
				nativeMemory->dwVersion = 1;
				nativeMemory->uiMaxSnapDiskSize = myCreateInfo.uiMaxSnapDiskSize;
				nativeMemory->uiMaxNoSnapDiskSize =myCreateInfo.uiMaxNoSnapDiskSize;
				nativeMemory->uiMinDiskSize = myCreateInfo.uiMinDiskSize;
				nativeMemory->bSnapSched = myCreateInfo.bSnapSched;
				nativeMemory->bIsGPTPartitionSupported = myCreateInfo.bIsGPTPartitionSupported;
				nativeMemory->dwCreateUnicode = myCreateInfo.dwCreateUnicode;
                // Each name becomes a separate native string handle that the native side holds
                // until cleanup.
                nativeMemory->szVolName = (uint)StringMarshaler.ManagedToNativeComString(myCreateInfo.szVolName);
                nativeMemory->szQtreeName = (uint)StringMarshaler.ManagedToNativeComString(myCreateInfo.szQtreeName);
				nativeMemory->dwConvertUnicode = myCreateInfo.dwConvertUnicode;
				nativeMemory->dwNosnapdir = myCreateInfo.dwNosnapdir;;
				nativeMemory->bSpaceReserved = myCreateInfo.bSpaceReserved;

				return (IntPtr)nativeMemory;
			}
		}

		/// <summary>
		/// Builds a fresh VDCreateInfo from the structure. A zero pointer returns null.
		/// </summary>
		public virtual object MarshalNativeToManaged(IntPtr pNativeData ) 
		{
			if (pNativeData == IntPtr.Zero)
				return null;
			SDManagedInterfaces.VDCreateInfo  myCreateInfo = null;
			unsafe{
				_VD_CREATE_INFO *nativeMemory = (_VD_CREATE_INFO *)pNativeData.ToPointer();
				myCreateInfo = new SDManagedInterfaces.VDCreateInfo();
				if (myCreateInfo == null)
				{
					throw new System.Exception("Could not allocate memory");
				}
				//Copy the elements from the native structure to the managed instance.
				myCreateInfo.uiMaxSnapDiskSize = nativeMemory->uiMaxSnapDiskSize ;
				myCreateInfo.uiMaxNoSnapDiskSize = nativeMemory->uiMaxNoSnapDiskSize;
				myCreateInfo.uiMinDiskSize = nativeMemory->uiMinDiskSize;
				myCreateInfo.bSnapSched = nativeMemory->bSnapSched;
				myCreateInfo.bIsGPTPartitionSupported = nativeMemory->bIsGPTPartitionSupported;
                // The uint handles are cast back to int, which is the form that
                // StringMarshaler.NativeToManagedString takes.
                myCreateInfo.szVolName = StringMarshaler.NativeToManagedString((int)nativeMemory->szVolName);
                myCreateInfo.szQtreeName = StringMarshaler.NativeToManagedString((int)nativeMemory->szQtreeName);
				myCreateInfo.dwCreateUnicode = nativeMemory->dwCreateUnicode;
				myCreateInfo.dwConvertUnicode = nativeMemory->dwConvertUnicode;
				myCreateInfo.dwNosnapdir = nativeMemory->dwNosnapdir;
				myCreateInfo.bSpaceReserved = nativeMemory->bSpaceReserved;
				return myCreateInfo;
			}
		}

		/// <summary>
		/// Module1.CleanUp receives the structure pointer and does the release. A zero pointer is
		/// ignored.
		/// </summary>
		public virtual void CleanUpNativeData(IntPtr pNativeData)
		{
			if (pNativeData == IntPtr.Zero)
				return;
			unsafe{
				_VD_CREATE_INFO *nativeMemory = (_VD_CREATE_INFO *)pNativeData.ToPointer();
				Module1.CleanUp(nativeMemory);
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

		//GetInstance static method for creating VDCreateInfoMarshaller instance.
		public static ICustomMarshaler GetInstance(string cookie)
		{
			// The cookie is ignored, and every caller gets the same lazily created instance.
			if(marshaler == null)
				marshaler = new VDCreateInfoMarshaler();
			return marshaler;
		}
	}
}
