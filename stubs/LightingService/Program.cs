// Stand-in for nordeTia.LightingService.exe, the maker's local HTTP lighting service: the process
// the program starts from its folder, holding the service's named mutex while it runs.

using nordeTia.DynamikLight;
using System;
using System.IO;
using System.Threading;

namespace nordeTia.LightingService
{
    public static class Program
    {
        /// <summary>
        /// The program passes its launch key only. By hand, an argument starting with "http" is the
        /// base URL and one ending in ".json" the devices file; anything else is ignored.
        /// </summary>
        public static int Main(string[] args)
        {
            string baseUrl = ConstConfig.LightingServiceBaseUrls[0];
            string devicesFile = Path.Combine(AppContext.BaseDirectory, "devices.json");
            foreach (string arg in args)
            {
                if (arg.StartsWith("http"))
                {
                    baseUrl = arg;
                }
                else if (arg.EndsWith(".json"))
                {
                    devicesFile = arg;
                }
            }

            using (var mutex = new Mutex(true, ConstConfig.LightingServiceMutexName, out bool createdNew))
            {
                if (!createdNew)
                {
                    Console.Error.WriteLine("The lighting service is already running.");
                    return 1;
                }

                var server = new LightingServer(baseUrl, devicesFile);
                server.Start();
                Console.WriteLine("Lighting service on " + baseUrl + " with " + devicesFile);
                server.WaitForStop();
                mutex.ReleaseMutex();
            }
            return 0;
        }
    }
}
