/*
 * Holds the per-LED colors of one lighting device as ten color buttons keyed 0 to 9, of which only
 * the first ledCount are shown. A palette change recolors every checked button, and a click
 * recolors just the clicked button. LedColors converts between the buttons' WPF colors and
 * CusColor values through Utils.Utils, and ColorDefChanged only toggles whether the custom-color
 * buttons are shown.
 */
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Utils;
using Stylet;
using System.Collections.Generic;

namespace nordeTia.DynamikLight.ViewModels.AtmosSyncViewModels
{
    public class DRAM_LED_LayoutViewModel : Screen
    {
        #region field
        /// <summary>
        /// All ten buttons always exist, so LedColors always carries keys 0 to 9 however many LEDs
        /// are shown.
        /// </summary>
        private const uint MaxLedCount = 10;
        private uint LedCount;
        #endregion

        #region property
        private bool mIsCusColorShow = true;
        public bool IsCusColorShow
        {
            get
            {
                return this.mIsCusColorShow;
            }
            set
            {
                if (this.mIsCusColorShow == value)
                {
                    return;
                }
                this.mIsCusColorShow = value;
                this.OnPropertyChanged(nameof(IsCusColorShow));
            }
        }

        private Dictionary<int, ColorButtonModel> mCusColors = new Dictionary<int, ColorButtonModel>();
        public Dictionary<int, ColorButtonModel> CusColors
        {
            get
            {
                return this.mCusColors;
            }
            set
            {
                if (object.Equals(this.mCusColors, value))
                {
                    return;
                }
                this.mCusColors = value;
                // LedColors is derived from CusColors, so replacing the dictionary notifies both.
                this.OnPropertyChanged(nameof(LedColors));
                this.OnPropertyChanged(nameof(CusColors));
            }
        }


        private System.Windows.Media.Color mPaletteColor = System.Windows.Media.Colors.Red;
        public System.Windows.Media.Color PaletteColor
        {
            get
            {
                return this.mPaletteColor;
            }
            set
            {
                if (System.Windows.Media.Color.Equals(this.mPaletteColor, value))
                {
                    return;
                }

                this.mPaletteColor = value;
                this.OnPropertyChanged(nameof(PaletteColor));
            }
        }

        public Dictionary<int, CusColor> LedColors
        {
            get
            {
                // Rebuilt on every read, hidden buttons included; with ledCount 5 it still returns
                // ten entries.
                Dictionary<int, CusColor> c = new Dictionary<int, CusColor>();
                foreach (var item in CusColors)
                {
                    c.Add(item.Key, Utils.Utils.SystemColorToCusColor(item.Value.Color));
                }
                return c;
            }
            set
            {
                if (object.Equals(this.LedColors, value))
                {
                    return;
                }
                foreach (var item in value)
                {
                    // Keys outside 0 to 9 are ignored. Matching buttons are recolored in place, so
                    // CusColors keeps the same instances and raises no change of its own.
                    if (CusColors.ContainsKey(item.Key))
                    {
                        CusColors[item.Key].Color = Utils.Utils.CusColorToSystemColor(item.Value);
                    }
                }
                this.OnPropertyChanged(nameof(LedColors));
            }
        }

        private LightingDeviceInfo mDeviceInfo;
        public LightingDeviceInfo DeviceInfo
        {
            get
            {
                return this.mDeviceInfo;
            }
            private set
            {
                if (object.Equals(this.mDeviceInfo, value))
                {
                    return;
                }
                this.mDeviceInfo = value;
                this.OnPropertyChanged(nameof(DeviceInfo));
            }
        }
        #endregion

        #region delegate
        public void ColorDefChanged(ColorDef colorDef)
        {
            // True only for ColorDef.CusColor; any other mode hides the custom buttons.
            this.IsCusColorShow = colorDef == ColorDef.CusColor;
        }

        public void ColorButtonClick(object obj)
        {
            // An unchecked button, or an argument of another type, leaves all colors unchanged.
            if (obj is ColorButtonModel model && model.IsChecked)
            {
                model.Color = PaletteColor;
            }
        }

        public void ColorChanged(ColorEventArgs colorEvent)
        {
            this.PaletteColor = colorEvent.Color;

            // Recolors checked buttons whether they are shown or hidden.
            foreach (var item in this.CusColors.Values)
            {
                if (item.IsChecked)
                {
                    item.Color = colorEvent.Color;
                }
            }
        }
        #endregion

        #region customer
        public DRAM_LED_LayoutViewModel(LightingDeviceInfo deviceInfo, uint ledCount)
        {
            DeviceInfo = deviceInfo;
            LedCount = ledCount;

            // Creates all ten buttons red and hidden first, so every key exists before the loop
            // below shows some of them.
            for (int i = 0; i < MaxLedCount; i++)
            {
                CusColors.Add(i, new ColorButtonModel() { Color = System.Windows.Media.Colors.Red, IsShow = false });
            }

            for (int i = 0; i < ledCount; i++)
            {
                // Caps the shown buttons at ten: ledCount 12 shows keys 0 to 9, and ledCount 5
                // shows keys 0 to 4.
                if (i < MaxLedCount)
                {
                    CusColors[i].IsShow = true;
                }
            }
        }
        #endregion
    }
}
