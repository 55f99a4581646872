using nordeTia.DynamikLight.ViewModels;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace nordeTia.DynamikLight.Views
{
    /// <summary>
    /// Message box dialog. ImageIcon is a System.Drawing.Icon, so it is turned into an image here.
    /// </summary>
    public partial class MessageBoxView : Window
    {
        public MessageBoxView()
        {
            InitializeComponent();
            // Setup has run before the view is made, so the icon is known once the model arrives.
            DataContextChanged += (sender, e) =>
            {
                System.Drawing.Icon icon = (e.NewValue as MessageBoxViewModel)?.ImageIcon;
                if (icon == null)
                    return;
                IconImage.Source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                IconImage.Visibility = Visibility.Visible;
            };
        }
    }
}
