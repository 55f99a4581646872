/*
 * Code-behind for a window deriving from CWindow; it only loads its XAML layout.
 */
namespace nordeTia.DynamikLight.Views.GCardViews
{
    /// <summary>
    /// KudanView.xaml 的交互逻辑
    /// </summary>
    public partial class KudanView : CWindow
    {
        public KudanView()
        {
            InitializeComponent();
        }
    }
}
