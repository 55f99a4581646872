/*
 * Configures KudanViewModel's front lighting page, which is shown by default. It sets the page's
 * LedKeyMap, 23 default colours and the effects offered, including Kudan_Effect100, which only
 * this page lists.
 */
using nordeTia.DynamikLight.Models;
using Stylet;
using System;
using System.Collections.Generic;

namespace nordeTia.DynamikLight.ViewModels.GCardViewModels
{
    public class Kudan_Front_SimpleViewModel : LightingPage_Base
    {
        /// <summary>
        /// Fourteen keys, 0 to 13, covering each value from 0 to 22 exactly once. Keys 0 to 3 and 9
        /// to 13 hold pairs, while keys 4 to 8 hold single values in descending order: key 4 holds
        /// 6 and key 8 holds 2.
        /// </summary>
        private Dictionary<int, List<int>> _ledKeyMap = new Dictionary<int, List<int>>() {
               { 0,new List<int>(){ 11,12 } },
               { 1,new List<int>(){ 9,10} },
               { 2,new List<int>(){ 7,8} },
               { 3,new List<int>(){ 0,1} },
               { 4,new List<int>(){ 6} },
               { 5,new List<int>(){ 5} },
               { 6,new List<int>(){ 4} },
               { 7,new List<int>(){ 3} },
               { 8,new List<int>(){ 2} },

               { 9,new List<int>(){ 13,14} },
               { 10,new List<int>(){ 15,16} },
               { 11,new List<int>(){ 17,18} },
               { 12,new List<int>(){ 19,20} },
               { 13,new List<int>(){21,22} }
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

        public Kudan_Front_SimpleViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            LightingEffects.Add(LightingEffect.Effect1);
            LightingEffects.Add(LightingEffect.Effect2);
            LightingEffects.Add(LightingEffect.Effect3);
            LightingEffects.Add(LightingEffect.Effect4);
            LightingEffects.Add(LightingEffect.Effect5);
            LightingEffects.Add(LightingEffect.Effect6);
            LightingEffects.Add(LightingEffect.Effect8);
            LightingEffects.Add(LightingEffect.Sleep);
            // KudanViewModel reacts to this effect: Save sends a fixed-effect command from this
            // page alone, and the back-page switch is hidden.
            LightingEffects.Add(LightingEffect.Kudan_Effect100);
            // Effect7 is added last, after Kudan_Effect100, and only when RazerStatus reports
            // Success. Any exception is swallowed and leaves Effect7 out.
            try
            {
                var res = LightingServiceApi.RazerStatus();
                if (res.Code == ErrorCode.Success)
                {
                    LightingEffects.Add(LightingEffect.Effect7);
                }
            }
            catch (Exception) { }

            // Twenty-three red entries, keys 0 to 22, equal to the count of values in the map
            // rather than its 14 keys.
            for (int i = 0; i < 23; i++)
            {
                CusColors.Add(i, new ColorButtonModel()
                {
                    Color = System.Windows.Media.Colors.Red
                });
            }


        }

        public override void LightingEffectChanged()
        {
            base.LightingEffectChanged();
        }
    }
}
