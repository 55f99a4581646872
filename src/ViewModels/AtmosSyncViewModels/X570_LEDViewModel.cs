/*
 * Models the colour buttons of an X570 motherboard lighting view and the LED counts of its two 5V
 * bars. The constructor extends the key-to-LED map and creates one red button per key, splitting
 * keys 13–72 and 73–132 into the two bar lists. Setting a bar count hides that bar's 60 buttons
 * and re-shows the first N. SetConfig feeds saved counts through those setters, and
 * SetBarLedCountToDevice sends the current counts to the device.
 */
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
    /// Keys 0–12 are fixed entries, and one key can drive two LED indices; for example, key 6
    /// drives 2 and 3.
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
      // Appends keys 13–132, each mapped to the single LED index key + 7; for example, key 13 maps
      // to 20 and key 132 to 139.
      for (var i = 0; i < 120; i++) {
        LedKeyMap.Add(i + 13, new List<int>() { i + 20 });
      }
      for (var i = 0; i < LedKeyMap.Count; i++) {
        var model = new ColorButtonModel() {
          Color = System.Windows.Media.Colors.Red
        };
        CusColors.Add(i, model);
        // With 133 keys, indices 13–72 give the first bar its 60 buttons and 73–132 give the
        // second its 60, while keys 0–12 belong to neither.
        if (i >= 13 && i < 73) {
          _5V1ColorButtons.Add(model);
        }

        if (i >= 73 && i < 133) {
          _5V2ColorButtons.Add(model);
        }
      }
      // Runs after the lists are filled, since the setters index them; the fields start at 0, so
      // 40 differs and the first 40 buttons of each bar are shown.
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
        // Hides all 60 first, so lowering the count from 40 to 25 leaves buttons 25–39 hidden.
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
        for (var i = 0; i < 60; i++) {
          _5V2ColorButtons[i].IsShow = false;
        }

        for (var i = 0; i < barLedCount5V2; i++) {
          _5V2ColorButtons[i].IsShow = true;
        }

        NotifyOfPropertyChange(nameof(BarLedCount5V2));
      }
    }

    /// <summary>
    /// Equals compares references here, so assigning the same dictionary raises no change notice.
    /// </summary>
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

    public override void SetBarLedCountToDevice() {
      var param = new X570_BarLedCountParam();
      // 将设置好的LED个数值下发到设备
      var excuteParam = new ExcuteParam();
      excuteParam.Id = DeviceInfo.Id;
      param.BarLedCount5V1 = BarLedCount5V1;
      param.BarLedCount5V2 = BarLedCount5V2;
      excuteParam.Method = DeviceMethod.X570_SetBarLedCount;
      // Both counts travel in one serialized parameter, tagged with this device's Id.
      excuteParam.Param = Utils.LightingParamToJsonToBase64String(param);
      LightingServiceApi.Excute(excuteParam);
    }

    public override void SetConfig(object obj) {
      // Anything other than an X570AtmosSyncParam, including null, is ignored; values go through
      // the setters so visibility and notifications update.
      if (obj != null && obj is X570AtmosSyncParam) {
        var config = obj as X570AtmosSyncParam;
        BarLedCount5V1 = config.BarLedCount5V1;
        BarLedCount5V2 = config.BarLedCount5V2;
      }
    }

    #endregion Public Methods
  }
}
