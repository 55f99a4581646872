/*
 * Code-behind for a user control whose layout comes entirely from its XAML, loaded in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.GCardOldViews
{
    /// <summary>
    /// Simple1LedView.xaml 的交互逻辑
    /// </summary>
    public partial class Simple1LedView : UserControl
    {
        public Simple1LedView()
        {
            InitializeComponent();
        }
    }
}
