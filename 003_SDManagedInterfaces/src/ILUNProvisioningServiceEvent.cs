/*
 * One-way callbacks from the LUN provisioning service: progress stages reported for a disk path,
 * and percentage progress keyed by serial number.
 */
using System;
using System.ServiceModel;

namespace SDManagedInterfaces
{
    public interface ILUNProvisioningServiceEvent
    {
        [OperationContractAttribute(IsOneWay = true)]
        void VirtualDiskEvent(string szPath, string szMachineName, M_EPROGTYPE eProgress);

        [OperationContractAttribute(IsOneWay = true)]
        void VirtualDiskEventPercentageProgress(string serialnumber, string szMachineName, M_EPROGTYPE eProgress, UInt32 dwPercent);
    }
}
