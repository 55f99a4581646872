/*
 * Drives a lighting device page that has a front and a back sub-page. The constructor builds both
 * pages, shows the front one, calls Start and loads the saved Kudan_Config configs. Save sends the
 * front page's effect to LightingServiceApi, using a fixed-effect call for Kudan_Effect100 and
 * otherwise a normal-effect call that carries both pages, then writes the pages' parameters back
 * into the selected config. Selecting another config copies its two parameter sets into the pages
 * and calls Save at once, so the change reaches the device right away. Choosing Kudan_Effect100 on
 * the front page hides the back switch.
 */
using System;
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Utils;
using nordeTia.DynamikLight.ViewModels.GCardViewModels;
using Stylet;

namespace nordeTia.DynamikLight.ViewModels
{
    public class KudanViewModel : DeviceBase
    {
        private Kudan_Back_SimpleViewModel kudan_Back_PageViewModel;
        private Kudan_Front_SimpleViewModel kudan_Front_PageViewModel;

        public Kudan_Back_SimpleViewModel Kudan_Back_SimpleViewModel
        {
            get => kudan_Back_PageViewModel;
            private set
            {
                if (Equals(kudan_Back_PageViewModel, value))
                {
                    return;
                }

                kudan_Back_PageViewModel = value;
                this.OnPropertyChanged(nameof(Kudan_Back_SimpleViewModel));
            }
        }

        public Kudan_Front_SimpleViewModel Kudan_Front_SimpleViewModel
        {
            get => kudan_Front_PageViewModel;
            private set
            {
                if (Equals(kudan_Front_PageViewModel, value))
                {
                    return;
                }

                kudan_Front_PageViewModel = value;
                this.OnPropertyChanged(nameof(Kudan_Front_SimpleViewModel));
            }
        }

        /// <summary>
        /// False matches the constructor showing the front page first. Changing it swaps
        /// CurrentScreen between the two pages, and setting the same value again does nothing.
        /// </summary>
        private bool isVBack = false;
        public bool IsVBack
        {
            get => this.isVBack;set
            {
                if (this.isVBack == value)
                    return;
                this.isVBack = value;
                if (this.isVBack)
                {
                    CurrentScreen = this.Kudan_Back_SimpleViewModel;
                }
                else
                {
                    CurrentScreen = this.Kudan_Front_SimpleViewModel;
                }
                this.NotifyOfPropertyChange(()=>this.IsVBack);
            }
        }

        private bool _isShowBackSwitch = true;
        public bool IsShowBackSwitch
        {
            get => _isShowBackSwitch;
            set
            {
                if (_isShowBackSwitch == value)
                {
                    return;
                }

                _isShowBackSwitch = value;
                this.OnPropertyChanged(nameof(IsShowBackSwitch));
            }
        }

        /// <summary>
        /// 设置设备参数
        /// </summary>
        /// <param name="lightingDeviceInfo"></param>
        /// <param name="windowManager"></param>
        /// <param name="eventAggregator"></param>
        public KudanViewModel(LightingDeviceInfo lightingDeviceInfo
            , IWindowManager windowManager, IEventAggregator eventAggregator) : base(lightingDeviceInfo,
            windowManager, eventAggregator)
        {
            this.Kudan_Back_SimpleViewModel = new Kudan_Back_SimpleViewModel(eventAggregator);
            this.Kudan_Front_SimpleViewModel = new Kudan_Front_SimpleViewModel(eventAggregator);
            this.CurrentScreen = this.Kudan_Front_SimpleViewModel;

            Start();
            
            this.InitConfig<Kudan_Config>("Kudan_Configs");
            // The handler is attached only after InitConfig, so effect changes raised while the
            // configs load do not reach it, and IsShowBackSwitch keeps its default of true until
            // the front page reports a later change.
            this.Kudan_Front_SimpleViewModel.LightingEffectChangedEvent += LightingEffectChangedDelegate;
        }


        private void InitConfig()
        {
            this.InitConfig<Kudan_Config>("Kudan_Configs");
        }

        protected override void SaveConfig()
        {
            var config = this.SelectedConfig as Kudan_Config;
            // The config stores BaseLightingParam, while Save sends MapRealLed_BaseLightingParam
            // to the device. Param1 holds the front page and Param2 the back page, the same layout
            // CurrentConfigChanged reads.
            config.Normal.Param1 = this.Kudan_Front_SimpleViewModel.BaseLightingParam;
            config.Normal.Param2 = this.Kudan_Back_SimpleViewModel.BaseLightingParam;
            this.SaveConfig<Kudan_Config>("Kudan_Configs");
        }

        public override void Save()
        {
            var param = new ExcuteParam
            {
                Id = this.LightingDeviceInfo.Id,
            };
            // Example: a front effect of Kudan_Effect100 sends Kudan_SetFixedEffect with a
            // LightingParam that holds only the front mapping, so the back page is left out. Any
            // other effect sends Kudan_SetNormalEffect with Param1 from the front and Param2 from
            // the back.
            if (this.Kudan_Front_SimpleViewModel.MapRealLed_BaseLightingParam.LightingEffect == LightingEffect.Kudan_Effect100)
            {
                param.Method = DeviceMethod.Kudan_SetFixedEffect;
                var lightingParam = new LightingParam();
                lightingParam.Param = this.Kudan_Front_SimpleViewModel.MapRealLed_BaseLightingParam;
                param.Param = Utils.Utils.LightingParamToJsonToBase64String(lightingParam);
            }
            else
            {
                param.Method = DeviceMethod.Kudan_SetNormalEffect;
                var lightingParam = new LightingParam2();
                lightingParam.Param1 = this.Kudan_Front_SimpleViewModel.MapRealLed_BaseLightingParam;
                lightingParam.Param2 = this.Kudan_Back_SimpleViewModel.MapRealLed_BaseLightingParam;
                param.Param = Utils.Utils.LightingParamToJsonToBase64String(lightingParam);
            }
            // A failed device call only shows its message and does not end the method, so the
            // config is still saved below.
            try
            {
                LightingServiceApi.Excute(param);                
            }
            catch (Exception e)
            {
                Utils.Utils.ShowMessageBox(this.windowManager, e.Message);
            }

            this.SaveConfig();
        }

        protected override Device_BaseConfig CreateConfig(string name)
        {
            return new Kudan_Config { Name = name };
        }

        public override void CurrentConfigChanged()
        {
            var config = this.SelectedConfig as Kudan_Config;
            if (config != null)
            {
                // Both pages are loaded before Save runs, and Save ends by writing the pages back
                // into this same selected config.
                this.Kudan_Front_SimpleViewModel.BaseLightingParam = config.Normal.Param1;
                this.Kudan_Back_SimpleViewModel.BaseLightingParam = config.Normal.Param2;
                this.Save();
            }
        }

        private void LightingEffectChangedDelegate(LightingEffect effect)
        {
            // This matches Save: Kudan_Effect100 uses only the front parameters, so the back
            // switch is hidden for that effect and shown for every other one.
            if (effect == LightingEffect.Kudan_Effect100)
            {
                this.IsShowBackSwitch = false;
            }
            else
            {
                this.IsShowBackSwitch = true;
            }
        }

    }
}
