/*
 * User control with no logic; the constructor only builds the element tree defined in XAML.
 */
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views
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
