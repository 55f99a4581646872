/*
 * Lighting page for one device with eleven colour slots, each tied through a fixed key-to-index
 * map to one or more numbered positions. It also shows a front image chosen from the device name.
 * Setting DeviceName looks up a WPF resource and pushes it into DeviceImage, so both properties
 * raise change notices for the bound view. The constructor fills the shared effect list and the
 * colour slots that the base page works with, and the LedKeyMap override hands this device's map
 * to that base.
 */
using Stylet;
using System;
using System.Collections.Generic;
using System.Linq;
using nordeTia.DynamikLight.Models;

namespace nordeTia.DynamikLight.ViewModels
{
    public class NSimpleViewModel: LightingPage_Base
    {
        /// <summary>
        /// Loaded when the field is initialised, so constructing the page needs a running WPF
        /// Application whose resources contain this key, and the cast expects a BitmapImage there.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage deviceImage = (System.Windows.Media.Imaging.BitmapImage)System.Windows.Application.Current.FindResource("gcard_2080_n_front");
        public System.Windows.Media.Imaging.BitmapImage DeviceImage {
            get { return deviceImage; }

            set
            {
                // Assigning the same or an equal image returns early, so the view is not told
                // about a change that did not happen.
                if (Equals(deviceImage, value))
                    return;

                deviceImage = value;
                // Raised after the field is set, so a listener reading DeviceImage sees the new
                // image.
                this.OnPropertyChanged(nameof(DeviceImage));
            }
        }
        private string deviceName;

        public string DeviceName
        {
            get { return deviceName; }
            set
            {
                // The comparison is ordinal, so a name that differs only in letter case still
                // counts as a change and reselects the image.
                if (string.Equals(deviceName,value, StringComparison.Ordinal))
                    return;
                deviceName = value;
                this.OnPropertyChanged(nameof(DeviceName));

                // This default key is used when the name is null or empty, or when it matches none
                // of the patterns below.
                string key = "gcard_2080ti_n_front";
                if (!string.IsNullOrEmpty(deviceName))
                {
                    // The Ti test comes first because a Ti name also contains "2080". For example,
                    // "RTX 2080 Ti" picks the Ti image, "RTX 2080 Super" the 2080 image and "RTX
                    // 2070" the 2070 image. Contains is case-sensitive, so a lower-case "ti" does
                    // not count.
                    if (deviceName.Contains("2080") && deviceName.Contains("Ti"))
                        key = "gcard_2080ti_n_front";
                    else if (deviceName.Contains("2080"))
                        key = "gcard_2080_n_front";
                    else if (deviceName.Contains("2070"))
                        key = "gcard_2070_n_front";
                }
                // The result is assigned through the property rather than the field, so the
                // DeviceImage notice fires only when the image actually differs.
                var img = System.Windows.Application.Current.FindResource(key);
                if (img != null)
                    this.DeviceImage = (System.Windows.Media.Imaging.BitmapImage)img;
            }
        }


        /// <summary>
        /// Keys 0 to 10 match the eleven CusColors slots created in the constructor. Together the
        /// lists hold each number from 0 to 19 exactly once: keys 1 and 9 cover one position each
        /// and every other key covers two.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> ledKeyMap = new System.Collections.Generic.Dictionary<int, List<int>>()
        {
            {0, new System.Collections.Generic.List<int>(){16,17 } },

            {1, new System.Collections.Generic.List<int>(){ 15} },
			
            {2, new System.Collections.Generic.List<int>(){13,14 } },
			
            {3, new System.Collections.Generic.List<int>(){18,19 } },
			
            {4, new System.Collections.Generic.List<int>(){9,10 } },
			
            {5, new System.Collections.Generic.List<int>(){11,12 } },
			
            {6, new System.Collections.Generic.List<int>(){0,1 } },
			
            {7, new System.Collections.Generic.List<int>(){2,3 } },
			
            {8, new System.Collections.Generic.List<int>(){4,5  } },
			
            {9, new System.Collections.Generic.List<int>(){6 } },
			
            {10, new System.Collections.Generic.List<int>(){7,8 } },
        };

        /// <summary>
        /// Overrides the base page's map so the base uses this device's layout. Replacing it raises
        /// a change notice only when a different dictionary instance is assigned.
        /// </summary>
        protected override System.Collections.Generic.Dictionary<int, List<int>> LedKeyMap
        {

            get { return ledKeyMap; }
            set
            {
                if (Equals(ledKeyMap, value))
                    return;
                ledKeyMap = value;
                this.OnPropertyChanged(nameof(LedKeyMap));
            }
        }

        public NSimpleViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            // Effects 1 to 6 are added unconditionally and in this order, ahead of the optional
            // seventh.
            LightingEffects.Add(LightingEffect.Effect1);
            LightingEffects.Add(LightingEffect.Effect2);
            LightingEffects.Add(LightingEffect.Effect3);
            LightingEffects.Add(LightingEffect.Effect4);
            LightingEffects.Add(LightingEffect.Effect5);
            LightingEffects.Add(LightingEffect.Effect6);
            // Effect7 is offered only when the service reports Success. Any exception is swallowed
            // so the page still builds with the six basic effects.
            try
            {
                var razerStatus = LightingServiceApi.RazerStatus();
                if (razerStatus.Code == ErrorCode.Success)
                {
                    LightingEffects.Add(LightingEffect.Effect7);
                }
            }
            catch (Exception)
            {
            }

            // Creates one slot per map key, 0 to 10, each starting red. The count matches the
            // eleven keys in ledKeyMap.
            for (int i = 0; i < 11; i++)
            {
                CusColors.Add(i, new ColorButtonModel() { Color = System.Windows.Media.Colors.Red });
            }

        }
    }
}
