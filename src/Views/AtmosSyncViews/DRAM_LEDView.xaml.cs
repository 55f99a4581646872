using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.AtmosSyncViews
{
    /// <summary>
    /// Memory page of ATMOS SYNC (DRAM_LEDViewModel); hosts the layout of the selected module.
    /// </summary>
    public partial class DRAM_LEDView : UserControl
    {
        public DRAM_LEDView()
        {
            InitializeComponent();
        }
    }
}
