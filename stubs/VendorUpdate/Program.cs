// Stand-in for VendorUpdate.exe, the maker's updater that Update.RunUpdateExe starts: it says
// what it was asked to do, installs nothing, and starts the program again.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Newtonsoft.Json.Linq;

namespace VendorUpdate
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The one argument is RunUpdateExeParam as JSON, UTF-8 bytes, Base64.
            var param = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(args[0])));
            Say($"Asked to update {param["appName"]} (update id {param["updateId"]}) from {param["updateInfoUrl"]}, language {param["lang"]}, theme \"{param["theme"]}\", callback \"{param["callbackParam"]}\".");

            // The program quits after starting this; a second instance started before it has
            // gone would only wake the first one.
            var exe = Path.Combine(AppContext.BaseDirectory, (string)param["appExeName"]);
            foreach (var running in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exe)))
                running.WaitForExit();
            try
            {
                Process.Start(new ProcessStartInfo(exe) { WorkingDirectory = AppContext.BaseDirectory });
            }
            catch (Exception e)
            {
                Say("Could not start " + exe + ": " + e.Message);
                return 1;
            }
            Say("Started " + exe + " again.");
            return 0;
        }

        // To the console and to VendorUpdate.log beside this executable.
        private static void Say(string line)
        {
            Console.WriteLine(line);
            File.AppendAllText(Path.Combine(AppContext.BaseDirectory, "VendorUpdate.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + line + Environment.NewLine);
        }
    }
}
