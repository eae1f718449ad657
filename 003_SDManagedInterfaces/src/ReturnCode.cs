/*
 * Holds named uint constants for the return codes of Hyper-V WMI methods; apart from Completed and
 * Started, every code here is 32768 or above.
 */
namespace SDManagedInterfaces
{
    /// <summary>
    /// Return codes of Hyper-V WMI methods.
    /// </summary>
    internal static class ReturnCode
    {
        public const uint Completed = 0;
        /// <summary>
        /// In the Hyper-V WMI provider, 4096 means the method started an asynchronous job instead
        /// of finishing at once.
        /// </summary>
        public const uint Started = 4096;
        /// <summary>
        /// The error codes run one after another, from 32768 (0x8000) up to 32778.
        /// </summary>
        public const uint Failed = 32768;
        public const uint AccessDenied = 32769;
        public const uint NotSupported = 32770;
        public const uint Unknown = 32771;
        public const uint Timeout = 32772;
        public const uint InvalidParameter = 32773;
        public const uint SystemInUser = 32774;
        public const uint InvalidState = 32775;
        public const uint IncorrectDataType = 32776;
        public const uint SystemNotAvailable = 32777;
        public const uint OutofMemory = 32778;
    }
}
