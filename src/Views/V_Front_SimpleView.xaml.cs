/*
 * Code-behind for the front simple view. Its constructor only loads the XAML markup through
 * InitializeComponent.
 */
using System.Windows.Controls;
using nordeTia.DynamikLight.ViewModels;
using Stylet;

namespace nordeTia.DynamikLight.Views
{
    /// <summary>
    /// V_Front_SimpleView.xaml 的交互逻辑
    /// </summary>
    public partial class V_Front_SimpleView
    {
        public V_Front_SimpleView()
        {
            InitializeComponent();
        }
    }
}
