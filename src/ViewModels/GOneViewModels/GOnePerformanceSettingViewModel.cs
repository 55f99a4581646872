/*
 * Lets the user choose performance mode 0, 1 or 2, sends it through GamingWmi.SetPerformanceMode
 * and stores it as PerformanceMode in ConfigManager.Config.GOne7RAConfig. The constructor
 * reapplies the saved mode on a background task after initialising GamingWmi. OnViewLoaded copies
 * the saved mode into CurMode and one of the three IsCheckedMode flags once, then sets IsIinted.
 * The three ModeNChecked handlers do nothing before that; afterwards each sends its own mode and
 * saves it.
 */
using Stylet;
using System;
using System.Threading;
using Media = System.Windows.Media;
using Task = System.Threading.Tasks.Task;

namespace nordeTia.DynamikLight.ViewModels.GOneViewModels
{
    public class GOnePerformanceSettingViewModel : Screen
    {
        /// <summary>
        /// One flag per mode for the view; mode 0 starts checked.
        /// </summary>
        private bool isCheckedMode0 = true;
        private bool isCheckedMode1;
        private bool isCheckedMode2;
        private byte curMode;
        private bool isIinted;

        public bool IsCheckedMode0
        {
            get { return isCheckedMode0; }
            set
            {
                if (isCheckedMode0 == value)
                {
                    return;
                }
                isCheckedMode0 = value;
                this.OnPropertyChanged("IsCheckedMode0");
            }
        }

        public bool IsCheckedMode1
        {
            get { return isCheckedMode1; }
            set
            {
                if (isCheckedMode1 == value)
                {
                    return;
                }
                isCheckedMode1 = value;
                this.OnPropertyChanged("IsCheckedMode1");
            }
        }

        public bool IsCheckedMode2
        {
            get { return isCheckedMode2; }
            set
            {
                if (isCheckedMode2 == value)
                {
                    return;
                }
                isCheckedMode2 = value;
                this.OnPropertyChanged("IsCheckedMode2");
            }
        }

        public byte CurMode
        {
            get { return curMode; }
            set
            {
                if (curMode == value)
                {
                    return;
                }
                curMode = value;
                this.OnPropertyChanged("CurMode");
            }
        }

        public GOnePerformanceSettingViewModel()
        {
            Task.Run(() =>
            {
                // Waits a second before Init and half a second after it, so the first hardware
                // call comes at least 1.5 s after construction.
                Thread.Sleep(1000);
                GamingWmi.Init();
                Thread.Sleep(500);
                if (ConfigManager.Config.GOne7RAConfig.PerformanceMode == 0)
                {
                    GamingWmi.SetPerformanceMode(0);
                }
                else if (ConfigManager.Config.GOne7RAConfig.PerformanceMode == 1)
                {
                    GamingWmi.SetPerformanceMode(1);
                }
                else
                {
                    // Any saved value other than 0 or 1 is applied as mode 2; a saved 7 sends 2.
                    GamingWmi.SetPerformanceMode(2);
                }
            });
        }

        /// <summary>
        /// Marks that the saved values are loaded. It is set only after the IsCheckedMode flags, so
        /// any ModeNChecked call made while those flags change is ignored.
        /// </summary>
        private bool IsIinted
        {
            get { return isIinted; }
            set
            {
                if (isIinted == value)
                {
                    return;
                }
                isIinted = value;
                this.OnPropertyChanged("IsIinted");
            }
        }

        protected override void OnViewLoaded()
        {
            if (!IsIinted)
            {
                // CurMode keeps the saved byte as it is, while the branches below fold any value
                // other than 0 or 1 into mode 2. A saved 7 therefore checks mode 2 but leaves
                // CurMode at 7 until a handler runs.
                CurMode = ConfigManager.Config.GOne7RAConfig.PerformanceMode;
                if (ConfigManager.Config.GOne7RAConfig.PerformanceMode == 0)
                {
                    IsCheckedMode0 = true;
                }
                else if (ConfigManager.Config.GOne7RAConfig.PerformanceMode == 1)
                {
                    IsCheckedMode1 = true;
                }
                else
                {
                    IsCheckedMode2 = true;
                }
                IsIinted = true;

            }

            base.OnViewLoaded();
        }

        public void Mode0Checked()
        {
            if (IsIinted)
            {
                // Sets CurMode first, because both SetPerformanceMode and SaveConfig read it.
                CurMode = 0;
                GamingWmi.SetPerformanceMode(CurMode);
                SaveConfig();
            }
        }

        public void Mode1Checked()
        {
            if (IsIinted)
            {
                CurMode = 1;
                GamingWmi.SetPerformanceMode(CurMode);
                SaveConfig();
            }
        }

        public void Mode2Checked()
        {
            if (IsIinted)
            {
                CurMode = 2;
                GamingWmi.SetPerformanceMode(CurMode);
                SaveConfig();
            }
        }

        private void SaveConfig()
        {
            // Writes only PerformanceMode; the lighting fields in the same section keep their
            // values.
            ConfigManager.Config.GOne7RAConfig.PerformanceMode = CurMode;
            ConfigManager.SaveConfig();
        }
    }
}
