/*
 * Marshals one SMI_STRUCT_S to raw bytes and checks three things: its size, the byte order of its
 * first fields, and that byte_swap with false leaves the bytes as they are.
 */
using nordeTia.DynamikLight.ViewModels.GOneViewModels;
using System;
using System.Runtime.InteropServices;
using Xunit;

namespace DynamikLight.Tests
{
    /// <summary>
    /// The 32-byte buffer GamingWmi marshals SMI_STRUCT_S into for every keyboard and performance call.
    /// </summary>
    public class GamingWmiTests
    {
        [Fact]
        public void CallBufferHasTheLayoutTheLaptopReads()
        {
            var data = new SMI_STRUCT_S();
            data.clear();
            data.a0 = 0xFB00;
            data.a1 = 0x0101;
            data.a2 = 15;

            Assert.Equal(32, Marshal.SizeOf(data));
            var bytes = new byte[32];
            var ptr = Marshal.AllocHGlobal(32);
            Marshal.StructureToPtr(data, ptr, false);
            Marshal.Copy(ptr, bytes, 0, 32);
            Marshal.FreeHGlobal(ptr);
            // Worked bytes: a0 = 0xFB00 lands as 00 FB and a1 = 0x0101 as 01 01, so both are
            // little-endian two-byte fields; a2's 15 is in byte 4, and bytes 5 to 7 stay zero
            // after clear.
            Assert.Equal(new byte[] { 0x00, 0xFB, 0x01, 0x01, 15, 0, 0, 0 }, bytes[..8]);

            var sent = new byte[32];
            SMI_STRUCT_S.byte_swap(bytes, ref sent, false);
            // With false, byte_swap is expected to copy the buffer unchanged into sent.
            Assert.Equal(bytes, sent);
        }
    }
}
