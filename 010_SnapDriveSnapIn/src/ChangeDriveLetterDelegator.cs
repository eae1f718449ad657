/*
 * Lets the user add, change or remove a drive letter or mount path on a virtual disk, then writes
 * the new mount list back onto the operation. Start reads system info over the LUN provisioning
 * channel and shows ChangeDriveLetterPathForm modally. On OK it starts a BackgroundWorker whose
 * DoWork calls Run. Run reads the user's choice from the still-open form, calls
 * AddVolumeMountPoint or RemoveVolumeMountPoint, mirrors the change in volume_path_names, rebuilds
 * the display string and fires the status. Failures mark the operation failed and show an error
 * box.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading;
using SDManagedInterfaces;
using SDManagedResources;

namespace SnapDriveSnapIn
{
    public class ChangeDriveLetterDelegator : ThreadDelegator
    {
        /// <summary>
        /// The disk operation whose VirtualDiskInfo supplies the starting mount list and receives
        /// the updated list, display string and status from Run.
        /// </summary>
        DiskOperation operation;
        ChangeDriveLetterPathForm form;
        /// <summary>
        /// Display string rebuilt by Run: entries joined by "; ", with ":\" appended to
        /// one-character entries, e.g. ["E", "C:\mnt\data"] gives "E:\; C:\mnt\data".
        /// </summary>
        public string strMountPoints = "";
        /// <summary>
        /// Drive letters are held as a single character and mount paths in full; Run relies on a
        /// letter, when present, being element 0.
        /// </summary>
        List<string> volume_path_names = new List<string>();

        public ChangeDriveLetterDelegator(SnapDriveServer svr, DiskOperation operation)
            : base(svr)
        {
            this.operation = operation;
        }

        public override bool Start()
        {
            base.Start();

            VDSysInfoBuffer vdSysInfoBuffer = null;

            volume_path_names = operation.VirtualDiskInfo.VolumePathNames;
            LUNProvisioningClientFactory.CreateInstance(svr).channel.GetVirtualDiskSystemInfo(false, out vdSysInfoBuffer);

            // The list is passed by ref, so the form can work on and replace this field's list.
            form = new ChangeDriveLetterPathForm(svr, vdSysInfoBuffer, ref volume_path_names, operation.VirtualDiskInfo.szVolumeName, operation.VirtualDiskInfo.bShared);
            DialogResult result = form.ShowDialog();

            if (result == DialogResult.OK)
            {
                // The form is only hidden, not disposed, because Run reads UserActionType,
                // pVolumeName, strNewMount and szText from it on the worker thread;
                // RunWorkerCompleted disposes it afterwards.
                form.Hide();
                LogUtility.WriteLog("ChangeDriveLetterAndPath::BackgroundWorker created");
                worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                worker.RunWorkerAsync();
            }
            else
            {
                // On cancel no worker is started, so the completed handler never runs and the form
                // must be disposed here.
                if (form != null)
                {
                    form.Dispose();
                }
            }
            // Returns true whether the user confirmed or cancelled.
            return true;
        }

        public override void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            LogUtility.WriteLog("ChangeDriveLetterAndPath::worker_RunWorkerCompleted called");
            if (form != null)
            {
                // Runs after Run has finished reading the form, so disposing here is the earliest
                // point that is free of conflicts.
                form.Dispose();
            }
            LogUtility.WriteLog("ChangeDriveLetterAndPath::worker_RunWorkerCompleted finished");
        }

        public override void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            LogUtility.WriteLog("ChangeDriveLetterAndPath::worker_DoWork called");
            Run();
            LogUtility.WriteLog("ChangeDriveLetterAndPath::worker_DoWork finished");
        }

        public override void Run()
        {
            bool bUIOperationStarted = false;
            try
            {
                // NoAction leaves without touching the operation or firing any status.
                if (form.UserActionType == ChangeDriveLetterUserActionType.NoAction)
                {
                    return;
                }
                else if (form.UserActionType == ChangeDriveLetterUserActionType.AddOperation || form.UserActionType == ChangeDriveLetterUserActionType.ChangeOperation)
                {
                    // Tracks whether the progress form is open, so the catch block closes it only
                    // when it is still showing.
                    bUIOperationStarted = true;
                    snapDriveInstanceNode.ShowProgressForm(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_ADDINGT_39") + "... ",
                        SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_PLEASEW_4"), new System.Drawing.Size(350, 50));
                    // Add and Change both go through AddVolumeMountPoint; only the local list
                    // update below differs.
                    LUNProvisioningClientFactory.CreateInstance(svr).channel.AddVolumeMountPoint(form.pVolumeName, form.strNewMount, true);
                    snapDriveInstanceNode.CloseProgressForm();
                    // Cleared right after closing the progress form, so a later failure does not
                    // close it a second time.
                    bUIOperationStarted = false;
                    if (form.UserActionType == ChangeDriveLetterUserActionType.AddOperation)
                    {
                        // Drive letters go to the front of the list, as one character, and paths
                        // to the end, so a letter, when present, is element 0.
                        if (false == DiskCreateInfo.IsItADriveLetter(form.strNewMount))
                        {
                            volume_path_names.Add(form.strNewMount);
                        }
                        else
                        {
                            // The new letter is placed first and the old entries follow; the
                            // combined list is then copied back into the existing list object
                            // rather than assigning a new one.
                            List<string> list = new List<string>();
                            list.Add(DiskCreateInfo.AddSlashesInMountPoint(form.strNewMount));
                            for (int iIndex = 0; iIndex < volume_path_names.Count; iIndex++)
                            {
                                list.Add(volume_path_names[iIndex]);
                            }
                            volume_path_names.Clear();
                            for (int iIndex = 0; iIndex < list.Count; iIndex++)
                            {
                                volume_path_names.Add(list[iIndex]);
                            }
                        }
                    }
                    else if (form.UserActionType == ChangeDriveLetterUserActionType.ChangeOperation)
                    {
                        // Change overwrites element 0, which holds the drive letter by the
                        // ordering rule above; an empty list makes this index throw, and the catch
                        // below handles it as a failure.
                        volume_path_names[0] = DiskCreateInfo.AddSlashesInMountPoint(form.strNewMount);
                    }
                }
                else if (form.UserActionType == ChangeDriveLetterUserActionType.DeleteOperation)
                {
                    bUIOperationStarted = true;
                    snapDriveInstanceNode.ShowProgressForm(SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_THREADDE_REMOVIN_365"),
                        SDResourceAccessor.GetString("IDS_SNAPDRIVESNAPIN_COMMANDD_PLEASEW_4"), new System.Drawing.Size(350, 50));
                    LUNProvisioningClientFactory.CreateInstance(svr).channel.RemoveVolumeMountPoint(form.pVolumeName,
                        form.szText);
                    snapDriveInstanceNode.CloseProgressForm();
                    bUIOperationStarted = false;
                    // Stored letters are one character, so a removed letter such as "F:\" is cut
                    // down to "F" before the search.
                    if (DiskCreateInfo.IsItADriveLetter(form.szText))
                    {
                        form.szText = form.szText[0].ToString();
                    }
                    for (int iIndex = 0; iIndex < volume_path_names.Count; iIndex++)
                    {
                        // The comparison ignores case, and the loop stops after the first match,
                        // so at most one entry is removed.
                        if (string.Compare(volume_path_names[iIndex], form.szText, true) == 0)
                        {
                            volume_path_names.Remove(volume_path_names[iIndex]);
                            break;
                        }
                    }
                }
                strMountPoints = "";
                for (int iIndex = 0; iIndex < volume_path_names.Count; iIndex++)
                {
                    strMountPoints += volume_path_names[iIndex];
                    // A one-character entry is a drive letter and gets ":\" appended for display.
                    if (volume_path_names[iIndex].Length == 1)
                    {
                        strMountPoints += ":\\";
                    }
                    if (iIndex < volume_path_names.Count - 1)
                    {
                        strMountPoints += "; ";
                    }
                }
                // The list, display string and modified flag are written back together before
                // status Done is fired with an empty SDResult.
                operation.VirtualDiskInfo.VolumePathNames = volume_path_names;
                operation.VirtualDiskInfo.MountPoints = strMountPoints;
                operation.VirtualDiskInfo.bMountPointModified = true;
                operation.OperationStatus = SDOperationStatus.OperationDone;
                operation.OperationResult = new SDResult();
                Fire_SetOperationStatus(operation);
            }
            catch (ThreadAbortException tae)
            {
                // A thread abort is only logged; the operation status is left unchanged.
                LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + tae.Message);
            }
            catch (Exception ex)
            {
                // The exception becomes an SDResult on the operation, and its message is shown
                // under the form's title.
                SDExceptionHandler sdExceptionHandler = new SDExceptionHandler(ex);
                operation.OperationResult = sdExceptionHandler.sdResult;
                operation.OperationStatus = SDOperationStatus.OperationFailed;
                string szMessage = sdExceptionHandler.sdResult._message;
                if (bUIOperationStarted)
                {
                    snapDriveInstanceNode.CloseProgressForm();
                }
                snapDriveInstanceNode.ShowMessageBox(
                    MessageConstructor.ConstructErrorString(
                        MessageConstants.IDS_FAILED_CHANGE_VOLUME_PATH, sdExceptionHandler.sdResult._message), form.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
