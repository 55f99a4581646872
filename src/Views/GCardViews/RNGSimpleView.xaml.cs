/*
 * Code-behind for a XAML user control whose constructor only builds the elements declared in its
 * markup.
 */
using Stylet;
using System.Windows;
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.GCardViews
{
    /// <summary>
    /// RNGSimpleView.xaml 的交互逻辑
    /// </summary>
    public partial class RNGSimpleView : UserControl
    {
        public RNGSimpleView()
        {
            InitializeComponent();
        }
    }
}
