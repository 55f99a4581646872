/*
 * Drives a two-page lighting device, with a front page and a back page, and IsVBack choosing which
 * page is CurrentScreen. Save turns the pages' MapRealLed_BaseLightingParam values into a device
 * command and sends it through LightingServiceApi.Excute. SaveConfig then copies each page's
 * BaseLightingParam into the selected Kudan_Config's Normal and stores it under the
 * "Kudan_Configs" key. CurrentConfigChanged takes the reverse path: it loads a stored config into
 * the pages and immediately sends it again. The front page's effect also decides whether the
 * back-page switch is offered.
 */
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Utils;
using Stylet;
using System;

namespace nordeTia.DynamikLight.ViewModels.GCardViewModels
{
    public class KudanViewModel : DeviceBase<Kudan_Config>
    {
        private Kudan_Back_SimpleViewModel _kudan_Back_SimpleViewModel;
        public Kudan_Back_SimpleViewModel Kudan_Back_SimpleViewModel
        {
            get { return _kudan_Back_SimpleViewModel; }
            private set
            {
                if (Equals(_kudan_Back_SimpleViewModel, value))
                {
                    return;
                }
                _kudan_Back_SimpleViewModel = value;
                OnPropertyChanged();
            }
        }

        private Kudan_Front_SimpleViewModel _kudan_Front_SimpleViewModel;
        public Kudan_Front_SimpleViewModel Kudan_Front_SimpleViewModel
        {
            get { return _kudan_Front_SimpleViewModel; }
            private set
            {
                if (Equals(_kudan_Front_SimpleViewModel, value))
                {
                    return;
                }
                _kudan_Front_SimpleViewModel = value;
                OnPropertyChanged();
            }
        }

        private bool isVBack;
        public bool IsVBack
        {
            get
            {
                return isVBack;
            }
            set
            {
                if (isVBack == value)
                {
                    return;
                }
                isVBack = value;
                // Switches the visible page only on a real change: true shows the back page and
                // false the front one. This setter does not consult IsShowBackSwitch.
                if (isVBack)
                {
                    CurrentScreen = Kudan_Back_SimpleViewModel;
                }
                else
                {
                    CurrentScreen = Kudan_Front_SimpleViewModel;
                }
                NotifyOfPropertyChange("IsVBack");
            }
        }


        /// <summary>
        /// Starts true; LightingEffectChangedDelegate turns it off while the front effect is
        /// Kudan_Effect100.
        /// </summary>
        private bool _isShowBackSwitch = true;
        public bool IsShowBackSwitch
        {
            get
            {
                return _isShowBackSwitch;
            }
            set
            {
                if (_isShowBackSwitch == value)
                {
                    return;
                }
                _isShowBackSwitch = value;
                OnPropertyChanged();
            }
        }
        public KudanViewModel(LightingDeviceInfo lightingDeviceInfo, IWindowManager windowManager, IEventAggregator eventAggregator)
            : base(lightingDeviceInfo, windowManager, eventAggregator)
        {
            Kudan_Back_SimpleViewModel = new Kudan_Back_SimpleViewModel(eventAggregator);
            Kudan_Front_SimpleViewModel = new Kudan_Front_SimpleViewModel(eventAggregator);
            // Both pages exist before Start and InitConfig run, and SaveConfig, Save and
            // CurrentConfigChanged read them without null checks.
            CurrentScreen = Kudan_Front_SimpleViewModel;
            Start();
            InitConfig("Kudan_Configs");

            // Subscribed only after InitConfig. CurrentConfigChanged also calls the delegate
            // directly, so a loaded config updates IsShowBackSwitch whether or not this event is
            // raised.
            Kudan_Front_SimpleViewModel.LightingEffectChangedEvent += LightingEffectChangedDelegate;
        }
        /// <summary>
        /// Uses the same "Kudan_Configs" key that the constructor passes.
        /// </summary>
        private void InitConfig()
        {
            InitConfig("Kudan_Configs");
        }
        protected override void SaveConfig()
        {
            var kudan_Config = SelectedConfig as Kudan_Config;
            // Normal is created on first save. Param1 always holds the front page and Param2 the
            // back page, which is the layout CurrentConfigChanged reads back.
            kudan_Config.Normal = kudan_Config.Normal ?? new LightingParam2();
            kudan_Config.Normal.Param1 = Kudan_Front_SimpleViewModel.BaseLightingParam;
            kudan_Config.Normal.Param2 = Kudan_Back_SimpleViewModel.BaseLightingParam;

            SaveConfig("Kudan_Configs");
        }

        public override void Save()
        {
            var excuteParam = new ExcuteParam() { Id = LightingDeviceInfo.Id };

            // Kudan_Effect100 sends a fixed-effect command built from the front page alone. Any
            // other effect sends a normal-effect command carrying the front page, then the back.
            // Example: a front page on Effect3 yields Kudan_SetNormalEffect with both pages'
            // values.
            if (Kudan_Front_SimpleViewModel.MapRealLed_BaseLightingParam.LightingEffect == LightingEffect.Kudan_Effect100)
            {
                excuteParam.Method = DeviceMethod.Kudan_SetFixedEffect;
                var lightingParam = new LightingParam() { Param = Kudan_Front_SimpleViewModel.MapRealLed_BaseLightingParam };
                excuteParam.Param = Utils.Utils.LightingParamToJsonToBase64String(lightingParam);
            }
            else
            {
                excuteParam.Method = DeviceMethod.Kudan_SetNormalEffect;
                var lightingParam = new LightingParam2
                {
                    Param1 = Kudan_Front_SimpleViewModel.MapRealLed_BaseLightingParam,
                    Param2 = Kudan_Back_SimpleViewModel.MapRealLed_BaseLightingParam
                };
                excuteParam.Param = Utils.Utils.LightingParamToJsonToBase64String(lightingParam);
            }

            // Device errors are shown in a message box and not rethrown, so SaveConfig below still
            // stores the config even when the device was not updated.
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
            var kudan_Config = SelectedConfig as Kudan_Config;
            // A null selection, or one of another config type, is ignored. Otherwise Normal is
            // filled in if absent, its two slots are loaded into the pages, the back switch is
            // refreshed, and Save both sends and stores the config.
            if (kudan_Config != null)
            {
                kudan_Config.Normal = kudan_Config.Normal ?? new LightingParam2();
                Kudan_Front_SimpleViewModel.BaseLightingParam = kudan_Config?.Normal?.Param1;
                Kudan_Back_SimpleViewModel.BaseLightingParam = kudan_Config?.Normal?.Param2;

                LightingEffectChangedDelegate(Kudan_Front_SimpleViewModel.BaseLightingParam.LightingEffect);
                Save();
            }
        }

        private void LightingEffectChangedDelegate(LightingEffect effect)
        {
            // Hides the back switch for Kudan_Effect100, matching Save, which ignores the back
            // page's parameters for that effect.
            if (effect == LightingEffect.Kudan_Effect100)
            {
                IsShowBackSwitch = false;
            }
            else
            {
                IsShowBackSwitch = true;
            }
        }
    }
}
