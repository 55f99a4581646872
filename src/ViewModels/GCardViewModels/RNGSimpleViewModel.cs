/*
 * Configures RNGViewModel's single lighting page: its LedKeyMap, the effects offered and 29
 * default colours.
 */
using nordeTia.DynamikLight.Models;
using Stylet;
using System;
using System.Collections.Generic;

namespace nordeTia.DynamikLight.ViewModels.GCardViewModels
{
    public class RNGSimpleViewModel : LightingPage_Base
    {
        /// <summary>
        /// Twenty-nine keys, each holding one value in reverse order: key k holds 28 minus k. So
        /// key 0 holds 28, key 14 holds 14 and key 28 holds 0, and every value from 0 to 28 appears
        /// exactly once.
        /// </summary>
        private Dictionary<int, List<int>> _ledKeyMap = new Dictionary<int, List<int>>() {
               { 0,new List<int>(){ 28} },
               { 1,new List<int>(){ 27} },
               { 2,new List<int>(){ 26} },
               { 3,new List<int>(){ 25} },
               { 4,new List<int>(){ 24} },
               { 5,new List<int>(){ 23} },
               { 6,new List<int>(){ 22} },
               { 7,new List<int>(){ 21} },
               { 8,new List<int>(){ 20} },

               { 9,new List<int>(){ 19} },
               { 10,new List<int>(){ 18} },
               { 11,new List<int>(){ 17 } },
               { 12,new List<int>(){ 16 } },
               { 13,new List<int>(){ 15 } },
               { 14,new List<int>(){ 14 } },
               { 15,new List<int>(){ 13} },
               { 16,new List<int>(){ 12} },
               { 17,new List<int>(){ 11} },
               { 18,new List<int>(){ 10} },
               { 19,new List<int>(){ 9} },
               { 20,new List<int>(){ 8} },
               { 21,new List<int>(){ 7} },
               { 22,new List<int>(){ 6} },

               { 23,new List<int>(){ 5} },
               { 24,new List<int>(){ 4} },
               { 25,new List<int>(){ 3} },
               { 26,new List<int>(){ 2} },
               { 27,new List<int>(){ 1} },
               { 28,new List<int>(){ 0 } }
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

        public RNGSimpleViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            // The same eight base effects as the Kudan back page and NSimpleViewModel, without
            // Kudan_Effect100.
            LightingEffects.Add(LightingEffect.Effect1);
            LightingEffects.Add(LightingEffect.Effect2);
            LightingEffects.Add(LightingEffect.Effect3);
            LightingEffects.Add(LightingEffect.Effect4);
            LightingEffects.Add(LightingEffect.Effect5);
            LightingEffects.Add(LightingEffect.Effect6);
            LightingEffects.Add(LightingEffect.Effect8);
            LightingEffects.Add(LightingEffect.Sleep);
            // Effect7 is added last, only when RazerStatus reports Success. An exception is
            // swallowed and leaves Effect7 out, so a failed status check does not stop the page
            // being built.
            try
            {
                var res = LightingServiceApi.RazerStatus();
                if (res.Code == ErrorCode.Success)
                {
                    LightingEffects.Add(LightingEffect.Effect7);
                }
            }
            catch (Exception) { }

            // Twenty-nine red entries, keys 0 to 28: one per map key and also one per value, since
            // each key holds a single value.
            for (int i = 0; i < 29; i++)
            {
                CusColors.Add(i, new ColorButtonModel()
                {
                    Color = System.Windows.Media.Colors.Red
                });
            }


        }
    }
}
