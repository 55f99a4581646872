/*
 * Hosts the main window's tabs as a Stylet conductor with one active screen. The constructor
 * chooses the tab set from the machine's system SKU and baseboard manufacturer. On a matching
 * machine it shows the two G-One screens and marks lighting initialisation as finished. Otherwise
 * it shows a splash dialog, then the device information tab, and adds the sync tab when there is
 * more than one device. Settings is always added last, tab names follow language-change events,
 * and on matching machines closing only hides the window.
 */
using nordeTia.DynamikLight.ViewModels.AtmosSyncViewModels;
using nordeTia.DynamikLight.ViewModels.GOneViewModels;
using Stylet;
using System.Threading.Tasks;
using System.Windows;

namespace nordeTia.DynamikLight.ViewModels
{
    public class ShellViewModel : Conductor<IScreen>.Collection.OneActive, IHandle<LanguageChangedEventArg>
    {
        private DeviceInfoViewModel deviceInfoViewModel;
        private SettingViewModel settingViewModel;
        private AtmosSyncViewModel atmosSyncViewModel;
        private GOne7RAViewModel _gOne7RAViewModel;
        private GOnePerformanceSettingViewModel _performanceSettingViewModel;
        private IWindowManager windowManager;
        private bool isGeone;

        public DeviceInfoViewModel DeviceInfoViewModel
        {
            get { return deviceInfoViewModel; }
            private set
            {
                if (Equals(deviceInfoViewModel, value))
                    return;
                deviceInfoViewModel = value;
                OnPropertyChanged("DeviceInfoViewModel");
            }
        }

        public SettingViewModel SettingViewModel
        {
            get { return settingViewModel; }
            private set
            {
                if (Equals(settingViewModel, value))
                    return;
                settingViewModel = value;
                OnPropertyChanged("SettingViewModel");
            }
        }

        public AtmosSyncViewModel AtmosSyncViewModel
        {
            get { return atmosSyncViewModel; }
            private set
            {
                if (Equals(atmosSyncViewModel, value))
                    return;
                atmosSyncViewModel = value;
                OnPropertyChanged("AtmosSyncViewModel");
            }
        }

        public GOne7RAViewModel GOne7RAViewModel
        {
            get { return _gOne7RAViewModel; }
            private set
            {
                if (Equals(_gOne7RAViewModel, value))
                    return;
                _gOne7RAViewModel = value;
                OnPropertyChanged("GOne7RAViewModel");
            }
        }

        public GOnePerformanceSettingViewModel GOnePerformanceSettingViewModel
        {
            get => _performanceSettingViewModel;
            private set
            {
                if (Equals(_performanceSettingViewModel, value))
                    return;
                _performanceSettingViewModel = value;
                OnPropertyChanged("GOnePerformanceSettingViewModel");
            }
        }

        public string AppVersion => ConstConfig.AppVersion;

