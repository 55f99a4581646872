/*
 * Builds the simple lighting page for the X570 board: its LED key map, the list of effects it
 * offers, and one colour button per map entry. The map starts with 13 fixed entries, and the
 * constructor adds 120 more with keys 13 to 132. Buttons for keys 13–72 also go into the 5V1 list
 * and those for keys 73–132 into the 5V2 list. BarLedCount5V1 and BarLedCount5V2 set how many
 * buttons of each 60-entry list are shown, and X570ViewModel reads them back when it saves or
 * sends settings.
 */
using nordeTia.DynamikLight.Models;
using Stylet;
using System.Collections.Generic;
using System.Windows.Media;
using nordeTia.DynamikLight.Utils;
using System.Windows.Controls;

namespace nordeTia.DynamikLight.ViewModels.MBoardViewModels
{
    public class X570SimpleViewModel : LightingPage_Base
    {
        public uint barLedCount5V1 = 0;
        /// <summary>
        /// Runs only on a change: it hides all 60 buttons, then shows the first value of them. For
        /// example, 40 shows indices 0–39 and leaves 40–59 hidden. It needs the 60 buttons the
        /// constructor puts into the list.
        /// </summary>
        public uint BarLedCount5V1
        {
            get => barLedCount5V1;
            set
            {
                if (barLedCount5V1 == value)
                    return;
                barLedCount5V1 = value;
                for (int i = 0; i < 60; i++)
                {
                    _5V1ColorButtons[i].IsShow = false;
                }
                for (int i = 0; i < barLedCount5V1; i++)
                {
                    _5V1ColorButtons[i].IsShow = true;
                }
                NotifyOfPropertyChange(nameof(BarLedCount5V1));
            }
        }
        public uint barLedCount5V2 = 0;
        public uint BarLedCount5V2
        {
            get => barLedCount5V2;
            set
            {
                if (barLedCount5V2 == value)
                    return;
                barLedCount5V2 = value;
                for (int i = 0; i < 60; i++)
                {
                    _5V2ColorButtons[i].IsShow = false;
                }
                for (int i = 0; i < barLedCount5V2; i++)
                {
                    _5V2ColorButtons[i].IsShow = true;
                }
                NotifyOfPropertyChange(nameof(BarLedCount5V2));
            }
        }

        /// <summary>
        /// Overrides the base map, and raises a change notification only when a different map
        /// object is assigned.
        /// </summary>
        protected override Dictionary<int, List<int>> LedKeyMap
        {
            get => _ledKeyMap;
            set
            {
                if (object.Equals(_ledKeyMap, value))
                    return;
                _ledKeyMap = value;
                OnPropertyChanged(nameof(LedKeyMap));
            }
        }

        /// <summary>
        /// Keys 0–12 each map to one or two indices; the constructor extends this instance with
        /// keys 13–132.
        /// </summary>
        private Dictionary<int, List<int>> _ledKeyMap = new Dictionary<int, List<int>>()
        {
            { 0,new List<int>(){ 18   } },
            { 1,new List<int>(){ 19   } },
            { 2,new List<int>(){ 14    } },
            { 3,new List<int>(){ 15   } },
            { 4,new List<int>(){ 16    } },
            { 5,new List<int>(){ 17    } },
            { 6,new List<int>(){ 2,3   } },
            { 7,new List<int>(){ 4,5   } },
            { 8,new List<int>(){ 6,7   } },
            { 9,new List<int>(){ 8,9   } },
            { 10,new List<int>(){ 10,11 } },
            { 11,new List<int>(){ 12,13 } },
            { 12,new List<int>(){ 0,1   } },
        };

        public List<ColorButtonModel> _5V1ColorButtons
        {
            get => _5v1ColorButtons;
            set
            {
                if (object.Equals(_5v1ColorButtons, value))
                    return;
                _5v1ColorButtons = value;
                OnPropertyChanged(nameof(_5V1ColorButtons));
            }
        }
        private List<ColorButtonModel> _5v1ColorButtons = new List<ColorButtonModel>();
        public List<ColorButtonModel> _5V2ColorButtons
        {
            get => _5v2ColorButtons;
            set
            {
                if (object.Equals(_5v2ColorButtons, value))
                    return;
                _5v2ColorButtons = value;
                OnPropertyChanged(nameof(_5V2ColorButtons));
            }
        }
        private List<ColorButtonModel> _5v2ColorButtons = new List<ColorButtonModel>();

        public X570SimpleViewModel(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            for (int i = 0; i < 120; i++)
            {
                // Key i+13 maps to index i+20, for example key 13 to 20 and key 132 to 139. This
                // must run before the button loop, which takes its count (133) from the map.
                LedKeyMap.Add(i + 13, new List<int>() { i + 20 });
            }
            LightingEffects.Add(LightingEffect.Effect1);
            LightingEffects.Add(LightingEffect.Effect2);
            LightingEffects.Add(LightingEffect.Effect3);
            LightingEffects.Add(LightingEffect.Effect4);
            LightingEffects.Add(LightingEffect.Effect5);
            LightingEffects.Add(LightingEffect.Effect6);
            LightingEffects.Add(LightingEffect.Effect8);
            LightingEffects.Add(LightingEffect.Sleep);

            // Effect7 is added only when the status call returns Success; an exception is
            // swallowed, which leaves Effect7 out.
            try
            {
                var checkStatus = LightingServiceApi.RazerStatus();
                if (checkStatus.Code == ErrorCode.Success)
                {
                    LightingEffects.Add(LightingEffect.Effect7);
                }
            }
            catch (System.Exception)
            {
            }

            //init color button
            for (int i = 0; i < LedKeyMap.Count; i++)
            {
                // Runs once per map key, 133 times. Each button starts red and goes into CusColors
                // under its key.
                ColorButtonModel button = new ColorButtonModel();
                button.Color = System.Windows.Media.Colors.Red;

                CusColors.Add(i, button);
                // 73 − 13 = 133 − 73 = 60, so each list gets exactly the 60 buttons that the
                // BarLedCount setters loop over.
                if (i >= 13 && i < 73)
                {
                    _5V1ColorButtons.Add(button);
                }
                if (i >= 73 && i < 133)
                {
                    _5V2ColorButtons.Add(button);
                }

            }
            // Both backing fields start at 0, so these are changes: the setters run and show
            // buttons 0–39 of each list.
            BarLedCount5V1 = 40;
            BarLedCount5V2 = 40;
        }
    }
}
