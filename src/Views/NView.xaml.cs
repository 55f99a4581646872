/*
 * Code-behind with no logic; the constructor just loads the XAML layout.
 */
namespace nordeTia.DynamikLight.Views
{
    /// <summary>
    /// NView.xaml 的交互逻辑
    /// </summary>
    public partial class NView
    {
        public NView()
        {
            InitializeComponent();
        }
    }
}
