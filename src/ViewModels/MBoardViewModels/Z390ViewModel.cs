/*
 * A device page that shows a single Z390SimpleViewModel as its current screen and keeps named
 * configs under "Z390_Configs". Save sends the page's LED-mapped lighting parameter and bar LED
 * count to the lighting service as a Base64 string of JSON. It then stores the unmapped parameter
 * and count in the selected config. CurrentConfigChanged loads a selected config into the page and
 * applies it at once through Save.
 */
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Utils;
using Stylet;

namespace nordeTia.DynamikLight.ViewModels.MBoardViewModels
{
    public class Z390ViewModel : DeviceBase<Z390_Config>
    {
        private Z390SimpleViewModel z390SimpleViewModel;

        public Z390SimpleViewModel Z390SimpleViewModel
        {
            get { return z390SimpleViewModel; }
            set
            {
                if (object.Equals(z390SimpleViewModel, value))
                {
                    return;
                }
                z390SimpleViewModel = value;
                this.OnPropertyChanged("Z390SimpleViewModel");
            }
        }

        public Z390ViewModel(LightingDeviceInfo lightingDeviceInfo, IWindowManager windowManager, IEventAggregator eventAggregator)
            : base(lightingDeviceInfo, windowManager, eventAggregator)
        {
            // The child page is created before Start and InitConfig, since the rest of this class
            // reads it without a null check.
            Z390SimpleViewModel = new Z390SimpleViewModel(eventAggregator);

            CurrentScreen = Z390SimpleViewModel;
            Start();
            InitConfig("Z390_Configs");
        }

        protected override void SaveConfig()
        {
            var con = SelectedConfig as Z390_Config;
            con.Normal = con.Normal ?? new LightingParam_Z390();
            // Stores the page's own parameter, not the LED-mapped one that Save sends, so loading
            // a config puts back the page values.
            con.Normal.Param = Z390SimpleViewModel.BaseLightingParam;
            con.Normal.BarLedCount = Z390SimpleViewModel.BarLEDCount;
            SaveConfig("Z390_Configs");
        }

        public override void Save()
        {
            ExcuteParam lightingExcute = new ExcuteParam { Id = LightingDeviceInfo.Id };
            LightingParam_Z390 lightingParam_Z390 = new LightingParam_Z390();
            lightingExcute.Method = DeviceMethod.Z390_SetNormalEffect;
            lightingParam_Z390.BarLedCount = Z390SimpleViewModel.BarLEDCount;
            lightingParam_Z390.Param = Z390SimpleViewModel.MapRealLed_BaseLightingParam;
            lightingExcute.Param = Utils.Utils.LightingParamToJsonToBase64String(lightingParam_Z390);
            // A failed call only shows the error message; the config is saved either way.
            try
            {
                LightingServiceApi.Excute(lightingExcute);
            }
            catch (System.Exception ex)
            {
                Utils.Utils.ShowMessageBox(
                    windowManager: windowManager,
                    msg: ex.Message);
            }
            SaveConfig();
        }

        public override void CurrentConfigChanged()
        {
            // Configs of any other type are ignored. A config without Normal gets an empty one, so
            // loading can go on.
            var config = (SelectedConfig as Z390_Config);
            if (config != null)
            {
                config.Normal = config.Normal ?? new LightingParam_Z390();
                Z390SimpleViewModel.BaseLightingParam = config.Normal.Param;
                // Goes through the setter, so the visible bar slots follow the loaded count.
                Z390SimpleViewModel.BarLEDCount = config.Normal.BarLedCount;
                Save();
            }
        }

        public void PinCorrect()
        {
            // ShowDialog returns only once the dialog closes, so Start runs after that.
            windowManager.ShowDialog(new Z390LedCorrectViewModel(LightingDeviceInfo, windowManager));
            Start();
        }
    }
}
