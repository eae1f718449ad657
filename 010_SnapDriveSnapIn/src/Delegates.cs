/*
 * Delegate signatures the snap-in uses to pass operation status, messages, cleanup of failed
 * operations, tree node and icon changes, and LUN path changes between its parts; every one
 * returns void.
 */
using SDManagedInterfaces;

namespace SnapDriveSnapIn
{
    public delegate void SetOperationStatus(SDOperation operation);
    public delegate void CallbackMessage(SDOperation operation, string sMachineName, string sMessage);
    public delegate void CleanupFailedOpDelegate(SDOperation currentoperation);
    public delegate void DeleteDummyNodeDelegate(bool bFocusNext);
    public delegate void InsertVirtualDiskDelegate(VDInfo vdInfo, SDOperation operation, bool bFocus);
    public delegate void ManageActionItemStateDelegate();
    public delegate void ResetIconDelegate();
    public delegate void ErrorDetailsClosed(SDOperation operation);
    public delegate void LunPathChanged(string szFilerName, string szLunPath, bool bIsLunNode);
}
