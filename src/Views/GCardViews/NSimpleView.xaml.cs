/*
 * Code-behind for a XAML user control that holds no logic beyond loading its markup.
 */
using Stylet;
using System.Windows;
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.GCardViews
{
    /// <summary>
    /// NSimpleView.xaml 的交互逻辑
    /// </summary>
    public partial class NSimpleView : UserControl
    {
        public NSimpleView()
        {
            InitializeComponent();
        }
    }
}
