using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.AtmosSyncViews
{
    /// <summary>
    /// X570 board page of ATMOS SYNC (X570_LEDViewModel).
    /// </summary>
    public partial class X570_LEDView : UserControl
    {
        public X570_LEDView()
        {
            InitializeComponent();
        }
    }
}
