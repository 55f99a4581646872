/*
 * Z390 board page of ATMOS SYNC: 51 colour slots, each mapped to one or two LED indices through
 * ledKeyMap, plus a count of visible strip slots. The constructor fills CusColors with red slots 0
 * to 50 and then sets BarLedCount to 20, which hides slots 21 to 50 and shows 21 to 40. SetConfig
 * restores the count from stored text, and SetBarLedCountToDevice sends it to the lighting
 * service.
 */
namespace nordeTia.DynamikLight.ViewModels.AtmosSyncViewModels {
  using nordeTia.DynamikLight.Models;
  using nordeTia.DynamikLight.Models.Param;
  using nordeTia.DynamikLight.Utils;
  using System.Collections.Generic;

  public class Z390_LEDViewModel : MBoard_BaseLEDView {
    #region Public Fields

    /// <summary>
    /// Backing value of BarLedCount. It starts at 0, so the constructor's assignment of 20 is not
    /// skipped by the setter's equality check.
    /// </summary>
    public uint barLedCount;
    #endregion Public Fields

    #region Private Fields
    /// <summary>
    /// Slots 0 to 19 cover two LEDs each and slot 20 covers LED 0, together LEDs 0 to 40. Slots 21
    /// to 50 map one-to-one onto LEDs 41 to 70 (slot n to LED n + 20).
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

      // All 51 slots must exist before BarLedCount is set, because its setter indexes CusColors 21
      // to 50.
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
        // The comparison uses the unclamped value, so setting 40 while 30 is stored reruns the
        // loops and clamps to 30 again.
        if (barLedCount == value) {
          return;
        }
        barLedCount = value;
        // Only slots 21 to 50 exist for the strip, so 35 becomes 30 and shows all thirty.
        if (barLedCount > 30) {
          barLedCount = 30;
        }
        // All thirty strip slots are hidden first, then the first barLedCount of them are shown
        // again; with 12, slots 21 to 32 are visible.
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
        // Equals compares the dictionaries by reference, so a different dictionary with the same
        // entries still replaces it and raises the notification.
        if (Equals(ledKeyMap, value)) {
          return;
        }

        ledKeyMap = value;
        OnPropertyChanged(nameof(LedKeyMap));
      }
    }

    #endregion Public Properties
    #region Public Methods

    /// <summary>
    /// Sends the current, already clamped count for this device's Id with the Z390_SetBarLedCount
    /// method. The parameter object is encoded by Utils.LightingParamToJsonToBase64String into the
    /// request's Param.
    /// </summary>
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
      // obj is read through its text, so a stored number or a string such as "25" both work. Null,
      // non-numeric or negative text leaves the count unchanged.
      if (obj != null && uint.TryParse(obj.ToString(), out barLedCount)) {
        BarLedCount = barLedCount;
      }
    }

    #endregion Public Methods
  }
}
