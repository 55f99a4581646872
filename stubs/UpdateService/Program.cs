// Stand-in for the maker's update server: serves release.json on the URL given on the command
// line (default http://localhost:15080/) until stopped with Ctrl+C.
using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json;

namespace UpdateService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var release = JsonConvert.DeserializeObject<Release>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "release.json")));
            var server = new UpdateServer(release, args.Length > 0 ? args[0] : "http://localhost:15080/");
            Console.WriteLine("Update service on " + server.BaseUrl + ", newest version " + release.Version + ". Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
