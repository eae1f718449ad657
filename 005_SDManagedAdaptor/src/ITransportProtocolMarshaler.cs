/*
 * Handles a single native _PROTOCOLINFO entry for the buffer marshaler, which obtains this class
 * through GetInstance to convert entries one by one. CleanUpNativeData passes a non-zero pointer
 * to Module1.CleanUp, and GetNativeDataSize reports -1.
 */
using System;
using System.Runtime.InteropServices;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    public partial class ITransportProtocolMarshaler : ICustomMarshaler
    {
        private static ITransportProtocolMarshaler marshaler = null;


        public unsafe virtual void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {

                return;
            }
            _PROTOCOLINFO* pTempStruct = (_PROTOCOLINFO*)pNativeData.ToPointer();
            Module1.CleanUp(pTempStruct);
        }
        public virtual void CleanUpManagedData(object ManagedObj)
        {

        }
        public virtual int GetNativeDataSize()
        {
            int iData;
            iData = -1;
            return iData;
        }

        /// <summary>
        /// The first call creates the shared instance; the cookie is unused.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new ITransportProtocolMarshaler();
            }
            return marshaler;
        }

    }
}
