namespace nordeTia.DynamikLight.Views.DRAMViews
{
    /// <summary>
    /// Window of the memory modules (DRAMViewModel): presets, the module check boxes and the page.
    /// </summary>
    public partial class DRAMView : CWindow
    {
        public DRAMView()
        {
            InitializeComponent();
        }
    }
}
