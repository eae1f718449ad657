/*
 * Refreshes the server's list of virtual disks on a dedicated thread. Start marks the operation
 * started and launches Run. Run enumerates the disks, stores the list and a refresh time on the
 * server, and then flags each disk that has hole punching in progress. Run always fires the final
 * status.
 */
namespace SnapDriveSnapIn
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Threading;
	using SDManagedInterfaces;
	using SDManagedResources;

	public class DiskRefreshDelegator : ThreadDelegator
	{
		private DiskOperation diskoperation;

		public DiskRefreshDelegator(SnapDriveServer svr,DiskOperation diskoperation)
			: base(svr) 
		{ 
			this.diskoperation = diskoperation;
		}

		public override bool Start()
		{
			base.Start();
			bool retVal = true;
			Thread diskRefreshThread;
			try
			{
				//Change the status of operation
				diskoperation.OperationStatus = SDOperationStatus.OperationStarted;
				Fire_SetOperationStatus(diskoperation);

				// The refresh thread takes the caller's culture; both culture properties are
				// copied from CurrentCulture.
				diskRefreshThread = new Thread(new ThreadStart(this.Run));
				diskRefreshThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
				diskRefreshThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
				diskRefreshThread.Start();

			}
			catch (Exception e)
			{
				string ErrorResourceString = MessageConstructor.ConstructErrorString(MessageConstants.IDS_GENERIC_ERROR, e.Message);
				snapDriveInstanceNode.ShowMessageBox(ErrorResourceString, GlobalConstants.DiskCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Only failures while starting the thread are reported here, and they make Start
				// return false.
				retVal = false;
				
			}
			return retVal;
		}

		public override void Run()
		{
			
			try
			{
                DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName = "iMaginary";
				List<M_HolePunchDriveInfo> hpList = null;
				List<VDInfo> pOVDInfo = null;
				LUNProvisioningClientFactory.CreateInstance(svr).channel.EnumVirtualDisks(out pOVDInfo);
				// The server's list is replaced before hole-punch state is merged, so the flags
				// set below land on the same objects the stored list holds.
				svr.Lunlist = pOVDInfo;
				svr.LastDiskRefreshTime = DateTime.Now.ToLocalTime().ToString();
				// Done is set before the hole-punch query; if that query throws, the catch changes
				// the status to Failed even though the list was already stored.
				diskoperation.OperationStatus = SDOperationStatus.OperationDone;

				LUNProvisioningClientFactory.CreateInstance(svr).channel.GetNTFSHolePunchProgress(out hpList);

				foreach(VDInfo v in pOVDInfo)
				{
					// A hole-punch entry with the same serial number sets the flag to whether
					// punching is in progress. Disks with no matching entry keep their flag, and
					// when several entries match, the last one wins.
					foreach (M_HolePunchDriveInfo hp in hpList)
					{
						if (hp.lpszSerialNumber != null &&
							string.Compare(hp.lpszSerialNumber, v.szDiskSerialNum) == 0)
						{
							if (hp.ePunchStatus == M_EHolePunchStatus.EHolePunchInProgress)
							{
								v.bHolePunchProgress = true;
							}
							else
							{
								v.bHolePunchProgress = false;
							}
						}
					}
				}
			}
			catch (ThreadAbortException tae)
			{
				LogUtility.WriteLog("ThreadAbortException caught in ThreadDelegator " + tae.Message);
			}
			catch (Exception e)
			{
				//Construct an exception handler and store the results in the operation
				SDExceptionHandler sdExceptionHandler = new SDExceptionHandler(e);
				diskoperation.OperationResult = sdExceptionHandler.sdResult;
				diskoperation.OperationStatus = SDOperationStatus.OperationFailed;
			}
			finally
			{
				Fire_SetOperationStatus(diskoperation);

				// Stored progress for the operation is cleared only after a successful refresh.
				if (diskoperation.OperationStatus == SDOperationStatus.OperationDone)
				{
					SDOperationProgressHolder.GetUniqueInstance().RemoveOperationProgress(svr.HostName, diskoperation);
				}
			}

		}
	}
}
