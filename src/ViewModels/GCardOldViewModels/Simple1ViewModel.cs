/*
 * Device view model for the single-LED graphics card, wrapping one Simple1LedViewModel as its only
 * screen. A config switch loads the stored Normal parameters into that page and calls Save. Save
 * sends the page's mapped LED parameters to the lighting service, then writes the page's
 * parameters back into the selected config under the "GCardSimple1_Configs" key.
 */
namespace nordeTia.DynamikLight.ViewModels.GCardOldViewModels
{
    using nordeTia.DynamikLight.Models.Param;
    using nordeTia.DynamikLight.Models;
    using nordeTia.DynamikLight.Utils;
    using Stylet;
    using System;
    using System.ComponentModel.DataAnnotations;


    public class Simple1ViewModel : DeviceBase<GCardSimple1_Config>
    {
        Simple1LedViewModel simple1LedViewModel;
        public Simple1LedViewModel Simple1LedViewModel
        {
            get => simple1LedViewModel;
            set
            {
                if (Equals(simple1LedViewModel, value)) return;
                simple1LedViewModel = value;
                OnPropertyChanged();
            }
        }


        public Simple1ViewModel(LightingDeviceInfo lightingDeviceInfo, IWindowManager windowManager, IEventAggregator eventAggregator) : base(lightingDeviceInfo, windowManager, eventAggregator)
        {
            Simple1LedViewModel = new Simple1LedViewModel(eventAggregator);
            CurrentScreen = Simple1LedViewModel;
            Start();
            // Loads stored configs under the same key that SaveConfig writes to, after the page is
            // already the current screen.
            InitConfig("GCardSimple1_Configs");
        }


        /// <summary>
        /// Copies the page's unmapped BaseLightingParam into the selected config's Normal entry and
        /// persists it. The device, by contrast, receives MapRealLed_BaseLightingParam in Save.
        /// </summary>
        protected override void SaveConfig()
        {
            (SelectedConfig as GCardSimple1_Config).Normal.Param = Simple1LedViewModel.BaseLightingParam;
            base.SaveConfig("GCardSimple1_Configs");
        }

        protected override Device_BaseConfig CreateConfig(string name)
        {
            return new GCardSimple1_Config() { Name = name };
        }
        /// <summary>
        /// A failed Excute only shows the exception message. SaveConfig still runs afterwards, so
        /// the config is stored even when the device call fails.
        /// </summary>
        public override void Save()
        {
            var excuteParam = new ExcuteParam() { Id = LightingDeviceInfo.Id };
            excuteParam.Method = DeviceMethod.GCardSimple1_SetNormalEffect;
            var lightingParam = new LightingParam();
            lightingParam.Param = Simple1LedViewModel.MapRealLed_BaseLightingParam;
            excuteParam.Param = lightingParam.LightingParamToJsonToBase64String();
            try
            {
                LightingServiceApi.Excute(excuteParam);
            }
            catch (System.Exception e)
            {
                Utils.ShowMessageBox(windowManager, e.Message);
            }
            SaveConfig();
        }

        /// <summary>
        /// A config whose Normal is null gets an empty LightingParam before its Param is handed to
        /// the page. Save then applies that Param to the device and stores it.
        /// </summary>
        public override void CurrentConfigChanged()
        {
            var d = SelectedConfig as GCardSimple1_Config;
            if (d != null)
            {
                d.Normal = d.Normal ?? new LightingParam();
                Simple1LedViewModel.BaseLightingParam = d?.Normal?.Param;
                Save();
            }
        }
    }
}
