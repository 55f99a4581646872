/*
 * Holds the shared state and UI logic of a lighting settings page: the chosen effect, colour
 * scheme, single colour, custom colour buttons, direction and speed. It also holds flags that
 * enable or hide the matching controls. Two computed properties, BaseLightingParam and
 * MapRealLed_BaseLightingParam, pack this state into a new BaseLightingParam on every read and
 * unpack one back into the fields. The second also translates colour keys between button indices
 * and physical LED indices through the LedKeyMap that a subclass supplies. The handler methods
 * react to UI changes, adjust which options apply to the current effect, and raise
 * PageChangedEvent unless the BaseLightingParam setter is loading values.
 */
using ColorMine.ColorSpaces;
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Utils;
using Stylet;
using System;
using System.Collections.Generic;
using System.Linq;

namespace nordeTia.DynamikLight.ViewModels
{
    /// <summary>
    /// 灯光设置页基类
    /// </summary>
    public abstract class LightingPage_Base : Screen, IHandle<LanguageChangedEventArg>
    {
        #region - 公共回调委托 -

        /// <summary>
        /// 灯效切换事件
        /// </summary>
        public event LightingEffectChangedDelegate LightingEffectChangedEvent;

        /// <summary>
        /// 界面改变事件
        /// </summary>
        public event PageChangedDelegate PageChangedEvent;

        #endregion

        #region - 属性 -

