// Stand-in for Driver\DRAM\AacSetup.exe, the memory-lighting driver installer (not the installer
// itself). The splash screen (SplashViewModel) runs "AacSetup.exe /install /quiet" when the
// driver's COM class is missing from HKEY_CLASSES_ROOT\CLSID; this registers that class key for the
// current user, which is all the program checks.
using Microsoft.Win32;
using System;
using System.Linq;

namespace AacSetup
{
    public static class Program
    {
        /// <summary>The class SplashViewModel looks for as HKEY_CLASSES_ROOT\CLSID\{...}.</summary>
        public const string DriverClsid = "{05B8E7A3-7D5D-41DE-B6CC-5E6205837FB7}";

        /// <summary>HKEY_CURRENT_USER\Software\Classes shows up in HKEY_CLASSES_ROOT for this user.</summary>
        private const string KeyPath = @"Software\Classes\CLSID\" + DriverClsid;

        public static int Main(string[] args)
        {
            bool install = args.Any(x => string.Equals(x, "/install", StringComparison.OrdinalIgnoreCase));
            // "/quiet" is accepted; there is nothing to ask the user anyway.
            bool unknown = args.Any(x => !string.Equals(x, "/install", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(x, "/quiet", StringComparison.OrdinalIgnoreCase));
            if (!install || unknown)
            {
                Console.WriteLine("Usage: AacSetup /install [/quiet]");
                return 1;
            }

            if (!OperatingSystem.IsWindows())
            {
                Console.WriteLine("AacSetup registers a Windows registry key and runs on Windows only.");
                return 1;
            }

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyPath))
            {
                key.SetValue("", "Memory lighting driver (AacSetup stand-in)");
            }
            Console.WriteLine(@"Registered the memory lighting driver: HKEY_CURRENT_USER\" + KeyPath);
            return 0;
        }
    }
}
