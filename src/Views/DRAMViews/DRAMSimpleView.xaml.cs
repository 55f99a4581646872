using System.Windows.Controls;

namespace nordeTia.DynamikLight.Views.DRAMViews
{
    /// <summary>
    /// Lighting page of the memory modules (DRAMSimpleViewModel): the module's LED slots and the settings.
    /// </summary>
    public partial class DRAMSimpleView : UserControl
    {
        public DRAMSimpleView()
        {
            InitializeComponent();
        }
    }
}
