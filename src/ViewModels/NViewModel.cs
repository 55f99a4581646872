/*
 * Device view model that hosts a single NSimpleViewModel page and connects it to the lighting
 * service and to configurations stored under "N_Configs". Save encodes the page's mapped
 * parameters, sends them with the N normal-effect method and then writes the page's parameters
 * into the selected config. Selecting a different config loads its parameters into the page and
 * calls Save, so the device and the store end up with the same values.
 */
using System;
using Stylet;
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Utils;


namespace nordeTia.DynamikLight.ViewModels
{
    public class NViewModel : DeviceBase
    {
        private NSimpleViewModel nSimpleViewModel;

        public NSimpleViewModel NSimpleViewModel
        {
            get { return nSimpleViewModel; }

            set
            {
                if (Equals(nSimpleViewModel, value))
                    return;

                nSimpleViewModel = value;
                this.OnPropertyChanged(nameof(NSimpleViewModel));
            }
        }


        public NViewModel(LightingDeviceInfo lightingDeviceInfo, IWindowManager windowManager, IEventAggregator eventAggregator) : base(lightingDeviceInfo, windowManager, eventAggregator)
        {
            // The page is created and named before it becomes the current screen, so the device
            // image already matches lightingDeviceInfo.Name when the page is first shown.
            NSimpleViewModel = new NSimpleViewModel(eventAggregator);
            NSimpleViewModel.DeviceName = lightingDeviceInfo.Name;
            CurrentScreen = NSimpleViewModel;

            // Start and InitConfig run after the page exists, so loading configs can reach it.
            Start();

            InitConfig<N_Config>("N_Configs");
        }
        /// <summary>
        /// Copies the page's BaseLightingParam, not the mapped form sent to the device, into the
        /// selected config's Normal section. It then persists the N_Config list under the same key
        /// used at load.
        /// </summary>
        protected override void SaveConfig()
        {
            (SelectedConfig as N_Config).Normal.Param = NSimpleViewModel.BaseLightingParam;
            SaveConfig<N_Config>("N_Configs");
        }



        protected override Device_BaseConfig CreateConfig(string name)
        {
            // Only the name is set; the other fields keep N_Config's defaults.
            return new N_Config() { Name = name };
        }

        public override void Save()
        {
            ExcuteParam excuteParam = new ExcuteParam { Id = LightingDeviceInfo.Id };
            excuteParam.Method = DeviceMethod.N_SetNormalEffect;
            LightingParam lightingParam = new LightingParam();
            // The device receives the mapped form of the parameters, while SaveConfig stores the
            // page's BaseLightingParam.
            lightingParam.Param = NSimpleViewModel.MapRealLed_BaseLightingParam;
            excuteParam.Param = Utils.Utils.LightingParamToJsonToBase64String(lightingParam);
            try
            {
                LightingServiceApi.Excute(excuteParam);
            }
            catch (Exception er)
            {
                // A failed call only shows its message, and execution continues to SaveConfig.
                Utils.Utils.ShowMessageBox(windowManager, er.Message);
            }
            // This runs whether or not the service call succeeded, so the config is stored even
            // when the device was not updated.
            SaveConfig();
        }


        public override void CurrentConfigChanged()
        {
            var n_Config = SelectedConfig as N_Config;
            if (n_Config != null)
            {
                // The config is loaded into the page first, so Save pushes exactly these values to
                // the device and stores them back.
                NSimpleViewModel.BaseLightingParam = n_Config.Normal.Param;
                Save();
            }

        }
    }
}
