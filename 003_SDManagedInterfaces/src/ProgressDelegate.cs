using System;

namespace SDManagedInterfaces
{
    /// <summary>
    /// Delegates to handle progress reporting.
    /// </summary>
    /// <param name="szPath">The lun path.</param>
    /// <param name="szMachineName">Name of the machine.</param>
    /// <param name="eProgress">The e progress.</param>
    public delegate void VLDOpProgress(string szPath, string szMachineName, M_EPROGTYPE eProgress);
    /// <summary>
    /// Delegates to handle progress reporting.
    /// </summary>
    /// <param name="szPath">The lun path.</param>
    /// <param name="szMachineName">Name of the machine.</param>
    /// <param name="eProgress">The e progress.</param>
    /// <param name="dwProgress">The dw progress.</param>
    public delegate void VLDOpPercentageProgress(string szPath, string szMachineName, M_EPROGTYPE eProgress, UInt32 dwProgress);
    /// <summary>
    /// Delegates to handle progress reporting.
    /// </summary>
    /// <param name="strSnapName">Name of the STR snap.</param>
    /// <param name="szMachineName">Name of the machine.</param>
    /// <param name="eProgress">The e progress.</param>
    public delegate void SnapOpProgress(string strSnapName, string szMachineName, M_EPROGTYPE eProgress);
    /// <summary>
    /// Delegates to handle progress reporting.
    /// </summary>
    /// <param name="strSnapName">Name of the STR snap.</param>
    /// <param name="szMachineName">Name of the machine.</param>
    /// <param name="eProgress">The e progress.</param>
    public delegate void SnapReady(string strSnapName, string szMachineName, M_EPROGTYPE eProgress);
}
