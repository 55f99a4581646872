// Stand-in for the maker's update server: answers the UpdateInfo request of UpdateApi from a
// release it is given.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using nordeTia.DynamikLight.Models.Result.Update;

namespace UpdateService
{
    /// <summary>
    /// The newest release, as release.json holds it.
    /// </summary>
    public class Release
    {
        public string AppId { get; set; }
        public string Version { get; set; }
        public bool CanUpdate { get; set; }
        public bool IsForcedUpdate { get; set; }
        public string Description { get; set; }
        public string AppWebSite { get; set; }
    }

    /// <summary>
    /// Serves GET /api/Client/UpdateInfo?appId=...&amp;curVersion=... until disposed.
    /// </summary>
    public class UpdateServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Release release;

        /// <summary>
        /// Scheme, host and port without a trailing slash: the value for DYNAMIKLIGHT_UPDATE_SERVER.
        /// </summary>
        public string BaseUrl { get; }

        /// <summary>
        /// Without a URL it listens on a free 127.0.0.1 port.
        /// </summary>
        public UpdateServer(Release release, string url = null)
        {
            this.release = release;
            BaseUrl = (url ?? "http://127.0.0.1:" + FreePort()).TrimEnd('/');
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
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
                    // Disposed.
                    return;
                }

                var response = context.Response;
                if (context.Request.Url.AbsolutePath != "/api/Client/UpdateInfo")
                {
                    response.StatusCode = 404;
                }
                else
                {
                    var json = JsonConvert.SerializeObject(Answer(context.Request.QueryString["appId"], context.Request.QueryString["curVersion"]));
                    Console.WriteLine(context.Request.Url.PathAndQuery + " -> " + json);
                    var body = Encoding.UTF8.GetBytes(json);
                    response.ContentType = "application/json";
                    response.OutputStream.Write(body, 0, body.Length);
                }
                response.Close();
            }
        }

        private UpdateInfoResult Answer(string appId, string curVersion)
        {
            if (appId != release.AppId || !Version.TryParse(curVersion, out Version current))
            {
                return new UpdateInfoResult { Code = UpdateCode.Failed, Message = "Unknown appId or curVersion." };
            }

            return new UpdateInfoResult
            {
                Code = UpdateCode.Success,
                HaseNewVersion = Version.Parse(release.Version) > current,
                CanUpdate = release.CanUpdate,
                IsForcedUpdate = release.IsForcedUpdate,
                NewVersion = release.Version,
                NewVersionDescription = release.Description,
                AppWebSite = release.AppWebSite
            };
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
