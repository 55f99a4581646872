/*
 * Lighting page for the back side used by VViewModel, with sixteen colour slots tied through a
 * fixed map to positions 0 to 31. The constructor fills the shared effect list and creates the
 * slots. It adds the seventh effect only when the service status call reports Success. The
 * LedKeyMap override exposes the map to the base page.
 */
using Stylet;
using System;
using System.Collections.Generic;
using nordeTia.DynamikLight.Models;

namespace nordeTia.DynamikLight.ViewModels
{
    public class V_Back_SimpleViewModel : LightingPage_Base
    {
        /// <summary>
        /// Keys 0 to 15 cover positions 0 to 31 in ascending runs with no gaps. Keys 0 to 8 and 10
        /// to 14 take two positions each, key 9 takes three (18, 19 and 20) and key 15 takes only
        /// 31. The front page's map starts at 32, so the two maps do not overlap.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> ledKeyMap = new System.Collections.Generic.Dictionary<int, List<int>>()
        {
            {0, new System.Collections.Generic.List<int>(){0,1 } },

            {1, new System.Collections.Generic.List<int>(){ 2,3} },
			
            {2, new System.Collections.Generic.List<int>(){4,5} },
			
            {3, new System.Collections.Generic.List<int>(){6,7 } },
			
            {4, new System.Collections.Generic.List<int>(){8,9 } },
			
            {5, new System.Collections.Generic.List<int>(){10,11 } },
			
            {6, new System.Collections.Generic.List<int>(){12,13 } },

            {7, new System.Collections.Generic.List<int>(){14,15 } },
			
            {8, new System.Collections.Generic.List<int>(){16,17} },
			
            {9, new System.Collections.Generic.List<int>(){18,19,20 } },
			
            {10, new System.Collections.Generic.List<int>(){21,22 } },
			
            {11, new System.Collections.Generic.List<int>(){23,24 } },

            {12, new System.Collections.Generic.List<int>(){25,26 } },

            {13, new System.Collections.Generic.List<int>(){27,28 } },

            {14, new System.Collections.Generic.List<int>(){29,30 } },

            {15, new System.Collections.Generic.List<int>(){31 } },
        };
        /// <summary>
        /// Replacing the map raises a change notice only when a different dictionary instance is
        /// assigned.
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

        public V_Back_SimpleViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            // Effects 1 to 6 are always added first, in this order.
            LightingEffects.Add(LightingEffect.Effect1);
            LightingEffects.Add(LightingEffect.Effect2);
            LightingEffects.Add(LightingEffect.Effect3);
            LightingEffects.Add(LightingEffect.Effect4);
            LightingEffects.Add(LightingEffect.Effect5);
            LightingEffects.Add(LightingEffect.Effect6);
            // Effect7 appears only when the service status is Success. A thrown exception is
            // swallowed, so the page keeps the six basic effects.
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

            // Creates sixteen slots, keys 0 to 15, each starting red, one per key in ledKeyMap.
            for (int i = 0; i < 16; i++)
            {
                CusColors.Add(i, new ColorButtonModel() { Color = System.Windows.Media.Colors.Red });
            }

        }
    }
}
