/*
 * Device view model with separate back and front lighting, each edited on its own page, and
 * IsVBack picks which page is current. When IsEffectSync is set, Save sends both pages' mapped
 * parameters in one combined call. Otherwise it sends only the side currently shown. In both cases
 * it then stores both pages and the sync flag in the selected V_Config. Choosing a config loads
 * both sides and the sync flag before calling Save, so the device and the stored config end up
 * with the loaded values.
 */
using System;
using Stylet;
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Utils;


namespace nordeTia.DynamikLight.ViewModels
{
    public class VViewModel: DeviceBase
    {
        private V_Back_SimpleViewModel vBackSimpleViewModel;

        public V_Back_SimpleViewModel V_Back_SimpleViewModel
        {
            get { return vBackSimpleViewModel; }
            private set {
                if (Equals(vBackSimpleViewModel, value))
                    return;

                vBackSimpleViewModel = value;
                this.OnPropertyChanged(nameof(V_Back_SimpleViewModel));
            }
        }
        private V_Front_SimpleViewModel vFrontSimpleViewModel;

        public V_Front_SimpleViewModel V_Front_SimpleViewModel
        {
            get { return vFrontSimpleViewModel; }
            private set
            {
                if (Equals(vFrontSimpleViewModel, value))
                    return;

                vFrontSimpleViewModel = value;
                this.OnPropertyChanged(nameof(V_Front_SimpleViewModel));
            }
        }
        /// <summary>
        /// Starts true, matching the constructor, which shows the back page first.
        /// </summary>
        private bool isVBack = true;

        public bool IsVBack
        {
            get { return isVBack; }
            set {
                if (this.isVBack == value)
                    return;

                this.isVBack = value;

                // Switching sides only changes which page is shown; nothing reaches the device
                // until Save.
                if (isVBack)
                    this.CurrentScreen = this.V_Back_SimpleViewModel;
                else
                    this.CurrentScreen = this.V_Front_SimpleViewModel;



                this.NotifyOfPropertyChange("IsVBack");
            }
        }

        /// <summary>
        /// When true, Save sends front and back together. The flag is also stored in each V_Config
        /// and restored when a config is chosen.
        /// </summary>
        private bool isEffectSync;

        public bool IsEffectSync
        {
            get { return isEffectSync; }

            set
            {
                if (Equals(isEffectSync,value))
                    return;

                isEffectSync = value;
                this.OnPropertyChanged(nameof(IsEffectSync));
            }
        }


        public VViewModel(LightingDeviceInfo lightingDeviceInfo,IWindowManager windowManager, IEventAggregator eventAggregator) : base(lightingDeviceInfo, windowManager, eventAggregator)
        {
            // Both pages are created up front and kept, so switching sides does not lose either
            // page's edits.
            V_Back_SimpleViewModel = new V_Back_SimpleViewModel(eventAggregator);
            V_Front_SimpleViewModel = new V_Front_SimpleViewModel(eventAggregator);
            CurrentScreen = V_Back_SimpleViewModel;

            Start();
            InitConfig<V_Config>("V_Configs");
           
        }
        
        /// <summary>
        /// Loads the same "V_Configs" store that the constructor loads.
        /// </summary>
        private void InitConfig()
        {
            InitConfig<V_Config>("V_Configs");
        }
        /// <summary>
        /// All three values are written whichever side is shown, so an unsynced Save that sent only
        /// one side still stores both.
        /// </summary>
        protected override void SaveConfig()
        {
            var v_Config = SelectedConfig as V_Config;
            v_Config.IsEffectSync = IsEffectSync;
            v_Config.Back_Normal.Param = V_Back_SimpleViewModel.BaseLightingParam;
            v_Config.Front_Normal.Param = V_Front_SimpleViewModel.BaseLightingParam;
            SaveConfig<V_Config>("V_Configs");
        }

        public override void Save()
        {
            // With sync off and the front page shown, only the front parameters reach the device,
            // but SaveConfig still stores both sides.
            if (IsEffectSync)
            {
                SaveAll();
            }
            else
            {
                Save(IsVBack);

            }
            SaveConfig();
            
        }

        /// <summary>
        /// isBack picks both the service method and the page whose mapped parameters are encoded,
        /// so each call sends one side only.
        /// </summary>
        private void Save(bool isBack)
        {
            ExcuteParam excuteParam = new ExcuteParam { Id = LightingDeviceInfo.Id };
            if (isBack)
            {
                excuteParam.Method = DeviceMethod.V_SetBack_NormalEffect;
                LightingParam lightingParam = new LightingParam();
                lightingParam.Param = V_Back_SimpleViewModel.MapRealLed_BaseLightingParam;
                excuteParam.Param = Utils.Utils.LightingParamToJsonToBase64String(lightingParam);
            }
            else
            {
                excuteParam.Method = DeviceMethod.V_SetFront_NormalEffect;
                LightingParam lightingParam = new LightingParam();
                lightingParam.Param = V_Front_SimpleViewModel.MapRealLed_BaseLightingParam;
                excuteParam.Param = Utils.Utils.LightingParamToJsonToBase64String(lightingParam);
            }

            try
            {
                LightingServiceApi.Excute(excuteParam);
            }
            catch (Exception er)
            {
                // The failure is only shown, and the public Save continues to SaveConfig.
                Utils.Utils.ShowMessageBox(windowManager, er.Message);
            }
        }

        /// <summary>
        /// A single call carries both sides: Param1 holds the front mapping and Param2 the back
        /// mapping, wrapped in LightingParam2 rather than LightingParam.
        /// </summary>
        private void SaveAll()
        {
            ExcuteParam excuteParam = new ExcuteParam { Id = LightingDeviceInfo.Id };
            LightingParam2 lightingParam = new LightingParam2();
            excuteParam.Method = DeviceMethod.V_SetALL_FrontAndBackNormalEffect;
            lightingParam.Param1 = V_Front_SimpleViewModel.MapRealLed_BaseLightingParam;
            lightingParam.Param2 = V_Back_SimpleViewModel.MapRealLed_BaseLightingParam;
            excuteParam.Param = Utils.Utils.LightingParamToJsonToBase64String(lightingParam);

            try
            {
                LightingServiceApi.Excute(excuteParam);
            }
            catch (Exception er)
            {
                // The failure is only shown, and the public Save still stores the config
                // afterwards.
                Utils.Utils.ShowMessageBox(windowManager, er.Message);
            }
        }

        protected override Device_BaseConfig CreateConfig(string name)
        {
            // Only the name is set; the other fields keep V_Config's defaults.
            return new V_Config() { Name=name};
        }

        public override void CurrentConfigChanged()
        {
            var v_Config = SelectedConfig as V_Config;
            if (v_Config != null)
            {
                V_Back_SimpleViewModel.BaseLightingParam = v_Config.Back_Normal.Param;
                V_Front_SimpleViewModel.BaseLightingParam = v_Config.Front_Normal.Param;
                // The sync flag is loaded before Save, so Save takes the send path that the loaded
                // config asks for.
                IsEffectSync = v_Config.IsEffectSync;
                Save();
            }
                
        }
    }
}
