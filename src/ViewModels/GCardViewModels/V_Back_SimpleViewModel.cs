/*
 * Lighting page for the back zone of the two-zone graphics card. It has sixteen UI slots, each
 * with a red custom-color entry, spread over thirty-two device LEDs through LedKeyMap. Its effect
 * list matches the front page's, with Effect7 added only when the service status check succeeds.
 */
namespace nordeTia.DynamikLight.ViewModels.GCardViewModels
{
    using Stylet;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using nordeTia.DynamikLight.Models;
    using System.Dynamic;


    public class V_Back_SimpleViewModel : LightingPage_Base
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
        /// Slots group consecutive LEDs. Most cover two (slot 4 maps to LEDs 8 and 9), slot 9
        /// covers three (18–20), and slot 15 covers only LED 31. Together the sixteen slots span
        /// LEDs 0–31 without gaps or overlap.
        /// </summary>
        Dictionary<int, List<int>> ledKeyMap =new Dictionary<int, List<int>>
        {
            { 0,new List<int>(){0,1} },
            { 1,new List<int>(){2,3} },
            { 2,new List<int>(){4,5} },
            { 3,new List<int>(){6,7} },
            { 4,new List<int>(){8,9} },
            { 5,new List<int>(){ 10,11} },
            { 6,new List<int>(){12,13} },
            { 7,new List<int>(){14,15 } },
            { 8,new List<int>(){16,17} },
            { 9,new List<int>(){ 18,19,20} },
            { 10,new List<int>(){21,22} },
            { 11,new List<int>(){23,24} },
            { 12,new List<int>(){25,26} },
            { 13,new List<int>(){27,28} },
            { 14,new List<int>(){29,30} },
            { 15,new List<int>(){31} },
        };


        public V_Back_SimpleViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            LightingEffects.Add(LightingEffect.Effect1);
            LightingEffects.Add(LightingEffect.Effect2);
            LightingEffects.Add(LightingEffect.Effect3);
            LightingEffects.Add(LightingEffect.Effect4);
            LightingEffects.Add(LightingEffect.Effect5);
            LightingEffects.Add(LightingEffect.Effect6);
            LightingEffects.Add(LightingEffect.Effect8);
            LightingEffects.Add(LightingEffect.Sleep);
            // An exception from RazerStatus is swallowed, so construction continues without
            // Effect7.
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
            // Creates sixteen entries with keys 0–15, one per LedKeyMap slot.
            for (int i = 0; i < 16; i++)
            {
                CusColors.Add(i, new ColorButtonModel() { Color = System.Windows.Media.Colors.Red });
            }
        }
    }
}
