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
            if (strClr == null)
            {
                return null;
            }

            char* ptr = (char*)Module1.CoTaskMemAlloc((uint)((strClr.Length + 1) << 1));
            for (int i = 0; i < strClr.Length; i++)
            {
                ptr[i] = strClr[i];
            }
            ptr[strClr.Length] = '\0';
            return ptr;
        }
    }
}
