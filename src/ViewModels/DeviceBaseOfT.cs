/*
 * Ties a device view model to one concrete config type, so the generic init, save and create calls
 * in the non-generic base always work on that type without each device class repeating the type
 * argument.
 */
using nordeTia.DynamikLight.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace nordeTia.DynamikLight.ViewModels
{
    public abstract class DeviceBase<CongigType> : DeviceBase where CongigType : Device_BaseConfig, new()
    {
        public DeviceBase(LightingDeviceInfo lightingDeviceInfo, Stylet.IWindowManager windowManager, Stylet.IEventAggregator eventAggregator):base(lightingDeviceInfo, windowManager, eventAggregator)
        {
        }

        /// <summary>
        /// The new() constraint on CongigType lets the base ask for a fresh, named config of the
        /// concrete device type whenever it needs a default one.
        /// </summary>
        protected override Device_BaseConfig CreateConfig(string name)
        {
            CongigType config = new CongigType();
            config.Name = name;
            return config;
        }
        /// <summary>
        /// These three wrappers only forward to the base generic methods with CongigType filled in.
        /// </summary>
        protected void InitConfig(Dictionary<LightingDeviceInfo, Device_Configs<CongigType>> inputConfigs)
        {
            base.InitConfig<CongigType>(inputConfigs);
        }

        protected void InitConfig(string configName)
        {
            base.InitConfig<CongigType>(configName);
        }

        protected void SaveConfig(string configName)
        {
            base.SaveConfig<CongigType>(configName);
        }
    }

}
