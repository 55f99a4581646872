namespace nordeTia.DynamikLight.Views.GCardOldViews
{
    /// <summary>
    /// Simple1View.xaml 的交互逻辑
    /// </summary>
    public partial class Simple1View : CWindow
    {
        public Simple1View()
        {
            InitializeComponent();
        }
    }
}
