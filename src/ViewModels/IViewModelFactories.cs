/*
 * Three factory interfaces, each returning one view model type, so callers can get new DeviceInfo,
 * Setting and AtmosSync view models without constructing them.
 */
using nordeTia.DynamikLight.ViewModels.AtmosSyncViewModels;

namespace nordeTia.DynamikLight.ViewModels
{
    // The IoC container implements these (Bootstrapper: ToAbstractFactory).

    public interface IDeviceInfoViewModelFactory
    {
        DeviceInfoViewModel CreateDeviceInfoViewModel();
    }

    public interface ISettingViewModelFactory
    {
        SettingViewModel CreateSettingViewModel();
    }

    public interface IAtmosSyncViewModelFactory
    {
        AtmosSyncViewModel CreateAtmosSyncViewModel();
    }
}