        public bool IsShowNotify
        {
            get => isShowNotify;
            set
            {
                if (isShowNotify == value)
                    return;
                isShowNotify = value;
                OnPropertyChanged("IsShowNotify");
            }
        }
        public ShellViewModel(IWindowManager windowManager,
            IDeviceInfoViewModelFactory deviceInfoViewModelFactory,
            ISettingViewModelFactory settingViewModelFactory,
            IAtmosSyncViewModelFactory atmosSyncViewModelFactory,
            IEventAggregator aggregator)
        {
            isShowNotify = true;
            isShowNordeTiaDynamikLight = true;

            (Application.Current as App).ShellViewModel = this;
            this.windowManager = windowManager;

            // Hands the aggregator to LanguageManager; Subscribe routes LanguageChangedEventArg
            // messages to Handle.
            LanguageManager.SetEventAggregator(aggregator);
            aggregator.Subscribe(this);

            // Created before the branch below, so any update task it starts is already waiting for
            // Global.LightingServiceInitFinished. The matching-hardware branch sets that flag
            // right away.
            SettingViewModel = settingViewModelFactory.CreateSettingViewModel();

            // Both conditions must hold: the SKU equals one of two exact values, and the baseboard
            // manufacturer contains a fixed substring.
            if ((Utils.Utils.GetSystemSKU() == "7RA" || Utils.Utils.GetSystemSKU() == "G-ONE")
                && Utils.Utils.GetBaseBoardManufacturer().Contains("Colorful"))
            {
                isGeone = true;
                Global.LightingServiceInitFinished = true;
                GOne7RAViewModel = new GOne7RAViewModel();
                GOne7RAViewModel.DisplayName = "G-One";
                Items.Add(GOne7RAViewModel);
                GOnePerformanceSettingViewModel = new GOnePerformanceSettingViewModel();
                Items.Add(GOnePerformanceSettingViewModel);
                ActiveItem = Items[0];
            }
            else
            {
                var splashViewModel = new SplashViewModel(windowManager);
                // ShowDialog is modal, so construction waits here until the splash closes, and
                // only then is device information created.
                windowManager.ShowDialog(splashViewModel);

                DeviceInfoViewModel = deviceInfoViewModelFactory.CreateDeviceInfoViewModel();

                if (DeviceInfoViewModel != null)
                {
                    Items.Add(DeviceInfoViewModel);
                    ActiveItem = Items[0];

                    // With two or more devices, the sync tab is added and made active in place of
                    // the first tab.
                    if (DeviceInfoViewModel.DeviceInfos.Count > 1)
                    {
                        System.Threading.Thread.Sleep(100);
                        AtmosSyncViewModel = atmosSyncViewModelFactory.CreateAtmosSyncViewModel();
                        AtmosSyncViewModel.DisplayName = "ATMOS SYNC";
                        Items.Add(AtmosSyncViewModel);
                        ActiveItem = AtmosSyncViewModel;
                    }
                }
            }

            // Added after either branch, so settings is always the last tab.
            Items.Add(SettingViewModel);

            // Passing null only triggers the renaming, which gives the tabs their localized names
            // at startup; Handle never reads the message.
            Handle(null);

            // Reads the setting that SettingViewModel's constructor loaded. Hide only clears
            // IsShow.
            if (SettingViewModel.IsMinimizeAtStartup)
                Hide();
        }
        private bool isShowNotify;
        private bool isShowNordeTiaDynamikLight;

        /// <summary>
        /// On matching hardware the window refuses to close unless Global.Exit is true, and clears
        /// IsShow and IsShowNotify instead. On other machines closing is always allowed.
        /// </summary>
        public override Task<bool> CanCloseAsync()
        {
            return Task.Run<bool>(() =>
            {
                if (isGeone)
                {
                    if (Global.Exit)
                        return true;

                    IsShowNotify = false;
                    IsShow = false;
                    return false;
                }

                return true;
            });
        }

        public bool IsShow
        {
            get => isShowNordeTiaDynamikLight;
            set
            {
                if (isShowNordeTiaDynamikLight == value)
                    return;
                isShowNordeTiaDynamikLight = value;
                OnPropertyChanged("IsShow");
            }
        }

        /// <summary>
        /// Mirrors CanCloseAsync: matching hardware only hides; otherwise the screen requests close
        /// and the whole application shuts down.
        /// </summary>
        public void Close()
        {
            if (isGeone)
            {
                IsShow = false;
                IsShowNotify = false;
                return;
            }

            RequestClose();
            Application.Current.Shutdown();
        }

        public void Show()
        {
            IsShow = true;
        }

        public void Hide()
        {
            IsShow = false;
        }

        /// <summary>
        /// Renames only the settings, device information and performance tabs; the G-One and sync
        /// tabs keep the fixed names given in the constructor. The null checks allow calls before
        /// those screens exist or when they are never created.
        /// </summary>
        public void Handle(LanguageChangedEventArg message)
        {
            if (SettingViewModel != null)
            {
                SettingViewModel.DisplayName = Language.Main_BS0002;
            }
            if (DeviceInfoViewModel != null)
            {
                DeviceInfoViewModel.DisplayName = Language.Main_BS0001;
            }
            if (GOnePerformanceSettingViewModel != null)
            {
                GOnePerformanceSettingViewModel.DisplayName = Language.Main_BS0006;
            }
        }
    }
}
