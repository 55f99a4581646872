/*
 * Screen that manages the LED color layouts of every DRAM device in a device list, with four check
 * boxes for choosing which modules are being edited. The constructor builds one layout view model
 * per DRAM device and enables a box for each layout up to four, then checks the first box and
 * makes its layout CurrentScreen. Color edits go to CurrentScreen and are then copied to every
 * other checked module; color-mode changes go to every enabled module. DeviceLedColors flattens
 * all layouts into a map keyed by device Id for reading and restoring colors.
 */
using nordeTia.DynamikLight.Models;
using Stylet;
using System;
using System.Collections.Generic;
using System.Linq;

namespace nordeTia.DynamikLight.ViewModels.AtmosSyncViewModels
{
    public class DRAM_LEDViewModel : Screen
    {
        #region field
        /// <summary>
        /// Matches the four entries in mCheckBoxes. Slot loops run to this bound, not to the layout
        /// count.
        /// </summary>
        private const uint DRAMMaxCount = 4;
        #endregion

        #region property
        private List<LightingDeviceInfo> mDeviceInfos = new List<LightingDeviceInfo>();
        public List<LightingDeviceInfo> DeviceInfos
        {
            get
            {
                return this.mDeviceInfos;
            }
            private set
            {
                if (object.Equals(this.mDeviceInfos, value))
                {
                    return;
                }
                this.mDeviceInfos = value;
                this.OnPropertyChanged(nameof(DeviceInfos));
            }
        }

        private List<DRAM_LED_LayoutViewModel> mLayoutViewModels = new List<DRAM_LED_LayoutViewModel>();
        public List<DRAM_LED_LayoutViewModel> DRAM_LED_LayoutViewModels
        {
            get
            {
                return this.mLayoutViewModels;
            }
            private set
            {
                if (object.Equals(this.mLayoutViewModels, value))
                {
                    return;
                }
                this.mLayoutViewModels = value;
                // DeviceLedColors is computed from the layouts, so replacing them notifies both.
                this.OnPropertyChanged(nameof(DeviceLedColors));
                this.OnPropertyChanged(nameof(DRAM_LED_LayoutViewModels));
            }
        }

        private DRAM_LED_LayoutViewModel mScreenLayout;
        public DRAM_LED_LayoutViewModel CurrentScreen
        {
            get
            {
                return this.mScreenLayout;
            }
            set
            {
                if (object.Equals(this.mScreenLayout, value))
                {
                    return;
                }
                this.mScreenLayout = value;
                this.OnPropertyChanged(nameof(CurrentScreen));
            }
        }
        #endregion

        #region delegate
        public void ColorChanged(ColorEventArgs colorEvent)
        {
            CurrentScreen?.ColorChanged(colorEvent);

            for (int i = 0; i < DRAMMaxCount; i++)
            {
                // Copies the current layout's colors into every other checked slot so that checked
                // modules end up alike. For example, with slots 0 and 1 checked and slot 0
                // current, layout 1 takes layout 0's LedColors.
                if (Cbx_DRAMs[i].IsChecked && CurrentScreen != null && CurrentScreen != DRAM_LED_LayoutViewModels[i])
                {
                    DRAM_LED_LayoutViewModels[i].LedColors = CurrentScreen.LedColors;
                }
            }
        }

        public void ColorDefChanged(ColorDef colorDef)
        {
            for (int i = 0; i < DRAMMaxCount; i++)
            {
                // The constructor enables a box only where a layout exists at that index, so this
                // test keeps the index inside the layout list.
                if (Cbx_DRAMs[i].IsEnabled)
                {
                    DRAM_LED_LayoutViewModels[i].ColorDefChanged(colorDef);
                }
            }
        }
        #endregion

