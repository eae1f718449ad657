// Stands in for MMC 3.0 (Microsoft.ManagementConsole): the host window program MmcHost plays MMC and
// calls the snap-in's virtuals through the library's internal members.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("MmcHost")]
