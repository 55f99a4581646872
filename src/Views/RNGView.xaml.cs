/*
 * Code-behind only runs InitializeComponent, which builds the view from its XAML.
 */
namespace nordeTia.DynamikLight.Views
{
    /// <summary>
    /// RNGView.xaml 的交互逻辑
    /// </summary>
    public partial class RNGView
    {
        public RNGView()
        {
            InitializeComponent();
        }
    }
}
