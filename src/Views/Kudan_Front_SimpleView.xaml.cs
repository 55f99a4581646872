/*
 * Code-behind for a user control; all layout and bindings live in the XAML, not here.
 */
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views
{
    /// <summary>
    /// Kudan_Front_SimpleView.xaml 的交互逻辑
    /// </summary>
    public partial class Kudan_Front_SimpleView : UserControl
    {
        public Kudan_Front_SimpleView()
        {
            InitializeComponent();
        }
    }
}
