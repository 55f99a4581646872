/*
 * Code-behind for a user control whose layout comes entirely from its XAML, loaded in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.GCardViews
{
    /// <summary>
    /// V_Front_SimpleView.xaml 的交互逻辑
    /// </summary>
    public partial class V_Front_SimpleView : UserControl
    {
        public V_Front_SimpleView()
        {
            InitializeComponent();
        }
    }
}
