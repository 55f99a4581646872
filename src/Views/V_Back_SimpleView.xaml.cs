/*
 * User control code-behind; InitializeComponent must run in the constructor or the control renders
 * empty.
 */
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views
{
    /// <summary>
    /// V_Back_SimpleView.xaml 的交互逻辑
    /// </summary>
    public partial class V_Back_SimpleView : UserControl
    {
        public V_Back_SimpleView()
        {
            InitializeComponent();
        }
    }
}
