namespace nordeTia.DynamikLight.ViewModels.AtmosSyncViewModels {
  using nordeTia.DynamikLight.Models;
  using nordeTia.DynamikLight.Models.Param;
  using nordeTia.DynamikLight.Utils;
  using System.Collections.Generic;

  public class X570_LEDViewModel : MBoard_BaseLEDView {
    #region Public Fields

    public uint barLedCount5V1;
    public uint barLedCount5V2;

    #endregion Public Fields

    #region Private Fields

    /// <summary>
    /// Screen LED key to hardware LED indexes. Keys 0 to 12 are fixed, some driving two hardware
    /// LEDs. Keys from 13 on are added by the constructor.
    /// </summary>
    private Dictionary<int, List<int>> ledKeyMap = new Dictionary<int, List<int>> {
          { 0, new List<int>{ 18} },
         {  1, new List<int>{ 19} },
         {  2, new List<int>{ 14} },
         {  3, new List<int>{ 15} },
         {  4, new List<int>{ 16} },
         {  5, new List<int>{ 17} },
         {  6, new List<int>{ 2, 3} },
         {  7, new List<int>{ 4, 5} },
         {  8, new List<int>{ 6, 7} },
         {  9, new List<int>{ 8, 9} },
         {  10, new List<int>{ 10, 11} },
         {  11, new List<int>{ 12, 13} },
         {  12, new List<int>{ 0, 1} },
      };

    private List<ColorButtonModel> fiveV1ColorButtons = new List<ColorButtonModel>();

    private List<ColorButtonModel> fiveV2ColorButtons = new List<ColorButtonModel>();

    #endregion Private Fields

    #region Public Constructors

    public X570_LEDViewModel(LightingDeviceInfo deviceInfo) : base(deviceInfo) {
      // Adds keys 13 to 132, one to one onto hardware 20 to 139; e.g. key 13 -> 20 and key 132 ->
      // 139. This must run before the button loop, which sizes itself by LedKeyMap.Count (133).
      for (var i = 0; i < 120; i++) {
        LedKeyMap.Add(i + 13, new List<int>() { i + 20 });
      }
      for (var i = 0; i < LedKeyMap.Count; i++) {
        var model = new ColorButtonModel() {
          Color = System.Windows.Media.Colors.Red
        };
        CusColors.Add(i, model);
        // Keys 13 to 72 fill the first strip list and keys 73 to 132 fill the second, 60 each.
        // Both lists hold the same model objects as CusColors, so IsShow changes show in both.
        if (i >= 13 && i < 73) {
          _5V1ColorButtons.Add(model);
        }

        if (i >= 73 && i < 133) {
          _5V2ColorButtons.Add(model);
        }
      }
      // The fields start at 0, so these assignments pass the equality check and run the show/hide
      // loops.
      BarLedCount5V1 = 40;
      BarLedCount5V2 = 40;
    }

    #endregion Public Constructors

    #region Public Properties

    public uint BarLedCount5V1 {
      get { return barLedCount5V1; }
      set {
        if (barLedCount5V1 == value) {
          return;
        }

        barLedCount5V1 = value;
        // Hide all 60 first, then show the first count buttons; e.g. 40 shows indexes 0 to 39
        // (screen keys 13 to 52). The list holds 60, so the count is expected to stay within 0 to
        // 60.
        for (var i = 0; i < 60; i++) {
          _5V1ColorButtons[i].IsShow = false;
        }

        for (var i = 0; i < barLedCount5V1; i++) {
          _5V1ColorButtons[i].IsShow = true;
        }

        NotifyOfPropertyChange(nameof(BarLedCount5V1));
      }
    }

    public uint BarLedCount5V2 {
      get { return barLedCount5V2; }
      set {
        if (barLedCount5V2 == value) {
          return;
        }

        barLedCount5V2 = value;
        // Same rule as the first strip, over screen keys 73 to 132.
        for (var i = 0; i < 60; i++) {
          _5V2ColorButtons[i].IsShow = false;
        }

        for (var i = 0; i < barLedCount5V2; i++) {
          _5V2ColorButtons[i].IsShow = true;
        }

        NotifyOfPropertyChange(nameof(BarLedCount5V2));
      }
    }

    protected override Dictionary<int, List<int>> LedKeyMap {
      get { return ledKeyMap; }
      set {
        if (Equals(ledKeyMap, value)) {
          return;
        }

        ledKeyMap = value;
        OnPropertyChanged(nameof(LedKeyMap));
      }
    }

    public List<ColorButtonModel> _5V1ColorButtons {
      get { return fiveV1ColorButtons; }
      set {
        if (Equals(fiveV1ColorButtons, value)) {
          return;
        }

        fiveV1ColorButtons = value;
        OnPropertyChanged(nameof(_5V1ColorButtons));
      }
    }

    public List<ColorButtonModel> _5V2ColorButtons {
      get { return fiveV2ColorButtons; }
      set {
        if (Equals(fiveV2ColorButtons, value)) {
          return;
        }

        fiveV2ColorButtons = value;
        OnPropertyChanged(nameof(_5V2ColorButtons));
      }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Sends the current counts to the lighting service for this device. The param goes as a string
    /// built by LightingParamToJsonToBase64String.
    /// </summary>
    public override void SetBarLedCountToDevice() {
      var param = new X570_BarLedCountParam();
      // 将设置好的LED个数值下发到设备
      var excuteParam = new ExcuteParam();
      excuteParam.Id = DeviceInfo.Id;
      param.BarLedCount5V1 = BarLedCount5V1;
      param.BarLedCount5V2 = BarLedCount5V2;
      excuteParam.Method = DeviceMethod.X570_SetBarLedCount;
      excuteParam.Param = Utils.LightingParamToJsonToBase64String(param);
      LightingServiceApi.Excute(excuteParam);
    }

    public override void SetConfig(object obj) {
      // Any other object type is ignored, and the current counts stay.
      if (obj != null && obj is X570AtmosSyncParam) {
        var config = obj as X570AtmosSyncParam;
        BarLedCount5V1 = config.BarLedCount5V1;
        BarLedCount5V2 = config.BarLedCount5V2;
      }
    }

    #endregion Public Methods
  }

