using System;
using System.Runtime.InteropServices;

namespace nordeTia.DynamikLight.ViewModels.GOneViewModels
{
    /// <summary>
    /// The 32-byte buffer exchanged with the RW_AIOWMI class: a0 selects the call group, a1 the
    /// function, a2 to a6 carry the arguments and results; the last 8 bytes are reserved.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SMI_STRUCT_S
    {
        public ushort a0;
        public ushort a1;
        public uint a2;
        public uint a3;
        public uint a4;
        public uint a5;
        public uint a6;
        public ulong reserved;

        /// <summary>
        /// Byte widths of the fields above, in order.
        /// </summary>
        private static readonly int[] FieldSizes = { 2, 2, 4, 4, 4, 4, 4, 8 };

        public void clear()
        {
            a0 = a1 = 0;
            a2 = a3 = a4 = a5 = a6 = 0;
            reserved = 0;
        }

        /// <summary>
        /// Copies a buffer between the struct's byte order and the WMI one: with swap, the bytes
        /// of every numeric field are reversed; without, they are copied as they are.
        /// </summary>
        public static void byte_swap(byte[] src, ref byte[] dst, bool swap)
        {
            int length = Math.Min(src.Length, dst.Length);
            int offset = 0;
            foreach (var size in FieldSizes)
            {
                for (int i = 0; i < size && offset + i < length; i++)
                {
                    int from = swap && size <= 4 ? offset + size - 1 - i : offset + i;
                    dst[offset + i] = src[from];
                }
                offset += size;
            }
        }
    }
}
