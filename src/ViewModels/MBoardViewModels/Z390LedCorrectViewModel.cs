/*
 * Runs a three-step dialog in which the user tells the lighting service how the colour channels of
 * the LED bar on one of two pins are wired. Next drives the steps: step 1 sends pure red and step
 * 2 pure green with Z390_SetLedBarColor, and step 3 calls Correct. Correct sends the pin and the
 * two chosen channel letters with Z390_CorrectLedBar and closes the dialog with its success as the
 * result. CurrentStep's setter keeps exactly one ShowStep flag true, and the pin and channel flags
 * are read fresh at each call.
 */
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Utils;
using Stylet;
using System;
using System.Collections.Generic;

namespace nordeTia.DynamikLight.ViewModels.MBoardViewModels
{
    public class Z390LedCorrectViewModel : Screen
    {
        /// <summary>
        /// Only its Id is read, as the target of both service requests.
        /// </summary>
        private LightingDeviceInfo LightingDeviceInfo
        {
            get => _lightingDeviceInfo;
            set
            {
                if (EqualityComparer<LightingDeviceInfo>.Default.Equals(_lightingDeviceInfo, value)) return;
                this._lightingDeviceInfo = value;
                OnPropertyChanged(nameof(LightingDeviceInfo));
            }
        }
        private LightingDeviceInfo _lightingDeviceInfo;

        /// <summary>
        /// Used only to show the error message boxes and the success notice.
        /// </summary>
        private IWindowManager windowManager;

        public Z390LedCorrectViewModel(LightingDeviceInfo lightingDeviceInfo, IWindowManager windowManager)
        {
            LightingDeviceInfo = lightingDeviceInfo;
            this.windowManager = windowManager;
            // Moving from the initial 0 to 1 makes the setter run, so step 1 is visible as soon as
            // the dialog opens.
            this.CurrentStep = 1;
        }
        public bool ShowStep1
        {
            get => _showStep1;
            set
            {
                if (_showStep1 == value)
                    return;
                _showStep1 = value;
                OnPropertyChanged(nameof(ShowStep1));
            }
        }
        private bool _showStep1;

        public bool ShowStep2
        {
            get => _showStep2;
            set
            {
                if (_showStep2 == value)
                    return;
                _showStep2 = value;
                OnPropertyChanged(nameof(ShowStep2));
            }
        }
        private bool _showStep2;
        public bool ShowStep3
        {
            get => _showStep3;
            set
            {
                if (_showStep3 == value)
                    return;
                _showStep3 = value;
                OnPropertyChanged(nameof(ShowStep3));
            }
        }
        private bool _showStep3;
        /// <summary>
        /// Public backing field: writing it directly skips the notification and leaves the ShowStep
        /// flags unchanged.
        /// </summary>
        public int currentStep = 0;
        public int CurrentStep
        {
            get => currentStep;
            set
            {
                if (currentStep == value)
                    return;
                currentStep = value;
                OnPropertyChanged(nameof(CurrentStep));
                // Values of 1 or below show step 1, 2 shows step 2, and anything higher shows step
                // 3; for example 0 shows step 1 and 4 shows step 3.
                if (currentStep <= 1)
                {
                    ShowStep1 = true;
                    ShowStep3 = ShowStep2 = false;
                }
                else if (currentStep == 2)
                {
                    ShowStep2 = true;
                    ShowStep3 = ShowStep1 = false;
                }
                else
                {
                    ShowStep3 = true;
                    ShowStep1 = ShowStep2 = false;
                }
            }
        }

        /// <summary>
        /// The only pin choice: true sends pin 5, false sends pin 12. It starts true.
        /// </summary>
        public bool Is5V
        {
            get => _is5V;
            set
            {
                if (_is5V == value)
                    return;
                _is5V = value; OnPropertyChanged(nameof(Is5V));
            }
        }
        private bool _is5V = true;
        /// <summary>
        /// IsR2, IsG2 and IsB2 hold the step-2 answer that becomes RedRealColor. R is checked
        /// first, then G, and B is used when neither is set.
        /// </summary>
        public bool IsR2
        {
            get => _isR2;
            set
            {
                if (_isR2 == value)
                    return;
                _isR2 = value; OnPropertyChanged(nameof(IsR2));
            }
        }
        private bool _isR2 = true;
        public bool IsG2
        {
            get => _isG2;
            set
            {
                if (_isG2 == value)
                    return;
                _isG2 = value; OnPropertyChanged(nameof(IsG2));
            }
        }
        private bool _isG2;
        public bool IsB2
        {
            get => _isB2;
            set
            {
                if (_isB2 == value)
                    return;
                _isB2 = value; OnPropertyChanged(nameof(IsB2));
            }
        }
        private bool _isB2;

