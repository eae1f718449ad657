/*
 * Converts a native _tagIGroupInfoArray into a List<IGroupInformation> and releases that array
 * afterwards. MarshalNativeToManagedList reads the count, computes each element's address and
 * passes it to the shared instance's MarshalNativeToManaged, logging the index on every pass.
 * CleanUpNativeData hands the whole array to Module1.CleanUp.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;
using System.Collections.Generic;

namespace SDManagedAdaptor
{
    public partial class IGroupInformationMarshaler : ICustomMarshaler
    {
        private static IGroupInformationMarshaler marshaler = null;


        public unsafe virtual  void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {              
                return;
            }

            _tagIGroupInfoArray* igroupInfoArray = (_tagIGroupInfoArray*)pNativeData.ToPointer();

            Module1.CleanUp(igroupInfoArray);
        }
        public virtual void CleanUpManagedData(object ManagedObj)
        {

        }

        /// <summary>
        /// Has an empty body, so per-element cleanup does nothing; all freeing is left to
        /// CleanUpNativeData.
        /// </summary>
        public virtual void CleanUpIGroupInfoElement(IntPtr nativeObj)
        {
          
        }
        /// <summary>
        /// Always returns -1 rather than a byte size.
        /// </summary>
        public virtual int GetNativeDataSize()
        {
            int iData;
            iData = -1;
            return iData;
        }

        public unsafe virtual List<IGroupInformation> MarshalNativeToManagedList(IntPtr pNativeData)
        {
            uint i;
            List<IGroupInformation> listObj=null;
            IGroupInformation obj=null;
            _tagIGroupInfoArray* native;
            
            // The pointer is cast before the null test; an IntPtr.Zero input becomes a null
            // pointer and returns null below.
            native = (_tagIGroupInfoArray*)pNativeData.ToPointer();

            ICustomMarshaler marshaler;
            marshaler = IGroupInformationMarshaler.GetInstance(""); 

            if (native == null)
            {
                return null;
            }
            listObj = new List<IGroupInformation>();
            if (listObj == null)
            {
                throw new Exception("Could not allocate memory");
            }

            i = 0;
            while (i < native->count)
            {
                LogUtility.WriteLog("IGroupInformationMarshaler::MarshalNativeToManagedList: " + i);
                // Each element's offset is i times sizeof(_tagIGroupInfo) added to group_info, so
                // index 0 is group_info itself.
                IntPtr ptrItem = new IntPtr(native->group_info + (i * sizeof(_tagIGroupInfo)));                
               
                obj = (IGroupInformation)marshaler.MarshalNativeToManaged(ptrItem);



                listObj.Add(obj);
                i++;
            }
            return listObj;
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new IGroupInformationMarshaler();
            }
            return marshaler;
        }
    }
}
