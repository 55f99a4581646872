// Stand-in for nordeTia.LightingService.exe, the maker's local HTTP lighting service: answers every
// LightingServiceApi call and keeps each device's current lighting instead of driving hardware.

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Models.Result.LightingService;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace nordeTia.LightingService
{
    /// <summary>
    /// Serves the lighting service's calls under one base URL, one request at a time.
    /// </summary>
    public class LightingServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string basePath;
        private readonly List<LightingDeviceInfo> devices;
        private readonly ManualResetEvent stopped = new ManualResetEvent(false);

        /// <summary>
        /// Each device's current lighting: the last Param decoded for it, by device Id.
        /// </summary>
        public Dictionary<string, JToken> Lighting { get; } = new Dictionary<string, JToken>();

        /// <summary>
        /// Ids of the devices whose lighting is started.
        /// </summary>
        public HashSet<string> Started { get; } = new HashSet<string>();

        /// <summary>
        /// The sync's current lighting: the last Param of ExcuteAtmosSync.
        /// </summary>
        public JToken AtmosSync { get; private set; }

        /// <param name="baseUrl">Listening prefix ending in "/", e.g. http://localhost:13344/api/</param>
        /// <param name="devicesFile">JSON array of LightingDeviceInfo, as DeviceInfo reports it.</param>
        public LightingServer(string baseUrl, string devicesFile)
        {
            listener.Prefixes.Add(baseUrl);
            basePath = new Uri(baseUrl).AbsolutePath;
            devices = JsonConvert.DeserializeObject<List<LightingDeviceInfo>>(File.ReadAllText(devicesFile));
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
            stopped.Set();
        }

        public void WaitForStop()
        {
            stopped.WaitOne();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // Stop closed the listener.
                    return;
                }

                string action = context.Request.Url.AbsolutePath.Substring(basePath.Length);
                object reply;
                try
                {
                    reply = Answer(action, context.Request);
                }
                catch (Exception e)
                {
                    // A body or Param that doesn't decode.
                    Console.WriteLine(action + ": " + e.Message);
                    reply = new BaseResult { Code = ErrorCode.Failed, Message = e.Message };
                }

                if (reply == null)
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    continue;
                }
                context.Response.ContentType = "application/json";
                context.Response.Close(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply)), true);

                if (action == "Exit")
                {
                    Stop();
                }
            }
        }

        private object Answer(string action, HttpListenerRequest request)
        {
            switch (action)
            {
                case "ServerName":
                    return new ServerNameResult { Name = "nordeTia.LightingService" };
                case "ServerVersion":
                    return new ServerVersionResult { Version = typeof(LightingServer).Assembly.GetName().Version.ToString() };
                case "ServerPath":
                    return new ServerPathResult { Path = Environment.ProcessPath };
                case "ServerStatus":
                    return new ServerStatusResult { Code = ErrorCode.Success };
                case "RazerStatus":
                    return new BaseResult { Code = ErrorCode.Failed, Message = "No Razer lighting here" };
                case "DeviceInfo":
                    return new LightingDevicesResult { LightingDevices = devices };
                case "Exit":
                    return new BaseResult { Code = ErrorCode.Success };
                case "Excute":
                    return Excute(JsonConvert.DeserializeObject<ExcuteParam>(ReadBody(request)));
                case "ExcuteAtmosSync":
                    return ExcuteAtmosSync(JsonConvert.DeserializeObject<ExcuteParamAtmosSync>(ReadBody(request)));
                default:
                    return null;
            }
        }

        private ExcuteResult Excute(ExcuteParam param)
        {
            // The memory window starts all its modules in one call, their Ids each followed by "&*+".
            string[] ids = (param.Id ?? "").Split("&*+", StringSplitOptions.RemoveEmptyEntries);
            if (ids.Length == 0 || !ids.All(id => devices.Exists(d => d.Id == id)))
            {
                return Failed("Excute " + param.Id + ": unknown device Id");
            }
            if (!Enum.IsDefined(param.Method))
            {
                return Failed("Excute " + param.Id + ": unknown method " + (int)param.Method);
            }

            string lighting = "";
            switch (param.Method)
            {
                case DeviceMethod.Start:
                    Started.UnionWith(ids);
                    break;
                case DeviceMethod.Stop:
                    Started.ExceptWith(ids);
                    break;
                default:
                    JToken decoded = Decode(param.Param);
                    foreach (string id in ids)
                    {
                        Lighting[id] = decoded;
                    }
                    lighting = " " + decoded.ToString(Formatting.None);
                    break;
            }
            Console.WriteLine("Excute " + param.Id + " " + param.Method + lighting);
            return new ExcuteResult { Code = ErrorCode.Success };
        }

        private ExcuteResult ExcuteAtmosSync(ExcuteParamAtmosSync param)
        {
            if (!Enum.IsDefined(param.Method))
            {
                return Failed("ExcuteAtmosSync: unknown method " + (int)param.Method);
            }
            AtmosSync = Decode(param.Param);
            Console.WriteLine("ExcuteAtmosSync " + param.Method + " " + AtmosSync.ToString(Formatting.None));
            return new ExcuteResult { Code = ErrorCode.Success };
        }

        private static ExcuteResult Failed(string message)
        {
            Console.WriteLine(message);
            return new ExcuteResult { Code = ErrorCode.Failed, Message = message };
        }

        /// <summary>
        /// The program sends each parameter as Base64 of its UTF-8 JSON.
        /// </summary>
        private static JToken Decode(string param)
        {
            return JToken.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(param)));
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
