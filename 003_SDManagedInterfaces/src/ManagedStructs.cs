using System.Runtime.Serialization;

namespace SDManagedInterfaces
{
    /// <summary>
    /// Mirror of LARGE_INTEGER defined in win32.
    /// Specifies the size of a Lun or a Snapshot in OLD-style DWORD format.
    /// </summary>
    [DataContract]
    public struct M_OLD_LARGE_INTEGER
    {
        /// <summary>
        /// Low part of the 64-bit integer composite.
        /// </summary>
        [DataMember]
        public ulong LowPart;

        /// <summary>
        /// High part of the 64-bit integer composite.
        /// </summary>
        [DataMember]
        public long HighPart;
    };

    /// <summary>
    /// Mirror of ULARGE_INTEGER defined in win32.  
    /// </summary>
    [DataContract]
    public struct M_OLD_ULARGE_INTEGER
    {
        /// <summary>
        /// Low part of the 64-bit integer composite.
        /// </summary>
        [DataMember]
        public ulong LowPart;

        /// <summary>
        /// High part of the 64-bit integer composite.
        /// </summary>
        [DataMember]
        public ulong HighPart;
    };
}
