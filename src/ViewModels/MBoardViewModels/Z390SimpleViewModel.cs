/*
 * A lighting page with 51 colour slots. Slots 0–20 are always shown, and slots 21–50 form a bar
 * whose visible length follows BarLEDCount, up to 30. LedKeyMap overrides the base map from each
 * slot index to the LED numbers that slot drives. The constructor lists the offered effects and
 * adds one more under a status check. It then creates all 51 slots in red and sets the bar to 20
 * LEDs.
 */
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Utils;
using Stylet;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace nordeTia.DynamikLight.ViewModels.MBoardViewModels
{
    public class Z390SimpleViewModel : LightingPage_Base
    {
        /// <summary>
        /// Public backing field. Writing it directly skips the slot visibility update that the
        /// setter does.
        /// </summary>
        public uint barLEDCount;

        public uint BarLEDCount
        {
            get { return barLEDCount; }
            set
            {
                // The equality check runs before the cap. Asking for 45 stores 30, and asking for
                // 45 again runs the update once more, because 30 differs from 45.
                if (barLEDCount == value)
                {
                    return;
                }
                barLEDCount = value;
                if (barLEDCount > 30)
                {
                    barLEDCount = 30;
                }
                var firstIndex = 21;
                // Hides all 30 bar slots, 21 to 50, then shows the first barLEDCount of them. With
                // 20, slots 21–40 show and 41–50 stay hidden. These lookups need slots 21–50 to
                // exist already.
                for (int i = 0; i < 30; i++)
                {
                    CusColors[firstIndex + i].IsShow = false;
                }
                for (int i = 0; i < barLEDCount; i++)
                {
                    CusColors[firstIndex + i].IsShow = true;
                }
                NotifyOfPropertyChange("BarLEDCount");
            }
        }

        /// <summary>
        /// 灯带编号不一样，所以重写
        /// </summary>
        protected override Dictionary<int, List<int>> LedKeyMap
        {
            get { return ledKeyMap; }
            set
            {
                if (object.Equals(ledKeyMap, value))
                {
                    return;
                }
                ledKeyMap = value;
                this.OnPropertyChanged("LedKeyMap");
            }
        }

        /// <summary>
        /// Slots 0–19 each drive two LEDs and slot 20 drives LED 0, together covering LEDs 0–40.
        /// Bar slots 21–50 map one to one onto LEDs 41–70, each LED number being the slot plus 20;
        /// slot 35 drives LED 55.
        /// </summary>
        private Dictionary<int, List<int>> ledKeyMap = new Dictionary<int, List<int>>
        {
            {0,new List<int>{33,34}},
            {1,new List<int>{35,36}},
            {2,new List<int>{37,38}},
            {3,new List<int>{39,40}},
            {4,new List<int>{31,32}},
            {5,new List<int>{29,30}},
            {6,new List<int>{27,28}},
            {7,new List<int>{25,26}},
            {8,new List<int>{23,24}},
            {9,new List<int>{19,20}},
            {10,new List<int>{21,22}},
            {11,new List<int>{13,14}},
            {12,new List<int>{15,16}},
            {13,new List<int>{17,18}},
            {14,new List<int>{11,12}},
            {15,new List<int>{9,10}},
            {16,new List<int>{7,8}},
            {17,new List<int>{5,6}},
            {18,new List<int>{3,4}},
            {19,new List<int>{1,2}},
            {20,new List<int>{0}},

            {21,new List<int>{41}},
            {22,new List<int>{42}},
            {23,new List<int>{43}},
            {24,new List<int>{44}},
            {25,new List<int>{45}},
            {26,new List<int>{46}},
            {27,new List<int>{47}},
            {28,new List<int>{48}},
            {29,new List<int>{49}},
            {30,new List<int>{50}},
            {31,new List<int>{51}},
            {32,new List<int>{52}},
            {33,new List<int>{53}},
            {34,new List<int>{54}},
            {35,new List<int>{55}},
            {36,new List<int>{56}},
            {37,new List<int>{57}},
            {38,new List<int>{58}},
            {39,new List<int>{59}},
            {40,new List<int>{60}},
            {41,new List<int>{61}},
            {42,new List<int>{62}},
            {43,new List<int>{63}},
            {44,new List<int>{64}},
            {45,new List<int>{65}},
            {46,new List<int>{66}},
            {47,new List<int>{67}},
            {48,new List<int>{68}},
            {49,new List<int>{69}},
            {50,new List<int>{70}},
        };

        public Z390SimpleViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            LightingEffects.Add(LightingEffect.Effect1);
            LightingEffects.Add(LightingEffect.Effect2);
            LightingEffects.Add(LightingEffect.Effect3);
            LightingEffects.Add(LightingEffect.Effect4);
            LightingEffects.Add(LightingEffect.Effect5);
            LightingEffects.Add(LightingEffect.Effect6);
            LightingEffects.Add(LightingEffect.Effect8);
            LightingEffects.Add(LightingEffect.Sleep);

            // Effect7 is offered only when RazerStatus returns Success. Any exception leaves it
            // out.
            try
            {
                var code = LightingServiceApi.RazerStatus().Code;
                if (code == ErrorCode.Success)
                {
                    LightingEffects.Add(LightingEffect.Effect7);
                }
            }
            catch (Exception ex)
            {

            }
            // Creates 51 slots, keys 0–50, matching every key in ledKeyMap.
            for (int i = 0; i < 51; i++)
            {
                CusColors.Add(i, new ColorButtonModel { Color = Colors.Red });
            }

            // Set only after the slots exist, because the setter indexes slots 21–50.
            BarLEDCount = 20;
        }
    }
}
