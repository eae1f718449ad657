using System.Runtime.InteropServices;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// The credentials Windows keeps for a managed server (Credential Manager).
    /// </summary>
    public static class CREDWRAPPER
    {
        private const int CRED_TYPE_DOMAIN_PASSWORD = 2;

        [DllImport("advapi32.dll", EntryPoint = "CredDeleteW", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CredDelete(string target, int type, int flags);

        /// <summary>
        /// Deletes the stored credentials of the server; false when none were stored.
        /// </summary>
        public static bool CredentialDelete(string serverName)
        {
            return CredDelete(serverName, CRED_TYPE_DOMAIN_PASSWORD, 0);
        }
    }
}
