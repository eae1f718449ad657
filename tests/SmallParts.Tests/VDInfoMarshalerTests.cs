/*
 * Builds a two-entry _VD_INFO_BUFFER in COM task memory by hand, converts it to managed VDInfo
 * objects with VDInfoMarshaler, then frees the native memory and checks the converted fields.
 */
using System;
using System.Runtime.InteropServices;
using SDAdaptor;
using Xunit;

namespace SmallParts.Tests
{
    public class VDInfoMarshalerTests
    {
        [Fact]
        public unsafe void DiskListComesBackFromNativeMemory()
        {
            var buffer = (_VD_INFO_BUFFER*)Marshal.AllocCoTaskMem(sizeof(_VD_INFO_BUFFER));
            buffer->count = 2;
            buffer->info = (_VD_INFO*)Marshal.AllocCoTaskMem(2 * sizeof(_VD_INFO));
            for (int i = 0; i < 2; i++)
            {
                // Each entry is zeroed first, so every field not set below, such as the volume
                // name, is a null pointer; the last assert expects that to come back as null.
                buffer->info[i] = default(_VD_INFO);
                buffer->info[i].szFilerName = StringMarshaler.ManagedToNativeComString("filer" + i);
                buffer->info[i].szFilerDiskPath = StringMarshaler.ManagedToNativeComString("/vol/vol1/lun" + i);
                // Entry 0 gets 0 and entry 1 gets 1, which convert to false and true.
                buffer->info[i].bSnapShot = (byte)i;
                buffer->info[i].Lun = (uint)(i + 3);
                // Sizes of 2^32 and 2^33 bytes check that values above 32 bits come through whole.
                buffer->info[i].uiDiskSize = 1UL << (32 + i);
            }

            var marshaler = (VDInfoMarshaler)VDInfoMarshaler.GetInstance("");
            var disks = marshaler.MarshalNativeToManagedList((IntPtr)buffer);
            // The marshaler's cleanup runs before the outer buffer, which the test allocated, is
            // freed by the test itself.
            marshaler.CleanUpNativeVDInfoArrayData((IntPtr)buffer);
            Marshal.FreeCoTaskMem((IntPtr)buffer);

            Assert.Equal(2, disks.Count);
            Assert.Equal("filer1", disks[1].szFilerName);
            Assert.Equal("/vol/vol1/lun0", disks[0].szFilerDiskPath);
            Assert.False(disks[0].bSnapShot);
            Assert.True(disks[1].bSnapShot);
            Assert.Equal(4, disks[1].Lun);
            Assert.Equal(1UL << 33, disks[1].uiDiskSize);
            Assert.Null(disks[0].szVolumeName);
        }
    }
}
