using System;
using System.Runtime.InteropServices;
using System.Text;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// Shell functions used by the folder browser events.
    /// </summary>
    public static class SMShellMethods
    {
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern bool SHGetPathFromIDList(IntPtr pidl, StringBuilder pszPath);

        /// <summary>
        /// Frees an item ID list the shell allocated with the task allocator.
        /// </summary>
        public static void SHMemFree(IntPtr pidl)
        {
            if (pidl != IntPtr.Zero)
                Marshal.FreeCoTaskMem(pidl);
        }
    }
}
