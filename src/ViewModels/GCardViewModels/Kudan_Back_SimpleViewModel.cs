/*
 * Configures the back lighting page that KudanViewModel shows when IsVBack is true: its LedKeyMap,
 * the effects offered and six default colours.
 */
using nordeTia.DynamikLight.Models;
using Stylet;
using System;
using System.Collections.Generic;

namespace nordeTia.DynamikLight.ViewModels.GCardViewModels
{
    public class Kudan_Back_SimpleViewModel : LightingPage_Base
    {
        /// <summary>
        /// Three keys, 0 to 2, each with two values. Together they cover 23 to 28, the six values
        /// that follow the 0 to 22 used by the front page's map.
        /// </summary>
        private Dictionary<int, List<int>> _ledKeyMap = new Dictionary<int, List<int>>()
        {
            { 0,new List<int>(){23,24} },
            { 1,new List<int>(){25,26} },
            { 2,new List<int>(){27,28} }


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

        public Kudan_Back_SimpleViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            // Unlike the front page, this list omits Kudan_Effect100.
            LightingEffects.Add(LightingEffect.Effect1);
            LightingEffects.Add(LightingEffect.Effect2);
            LightingEffects.Add(LightingEffect.Effect3);
            LightingEffects.Add(LightingEffect.Effect4);
            LightingEffects.Add(LightingEffect.Effect5);
            LightingEffects.Add(LightingEffect.Effect6);
            LightingEffects.Add(LightingEffect.Effect8);
            LightingEffects.Add(LightingEffect.Sleep);
            // Effect7 is appended last, and only when RazerStatus reports Success; any exception
            // leaves the list without it.
            try
            {
                var res = LightingServiceApi.RazerStatus();
                if (res.Code == ErrorCode.Success)
                {
                    LightingEffects.Add(LightingEffect.Effect7);
                }
            }
            catch (Exception) { }

            // Six red entries, keys 0 to 5, matching the six values in the map above rather than
            // its three keys.
            for (int i = 0; i < 6; i++)
            {
                CusColors.Add(i, new ColorButtonModel()
                {

                    Color = System.Windows.Media.Colors.Red
                });
            }


        }
    }
}
