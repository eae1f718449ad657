/*
 * Singleton custom marshaler for initiator information, built lazily by GetInstance and then
 * reused. Its native-to-managed conversion reads nothing, and managed clean-up is empty.
 */
using System;
using System.Runtime.InteropServices;
using SDDRInterfaces;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    public partial class InitiatorInformationMarshaler : ICustomMarshaler
    {
        private static InitiatorInformationMarshaler marshaler = null;

        public static ICustomMarshaler GetInstance()
        {
            if (marshaler == null)
            {
                marshaler = new InitiatorInformationMarshaler();
            }
            return marshaler;
        }

        public virtual object MarshalNativeToManaged(IntPtr pNativeData)
        {
            // No native memory is touched, so every call returns null, including a call with
            // IntPtr.Zero.
            object result = null;

            return result;
        }


        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            return -1;
        }

    }
}
