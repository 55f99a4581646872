namespace nordeTia.DynamikLight.Views.GCardViews
{
    /// <summary>
    /// KudanView.xaml 的交互逻辑
    /// </summary>
    public partial class KudanView
    {
        /// <summary>
        /// The base type comes from the XAML root element, not here.
        /// </summary>
        public KudanView()
        {
            // Loads the XAML and wires named elements; call before using them.
            InitializeComponent();
        }
    }
}
