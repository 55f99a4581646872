/*
 * Backs the settings screen. Most toggles write their value into the shared ConfigManager
 * configuration and save it at once, while the start-with-Windows options create or remove a
 * registry run entry or a scheduled task through Utils. The constructor reads the current state in
 * LoadConfig. When automatic updates are on and the last check is old enough, it also starts a
 * background task that waits for the lighting service to finish initialising and then runs the
 * update. IsBusy is set during automatic and manual update checks, and the try/catch blocks here
 * show exceptions in a message box through the window manager.
 */
using Newtonsoft.Json;
using Stylet;
using System;
using System.Threading.Tasks;
using nordeTia.DynamikLight.Utils;
using nordeTia.DynamikLight.Update;
using System.Windows.Forms;

namespace nordeTia.DynamikLight.ViewModels
{
    public class SettingViewModel : Stylet.Screen
    {
        #region Fileds

        private bool isChinese = true;
        /// <summary>
        /// The constructor reads this public field right after LoadConfig. LoadConfig writes the
        /// field directly, so loading does not save the config again.
        /// </summary>
        public bool isAutoUpdate = true;
        private bool isShowAutoStartMode;
        private bool autoStartReg = true;
        private bool autoStartTask;
        private bool isRunWhenStart;
        private bool isMinimizeAtStartup;
        private bool isBusy;
        private IWindowManager windowManager;
       
        #endregion

        #region Properties
        public bool IsChinese
        {
            get { return isChinese; }
            set
            {
                // Switches LanguageManager before notifying, then stores the resulting code
                // ("zh-CN" or "en") in the config and saves it. The field starts true, so a stored
                // "zh-CN" makes LoadConfig return early and change nothing, while any other stored
                // value switches to "en" and writes "en" back.
                if (isChinese == value)
                    return;
                isChinese = value;

                if (isChinese)
                    LanguageManager.CurrentLanguage = "zh-CN";
                else
                    LanguageManager.CurrentLanguage = "en";

                NotifyOfPropertyChange("IsChinese");
                ConfigManager.Config.NormalConfig.Language = LanguageManager.CurrentLanguage;
                ConfigManager.SaveConfig();
            }
        }

        public bool IsAutoUpdate
        {
            get { return isAutoUpdate; }
            set
            {
                if (isAutoUpdate == value)
                    return;
                isAutoUpdate = value;
                NotifyOfPropertyChange("IsAutoUpdate");
                // Stored as 1 for on and 0 for off; LoadConfig turns any nonzero value back into
                // true.
                ConfigManager.Config.NormalConfig.UpdateMode = Convert.ToInt32(isAutoUpdate);
                ConfigManager.SaveConfig();
            }
        }

        /// <summary>
        /// Set true whenever start-with-Windows is enabled and false when it is disabled; it saves
        /// nothing.
        /// </summary>
        public bool IsShowAutoStartMode
        {
            get
            {
                return isShowAutoStartMode;
            }
            set
            {
                if (isShowAutoStartMode == value)
                    return;
                isShowAutoStartMode = value;
                OnPropertyChanged("IsShowAutoStartMode");
            }
        }

        public bool AutoStartReg
        {
            get
            {
                return autoStartReg;
            }
            set
            {
                if (autoStartReg == value)
                    return;
                autoStartReg = value;
                OnPropertyChanged("AutoStartReg");
            }
        }

        public bool AutoStartTask
        {
            get
            {
                return autoStartTask;
            }
            set
            {
                if (autoStartTask == value)
                    return;
                autoStartTask = value;
                OnPropertyChanged("AutoStartTask");
            }
        }

        public bool IsRunWhenStart
        {
            get { return isRunWhenStart; }
            set
            {
                // Turning this on picks the mechanism from AutoStartTask. If AutoStartTask is set,
                // the registry entry is removed and the scheduled task is created; otherwise the
                // entry is written and the task is deleted. Turning it off removes both. A failure
                // is shown in a message box, but the property keeps its new value.
                if (value != isRunWhenStart)
                {
                    isRunWhenStart = value;
                    OnPropertyChanged("IsRunWhenStart");

                    try
                    {
                        if (isRunWhenStart)
                        {
                            IsShowAutoStartMode = true;
                            if (AutoStartTask)
                            {
                                Utils.Utils.RunWhenStart(false, "nordeTia.DynamikLight.exe", Application.ExecutablePath);
                                // The executable path is wrapped in quotes so that a path
                                // containing spaces stays one command.
                                Utils.Utils.AutoStartTaskScheduler(@"nordeTiaDynamikLightAutomaticStartTask", "\"" + Application.ExecutablePath + "\"", "nordeTia Dynamik Light 开机自动启动", "Example Hardware Ltd");
                            }
                            else
                            {
                                Utils.Utils.RunWhenStart(true, "nordeTia.DynamikLight.exe", Application.ExecutablePath);
                                Utils.Utils.DeleteTaskScheduler(@"nordeTiaDynamikLightAutomaticStartTask");
                            }
                        }
                        else
                        {
                            IsShowAutoStartMode = false;
                            Utils.Utils.RunWhenStart(false, "nordeTia.DynamikLight.exe", Application.ExecutablePath);
                            Utils.Utils.DeleteTaskScheduler(@"nordeTiaDynamikLightAutomaticStartTask");
                        }

                    }
                    catch (System.Exception ex)
                    {
                        Utils.Utils.ShowMessageBox(windowManager, ex.Message);
                    }
                }
            }
        }

