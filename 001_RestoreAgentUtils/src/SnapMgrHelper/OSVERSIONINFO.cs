/*
 * Sequential layout of the Win32 OSVERSIONINFOEX structure, so the size GetVersionEx receives
 * makes it fill the product type as well; szCSDVersion is a fixed 128-character buffer.
 */
using System.Runtime.InteropServices;

namespace SnapMgrHelper
{
    internal struct OSVERSIONINFO
    {
        public uint dwOSVersionInfoSize;
        public uint dwMajorVersion;
        public uint dwMinorVersion;
        public uint dwBuildNumber;
        public uint dwPlatformId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string szCSDVersion;
        public short wServicePackMajor;
        public short wServicePackMinor;
        public short wSuiteMask;
        public byte wProductType;
        public byte wReserved;
    }
}
