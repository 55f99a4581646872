/*
 * Constructor loads the XAML markup; the class adds no other behaviour.
 */
namespace nordeTia.DynamikLight.Views
{
    /// <summary>
    /// VView.xaml 的交互逻辑
    /// </summary>
    public partial class VView
    {
        public VView()
        {
            InitializeComponent();
        }
    }
}
