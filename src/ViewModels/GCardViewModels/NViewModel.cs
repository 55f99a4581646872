/*
 * Runs a single-page graphics card device whose one page is an NSimpleViewModel. Save sends that
 * page's MapRealLed_BaseLightingParam as an N_SetNormalEffect command. SaveConfig then stores the
 * page's BaseLightingParam in the selected N_Config under "N_Configs". CurrentConfigChanged loads
 * a stored config into the page and sends it again through Save.
 */
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Utils;
using Stylet;
using System;

namespace nordeTia.DynamikLight.ViewModels.GCardViewModels
{
    public class NViewModel : DeviceBase<N_Config>
    {
        private NSimpleViewModel _nSimpleViewModel;
        public NSimpleViewModel NSimpleViewModel
        {
            get { return _nSimpleViewModel; }
            set
            {
                if (Equals(_nSimpleViewModel, value))
                {
                    return;
                }
                _nSimpleViewModel = value;
                OnPropertyChanged();
            }
        }

        public NViewModel(LightingDeviceInfo lightingDeviceInfo, IWindowManager windowManager, IEventAggregator eventAggregator)
            : base(lightingDeviceInfo, windowManager, eventAggregator)
        {
            NSimpleViewModel = new NSimpleViewModel(eventAggregator);
            // Set right after the page is created, so it picks its picture from the device's name
            // before Start and config loading run.
            NSimpleViewModel.DeviceName = lightingDeviceInfo.Name;

            CurrentScreen = NSimpleViewModel;

            Start();
            InitConfig("N_Configs");
        }

        protected override void SaveConfig()
        {
            var n_Config = SelectedConfig as N_Config;
            // Normal is created on first save, and only its Param slot is used.
            n_Config.Normal = n_Config.Normal ?? new LightingParam();
            n_Config.Normal.Param = NSimpleViewModel.BaseLightingParam;

            SaveConfig("N_Configs");
        }
        public override void Save()
        {
            var excuteParam = new ExcuteParam() { Id = LightingDeviceInfo.Id };
            excuteParam.Method = DeviceMethod.N_SetNormalEffect;
            var lightingParam = new LightingParam() { Param = NSimpleViewModel.MapRealLed_BaseLightingParam };
            excuteParam.Param = Utils.Utils.LightingParamToJsonToBase64String(lightingParam);
            // Device errors are only shown, not rethrown, so SaveConfig still stores the config
            // when the command fails.
            try
            {
                LightingServiceApi.Excute(excuteParam);
            }
            catch (Exception ex)
            {
                Utils.Utils.ShowMessageBox(windowManager, ex.Message);
            }
            SaveConfig();
        }

        public override void CurrentConfigChanged()
        {
            var n_Config = SelectedConfig as N_Config;

            // A null selection, or one of another type, is ignored. A config without Normal gets
            // an empty one before its Param is loaded into the page.
            if (n_Config != null)
            {
                n_Config.Normal = n_Config.Normal ?? new LightingParam();
                NSimpleViewModel.BaseLightingParam = n_Config.Normal.Param;
                Save();
            }
        }
    }
}
