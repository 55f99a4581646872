/*
 * Code-behind for a user control whose layout comes entirely from its XAML, loaded in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.MBoardViews
{
    /// <summary>
    /// Z390SimpleView.xaml 的交互逻辑
    /// </summary>
    public partial class Z390SimpleView : UserControl
    {
        public Z390SimpleView()
        {
            InitializeComponent();
        }
    }
}
