/*
 * Device view model for a graphics card with two lighting zones, each edited on its own page, with
 * IsVBack choosing whether the back or front page is shown. Save sends both zones in one call when
 * IsEffectSync is set, or only the zone on screen otherwise. It then writes both pages' parameters
 * and the sync flag into the selected config under "V_Configs". IsStart keeps Save inert until
 * construction finishes, while the constructor pushes both zones once through SaveAll. Switching
 * configs reloads both pages and the sync flag, then calls Save.
 */
namespace nordeTia.DynamikLight.ViewModels.GCardViewModels
{
    using nordeTia.DynamikLight.Models.Param;
    using nordeTia.DynamikLight.Models;
    using nordeTia.DynamikLight.Utils;
    using Stylet;
    using System.ComponentModel.DataAnnotations;

    public class VViewModel : DeviceBase<V_Config>
    {
        /// <summary>
        /// 背部视图模型
        /// </summary>
        V_Back_SimpleViewModel v_Back_SimpleViewModel;
        public V_Back_SimpleViewModel V_Back_SimpleViewModel
        {
            get => v_Back_SimpleViewModel;
            private set
            {
                if (Equals(v_Back_SimpleViewModel, value)) return;
                v_Back_SimpleViewModel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 前置视图模型
        /// </summary>
        V_Front_SimpleViewModel v_Front_SimpleViewModel;
        public V_Front_SimpleViewModel V_Front_SimpleViewModel
        {
            get => v_Front_SimpleViewModel;
            private set
            {
                if (Equals(v_Front_SimpleViewModel, value)) return;
                v_Front_SimpleViewModel = value;
                OnPropertyChanged();
            }
        }

        bool isVBack = true;
        /// <summary>
        /// Defaults to true, matching the back page being the first CurrentScreen. Toggling it
        /// swaps the page on screen, which is the zone Save(bool) targets when sync is off.
        /// </summary>
        public bool IsVBack
        {
            get => isVBack;
            set
            {
                if (isVBack == value) return;
                isVBack = value;
                if (isVBack)
                    CurrentScreen = V_Back_SimpleViewModel;
                else
                    CurrentScreen = V_Front_SimpleViewModel;
                NotifyOfPropertyChange(nameof(IsVBack));
            }
        }

        bool isEffectSync;
        /// <summary>
        /// Changing this value only notifies the view. Nothing is sent to the device until Save
        /// runs.
        /// </summary>
        public bool IsEffectSync
        {
            get => isEffectSync; set
            {
                if (isEffectSync == value) return;
                isEffectSync = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Stays false until the constructor's last step, so Save returns early for any call made
        /// during construction.
        /// </summary>
        bool IsStart;

        public VViewModel(LightingDeviceInfo lightingDeviceInfo, IWindowManager windowManager, IEventAggregator eventAggregator) : base(lightingDeviceInfo, windowManager, eventAggregator)
        {
            V_Back_SimpleViewModel = new V_Back_SimpleViewModel(eventAggregator);
            V_Front_SimpleViewModel = new V_Front_SimpleViewModel(eventAggregator);
            CurrentScreen = V_Back_SimpleViewModel;
            Start();
            InitConfig("V_Configs");
            // Sends both zones' current parameters to the device after configs are loaded. It runs
            // before IsStart is set, and SaveAll itself does not check that flag.
            SaveAll();
            IsStart = true;
        }

        void InitConfig()
        {
            InitConfig("V_Configs");
        }
        /// <summary>
        /// Replaces null Back_Normal or Front_Normal entries with empty LightingParam objects
        /// before storing the pages' unmapped parameters. This way both zones and the sync flag are
        /// saved together, whichever zone was sent.
        /// </summary>
        protected override void SaveConfig()
        {
            var d = SelectedConfig as V_Config;
            d.Back_Normal = d.Back_Normal ?? new LightingParam();
            d.Front_Normal = d.Front_Normal ?? new LightingParam();
            d.IsEffectSync = IsEffectSync;
            d.Back_Normal.Param = V_Back_SimpleViewModel.BaseLightingParam;
            d.Front_Normal.Param = V_Front_SimpleViewModel.BaseLightingParam;
            base.SaveConfig("V_Configs");
        }
        /// <summary>
        /// With sync on, one SaveAll call carries both zones. With sync off, only the zone on
        /// screen is sent, so with IsVBack false only the front page's parameters go out. The
        /// config is saved in both cases.
        /// </summary>
        public override void Save()
        {
            if (!IsStart) return;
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
        /// Picks the back or front method together with that page's mapped parameters. An Excute
        /// failure is reported in a message box and not rethrown.
        /// </summary>
        void Save(bool isBack)
        {
            var excuteParam = new ExcuteParam() { Id = LightingDeviceInfo.Id };
            if (isBack)
            {
                excuteParam.Method = DeviceMethod.V_SetBack_NormalEffect;
                var lightingParam = new LightingParam();
                lightingParam.Param = V_Back_SimpleViewModel.MapRealLed_BaseLightingParam;
                excuteParam.Param = lightingParam.LightingParamToJsonToBase64String();
            }
            else
            {
                excuteParam.Method = DeviceMethod.V_SetFront_NormalEffect;
                var lightingParam = new LightingParam();
                lightingParam.Param = V_Front_SimpleViewModel.MapRealLed_BaseLightingParam;
                excuteParam.Param = lightingParam.LightingParamToJsonToBase64String();
            }
            try
            {
                LightingServiceApi.Excute(excuteParam);
            }
            catch (System.Exception e)
            {
                Utils.ShowMessageBox(windowManager, e.Message);
            }
        }

        /// <summary>
        /// Wraps both zones in a LightingParam2 for the combined method: Param1 carries the front
        /// page and Param2 the back page, in that order.
        /// </summary>
        void SaveAll()
        {
            var excuteParam = new ExcuteParam() { Id = LightingDeviceInfo.Id };
            var lightingParam = new LightingParam2();
            excuteParam.Method = DeviceMethod.V_SetALL_FrontAndBackNormalEffect;
            lightingParam.Param1 = V_Front_SimpleViewModel.MapRealLed_BaseLightingParam;
            lightingParam.Param2 = V_Back_SimpleViewModel.MapRealLed_BaseLightingParam;
            excuteParam.Param = lightingParam.LightingParamToJsonToBase64String();
            try
            {
                LightingServiceApi.Excute(excuteParam);
            }
            catch (System.Exception e)
            {
                Utils.ShowMessageBox(windowManager, e.Message);
            }
        }

        /// <summary>
        /// Fills any null zone with an empty LightingParam first, so both pages receive a Param.
        /// IsEffectSync is restored before Save so that it decides whether one or both zones go
        /// out.
        /// </summary>
        public override void CurrentConfigChanged()
        {
            var d = SelectedConfig as V_Config;
            if (d != null)
            {
                d.Back_Normal = d.Back_Normal ?? new LightingParam();
                d.Front_Normal = d.Front_Normal ?? new LightingParam();
                V_Back_SimpleViewModel.BaseLightingParam = d.Back_Normal.Param;
                V_Front_SimpleViewModel.BaseLightingParam = d.Front_Normal.Param;
                IsEffectSync = d.IsEffectSync;
                Save();
            }
        }
    }
}
