using nordeTia.DynamikLight.ViewModels;
using System;
using System.Windows;
using System.Windows.Data;

namespace nordeTia.DynamikLight.Views
{
    /// <summary>
    /// Main window. It shows and hides itself from ShellViewModel.IsShow; the window manager calls
    /// Show() once whatever IsShow says, so the value is applied again after loading (minimise at
    /// start-up).
    /// </summary>
    public partial class ShellView : Window
    {
        public static readonly DependencyProperty IsShowProperty = DependencyProperty.Register(
            "IsShow", typeof(bool), typeof(ShellView), new PropertyMetadata(true, (d, e) => ((ShellView)d).ApplyIsShow()));

        public bool IsShow
        {
            get { return (bool)GetValue(IsShowProperty); }
            set { SetValue(IsShowProperty, value); }
        }

        public ShellView()
        {
            InitializeComponent();
            // A binding passes changes made on other threads (pipe, CanCloseAsync) to the UI thread.
            SetBinding(IsShowProperty, new Binding("IsShow"));
            Loaded += (sender, e) => Dispatcher.BeginInvoke(new Action(ApplyIsShow));
            // The minimise button hides the window to the tray.
            StateChanged += (sender, e) =>
            {
                if (WindowState == WindowState.Minimized)
                    (DataContext as ShellViewModel)?.Hide();
            };
            // The close button goes through ShellViewModel.CanCloseAsync (window manager); once the
            // window really closes, the program ends as ShellViewModel.Close does.
            Closed += (sender, e) => Application.Current.Shutdown();
        }

        private void ApplyIsShow()
        {
            // Before loading the window manager's Show() is still to come; after closing nothing is left to show.
            if (!IsLoaded)
                return;
            if (IsShow)
            {
                Show();
                if (WindowState == WindowState.Minimized)
                    WindowState = WindowState.Normal;
                Activate();
            }
            else
            {
                Hide();
            }
        }
    }
}
