using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.AtmosSyncViews
{
    /// <summary>
    /// The ATMOS SYNC tab (AtmosSyncViewModel).
    /// </summary>
    public partial class AtmosSyncView : UserControl
    {
        public AtmosSyncView()
        {
            InitializeComponent();
        }
    }
}
