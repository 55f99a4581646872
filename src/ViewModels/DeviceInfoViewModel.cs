/*
 * Builds the list of lighting devices shown on the device page and opens a device's settings
 * window when an item is double-clicked. The constructor subscribes to the event aggregator and
 * then fills DeviceInfos at once by asking LightingServiceApi for the connected devices. Each
 * supported device becomes a device-specific view model that shares this page's window manager and
 * event aggregator. ItemDoubleClick acts on whatever CurDevice holds. It may first ask to drop
 * that device from audio sync, by publishing a DeviceConnectedEventArg, before showing the
 * device's window. A language change reassigns DeviceInfos so that bound views read the list
 * again.
 */
using Anjis.Tool;
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Utils;
using nordeTia.DynamikLight.ViewModels.AtmosSyncViewModels;
using nordeTia.DynamikLight.ViewModels.DRAMViewModels;
using nordeTia.DynamikLight.ViewModels.GCardOldViewModels;
using nordeTia.DynamikLight.ViewModels.GCardViewModels;
using nordeTia.DynamikLight.ViewModels.MBoardViewModels;
using Stylet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace nordeTia.DynamikLight.ViewModels
{
    /// <summary>
    /// 设备信息ViewModel
    /// </summary>
    public class DeviceInfoViewModel : Screen, IHandle<LanguageChangedEventArg>
    {
        /// <summary>
        /// 设备信息列表
        /// </summary>
        private BindableCollection<DeviceBase> _DeviceInfos = null;
        /// <summary>
        /// Replacing the collection raises PropertyChanged. RunLightingService instead clears and
        /// adds items on the existing instance, and the BindableCollection reports those changes
        /// itself.
        /// </summary>
        public BindableCollection<DeviceBase> DeviceInfos
        {
            get
            { return _DeviceInfos; }
            set
            {
                if (Equals(_DeviceInfos, value))
                    return;

                _DeviceInfos = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 当前选中设备
        /// </summary>
        private DeviceBase _CurDevice = null;
        /// <summary>
        /// ItemDoubleClick reads this without a null check, so it must hold a device before that
        /// command runs.
        /// </summary>
        public DeviceBase CurDevice
        {
            get
            { return _CurDevice; }
            set
            {
                if (Equals(_CurDevice, value))
                    return;

                _CurDevice = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 运行灯光服务的任务
        /// </summary>
        private System.Threading.Tasks.Task runLightingServiceTask;

        IWindowManager windowManager;
        IEventAggregator eventAggregator;

        /// <summary>
        /// Setting the property to null and then back makes each assignment differ from the stored
        /// value. Two PropertyChanged notices fire, and bound views re-read the same list after the
        /// language switch.
        /// </summary>
        public void Handle(LanguageChangedEventArg arg)
        {
            BindableCollection<DeviceBase> deviceInfosCopy = DeviceInfos;

            DeviceInfos = null;
            DeviceInfos = deviceInfosCopy;
        }

        /// <summary>
        /// Subscribing comes first, and the list is filled synchronously inside the constructor.
        /// The page therefore has its devices as soon as it exists. A failure while loading them is
        /// shown in a message box rather than thrown.
        /// </summary>
        public DeviceInfoViewModel(IWindowManager windowManager, IEventAggregator eventAggregator)
        {
            eventAggregator.Subscribe(this);

            this.windowManager = windowManager;
            this.eventAggregator = eventAggregator;
            DeviceInfos = new BindableCollection<DeviceBase>();
            RunLightingService();
        }

        #region - 命令 -

        /// <summary>
        /// 双击Item 打开设置窗体
        /// </summary>
        public void ItemDoubleClick()
        {
            //判断当前设备是否支持迪音律动,如果支持则叠加在律动设备连接列表
            if (ConfigManager.Config.AtmosSyncConfig.Configs.Count > 0 && ConfigManager.Config.AtmosSyncConfig.SelectedIndex < ConfigManager.Config.AtmosSyncConfig.Configs.Count)
            {
                // The guard above keeps SelectedIndex below Count, so this picks the selected
                // audio-sync configuration.
                AtmosSync_Config atmosSync_Config = ConfigManager.Config.AtmosSyncConfig.Configs[ConfigManager.Config.AtmosSyncConfig.SelectedIndex];
                // The prompt is shown only when audio sync is enabled and this device's type bit is
                // set in ConnectedDevices; ConnectedDevices is masked with DeviceType as a bit
                // field.
                if (atmosSync_Config.LightingParam.EnableAtmosSync && Convert.ToBoolean(atmosSync_Config.LightingParam.ConnectedDevices & CurDevice.LightingDeviceInfo.DeviceType))
                {
                    // Yes publishes a disconnect for this device type and then opens the window.
                    // Any other answer returns without opening anything and leaves the sync
                    // setting as it was.
                    if (WindowManagerEx.ShowMessageBoxEx(windowManager,Language.DeviceInfo_MS0005, "", MessageBoxButton.YesNo, MessageBoxImage.None, MessageBoxResult.None, MessageBoxResult.None, Utils.Utils.MessageBoxButtonLabels, null, null) == MessageBoxResult.Yes)
                    {
                        eventAggregator.Publish(new DeviceConnectedEventArg()
                        {
                            DeviceType = CurDevice.LightingDeviceInfo.DeviceType,
                            IsConnected = false
                        });
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // The device view model itself is passed as the view model of the settings window.
            windowManager.ShowWindow(CurDevice);
            CurDevice.ActiveWindow();
            GC.Collect();
        }

        /// <summary>
        /// 关闭时回调
        /// </summary>
        protected override void OnClose()
        {
            base.OnClose();
        }

        #endregion

        #region - 方法 -

        /// <summary>
        /// 运行灯光服务
        /// </summary>
        private void RunLightingService()
        {
            try
            {
                //获取当前设备信息
                DeviceInfos.Clear();
                // The query runs on the calling thread, so construction waits for the lighting
                // service to answer.
                Models.Result.LightingService.LightingDevicesResult deviceInfoResult = LightingServiceApi.GetDeviceInfo();
                // Any code but Success leaves the list empty and shows no message.
                if (deviceInfoResult.Code != ErrorCode.Success)
                {
                    return;
                }

                // Graphics cards and motherboards each get their own view model, chosen by
                // LightingVersion. Versions without a case, and every other device type, are
                // skipped in this loop.
                foreach (LightingDeviceInfo item in deviceInfoResult.LightingDevices)
                {
                    switch (item.DeviceType)
                    {
                        case LightingDeviceType.GraphicsCard:
                            switch (item.LightingVersion)
                            {
                                case LightingVersion.GCard_V:
                                    DeviceInfos.Add(new GCardViewModels.VViewModel(item, windowManager, eventAggregator));
                                    break;
                                case LightingVersion.GCard_N:
                                    DeviceInfos.Add(new GCardViewModels.NViewModel(item, windowManager, eventAggregator));
                                    break;
                                case LightingVersion.GCard_RNG:
                                    DeviceInfos.Add(new GCardViewModels.RNGViewModel(item, windowManager, eventAggregator));
                                    break;
                                case LightingVersion.GCard_Kudan:
                                    DeviceInfos.Add(new GCardViewModels.KudanViewModel(item, windowManager, eventAggregator));
                                    break;
                                case LightingVersion.GCard_Simple1_1:
                                    DeviceInfos.Add(new Simple1ViewModel(item, windowManager, eventAggregator));
                                    break;
                                default:
                                    break;
                            }
                            break;
                        case LightingDeviceType.MotherBoard:
                            switch (item.LightingVersion)
                            {
                                case LightingVersion.MBoard_Z390:
                                    DeviceInfos.Add(new Z390ViewModel(item, windowManager, eventAggregator));
                                    break;
                                case LightingVersion.MBoard_X570:
                                    DeviceInfos.Add(new X570ViewModel(item, windowManager, eventAggregator));
                                    break;
                                default:
                                    break;
                            }
                            break;
                    }
                }

                // DRAM modules are not added one by one. All of them go into a single
                // DRAMViewModel, which is appended after the other devices and only when at least
                // one module was reported.
                List<LightingDeviceInfo> ramLightingDevices = deviceInfoResult.LightingDevices.Where(x => { return x.DeviceType == LightingDeviceType.DRAM; }).ToList();
                if (ramLightingDevices.Count > 0)
                {
                    DeviceInfos.Add(new DRAMViewModel(ramLightingDevices, windowManager, eventAggregator));
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is shown. Devices added before the failure stay in
                // the list.
                Utils.Utils.ShowMessageBox(windowManager, ex.Message);
            }
        }

        #endregion
    }
}
