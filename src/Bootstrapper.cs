/*
 * Stylet bootstrapper with ShellViewModel as the root view-model. It registers the view manager
 * and three factory interfaces, and it sets the global Json.NET defaults.
 */
using nordeTia.DynamikLight.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Stylet;
using StyletIoC;
using System.Windows;

namespace nordeTia.DynamikLight
{
    /// <summary>
    /// Bootstrapper基类
    /// </summary>
    public class Bootstrapper : Bootstrapper<ShellViewModel>
    {
        protected override void ConfigureIoC(IStyletIoCBuilder builder)
        {
            base.ConfigureIoC(builder);
            builder.Bind<IViewManager>().To<ViewManager>();
            // ToAbstractFactory makes StyletIoC generate the factory implementation from the
            // interface.
            builder.Bind<IDeviceInfoViewModelFactory>().ToAbstractFactory();
            builder.Bind<ISettingViewModelFactory>().ToAbstractFactory();
            builder.Bind<IAtmosSyncViewModelFactory>().ToAbstractFactory();
        }

        protected override void Configure()
        {
            // This applies to every JsonConvert call made without explicit settings, including
            // ConfigManager's save and load.
            JsonConvert.DefaultSettings = () => new JsonSerializerSettings { ContractResolver = new NullToEmptyStringResolver() };
        }
    }
}
