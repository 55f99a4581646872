/*
 * Code-behind for a WPF user control that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.AtmosSyncViews
{
    public partial class Z390_LEDView : UserControl
    {
        public Z390_LEDView()
        {
            InitializeComponent();
        }
    }
}
