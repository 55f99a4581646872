/*
 * Code-behind of a user control; its constructor only loads the layout defined in XAML.
 */
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Controls
{
    /// <summary>
    /// LightingSettingPanel.xaml 的交互逻辑
    /// </summary>
    public partial class LightingSettingPanel : UserControl
    {
        public LightingSettingPanel()
        {
            InitializeComponent();
        }
    }
}
