/*
 * Lighting page for the front zone of the two-zone graphics card, with twenty-two UI slots, each
 * mapped to one device LED and given a red custom-color entry. Its LED numbers start where the
 * back page's end, so the two maps never address the same LED.
 */
namespace nordeTia.DynamikLight.ViewModels.GCardViewModels
{
    using Stylet;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using nordeTia.DynamikLight.Models;
    using System.Dynamic;

    public class V_Front_SimpleViewModel : LightingPage_Base
    {
        protected override Dictionary<int, List<int>> LedKeyMap
        {
            get => ledKeyMap;
            set
            {
                if (Equals(ledKeyMap, value)) return;
                ledKeyMap = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Slot k maps to LED k + 32, for example slot 0 maps to 32 and slot 21 to 53. The back
        /// page covers LEDs 0–31, so each zone's LEDs stay separate.
        /// </summary>
        Dictionary<int, List<int>> ledKeyMap = new Dictionary<int, List<int>>
        {
            {0,new List<int>(){32 } },
            {1,new List<int>(){33 } },
            {2,new List<int>(){34 } },
            {3,new List<int>(){35 } },
            {4,new List<int>(){36 } },
            {5,new List<int>(){37 } },
            {6,new List<int>(){38 } },
            {7,new List<int>(){39 } },
            {8,new List<int>(){40 } },
            {9,new List<int>(){41 } },
            {10,new List<int>(){42 } },
            {11,new List<int>(){43} },
            {12,new List<int>(){44 } },
            {13,new List<int>(){45 } },
            {14,new List<int>(){46 } },
            {15,new List<int>(){47 } },
            {16,new List<int>(){48 } },
            {17,new List<int>(){49 } },
            {18,new List<int>(){50 } },
            {19,new List<int>(){51 } },
            {20,new List<int>(){52 } },
            {21,new List<int>(){53 } },
        };

        public V_Front_SimpleViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            LightingEffects.Add(LightingEffect.Effect1);
            LightingEffects.Add(LightingEffect.Effect2);
            LightingEffects.Add(LightingEffect.Effect3);
            LightingEffects.Add(LightingEffect.Effect4);
            LightingEffects.Add(LightingEffect.Effect5);
            LightingEffects.Add(LightingEffect.Effect6);
            LightingEffects.Add(LightingEffect.Effect8);
            LightingEffects.Add(LightingEffect.Sleep);
            // Effect7 goes after Sleep only when RazerStatus reports Success. Any exception from
            // the check is caught and ignored.
            try
            {
                if (LightingServiceApi.RazerStatus().Code == ErrorCode.Success)
                {
                    LightingEffects.Add(LightingEffect.Effect7);
                }
            }
            catch (Exception ex)
            {

            }
            // Creates twenty-two entries with keys 0–21, one for each LedKeyMap slot.
            for (int i = 0; i < 22; i++)
            {
                CusColors.Add(i, new ColorButtonModel() { Color = System.Windows.Media.Colors.Red });
            }
        }
    }
}
