/*
 * Converts strings between managed and native memory for the native interface. The
 * managed-to-native methods copy text into COM task memory, and the matching CleanUp methods free
 * it with FreeCoTaskMem. The native-to-managed overloads read ANSI or UTF-16 text: a null pointer
 * gives null, and a caught exception is printed to the console and gives an empty string. Two
 * further methods convert an 8-byte value to and from colon-separated hex text; that path
 * allocates with NativeMethods.MyMalloc rather than COM task memory.
 */
using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using SDManagedInterfaces;

namespace SDManagedAdaptor
{
    public class StringMarshaler
    {
        /// <summary>
        /// Returns a null-terminated UTF-16 copy in COM task memory that the caller owns and
        /// releases with CleanUpNativeComString; null input is logged and gives a null pointer.
        /// </summary>
        public static unsafe ushort* ManagedToNativeComString(string strCLR)
        {
            if (null == strCLR)
            {
                LogUtility.WriteLog("ManagedToNativeComString returned because null");
                return null;
            }
            IntPtr h = Marshal.StringToCoTaskMemUni(strCLR);
            var retVal = (ushort*)h.ToPointer();
            return retVal;
        }

        /// <summary>
        /// Returns a null-terminated ANSI copy in COM task memory for release with
        /// CleanUpNativeAnsiString; null input gives a null pointer without logging.
        /// </summary>
        public static unsafe byte* ManagedToNativeAnsiString(string strCLR)
        {
            if (null == strCLR)
            {
                return null;
            }
            IntPtr h = Marshal.StringToCoTaskMemAnsi(strCLR);
            var retVal = (byte*)h.ToPointer();
            return retVal;
        }

        /// <summary>
        /// A null pointer is ignored, so freeing the result of a null conversion is harmless.
        /// </summary>
        public static unsafe void CleanUpNativeComString(ushort* strNative)
        {
            if (null == strNative)
                return;

            IntPtr ptr = new IntPtr(strNative);
            Marshal.FreeCoTaskMem(ptr);
        }

        public static unsafe void CleanUpNativeAnsiString(byte* strNative)
        {
            if (null == strNative)
                return;

            IntPtr ptr = new IntPtr(strNative);
            Marshal.FreeCoTaskMem(ptr);
        }

        /// <summary>
        /// retVal starts as empty, so a caught exception returns "" while a null pointer returns
        /// null, letting callers tell the two apart.
        /// </summary>
        public static unsafe string NativeToManagedString(byte* strNative)
        {
            string retVal = null;
            retVal = string.Empty;
            System.Exception e = null;
            try
            {
                if (null == strNative)
                    return null;

                retVal = Marshal.PtrToStringAnsi(new IntPtr(strNative));
            }
            catch (System.Exception ex)
            {
                e = ex;
                Console.WriteLine(e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Copies iCount characters rather than stopping at a terminator; a negative count throws
        /// inside the try and yields "".
        /// </summary>
        public static unsafe string NativeToManagedString(sbyte* strNative, int iCount)
        {
            string retVal = null;
            retVal = string.Empty;
            System.Exception e = null;
            try
            {
                if (null == strNative)
                    return null;

                retVal = Marshal.PtrToStringAnsi(new IntPtr(strNative), iCount);
            }
            catch (System.Exception ex)
            {
                e = ex;
                Console.WriteLine(e.Message);
            }
            return retVal;
        }

        public static unsafe string NativeToManagedString(sbyte* strNative)
        {
            string retVal = null;
            retVal = string.Empty;
            System.Exception e = null;
            try
            {
                if (null == strNative)
                {
                    LogUtility.WriteLog("NativeToManagedString2 returned because null");
                    return null;
                } 

                retVal = Marshal.PtrToStringAnsi(new IntPtr(strNative));
            }
            catch (System.Exception ex)
            {
                e = ex;
                Console.WriteLine(e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Reads UTF-16 up to the first null character.
        /// </summary>
        public static unsafe string NativeToManagedString(ushort* strNative)
        {
            string retVal = null;
            retVal = string.Empty;
            System.Exception e = null;
            try
            {
                if (null == strNative)
                {
                    LogUtility.WriteLog("NativeToManagedString returned because null");
                    return null;
                }

                retVal = Marshal.PtrToStringUni(new IntPtr(strNative));
            }
            catch (System.Exception ex)
            {
                e = ex;
                Console.WriteLine(e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Converts the same way as the UTF-16 overload, reading up to the first null character and
        /// not using a BSTR length prefix.
        /// </summary>
        public static unsafe string NativeBSTRToManagedString(ushort* strNative)
        {
            string retVal = null;
            retVal = string.Empty;
            System.Exception e = null;
            try
            {
                if (null == strNative)
                    return null;

                retVal = Marshal.PtrToStringUni(new IntPtr(strNative));
            }
            catch (System.Exception ex)
            {
                e = ex;
                Console.WriteLine(e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Formats the first 8 bytes as lowercase two-digit hex joined by colons; bytes 10 00 00 00
        /// C9 12 34 56 give "10:00:00:00:c9:12:34:56". The pointer must address at least 8 readable
        /// bytes.
        /// </summary>
        public static unsafe string NativeToManagedStringWWN(byte* strNative)
        {
            string retVal = null;
            byte[] arr = null;
            retVal = string.Empty;
            System.Exception e = null;

            try
            {
                if (null == strNative)
                    return null;

                arr = new byte[8];
                for (int i = 0; i < 8; i++)
                    arr[i] = *(strNative + i);

                retVal = System.String.Format("{0:x2}:{1:x2}:{2:x2}:{3:x2}:{4:x2}:{5:x2}:{6:x2}:{7:x2}", arr[0], arr[1], arr[2], arr[3], arr[4], arr[5], arr[6], arr[7]);
            }
            catch (System.Exception ex)
            {
                e = ex;
                Console.WriteLine(e.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Splits the text on ':' and parses each field as hex into an 8-byte block; null input
        /// returns null before anything is allocated.
        /// </summary>
        public static unsafe byte* ManagedStringWWNToCharArr(string strNative)
        {
            Regex rx = null;
            string[] arr = null;
            System.Exception e = null;
            byte* retVal = null;
            if (null == strNative)
                return null;
            try
            {
                //8 is the fixed length expected
                retVal = (byte*)NativeInterface.Native.NativeMethods.MyMalloc(8);

                // A failed allocation throws into the catch below, which prints the message and
                // returns the null pointer.
                if (retVal == null)
                {
                    throw new System.Exception("Could not allocate memory");
                }
                // Zeroing first means bytes left unparsed stay 0, because a parse failure still
                // returns the partly filled block.
                NativeInterface.Native.NativeMethods.memset(retVal, 0, 8);
                rx = new Regex(":");
                arr = rx.Split(strNative);
                // Fields past the eighth are ignored; with fewer than eight, indexing throws and
                // only the leading bytes are set, so "10:00:c9" fills three bytes. A field "c9"
                // parses to 201 and is stored as bit pattern 0xC9.
                for (int i = 0; i < 8; i++)
                {
                    int val = Convert.ToInt32(arr[i], 16);
                    *(sbyte*)(retVal + i) = (sbyte)val;
                }
            }
            catch (System.Exception ex)
            {
                e = ex;
                Console.WriteLine(e.Message);
            }
            return retVal;
        }
    }
}
