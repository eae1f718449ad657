using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SnapDrive.Nsf.Interfaces;

namespace SDAdaptor
{
    public partial class TransportProtocolInfoMarshaler : ICustomMarshaler
    {
        private static TransportProtocolInfoMarshaler marshaler = null;

        public virtual IntPtr MarshalManagedToNative(object managedObj)
        {
            if (managedObj == null)
            {
                return IntPtr.Zero;
            }

            return (IntPtr)managedObj;
        }

        public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            _PROTOCOLINFO* ptr = (_PROTOCOLINFO*)((void*)pNativeData);
            var result = new SDConfigurationStorageConnectionSetting();
            if (result == null)
            {
                throw new Exception("Could not allocate memory");
            }


            // Layout: Name pointer at byte 0, UserName at 4, Port at 8, Password at 12, protocol
            // code at 16, in 28-byte entries.
            result.Name = StringMarshaler.NativeToManagedString((char*)((void*)(*(int*)ptr)));
            result.Port = (ushort)(*(int*)((byte*)ptr + 8));
            uint num = (uint)(*(int*)((byte*)ptr + 16));
            // Codes 1 and 2 select HTTPS and HTTP; 3 and any unknown code fall back to localhost.
            switch (num)
            {
                case 1u:
                    result.Protocol = ConnectProtocol.HTTPS;
                    break;
                case 2u:
                    result.Protocol = ConnectProtocol.HTTP;
                    break;
                case 3u:
                    result.Protocol = ConnectProtocol.localhost;
                    break;
                default:
                    result.Protocol = ConnectProtocol.localhost;
                    break;
            }

            result.UserName = StringMarshaler.NativeToManagedString((char*)((void*)(*(int*)((byte*)ptr + 4))));
            result.Password = StringMarshaler.NativeToManagedString((char*)((void*)(*(int*)((byte*)ptr + 12))));
            return result;
        }

        public virtual unsafe List<SDConfigurationStorageConnectionSetting> MarshalNativeToManagedList(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            List<SDConfigurationStorageConnectionSetting> list = new List<SDConfigurationStorageConnectionSetting>();
            if (list == null)
            {
                throw new Exception("Could not allocate memory");
            }

            _PROTOCOLINFO__BUFFER* ptr = (_PROTOCOLINFO__BUFFER*)((void*)pNativeData);
            uint num = ptr->count;
            _PROTOCOLINFO* ptr2 = ptr->protocolInfo;
            ICustomMarshaler instance = GetInstance("");
            uint num2 = 0u;
            if (num2 < num)
            {
                _PROTOCOLINFO* ptr3 = ptr2;
                while (ptr3 != null)
                {
                    IntPtr intPtr = new IntPtr(ptr3);
                    var item = (SDConfigurationStorageConnectionSetting)instance.MarshalNativeToManaged(intPtr);
                    list.Add(item);
                    num2++;
                    // Advances by the 28-byte native stride rather than sizeof, so this must match
                    // the native struct layout.
                    ptr3 = (_PROTOCOLINFO*)((byte*)ptr3 + 28);
                    if (num2 >= num)
                    {
                        break;
                    }
                }
            }

            return list;
        }

        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            if (!(pNativeData == IntPtr.Zero))
            {
                _PROTOCOLINFO* ptr = (_PROTOCOLINFO*)((void*)pNativeData);
                CleanUpTransportProtocolInfo(ptr, 1u);
            }
        }

        public virtual unsafe void CleanUpNativeProtocolInfoArrayData(IntPtr pNativeData)
        {
            if (!(pNativeData == IntPtr.Zero))
            {
                _PROTOCOLINFO__BUFFER* ptr = (_PROTOCOLINFO__BUFFER*)((void*)pNativeData);
                // Calls the overload with a pointer and a count, which is separate from the two
                // private overloads below.
                CleanUpTransportProtocolInfo(*(&ptr->protocolInfo), ptr->count);
            }
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new TransportProtocolInfoMarshaler();
            }

            return marshaler;
        }

        /// <summary>
        /// Frees every entry's strings, then the array, and leaves the buffer empty so that a
        /// second call frees nothing.
        /// </summary>
        private unsafe void CleanUpTransportProtocolInfo(_PROTOCOLINFO__BUFFER* @ref)
        {
            uint num = @ref->count;
            if (num != 0 && @ref->protocolInfo != null)
            {
                int num2 = 0;
                uint num3 = 0u;
                if (num3 < num)
                {
                    num2 = 0;
                    do
                    {
                        // num2 is the byte offset of each entry: 0, 28, 56 and so on.
                        freeNestedProtocol((_PROTOCOLINFO*)((byte*)@ref->protocolInfo + num2));
                        num3++;
                        num2 += 28;
                    }
                    while (num3 < @ref->count);
                }

                Module1.CoTaskMemFree((void*)@ref->protocolInfo);
            }

            @ref->protocolInfo = null;
            @ref->count = 0u;
        }

        private unsafe void CleanUpTransportProtocolInfo(_PROTOCOLINFO* p)
        {
            if (p != null)
            {
                freeNestedProtocol(p);
                Module1.CoTaskMemFree((void*)p);
            }
        }

        /// <summary>
        /// Frees Name, UserName and Password (offsets 0, 4, 12) and zeroes each slot, so repeated
        /// calls do not free twice. Port and protocol hold no memory.
        /// </summary>
        private unsafe void freeNestedProtocol(_PROTOCOLINFO* @ref)
        {
            uint num = (uint)(*(int*)@ref);

            if (num != 0)
            {
                Module1.CoTaskMemFree((void*)num);
                *(int*)@ref = 0;
            }

            uint num2 = (uint)(*(int*)((byte*)@ref + 4));

            if (num2 != 0)
            {
                Module1.CoTaskMemFree((void*)num2);
                *(int*)((byte*)@ref + 4) = 0;
            }

            uint num3 = (uint)(*(int*)((byte*)@ref + 12));

            if (num3 != 0)
            {
                Module1.CoTaskMemFree((void*)num3);
                *(int*)((byte*)@ref + 12) = 0;
            }
        }
    }
}
