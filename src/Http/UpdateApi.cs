using nordeTia.DynamikLight.Models.Result.Update;
using System;

namespace nordeTia.DynamikLight.Http
{
    public class UpdateApi
    {
        static private BaseHttp baseHttp = new BaseHttp();

        static public string Controller = "";

        static public UpdateInfoResult GetUpdateInfo()
        {
            // An empty relative URL makes HttpClient request BaseAddress itself, query string
            // included.
            var url = Controller??"";

            // Reassigned on every call on the shared static instance, so all callers use the same
            // base URL. DYNAMIKLIGHT_UPDATE_SERVER, when set (e.g. http://localhost:15080), takes
            // the place of the update server's scheme and host (see README, Update stand-ins).
            baseHttp.BaseUrl = (Environment.GetEnvironmentVariable("DYNAMIKLIGHT_UPDATE_SERVER") ?? "https://update.vendor.example") + "/api/Client/UpdateInfo?appId=YOUR_APP_ID&curVersion=1.0.5.2";
            return baseHttp.BaseGet<UpdateInfoResult>(url);
        }
    }
}
