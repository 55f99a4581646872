/*
 * Exchanges a 32-byte buffer with the WMI class RW_AIOWMI in root\wmi to set the LED mode,
 * brightness and performance mode. Each setter fills the shared SMI_STRUCT_S with 0xFB00 in a0, a
 * value in a1 that differs per setter, and the clamped argument in a2. ACPIPerformSMI marshals the
 * struct to bytes, and WriteGMWMI stores them in BufferBytes of the first instance. ReadGMWMI then
 * reads BufferBytes back into the struct, and both directions pass through SMI_STRUCT_S.byte_swap.
 * While m_GamingWmi is false, every exchange returns false at once.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;


namespace nordeTia.DynamikLight.ViewModels.GOneViewModels
{
    public static class GamingWmi
    {
        /* Define */
        const string WMINamespace = @"root\wmi";
        const string WMIClassRW_GMWMI = @"RW_AIOWMI";
        /// <summary>
        /// Length of every buffer exchanged. It must equal Marshal.SizeOf(SMI_STRUCT_S), and
        /// WriteGMWMI refuses any other length.
        /// </summary>
        const int BUFFER_BYTES_SIZE = 32;


        /* Variable */
        private static bool m_GamingWmi = true;
        /// <summary>
        /// Hold the last raw buffer read and the last swapped buffer written.
        /// </summary>
        static byte[] BufferBytes_output_check = null;
        static byte[] BufferBytes_input_check = null;
        /// <summary>
        /// Shared by all three setters; their Synchronized attribute keeps two calls from filling
        /// it at the same time.
        /// </summary>
        static SMI_STRUCT_S WMI_data = new SMI_STRUCT_S();

        /// <summary>
        /// m_GamingWmi starts true, so setters called before Init still try WMI. Init replaces the
        /// flag with the result of a real read.
        /// </summary>
        public static void Init()
        {
            check_gaming_wmi();
           
            // If the WMI class cannot be read, the bundled MOF is compiled with mofcomp, and the
            // class is looked up again.
            if (!m_GamingWmi)
            {
                Process p = null;
                try
                {
                    // The relative MOF path resolves against the process's current directory. If
                    // mofcomp cannot be started, the catch takes the exception and the flag stays
                    // false.
                    p=Process.Start(new ProcessStartInfo() { ErrorDialog = false, FileName = "mofcomp.exe", Arguments = "./Driver/GOne/7RALED.mof" });
                    // Blocks the caller until mofcomp ends; both view models call Init from
                    // Task.Run.
                    p.WaitForExit();
                    p.Dispose();
                    check_gaming_wmi();
                }
                catch (System.Exception ex)
                {

                }
            }
        }

        /*** Gaming WMI ***/
        // One call at a time: every call fills the shared WMI_data and writes, then reads, the
        // same WMI buffer.
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static bool SetMode(byte mode)
        {
            // Caps the mode at 10, so 12 is sent as 10.
            if (mode > 10) mode = 10;

            WMI_data.clear();
            WMI_data.a0 = 0xFB00;
            WMI_data.a1 = 0x0100;
            WMI_data.a2 = mode;

            // True only when both the write and the read-back succeed; the struct then holds the
            // reply.
            return ACPIPerformSMI(ref WMI_data);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static bool SetBri(byte bri)
        {
            // Caps brightness at 15, so a value of 20 is sent as 15.
            if (bri > 15) bri = 15;

            WMI_data.clear();
            WMI_data.a0 = 0xFB00;
            WMI_data.a1 = 0x0101;
            WMI_data.a2 = bri;

            return ACPIPerformSMI(ref WMI_data);
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static bool SetPerformanceMode(byte mode)
        {
            // Caps the mode at 15; the view models pass only 0, 1 or 2.
            if (mode > 15) mode = 15;

            WMI_data.clear();
            WMI_data.a0 = 0xFB00;
            WMI_data.a1 = 0x0102;
            WMI_data.a2 = mode;

            return ACPIPerformSMI(ref WMI_data);
        }

        /* For WMI test */
        public static void test()
        {
          
            // Checks availability without the mofcomp fallback. It then fills the SetMode request
            // with 5 and prints each field before the exchange and, on success, after it.
            check_gaming_wmi();
            /* Set test data */
            WMI_data.clear();
            WMI_data.a0 = 0xFB00;
            WMI_data.a1 = 0x0100;
            WMI_data.a2 = 5;

            Console.WriteLine(string.Format("Input a0 = {0:X4}", WMI_data.a0));
            Console.WriteLine(string.Format("Input a1 = {0:X4}", WMI_data.a1));
            Console.WriteLine(string.Format("Input a2 = {0:X8}", WMI_data.a2));
            Console.WriteLine(string.Format("Input a3 = {0:X8}", WMI_data.a3));
            Console.WriteLine(string.Format("Input a4 = {0:X8}", WMI_data.a4));
            Console.WriteLine(string.Format("Input a5 = {0:X8}", WMI_data.a5));
            Console.WriteLine(string.Format("Input a6 = {0:X8}", WMI_data.a6));

            bool ret = ACPIPerformSMI(ref WMI_data);

            if (ret)
            {
                Console.WriteLine(string.Format("Output a0 = {0:X4}", WMI_data.a0));
                Console.WriteLine(string.Format("Output a1 = {0:X4}", WMI_data.a1));
                Console.WriteLine(string.Format("Output a2 = {0:X8}", WMI_data.a2));
                Console.WriteLine(string.Format("Output a3 = {0:X8}", WMI_data.a3));
                Console.WriteLine(string.Format("Output a4 = {0:X8}", WMI_data.a4));
                Console.WriteLine(string.Format("Output a5 = {0:X8}", WMI_data.a5));
                Console.WriteLine(string.Format("Output a6 = {0:X8}", WMI_data.a6));
            }
        }

        /// <summary>
        /// A read that returns a buffer counts as available. The check also overwrites
        /// BufferBytes_output_check.
        /// </summary>
        private static void check_gaming_wmi()
        {
           
            if (ReadGMWMI() == null)
            {
                m_GamingWmi = false;
            }
            else
            {
                m_GamingWmi = true;
            }
        }

        /*
         *  ACPIPerformSMI(...)
         *      Description: Perform ACPI SMI function
         */
        private static bool ACPIPerformSMI(ref SMI_STRUCT_S a)
        {
            // Returns false without touching the caller's struct.
            if (!m_GamingWmi)
            {
               
                return false;
            }
            bool status = false;

            byte[] drv_buffer = new byte[BUFFER_BYTES_SIZE];
           
            /* Marshal structure into buffer */
            int data_size = Marshal.SizeOf(a);
          
            // A size mismatch is only logged, and the method goes on.
            if (data_size != BUFFER_BYTES_SIZE)
            {
               
                Console.WriteLine("size error");
            }
            // The same unmanaged block carries the request and then the reply. It is freed once at
            // the end, whether or not the exchange succeeded.
            IntPtr ptr_data = Marshal.AllocHGlobal(data_size);
            Marshal.StructureToPtr(a, ptr_data, true);
            Marshal.Copy(ptr_data, drv_buffer, 0, data_size);

            /* Write buffer to WMI */
            bool written = WriteGMWMI(ref drv_buffer);

            /* Read buffer from WMI */
            drv_buffer = ReadGMWMI();
            // On write or read failure, the caller's struct keeps its input values and false is
            // returned.
            if (written && drv_buffer != null)
            {
                /* Marshal buffer into structure */
                Marshal.Copy(drv_buffer, 0, ptr_data, data_size);
                a = (SMI_STRUCT_S)Marshal.PtrToStructure(ptr_data, typeof(SMI_STRUCT_S));

                status = true;
            }

            Marshal.FreeHGlobal(ptr_data);

            return status;
        }

        /*
         *  ReadGMWMI(...)
         *      Description: Read Gaming WMI Method and return data to outside
         */
        private static byte[] ReadGMWMI()
        {
            try
            {
                //根据命名空间实例化一个ManagementScope对象
                ManagementScope scope = new ManagementScope(WMINamespace);
                //定义一个用来查询的WMI类，有时也称WMI路径
                SelectQuery query = new SelectQuery(WMIClassRW_GMWMI);

                //使用ManagementObjectSearcher查询
                using ManagementObjectSearcher query1 = new ManagementObjectSearcher(scope, query);
                using ManagementObjectCollection results = query1.Get();

                // Uses the first instance only and returns its buffer converted into a new 32-byte
                // array. No instance, a ManagementException or any other exception leads to null.
                foreach (ManagementObject info in results)
                {
                    /* Read data to buffer */
                    byte[] drv_buffer = (byte[])info["BufferBytes"];
                    BufferBytes_output_check = drv_buffer;
                    info.Dispose();

                    byte[] data_buffer = new byte[BUFFER_BYTES_SIZE];
                    SMI_STRUCT_S.byte_swap(drv_buffer, ref data_buffer, false);

                    return data_buffer;
                }
            }
            catch (ManagementException err)
            {
            }
            catch (Exception ee )
            {
              
            }
       
            return null;
        }

        /*
         *  WriteGMWMI(...)
         *      Description: Write Gaming WMI Method with specified data
         */
        private static bool WriteGMWMI(ref byte[] BufferBytes)
        {
            try
            {
                // Rejects any buffer whose length is not 32 before querying WMI.
                if (BufferBytes.GetLength(0) != BUFFER_BYTES_SIZE)
                {
                  
                    return false;
                }
                //根据命名空间实例化一个ManagementScope对象
                ManagementScope scope = new ManagementScope(WMINamespace);
                //定义一个用来查询的WMI类，有时也称WMI路径
                SelectQuery query = new SelectQuery(WMIClassRW_GMWMI);

                //使用ManagementObjectSearcher查询
                using ManagementObjectSearcher query1 = new ManagementObjectSearcher(scope, query);
                using ManagementObjectCollection results = query1.Get();
                // Writes to the first instance only, and Put commits the changed property. No
                // instance or any exception gives false.
                foreach (ManagementObject info in results)
                {
                    byte[] data_buffer = new byte[BUFFER_BYTES_SIZE];
                    SMI_STRUCT_S.byte_swap(BufferBytes, ref data_buffer, false);
                    BufferBytes_input_check = data_buffer;

                    info.SetPropertyValue("BufferBytes", data_buffer);
                    info.Put();
                    info.Dispose();

                    return true;
                }
            }
            catch (ManagementException err)
            {
            }
            catch (Exception ex)
            {

            }
            return false;
        }
    }
}
