/*
 * Drives up to four DRAM modules through one shared editing page. Each detected module gets a
 * DRAMInfo with its own lighting parameter and an LED count of 5. Checkboxes choose which modules
 * the DRAMSimpleViewModel page edits, and page changes are copied into the checked modules. Start
 * and Save send each module's parameter to LightingServiceApi and then a Start request naming the
 * modules, while SaveConfig stores the parameters by module Id in the selected DRAM_Config.
 * IsLoadConfig and IsCheckChanged silence the page-change handler while parameters are being
 * pushed into the page.
 */
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Utils;
using nordeTia.DynamikLight.ViewModels.AtmosSyncViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace nordeTia.DynamikLight.ViewModels.DRAMViewModels
{
    public class DRAMViewModel : DeviceBase<DRAM_Config>
    {
        /// <summary>
        /// Per-module state kept in DRAMLedParams in the same order as DeviceInfos, so index i
        /// pairs with checkbox i.
        /// </summary>
        private class DRAMInfo
        {
            public LightingDeviceInfo LightingDeviceInfo { get; set; }
            public uint LedCount { get; set; }
            public BaseLightingParam LightingParam { get; set; }
        }

        /// <summary>
        /// Number of checkboxes; modules past the fourth are never sent or edited through the page.
        /// </summary>
        private const uint DRAMMaxCount = 4;
        /// <summary>
        /// Set by Start; Save does nothing until Start has run.
        /// </summary>
        private bool IsStart = false;
        private bool IsLoadConfig = false;
        private bool IsCheckChanged = false;
        private CheckBox[] cbx_DRAMs = new CheckBox[] { new CheckBox(), new CheckBox(), new CheckBox(), new CheckBox() };
        private List<LightingDeviceInfo> deviceInfos = new List<LightingDeviceInfo>();
        public CheckBox[] Cbx_DRAMs
        {
            get
            {
                return cbx_DRAMs;
            }
            set
            {
                if (Equals(cbx_DRAMs, value))
                {
                    return;
                }

                cbx_DRAMs = value;
                OnPropertyChanged();
            }
        }
        public List<LightingDeviceInfo> DeviceInfos
        {
            get
            {
                return deviceInfos;
            }

            private set
            {
                if (Equals(deviceInfos, value))
                {
                    return;
                }

                deviceInfos = value;
                OnPropertyChanged();
            }
        }

        private List<DRAMInfo> DRAMLedParams = new List<DRAMInfo>();
        /// <summary>
        /// The base class receives a fixed-identifier DRAM device that stands for all modules
        /// together, while the detected modules come from lightingDeviceInfos.
        /// </summary>
        public DRAMViewModel(IEnumerable<LightingDeviceInfo> lightingDeviceInfos,
            Stylet.IWindowManager windowManager, Stylet.IEventAggregator eventAggregator)
            : base(new LightingDeviceInfo()
            {
                Id = "CCEA1ED6-7CC8-4393-973F-E56E47DFE0FB",
                DeviceType = LightingDeviceType.DRAM,
                Name = "DRAM",
            }, windowManager, eventAggregator)
        {
            DeviceInfos.AddRange(lightingDeviceInfos.Where(x => x.DeviceType == LightingDeviceType.DRAM).ToList());
            foreach (var item in DeviceInfos)
            {
                DRAMLedParams.Add(new DRAMInfo()
                {
                    LedCount = 5,
                    LightingDeviceInfo = item,
                    LightingParam = new BaseLightingParam(),
                });
            }

            // One page serves every module, and PageChangedEvent copies its parameter back into
            // the checked modules.
            CurrentScreen = new DRAMSimpleViewModel(5, eventAggregator);
            (CurrentScreen as DRAMSimpleViewModel).PageChangedEvent += DRAMSimpleViewChanged;


            // Only as many checkboxes as modules found, up to four, are enabled. The rest stay
            // disabled.
            for (int i = 0; i < DRAMLedParams.Count && i < DRAMMaxCount; i++)
            {
                Cbx_DRAMs[i].IsEnabled = true;
            }

            if (DRAMLedParams.Count > 0)
            {
                // The first module starts out checked, so the page has a module to edit.
                Cbx_DRAMs[0].IsChecked = true;
            }

            // Checkboxes and parameters must exist before the configuration is loaded, and Start
            // then sends the result.
            InitConfig("DRAM_Configs");
            Start();
        }


        public override void Start()
        {
            // Set before the try, so a failed send still counts as started for Save.
            IsStart = true;

            try
            {
                var Id = "";
                for (int i = 0; i < DRAMLedParams.Count; i++)
                {
                    if (i >= DRAMMaxCount)
                    {
                        break;
                    }

                    // Each Id is followed by the separator "&*+", so modules A and B give
                    // "A&*+B&*+" in the Start request.
                    Id += DRAMLedParams[i].LightingDeviceInfo.Id + "&*+";
                    // Start sends every module within the first four, checked or not, each with
                    // its own parameter encoded by Utils.LightingParamToJsonToBase64String.
                    var req = new ExcuteParam()
                    {
                        Id = DRAMLedParams[i].LightingDeviceInfo.Id,
                        Method = DeviceMethod.DRAM_SetNormalEffectSync,
                        Param = Utils.Utils.LightingParamToJsonToBase64String(new LightingParam() { Param = DRAMLedParams[i].LightingParam }),
                    };

                    LightingServiceApi.Excute(req);
                }

                var req_Start = new ExcuteParam()
                {
                    Id = Id,
                    Method = DeviceMethod.Start,
                };

                LightingServiceApi.Excute(req_Start);
            }
            catch (Exception ex)
            {
                // Any failure, including one partway through the loop, is shown in a message box
                // and ends the sending; requests already sent are not undone.
                Utils.Utils.ShowMessageBox(windowManager, ex.Message);
            }
        }

        protected override void SaveConfig()
        {
            var config = SelectedConfig as DRAM_Config;
            // Entries are added or overwritten by module Id; stored entries for modules not
            // present now are kept.
            config.LightingParams = config.LightingParams ?? new Dictionary<string, LightingParam>();
            foreach (var item in DRAMLedParams)
            {
                if (config.LightingParams.ContainsKey(item.LightingDeviceInfo.Id))
                {
                    config.LightingParams[item.LightingDeviceInfo.Id].Param = item.LightingParam;
                }
                else
                {
                    config.LightingParams.Add(item.LightingDeviceInfo.Id, new LightingParam() { Param = item.LightingParam });
                }
            }

            SaveConfig("DRAM_Configs");
        }

        public override void Save()
        {
            if (!IsStart)
            {
                return;
            }

            try
            {
                var Id = "";
                for (int i = 0; i < DRAMLedParams.Count; i++)
                {
                    if (i >= DRAMMaxCount)
                    {
                        break;
                    }

                    // Unlike Start, only checked modules are sent and named in the Start request.
                    if (!Cbx_DRAMs[i].IsChecked)
                    {
                        continue;
                    }

                    Id += DRAMLedParams[i].LightingDeviceInfo.Id + "&*+";
                    var req = new ExcuteParam()
                    {
                        Id = DRAMLedParams[i].LightingDeviceInfo.Id,
                        Method = DeviceMethod.DRAM_SetNormalEffectSync,
                        Param = Utils.Utils.LightingParamToJsonToBase64String(new LightingParam() { Param = DRAMLedParams[i].LightingParam }),
                    };

                    LightingServiceApi.Excute(req);
                }

                var req_Start = new ExcuteParam()
                {
                    Id = Id,
                    Method = DeviceMethod.Start,
                };
                LightingServiceApi.Excute(req_Start);
            }
            catch (Exception ex)
            {
                Utils.Utils.ShowMessageBox(windowManager, ex.Message);
            }

            // Runs after the try, so the configuration is written even when sending failed.
            SaveConfig();
        }

        public override void CurrentConfigChanged()
        {
            try
            {
                // Blocks DRAMSimpleViewChanged while the loaded parameters are pushed into the
                // page, so the page cannot overwrite them.
                IsLoadConfig = true;
                var config = SelectedConfig as DRAM_Config;
                if (config != null)
                {
                    config.LightingParams = config.LightingParams ?? new Dictionary<string, LightingParam>();
                    foreach (var item in DRAMLedParams)
                    {
                        if (config.LightingParams.ContainsKey(item.LightingDeviceInfo.Id))
                        {
                            // Modules with no stored entry keep their current parameter, and a
                            // stored null becomes a fresh BaseLightingParam.
                            item.LightingParam = config.LightingParams[item.LightingDeviceInfo.Id].Param;
                            if (item.LightingParam == null)
                            {
                                item.LightingParam = new BaseLightingParam();
                            }
                        }
                    }

                    // The selection resets to the first module, checked only if it is enabled, so
                    // Cbk_DRAMChecked loads that module's parameter into the page.
                    Cbx_DRAMs[0].IsChecked = Cbx_DRAMs[0].IsEnabled;
                    Cbx_DRAMs[1].IsChecked = false;
                    Cbx_DRAMs[2].IsChecked = false;
                    Cbx_DRAMs[3].IsChecked = false;
                    Cbk_DRAMChecked();
                    Start();
                    // Writes back, so the configuration gains entries for modules it lacked.
                    SaveConfig();
                }
            }
            finally
            {
                IsLoadConfig = false;
            }
        }

        /// <summary>
        /// With exactly one box checked, that module's parameter and LED count are loaded into the
        /// page. With several checked, the page's parameter is pushed to all of them. With none
        /// checked, nothing changes.
        /// </summary>
        public void Cbk_DRAMChecked()
        {
            try
            {
                // Keeps the handler from copying the page back while the page is being loaded.
                IsCheckChanged = true;
                int checkeIndex = -1;
                int checkedCount = 0;
                for (int i = 0; i < DRAMMaxCount; i++)
                {
                    if (Cbx_DRAMs[i].IsChecked)
                    {
                        checkedCount++;
                        if (checkeIndex < 0)
                        {
                            checkeIndex = i;
                        }
                    }
                }

                if (checkedCount == 1)
                {
                    if (checkeIndex < DRAMLedParams.Count)
                    {
                        var viewModel = CurrentScreen as DRAMSimpleViewModel;
                        viewModel.BaseLightingParam = DRAMLedParams[checkeIndex].LightingParam;
                        viewModel.LedCount = DRAMLedParams[checkeIndex].LedCount;
                    }
                }
                else if (checkedCount > 1)
                {
                    // The page's parameter goes to every checked module.
                    IsCheckChanged = false;
                    DRAMSimpleViewChanged();
                }
            }
            finally
            {
                IsCheckChanged = false;
            }
        }

        /// <summary>
        /// Runs on PageChangedEvent and returns early during config loading or checkbox handling.
        /// Otherwise it copies the page's parameter into each checked module that exists, ignoring
        /// checkboxes beyond the module count.
        /// </summary>
        void DRAMSimpleViewChanged()
        {
            if (IsLoadConfig)
            {
                return;
            }
            if (IsCheckChanged)
            {
                return;
            }
            for (int i = 0; i < DRAMMaxCount; i++)
            {
                if (Cbx_DRAMs[i].IsChecked && i < DRAMLedParams.Count)
                {
                    DRAMLedParams[i].LightingParam = (CurrentScreen as DRAMSimpleViewModel).BaseLightingParam;
                }
            }
        }
    }
}
