/*
 * Device view model that hosts one RNGSimpleViewModel page and keeps configurations under
 * "RNG_Configs". It sends the page's mapped parameters to the lighting service with the RNG
 * normal-effect method. Save calls the service, shows any failure in a message box and then stores
 * the page's parameters in the selected config. Changing the selected config loads its parameters
 * into the page and calls Save.
 */
using Newtonsoft.Json;
using Stylet;
using System;
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Utils;


namespace nordeTia.DynamikLight.ViewModels
{
    public class RNGViewModel : DeviceBase
    {
        /// <summary>
        /// Holds the screen shown for this device. The constructor sets it to the single page.
        /// </summary>
        private Screen currentScreen;

        public Screen CurrentScreen
        {
            get { return currentScreen; }

            set
            {
                if (Equals(currentScreen, value))
                    return;

                currentScreen = value;
                this.OnPropertyChanged(nameof(CurrentScreen));
            }
        }
        private RNGSimpleViewModel rngSimpleViewModel;

        public RNGSimpleViewModel RNGSimpleViewModel
        {
            get { return rngSimpleViewModel; }

            set
            {
                if (Equals(rngSimpleViewModel, value))
                    return;

                rngSimpleViewModel = value;
                this.OnPropertyChanged(nameof(RNGSimpleViewModel));
            }
        }



        public RNGViewModel(LightingDeviceInfo lightingDeviceInfo, IWindowManager windowManager, IEventAggregator eventAggregator) : base(lightingDeviceInfo, windowManager, eventAggregator)
        {
            // The page is built and made current before Start and InitConfig run, so both can rely
            // on it existing.
            RNGSimpleViewModel = new RNGSimpleViewModel(eventAggregator);
            CurrentScreen = RNGSimpleViewModel;

            Start();

            InitConfig<RNG_Config>("RNG_Configs");
        }



        /// <summary>
        /// Stores BaseLightingParam, not the mapped form sent to the device, in the Normal section.
        /// It then persists the RNG_Config list under the key used by InitConfig.
        /// </summary>
        protected override void SaveConfig()
        {
            (SelectedConfig as RNG_Config).Normal.Param = RNGSimpleViewModel.BaseLightingParam;
            SaveConfig<RNG_Config>("RNG_Configs");
        }



        protected override Device_BaseConfig CreateConfig(string name)
        {
            // Only the name is set; the other fields keep RNG_Config's defaults.
            return new RNG_Config() { Name = name };
        }

        public override void Save()
        {
            ExcuteParam excuteParam = new ExcuteParam { Id = LightingDeviceInfo.Id };
            excuteParam.Method = DeviceMethod.RNG_SetNormalEffect;
            LightingParam lightingParam = new LightingParam();
            // The device gets the mapped parameters, while the config keeps the page's own
            // BaseLightingParam.
            lightingParam.Param = RNGSimpleViewModel.MapRealLed_BaseLightingParam;
            excuteParam.Param = Utils.Utils.LightingParamToJsonToBase64String(lightingParam);
            try
            {
                LightingServiceApi.Excute(excuteParam);
            }
            catch (Exception er)
            {
                // The error is only displayed, and Save goes on to store the config.
                Utils.Utils.ShowMessageBox(windowManager, er.Message);
            }
            // This runs even after a failed service call, so the config is saved whether or not
            // the device changed.
            SaveConfig();
        }


        public override void CurrentConfigChanged()
        {
            var rNG_Config = SelectedConfig as RNG_Config;
            if (rNG_Config != null)
            {
                // The config is loaded into the page first, so Save sends and stores the values
                // just read.
                RNGSimpleViewModel.BaseLightingParam = rNG_Config.Normal.Param;
                Save();
            }

        }
    }
}
