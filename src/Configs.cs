using nordeTia.DynamikLight.Models;
using System.Collections.Generic;

namespace nordeTia.DynamikLight
{
    /// <summary>
    /// The named presets of one device and which of them is selected.
    /// </summary>
    public class Device_Configs<T> where T : Device_BaseConfig
    {
        public int SelectedIndex { get; set; }

        public List<T> Configs { get; set; } = new List<T>();
    }

    /// <summary>
    /// Program settings.
    /// </summary>
    public class NormalConfig
    {
        public string Language { get; set; } = "zh-CN";

        /// <summary>
        /// 1: check for updates automatically, 0: don't.
        /// </summary>
        public int UpdateMode { get; set; } = 1;

        public bool IsMinimizeAtStartup { get; set; }

        /// <summary>
        /// yyyy/MM/dd
        /// </summary>
        public string LastCheckUpdateDate { get; set; }
    }

    /// <summary>
    /// Presets per device, keyed by the device. The device view models find these properties by
    /// name, so the names and types must stay as they are.
    /// </summary>
    public class DeviceConfig
    {
        public Dictionary<LightingDeviceInfo, Device_Configs<V_Config>> V_Configs { get; set; }

        public Dictionary<LightingDeviceInfo, Device_Configs<N_Config>> N_Configs { get; set; }

        public Dictionary<LightingDeviceInfo, Device_Configs<RNG_Config>> RNG_Configs { get; set; }

        public Dictionary<LightingDeviceInfo, Device_Configs<Kudan_Config>> Kudan_Configs { get; set; }

        public Dictionary<LightingDeviceInfo, Device_Configs<GCardSimple1_Config>> GCardSimple1_Configs { get; set; }

        public Dictionary<LightingDeviceInfo, Device_Configs<Z390_Config>> Z390_Configs { get; set; }

        public Dictionary<LightingDeviceInfo, Device_Configs<X570_Config>> X570_Configs { get; set; }

        public Dictionary<LightingDeviceInfo, Device_Configs<DRAM_Config>> DRAM_Configs { get; set; }
    }

    public class V_Config : Device_BaseConfig
    {
        public bool IsEffectSync { get; set; }

        public LightingParam Back_Normal { get; set; } = new LightingParam();

        public LightingParam Front_Normal { get; set; } = new LightingParam();
    }

    public class N_Config : Device_BaseConfig
    {
        public LightingParam Normal { get; set; } = new LightingParam();
    }

    public class RNG_Config : Device_BaseConfig
    {
        public LightingParam Normal { get; set; } = new LightingParam();
    }

    /// <summary>
    /// Param1 is the front, Param2 the back.
    /// </summary>
    public class Kudan_Config : Device_BaseConfig
    {
        public LightingParam2 Normal { get; set; } = new LightingParam2();
    }

    public class GCardSimple1_Config : Device_BaseConfig
    {
        public LightingParam Normal { get; set; } = new LightingParam();
    }

    public class Z390_Config : Device_BaseConfig
    {
        public LightingParam_Z390 Normal { get; set; } = new LightingParam_Z390();
    }

    public class X570_Config : Device_BaseConfig
    {
        public LightingParam_X570 Normal { get; set; } = new LightingParam_X570();
    }

    /// <summary>
    /// One preset for all memory modules, keyed by module Id.
    /// </summary>
    public class DRAM_Config : Device_BaseConfig
    {
        public Dictionary<string, LightingParam> LightingParams { get; set; } = new Dictionary<string, LightingParam>();
    }

    public class AtmosSync_Config : Device_BaseConfig
    {
        public AtmosSyncLightingParam LightingParam { get; set; } = new AtmosSyncLightingParam();

        public AtmosSyncOtherParam OtherParam { get; set; }
    }

    /// <summary>
    /// Keyboard lighting and performance mode of the G-One laptop.
    /// </summary>
    public class GOne7RAConfig
    {
        /// <summary>
        /// 0: fixed colour, 1: cycling colours.
        /// </summary>
        public byte Mode { get; set; }

        public byte ColorMode { get; set; }

        /// <summary>
        /// Keyboard brightness 0-15; full brightness until the user changes it.
        /// </summary>
        public byte Bri { get; set; } = 15;

        public byte PerformanceMode { get; set; }
    }
}
