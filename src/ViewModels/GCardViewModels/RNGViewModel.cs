/*
 * Runs a single-page graphics card device shown through RNGSimpleViewModel. Save sends the page's
 * MapRealLed_BaseLightingParam as an RNG_SetNormalEffect command. SaveConfig then stores the
 * page's BaseLightingParam in the selected RNG_Config under "RNG_Configs". CurrentConfigChanged
 * loads a stored config into the page and sends it again. Unlike the Kudan and N devices, this
 * class also decides the type of newly created configs.
 */
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Utils;
using Stylet;
using System;

namespace nordeTia.DynamikLight.ViewModels.GCardViewModels
{
    public class RNGViewModel : DeviceBase<RNG_Config>
    {
        private RNGSimpleViewModel _rngSimpleViewModel;
        public RNGSimpleViewModel RNGSimpleViewModel
        {
            get { return _rngSimpleViewModel; }
            set
            {
                if (Equals(_rngSimpleViewModel, value))
                {
                    return;
                }
                _rngSimpleViewModel = value;
                OnPropertyChanged();
            }
        }

        public RNGViewModel(LightingDeviceInfo lightingDeviceInfo, IWindowManager windowManager, IEventAggregator eventAggregator)
            : base(lightingDeviceInfo, windowManager, eventAggregator)
        {
            RNGSimpleViewModel = new RNGSimpleViewModel(eventAggregator);

            CurrentScreen = RNGSimpleViewModel;

            Start();
            InitConfig("RNG_Configs");
        }

        protected override void SaveConfig()
        {
            var rng_Config = SelectedConfig as RNG_Config;
            rng_Config.Normal = rng_Config.Normal ?? new LightingParam();
            rng_Config.Normal.Param = RNGSimpleViewModel.BaseLightingParam;

            SaveConfig("RNG_Configs");
        }

        /// <summary>
        /// New configs are RNG_Config instances, so the "as RNG_Config" casts in SaveConfig and
        /// CurrentConfigChanged return them rather than null.
        /// </summary>
        protected override Device_BaseConfig CreateConfig(string name)
        {
            return new RNG_Config() { Name = name };
        }

        public override void Save()
        {
            var excuteParam = new ExcuteParam() { Id = LightingDeviceInfo.Id };
            excuteParam.Method = DeviceMethod.RNG_SetNormalEffect;
            var lightingParam = new LightingParam() { Param = RNGSimpleViewModel.MapRealLed_BaseLightingParam };
            excuteParam.Param = Utils.Utils.LightingParamToJsonToBase64String(lightingParam);
            // Failures are shown in a message box and not rethrown, and SaveConfig still runs
            // afterwards.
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
            var rng_Config = SelectedConfig as RNG_Config;
            // A null selection, or one of another type, is ignored. Otherwise Normal is created if
            // missing, its Param is loaded into the page, and Save sends and stores it.
            if (rng_Config != null)
            {
                rng_Config.Normal = rng_Config.Normal ?? new LightingParam();
                RNGSimpleViewModel.BaseLightingParam = rng_Config.Normal.Param;
                Save();
            }
        }
    }
}