        public bool IsMinimizeAtStartup
        {
            get
            {
                return isMinimizeAtStartup;
            }
            set
            {
                if (isMinimizeAtStartup == value)
                    return;
                isMinimizeAtStartup = value;
                NotifyOfPropertyChange("IsMinimizeAtStartup");
                ConfigManager.Config.NormalConfig.IsMinimizeAtStartup = isMinimizeAtStartup;
                ConfigManager.SaveConfig();
            }
        }

        public bool IsBusy
        {
            get => isBusy;
            set
            {
                if (isBusy == value)
                    return;
                isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }
        #endregion
        public SettingViewModel(IWindowManager windowManager)
        {
            this.windowManager = windowManager;

            // Must run first, because the update decision below reads isAutoUpdate and the config
            // that LoadConfig has loaded.
            LoadConfig();

            // Starts 30 days back, so a missing or unparsable date makes the check due; ParseExact
            // failures are swallowed and leave this value. The "/" in the format stands for the
            // current culture's date separator.
            DateTime lastCheckUpdateTime = DateTime.Today.AddDays(-30);
            try
            {
                lastCheckUpdateTime = DateTime.ParseExact(ConfigManager.Config.NormalConfig.LastCheckUpdateDate, "yyyy/MM/dd", System.Globalization.CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
            }

            // Checks at most every 5 days, and only with automatic updates on (LoadConfig has read
            // the setting). A last check 4 days ago is skipped, 5 days ago runs.
            if (isAutoUpdate && lastCheckUpdateTime.AddDays(5) <= DateTime.Now)
            {
                // Polls once a second until Global.LightingServiceInitFinished is set, then runs
                // the automatic update once. IsBusy is set and cleared on the UI thread, with the
                // clear in finally so it also happens after an error.
                Task.Run(() =>
                {
                    try
                    {
                        Execute.OnUIThreadSync(() => IsBusy = true);
                        while (true)
                        {
                            if (Global.LightingServiceInitFinished)
                            {
                                Update.Update.AutoUpdate(windowManager);
                                break;
                            }
                            else
                                System.Threading.Thread.Sleep(1000);
                        }
                    }

                    catch (Exception ex)
                    {
                        Utils.Utils.ShowMessageBox(windowManager, ex.Message);
                    }
                    finally
                    {
                        Execute.OnUIThreadSync(() => IsBusy = false);
                    }
                });
            }
        }

        /// <summary>
        /// An existing scheduled task takes precedence: it marks start-with-Windows as on and
        /// selects task mode. Otherwise the registry entry decides, and registry mode is selected.
        /// isRunWhenStart is written to the field rather than the property, so loading does not
        /// recreate or delete any autostart entry.
        /// </summary>
        private void LoadConfig()
        {
            try
            {
                if (Utils.Utils.IsExistTaskScheduler("nordeTiaDynamikLightAutomaticStartTask"))
                {
                    isRunWhenStart = true;
                    AutoStartTask = true;
                }
                else
                {
                    isRunWhenStart = Utils.Utils.IsRunWhenStart("nordeTia.DynamikLight.exe");
                    AutoStartReg = true;
                }

                if (isRunWhenStart)
                    IsShowAutoStartMode = true;
            }
            catch (System.Exception ex)
            {
                Utils.Utils.ShowMessageBox(windowManager, ex.Message);
            }

            isAutoUpdate = Convert.ToBoolean(ConfigManager.Config.NormalConfig.UpdateMode);

            // These assignments go through the IsChinese and IsMinimizeAtStartup setters, so
            // during construction they can also switch the language and save the config.
            if (ConfigManager.Config.NormalConfig.Language == "zh-CN")
                IsChinese = true;
            else
                IsChinese = false;

            IsMinimizeAtStartup = ConfigManager.Config.NormalConfig.IsMinimizeAtStartup;
        }
        

        protected override void OnClose()
        {
            base.OnClose();
        }

        public void ManualDetectUpdate()
        {
            // IsBusy is set before the background task starts and cleared on that task after
            // ManualUpdate returns.
            Execute.OnUIThreadSync(() => IsBusy = true);
            Task.Run(() =>
            {
                Update.Update.ManualUpdate(windowManager);
                Execute.OnUIThreadSync(() => IsBusy = false);
            });
        }

        public void ShowUpdateLog()
        {
            UpdateLogViewModel updateLogViewModel = new UpdateLogViewModel();
            windowManager.ShowDialog(updateLogViewModel);
        }

        //注册表启动复选框单击事件
        public void AutoStartRegChecked()
        {
            // Acts only while start-with-Windows is on. It then switches to the registry entry and
            // deletes the scheduled task, matching the non-task branch of IsRunWhenStart.
            try
            {
                if (IsRunWhenStart)
                {
                    Utils.Utils.RunWhenStart(true, "nordeTia.DynamikLight.exe", Application.ExecutablePath);
                    Utils.Utils.DeleteTaskScheduler(@"nordeTiaDynamikLightAutomaticStartTask");
                }
            }
            catch (System.Exception ex)
            {
                Utils.Utils.ShowMessageBox(windowManager, ex.Message);
            }
        }

        public void AutoStartTaskChecked()
        {
            try
            {
                // Counterpart for the task option: when start-with-Windows is on, it removes the
                // registry entry and creates the scheduled task.
                if (IsRunWhenStart)
                {
                    Utils.Utils.RunWhenStart(false, "nordeTia.DynamikLight.exe", Application.ExecutablePath);
                    Utils.Utils.AutoStartTaskScheduler(@"nordeTiaDynamikLightAutomaticStartTask", "\"" + Application.ExecutablePath + "\"", "nordeTia Dynamik Light 开机自动启动", "Example Hardware Ltd");
                }
            }
            catch (System.Exception ex)
            {
                Utils.Utils.ShowMessageBox(windowManager, ex.Message);
            }
        }
    }
}
