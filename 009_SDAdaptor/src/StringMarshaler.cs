/*
 * Converts strings and string arrays between managed code and native UTF-16 buffers, and frees the
 * native side with the matching allocator. COM task strings and their pointer tables go to
 * CoTaskMemFree, and BSTRs go to SysFreeString. Reading helpers copy into new managed strings and
 * leave the native memory to the caller.
 */
using System;
using System.Collections;

using System.Linq;
using SnapDrive.Nsf.Common.Logging;

namespace SDAdaptor
{
    public partial class StringMarshaler
    {
        /// <summary>
        /// A null pointer is ignored, so callers can free unconditionally.
        /// </summary>
        public static unsafe void CleanUpNativeComString(char* strNative)
        {
            if (strNative != null)
            {
                Module1.CoTaskMemFree(strNative);
            }
        }

        /// <summary>
        /// Returns null for a null array. Otherwise it builds a CoTaskMem table with one native
        /// string per element, which the caller releases with CleanUpNativeComStringArray using the
        /// same length.
        /// </summary>
        public static unsafe char** ManagedToNativeComStringArray(string[] strClrArray)
        {
            if (strClrArray == null)
            {
                return null;
            }

            //allocate space for array of pointers
            int index = 0;
            // Each slot is sized to the pointer width; three strings take 12 bytes in a 32-bit
            // process and 24 bytes in a 64-bit one.
            char** ptr = (char**)Module1.CoTaskMemAlloc((uint)(strClrArray.Length * sizeof(char*)));
            // An empty array skips the fill, leaving a table with no slots.
            if (index < strClrArray.Length)
            {
                do
                {
                    ptr[index] = ManagedToNativeComString(strClrArray[index]);
                    index++;
                }
                while (index < strClrArray.Length);
            }
            return ptr;
        }

        /// <summary>
        /// A count of zero or a null table yields null, not an empty array, while a negative count
        /// falls through to an empty array. Each slot is copied up to its terminating null.
        /// </summary>
        public static unsafe string[] NativeComToManagedStringArray(char** pNativeData, int nCount)
        {
            if (nCount == 0)
            {
                return null;
            }

            if (pNativeData == null)
            {
                return null;
            }

            int index = 0;
            ArrayList arrayList = new ArrayList();
            if (index >= nCount)
            {
                return (string[])arrayList.ToArray(typeof(string));
            }

            do
            {
                arrayList.Add(new string(pNativeData[index]));
                index++;
            }
            while (index < nCount);
            return (string[])arrayList.ToArray(typeof(string));
        }


        /// <summary>
        /// Frees every non-null string in the first nArraySize slots and then the table, so the
        /// size must not exceed the slots allocated.
        /// </summary>
        public static unsafe void CleanUpNativeComStringArray(char** wszArray, int nArraySize)
        {

            if (wszArray != null)
            {
                int index = 0;
                if (index < nArraySize)
                {
                    do
                    {
                        // Each slot is read as a full pointer; a null slot is skipped and the
                        // table itself is still freed.
                        if (wszArray[index] != null)
                        {
                            Module1.CoTaskMemFree(wszArray[index]);
                        }
                        index++;
                    }
                    while (index < nArraySize);
                }
                Module1.CoTaskMemFree(wszArray);
            }
        }

        /// <summary>
        /// Reads the block at *pNativeData as back-to-back null-terminated strings ended by an
        /// empty one. For a b NUL c NUL NUL it reads ab and steps 3 characters, then reads c and
        /// steps 2, then stops, giving two items. A block starting with NUL gives an empty list,
        /// and a null block gives null.
        /// </summary>
        public static unsafe ArrayList NativeComToManagedStringArrayList(char** pNativeData)
        {
            char* ptr = (char*)(*pNativeData);

            if (ptr == null)
            {
                return null;
            }
            ArrayList arrayList = new ArrayList();

            if (*(short*)ptr != 0)
            {
                do
                {
                    string text = new string(ptr);
                    arrayList.Add(text);
                    ptr += text.Length + 1;
                }
                while (*(short*)ptr != 0);
            }

            return arrayList;
        }


        /// <summary>
        /// Returns null for a null pointer, or an empty string after logging if the copy throws.
        /// The copy stops at the first null character rather than using the BSTR length prefix.
        /// </summary>
        public static unsafe string NativeBSTRToManagedString(char* strNative)
        {
            string text = null;
            System.Exception exception = null;
            text = string.Empty;
            try
            {
                if (strNative == null)
                {
                   return null;
                }
                text = System.Runtime.InteropServices.Marshal.PtrToStringUni((IntPtr)strNative);
            }
            catch (System.Exception ex)
            {
                exception = ex;
                NsfLogger.LogError("NativeBSTRToManagedString Failed. " + exception.Message);
            }
            return text;
        }

        /// <summary>
        /// BSTRs need SysFreeString, not the CoTaskMemFree used for COM task strings.
        /// </summary>
        public static unsafe void CleanUpNativeBSTR(char* strNative)
        {
            if (strNative != null)
            {
                Module1.SysFreeString(strNative);
            }
        }

        /// <summary>
        /// Follows the same rules as NativeBSTRToManagedString: null in gives null out, and a
        /// failed copy is logged and yields an empty string.
        /// </summary>
        public static unsafe string NativeToManagedString(char* strNative)
        {
            string text = null;
            System.Exception exception = null;
            text = string.Empty;
            try
            {
                if (strNative == null)
                {
                   return null;
                }
                text = System.Runtime.InteropServices.Marshal.PtrToStringUni((IntPtr)strNative);
            }
            catch (System.Exception ex)
            {
                exception = ex;
                NsfLogger.LogError("NativeToManagedString Failed. " + exception.Message);
            }
            return text;
        }
    }
}