        #region customer
        public DRAM_LEDViewModel(List<LightingDeviceInfo> deviceInfos)
        {
            // Adds to the existing list instead of replacing it, so no DeviceInfos notification is
            // raised.
            this.DeviceInfos.AddRange(deviceInfos.Where(x => x.DeviceType == LightingDeviceType.DRAM).ToList());

            for (var i = 0; i < this.DeviceInfos.Count; i++)
            {
                // Each layout gets an LED count of 5. Devices past the fourth still get a layout
                // but no box: with six DRAM devices, layouts 4 and 5 are reached only through
                // DeviceLedColors.
                DRAM_LED_LayoutViewModels.Add(new DRAM_LED_LayoutViewModel(DeviceInfos[i], 5));

                if (i < DRAMMaxCount)
                {
                    Cbx_DRAMs[i].IsEnabled = true;
                }
            }

            // With no DRAM devices, no box is checked and CurrentScreen stays null.
            if (DRAM_LED_LayoutViewModels.Count > 0)
            {
                this.Cbx_DRAMs[0].IsChecked = true;
                this.CurrentScreen = DRAM_LED_LayoutViewModels[0];
            }
        }

        public Dictionary<string, Dictionary<int, CusColor>> DeviceLedColors
        {
            get
            {
                // Built fresh on each read from each layout's LedColors, which is itself a fresh
                // copy, so editing the returned map changes nothing until it is assigned back. Two
                // layouts with the same device Id make Add throw.
                Dictionary<string, Dictionary<int, CusColor>> ds = new Dictionary<string, Dictionary<int, CusColor>>();
                for (int i = 0; i < DRAM_LED_LayoutViewModels.Count; i++)
                {
                    ds.Add(DRAM_LED_LayoutViewModels[i].DeviceInfo.Id, DRAM_LED_LayoutViewModels[i].LedColors);
                }
                return ds;
            }
            set
            {
                if (object.Equals(this.DeviceLedColors, value))
                {
                    return;
                }
                // Keys with no matching layout are skipped. A matched layout's LedColors setter
                // copies in only the LED indexes it already has.
                foreach (var v in value)
                {
                    for (int i = 0; i < DRAM_LED_LayoutViewModels.Count; i++)
                    {
                        if (DRAM_LED_LayoutViewModels[i].DeviceInfo.Id == v.Key)
                        {
                            DRAM_LED_LayoutViewModels[i].LedColors = v.Value;
                        }
                    }
                }
                this.OnPropertyChanged(nameof(this.DeviceLedColors));
            }
        }

        #region DRAM选择
        private CheckBox[] mCheckBoxes = new[] { new CheckBox(), new CheckBox(), new CheckBox(), new CheckBox() };
        public CheckBox[] Cbx_DRAMs
        {
            get
            {
                return this.mCheckBoxes;
            }
            set
            {
                if (object.Equals(this.mCheckBoxes, value))
                {
                    return;
                }
                this.mCheckBoxes = value;
                this.OnPropertyChanged(nameof(Cbx_DRAMs));
            }
        }

        /// <summary>
        /// Follows the selection only when exactly one box is checked. With slots 0 and 2 checked,
        /// checkedCount is 2 and nothing changes; with only slot 2 checked, layout 2 becomes
        /// current.
        /// </summary>
        public void Cbk_DRAMChecked()
        {
            int checkedIndex = -1;
            int checkedCount = 0;
            for (int i = 0; i < DRAMMaxCount; i++)
            {
                if (Cbx_DRAMs[i].IsChecked)
                {
                    checkedCount++;
                    // Keeps the lowest checked slot, which is the one used when the count turns
                    // out to be 1.
                    if (checkedIndex < 0)
                    {
                        checkedIndex = i;
                    }
                }
            }

            // The checkedIndex < Count test stops a checked slot that has no layout from indexing
            // past the list.
            if (checkedCount == 1 && checkedIndex != DRAM_LED_LayoutViewModels.IndexOf(CurrentScreen) && checkedIndex < DRAM_LED_LayoutViewModels.Count)
            {
                CurrentScreen = DRAM_LED_LayoutViewModels[checkedIndex];
            }
        }
        #endregion
        #endregion
    }
}
