/*
 * Base screen for motherboard LED editing, in which each LED key has a ColorButtonModel in
 * CusColors and a palette color is applied to the checked buttons. LedColors reads and writes the
 * button colors as CusColor values per key. Real_LedColors expands those colors through the
 * subclass's LedKeyMap, so one key's color fills every output index it maps to. The constructor
 * accepts only motherboard devices, and SetBarLedCountToDevice and SetConfig are empty hooks for
 * subclasses.
 */
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace nordeTia.DynamikLight.ViewModels.AtmosSyncViewModels
{
    public abstract class MBoard_BaseLEDView : Stylet.Screen
    {
        /// <summary>
        /// Maps a logical LED key to the list of output indices it drives; each subclass supplies
        /// it, and only RgbsMapToRelativeRgbs reads it.
        /// </summary>
        protected abstract Dictionary<int, List<int>> LedKeyMap { get; set; }

        private bool isCusColorShow = true;
        public bool IsCusColorShow
        {
            get
            {
                return isCusColorShow;
            }
            set
            {
                if (isCusColorShow == value)
                {
                    return;
                }

                isCusColorShow = value;
                OnPropertyChanged();
            }
        }
        private Dictionary<int, ColorButtonModel> cusColors = new Dictionary<int, ColorButtonModel>();
        public Dictionary<int, ColorButtonModel> CusColors
        {
            get
            {
                return cusColors;
            }
            set
            {
                if (Equals(cusColors, value))
                {
                    return;
                }

                cusColors = value;
                // LedColors and Real_LedColors are computed from CusColors on each read, so
                // replacing the dictionary must notify both of them as well.
                OnPropertyChanged("LedColors");
                OnPropertyChanged("Real_LedColors");
                OnPropertyChanged("CusColors");
            }
        }


        /// <summary>
        /// Copies each color to every index listed for its key. Keys with no entry in LedKeyMap are
        /// dropped, a null map gives an empty result, and an index listed under two keys makes Add
        /// throw ArgumentException. Example: map {0: [0, 1], 1: [2]} with {0: red, 1: blue} gives
        /// {0: red, 1: red, 2: blue}.
        /// </summary>
        private Dictionary<int, CusColor> RgbsMapToRelativeRgbs(Dictionary<int, CusColor> rgbs)
        {
            var result = new Dictionary<int, CusColor>();
            if (LedKeyMap != null)
            {
                foreach (var item in rgbs)
                {
                    // Makes one new CusColor per source key, shared by every index that key maps
                    // to; only R, G and B are copied.
                    var value = new CusColor() { R = item.Value.R, G = item.Value.G, B = item.Value.B };
                    if (LedKeyMap.ContainsKey(item.Key))
                    {
                        foreach (var item_key in LedKeyMap[item.Key])
                        {
                            result.Add(item_key, value);
                        }
                    }
                }
            }

            return result;
        }

        private LightingDeviceInfo deviceInfo;
        public LightingDeviceInfo DeviceInfo
        {
            get
            {
                return deviceInfo;
            }

            private set
            {
                if (EqualityComparer<LightingDeviceInfo>.Default.Equals(deviceInfo, value))
                {
                    return;
                }

                deviceInfo = value;
                OnPropertyChanged();
            }
        }
        private Color paletteColor = System.Windows.Media.Colors.Red;
        public Color PaletteColor
        {
            get
            {
                return paletteColor;
            }
            set
            {
                if (Color.Equals(paletteColor, value))
                {
                    return;
                }

                paletteColor = value;
                OnPropertyChanged();
            }
        }

        public MBoard_BaseLEDView(LightingDeviceInfo deviceInfo)
        {
            if (deviceInfo.DeviceType != LightingDeviceType.MotherBoard)
            {
                // A non-motherboard device is rejected before any state is set.
                throw new ArgumentException();
            }

            DeviceInfo = deviceInfo;
        }

        /// <summary>
        /// Receives the clicked button; anything that is not a ColorButtonModel, and any unchecked
        /// button, is ignored.
        /// </summary>
        public void ColorButtonClick(object obj)
        {
            var btn = obj as ColorButtonModel;
            if (btn != null)
            {
                if (btn.IsChecked)
                {
                    btn.Color = PaletteColor;
                }
            }
        }

        /// <summary>
        /// Unlike ColorButtonClick, a palette change repaints every checked button at once and also
        /// keeps the color for later clicks.
        /// </summary>
        public void ColorChanged(ColorEventArgs colorEvent)
        {
            PaletteColor = colorEvent.Color;
            foreach (var item in CusColors.Values)
            {
                if (item.IsChecked)
                {
                    item.Color = colorEvent.Color;
                }
            }
        }

        /// <summary>
        /// Builds a new dictionary on every read, so callers get a snapshot keyed like CusColors
        /// rather than a live view.
        /// </summary>
        public Dictionary<int, CusColor> LedColors
        {
            get
            {
                Dictionary<int, CusColor> result = new Dictionary<int, CusColor>();
                foreach (var item in CusColors)
                {
                    result.Add(item.Key, Utils.Utils.SystemColorToCusColor(item.Value.Color));
                }

                return result;
            }
            set
            {
                if (Equals(LedColors, value))
                {
                    return;
                }

                // Only keys that already have a button are updated; extra keys in value are
                // ignored, and keys missing from value keep their color.
                foreach (var item in value)
                {
                    if (CusColors.ContainsKey(item.Key))
                    {
                        // Colors are changed in place on the existing ColorButtonModel objects;
                        // CusColors itself is not replaced.
                        CusColors[item.Key].Color = Utils.Utils.CusColorToSystemColor(item.Value);
                    }
                }

                OnPropertyChanged();
            }
        }

        public Dictionary<int, CusColor> Real_LedColors
        {
            get
            {
                Dictionary<int, CusColor> result = new Dictionary<int, CusColor>();
                foreach (var item in CusColors)
                {
                    result.Add(item.Key, Utils.Utils.SystemColorToCusColor(item.Value.Color));
                }

                // Takes the same per-key colors as LedColors and then remaps them through
                // LedKeyMap to output indices.
                result = RgbsMapToRelativeRgbs(result);
                return result;
            }
        }

        public void ColorDefChanged(ColorDef colorDef)
        {
            // The custom color panel is shown only for ColorDef.CusColor.
            IsCusColorShow = colorDef == ColorDef.CusColor;
        }

        /// <summary>
        /// Empty hooks that subclasses override.
        /// </summary>
        public virtual void SetBarLedCountToDevice() { }

        public virtual void SetConfig(object o) { }
    }
}
