/*
 * Connects the X570 device page to its saved configs and to the lighting service. It hosts an
 * X570SimpleViewModel as the current screen. Save sends that page's mapped lighting parameter and
 * both bar LED counts with X570_SetNormalEffect, then stores the unmapped values in the selected
 * config. CurrentConfigChanged loads the selected config into the page and calls Save, and
 * PinCorrect opens the X570 LED correction dialog.
 */
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Utils;
using Stylet;

namespace nordeTia.DynamikLight.ViewModels.MBoardViewModels
{
    public class X570ViewModel : DeviceBase<X570_Config>
    {
        public X570SimpleViewModel X570SimpleViewModel
        {
            get => _x570SimpleViewModel;
            set
            {
                if (object.Equals(_x570SimpleViewModel, value))
                    return;
                _x570SimpleViewModel = value;
                OnPropertyChanged(nameof(X570SimpleViewModel));
            }
        }
        private X570SimpleViewModel _x570SimpleViewModel;

        public X570ViewModel(LightingDeviceInfo lightingDeviceInfo, IWindowManager windowManager, IEventAggregator eventAggregator) : base(lightingDeviceInfo, windowManager, eventAggregator)
        {
            // Created before Start and InitConfig run, because SaveConfig, Save and
            // CurrentConfigChanged all read it.
            X570SimpleViewModel = new X570SimpleViewModel(eventAggregator);
            this.CurrentScreen = X570SimpleViewModel;
            this.Start();
            this.InitConfig("X570_Configs");
        }

        protected override void SaveConfig()
        {
            X570_Config selectedConfig = SelectedConfig as X570_Config;
            // Creates Normal when it is missing, so the assignments below have an object to write
            // into.
            selectedConfig.Normal = selectedConfig.Normal ?? new LightingParam_X570();
            selectedConfig.Normal.Param = this.X570SimpleViewModel.BaseLightingParam;
            selectedConfig.Normal.BarLedCount5V1 = this.X570SimpleViewModel.BarLedCount5V1;
            selectedConfig.Normal.BarLedCount5V2 = this.X570SimpleViewModel.BarLedCount5V2;
            this.SaveConfig("X570_Configs");
        }

        public override void Save()
        {
            ExcuteParam excuteParam = new ExcuteParam()
            {
                Id = LightingDeviceInfo.Id,
            };
            LightingParam_X570 lightingParam = new LightingParam_X570();
            excuteParam.Method = DeviceMethod.X570_SetNormalEffect;
            lightingParam.BarLedCount5V1 = this.X570SimpleViewModel.BarLedCount5V1;
            lightingParam.BarLedCount5V2 = this.X570SimpleViewModel.BarLedCount5V2;
            // The device gets MapRealLed_BaseLightingParam, while SaveConfig stores
            // BaseLightingParam.
            lightingParam.Param = this.X570SimpleViewModel.MapRealLed_BaseLightingParam;
            excuteParam.Param = Utils.Utils.LightingParamToJsonToBase64String(lightingParam);
            try
            {
                // The response is not read; only an exception is reported.
                LightingServiceApi.Excute(excuteParam);

            }
            catch (System.Exception e)
            {
                Utils.Utils.ShowMessageBox(windowManager, e.Message);
            }
            // Runs after the try/catch, so the selected config is stored even when the send threw.
            this.SaveConfig();
        }

        public override void CurrentConfigChanged()
        {
            X570_Config selectedConfig = SelectedConfig as X570_Config;
            // Nothing is loaded or sent when the selection is null or not an X570_Config.
            if (selectedConfig != null)
            {
                selectedConfig.Normal = selectedConfig.Normal ?? new LightingParam_X570();
                this.X570SimpleViewModel.BaseLightingParam = selectedConfig.Normal.Param;
                this.X570SimpleViewModel.BarLedCount5V1 = selectedConfig.Normal.BarLedCount5V1;
                this.X570SimpleViewModel.BarLedCount5V2 = selectedConfig.Normal.BarLedCount5V2;
                // Sends the loaded values to the device and writes them back into the config.
                this.Save();
            }
        }

        public void PinCorrect()
        {
            // ShowDialog returns only when the dialog closes, and Start is then called again
            // whatever the dialog result.
            windowManager.ShowDialog(new X570LedCorrectViewModel(LightingDeviceInfo,windowManager));
            this.Start();
        }
    }
}
