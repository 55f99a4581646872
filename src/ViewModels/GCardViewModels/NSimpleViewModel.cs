/*
 * Front lighting page for a graphics card that also picks a device picture from the card's name.
 * Setting DeviceName matches the name against model numbers and replaces DeviceImage with the
 * matching application resource. Until then, DeviceImage holds the "gcard_2080_n_front" resource
 * loaded at construction. The rest of the class sets up the page's LedKeyMap, the effects offered
 * and eleven default colours.
 */
using nordeTia.DynamikLight.Models;
using Stylet;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace nordeTia.DynamikLight.ViewModels.GCardViewModels
{
    public class NSimpleViewModel : LightingPage_Base
    {
        /// <summary>
        /// Resolved when the object is built, so Application.Current and this resource must already
        /// be available at that point.
        /// </summary>
        private BitmapImage _deviceImage = (BitmapImage)Application.Current.FindResource("gcard_2080_n_front");
        public BitmapImage DeviceImage
        {
            get { return _deviceImage; }
            set
            {
                if (Equals(_deviceImage, value))
                {
                    return;
                }
                _deviceImage = value;
                OnPropertyChanged();
            }
        }

        private string deviceName;
        public string DeviceName
        {
            get
            {
                return deviceName;
            }
            set
            {
                // An unchanged name returns before the image lookup, so the picture is only
                // resolved again on a real change.
                if (string.Equals(deviceName, value, StringComparison.Ordinal))
                {
                    return;
                }
                deviceName = value;
                OnPropertyChanged();

                // Fallback for a null, empty or unmatched name. Note that it differs from the
                // field's initial picture.
                var resourceName = "gcard_2080ti_n_front";
                if (!string.IsNullOrEmpty(deviceName))
                {
                    // Order matters: the Ti test comes before the plain 2080 test, and the super
                    // test before the plain 2070 test, or those names would fall into the broader
                    // branch. Only "super" is matched case-insensitively; "Ti" must appear in
                    // exactly that case. Example: "RTX 2070 SUPER" contains "super" once lowered
                    // and gets the 2080 picture, while "RTX 2060" matches nothing and keeps the
                    // fallback.
                    if (deviceName.Contains("2080") && deviceName.Contains("Ti"))
                    {
                        resourceName = "gcard_2080ti_n_front";
                    }
                    else if (deviceName.Contains("2080"))
                    {
                        resourceName = "gcard_2080_n_front";
                    }
                    else if (deviceName.Contains("2070") && deviceName.ToLower().Contains("super"))
                    {
                        resourceName = "gcard_2080_n_front";
                    }
                    else if (deviceName.Contains("2070"))
                    {
                        resourceName = "gcard_2070_n_front";
                    }
                }

                var source = Application.Current.FindResource(resourceName);
                if (source != null)
                {
                    DeviceImage = (BitmapImage)source;
                }
            }
        }

        /// <summary>
        /// Eleven keys, 0 to 10, covering each value from 0 to 19 exactly once. Keys 1 and 9 hold
        /// single values and the rest hold pairs.
        /// </summary>
        private Dictionary<int, List<int>> _ledKeyMap = new Dictionary<int, List<int>>() {
                                       { 0,new List<int>(){16,17} },
                                       { 1,new List<int>(){15} },
                                       { 2,new List<int>(){13,14} },
                                       { 3,new List<int>(){  18,19} },
                                       { 4,new List<int>(){ 9,10} },
                                       { 5,new List<int>(){ 11,12} },
                                       { 6,new List<int>(){ 0,1} },
                                       { 7,new List<int>(){  2,3} },
                                       { 8,new List<int>(){  4,5} },
                                       { 9,new List<int>(){ 6} },
                                       { 10,new List<int>(){ 7,8} }
            };
        protected override Dictionary<int, List<int>> LedKeyMap
        {
            get
            {
                return _ledKeyMap;
            }
            set
            {
                if (Equals(_ledKeyMap, value))
                {
                    return;
                }
                _ledKeyMap = value;
                OnPropertyChanged();
            }
        }

        public NSimpleViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            LightingEffects.Add(LightingEffect.Effect1);
            LightingEffects.Add(LightingEffect.Effect2);
            LightingEffects.Add(LightingEffect.Effect3);
            LightingEffects.Add(LightingEffect.Effect4);
            LightingEffects.Add(LightingEffect.Effect5);
            LightingEffects.Add(LightingEffect.Effect6);
            LightingEffects.Add(LightingEffect.Effect8);
            LightingEffects.Add(LightingEffect.Sleep);
            // Effect7 is added last, only when RazerStatus reports Success; an exception just
            // leaves it out.
            try
            {
                var res = LightingServiceApi.RazerStatus();
                if (res.Code == ErrorCode.Success)
                {
                    LightingEffects.Add(LightingEffect.Effect7);
                }
            }
            catch (Exception) { }

            // Eleven red entries, keys 0 to 10, one per map key, although the map holds 20 values.
            for (int i = 0; i < 11; i++)
            {
                CusColors.Add(i, new ColorButtonModel()
                {
                    Color = System.Windows.Media.Colors.Red
                });
            }


        }
    }
}
