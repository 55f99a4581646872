/*
 * Holds the program's settings and their persistence. Config groups one object per section, and
 * ConfigManager keeps a single static Config. That Config is filled from config.json in the
 * executable's folder the first time the class is touched, and it is rewritten by serializing the
 * whole object. Device_BaseConfig is a settings base whose Name raises change notification.
 */
using nordeTia.DynamikLight.Utils;
using nordeTia.DynamikLight.ViewModels;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Management;

namespace nordeTia.DynamikLight
{
    public class Device_BaseConfig : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private string _Name = "Default";
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                // The comparison is ordinal, so assigning an equal name raises no event, while a
                // name that differs only in letter case does.
                if (string.Equals(this._Name, value, StringComparison.Ordinal))
                    return;
                this._Name = value;
                this.RaisePropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Name)));
            }
        }

        protected void RaisePropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate first means a handler removed between the check and the call
            // cannot cause a null invocation.
            var propertyChanged = this.PropertyChanged;
            propertyChanged?.Invoke(this, eventArgs);
        }

    }

    public class Config
    {
        /// <summary>
        /// Each section starts as a fresh instance, so a new Config has no null sections.
        /// </summary>
        public NormalConfig NormalConfig { get; set; } = new NormalConfig();

        public DeviceConfig DeviceConfig { get; set; } = new DeviceConfig();


        public Device_Configs<AtmosSync_Config> AtmosSyncConfig { get; set; } = new Device_Configs<AtmosSync_Config>();


        public GOne7RAConfig GOne7RAConfig { get; set; } = new GOne7RAConfig();
    }

    public static class ConfigManager
    {
        public static Config Config { get; set; } = new Config();

        private static String configPath;

        /// <summary>
        /// The static constructor runs before the first use of ConfigManager, after the Config
        /// initializer, so a successful load replaces the defaults before anyone reads them.
        /// </summary>
        static ConfigManager()
        {
            configPath = System.Windows.Forms.Application.StartupPath + @"\config.json";
            LoadConfig();
        }

        public static void SaveConfig()
        {
            try
            {
                var json = JsonConvert.SerializeObject(Config);
                // Written beside the file first, so a failed write leaves the old settings in
                // place. Every error is swallowed, so a failed save is silent.
                System.IO.File.WriteAllText(configPath + ".new", json);
                if (System.IO.File.Exists(configPath))
                {
                    // File.Move throws when the target exists, so the old file is deleted first.
                    System.IO.File.Delete(configPath);
                }
                System.IO.File.Move(configPath + ".new", configPath);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// If the file is missing or its JSON is invalid, the exception is caught and the default
        /// Config stays.
        /// </summary>
        public static void LoadConfig()
        {
            try
            {
                var config = JsonConvert.DeserializeObject<Config>(System.IO.File.ReadAllText(configPath));
                if (config != null)
                    ConfigManager.Config = config;

                // A section written as null in the file deserializes as null, and these checks put
                // back a default instance.
                if (config.NormalConfig == null)
                    config.NormalConfig = new NormalConfig();
                if (config.DeviceConfig == null)
                    config.DeviceConfig = new DeviceConfig();
                if (config.AtmosSyncConfig == null)
                    config.AtmosSyncConfig = new Device_Configs<AtmosSync_Config>();
                config.GOne7RAConfig = config.GOne7RAConfig ?? new GOne7RAConfig();

            }
            catch (Exception e)
            {
            }

        }
    }
}
