/*
 * User control with no code-behind logic; InitializeComponent loads and connects the elements
 * declared in markup.
 */
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views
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
