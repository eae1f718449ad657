/*
 * Asks the user to confirm disconnecting one iSCSI session, then ends it through the iSCSI fabric
 * service. Execute reads the target's session list only when the target's flags mark sessions as
 * present. It warns a second time when the session is the target's only one and LUNs are
 * connected. It ends the session only if an entry in that list has a valid adapter id matching the
 * chosen session's. The wait cursor is set before the call and restored in finally, and any error
 * is shown in a message box and yields false.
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
    public class DisconnectiSCSISessionCommand : CommandDelegator
    {
        /// <summary>
        /// Connected target whose session list is searched for the chosen session.
        /// </summary>
        SDConnectedISCITarget sdConnectediSCSItarget;
        /// <summary>
        /// Session to end; only its adapter-specific and adapter-unique ids are compared against
        /// the target's list.
        /// </summary>
        SDISCSISession iSCSISession;

        public DisconnectiSCSISessionCommand(SnapDriveServer svr, SDConnectedISCITarget target, SDISCSISession session) :
            base(svr)
        {
            this.sdConnectediSCSItarget = target;
            this.iSCSISession = session;
        }

        public override bool Execute()
        {
            SnapDriveInstanceList snapDriveInstanceList = SnapDriveInstanceList.GetUniqueInstance();
            SnapDriveInstanceNode snapDriveInstanceNode = snapDriveInstanceList.GetSnapDriveInstance(server.ServerName);
            bool bStatus = false;
            Cursor Cursor = Cursor.Current;
            List<SDISCSISession> session = null;
            try
            {
                if ((sdConnectediSCSItarget.info_specified_flags & (uint)SDConnectedISCITarget.InfoSpecifiedFlags.eSessions) != 0)
                {
                    session = sdConnectediSCSItarget.sessions;
                }

                String szDelConi = "";
                szDelConi = ResourceString.GetString(MessageConstants.IDS_DISCONNECT_ISCSI_SESSION);
                DialogResult dr = XtraMessageBox.Show(szDelConi, iSCSIConnectionsNode.szDisplayName,
                                                       MessageBoxButtons.YesNo,
                                                       MessageBoxIcon.Asterisk);

                if (dr == DialogResult.Yes)
                {
                    // The second prompt appears only when this is the last session (Count == 1)
                    // and the target has LUNs, e.g. number_of_luns = 2 with one session. Declining
                    // returns false before anything changes.
                    if (sdConnectediSCSItarget.number_of_luns > 0 && session != null && session.Count == 1)
                    {
                        szDelConi = ResourceString.GetString(MessageConstants.IDS_DELETE_ISCSI_CONNECTION_CONFIRM_SOME_LUNS);
                        dr = XtraMessageBox.Show(szDelConi, iSCSIConnectionsNode.szDisplayName,
                                                               MessageBoxButtons.YesNo,
                                                               MessageBoxIcon.Asterisk);
                        if (dr == DialogResult.No)
                            return bStatus;
                    }

                    Cursor.Current = Cursors.WaitCursor;                    
                    if (session != null && session.Count > 0)
                    {
                        for (int i = 0; i < session.Count; i++)
                        {
                            if ((session[i].info_specified_flags & (uint)SDISCSISession.InfoSpecifiedFlags.ADAPTER_ID_VALID) != 0)
                            {
                                // Both id parts must match. If no entry matches, the loop ends,
                                // bStatus stays false and no message is shown.
                                if ((session[i].session_id.adapter_specific == iSCSISession.session_id.adapter_specific)
                                        && (session[i].session_id.adapter_unique == iSCSISession.session_id.adapter_unique))
                                {                                    
                                    try
                                    {
                                        // The request passes the chosen session rather than the
                                        // list entry; the list only confirms the session belongs
                                        // to this target.
                                        IISCSIFabricServiceFactory.CreateInstance(server).channel.TerminateSession(server.HostName, iSCSISession);
                                    }
                                    catch (Exception e)
                                    {
                                        SDExceptionHandler ex = new SDExceptionHandler(e);
                                        // Rethrowing with the formatted disconnect-session failure
                                        // text lets the outer catch show it to the user and return
                                        // false.
                                        throw new Exception(MessageConstructor.ConstructErrorString(MessageConstants.IDS_DISCONNECT_SESSION_FAIL, ex.sdResult._message));
                                    }
                                    bStatus = true;
                                    break;
                                }
                            }
                        }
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
