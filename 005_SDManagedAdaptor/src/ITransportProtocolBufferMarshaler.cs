/*
 * Converts a native _PROTOCOLINFO__BUFFER into a List<TransportProtocol>, which
 * MarshalNativeToManaged returns boxed as object. Each entry is converted by the separate
 * ITransportProtocolMarshaler singleton, so single-protocol conversion lives in that class while
 * this class owns the buffer. CleanUpNativeData frees the whole buffer through Module1.CleanUp.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;
using System.Collections.Generic;

namespace SDManagedAdaptor
{
    public partial class ITransportProtocolBufferMarshaler : ICustomMarshaler
    {
        private static ITransportProtocolBufferMarshaler marshaler = null;


        public unsafe virtual  object MarshalNativeToManaged(IntPtr pNativeData)
        { 
            uint i;
            List<TransportProtocol> listObj=null;
            TransportProtocol obj=null;
            _PROTOCOLINFO__BUFFER* native;
            ICustomMarshaler marshaler;
            // Uses the per-protocol marshaler, not this class's own instance, to convert each
            // entry.
            marshaler = ITransportProtocolMarshaler.GetInstance("");
            // A zero pointer casts to null and returns null, not an empty list.
            native = (_PROTOCOLINFO__BUFFER*)pNativeData.ToPointer();
            if (native == null)
            {
                return null;
            }
            listObj = new List<TransportProtocol>();
            if (listObj == null)
            {
                throw new Exception("Could not allocate memory");
            }
            i = 0;
            while (i < native->count)
            {
                // Entry i is at pProtoInfo plus i * sizeof(_PROTOCOLINFO); count bounds the loop,
                // so 0 entries give an empty list.
                IntPtr ptrItem = new IntPtr(native->pProtoInfo + (i * sizeof(_PROTOCOLINFO)));             
                obj = (TransportProtocol)marshaler.MarshalNativeToManaged(ptrItem);
                listObj.Add(obj);
                i++;
            }
            return listObj;
        }       

        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
             
                return;
            }

            _PROTOCOLINFO__BUFFER* protocolInfo = (_PROTOCOLINFO__BUFFER*)pNativeData.ToPointer();

            Module1.CleanUp(protocolInfo);
        }
        public virtual void CleanUpManagedData(object ManagedObj)
        {

        }        
        /// <summary>
        /// Returns -1 rather than a byte size.
        /// </summary>
        public virtual int GetNativeDataSize()
        {
            int iData;
            iData = -1;
            return iData;
        }

      

        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new ITransportProtocolBufferMarshaler();
            }
            return marshaler;
        }

    }
}
