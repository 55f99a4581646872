/*
 * Checks that a Config written and read back with a NullToEmptyStringResolver keeps its per-device
 * presets under their LightingDeviceInfo key, and that it writes null strings as empty ones. Both
 * tests build a Config, serialize it with the same settings and then assert either on the JSON
 * text or on the object that is read back.
 */
using nordeTia.DynamikLight;
using nordeTia.DynamikLight.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using Xunit;

namespace DynamikLight.Tests
{
    /// <summary>
    /// config.json as ConfigManager writes and reads it, with the JSON settings Bootstrapper.Configure installs.
    /// </summary>
    public class ConfigJsonTests
    {
        /// <summary>
        /// Shared by both tests; the contract resolver is the only setting, so any behaviour here
        /// that differs from plain Json.NET comes from it.
        /// </summary>
        private static readonly JsonSerializerSettings ProgramSettings = new JsonSerializerSettings { ContractResolver = new NullToEmptyStringResolver() };

        [Fact]
        public void DevicePresetsSurviveTheRoundTripKeyedByDevice()
        {
            var card = new LightingDeviceInfo { DeviceType = LightingDeviceType.GraphicsCard, LightingVersion = LightingVersion.GCard_V, Name = "V card", Id = "PCI\\1", SubSystemId = 7 };
            var back = new LightingParam();
            back.Param.LightingEffect = LightingEffect.Effect5;
            back.Param.ColorDef = ColorDef.CusColor;
            back.Param.Colors[3] = new CusColor { G = 200 };
            var config = new Config();
            // The dictionary is keyed by a LightingDeviceInfo object, so the lookup with the
            // original card after reading only succeeds if a deserialized key equals it, by that
            // type's Equals and GetHashCode.
            config.DeviceConfig.V_Configs = new Dictionary<LightingDeviceInfo, Device_Configs<V_Config>>
            {
                [card] = new Device_Configs<V_Config>
                {
                    SelectedIndex = 1,
                    Configs = new List<V_Config> { new V_Config(), new V_Config { Name = "Game", IsEffectSync = true, Back_Normal = back } },
                },
            };

            var json = JsonConvert.SerializeObject(config, ProgramSettings);
            var read = JsonConvert.DeserializeObject<Config>(json, ProgramSettings);

            var presets = read.DeviceConfig.V_Configs[card];
            Assert.Equal(1, presets.SelectedIndex);
            // The first preset's Name is never set, yet it is expected to read "Default", so the
            // test depends on the default that a new V_Config carries.
            Assert.Equal(new[] { "Default", "Game" }, presets.Configs.ConvertAll(x => x.Name));
            var game = presets.Configs[1];
            Assert.True(game.IsEffectSync);
            Assert.Equal(LightingEffect.Effect5, game.Back_Normal.Param.LightingEffect);
            Assert.Equal(ColorDef.CusColor, game.Back_Normal.Param.ColorDef);
            Assert.Equal(200, game.Back_Normal.Param.Colors[3].G);
            // N_Configs is never assigned, and it is expected to stay null: the empty-string rule
            // should not touch members that are not strings.
            Assert.Null(read.DeviceConfig.N_Configs);
        }

        [Fact]
        public void NullStringsAreWrittenEmpty()
        {
            var config = new Config();
            config.NormalConfig.LastCheckUpdateDate = null;
            config.AtmosSyncConfig.Configs.Add(new AtmosSync_Config { Name = null });

            var json = JsonConvert.SerializeObject(config, ProgramSettings);

            // This checks the written text itself, not only the read-back value, so the empty
            // string must actually appear in the JSON.
            Assert.Contains("\"LastCheckUpdateDate\":\"\"", json);
            var read = JsonConvert.DeserializeObject<Config>(json, ProgramSettings);
            Assert.Equal("", read.AtmosSyncConfig.Configs[0].Name);
            // ConnectedDevices is never set in this test, so this asserts the default three-flag
            // value that a new AtmosSync_Config's LightingParam starts with.
            Assert.Equal(LightingDeviceType.GraphicsCard | LightingDeviceType.MotherBoard | LightingDeviceType.DRAM,
                read.AtmosSyncConfig.Configs[0].LightingParam.ConnectedDevices);
        }
    }
}
