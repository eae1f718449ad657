/*
 * Confirms with the user and disconnects a whole iSCSI target from the server's host through the
 * iSCSI fabric service. A second prompt appears whenever the target reports any LUNs, and
 * declining either prompt returns false with no change. The disconnect is sent only when the
 * target's flags mark its session list as present and that list is non-empty; otherwise Execute
 * returns false without a message. Failures become a formatted error shown in a message box, and
 * the cursor is restored in finally.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    public class DisconnectiSCSITargetCommand : CommandDelegator
    {
        SDConnectedISCITarget sdConnectediSCSItarget;

        public DisconnectiSCSITargetCommand(SnapDriveServer svr, SDConnectedISCITarget target) :
            base(svr)
        {
            this.sdConnectediSCSItarget = target;
        }

        public override bool Execute()
        {
            SnapDriveInstanceList snapDriveInstanceList = SnapDriveInstanceList.GetUniqueInstance();
            SnapDriveInstanceNode snapDriveInstanceNode = snapDriveInstanceList.GetSnapDriveInstance(server.ServerName);
            bool bStatus = false;
            Cursor Cursor = Cursor.Current;
            try
            {
                String szDelConi = "";
                szDelConi = ResourceString.GetString(MessageConstants.IDS_DISCONNECT_ISCSI_TARGET_CONFIRM);
                DialogResult dr = XtraMessageBox.Show(szDelConi, iSCSIConnectionsNode.szDisplayName,
                                                       MessageBoxButtons.YesNo,
                                                       MessageBoxIcon.Asterisk);

                if (dr == DialogResult.Yes)
                {
                    // Unlike the session command, this warning does not depend on how many
                    // sessions the target has; any LUN count above zero triggers it.
                    if (sdConnectediSCSItarget.number_of_luns > 0)
                    {
                        szDelConi = ResourceString.GetString(MessageConstants.IDS_DELETE_ISCSI_CONNECTION_CONFIRM_SOME_LUNS);
                        dr = XtraMessageBox.Show(szDelConi, iSCSIConnectionsNode.szDisplayName,
                                                               MessageBoxButtons.YesNo,
                                                               MessageBoxIcon.Asterisk);
                        if (dr == DialogResult.No)
                            return bStatus;
                    }                        
                   
                    Cursor.Current = Cursors.WaitCursor;
                    // The session list is read only after both prompts, and only when the
                    // eSessions flag says it was filled in.
                    List<SDISCSISession> session = null;
                    if ((sdConnectediSCSItarget.info_specified_flags & (uint)SDConnectedISCITarget.InfoSpecifiedFlags.eSessions) != 0)
                    {
                        session = sdConnectediSCSItarget.sessions;
                    }

                    // A target with zero sessions, or one whose flags omit sessions, is treated as
                    // nothing to disconnect and yields false.
                    if (session != null && session.Count > 0)
                    {
                        try
                        {

                            // The target is identified by its name alone, on the server's host
                            // name.
                            IISCSIFabricServiceFactory.CreateInstance(server).channel.DisconnectTarget(server.HostName, sdConnectediSCSItarget.name);

                        }
                        catch (Exception e)
                        {
                            SDExceptionHandler ex = new SDExceptionHandler(e);
                            // Wrapping the error with the disconnect-target failure text lets the
                            // outer catch display it and return false.
                            throw new Exception(MessageConstructor.ConstructErrorString(MessageConstants.IDS_DISCONNECT_TARGET_FAIL, ex.sdResult._message));

                        }
                        bStatus = true;
                    }
                }
                return bStatus;
            }
            catch (Exception e)
            {               
                XtraMessageBox.Show(e.Message, GlobalConstants.SnapDriveCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return bStatus;
            }
            finally
            {
                Cursor.Current = Cursor;                
            }
        }
    }
}
