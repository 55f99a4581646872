/*
 * Describes a lighting device connection change: which device type it concerns and whether it is
 * now connected.
 */
namespace nordeTia.DynamikLight.ViewModels.AtmosSyncViewModels {
  using nordeTia.DynamikLight.Models;
using nordeTia.DynamikLight.Utils;

  public class DeviceConnectedEventArg
  {
    /// <summary>
    /// 设备类型
    /// </summary>
    public LightingDeviceType DeviceType { get; set; }

    /// <summary>
    /// 连接状态
    /// </summary>
    public bool IsConnected { get; set; }
  }
}
