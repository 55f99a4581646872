/*
 * Code-behind for the simple view. Besides loading its XAML, it marks every mouse-move event as
 * handled.
 */
using System.Windows.Controls;
using System.Windows.Input;
using nordeTia.DynamikLight.ViewModels;
using Stylet;

namespace nordeTia.DynamikLight.Views
{
    /// <summary>
    /// Z390SimpleView.xaml 的交互逻辑
    /// </summary>
    public partial class Z390SimpleView
    {
        public Z390SimpleView()
        {
            InitializeComponent();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Marking the event handled before calling the base stops it from bubbling further to
            // ancestor elements.
            e.Handled = true;
            base.OnMouseMove(e);
        }
    }
}
