using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.AtmosSyncViews
{
    /// <summary>
    /// LED slots of one memory module (DRAM_LED_LayoutViewModel), hosted by DRAM_LEDView.
    /// </summary>
    public partial class DRAM_LED_LayoutView : UserControl
    {
        public DRAM_LED_LayoutView()
        {
            InitializeComponent();
        }
    }
}
