// Part of the project's stand-in for the Stylet MVVM library (not the library itself).
using System.Windows;

namespace Stylet.Xaml
{
    /// <summary>
    /// Goes in App.xaml as the application's resources; setting Bootstrapper hands the application to it.
    /// </summary>
    public class ApplicationLoader : ResourceDictionary
    {
        private IBootstrapper bootstrapper;

        public IBootstrapper Bootstrapper
        {
            get { return bootstrapper; }
            set
            {
                bootstrapper = value;
                bootstrapper?.Setup(Application.Current);
            }
        }
    }
}
