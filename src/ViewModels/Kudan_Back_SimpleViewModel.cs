/*
 * Back sub-page of the Kudan device. Its constructor fills the list of selectable effects, adding
 * Effect7 only on a successful status query, and creates six color buttons. It gives the base page
 * its own LED key map.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using Stylet;

namespace nordeTia.DynamikLight.ViewModels
{
    public class Kudan_Back_SimpleViewModel : LightingPage_Base
    {
        public Kudan_Back_SimpleViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            this.LightingEffects.Add(LightingEffect.Effect1);
            this.LightingEffects.Add(LightingEffect.Effect2);
            this.LightingEffects.Add(LightingEffect.Effect3);
            this.LightingEffects.Add(LightingEffect.Effect4);
            this.LightingEffects.Add(LightingEffect.Effect5);
            this.LightingEffects.Add(LightingEffect.Effect6);

            try
            {
                // Effect7 is added only when RazerStatus reports Success. Any exception from the
                // query leaves it out.
                if (LightingServiceApi.RazerStatus().Code == ErrorCode.Success)
                {
                    this.LightingEffects.Add(LightingEffect.Effect7);
                }
            }
            catch (Exception)
            {
            }

            // Creates color entries keyed 0 through 5, each starting as red.
            for (var i = 0; i < 6; i++)
            {
                CusColors.Add(i, new ColorButtonModel { Color = Colors.Red });
            }
        }
        /// <summary>
        /// Each of the three entries maps an index from 0 to 2 to a pair of key numbers, and the
        /// map is exposed to the base class through the LedKeyMap override below.
        /// </summary>
        private Dictionary<int, List<int>> _ledKeyMap = new Dictionary<int, List<int>>()
        {
            //灯效映射按键
            //风斩
            { 0, new List<int> { 23, 24}},
            //花式灯
            { 1, new List<int> { 25, 26}},
            //呼吸灯
            { 2, new List<int> { 27, 28}},
        };

        protected override Dictionary<int, List<int>> LedKeyMap
        {
            get => _ledKeyMap;
            set
            {
                // Equals compares dictionary references here, so assigning the same instance
                // raises no notification, while a new dictionary with equal contents still does.
                if (Equals(_ledKeyMap, value))
                {
                    return;
                }

                _ledKeyMap = value;
                this.OnPropertyChanged(nameof(LedKeyMap));
            }
        }
    }
}
