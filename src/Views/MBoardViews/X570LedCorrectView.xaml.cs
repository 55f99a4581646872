/*
 * Derives from CWindow instead of UserControl and adds nothing beyond loading its XAML in the
 * constructor.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.MBoardViews
{
    /// <summary>
    /// X570LedCorrectView.xaml 的交互逻辑
    /// </summary>
    public partial class X570LedCorrectView : CWindow
    {
        public X570LedCorrectView()
        {
            InitializeComponent();
        }
    }
}