        /// <summary>
        /// IsR3, IsG3 and IsB3 hold the step-3 answer that becomes GreenRealColor; Next presets
        /// them after a successful step 2.
        /// </summary>
        public bool IsR3
        {
            get => _isR3;
            set
            {
                if (_isR3 == value)
                    return;
                _isR3 = value; OnPropertyChanged(nameof(IsR3));
            }
        }
        private bool _isR3 = true;
        public bool IsG3
        {
            get => _isG3;
            set
            {
                if (_isG3 == value)
                    return;
                _isG3 = value; OnPropertyChanged(nameof(IsG3));
            }
        }
        private bool _isG3;
        public bool IsB3
        {
            get => _isB3;
            set
            {
                if (_isB3 == value)
                    return;
                _isB3 = value; OnPropertyChanged(nameof(IsB3));
            }
        }
        private bool _isB3;

        /// <summary>
        /// Serialises the colour and pin with LightingParamToJsonToBase64String and sends them. The
        /// result is true only for a Success code. Other codes return false without a message, and
        /// exceptions return false after showing their message, so Next does not advance.
        /// </summary>
        private bool SendLedBarColor(CusColor color)
        {
            ExcuteParam excuteParam = new ExcuteParam()
            {
                Id = LightingDeviceInfo.Id,
                Method = DeviceMethod.Z390_SetLedBarColor,
            };
            LedBarColorParam param = new LedBarColorParam();
            if (Is5V)
            {
                param.PinIndex = 5;
            }
            else
            {
                param.PinIndex = 12;
            }
            param.Color = color;
            excuteParam.Param = Utils.Utils.LightingParamToJsonToBase64String(param);
            try
            {
                var response = LightingServiceApi.Excute(excuteParam);
                if (response.Code == ErrorCode.Success)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                Utils.Utils.ShowMessageBox(windowManager, e.Message);
                return false;
            }
        }

        /// <summary>
        /// On Success it shows the Z390_MS0001 notice and returns true. Other codes return false
        /// quietly, and exceptions return false after a message box.
        /// </summary>
        private bool Correct()
        {
            ExcuteParam excuteParam = new ExcuteParam()
            {
                Id = LightingDeviceInfo.Id,
                Method = DeviceMethod.Z390_CorrectLedBar,
            };
            CorrectLedBarParam param = new CorrectLedBarParam();
            if (Is5V)
            {
                param.PinIndex = 5;
            }
            else
            {
                param.PinIndex = 12;
            }

            // Example: with IsB2 and IsR3 set, RedRealColor is "B" and GreenRealColor is "R".
            if (IsR2)
            {
                param.RedRealColor = "R";
            }
            else if (IsG2)
            {
                param.RedRealColor = "G";
            }
            else
            {
                param.RedRealColor = "B";
            }

            if (IsR3)
            {
                param.GreenRealColor = "R";
            }
            else if (IsG3)
            {
                param.GreenRealColor = "G";
            }
            else
            {
                param.GreenRealColor = "B";
            }
            excuteParam.Param = Utils.Utils.LightingParamToJsonToBase64String(param);
            try
            {
                var response = LightingServiceApi.Excute(excuteParam);
                if (response.Code == ErrorCode.Success)
                {
                    WindowManagerEx.ShowMessageBoxEx(windowManager, Language.Z390_MS0001);
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                Utils.Utils.ShowMessageBox(windowManager, e.Message);
                return false;
            }
        }

        /// <summary>
        /// A step advances only when its send succeeds; otherwise CurrentStep keeps its value and
        /// the next call repeats the step.
        /// </summary>
        public void Next()
        {
            if (CurrentStep <= 1)
            {
                if (SendLedBarColor(new CusColor() { R = 255, G = 0, B = 0 }))
                {
                    CurrentStep = 2;
                }
            }
            else if (CurrentStep == 2)
            {
                if (SendLedBarColor(new CusColor() { R = 0, G = 255, B = 0 }))
                {
                    // Presets the step-3 answer: IsG3 is set after an R answer in step 2, and IsR3
                    // after a G or B answer.
                    if (IsR2)
                    {
                        IsG3 = true;
                    }

                    if (IsG2 || IsB2)
                    {
                        IsR3 = true;
                    }
                    CurrentStep = 3;
                }
            }
            else
            {
                // The dialog closes whether or not Correct succeeds; its bool becomes the dialog
                // result.
                RequestClose(Correct());
            }
        }
    }
}
