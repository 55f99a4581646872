/*
 * Keeps one color per graphics-card lighting device and tracks which device and color the UI is
 * editing. The constructor keeps only graphics-card devices, gives each an opaque red entry in
 * DeviceInfoColors, and selects the first. ColorChanged and ColorDefChanged write CurrentColor
 * into the selected device's entry. SetColors and CurrentDeviceInfoChanged work the other way,
 * loading the selected device's stored color into CurrentColor. The CurrentDeviceInfo setter does
 * not reload the color itself, so CurrentDeviceInfoChanged has to be called after the selection
 * changes.
 */
using nordeTia.DynamikLight.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace nordeTia.DynamikLight.ViewModels.AtmosSyncViewModels
{
    public class GCard_LEDViewModel : Stylet.Screen
    {
        /// <summary>
        /// True only while the chosen color mode is ColorDef.CusColor; ColorDefChanged sets it.
        /// </summary>
        private bool isShowColor;
        private Color currentColor = Colors.Red;
        /// <summary>
        /// Per-device color table keyed by the LightingDeviceInfo instances from DeviceInfos; after
        /// construction it has one entry per device in that list.
        /// </summary>
        Dictionary<LightingDeviceInfo, Color> deviceInfoColors = new Dictionary<LightingDeviceInfo, Color>();
        private List<LightingDeviceInfo> deviceInfos = new List<LightingDeviceInfo>();
        private LightingDeviceInfo currentDeviceInfo;
        public bool IsShowColor
        {
            get
            {
                return isShowColor;
            }

            private set
            {
                if (isShowColor == value)
                {
                    return;
                }

                isShowColor = value;
                OnPropertyChanged();
            }
        }
        public Color CurrentColor
        {
            get
            {
                return currentColor;
            }
            set
            {
                if (Color.Equals(currentColor, value))
                {
                    return;
                }

                currentColor = value;
                OnPropertyChanged();
            }
        }
        public Dictionary<LightingDeviceInfo, Color> DeviceInfoColors
        {
            get
            {
                return deviceInfoColors;
            }

            private set
            {
                if (Equals(deviceInfoColors, value))
                {
                    return;
                }

                deviceInfoColors = value;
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
        public LightingDeviceInfo CurrentDeviceInfo
        {
            get
            {
                return currentDeviceInfo;
            }
            set
            {
                if (EqualityComparer<LightingDeviceInfo>.Default.Equals(currentDeviceInfo, value))
                {
                    return;
                }

                currentDeviceInfo = value;
                OnPropertyChanged();
            }
        }
        public GCard_LEDViewModel(List<LightingDeviceInfo> deviceInfos)
        {
            // Appends to the existing list instead of replacing it, so the caller's list is
            // filtered but not held.
            DeviceInfos.AddRange(deviceInfos.Where(x => x.DeviceType == LightingDeviceType.GraphicsCard));
            foreach (var item in DeviceInfos)
            {
                // R = 255 and A = 255 with G and B left at 0 gives opaque red, the same as the
                // default of currentColor.
                DeviceInfoColors.Add(item, new Color() { R = 255, A = 255 });
            }

            // With no graphics cards, CurrentDeviceInfo stays null.
            if (DeviceInfos.Count > 0)
            {
                CurrentDeviceInfo = DeviceInfos.First();
            }
        }

        public void ColorChanged(ColorEventArgs colorEvent)
        {
            CurrentColor = colorEvent.Color;
            // Only the selected device's entry changes; the other devices keep their colors.
            if (DeviceInfoColors.ContainsKey(CurrentDeviceInfo))
            {
                DeviceInfoColors[CurrentDeviceInfo] = CurrentColor;
            }
        }

        public void ColorDefChanged(ColorDef colorDef)
        {
            // Switching mode still stores CurrentColor for the selected device, so its entry holds
            // the last color shown even if it was never edited.
            IsShowColor = colorDef == ColorDef.CusColor;

            if (DeviceInfoColors.ContainsKey(CurrentDeviceInfo))
            {
                DeviceInfoColors[CurrentDeviceInfo] = CurrentColor;
            }
        }

        /// <summary>
        /// Each outer key is a device Id, and only the first entry the inner dictionary enumerates
        /// is used, converted by Utils.CusColorToSystemColor. Unknown Ids and null or empty inner
        /// dictionaries leave colors unchanged. Example: {"gpu1": {0: c, 1: d}} sets gpu1 to c.
        /// </summary>
        public void SetColors(Dictionary<string, Dictionary<int, CusColor>> colors)
        {
            foreach (var item in colors)
            {
                foreach (var deviceInfo in DeviceInfoColors)
                {
                    if (item.Key == deviceInfo.Key.Id && item.Value != null && item.Value.Count > 0)
                    {
                        DeviceInfoColors[deviceInfo.Key] = Utils.Utils.CusColorToSystemColor(item.Value.First().Value);
                        // Stops after the first device whose Id matches this key.
                        break;
                    }
                }
            }

            // Refreshes CurrentColor so the editor shows the loaded color of the selected device.
            if (DeviceInfoColors.ContainsKey(CurrentDeviceInfo))
            {
                CurrentColor = DeviceInfoColors[CurrentDeviceInfo];
            }
        }

        /// <summary>
        /// Leaves CurrentColor as it is when the selected device has no entry.
        /// </summary>
        public void CurrentDeviceInfoChanged()
        {
            if (DeviceInfoColors.ContainsKey(CurrentDeviceInfo))
            {
                CurrentColor = DeviceInfoColors[CurrentDeviceInfo];
            }
        }
    }
}
