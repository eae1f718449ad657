using Microsoft.ManagementConsole;
using System.ComponentModel;

namespace SnapDriveSnapIn
{
    /// <summary>
    /// This class is meant to implement the 64 bit support MMC overrides
    /// </summary>
    [RunInstaller(true)]
    public class InstallUtilSupport : SnapInInstaller
    {
        /// <summary>
        /// An empty constructor is enough; the install behaviour comes from the SnapInInstaller
        /// base, picked up through RunInstaller.
        /// </summary>
        public InstallUtilSupport()
        {
        }
    }
    
}
