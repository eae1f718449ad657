// Stands in for MMC 3.0 (Microsoft.ManagementConsole): the installer base that registers a snap-in
// with MMC. There is no MMC registration here; MmcHost loads the snap-in from its command line.
using System.Configuration.Install;

namespace Microsoft.ManagementConsole
{
    public class SnapInInstaller : Installer
    {
        public SnapInInstaller()
        {
        }
    }
}
