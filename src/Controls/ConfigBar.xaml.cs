/*
 * Code-behind of a user control whose constructor only loads its XAML layout.
 */
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Controls
{
    /// <summary>
    /// ConfigBar.xaml 的交互逻辑
    /// </summary>
    public partial class ConfigBar : UserControl
    {
        public ConfigBar()
        {
            InitializeComponent();
        }
    }
}
