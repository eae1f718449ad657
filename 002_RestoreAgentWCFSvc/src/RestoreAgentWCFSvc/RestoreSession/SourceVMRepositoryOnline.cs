/*
 * Supplies source VM data to the SourceVMRepository base by querying the hypervisor service
 * through a VDiskExecutor and persisting each returned guest. When that call raises an
 * RAException, it falls back to the persisted guests and reports the error through an out
 * parameter. A counter goes up on each successful fetch and is returned to the base. The source
 * VMs it creates are SourceVMInfoOnline objects that share the same executor.
 */
namespace RestoreAgentWCFSvc.RestoreSession
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using System.ServiceModel.Channels;
    using System.Linq;
    using RestoreAgentUtils;
    using vDiskClient;

    public class SourceVMRepositoryOnline : SourceVMRepository
    {
        private VDiskExecutor m_wcfExecutor;
        /// <summary>
        /// Counts successful hypervisor fetches, starting at 0. The fallback path leaves it
        /// unchanged.
        /// </summary>
        private int m_SourceVMsWaterMark;
        /// <summary>
        /// Shared by all instances and built on first use. The extra type lets it serialize the
        /// HyperVisorVisibleGuestInfo items held in the results.
        /// </summary>
        private static XmlSerializer s_iterationResultSerializer;

        public SourceVMRepositoryOnline(
            GuestIdentifier destinationVMId,
            VDiskExecutor wcfExecutor)
            : base(destinationVMId)
        {
            m_wcfExecutor = wcfExecutor;
        }

        protected override int GetSourceVMsInfo(out IEnumerable<HyperVisorVisibleGuestInfo> guestList, out Exception exFromHyperVisor)
        {
            GaldaLor.SnapManager.LogUtility.WriteVerbose("Online: Obtaining source VM info");

            exFromHyperVisor = null;
            List<HyperVisorVisibleGuestInfo> guestListTmp = new List<HyperVisorVisibleGuestInfo>();
            try
            {
                IterationResult newResults = null;

                // The service call runs inside the executor's delegate and passes along the
                // executor's version, client, guest and auth headers. Its result is captured in
                // newResults.
                m_wcfExecutor.Execute(svcClient =>
                    {
                        newResults = svcClient.GuestAccessPermissionIterate(m_wcfExecutor.vDiskVersionHeader, m_wcfExecutor.vDiskClientHeader,
                            m_wcfExecutor.GuestHeader, m_wcfExecutor.AuthHeader);
                    });

		    
                XmlSerializer x = s_iterationResultSerializer ?? (s_iterationResultSerializer = new XmlSerializer(typeof(IterationResult), new Type[] { typeof(HyperVisorVisibleGuestInfo) }));
                // The whole response is serialized only to write it to the verbose log.
                using (StringWriter strWriter = new StringWriter())
                {
                    x.Serialize(strWriter,newResults);
                    GaldaLor.SnapManager.LogUtility.WriteVerbose("Response:\n" + strWriter.ToString());
                }

                //On "Get VMs", we persist all the accessible source VMs, regardless of their OS type - that being Windows or Linux.
                foreach (HyperVisorVisibleGuestInfo guestInfo in newResults.Results)
                {
                    guestListTmp.Add(guestInfo);
                    Singleton<SessionDataPersistence>.Instance.PersistVirtualMachine(guestInfo);
                }

                guestList = guestListTmp;
                // Raised only after every guest has been listed and persisted. For example, a
                // first successful call returns 1, and a later RAException fallback still returns
                // 1.
                ++m_SourceVMsWaterMark;
            }
            catch (RAException ex)
            {
              // Only RAException is handled here, and any other exception propagates to the
              // caller. The error goes back as a new Exception that carries only the message.
              GaldaLor.SnapManager.LogUtility.WriteWarning("An exception occurred while calling GuestAccessPermissionIterate()."
           + "Retrieving accessible VMs from persistence.\n Error:" + ex.Message);
              guestList = GetPersistedGuestsInfo();
              exFromHyperVisor = new Exception(ex.Message);
            }

            GaldaLor.SnapManager.LogUtility.WriteVerbose("Online: Source VM info obtained.");
            return m_SourceVMsWaterMark;
        }

        protected override SourceVMInfo CreateSourceVM(HyperVisorVisibleGuestInfo guestInfo, bool isDestinationVM)
        {
            // Each created source VM receives this repository's executor and the destination flag.
            return new SourceVMInfoOnline(guestInfo, m_wcfExecutor, isDestinationVM);
        }  
    }

     
}