  public class Z390_LEDViewModel : MBoard_BaseLEDView {
    #region Public Fields

    public uint barLedCount;
    #endregion Public Fields

    #region Private Fields
    /// <summary>
    /// Keys 0 to 20 map to one or two hardware LEDs, not in key order. Keys 21 to 50 are the strip
    /// LEDs, one to one onto hardware 41 to 70.
    /// </summary>
    private Dictionary<int, List<int>> ledKeyMap = new Dictionary<int, List<int>> {
          { 0, new List<int>{ 33, 34} },
         {  1, new List<int>{ 35, 36} },
         {  2, new List<int>{ 37, 38} },
         {  3, new List<int>{ 39, 40} },

         {  4, new List<int>{ 31, 32} },
         {  5, new List<int>{ 29, 30} },
         {  6, new List<int>{ 27, 28} },
         {  7, new List<int>{ 25, 26} },
         {  8, new List<int>{ 23, 24} },
         {  9, new List<int>{ 19, 20} },
         {  10, new List<int>{ 21, 22} },
         {  11, new List<int>{ 13, 14} },
         {  12, new List<int>{ 15, 16} },
         {  13, new List<int>{ 17, 18} },
         {  14, new List<int>{ 11, 12} },
         {  15, new List<int>{ 9, 10} },
         {  16, new List<int>{ 7, 8} },
         {  17, new List<int>{ 5, 6} },
         {  18, new List<int>{ 3, 4} },
         {  19, new List<int>{ 1, 2} },
         {  20, new List<int>{ 0} },

         {  21, new List<int>{ 41} },
         {  22, new List<int>{ 42} },
         {  23, new List<int>{ 43} },
         {  24, new List<int>{ 44} },
         {  25, new List<int>{ 45} },
         {  26, new List<int>{ 46} },
         {  27, new List<int>{ 47} },
         {  28, new List<int>{ 48} },
         {  29, new List<int>{ 49} },
         {  30, new List<int>{ 50} },
         {  31, new List<int>{ 51} },
         {  32, new List<int>{ 52} },
         {  33, new List<int>{ 53} },
         {  34, new List<int>{ 54} },
         {  35, new List<int>{ 55} },
         {  36, new List<int>{ 56} },
         {  37, new List<int>{ 57} },
         {  38, new List<int>{ 58} },
         {  39, new List<int>{ 59} },
         {  40, new List<int>{ 60} },
         {  41, new List<int>{ 61} },
         {  42, new List<int>{ 62} },
         {  43, new List<int>{ 63} },
         {  44, new List<int>{ 64} },
         {  45, new List<int>{ 65} },
         {  46, new List<int>{ 66} },
         {  47, new List<int>{ 67} },
         {  48, new List<int>{ 68} },
         {  49, new List<int>{ 69} },
         {  50, new List<int>{ 70} },

      };
    #endregion Private Fields
    #region Public Constructors

    public Z390_LEDViewModel(LightingDeviceInfo deviceInfo) : base(deviceInfo) {

      // One button per map key, 51 in all. BarLedCount works on keys 21 to 50 of these.
      for (var i = 0; i < 51; i++) {
        CusColors.Add(i, new ColorButtonModel() {
          Color = System.Windows.Media.Colors.Red
        });
      }
      BarLedCount = 20;
    }

    #endregion Public Constructors

    #region Public Properties

    public uint BarLedCount {
      get { return barLedCount; }
      set {
        if (barLedCount == value) {
          return;
        }
        barLedCount = value;
        // Clamped to the 30 strip buttons; e.g. 45 is stored as 30 and shows keys 21 to 50. The
        // equality check sees the unclamped value, so setting 45 again reruns the loops.
        if (barLedCount > 30) {
          barLedCount = 30;
        }
        int index = 21;
        for (int i = 0; i < 30; i++) {
          CusColors[index + i].IsShow = false;
        }
        for (int i = 0; i < barLedCount; i++) {
          CusColors[index + i].IsShow = true;
        }

        NotifyOfPropertyChange(nameof(BarLedCount));
      }
    }

    protected override Dictionary<int, List<int>> LedKeyMap {
      get { return ledKeyMap; }
      set {
        if (Equals(ledKeyMap, value)) {
          return;
        }

        ledKeyMap = value;
        OnPropertyChanged(nameof(LedKeyMap));
      }
    }

    #endregion Public Properties
    #region Public Methods

    public override void SetBarLedCountToDevice() {
      var param = new Z390_BarLedCountParam();
      // 将设置好的LED个数值下发到设备
      var excuteParam = new ExcuteParam();
      excuteParam.Id = DeviceInfo.Id;
      param.BarLedCount = BarLedCount;
      excuteParam.Method = DeviceMethod.Z390_SetBarLedCount;
      excuteParam.Param = Utils.LightingParamToJsonToBase64String(param);
      LightingServiceApi.Excute(excuteParam);
    }

    public override void SetConfig(object obj) {
      uint barLedCount;
      // Accepts any object whose text parses as a uint. Null or non-numeric text leaves the count
      // unchanged.
      if (obj != null && uint.TryParse(obj.ToString(), out barLedCount)) {
        BarLedCount = barLedCount;
      }
    }

    #endregion Public Methods
  }
}
