/*
 * Runs a three-step dialog in which the user tells the lighting service how the colour channels of
 * the LED bar on a chosen pin are wired. Next drives the steps. Step 1 sends pure red to the pin
 * picked by Is5V1, Is5V2 or Is12V, and step 2 sends pure green. Step 3 calls Correct, which sends
 * the pin and the two channel letters the user chose, then closes the dialog with its success as
 * the result. CurrentStep is the only state that moves the dialog along, and its setter keeps
 * exactly one ShowStep flag true for the view. The pin and channel flags are read fresh at each
 * call, so changes between steps decide what is sent.
 */
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Utils;
using Stylet;
using System;
using System.Collections.Generic;

namespace nordeTia.DynamikLight.ViewModels.MBoardViewModels
{
    public class X570LedCorrectViewModel : Screen
    {
        /// <summary>
        /// Only its Id is read, to address both service calls; the constructor sets it once.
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

        public X570LedCorrectViewModel(LightingDeviceInfo lightingDeviceInfo, IWindowManager windowManager)
        {
            LightingDeviceInfo = lightingDeviceInfo;
            this.windowManager = windowManager;
            // The backing field starts at 0, so setting 1 is a change and the setter runs, turning
            // ShowStep1 on; without it every ShowStep flag would stay false.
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
        /// Public backing field: writing it directly skips the setter, so no change notification is
        /// raised and the ShowStep flags are not updated.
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
                // Anything 1 or below shows step 1 and anything above 2 shows step 3; for example
                // 0 shows step 1 and 5 shows step 3.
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
        /// The pin is taken from Is5V1 first, then Is5V2, and pin 12 is sent when both are false.
        /// </summary>
        public bool Is5V1
        {
            get => _is5V1;
            set
            {
                if (_is5V1 == value)
                    return;
                _is5V1 = value; OnPropertyChanged(nameof(Is5V1));
            }
        }
        /// <summary>
        /// True by default, so pin 51 is used unless the user picks another option.
        /// </summary>
        private bool _is5V1 = true;
        public bool Is5V2
        {
            get => _is5V2;
            set
            {
                if (_is5V2 == value)
                    return;
                _is5V2 = value; OnPropertyChanged(nameof(Is5V2));
            }
        }
        private bool _is5V2;
        public bool Is12V
        {
            get => _is12V;
            set
            {
                if (_is12V == value)
                    return;
                _is12V = value; OnPropertyChanged(nameof(Is12V));
            }
        }

        private bool _is12V;

        /// <summary>
        /// IsR2, IsG2 and IsB2 hold the step-2 answer that Correct turns into RedRealColor; they
        /// are checked in R, G, B order, with B as the fallback when neither R nor G is set.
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
        /// <summary>
        /// R is the default step-2 answer.
        /// </summary>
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
        /// IsR3, IsG3 and IsB3 hold the step-3 answer that Correct turns into GreenRealColor; Next
        /// presets them after a successful step 2.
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
        /// <summary>
        /// R is the default step-3 answer until Next changes it.
        /// </summary>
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
        /// Sends one solid colour to the chosen pin with X570_SetLedBarColor; the parameter object
        /// is serialised by LightingParamToJsonToBase64String. Returns true only for a Success
        /// code. Any other code returns false without a message, and an exception shows its message
        /// and returns false; in both cases Next stays on the current step.
        /// </summary>
        private bool SendLedBarColor(CusColor color)
        {
            ExcuteParam excuteParam = new ExcuteParam()
            {
                Id = LightingDeviceInfo.Id,
                Method = DeviceMethod.X570_SetLedBarColor,
            };
            LedBarColorParam param = new LedBarColorParam();
            if (Is5V1)
            {
                // Pin choice shared with Correct: Is5V1 gives 51, else Is5V2 gives 52, else 12.
                param.PinIndex = 51;
            }
            else if (Is5V2)
            {
                param.PinIndex = 52;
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
        /// Builds an X570_CorrectLedBar request from the pin and two channel letters, RedRealColor
        /// from the step-2 flags and GreenRealColor from the step-3 flags. On Success it shows the
        /// Z390_MS0001 message and returns true. Any other code returns false quietly, and an
        /// exception returns false after a message box.
        /// </summary>
        private bool Correct()
        {
            ExcuteParam excuteParam = new ExcuteParam()
            {
                Id = LightingDeviceInfo.Id,
                Method = DeviceMethod.X570_CorrectLedBar,
            };
            CorrectLedBarParam param = new CorrectLedBarParam();
            if (Is5V1)
            {
                param.PinIndex = 51;
            }
            else if (Is5V2)
            {
                param.PinIndex = 52;
            }
            else
            {
                param.PinIndex = 12;
            }

            // Example: with IsG2 set and IsR3 set, RedRealColor is "G" and GreenRealColor is "R".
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
        /// Each step advances only after its service call succeeds; on failure CurrentStep keeps
        /// its value, so calling Next again repeats the same step.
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
                    // Presets the step-3 answer from the step-2 one: IsG3 is set when IsR2 is set,
                    // and IsR3 is set when IsG2 or IsB2 is set.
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
                // RequestClose passes Correct's result as the dialog result, so the dialog closes
                // even when Correct fails, with false.
                RequestClose(Correct());
            }
        }
    }
}
