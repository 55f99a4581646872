/*
 * Code-behind for a XAML user control whose content is defined entirely in its markup.
 */
using Stylet;
using System.Windows;
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.GCardViews
{
    /// <summary>
    /// Kudan_Front_SimpleView.xaml 的交互逻辑
    /// </summary>
    public partial class Kudan_Front_SimpleView : UserControl
    {
        public Kudan_Front_SimpleView()
        {
            // Must run first so that the elements declared in the markup exist before anything
            // uses them.
            InitializeComponent();
        }
    }
}
