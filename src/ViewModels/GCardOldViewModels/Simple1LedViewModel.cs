/*
 * Lighting page for a graphics card with a single LED: it has one map slot, one red custom-color
 * entry and a shortened effect list. After each effect change it removes the custom-color choice
 * from ColorDefs, leaving whatever other color modes the base class provided.
 */
namespace nordeTia.DynamikLight.ViewModels.GCardOldViewModels
{
    using Stylet;
    using nordeTia.DynamikLight.Models;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    public class Simple1LedViewModel : LightingPage_Base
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
        /// Slot 0 maps to LED 0, and it is the only entry.
        /// </summary>
        Dictionary<int, List<int>> ledKeyMap = new Dictionary<int, List<int>>()
        {
            { 0,new List<int>(){ 0 } }
        };

        public Simple1LedViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            LightingEffects.Add(LightingEffect.Effect1);
            LightingEffects.Add(LightingEffect.Effect2);
            LightingEffects.Add(LightingEffect.Effect3);
            LightingEffects.Add(LightingEffect.Effect4);
            LightingEffects.Add(LightingEffect.Effect8);
            LightingEffects.Add(LightingEffect.Sleep);
            // Effect7 is appended after Sleep only when RazerStatus returns Success. An exception
            // leaves it out without stopping construction.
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
            for (int i = 0; i < 1; i++)
            {
                CusColors.Add(i, new ColorButtonModel() { Color = System.Windows.Media.Colors.Red });
            }
        }
        /// <summary>
        /// Calls the base handler first and then removes ColorDef.CusColor, so the removal acts on
        /// the list as the base left it.
        /// </summary>
        public override void LightingEffectChanged()
        {
            base.LightingEffectChanged();
            ColorDefs.Remove(ColorDef.CusColor);

        }
    }
}
