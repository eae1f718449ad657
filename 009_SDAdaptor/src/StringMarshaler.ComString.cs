using System.Runtime.InteropServices;

namespace SDAdaptor
{
    public partial class StringMarshaler
    {
        /// <summary>
        /// Copies the string into null-terminated task memory, which the caller frees with
        /// CleanUpNativeComString. A null string gives a null pointer.
        /// </summary>
        public static unsafe char* ManagedToNativeComString(string strClr)
        {
            return (char*)Marshal.StringToCoTaskMemUni(strClr);
        }
    }
}
