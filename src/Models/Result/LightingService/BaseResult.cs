/*
 * Reply types for the lighting service. Every reply carries an ErrorCode and a Message from
 * BaseResult, and each subclass adds at most one payload, such as a device list that starts empty.
 */
using System.Collections.Generic;

namespace nordeTia.DynamikLight.Models.Result.LightingService
{

    public class BaseResult
    {
        public ErrorCode Code { get; set; }

        public string Message { get; set; }
    }

    public class LightingDevicesResult : BaseResult
    {
        public List<LightingDeviceInfo> LightingDevices { get; set; } = new List<LightingDeviceInfo>();
    }

    public class ExcuteResult : BaseResult
    {
    }

    public class ServerVersionResult : BaseResult
    {
        public string Version { get; set; }
    }

    public class ServerNameResult : BaseResult
    {
        public string Name { get; set; }
    }

    public class ServerStatusResult : BaseResult
    { 

    }

    public class ServerPathResult : BaseResult
    {
        public string Path { get; set; }
    }
}
