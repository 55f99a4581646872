/*
 * Base view model for one lighting device screen. It holds the device's list of configurations and
 * the selected one, sends start and stop requests for the device, and runs a create, rename and
 * delete flow over the list. NewConfig or EditConfig sets IsEditingConfig and a private mode.
 * EditConfigFinished then applies the entered name: it adds a config built by the subclass's
 * CreateConfig, or renames the selected one, and then calls the subclass's SaveConfig. InitConfig
 * fills Configs and SelectedConfig from a per-device dictionary, and SaveConfig<T> writes the list
 * and selected index back to ConfigManager and persists it.
 */
using ColorMine.ColorSpaces;
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using Newtonsoft.Json;
using Stylet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace nordeTia.DynamikLight.ViewModels
{
    public abstract class DeviceBase : Screen
    {
        private Screen _currentScreen;
        public Screen CurrentScreen
        {
            get { return _currentScreen; }
            set
            {
                if (Equals(_currentScreen, value)) return;
                _currentScreen = value;
                OnPropertyChanged();
            }
        }

        private bool _doActive = true;
        public bool DoActive
        {
            get { return _doActive; }
            set
            {
                if (_doActive == value)
                {
                    return;
                }

                _doActive = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting false and then true raises two change notifications even when DoActive is
        /// already true, because the setter skips only equal values. A binding on DoActive
        /// therefore sees a fresh transition to true on every call.
        /// </summary>
        public void ActiveWindow()
        {
            DoActive = false;
            DoActive = true;
        }

        protected IWindowManager windowManager;
        protected IEventAggregator eventAggregator;

        private LightingDeviceInfo _lightingDeviceInfo;

        public LightingDeviceInfo LightingDeviceInfo
        {
            get { return _lightingDeviceInfo; }
            set
            {
                if (EqualityComparer<LightingDeviceInfo>.Default.Equals(_lightingDeviceInfo, value)) return;

                _lightingDeviceInfo = value;
                OnPropertyChanged();
            }
        }

        private BindableCollection<Device_BaseConfig> _configs = new BindableCollection<Device_BaseConfig>();

        public BindableCollection<Device_BaseConfig> Configs
        {
            get
            {
                return _configs;
            }
            set
            {
                if (Equals(_configs, value))
                {
                    return;
                }

                _configs = value;
                OnPropertyChanged();
            }
        }


        private Device_BaseConfig _oldSelectedConfig;

        public Device_BaseConfig OldSelectedConfig
        {
            get
            {
                return _oldSelectedConfig;
            }
            set
            {
                if (Equals(_oldSelectedConfig, value))
                {
                    return;
                }

                _oldSelectedConfig = value;
                OnPropertyChanged();
            }
        }


        private Device_BaseConfig _selectedConfig;

        public Device_BaseConfig SelectedConfig
        {
            get { return _selectedConfig; }
            set
            {
                // Before replacing the selection, the setter records the outgoing config in
                // OldSelectedConfig, so an edit cancelled in EditConfigFinished can restore it.
                if (_selectedConfig != value)
                {
                    OldSelectedConfig = _selectedConfig;
                    _selectedConfig = value;
                    this.NotifyOfPropertyChange();
                }
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public DeviceBase(LightingDeviceInfo lightingDeviceInfo, IWindowManager windowManager, IEventAggregator eventAggregator)
        {
            this.windowManager = windowManager;
            LightingDeviceInfo = lightingDeviceInfo;

            this.eventAggregator = eventAggregator;
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        /// <summary>
        /// 请求保存配置
        /// </summary>
        public virtual void Save()
        {
        }

        public virtual void Start()
        {
            // Start needs LightingDeviceInfo to be set, because its Id identifies the device for
            // the service call.
            ExcuteParam param = new ExcuteParam()
            {
                Id = LightingDeviceInfo.Id,
                Method = DeviceMethod.Start
            };

            try
            {
                // Any exception from the service is shown to the user as a message box and is not
                // rethrown, so callers continue normally after a failure.
                LightingServiceApi.Excute(param);
            }
            catch (Exception ex)
            {
                Utils.Utils.ShowMessageBox(windowManager, ex.Message);
            }
        }

        public virtual void Stop()
        {
            ExcuteParam param = new ExcuteParam()
            {
                Id = LightingDeviceInfo.Id,
                Method = DeviceMethod.Stop
            };

            try
            {
                // This is the same pattern as Start but with DeviceMethod.Stop; a failure is
                // reported in a message box only.
                LightingServiceApi.Excute(param);
            }
            catch (Exception ex)
            {
                Utils.Utils.ShowMessageBox(windowManager, ex.Message);
            }
        }

        public virtual void CurrentConfigChanged()
        {
        }

        private bool _isEditingConfig;
        public bool IsEditingConfig
        {
            get
            {
                return _isEditingConfig;
            }
            set
            {
                if (_isEditingConfig == value)
                {
                    return;
                }

                _isEditingConfig = value;
                OnPropertyChanged();
            }
        }

        private bool _canDeleteConfig;
        public bool CanDeleteConfig
        {
            get
            {
                return _canDeleteConfig;
            }
            set
            {
                if (_canDeleteConfig == value)
                {
                    return;
                }

                _canDeleteConfig = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The value is 1 after NewConfig and 2 after EditConfig, and it stays 0 until either has
        /// run; EditConfigFinished acts only on 1 or 2.
        /// </summary>
        private int editMode;
        /// <summary>
        /// 新建配置
        /// </summary>
        public void NewConfig()
        {
            OldSelectedConfig = SelectedConfig;
            // Clearing the selection leaves the editor with no config while a new name is entered;
            // the previous one is kept in OldSelectedConfig.
            SelectedConfig = null;
            IsEditingConfig = true;
            editMode = 1;
        }

        /// <summary>
        /// 编辑配置
        /// </summary>
        public void EditConfig()
        {
            OldSelectedConfig = SelectedConfig;
            IsEditingConfig = true;
            editMode = 2;
        }

        /// <summary>
        /// 删除配置
        /// </summary>
        public void DeleteConfig()
        {
            // At least one config always remains, because with a single item nothing is removed.
            // For example, deleting from 3 leaves 2 with the first selected and CanDeleteConfig
            // true; deleting again leaves 1 and CanDeleteConfig false.
            if (Configs.Count > 1)
            {
                Configs.Remove(SelectedConfig);

                SelectedConfig = Configs.First();
            }
            CanDeleteConfig = Configs != null && Configs.Count > 1;
        }

        public void EditConfigFinished(TextEventArgs args)
        {
            // An empty or null name counts as a cancel, and only the earlier selection is
            // restored.
            if (!string.IsNullOrEmpty(args.Text))
            {
                if (editMode == 2)
                {
                    if (SelectedConfig != null)
                    {
                        SelectedConfig.Name = args.Text;
                    }
                }
                else if (editMode == 1)
                {
                    // In new mode the subclass builds the config. A null result means nothing was
                    // created, so the earlier selection comes back.
                    Device_BaseConfig newDevice_BaseConfig = CreateConfig(args.Text);

                    if (newDevice_BaseConfig != null)
                    {
                        if (Configs == null)
                        {
                            Configs = new BindableCollection<Device_BaseConfig>();
                        }
                        Configs.Add(newDevice_BaseConfig);
                        SelectedConfig = newDevice_BaseConfig;
                    }
                    else
                    {
                        SelectedConfig = OldSelectedConfig;
                    }
                }
                // The delete flag is recomputed after a possible add, and SaveConfig then persists
                // the change through the subclass.
                CanDeleteConfig = Configs != null && Configs.Count > 1;
                SaveConfig();
            }
            else
            {
                SelectedConfig = OldSelectedConfig;
            }
        }

        /// <summary>
        /// 新建配置后保存
        /// </summary>
        protected abstract void SaveConfig();

        /// <summary>
        /// 创建配置
        /// </summary>
        protected abstract Device_BaseConfig CreateConfig(string name);

        /// <summary>
        /// 初始化配置
        /// </summary>
        protected void InitConfig<T>(Dictionary<LightingDeviceInfo, Device_Configs<T>> inputConfigs) where T : Device_BaseConfig, new()
        {
            // With no dictionary, the view model's configs and selection stay unchanged.
            if (inputConfigs == null)
            {
                return;
            }

            bool hasValidConfig = false;

            //如果配置文件中有当前设备的配置，且配置的数量大于0，选择中的序号超出配置项的数量，则将选择中的序号置为0
            if (inputConfigs.ContainsKey(LightingDeviceInfo))
            {
                var configItem = inputConfigs[LightingDeviceInfo];
                if (configItem.Configs != null && configItem.Configs.Count > 0)
                {
                    // An out-of-range saved index is reset to 0, for example 2 configs with
                    // SelectedIndex 5 becomes index 0.
                    if (configItem.Configs.Count <= configItem.SelectedIndex)
                    {
                        configItem.SelectedIndex = 0;
                    }

                    if (configItem.Configs[configItem.SelectedIndex] != null)
                    {
                        hasValidConfig = true;
                    }
                }
            }

            //在配置文件中添加该设备的配置，值为默认值
            if (!hasValidConfig)
            {
                // A missing entry, an empty or null list, or a null selected item replaces the
                // whole entry with one default T at index 0.
                inputConfigs[LightingDeviceInfo] = new Device_Configs<T>()
                {
                    SelectedIndex = 0,
                    Configs = new List<T>()
                    {
                        new T()
                    }
                };
            }

            // The cast keeps the same object references, so edits to SelectedConfig, such as a
            // rename, also change the objects held in the dictionary. Unlike the reflection
            // overload, this one does not call CurrentConfigChanged.
            Configs = new BindableCollection<Device_BaseConfig>(inputConfigs[LightingDeviceInfo].Configs.Select(x => (Device_BaseConfig)x));
            int selectedIndex = inputConfigs[LightingDeviceInfo].SelectedIndex;
            SelectedConfig = inputConfigs[LightingDeviceInfo].Configs[selectedIndex];
            CanDeleteConfig = Configs != null && Configs.Count > 1;
        }

        /// <summary>
        /// configName defaults to the calling member's name, which must match a property of
        /// ConfigManager.Config.DeviceConfig holding a Dictionary&lt;LightingDeviceInfo,
        /// Device_Configs&lt;T&gt;&gt;.
        /// </summary>
        protected void InitConfig<T>([CallerMemberName] string configName = null) where T : Device_BaseConfig, new()
        {
            Dictionary<LightingDeviceInfo, Device_Configs<T>> configs = null;

            //指定配置文件类中的字段
            PropertyInfo pro = ConfigManager.Config.DeviceConfig.GetType().GetProperty(configName);

            //如果该字段为空，则创建一个新的对象，并赋值
            if (pro.GetValue(ConfigManager.Config.DeviceConfig) == null)
            {
                // An unset property gets an empty dictionary, so the lookup below always yields a
                // dictionary to fill.
                pro.SetValue(ConfigManager.Config.DeviceConfig, new Dictionary<LightingDeviceInfo, Device_Configs<T>>());
            }

            //获取配置文件中的配置结果
            configs = pro.GetValue(ConfigManager.Config.DeviceConfig) as Dictionary<LightingDeviceInfo, Device_Configs<T>>;

            if (configs.ContainsKey(LightingDeviceInfo))
            {
                var configItem = configs[LightingDeviceInfo];
                // A null or empty list for an existing device gets one default T, so the indexing
                // below has an item at position 0.
                if (configItem.Configs == null)
                {
                    configItem.Configs = new List<T>()
                {
                    new T()
                };
                }
                if (configItem.Configs.Count < 1)
                {
                    configItem.Configs.Add(new T());

                }
            }
            else
            {
                // A device seen for the first time gets a single default config selected at index
                // 0.
                configs.Add(LightingDeviceInfo, new Device_Configs<T>()
                {
                    SelectedIndex = 0,
                    Configs = new List<T>()
                {
                    new T()
                }
                });
            }
            Configs = new BindableCollection<Device_BaseConfig>(configs[LightingDeviceInfo].Configs.Select(x => (Device_BaseConfig)x));
            int selectedIndex = configs[LightingDeviceInfo].SelectedIndex;
            SelectedConfig = configs[LightingDeviceInfo].Configs[selectedIndex];
            CanDeleteConfig = Configs != null && Configs.Count > 1;
            // The hook runs after Configs and SelectedConfig are set, so overrides see the loaded
            // selection.
            CurrentConfigChanged();
        }

        /// <param name="configName">配置类文件中变量的名字</param>
        protected void SaveConfig<T>([CallerMemberName] string configName = null) where T : Device_BaseConfig, new()
        {
            // The property is located the same way as in InitConfig<T>, by the caller's member
            // name.
            Dictionary<LightingDeviceInfo, Device_Configs<T>> configs = null;

            //指定配置文件类中的字段
            PropertyInfo pro = ConfigManager.Config.DeviceConfig.GetType().GetProperty(configName);

            //如果该字段为空，则创建一个新的对象，并赋值
            if (pro.GetValue(ConfigManager.Config.DeviceConfig) == null)
            {
                pro.SetValue(ConfigManager.Config.DeviceConfig, new Dictionary<LightingDeviceInfo, Device_Configs<T>>());
            }

            //获取配置文件中的配置结果
            configs = pro.GetValue(ConfigManager.Config.DeviceConfig) as Dictionary<LightingDeviceInfo, Device_Configs<T>>;

            //如果该设备的配置项为空，则创建一个新的配置为当前配置，由于当前控件中的位置一定是第一个，则设置selectindex为0
            if (!configs.ContainsKey(LightingDeviceInfo))
            {
                // A new entry stores a copy of the current list with index 0, matching the first
                // position in the control.
                configs.Add(LightingDeviceInfo, new Device_Configs<T>()
                {
                    SelectedIndex = 0,
                    Configs = new List<T>(Configs.Select(x => (T)x))
                });
            }
            else//否则更新配置文件中的数据
            {
                // Every item in Configs must be a T, or the cast throws InvalidCastException. The
                // stored list is a new list, but it holds the same config objects.
                configs[LightingDeviceInfo].Configs = new List<T>(Configs.Select(x => (T)x));
                // IndexOf returns -1 when the selection is not in Configs, and that value is
                // stored as is.
                configs[LightingDeviceInfo].SelectedIndex = Configs.IndexOf(SelectedConfig);
            }
            // Nothing reaches storage until this call, so any changes made through the reflection
            // lookup exist only in memory before it.
            ConfigManager.SaveConfig();
        }
    }
}
