/*
 * Turns native protocol-info records into SDConfigurationStorageConnectionSetting objects, either
 * singly or from a buffer holding a count and a pointer to consecutive records, and frees those
 * records. The layout read here has the name pointer at offset 0, the user name at 4, the port at
 * 8, the password at 12 and the protocol code at 16, with records 28 bytes apart. Cleanup frees
 * each record's strings before the memory holding the records. One shared instance comes from
 * GetInstance.
 */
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

            // Unboxes the argument, so anything other than a boxed IntPtr throws
            // InvalidCastException.
            return (IntPtr)managedObj;
        }

        public virtual unsafe object MarshalNativeToManaged(IntPtr pNativeData)
        {
            if (pNativeData == IntPtr.Zero)
            {
                return null;
            }

            _PROTOCOLINFO* ptr = (_PROTOCOLINFO*)pNativeData;
            var result = new SDConfigurationStorageConnectionSetting();
            if (result == null)
            {
                throw new Exception("Could not allocate memory");
            }


            // Each field is read as a 4-byte value at its fixed offset. String fields are copied,
            // so the native record still needs freeing.
            result.Name = StringMarshaler.NativeToManagedString((char*)*(int*)ptr);
            result.Port = (ushort)(*(int*)((byte*)ptr + 8));
            uint protocolCode = (uint)(*(int*)((byte*)ptr + 16));
            // Code 1 is HTTPS and 2 is HTTP. Code 3, or any other value such as 7, becomes
            // localhost.
            switch (protocolCode)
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

            result.UserName = StringMarshaler.NativeToManagedString((char*)*(int*)((byte*)ptr + 4));
            result.Password = StringMarshaler.NativeToManagedString((char*)*(int*)((byte*)ptr + 12));
            return result;
        }

        /// <summary>
        /// A count of zero or a null record pointer gives an empty list. Otherwise records are read
        /// at byte offsets 0, 28, 56 and so on until count items are added, so for a count of 3 the
        /// last one starts at 56.
        /// </summary>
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

            _PROTOCOLINFO__BUFFER* ptr = (_PROTOCOLINFO__BUFFER*)pNativeData;
            uint count = ptr->count;
            ICustomMarshaler instance = GetInstance("");
            uint index = 0u;
            if (index < count)
            {
                _PROTOCOLINFO* entry = ptr->protocolInfo;
                while (entry != null)
                {
                    var item = (SDConfigurationStorageConnectionSetting)instance.MarshalNativeToManaged(new IntPtr(entry));
                    list.Add(item);
                    index++;
                    entry = (_PROTOCOLINFO*)((byte*)entry + 28);
                    if (index >= count)
                    {
                        break;
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Treats the pointer as one record and passes it with a count of one.
        /// </summary>
        public virtual unsafe void CleanUpNativeData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
            {
                _PROTOCOLINFO* ptr = (_PROTOCOLINFO*)pNativeData;
                CleanUpTransportProtocolInfo(ptr, 1u);
            }
        }

        /// <summary>
        /// Frees the records the buffer points to, using the buffer's own count.
        /// </summary>
        public virtual unsafe void CleanUpNativeProtocolInfoArrayData(IntPtr pNativeData)
        {
            if (pNativeData != IntPtr.Zero)
            {
                _PROTOCOLINFO__BUFFER* ptr = (_PROTOCOLINFO__BUFFER*)pNativeData;
                CleanUpTransportProtocolInfo(ptr->protocolInfo, ptr->count);
            }
        }

        public virtual void CleanUpManagedData(object ManagedObj)
        {
        }

        /// <summary>
        /// Returns -1, so no fixed native size is reported.
        /// </summary>
        public virtual int GetNativeDataSize()
        {
            return -1;
        }

        /// <summary>
        /// Creates the shared instance on first call; the cookie is ignored.
        /// </summary>
        public static ICustomMarshaler GetInstance(string cookie)
        {
            if (marshaler == null)
            {
                marshaler = new TransportProtocolInfoMarshaler();
            }

            return marshaler;
        }

        /// <summary>
        /// Frees each record's strings, then the block holding the records, and finally resets the
        /// buffer to a null pointer and a count of zero, so a second call frees nothing.
        /// </summary>
        private unsafe void CleanUpTransportProtocolInfo(_PROTOCOLINFO__BUFFER* buffer)
        {
            uint count = buffer->count;
            // A zero count or null pointer skips the freeing, but the buffer is still reset below.
            if (count != 0 && buffer->protocolInfo != null)
            {
                int offset = 0;
                uint index = 0u;
                if (index < count)
                {
                    offset = 0;
                    do
                    {
                        // offset is the byte offset of each entry: 0, 28, 56 and so on.
                        freeNestedProtocol((_PROTOCOLINFO*)((byte*)buffer->protocolInfo + offset));
                        index++;
                        offset += 28;
                    }
                    while (index < buffer->count);
                }

                Module1.CoTaskMemFree(buffer->protocolInfo);
            }

            buffer->protocolInfo = null;
            buffer->count = 0u;
        }

        /// <summary>
        /// Frees the strings inside one record and then the record itself; null is ignored.
        /// </summary>
        private unsafe void CleanUpTransportProtocolInfo(_PROTOCOLINFO* p)
        {
            if (p != null)
            {
                freeNestedProtocol(p);
                Module1.CoTaskMemFree(p);
            }
        }

        /// <summary>
        /// Frees the name, user name and password pointers at offsets 0, 4 and 12, and zeroes each
        /// one after freeing it so a repeated pass over the same record skips it.
        /// </summary>
        private unsafe void freeNestedProtocol(_PROTOCOLINFO* protocolInfo)
        {
            uint name = (uint)(*(int*)protocolInfo);

            if (name != 0)
            {
                Module1.CoTaskMemFree((void*)name);
                *(int*)protocolInfo = 0;
            }

            uint userName = (uint)(*(int*)((byte*)protocolInfo + 4));

            if (userName != 0)
            {
                Module1.CoTaskMemFree((void*)userName);
                *(int*)((byte*)protocolInfo + 4) = 0;
            }

            uint password = (uint)(*(int*)((byte*)protocolInfo + 12));

            if (password != 0)
            {
                Module1.CoTaskMemFree((void*)password);
                *(int*)((byte*)protocolInfo + 12) = 0;
            }
        }
    }
}
