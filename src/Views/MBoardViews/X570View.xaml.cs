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
    /// X570View.xaml 的交互逻辑
    /// </summary>
    public partial class X570View : CWindow
    {
        public X570View()
        {
            InitializeComponent();
        }
    }
}
