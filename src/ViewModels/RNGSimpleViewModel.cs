/*
 * Lighting page for a strip of 29 positions, with one colour slot per position and a key-to-index
 * map that runs in reverse. The constructor fills the shared effect list and creates the 29 colour
 * slots. It adds a seventh effect only when the service status call reports Success. The LedKeyMap
 * override exposes the reversed map to the base page.
 */
using Stylet;
using System;
using System.Collections.Generic;
using nordeTia.DynamikLight.Models;

namespace nordeTia.DynamikLight.ViewModels
{
    public class RNGSimpleViewModel : LightingPage_Base
    {

        /// <summary>
        /// Each key k maps to the single position 28 minus k, so slot order is the reverse of
        /// position order: key 0 gives 28, key 10 gives 18 and key 28 gives 0. Keys 0 to 28 match
        /// the CusColors slots created in the constructor.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<int>> ledKeyMap = new System.Collections.Generic.Dictionary<int, List<int>>()
        {
            {0, new System.Collections.Generic.List<int>(){28 } },

            {1, new System.Collections.Generic.List<int>(){ 27} },
			
            {2, new System.Collections.Generic.List<int>(){26 } },
			
            {3, new System.Collections.Generic.List<int>(){25 } },
			
            {4, new System.Collections.Generic.List<int>(){24 } },
			
            {5, new System.Collections.Generic.List<int>(){23 } },
			
            {6, new System.Collections.Generic.List<int>(){22 } },
			
            {7, new System.Collections.Generic.List<int>(){21 } },
			
            {8, new System.Collections.Generic.List<int>(){20  } },
			
            {9, new System.Collections.Generic.List<int>(){19 } },
			
            {10, new System.Collections.Generic.List<int>(){18 } },

            {11, new System.Collections.Generic.List<int>(){17 } },

            {12, new System.Collections.Generic.List<int>(){16 } },

            {13, new System.Collections.Generic.List<int>(){15 } },

            {14, new System.Collections.Generic.List<int>(){14 } },

            {15, new System.Collections.Generic.List<int>(){13 } },

            {16, new System.Collections.Generic.List<int>(){12 } },

            {17, new System.Collections.Generic.List<int>(){11 } },

            {18, new System.Collections.Generic.List<int>(){10 } },

            {19, new System.Collections.Generic.List<int>(){9 } },

            {20, new System.Collections.Generic.List<int>(){8  } },

            {21, new System.Collections.Generic.List<int>(){7 } },

            {22, new System.Collections.Generic.List<int>(){6 } },

            {23, new System.Collections.Generic.List<int>(){5 } },

            {24, new System.Collections.Generic.List<int>(){4 } },

            {25, new System.Collections.Generic.List<int>(){3 } },

            {26, new System.Collections.Generic.List<int>(){2 } },

            {27, new System.Collections.Generic.List<int>(){1 } },

            {28, new System.Collections.Generic.List<int>(){0  } }
        };
        /// <summary>
        /// Overriding lets the base page use this reversed layout. Assigning a different dictionary
        /// replaces the map and raises a change notice; assigning the same instance is ignored.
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

        public RNGSimpleViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            // Effects 1 to 6 always come first, in this order.
            LightingEffects.Add(LightingEffect.Effect1);
            LightingEffects.Add(LightingEffect.Effect2);
            LightingEffects.Add(LightingEffect.Effect3);
            LightingEffects.Add(LightingEffect.Effect4);
            LightingEffects.Add(LightingEffect.Effect5);
            LightingEffects.Add(LightingEffect.Effect6);
            // Effect7 is added only when the service status is Success. An exception here is
            // swallowed, so only the six basic effects remain and construction continues.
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

            // Creates twenty-nine slots, keys 0 to 28, each starting red, one for every key in
            // ledKeyMap.
            for (int i = 0; i < 29; i++)
            {
                CusColors.Add(i, new ColorButtonModel() { Color = System.Windows.Media.Colors.Red });
            }

        }
    }
}
