using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.AtmosSyncViews
{
    /// <summary>
    /// Graphics-card page of ATMOS SYNC (GCard_LEDViewModel).
    /// </summary>
    public partial class GCard_LEDView : UserControl
    {
        public GCard_LEDView()
        {
            InitializeComponent();
        }
    }
}
