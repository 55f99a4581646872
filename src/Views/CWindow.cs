using System.Windows;

namespace nordeTia.DynamikLight.Views
{
    /// <summary>
    /// Base window of the device windows and dialogs. DoActive is bound to the view model
    /// (DeviceBase.ActiveWindow); turning it true brings the window to the front.
    /// </summary>
    public class CWindow : Window
    {
        public static readonly DependencyProperty DoActiveProperty = DependencyProperty.Register(
            "DoActive", typeof(bool), typeof(CWindow), new PropertyMetadata(false, DoActivePropertyChangedCallback));

        public bool DoActive
        {
            get { return (bool)GetValue(DoActiveProperty); }
            set { SetValue(DoActiveProperty, value); }
        }

        private static void DoActivePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CWindow window && (bool)e.NewValue)
            {
                if (window.WindowState == WindowState.Minimized)
                    window.WindowState = WindowState.Normal;
                window.Activate();
            }
        }
    }
}
