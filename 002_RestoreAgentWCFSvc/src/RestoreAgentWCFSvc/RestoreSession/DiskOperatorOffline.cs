/*
 * Declares an internal DiskOperator subclass with only an empty constructor, so it adds nothing to
 * the base class.
 */
namespace RestoreAgentWCFSvc.RestoreSession
{
    using System.Management;
    using System.Security.Principal;
    using System.Security.Cryptography;
    using RestoreAgentUtils;
    using GaldaLor.SnapManager;
    using vDiskClient;

    internal class DiskOperatorOffline : DiskOperator
    {
        public DiskOperatorOffline() 
        {

        }
    }
}
