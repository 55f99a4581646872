/*
 * Code-behind for a XAML user control with no logic of its own beyond loading its markup.
 */
using Stylet;
using System.Windows;
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.GCardViews
{
    /// <summary>
    /// V_Back_SimpleView.xaml 的交互逻辑
    /// </summary>
    public partial class V_Back_SimpleView : UserControl
    {
        public V_Back_SimpleView()
        {
            // Creates the elements declared in the markup.
            InitializeComponent();
        }
    }
}
