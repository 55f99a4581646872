/*
 * Code-behind for a user control whose content is defined in its XAML; the constructor only loads
 * that markup and adds no logic.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using WindowState = System.Windows.WindowState;
using WindowStyle = System.Windows.WindowStyle;

namespace nordeTia.DynamikLight.Views.GOneViews
{
    /// <summary>
    /// GOnePerformanceSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class GOnePerformanceSettingView : UserControl
    {
        public GOnePerformanceSettingView()
        {
            InitializeComponent();
        }
    }
}
