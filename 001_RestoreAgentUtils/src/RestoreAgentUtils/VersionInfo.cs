/*
 * Reads the product's version string from a fixed registry value under HKLM.
 */
using Microsoft.Win32;

namespace RestoreAgentUtils
{
    public static class VersionInfo
    {
        private const string regKey = @"SOFTWARE\Microsoft\MMC\SnapIns\FX:{37ea8d08-f5c5-4616-bb21-3beb50cc7495}";
        private const string Strvalue = "VersionStringIndirect";

        public static string GetRestoreAgentVersion()
        {
            string strVersion = string.Empty;

            // The key must exist, since OpenSubKey gives null when it is missing; a missing value
            // yields null.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(regKey);
            strVersion = (string)key.GetValue(Strvalue);
            Registry.LocalMachine.Close();

            return strVersion;
        }
    }
}
