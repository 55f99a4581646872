/*
 * A view derived from CWindow; its code-behind only loads the XAML markup, so all layout and
 * bindings are defined there.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using WindowState = System.Windows.WindowState;
using WindowStyle = System.Windows.WindowStyle;

namespace nordeTia.DynamikLight.Views.MBoardViews
{
    /// <summary>
    /// Z390View.xaml 的交互逻辑
    /// </summary>
    public partial class Z390View : CWindow
    {
        public Z390View()
        {
            InitializeComponent();
        }
    }
}