        /// <summary>
        /// 灯效列表
        /// </summary>
        private BindableCollection<LightingEffect> _LightingEffects = new BindableCollection<LightingEffect>();
        /// <summary>
        /// The contents of this list decide which effects the parameter setters accept. Any other
        /// effect falls back to Effect1.
        /// </summary>
        public BindableCollection<LightingEffect> LightingEffects
        {
            get { return _LightingEffects; }
            set
            {
                if (Equals(_LightingEffects, value))
                    return;

                _LightingEffects = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 配色方案列表
        /// </summary>
        private BindableCollection<ColorDef> _ColorDefs = new BindableCollection<ColorDef>()
        {
           ColorDef.SingleColor, ColorDef.CusColor,ColorDef.Gradient
        };
        /// <summary>
        /// The list starts with three schemes, but LightingEffectChanged replaces it with the set
        /// allowed for the current effect.
        /// </summary>
        public BindableCollection<ColorDef> ColorDefs
        {
            get { return _ColorDefs; }
            set
            {
                if (Equals(_ColorDefs, value))
                    return;

                _ColorDefs = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 当前灯效
        /// </summary>
        private LightingEffect _CurrentLightingEffect = LightingEffect.Effect1;
        public LightingEffect CurrentLightingEffect
        {
            get { return _CurrentLightingEffect; }
            set
            {
                if (_CurrentLightingEffect == value)
                {
                    return;
                }
                _CurrentLightingEffect = value;
                // Both packed properties are rebuilt from these fields on every read. Each field
                // that goes into them therefore also announces BaseLightingParam and
                // MapRealLed_BaseLightingParam, so bindings fetch fresh snapshots.
                OnPropertyChanged("BaseLightingParam");
                OnPropertyChanged("MapRealLed_BaseLightingParam");
                OnPropertyChanged();
            }
        }

        /// <summary>
        ///  当前配色方案
        /// </summary>
        private ColorDef _CurrentColorDef = ColorDef.SingleColor;
        public ColorDef CurrentColorDef
        {
            get { return _CurrentColorDef; }
            set
            {
                if (_CurrentColorDef == value)
                {
                    return;
                }

                _CurrentColorDef = value;
                OnPropertyChanged("BaseLightingParam");
                OnPropertyChanged("MapRealLed_BaseLightingParam");
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 调色盘颜色
        /// </summary>
        private System.Windows.Media.Color _PaletteColor = System.Windows.Media.Colors.Red;
        /// <summary>
        /// This colour is not part of the packed parameters, so it raises only its own notice.
        /// ColorButtonClick copies it into a checked button, and ColorDefChanged loads it from
        /// SingleColor.
        /// </summary>
        public System.Windows.Media.Color PaletteColor
        {
            get { return _PaletteColor; }
            set
            {
                if (System.Windows.Media.Color.Equals(_PaletteColor, value))
                    return;

                _PaletteColor = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 方向
        /// </summary>
        private bool _Dir = true;
        public bool Dir
        {
            get { return _Dir; }
            set
            {
                if (_Dir == value)
                {
                    return;
                }

                _Dir = value;
                OnPropertyChanged("BaseLightingParam");
                OnPropertyChanged("MapRealLed_BaseLightingParam");
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 速度值
        /// </summary>
        private double _Speed = 2;
        /// <summary>
        /// Speed is held as a double but truncated when packed, so 2.7 is sent as speed 2.
        /// </summary>
        public double Speed
        {
            get { return _Speed; }
            set
            {
                if (_Speed == value)
                {
                    return;
                }

                _Speed = value;
                OnPropertyChanged("BaseLightingParam");
                OnPropertyChanged("MapRealLed_BaseLightingParam");
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 单色颜色
        /// </summary>
        private System.Windows.Media.Color _SingleColor = System.Windows.Media.Colors.Red;
        public System.Windows.Media.Color SingleColor
        {
            get { return _SingleColor; }
            set
            {
                if (System.Windows.Media.Color.Equals(_SingleColor, value))
                    return;

                _SingleColor = value;
                OnPropertyChanged("BaseLightingParam");
                OnPropertyChanged("MapRealLed_BaseLightingParam");
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 自定义颜色集
        /// </summary>
        private Dictionary<int, ColorButtonModel> _CusColors = new Dictionary<int, ColorButtonModel>();
        /// <summary>
        /// Keys are colour-button indices, the same keys that LedKeyMap groups LEDs under. Only
        /// replacing the whole dictionary raises the notices here; the handlers change button
        /// colours in place on the existing models.
        /// </summary>
        public Dictionary<int, ColorButtonModel> CusColors
        {
            get { return _CusColors; }
            set
            {
                if (Equals(_CusColors, value))
                    return;

                _CusColors = value;
                OnPropertyChanged("BaseLightingParam");
                OnPropertyChanged("MapRealLed_BaseLightingParam");
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 灯光设置参数
        /// </summary>
        public BaseLightingParam BaseLightingParam
        {
            get
            {
                // Dir packs as 1 for true and 0 for false. The speed value is truncated to an int.
                BaseLightingParam Result = new BaseLightingParam()
                {
                    LightingEffect = CurrentLightingEffect,
                    ColorDef = CurrentColorDef,
                    SingleColor = Utils.Utils.SystemColorToCusColor(SingleColor),
                    Dir = Convert.ToInt32(Dir),
                    Speed = (int)Speed
                };

                // Custom colours are copied under their button keys. Result.Colors must already
                // exist once the object is constructed, because entries are added to it directly.
                foreach (KeyValuePair<int, ColorButtonModel> item in CusColors)
                {
                    Result.Colors.Add(item.Key, Utils.Utils.SystemColorToCusColor(item.Value.Color));
                }

                return Result;
            }
            set
            {
                // The value is compared with a snapshot freshly built by the getter above.
                if (Equals(BaseLightingParam, value))
                {
                    return;
                }

                try
                {
                    // The flag stays set for the whole load, so the handlers' checks keep
                    // page-change and effect-change events from firing while the fields change.
                    // The finally block clears it even if a conversion throws.
                    IsLoadLightingParam = true;

                    if (value != null)
                    {
                        //灯效判断
                        if (LightingEffects.Contains(value.LightingEffect))
                        {
                            CurrentLightingEffect = value.LightingEffect;
                        }
                        else
                        {
                            CurrentLightingEffect = LightingEffect.Effect1;
                        }

                        CurrentColorDef = value.ColorDef;
                        SingleColor = Utils.Utils.CusColorToSystemColor(value.SingleColor);
                        // Any nonzero Dir reads as true.
                        Dir = Convert.ToBoolean(value.Dir);
                        Speed = value.Speed;
                        // Only buttons that already exist are recoloured. Keys absent from
                        // CusColors are ignored, and buttons missing from value keep their colour,
                        // so loading never adds or removes buttons.
                        if (value.Colors != null)
                        {
                            foreach (KeyValuePair<int, Models.CusColor> item in value.Colors)
                            {
                                if (CusColors.ContainsKey(item.Key))
                                {
                                    CusColors[item.Key].Color = Utils.Utils.CusColorToSystemColor(item.Value);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    IsLoadLightingParam = false;
                }

                // The notice is raised even when value is null and nothing was applied.
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// RGB映射真实LED的灯光设置参数
        /// </summary>
        public BaseLightingParam MapRealLed_BaseLightingParam
        {
            get
            {
                BaseLightingParam Result = new BaseLightingParam()
                {
                    LightingEffect = CurrentLightingEffect,
                    ColorDef = CurrentColorDef,
                    SingleColor = Utils.Utils.SystemColorToCusColor(SingleColor),
                    Dir = Convert.ToInt32(Dir),
                    Speed = (int)Speed
                };

                foreach (KeyValuePair<int, ColorButtonModel> item in CusColors)
                {
                    Result.Colors.Add(item.Key, Utils.Utils.SystemColorToCusColor(item.Value.Color));
                }

                // Replaces button-keyed colours with LED-keyed ones. For example, with LedKeyMap
                // {0:[0,1,2], 1:[3,4]} and colours {0:red, 1:blue}, the result is {0:red, 1:red,
                // 2:red, 3:blue, 4:blue}.
                Result.Colors = RgbsMapToRelativeRgbs(Result.Colors);

                return Result;
            }
            set
            {
                if (Equals(MapRealLed_BaseLightingParam, value))
                {
                    return;
                }

                // Apart from mapping Colors back to button keys, value is applied the same way as
                // in the BaseLightingParam setter: unknown effects become Effect1 and only
                // existing buttons are recoloured.
                if (value != null)
                {
                    //灯效判断
                    if (LightingEffects.Contains(value.LightingEffect))
                    {
                        CurrentLightingEffect = value.LightingEffect;
                    }
                    else
                    {
                        CurrentLightingEffect = LightingEffect.Effect1;
                    }

                    CurrentColorDef = value.ColorDef;
                    SingleColor = Utils.Utils.CusColorToSystemColor(value.SingleColor);
                    Dir = Convert.ToBoolean(value.Dir);
                    Speed = value.Speed;
                    if (value.Colors != null)
                    {
                        // LED keys are folded back to button keys first. With the map in the
                        // getter's example, {3:blue} recolours button 1.
                        foreach (KeyValuePair<int, Models.CusColor> item in RelativeRgbsMapToRgbs(value.Colors))
                        {
                            if (CusColors.ContainsKey(item.Key))
                            {
                                CusColors[item.Key].Color = Utils.Utils.CusColorToSystemColor(item.Value);
                            }
                        }
                    }
                }

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 是否显示颜色
        /// </summary>
        private bool _IsCusColorShow = true;
        public bool IsCusColorShow
        {
            get { return _IsCusColorShow; }
            set
            {
                if (_IsCusColorShow == value)
                    return;

                _IsCusColorShow = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 方向按钮是否可用
        /// </summary>
        private bool _IsDirEnabled = false;
        public bool IsDirEnabled
        {
            get { return _IsDirEnabled; }
            set
            {
                if (_IsDirEnabled == value)
                    return;

                _IsDirEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 速度滑块是否可用
        /// </summary>
        private bool _IsSpeedEnabled = false;
        public bool IsSpeedEnabled
        {
            get { return _IsSpeedEnabled; }
            set
            {
                if (_IsSpeedEnabled == value)
                    return;

                _IsSpeedEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 颜色设置是否可用
        /// </summary>
        private bool _IsColorEnabled = false;
        public bool IsColorEnabled
        {
            get { return _IsColorEnabled; }
            set
            {
                if (_IsColorEnabled == value)
                    return;

                _IsColorEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 是否显示配色方案
        /// </summary>
        private bool _IsShowColorDef = true;
        public bool IsShowColorDef
        {
            get { return _IsShowColorDef; }
            set
            {
                if (_IsShowColorDef == value)
                    return;

                _IsShowColorDef = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// LedKey映射关系
        /// </summary>
        protected abstract Dictionary<int, List<int>> LedKeyMap { get; set; }

        #endregion

        /// <summary>
        /// Set only while the BaseLightingParam setter applies a parameter set. Every handler below
        /// checks it before raising events.
        /// </summary>
        private bool IsLoadLightingParam = false;

        /// <summary>
        /// Subscribing lets Handle run when the language changes.
        /// </summary>
        public LightingPage_Base(IEventAggregator eventAggregator)
        {
            eventAggregator.Subscribe(this);
        }

        #region - 方法 -

        /// <summary>
        /// 配色改变
        /// </summary>
        public void ColorChanged(nordeTia.DynamikLight.Models.ColorEventArgs colorEvent)
        {
            // Under CusColor every checked button takes the picked colour, so several buttons can
            // change at once. Under Gradient or None nothing is stored, but the page change is
            // still announced.
            if (CurrentColorDef == ColorDef.CusColor)
            {
                foreach (ColorButtonModel item in CusColors.Values)
                {
                    if (item.IsChecked)
                    {
                        item.Color = colorEvent.Color;
                    }
                }
            }
            else if (CurrentColorDef == ColorDef.SingleColor)
            {
                SingleColor = colorEvent.Color;
            }

            if (!IsLoadLightingParam)
                PageChangedEvent?.Invoke();
        }

        /// <summary>
        /// 速度滑块改变
        /// </summary>
        public void SpeedChanged()
        {
            if (!IsLoadLightingParam)
                PageChangedEvent?.Invoke();
        }

        /// <summary>
        /// 方向改变
        /// </summary>
        public void DirChanged()
        {
            if (!IsLoadLightingParam)
                PageChangedEvent?.Invoke();
        }

        /// <summary>
        /// 灯效改变
        /// </summary>
        public virtual void LightingEffectChanged()
        {
            // The current scheme is kept when the new effect still allows it. For example,
            // CusColor survives a change to Effect6, but Kudan_Effect100 allows only SingleColor,
            // so the scheme becomes SingleColor.
            ColorDef colorDefCopy = CurrentColorDef;

            switch (CurrentLightingEffect)
            {
                case LightingEffect.Effect1:
                case LightingEffect.Effect2:
                case LightingEffect.Effect3:
                case LightingEffect.Effect6:
                case LightingEffect.Effect8:
                    // The list is replaced rather than edited, so the ColorDefs setter announces
                    // the new list to the view.
                    ColorDefs = new BindableCollection<ColorDef>()
                    {
                        ColorDef.SingleColor,ColorDef.CusColor
                    };
                    break;
                case LightingEffect.Kudan_Effect100:
                    ColorDefs = new BindableCollection<ColorDef>()
                    {
                        ColorDef.SingleColor
                    };
                    break;
                default:
                    // Effects without a scheme list, Effect4, Effect5 and Effect7 among them,
                    // offer only None, and None then becomes the current scheme.
                    ColorDefs = new BindableCollection<ColorDef>()
                    {
                        ColorDef.None
                    };
                    break;
            }

            if (ColorDefs.Contains(colorDefCopy))
            {
                CurrentColorDef = colorDefCopy;
            }
            else
            {
                CurrentColorDef = ColorDefs.First();
            }

            // Every control is enabled first, and the switch below only turns some off. Effect6
            // therefore keeps all of them, while Effect7 and effects not named fall to the default
            // and lose all four.
            IsShowColorDef = true;
            IsDirEnabled = true;
            IsSpeedEnabled = true;
            IsColorEnabled = true;

            //配色方案、方向、速度、配色 隐藏
            switch (CurrentLightingEffect)
            {
                case LightingEffect.Effect1:
                case LightingEffect.Effect8:
                    IsDirEnabled = false;
                    IsSpeedEnabled = false;
                    break;
                case LightingEffect.Effect2:
                    IsDirEnabled = false;
                    break;
                case LightingEffect.Effect3:
                    IsDirEnabled = false;
                    break;
                case LightingEffect.Effect4:
                case LightingEffect.Effect5:
                    IsShowColorDef = false;
                    IsColorEnabled = false;
                    break;
                case LightingEffect.Kudan_Effect100:
                    IsDirEnabled = false;
                    break;
                case LightingEffect.Effect6:
                    break;
                case LightingEffect.Effect7:
                default:
                    IsShowColorDef = false;
                    IsDirEnabled = false;
                    IsSpeedEnabled = false;
                    IsColorEnabled = false;
                    break;
            }


            // Subscribers get the new effect through LightingEffectChangedEvent before the general
            // page change is announced.
            if (!IsLoadLightingParam)
            {
                LightingEffectChangedEvent?.Invoke(CurrentLightingEffect);
                PageChangedEvent?.Invoke();
            }
        }

        /// <summary>
        /// 配色方案改变
        /// </summary>
        public void ColorDefChanged()
        {
            // Custom colour buttons are shown only under CusColor.
            switch (CurrentColorDef)
            {
                case ColorDef.SingleColor:
                    // The palette is loaded with the current single colour so the picker starts
                    // from it.
                    PaletteColor = SingleColor;
                    IsCusColorShow = false;
                    break;
                case ColorDef.CusColor:
                    IsCusColorShow = true;
                    break;
                case ColorDef.Gradient:
                    IsCusColorShow = false;
                    break;
                default:
                    IsCusColorShow = false;
                    break;
            }

            if (!IsLoadLightingParam)
                PageChangedEvent?.Invoke();
        }

        /// <summary>
        /// 配色按钮点击
        /// </summary>
        /// <param name="obj"></param>
        public void ColorButtonClick(object obj)
        {
            // An argument that is not a ColorButtonModel changes nothing, but a page change is
            // still announced.
            ColorButtonModel model = obj as ColorButtonModel;
            if (model != null)
            {
                // A checked button is painted with the palette colour; an unchecked one keeps its
                // colour.
                if (model.IsChecked)//选中配色按钮
                {
                    model.Color = PaletteColor;
                }
            }

            if (!IsLoadLightingParam)
                PageChangedEvent?.Invoke();
        }

        public void Handle(LanguageChangedEventArg arg)
        {
            LightingEffect lightingEffectCopy = CurrentLightingEffect;
            ColorDef colorDefCopy = CurrentColorDef;

            //ComboBox 反复横跳的问题
            CurrentLightingEffect = LightingEffect.None;
            CurrentColorDef = ColorDef.None;

            // Clearing and re-adding the same items makes each list report collection changes, so
            // bound item text is drawn again in the new language.
            List<LightingEffect> lightingEffects = LightingEffects.ToList();
            LightingEffects.Clear();
            LightingEffects.AddRange(lightingEffects);

            List<ColorDef> colorDefs = ColorDefs.ToList();
            ColorDefs.Clear();
            ColorDefs.AddRange(colorDefs);

            // The selections are restored only after both lists are refilled, so each value is
            // present in its list when it is selected again.
            CurrentLightingEffect = lightingEffectCopy;
            CurrentColorDef = colorDefCopy;
        }

        /// <summary>
        /// A null LedKeyMap gives an empty result, and button keys with no group are dropped. All
        /// LEDs of one button share one CusColor instance. Each LED index must appear in only one
        /// group, because Add throws on a repeated key.
        /// </summary>
        private Dictionary<int, CusColor> RgbsMapToRelativeRgbs(Dictionary<int, CusColor> rgbs)
        {
            Dictionary<int, CusColor> Result = new Dictionary<int, CusColor>();

            if (LedKeyMap != null)
            {
                foreach (KeyValuePair<int, CusColor> item in rgbs)
                {
                    CusColor rgb = new CusColor()
                    {
                        R = item.Value.R,
                        G = item.Value.G,
                        B = item.Value.B
                    };

                    if (LedKeyMap.ContainsKey(item.Key))
                    {
                        foreach (int key in LedKeyMap[item.Key])
                        {
                            Result.Add(key, rgb);
                        }
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// Each LED key is searched for in every group, so a key listed under two groups sets both
        /// groups. LED keys found in no group are dropped, and a null LedKeyMap gives an empty
        /// result.
        /// </summary>
        private Dictionary<int, CusColor> RelativeRgbsMapToRgbs(Dictionary<int, CusColor> rgbs)
        {
            Dictionary<int, CusColor> Result = new Dictionary<int, CusColor>();

            if (LedKeyMap != null)
            {
                foreach (KeyValuePair<int, CusColor> item in rgbs)
                {
                    CusColor rgb = new CusColor()
                    {
                        R = item.Value.R,
                        G = item.Value.G,
                        B = item.Value.B
                    };

                    foreach (KeyValuePair<int, List<int>> led_Key in LedKeyMap)
                    {
                        foreach (int key in led_Key.Value)
                        {
                            if (key == item.Key)
                            {
                                // The LEDs of one group carry the group's colour, so a later
                                // LED of the same group sets it again.
                                Result[led_Key.Key] = rgb;
                                // Only the inner loop is left here; the outer loop still checks
                                // the remaining groups.
                                break;
                            }
                        }
                    }
                }
            }

            return Result;
        }

        #endregion
    }

}
