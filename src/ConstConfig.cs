namespace nordeTia.DynamikLight
{
    /// <summary>
    /// 常量配置类
    /// </summary>
    public static class ConstConfig
    {
        /// <summary>
        /// Api地址
        /// </summary>
        public static string[] LightingServiceBaseUrls { get; set; }
            = { "http://localhost:13344/api/", "http://localhost:14455/api/", "http://localhost:15566/api/", "http://localhost:16677/api/" };

        /// <summary>
        /// 灯光服务进程的进程名
        /// </summary>
        public const string LightingServiceName = "nordeTia.LightingService.exe";

        /// <summary>
        /// 用于解决多开的 一个DynamikLight只能启动一个服务进程
        /// </summary>
        public const string LightingServiceMutexName = "443DD086-2BB2-4259-AE83-41DB9F7E62FB";

        /// <summary>
        /// The argument the lighting service is started with
        /// </summary>
        public const string LightingServiceLaunchKey = "1B94D8C7-3A78-40CD-BB70-F853B77CBB62";

        /// <summary>
        /// AppName
        /// </summary>
        public const string AppName = "nordeTia.DynamikLight.exe";

        /// <summary>
        /// 开机任务启动计划程序名称
        /// </summary>
        public const string LogonStartTaskName = "nordeTiaDynamikLightAutomaticStartTask";

        /// <summary>
        /// 版本号
        /// </summary>
        public const string AppVersion = "1.0.5.2";

        /// <summary>
        /// 更新平台配置
        /// </summary>
        public static class UpdateSetting
        {
            // 平台id
            public const string _APPID_ = "YOUR_APP_ID";
            // 更新发布API网址
            public const string _UpdateBaseUrl_ = "update.vendor.example/api/Client/";
            // 更新程序名称
            public const string _UpdateExeName_ = "VendorUpdate.exe";
            // 更新ID
            public const string _UpdateID_ = "YOUR_UPDATE_ID";
            // 更新信息API网址
            public const string _UpdateInfoUrl_ = "update.vendor.example/api/Client/UpdateInfo?appId=YOUR_APP_ID&curVersion=1.0.5.2";
            public const string _UpdateInfoExUrl_ = "update.vendor.example/api/Client/UpdateInfoEx?appId=YOUR_APP_ID&curVersion=1.0.5.2";
        }
    }
}
