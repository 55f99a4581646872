/*
 * Exposes the local lighting service's HTTP endpoints as static methods, each building a path from
 * the shared Controller prefix plus an action name and sending a GET or POST through one shared
 * BaseHttp instance. Every call targets whatever BaseUrl baseHttp currently holds, which starts as
 * the first entry of ConstConfig.LightingServiceBaseUrls. Validate probes those URLs in order and
 * leaves baseHttp pointed at the first one that answers, so it belongs before other calls when the
 * service's port is unknown. Because baseHttp and Controller are mutable static state, changing
 * either affects every method.
 */
using nordeTia.DynamikLight.Http;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Models.Result.LightingService;
using System;

namespace nordeTia.DynamikLight
{
    /// <summary>
    /// iGame灯光服务API
    /// </summary>
    public static class LightingServiceApi
    {
        /// <summary>
        /// baseHttp
        /// </summary>
        public static BaseHttp baseHttp = new BaseHttp()
        {
            //默认选第一个
            BaseUrl = ConstConfig.LightingServiceBaseUrls[0],
        };
        /// <summary>
        /// Controller
        /// 控制器名称
        /// </summary>
        public static string Controller = "";

        /// <summary>
        /// GET
        /// 获取设备信息
        /// </summary>
        /// <returns></returns>
        public static LightingDevicesResult GetDeviceInfo()
        {
            // Controller is joined with no separator, so with its empty default the path is just
            // "DeviceInfo", and a non-empty prefix must end in its own slash.
            string url = Controller + "DeviceInfo";
            return baseHttp.BaseGet<LightingDevicesResult>(url);
        }

        /// <summary>
        /// POST
        /// 更改灯光设置
        /// </summary>
        /// <param name="excuteParam">更改灯光设置参数</param>
        /// <returns></returns>
        public static ExcuteResult Excute(ExcuteParam excuteParam)
        {
            string url = Controller + "Excute";
            // The parameter object is handed to BasePost as the request payload; the same pattern
            // serves ExcuteAtmosSync.
            return baseHttp.BasePost<ExcuteResult>(url, excuteParam);
        }

        /// <summary>
        /// POST
        /// 更新同步模式灯光
        /// </summary>
        /// <param name="excuteParam">设置灯光参数</param>
        /// <returns></returns>
        public static ExcuteResult ExcuteAtmosSync(ExcuteParamAtmosSync excuteParam)
        {
            string url = Controller + "ExcuteAtmosSync";
            return baseHttp.BasePost<ExcuteResult>(url, excuteParam);
        }

        /// <summary>
        /// GET
        /// 退出服务
        /// </summary>
        /// <returns></returns>
        public static BaseResult ExitService()
        {
            string url = Controller + "Exit";
            return baseHttp.BaseGet<BaseResult>(url);
        }

        /// <summary>
        /// GET
        /// 获取Server Name
        /// </summary>
        /// <returns></returns>
        public static ServerNameResult ServerName()
        {
            string url = Controller + "ServerName";
            return baseHttp.BaseGet<ServerNameResult>(url);
        }

        /// <summary>
        /// GET
        /// 获取Server Version
        /// </summary>
        /// <returns></returns>
        public static ServerVersionResult ServerVersion()
        {
            string url = Controller + "ServerVersion";
            return baseHttp.BaseGet<ServerVersionResult>(url);
        }

        /// <summary>
        /// GET
        /// 获取Razer状态
        /// </summary>
        /// <returns></returns>
        public static BaseResult RazerStatus()
        {
            string url = Controller + "RazerStatus";
            return baseHttp.BaseGet<BaseResult>(url);
        }

        /// <summary>
        /// GET
        /// 服务状态
        /// </summary>
        /// <returns></returns>
        public static ServerStatusResult ServerStatus()
        {
            string url = Controller + "ServerStatus";
            return baseHttp.BaseGet<ServerStatusResult>(url);
        }

        /// <summary>
        /// GET
        /// 当前服务路径
        /// </summary>
        /// <returns></returns>
        public static ServerPathResult ServerPath()
        {
            string url = Controller + "ServerPath";
            return baseHttp.BaseGet<ServerPathResult>(url);
        }

        /// <summary>
        /// 验证服务
        /// </summary>
        /// <returns></returns>
        public static bool Validate()
        {
            bool bIsLightingServiceOK = false;
            // URLs are tried in array order, so earlier ports win when several services respond.
            foreach (var baseUrl in ConstConfig.LightingServiceBaseUrls)
            {
                try
                {
                    // Setting the shared instance here is what makes the chosen URL stick for all
                    // later calls; if every attempt fails it stays on the last entry, the 16677
                    // address.
                    baseHttp.BaseUrl = baseUrl;
                    // The result is discarded; only whether the call throws decides success.
                    ServerName();
                    bIsLightingServiceOK = true;
                    break;
                }
                catch (Exception)
                {
                    // Any exception, including timeouts, just moves on to the next port.
                    continue;
                }
            }

            // False only when every configured URL threw.
            return bIsLightingServiceOK;
        }
    }
}
