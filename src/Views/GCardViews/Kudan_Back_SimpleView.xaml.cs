/*
 * Code-behind for a XAML user control; all of its layout and behavior come from its markup.
 */
using Stylet;
using System.Windows;
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.GCardViews
{
    /// <summary>
    /// Kudan_Back_SimpleView.xaml 的交互逻辑
    /// </summary>
    public partial class Kudan_Back_SimpleView : UserControl
    {
        public Kudan_Back_SimpleView()
        {
            // Builds the element tree declared in the markup, so named elements exist only after
            // this returns.
            InitializeComponent();
        }
    }
}
