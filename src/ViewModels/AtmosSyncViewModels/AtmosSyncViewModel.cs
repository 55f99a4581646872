/*
 * Backs a lighting-sync settings screen. At construction it asks the lighting service which
 * graphics card, motherboard and memory devices exist, and it creates a child colour-editing view
 * model for each kind it finds. It holds the chosen effect, speed, direction, colour mode and
 * single colour. Two getters fold that state and the children's per-LED colours into an
 * AtmosSyncLightingParam, and a setter spreads a stored param back over the properties and
 * children. Save sends one param to the service and then persists the other into the selected
 * preset in ConfigManager. Presets can be added, renamed, deleted and switched, and event
 * aggregator messages for language and device connection changes also update the state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Models.Param;
using nordeTia.DynamikLight.Models.Result.LightingService;
using nordeTia.DynamikLight.Utils;
using Stylet;

namespace nordeTia.DynamikLight.ViewModels.AtmosSyncViewModels
{
    /// <summary>
    /// Subscribed to the event aggregator in its constructor, so it receives
    /// LanguageChangedEventArg and DeviceConnectedEventArg messages through the two Handle methods
    /// near the end.
    /// </summary>
    public class AtmosSyncViewModel : Screen, IHandle<LanguageChangedEventArg>, IHandle<DeviceConnectedEventArg>
    {
        #region properties

        #region Devices

        //GCard
        private bool _isConnectGCard;

        /// <summary>
        /// True when graphics cards are included in the ConnectedDevices flags of the built param.
        /// Like every setter here that feeds the param, it also raises change notifications for
        /// both computed param properties, because those getters build a new object from current
        /// state on each read.
        /// </summary>
        public bool IsConnectGCard
        {
            get => _isConnectGCard;
            set
            {
                if (_isConnectGCard == value)
                {
                    return;
                }
                _isConnectGCard = value;
                OnPropertyChanged(nameof(Real_AtmosSyncLightingParam));
                OnPropertyChanged(nameof(AtmosSyncLightingParam));
                OnPropertyChanged();
            }
        }

        //MBoard
        private bool _isConnectMBoard;

        /// <summary>
        /// Same pattern as IsConnectGCard, for the MotherBoard flag.
        /// </summary>
        public bool IsConnectMBoard
        {
            get => _isConnectMBoard;
            set
            {
                if (_isConnectMBoard == value)
                {
                    return;
                }
                _isConnectMBoard = value;
                OnPropertyChanged(nameof(Real_AtmosSyncLightingParam));
                OnPropertyChanged(nameof(AtmosSyncLightingParam));
                OnPropertyChanged();
            }
        }

        //DRAM
        private bool _isConnectDRAM;

        /// <summary>
        /// Same pattern as IsConnectGCard, for the DRAM flag.
        /// </summary>
        public bool IsConnectDRAM
        {
            get => _isConnectDRAM;
            set
            {
                if (_isConnectDRAM == value)
                {
                    return;
                }
                _isConnectDRAM = value;
                OnPropertyChanged(nameof(Real_AtmosSyncLightingParam));
                OnPropertyChanged(nameof(AtmosSyncLightingParam));
                OnPropertyChanged();
            }
        }

        #endregion

        //是否开启动态灯模式
        private bool _isEnableAtmosSync = true;

        /// <summary>
        /// Copied straight into EnableAtmosSync of the built param, and starts true.
        /// </summary>
        public bool IsEnableAtmosSync
        {
            get => _isEnableAtmosSync;
            set
            {
                if (_isEnableAtmosSync == value)
                {
                    return;
                }
                _isEnableAtmosSync = value;
                OnPropertyChanged(nameof(Real_AtmosSyncLightingParam));
                OnPropertyChanged(nameof(AtmosSyncLightingParam));
                OnPropertyChanged();
            }
        }

        //线控灯效
        private BindableCollection<LightingEffect> _lightingEffects = new BindableCollection<LightingEffect>
        {
            LightingEffect.Effect1,
            LightingEffect.Effect2,
            LightingEffect.Effect3,
            LightingEffect.Effect4,
            LightingEffect.Effect5,
            LightingEffect.Effect6,
            LightingEffect.Effect8,
            LightingEffect.Sleep
        };

        /// <summary>
        /// Effect choices offered to the view. The list starts with the eight effects in the field
        /// initialiser, and the constructor appends Effect7 only when the service's RazerStatus
        /// call returns Success.
        /// </summary>
        public BindableCollection<LightingEffect> LightingEffects
        {
            get => _lightingEffects;
            set
            {
                if (Equals(_lightingEffects, value))
                {
                    return;
                }
                _lightingEffects = value;
                OnPropertyChanged();
            }
        }

        //颜色定义
        private BindableCollection<ColorDef> _colorDefs = new BindableCollection<ColorDef> { ColorDef.SingleColor, ColorDef.CusColor, ColorDef.Gradient };

        /// <summary>
        /// Colour modes allowed for the current effect. LightingEffectChanged replaces this with a
        /// new collection for each effect, and Gradient is not in any of the lists it builds.
        /// </summary>
        public BindableCollection<ColorDef> ColorDefs
        {
            get => _colorDefs;
            set
            {
                if (Equals(_colorDefs, value))
                {
                    return;
                }
                _colorDefs = value;
                OnPropertyChanged();
            }
        }

        private LightingEffect _currentLightingEffect = LightingEffect.Effect1;

        /// <summary>
        /// Selected effect. Setting it does not rebuild ColorDefs or the control enable flags by
        /// itself; LightingEffectChanged derives those from this value.
        /// </summary>
        public LightingEffect CurrentLightingEffect
        {
            get => _currentLightingEffect;
            set
            {
                if (_currentLightingEffect == value)
                {
                    return;
                }
                _currentLightingEffect = value;
                OnPropertyChanged(nameof(Real_AtmosSyncLightingParam));
                OnPropertyChanged(nameof(AtmosSyncLightingParam));
                OnPropertyChanged();
            }
        }

        private ColorDef _currentColorDef = ColorDef.SingleColor;

        /// <summary>
        /// Selected colour mode. Setting it does not call ColorDefChanged; that method reads this
        /// value to decide which device panels are shown and what the children are told.
        /// </summary>
        public ColorDef CurrentColorDef
        {
            get => _currentColorDef;
            set
            {
                if (_currentColorDef == value)
                {
                    return;
                }
                _currentColorDef = value;
                OnPropertyChanged(nameof(Real_AtmosSyncLightingParam));
                OnPropertyChanged(nameof(AtmosSyncLightingParam));
                OnPropertyChanged();
            }
        }

        private Color _paletteColor = Colors.Red;

        /// <summary>
        /// Colour shown by the picker. It is not part of the built param, so its setter notifies
        /// only itself; ColorDefChanged copies SingleColor into it when single-colour mode is
        /// chosen.
        /// </summary>
        public Color PaletteColor
        {
            get => _paletteColor;
            set
            {
                if (Color.Equals(_paletteColor, value))
                {
                    return;
                }
                _paletteColor = value;
                OnPropertyChanged();
            }
        }

        private bool _dir = true;

        /// <summary>
        /// Direction as a bool. The built param stores it as 1 for true and 0 for false, and the
        /// param setter turns any nonzero value back into true.
        /// </summary>
        public bool Dir
        {
            get => _dir;
            set
            {
                if (_dir == value)
                {
                    return;
                }
                _dir = value;
                OnPropertyChanged(nameof(Real_AtmosSyncLightingParam));
                OnPropertyChanged(nameof(AtmosSyncLightingParam));
                OnPropertyChanged();
            }
        }

        private double _speed = 2;

        /// <summary>
        /// Held as a double for the view but truncated toward zero when written into the param, so
        /// 2.9 is stored as 2. Reading a preset back converts the int to a double.
        /// </summary>
        public double Speed
        {
            get => _speed;
            set
            {
                if (_speed == value)
                {
                    return;
                }
                _speed = value;
                OnPropertyChanged(nameof(Real_AtmosSyncLightingParam));
                OnPropertyChanged(nameof(AtmosSyncLightingParam));
                OnPropertyChanged();
            }
        }

        private Color _singleColor = Colors.Red;

        /// <summary>
        /// Colour used in single-colour mode. ColorChanged writes here when CurrentColorDef is
        /// SingleColor.
        /// </summary>
        public Color SingleColor
        {
            get => _singleColor;
            set
            {
                if (Color.Equals(_singleColor, value))
                {
                    return;
                }
                _singleColor = value;
                OnPropertyChanged(nameof(Real_AtmosSyncLightingParam));
                OnPropertyChanged(nameof(AtmosSyncLightingParam));
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Builds the param that Save sends to the service. It differs from AtmosSyncLightingParam
        /// in two ways: it takes the motherboard colours from Real_LedColors instead of LedColors,
        /// and it adds graphics card colours before memory colours. A new object is built on every
        /// read.
        /// </summary>
        public AtmosSyncLightingParam Real_AtmosSyncLightingParam
        {
            get
            {
                AtmosSyncLightingParam atmosSyncLightingParam = new AtmosSyncLightingParam();

                //开启动态灯
                atmosSyncLightingParam.EnableAtmosSync = IsEnableAtmosSync;

                //设备顺序
                atmosSyncLightingParam.DeviceSequence.Clear();
                // With no SequenceViewModel the device order is left empty.
                if (SequenceViewModel != null)
                {
                    atmosSyncLightingParam.DeviceSequence.AddRange(SequenceViewModel.Sequence);
                }

                //设备类型
                atmosSyncLightingParam.ConnectedDevices = LightingDeviceType.Unknow;
                // Flags start at Unknow and are OR'd together. For example, with a graphics card
                // and memory connected the result is GraphicsCard | DRAM.
                if (IsConnectGCard)
                {
                    atmosSyncLightingParam.ConnectedDevices |= LightingDeviceType.GraphicsCard;
                }

                if (IsConnectMBoard)
                {
                    atmosSyncLightingParam.ConnectedDevices |= LightingDeviceType.MotherBoard;
                }

                if (IsConnectDRAM)
                {
                    atmosSyncLightingParam.ConnectedDevices |= LightingDeviceType.DRAM;
                }

                //动态灯效果
                atmosSyncLightingParam.LightingEffect = CurrentLightingEffect;

                //速度
                atmosSyncLightingParam.Speed = (int)Speed;

                //方向
                atmosSyncLightingParam.Dir = Convert.ToInt32(Dir);

                //颜色定义
                atmosSyncLightingParam.ColorDef = CurrentColorDef;

                //单色颜色
                atmosSyncLightingParam.SingleColor = Utils.Utils.SystemColorToCusColor(SingleColor);

                //主板灯效颜色列表
                if (MBoard_BaseLEDView != null)
                {
                    // The motherboard entry is keyed by its device Id and holds the LED colour map
                    // supplied by the motherboard view model.
                    atmosSyncLightingParam.Colors.Add(MBoard_BaseLEDView.DeviceInfo.Id, MBoard_BaseLEDView.Real_LedColors);
                }

                //显卡颜色列表
                if (GCard_LEDViewModel != null)
                {
                    // Each graphics card supplies one colour, which this loop expands into a map
                    // from LED index to colour. The LED count comes from the card's lighting
                    // version, and every version named here plus the default maps to 1. So a card
                    // coloured red yields a map holding only index 0 set to red.
                    foreach (KeyValuePair<LightingDeviceInfo, System.Windows.Media.Color> keyValuePair in GCard_LEDViewModel.DeviceInfoColors)
                    {
                        Dictionary<int, CusColor> cusColors = new Dictionary<int, CusColor>();
                        uint ledCount = 0;

                        switch (keyValuePair.Key.LightingVersion)
                        {
                            case LightingVersion.GCard_V:
                                ledCount = LEDCount_GCard_V;
                                break;
                            case LightingVersion.GCard_N:
                                ledCount = LEDCount_GCard_N;
                                break;
                            case LightingVersion.GCard_RNG:
                                ledCount = LEDCount_GCard_RNG;
                                break;
                            case LightingVersion.GCard_Kudan:
                                ledCount = LEDCount_GCard_KUDAN;
                                break;
                            default:
                                ledCount = 1;
                                break;
                        }

                        for (int i = 0; i < ledCount; i++)
                        {
                            cusColors.Add(i, Utils.Utils.SystemColorToCusColor(keyValuePair.Value));
                        }

                        atmosSyncLightingParam.Colors.Add(keyValuePair.Key.Id, cusColors);
                    }
                }

                //内存颜色列表
                if (DRAM_LEDViewModel != null)
                {
                    // Memory maps are copied as they stand, keyed by the strings the DRAM view
                    // model uses.
                    foreach (KeyValuePair<string, Dictionary<int, CusColor>> valuePair in DRAM_LEDViewModel.DeviceLedColors)
                    {
                        atmosSyncLightingParam.Colors.Add(valuePair.Key, valuePair.Value);
                    }
                }

                return atmosSyncLightingParam;
            }
        }

        /// <summary>
        /// Builds the param that SaveConfig stores in presets, and applies a preset when set. The
        /// getter mirrors Real_AtmosSyncLightingParam except that it reads the motherboard's
        /// LedColors and adds memory entries before graphics card entries.
        /// </summary>
        public AtmosSyncLightingParam AtmosSyncLightingParam
        {
            get
            {
                AtmosSyncLightingParam atmosSyncLightingParam = new AtmosSyncLightingParam();

                //开启动态灯
                atmosSyncLightingParam.EnableAtmosSync = IsEnableAtmosSync;

                //设备顺序
                atmosSyncLightingParam.DeviceSequence.Clear();
                if (SequenceViewModel != null)
                {
                    atmosSyncLightingParam.DeviceSequence.AddRange(SequenceViewModel.Sequence);
                }

                //设备类型
                atmosSyncLightingParam.ConnectedDevices = LightingDeviceType.Unknow;
                if (IsConnectGCard)
                {
                    atmosSyncLightingParam.ConnectedDevices |= LightingDeviceType.GraphicsCard;
                }

                if (IsConnectMBoard)
                {
                    atmosSyncLightingParam.ConnectedDevices |= LightingDeviceType.MotherBoard;
                }

                if (IsConnectDRAM)
                {
                    atmosSyncLightingParam.ConnectedDevices |= LightingDeviceType.DRAM;
                }

                //动态灯效果
                atmosSyncLightingParam.LightingEffect = CurrentLightingEffect;

                //速度
                atmosSyncLightingParam.Speed = (int)Speed;

                //方向
                atmosSyncLightingParam.Dir = Convert.ToInt32(Dir);

                //颜色定义
                atmosSyncLightingParam.ColorDef = CurrentColorDef;

                //单色颜色
                atmosSyncLightingParam.SingleColor = Utils.Utils.SystemColorToCusColor(SingleColor);

                //主板灯效颜色列表
                if (MBoard_BaseLEDView != null)
                {
                    // Uses LedColors here, where the Real_ getter uses Real_LedColors.
                    atmosSyncLightingParam.Colors.Add(MBoard_BaseLEDView.DeviceInfo.Id, MBoard_BaseLEDView.LedColors);
                }

                //内存颜色列表
                if (DRAM_LEDViewModel != null)
                {
                    foreach (KeyValuePair<string, Dictionary<int, CusColor>> valuePair in DRAM_LEDViewModel.DeviceLedColors)
                    {
                        atmosSyncLightingParam.Colors.Add(valuePair.Key, valuePair.Value);
                    }
                }

                //显卡颜色列表
                if (GCard_LEDViewModel != null)
                {
                    foreach (KeyValuePair<LightingDeviceInfo, System.Windows.Media.Color> keyValuePair in GCard_LEDViewModel.DeviceInfoColors)
                    {
                        Dictionary<int, CusColor> cusColors = new Dictionary<int, CusColor>();
                        uint ledCount = 0;

                        switch (keyValuePair.Key.LightingVersion)
                        {
                            case LightingVersion.GCard_V:
                                ledCount = LEDCount_GCard_V;
                                break;
                            case LightingVersion.GCard_N:
                                ledCount = LEDCount_GCard_N;
                                break;
                            case LightingVersion.GCard_RNG:
                                ledCount = LEDCount_GCard_RNG;
                                break;
                            case LightingVersion.GCard_Kudan:
                                ledCount = LEDCount_GCard_KUDAN;
                                break;
                            default:
                                ledCount = 1;
                                break;
                        }

                        for (int i = 0; i < ledCount; i++)
                        {
                            cusColors.Add(i, Utils.Utils.SystemColorToCusColor(keyValuePair.Value));
                        }
                        atmosSyncLightingParam.Colors.Add(keyValuePair.Key.Id, cusColors);
                    }
                }

                return atmosSyncLightingParam;
            }
            // Spreads a stored param back onto this view model through the public setters, so each
            // changed value raises its own notifications. Connection flags are masked by the
            // device types found at startup, and child colours are applied only to children that
            // exist.
            set
            {
                // The comparison is against a freshly built object from the getter, so the setter
                // returns early only when Equals on the param type treats the two as equal.
                if (Equals(AtmosSyncLightingParam, value))
                {
                    return;
                }

                AtmosSyncLightingParam atmosSyncLightingParam = value;

                IsEnableAtmosSync = atmosSyncLightingParam.EnableAtmosSync;

                //设备顺序
                if (SequenceViewModel != null)
                {
                    SequenceViewModel.Sequence = atmosSyncLightingParam.DeviceSequence;
                }

                //设备类型
                if (IsEnableGCard)
                {
                    // A device type the service did not report at startup is always set to
                    // disconnected, whatever the preset holds.
                    IsConnectGCard = Convert.ToBoolean(atmosSyncLightingParam.ConnectedDevices & LightingDeviceType.GraphicsCard);
                }
                else
                {
                    IsConnectGCard = false;
                }

                // The motherboard flag follows the same rule as the graphics card flag above.
                if (IsEnableMBoard)
                {
                    IsConnectMBoard = Convert.ToBoolean(atmosSyncLightingParam.ConnectedDevices & LightingDeviceType.MotherBoard);
                }
                else
                {
                    IsConnectMBoard = false;
                }

                if (IsEnableDRAM)
                {
                    IsConnectDRAM = Convert.ToBoolean(atmosSyncLightingParam.ConnectedDevices & LightingDeviceType.DRAM);
                }
                else
                {
                    IsConnectDRAM = false;
                }

                //动态灯效果
                CurrentLightingEffect = atmosSyncLightingParam.LightingEffect;

                //速度
                Speed = atmosSyncLightingParam.Speed;

                //方向
                Dir = Convert.ToBoolean(atmosSyncLightingParam.Dir);

                //颜色定义
                CurrentColorDef = atmosSyncLightingParam.ColorDef;

                //单色颜色
                SingleColor = Utils.Utils.CusColorToSystemColor(atmosSyncLightingParam.SingleColor);

                //主板灯效颜色列表
                if (MBoard_BaseLEDView != null)
                {
                    // Applied only when the preset holds an entry for this motherboard's Id;
                    // otherwise the motherboard keeps its current colours.
                    if (atmosSyncLightingParam.Colors.ContainsKey(MBoard_BaseLEDView.DeviceInfo.Id))
                    {
                        MBoard_BaseLEDView.LedColors = atmosSyncLightingParam.Colors[MBoard_BaseLEDView.DeviceInfo.Id];
                    }
                }

                //显卡颜色
                if (GCard_LEDViewModel != null)
                {
                    // The graphics card view model receives the whole colour dictionary, not just
                    // the entries for its own cards.
                    GCard_LEDViewModel.SetColors(atmosSyncLightingParam.Colors);
                }

                //内存颜色
                if (DRAM_LEDViewModel != null)
                {
                    foreach (KeyValuePair<string, Dictionary<int, CusColor>> valuePair in DRAM_LEDViewModel.DeviceLedColors)
                    {
                        DRAM_LEDViewModel.DeviceLedColors = atmosSyncLightingParam.Colors;
                    }
                }

                // Raises a notification for this property itself; any individual setter whose
                // value changed has already notified both param properties.
                OnPropertyChanged(nameof(AtmosSyncLightingParam));
            }
        }

        #region Visibility

        private bool _isEnableGCard;

        /// <summary>
        /// Set true in the constructor when the service reports at least one graphics card. It
        /// gates IsConnectGCard in the param setter and in Handle(DeviceConnectedEventArg), and it
        /// decides whether the graphics card panel is shown in custom-colour mode.
        /// </summary>
        public bool IsEnableGCard
        {
            get => _isEnableGCard;
            set
            {
                if (_isEnableGCard == value)
                {
                    return;
                }
                _isEnableGCard = value;
                OnPropertyChanged();
            }
        }

        private bool _isEnableMBoard;

        /// <summary>
        /// Set true only when a Z390 or X570 motherboard is reported, at the same point where
        /// MBoard_BaseLEDView is created.
        /// </summary>
        public bool IsEnableMBoard
        {
            get => _isEnableMBoard;
            set
            {
                if (_isEnableMBoard == value)
                {
                    return;
                }
                _isEnableMBoard = value;
                OnPropertyChanged();
            }
        }

        private bool _isEnableDRAM;

        /// <summary>
        /// Set true when the service reports memory. The DRAM view model itself is created whenever
        /// the device query succeeds, whether or not this flag is set.
        /// </summary>
        public bool IsEnableDRAM
        {
            get => _isEnableDRAM;
            set
            {
                if (_isEnableDRAM == value)
                {
                    return;
                }
                _isEnableDRAM = value;
                OnPropertyChanged();
            }
        }

        private bool _isShowDRAM;

        /// <summary>
        /// Visibility of the memory panel, set by ColorDefChanged. It is true only in custom-colour
        /// mode with memory present.
        /// </summary>
        public bool IsShowDRAM
        {
            get => _isShowDRAM;
            set
            {
                if (_isShowDRAM == value)
                {
                    return;
                }
                _isShowDRAM = value;
                OnPropertyChanged();
            }
        }

        private bool _isShowGCard;

        /// <summary>
        /// Visibility of the graphics card panel, set by ColorDefChanged. It is true only in
        /// custom-colour mode with a graphics card present.
        /// </summary>
        public bool IsShowGCard
        {
            get => _isShowGCard;
            set
            {
                if (_isShowGCard == value)
                {
                    return;
                }
                _isShowGCard = value;
                OnPropertyChanged();
            }
        }

        private bool _isShowMBoard;

        /// <summary>
        /// Visibility of the motherboard panel. Unlike the other two panels, ColorDefChanged sets
        /// it to IsEnableMBoard in every colour mode.
        /// </summary>
        public bool IsShowMBoard
        {
            get => _isShowMBoard;
            set
            {
                if (_isShowMBoard == value)
                {
                    return;
                }
                _isShowMBoard = value;
                OnPropertyChanged();
            }
        }

        private bool _isDirEnabled;

        /// <summary>
        /// One of three control enable flags, along with speed and colour, that are written only by
        /// LightingEffectChanged.
        /// </summary>
        public bool IsDirEnabled
        {
            get => _isDirEnabled;
            set
            {
                if (_isDirEnabled == value)
                {
                    return;
                }
                _isDirEnabled = value;
                OnPropertyChanged();
            }
        }

        private bool _isSpeedEnabled;

        public bool IsSpeedEnabled
        {
            get => _isSpeedEnabled;
            set
            {
                if (_isSpeedEnabled == value)
                {
                    return;
                }
                _isSpeedEnabled = value;
                OnPropertyChanged();
            }
        }

        private bool _isColorEnabled;

        public bool IsColorEnabled
        {
            get => _isColorEnabled;
            set
            {
                if (_isColorEnabled == value)
                {
                    return;
                }
                _isColorEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts true. LightingEffectChanged hides the colour mode choice for Effect4, Effect5,
        /// Effect7 and any effect without its own case.
        /// </summary>
        private bool _isShowColorDef = true;

        public bool IsShowColorDef
        {
            get => _isShowColorDef;
            set
            {
                if (_isShowColorDef == value)
                {
                    return;
                }
                _isShowColorDef = value;
                OnPropertyChanged();
            }
        }

        private bool _isEnableSequence;

        /// <summary>
        /// True only for Effect4 and Effect5, as set by LightingEffectChanged.
        /// </summary>
        public bool IsEnableSequence
        {
            get => _isEnableSequence;
            set
            {
                if (_isEnableSequence == value)
                {
                    return;
                }
                _isEnableSequence = value;
                OnPropertyChanged();
            }
        }

        private bool _isShowBackButton;

        /// <summary>
        /// True while a device panel is open in CurrentLEDSettingViewModel. The device click
        /// handlers set it and OnBackClick clears it.
        /// </summary>
        public bool IsShowBackButton
        {
            get => _isShowBackButton;
            set
            {
                if (_isShowBackButton == value)
                {
                    return;
                }
                _isShowBackButton = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Devices

        private List<LightingDeviceInfo> _lightingDevices;

        /// <summary>
        /// Device list returned by the service at construction. It stays null when the query throws
        /// or returns a code other than Success.
        /// </summary>
        public List<LightingDeviceInfo> LightingDevices
        {
            get => _lightingDevices;
            set
            {
                if (Equals(_lightingDevices, value))
                {
                    return;
                }
                _lightingDevices = value;
                OnPropertyChanged();
            }
        }

        private MBoard_BaseLEDView _mBoard_BaseLEDView;

        /// <summary>
        /// Created only for Z390 and X570 motherboards, as Z390_LEDViewModel or X570_LEDViewModel.
        /// Later code tests the concrete type to choose which bar LED settings to load and save.
        /// </summary>
        public MBoard_BaseLEDView MBoard_BaseLEDView
        {
            get => _mBoard_BaseLEDView;
            set
            {
                if (Equals(_mBoard_BaseLEDView, value))
                {
                    return;
                }
                _mBoard_BaseLEDView = value;
                OnPropertyChanged(nameof(Real_AtmosSyncLightingParam));
                OnPropertyChanged(nameof(AtmosSyncLightingParam));
                OnPropertyChanged();
            }
        }

        private GCard_LEDViewModel _gCard_LEDViewModel;

        /// <summary>
        /// Created only when the service lists at least one graphics card, and given just those
        /// devices.
        /// </summary>
        public GCard_LEDViewModel GCard_LEDViewModel
        {
            get => _gCard_LEDViewModel;
            set
            {
                if (Equals(_gCard_LEDViewModel, value))
                {
                    return;
                }
                _gCard_LEDViewModel = value;
                OnPropertyChanged(nameof(Real_AtmosSyncLightingParam));
                OnPropertyChanged(nameof(AtmosSyncLightingParam));
                OnPropertyChanged();
            }
        }

        private DRAM_LEDViewModel _dRAM_LEDViewModel;

        /// <summary>
        /// Given the full device list. Its DeviceLedColors map is copied into the param under its
        /// own keys.
        /// </summary>
        public DRAM_LEDViewModel DRAM_LEDViewModel
        {
            get => _dRAM_LEDViewModel;
            set
            {
                if (Equals(_dRAM_LEDViewModel, value))
                {
                    return;
                }
                _dRAM_LEDViewModel = value;
                OnPropertyChanged(nameof(Real_AtmosSyncLightingParam));
                OnPropertyChanged(nameof(AtmosSyncLightingParam));
                OnPropertyChanged();
            }
        }

        #endregion

        #region OtherParam

        private SequenceViewModel _sequenceViewModel;

        /// <summary>
        /// Supplies the device order written into the param, and OnSequenceClick shows it as a
        /// dialog.
        /// </summary>
        public SequenceViewModel SequenceViewModel
        {
            get => _sequenceViewModel;
            set
            {
                if (Equals(_sequenceViewModel, value))
                {
                    return;
                }
                _sequenceViewModel = value;
                OnPropertyChanged(nameof(Real_AtmosSyncLightingParam));
                OnPropertyChanged(nameof(AtmosSyncLightingParam));
                OnPropertyChanged();
            }
        }

        #endregion

        private Screen _currentLEDSettingViewModel;

        /// <summary>
        /// The device panel currently open for editing custom colours, or null. ColorChanged
        /// compares it with each child to decide which child receives a colour change.
        /// </summary>
        public Screen CurrentLEDSettingViewModel
        {
            get => _currentLEDSettingViewModel;
            set
            {
                if (Equals(_currentLEDSettingViewModel, value))
                {
                    return;
                }
                _currentLEDSettingViewModel = value;
                OnPropertyChanged();
            }
        }

        #endregion

        private IWindowManager windowManager;

        /// <summary>
        /// Device view models are created before SequenceViewModel, and InitConfig runs last, once
        /// the device view models and the effect list are in place. Each service call sits in its
        /// own try block, so a failure is shown in a message box and construction continues with
        /// whatever was already set up.
        /// </summary>
        public AtmosSyncViewModel(IWindowManager windowManager, IEventAggregator eventAggregator)
        {
            eventAggregator.Subscribe(this);

            this.windowManager = windowManager;

            try
            {
                LightingDevicesResult lightingDevicesResult = LightingServiceApi.GetDeviceInfo();

                if (lightingDevicesResult.Code == ErrorCode.Success)
                {
                    LightingDevices = lightingDevicesResult.LightingDevices;

                    foreach (LightingDeviceInfo lightingDeviceInfo in LightingDevices)
                    {
                        // Graphics cards and memory only set their enable flags here; their view
                        // models are built after the loop.
                        switch (lightingDeviceInfo.DeviceType)
                        {
                            case LightingDeviceType.GraphicsCard:
                                IsEnableGCard = true;
                                break;
                            case LightingDeviceType.MotherBoard:
                                // A motherboard of any other lighting version gets no view model
                                // and leaves IsEnableMBoard false.
                                switch (lightingDeviceInfo.LightingVersion)
                                {
                                    case LightingVersion.MBoard_Z390:
                                        MBoard_BaseLEDView = new Z390_LEDViewModel(lightingDeviceInfo);
                                        IsEnableMBoard = true;
                                        break;
                                    case LightingVersion.MBoard_X570:
                                        MBoard_BaseLEDView = new X570_LEDViewModel(lightingDeviceInfo);
                                        IsEnableMBoard = true;
                                        break;
                                }
                                break;
                            case LightingDeviceType.DRAM:
                                IsEnableDRAM = true;
                                break;
                        }
                    }

                    List<LightingDeviceInfo> gCardLightingInfos = LightingDevices
                        .Where(x => x.DeviceType == LightingDeviceType.GraphicsCard).ToList();

                    // With zero cards GCard_LEDViewModel stays null, and the graphics card colour
                    // loops are skipped.
                    if (gCardLightingInfos.Count() > 0)
                    {
                        GCard_LEDViewModel = new GCard_LEDViewModel(gCardLightingInfos);
                    }

                    DRAM_LEDViewModel = new DRAM_LEDViewModel(LightingDevices);
                }
            }
            catch (Exception e)
            {
                Utils.Utils.ShowMessageBox(windowManager, e.Message);
            }

            SequenceViewModel = new SequenceViewModel();

            try
            {
                // A Success code from RazerStatus adds Effect7 to the choices; any other code
                // leaves the list unchanged.
                BaseResult result = LightingServiceApi.RazerStatus();

                if (result.Code == ErrorCode.Success)
                {
                    LightingEffects.Add(LightingEffect.Effect7);
                }
            }
            catch (Exception e)
            {
                Utils.Utils.ShowMessageBox(windowManager, e.Message);
            }

            // Selects the stored preset, but does not apply the preset's param itself.
            InitConfig();
        }

        /// <summary>
        /// Sends the Real_ param, encoded by Utils, to the service as AtmosSync_SetParam, then
        /// stores the other param into the selected preset. If any step throws, the message is
        /// shown and the later steps, including persisting, do not run.
        /// </summary>
        public void Save()
        {
            try
            {
                ExcuteParamAtmosSync excuteParamAtmosSync = new ExcuteParamAtmosSync
                {
                    Method = DeviceMethod.AtmosSync_SetParam,
                    Param = Utils.Utils.LightingParamToJsonToBase64String(Real_AtmosSyncLightingParam),
                };
                // Bar LED counts are pushed before the effect is executed, and only while the
                // motherboard is marked connected.
                if (IsConnectMBoard)
                {
                    SetBarLedCount();
                }
                LightingServiceApi.ExcuteAtmosSync(excuteParamAtmosSync);

                SaveConfig();
            }
            catch (Exception e)
            {
                Utils.Utils.ShowMessageBox(windowManager, e.Message);
            }
        }

        #region 动态灯处理

        /// <summary>
        /// Routes a colour from the picker. In custom-colour mode it goes to whichever child panel
        /// is open, and nothing happens if none is open. In single-colour mode it becomes
        /// SingleColor, and in any other mode it is ignored.
        /// </summary>
        public void ColorChanged(ColorEventArgs colorEvent)
        {
            if (CurrentColorDef == ColorDef.CusColor)
            {
                if (MBoard_BaseLEDView != null && MBoard_BaseLEDView.Equals(CurrentLEDSettingViewModel))
                {
                    MBoard_BaseLEDView.ColorChanged(colorEvent);
                    return;
                }
                if (GCard_LEDViewModel != null && GCard_LEDViewModel.Equals(CurrentLEDSettingViewModel))
                {
                    GCard_LEDViewModel.ColorChanged(colorEvent);
                    return;
                }
                if (DRAM_LEDViewModel != null && DRAM_LEDViewModel.Equals(CurrentLEDSettingViewModel))
                {
                    DRAM_LEDViewModel.ColorChanged(colorEvent);
                    return;
                }
            }
            else if (CurrentColorDef == ColorDef.SingleColor)
            {
                SingleColor = colorEvent.Color;
            }
        }

        /// <summary>
        /// Recomputes the allowed colour modes and the control states for CurrentLightingEffect.
        /// The previous colour mode is kept when it is still allowed; otherwise the first allowed
        /// mode is chosen. For example, moving from Effect1 in CusColor to Kudan_Effect100 switches
        /// to SingleColor, and moving to Effect4 switches to None.
        /// </summary>
        public virtual void LightingEffectChanged()
        {
            ColorDef colorDef = CurrentColorDef;

            switch (CurrentLightingEffect)
            {
                case LightingEffect.Effect1:
                case LightingEffect.Effect2:
                case LightingEffect.Effect3:
                case LightingEffect.Effect6:
                case LightingEffect.Effect8:
                    ColorDefs = new BindableCollection<ColorDef> { ColorDef.SingleColor, ColorDef.CusColor };
                    break;
                case LightingEffect.Kudan_Effect100:
                    ColorDefs = new BindableCollection<ColorDef> { ColorDef.SingleColor };
                    break;
                default:
                    ColorDefs = new BindableCollection<ColorDef> { ColorDef.None };
                    break;
            }

            // Every branch above puts exactly one or two items in ColorDefs, so First() always has
            // an item to return.
            if (ColorDefs.Contains(colorDef))
            {
                CurrentColorDef = colorDef;
            }
            else
            {
                CurrentColorDef = ColorDefs.First();
            }

            // All four flags are reset to true first, so each case below only clears the ones it
            // disables.
            IsShowColorDef = true;
            IsDirEnabled = true;
            IsSpeedEnabled = true;
            IsColorEnabled = true;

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
                    IsColorEnabled = false;
                    IsShowColorDef = false;
                    break;
                case LightingEffect.Kudan_Effect100:
                    IsDirEnabled = false;
                    break;
                case LightingEffect.Effect6:
                    break;
                // Effect7 shares the default case: the colour, speed and direction controls are
                // disabled and the colour mode choice is hidden.
                case LightingEffect.Effect7:
                default:
                    IsShowColorDef = false;
                    IsDirEnabled = false;
                    IsSpeedEnabled = false;
                    IsColorEnabled = false;
                    break;
            }

            switch (CurrentLightingEffect)
            {
                case LightingEffect.Effect4:
                case LightingEffect.Effect5:
                    IsEnableSequence = true;
                    break;
                default:
                    IsEnableSequence = false;
                    break;
            }
        }

        /// <summary>
        /// Updates panel visibility for CurrentColorDef and passes the mode to every existing
        /// child. Outside custom-colour mode, any open panel is closed first through OnBackClick,
        /// and only the motherboard panel stays visible, provided a supported motherboard exists.
        /// </summary>
        public void ColorDefChanged()
        {
            switch (CurrentColorDef)
            {
                case ColorDef.CusColor:
                    IsShowMBoard = IsEnableMBoard;
                    IsShowGCard = IsEnableGCard;
                    IsShowDRAM = IsEnableDRAM;
                    break;
                case ColorDef.SingleColor:
                    // Copies the current single colour into PaletteColor so the picker shows it.
                    PaletteColor = SingleColor;
                    OnBackClick();
                    IsShowGCard = false;
                    IsShowMBoard = IsEnableMBoard;
                    IsShowDRAM = false;
                    break;
                case ColorDef.Gradient:
                    OnBackClick();
                    IsShowGCard = false;
                    IsShowMBoard = IsEnableMBoard;
                    IsShowDRAM = false;
                    break;
                default:
                    OnBackClick();
                    IsShowGCard = false;
                    IsShowMBoard = IsEnableMBoard;
                    IsShowDRAM = false;
                    break;
            }

            if (MBoard_BaseLEDView != null)
            {
                MBoard_BaseLEDView.ColorDefChanged(CurrentColorDef);
            }
            if (GCard_LEDViewModel != null)
            {
                GCard_LEDViewModel.ColorDefChanged(CurrentColorDef);
            }
            if (DRAM_LEDViewModel != null)
            {
                DRAM_LEDViewModel.ColorDefChanged(CurrentColorDef);
            }
        }

        /// <summary>
        /// Opens the graphics card panel; the two handlers below do the same for the motherboard
        /// and memory.
        /// </summary>
        public void OnGCardClick()
        {
            CurrentLEDSettingViewModel = GCard_LEDViewModel;
            IsShowBackButton = true;
        }

        public void OnMBoardClick()
        {
            CurrentLEDSettingViewModel = MBoard_BaseLEDView;
            IsShowBackButton = true;
        }

        public void OnDRAMClick()
        {
            CurrentLEDSettingViewModel = DRAM_LEDViewModel;
            IsShowBackButton = true;
        }

        /// <summary>
        /// Closes any open panel. ColorDefChanged calls it whenever the mode is not custom colour.
        /// </summary>
        public void OnBackClick()
        {
            IsShowBackButton = false;
            CurrentLEDSettingViewModel = null;
        }

        /// <summary>
        /// Shows the sequence editor as a modal dialog. The order it holds is read the next time a
        /// param is built.
        /// </summary>
        public void OnSequenceClick()
        {
            windowManager.ShowDialog(SequenceViewModel);
        }

        #endregion

        #region 方案选择

        private Device_BaseConfig _oldSelectedConfig;

        /// <summary>
        /// The selection before the last change. EditConfigFinished uses it to restore the
        /// selection when an edit is cancelled or produces no preset.
        /// </summary>
        public Device_BaseConfig OldSelectedConfig
        {
            get => _oldSelectedConfig;
            set
            {
                if (Equals(_oldSelectedConfig, value))
                {
                    return;
                }
                _oldSelectedConfig = value;
                OnPropertyChanged();
            }
        }

        private Device_BaseConfig _selectedConfig;

        /// <summary>
        /// Uses reference inequality, and on each change records the previous selection in
        /// OldSelectedConfig before storing the new one.
        /// </summary>
        public Device_BaseConfig SelectedConfig
        {
            get => _selectedConfig;
            set
            {
                if (_selectedConfig != value)
                {
                    OldSelectedConfig = _selectedConfig;
                    _selectedConfig = value;
                    this.NotifyOfPropertyChange(() => this.SelectedConfig);
                }
            }
        }

        private BindableCollection<Device_BaseConfig> _Configs = new BindableCollection<Device_BaseConfig>();

        /// <summary>
        /// Presets shown in the list. SaveConfig writes them back to ConfigManager in this order.
        /// </summary>
        public BindableCollection<Device_BaseConfig> Configs
        {
            get => _Configs;
            set
            {
                if (Equals(_Configs, value))
                {
                    return;
                }
                _Configs = value;
                OnPropertyChanged();
            }
        }

        private bool _isEditingConfig;

        public bool IsEditingConfig
        {
            get => _isEditingConfig;
            set
            {
                if (_isEditingConfig == value)
                {
                    return;
                }
                _isEditingConfig = value;
                OnPropertyChanged();
            }
        }

        private bool _canDeleteConfig = false;

        /// <summary>
        /// True only while more than one preset exists, so the last preset cannot be deleted.
        /// </summary>
        public bool CanDeleteConfig
        {
            get => _canDeleteConfig;
            set
            {
                if (_canDeleteConfig == value)
                {
                    return;
                }
                _canDeleteConfig = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns a new AtmosSync_Config with only its name set; SaveConfig later fills in its
        /// LightingParam.
        /// </summary>
        protected Device_BaseConfig CreateConfig(string name)
        {
            return new AtmosSync_Config()
            {
                Name = name
            };
        }
        /// <summary>
        /// Set to 1 by NewConfig and 2 by EditConfig, and EditConfigFinished uses it to choose
        /// between adding and renaming. At 0, before either has been called, a finished edit only
        /// recomputes CanDeleteConfig and saves.
        /// </summary>
        private int editMode = 0;

        /// <summary>
        /// 添加新方案
        /// </summary>
        public void NewConfig()
        {
            // Remembers the current selection and then clears it, so a cancelled add can restore
            // it.
            OldSelectedConfig = SelectedConfig;

            SelectedConfig = null;

            IsEditingConfig = true;

            editMode = 1;
        }

        /// <summary>
        /// 编辑方案
        /// </summary>
        public void EditConfig()
        {
            OldSelectedConfig = SelectedConfig;

            IsEditingConfig = true;

            editMode = 2;
        }

        /// <summary>
        /// 删除方案
        /// </summary>
        public void DeleteConfig()
        {
            // Delete does nothing when only one preset remains. Otherwise the selected preset is
            // removed and the first remaining one is selected; with three presets, deleting the
            // second selects the first and leaves CanDeleteConfig true.
            if (Configs.Count > 1)
            {
                Configs.Remove(SelectedConfig);
                SelectedConfig = Configs.First();
            }

            CanDeleteConfig = Configs != null && Configs.Count > 1;
        }

        /// <summary>
        /// Finishes an add or rename with the entered text. Empty or null text cancels and restores
        /// the earlier selection. Otherwise the preset list is updated and everything is persisted
        /// through SaveConfig, which also writes the current lighting state into the selected
        /// preset.
        /// </summary>
        public void EditConfigFinished(TextEventArgs args)
        {
            if (!string.IsNullOrEmpty(args.Text))
            {
                if (editMode == 2)
                {
                    if (SelectedConfig != null)
                    {
                        SelectedConfig.Name = args.Text;
                    }
                }
                else if (editMode == 1)
                {
                    Device_BaseConfig device_BaseConfig = CreateConfig(args.Text);
                    if (device_BaseConfig != null)
                    {
                        if (Configs == null)
                        {
                            Configs = new BindableCollection<Device_BaseConfig>();
                        }
                        Configs.Add(device_BaseConfig);
                        SelectedConfig = device_BaseConfig;
                    }
                    else
                    {
                        SelectedConfig = OldSelectedConfig;
                    }
                }

                CanDeleteConfig = Configs != null && Configs.Count > 1;

                SaveConfig();
            }
            else
            {
                SelectedConfig = OldSelectedConfig;
            }
        }

        /// <summary>
        /// Applies the newly selected preset. Its param is spread over the view model, the
        /// motherboard gets its model-specific bar LED settings, and the sequence is set from the
        /// rebuilt param. Save then pushes the result to the service and persists it.
        /// </summary>
        public void CurrentConfigChanged()
        {
            if (SelectedConfig != null)
            {
                AtmosSync_Config atmosSync_Config = SelectedConfig as AtmosSync_Config;

                AtmosSyncLightingParam = atmosSync_Config.LightingParam;
                if (MBoard_BaseLEDView != null)
                {
                    // Z390 models take a single bar LED count and X570 models take an X570Param.
                    // The null-conditional reads pass null when the preset has no OtherParam.
                    if (MBoard_BaseLEDView is Z390_LEDViewModel)
                    {
                        MBoard_BaseLEDView.SetConfig(atmosSync_Config?.OtherParam?.BarLedCount);
                    }
                    if (MBoard_BaseLEDView is X570_LEDViewModel)
                    {
                        MBoard_BaseLEDView.SetConfig(atmosSync_Config?.OtherParam?.X570Param);
                    }
                }
                // AtmosSyncLightingParam here is the getter, which builds a new param whose
                // DeviceSequence is filled from SequenceViewModel.Sequence.
                SequenceViewModel.Sequence = AtmosSyncLightingParam?.DeviceSequence;
                Save();
            }
        }

        /// <summary>
        /// Normalises the stored presets before use. A null list becomes empty, an empty list gets
        /// one default preset, and an index past the end is reset to 0; with 2 stored presets and
        /// SelectedIndex 4, for example, the first preset is selected. The stored presets are then
        /// copied into Configs.
        /// </summary>
        public void InitConfig()
        {
            if (ConfigManager.Config.AtmosSyncConfig.Configs == null)
            {
                ConfigManager.Config.AtmosSyncConfig.Configs = new List<AtmosSync_Config>();
            }
            if (ConfigManager.Config.AtmosSyncConfig.Configs.Count <= 0)
            {
                ConfigManager.Config.AtmosSyncConfig.SelectedIndex = 0;
                ConfigManager.Config.AtmosSyncConfig.Configs.Add(new AtmosSync_Config());
            }
            if (ConfigManager.Config.AtmosSyncConfig.SelectedIndex > ConfigManager.Config.AtmosSyncConfig.Configs.Count - 1)
            {
                ConfigManager.Config.AtmosSyncConfig.SelectedIndex = 0;
            }
            int selectedIndex = ConfigManager.Config.AtmosSyncConfig.SelectedIndex;
            // SelectedConfig is set before Configs is refilled, and its setter records the
            // previous selection as OldSelectedConfig.
            SelectedConfig = ConfigManager.Config.AtmosSyncConfig.Configs[selectedIndex];
            Configs.Clear();
            Configs.AddRange(ConfigManager.Config.AtmosSyncConfig.Configs);
            CanDeleteConfig = Configs.Count > 1;
        }

        /// <summary>
        /// Writes the current state into the selected preset and persists all presets. The preset
        /// gets the output of the AtmosSyncLightingParam getter, not the Real_ one sent to the
        /// service, plus bar LED counts from the motherboard model in use. Nothing is written when
        /// no preset is selected.
        /// </summary>
        public void SaveConfig()
        {
            if (SelectedConfig != null)
            {
                AtmosSync_Config atmosSync_Config = SelectedConfig as AtmosSync_Config;
                atmosSync_Config.LightingParam = AtmosSyncLightingParam;
                if (MBoard_BaseLEDView != null)
                {
                    // OtherParam is created on the first save that has a motherboard. Settings for
                    // a motherboard model not in use are left as they were.
                    atmosSync_Config.OtherParam = atmosSync_Config.OtherParam ?? new AtmosSyncOtherParam();
                    if (MBoard_BaseLEDView is Z390_LEDViewModel)
                    {
                        atmosSync_Config.OtherParam.BarLedCount = (MBoard_BaseLEDView as Z390_LEDViewModel).BarLedCount;
                    }
                    if (MBoard_BaseLEDView is X570_LEDViewModel)
                    {
                        if (atmosSync_Config.OtherParam.X570Param == null)
                        {
                            atmosSync_Config.OtherParam.X570Param = new X570AtmosSyncParam();
                        }
                        atmosSync_Config.OtherParam.X570Param.BarLedCount5V1 = (MBoard_BaseLEDView as X570_LEDViewModel).BarLedCount5V1;
                        atmosSync_Config.OtherParam.X570Param.BarLedCount5V2 = (MBoard_BaseLEDView as X570_LEDViewModel).BarLedCount5V2;
                    }
                }
                // The stored list is rebuilt from Configs, so its order and SelectedIndex follow
                // the on-screen list. An entry that is not an AtmosSync_Config becomes null.
                ConfigManager.Config.AtmosSyncConfig.Configs = new List<AtmosSync_Config>(Configs.Select(x => x as AtmosSync_Config));
                ConfigManager.Config.AtmosSyncConfig.SelectedIndex = Configs.IndexOf(SelectedConfig);
                ConfigManager.SaveConfig();
            }
        }

        #endregion 方案选择

        /// <summary>
        /// Asks the motherboard view model to send its bar LED counts to the device; Save calls
        /// this only while the motherboard is connected.
        /// </summary>
        private void SetBarLedCount()
        {
            if (MBoard_BaseLEDView != null)
            {
                MBoard_BaseLEDView.SetBarLedCountToDevice();
            }
        }

        /// <summary>
        /// Refreshes the choice lists. The selections are cleared to None, both lists are emptied
        /// and refilled with the same items in the same order, and the saved selections are
        /// restored. Clearing and refilling raises collection notifications, so bound lists rebuild
        /// their displayed items.
        /// </summary>
        public void Handle(LanguageChangedEventArg arg)
        {
            LightingEffect lightingEffect = CurrentLightingEffect;
            ColorDef colorDef = CurrentColorDef;

            // Setting the selections to None first makes the later restore a real change, so their
            // setters raise notifications again even though the final values equal the old ones.
            CurrentLightingEffect = LightingEffect.None;
            CurrentColorDef = ColorDef.None;

            List<LightingEffect> lightingEffects = LightingEffects.ToList();
            LightingEffects.Clear();
            LightingEffects.AddRange(lightingEffects);

            List<ColorDef> colorDefs = ColorDefs.ToList();
            ColorDefs.Clear();
            ColorDefs.AddRange(colorDefs);

            CurrentLightingEffect = lightingEffect;
            CurrentColorDef = colorDef;
        }

        /// <summary>
        /// Applies a connect or disconnect message for one device type and then saves, but only for
        /// device types found at startup; other types and null messages are ignored. Save runs even
        /// if the connected flag already held that value.
        /// </summary>
        public void Handle(DeviceConnectedEventArg arg)
        {
            if (arg == null)
            {
                return;
            }

            if (arg.DeviceType == LightingDeviceType.GraphicsCard)
            {
                if (IsEnableGCard)
                {
                    IsConnectGCard = arg.IsConnected;
                    Save();
                }
            }
            else if (arg.DeviceType == LightingDeviceType.MotherBoard)
            {
                if (IsEnableMBoard)
                {
                    IsConnectMBoard = arg.IsConnected;
                    Save();
                }
            }
            else if (arg.DeviceType == LightingDeviceType.DRAM && IsEnableDRAM)
            {
                IsConnectDRAM = arg.IsConnected;
                Save();
            }
        }

        #region const

        private const uint LEDCount_MBoard_Z390 = 71;
        /// <summary>
        /// Every graphics card lighting version maps to one LED, so each card contributes a single
        /// colour entry at index 0.
        /// </summary>
        private const uint LEDCount_GCard_V = 1;
        private const uint LEDCount_GCard_N = 1;
        private const uint LEDCount_GCard_RNG = 1;
        private const uint LEDCount_GCard_KUDAN = 1;
        #endregion
    }
}
