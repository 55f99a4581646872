/*
 * Lighting page for the front side used by VViewModel, with 22 colour slots each tied to one
 * position through a fixed map. The constructor fills the shared effect list and creates the
 * slots. It adds the seventh effect only when the service status call reports Success. The
 * LedKeyMap override exposes the map to the base page.
 */
using Stylet;
using System;
using System.Collections.Generic;
using nordeTia.DynamikLight.Models;

namespace nordeTia.DynamikLight.ViewModels
{
    public class V_Front_SimpleViewModel: LightingPage_Base
    {
        /// <summary>
        /// Each key k maps to the single position k plus 32, so key 0 gives 32 and key 21 gives 53.
        /// Positions 0 to 31 belong to the back page, so front and back together span 0 to 53
        /// without overlap.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> ledKeyMap = new System.Collections.Generic.Dictionary<int, List<int>>()
        {
            {0, new System.Collections.Generic.List<int>(){32 } },

            {1, new System.Collections.Generic.List<int>(){ 33} },
			
            {2, new System.Collections.Generic.List<int>(){34 } },
			
            {3, new System.Collections.Generic.List<int>(){35 } },
			
            {4, new System.Collections.Generic.List<int>(){36 } },
			
            {5, new System.Collections.Generic.List<int>(){37 } },
			
            {6, new System.Collections.Generic.List<int>(){38 } },

            {7, new System.Collections.Generic.List<int>(){39 } },
			
            {8, new System.Collections.Generic.List<int>(){40} },
			
            {9, new System.Collections.Generic.List<int>(){41 } },
			
            {10, new System.Collections.Generic.List<int>(){42 } },
			
            {11, new System.Collections.Generic.List<int>(){43 } },

            {12, new System.Collections.Generic.List<int>(){44 } },

            {13, new System.Collections.Generic.List<int>(){45 } },

            {14, new System.Collections.Generic.List<int>(){46 } },

            {15, new System.Collections.Generic.List<int>(){47 } },

            {16, new System.Collections.Generic.List<int>(){48 } },

            {17, new System.Collections.Generic.List<int>(){49 } },

            {18, new System.Collections.Generic.List<int>(){50 } },

            {19, new System.Collections.Generic.List<int>(){51 } },

            {20, new System.Collections.Generic.List<int>(){52 } },

            {21, new System.Collections.Generic.List<int>(){53 } }
        };

        /// <summary>
        /// Assigning the same dictionary instance is ignored. A different one replaces the map and
        /// raises a change notice.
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

        public V_Front_SimpleViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            // Effects 1 to 6 are always added first and in this order.
            LightingEffects.Add(LightingEffect.Effect1);
            LightingEffects.Add(LightingEffect.Effect2);
            LightingEffects.Add(LightingEffect.Effect3);
            LightingEffects.Add(LightingEffect.Effect4);
            LightingEffects.Add(LightingEffect.Effect5);
            LightingEffects.Add(LightingEffect.Effect6);
            // Effect7 is added only when the service reports Success. Exceptions are swallowed,
            // leaving the six basic effects available.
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

            // Creates twenty-two slots, keys 0 to 21, each starting red, matching the keys in
            // ledKeyMap.
            for (int i = 0; i < 22; i++)
            {
                CusColors.Add(i, new ColorButtonModel() { Color = System.Windows.Media.Colors.Red });
            }

        }
    }
}
