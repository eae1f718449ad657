using System.Runtime.InteropServices;
using System.Text;

namespace SDManagedInterfaces
{
    /// <summary>
    /// Windows API calls of this library.
    /// </summary>
    internal static class Win32Call
    {
        /// <summary>
        /// The kinds of computer name GetComputerNameEx returns (values of the Windows API).
        /// </summary>
        internal enum COMPUTER_NAME_FORMAT
        {
            ComputerNameDnsDomain = 2
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        internal static extern bool GetComputerNameEx(COMPUTER_NAME_FORMAT NameType, StringBuilder lpBuffer, ref uint lpnSize);
    }
}
