/*
 * Drives the lighting page for a DRAM module whose number of lit LEDs is given at construction.
 * The constructor fills the effect list, creates ten custom-color entries that start hidden, and
 * then reveals the first ledCount of them. Later writes to LedCount can reveal more entries.
 * LedKeyMap pairs each of the ten UI slots with the LED of the same index. The effect, color and
 * parameter members used here come from LightingPage_Base.
 */
namespace nordeTia.DynamikLight.ViewModels.DRAMViewModels
{
    using nordeTia.DynamikLight.Models;
    using Stylet;
    using System;
    using System.Collections.Generic;
    using System.Dynamic;

    public class DRAMSimpleViewModel : LightingPage_Base
    {
        uint ledCount1;
        /// <summary>
        /// A private backing property whose setter raises notifications for both LedCount and
        /// itself, so bindings on either name refresh.
        /// </summary>
        uint ledCount
        {
            get => ledCount1; set
            {
                if (ledCount1 == value) return;
                ledCount1 = value;
                OnPropertyChanged(nameof(LedCount));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A larger count, for example going from 3 to 6, marks entries 0 through 5 as shown. The
        /// loop only ever sets IsShow to true.
        /// </summary>
        public uint LedCount
        {
            get => ledCount; set
            {
                if (LedCount == value) return;
                ledCount = value;
                for (int i = 0; i < LedCount; i++)
                {
                    CusColors[i].IsShow = true;
                }
                OnPropertyChanged();
            }
        }

        LightingDeviceInfo lightingDeviceInfo;
        public LightingDeviceInfo LightingDeviceInfo
        {
            get => lightingDeviceInfo;
            set
            {
                if (EqualityComparer<LightingDeviceInfo>.Default.Equals(lightingDeviceInfo, value)) return;
                lightingDeviceInfo = value;
                OnPropertyChanged();
            }
        }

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
        /// An identity map over ten slots, in which each key covers the single LED of the same
        /// number, for example key 3 maps to LED 3.
        /// </summary>
        Dictionary<int, List<int>> ledKeyMap = new Dictionary<int, List<int>>()
        {
            { 0,new List<int>(){ 0 } },
             { 1,new List<int>(){ 1 } },
            { 2,new List<int>(){ 2 } },
            { 3,new List<int>(){ 3 } },
            { 4,new List<int>(){ 4 } },
            { 5,new List<int>(){ 5 } },
             { 6,new List<int>(){ 6 } },
            { 7,new List<int>(){ 7 } },
            { 8,new List<int>(){ 8 } },
            { 9,new List<int>(){ 9 } },
        };
        public DRAMSimpleViewModel(uint ledCount, IEventAggregator eventAggregator) : base(eventAggregator)
        {
            // Writes through the private property, so change notifications already fire during
            // construction.
            this.ledCount = ledCount;
            LightingEffects.Add(LightingEffect.Effect1);
            LightingEffects.Add(LightingEffect.Effect2);
            LightingEffects.Add(LightingEffect.Effect3);
            LightingEffects.Add(LightingEffect.Effect4);
            LightingEffects.Add(LightingEffect.Effect5);
            LightingEffects.Add(LightingEffect.Effect6);
            LightingEffects.Add(LightingEffect.Effect8);
            LightingEffects.Add(LightingEffect.Sleep);
            // Effect7 is offered only when RazerStatus reports Success. If the query throws, the
            // exception is swallowed and the list keeps the eight effects added above.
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
            // Creates ten hidden red entries with keys 0–9, one per LedKeyMap slot. The next loop
            // reveals the first ledCount of them, so with ledCount 4, entries 0–3 show and entries
            // 4–9 stay hidden.
            for (int i = 0; i < 10; i++)
            {
                CusColors.Add(i, new ColorButtonModel() { Color = System.Windows.Media.Colors.Red, IsShow = false });
            }
            for (int i = 0; i < ledCount; i++)
            {
                CusColors[i].IsShow = true;
            }
        }
    }
}
