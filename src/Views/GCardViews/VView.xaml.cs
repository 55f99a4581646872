/*
 * Code-behind for a view deriving from CWindow; all of its content comes from the paired XAML
 * markup.
 */
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.GCardViews
{
    /// <summary>
    /// VView.xaml 的交互逻辑
    /// </summary>
    public partial class VView : CWindow
    {
        public VView()
        {
            InitializeComponent();
        }
    }
}
