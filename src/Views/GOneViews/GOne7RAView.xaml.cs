/*
 * A user control that loads its XAML layout and stops mouse-move events from bubbling past it to
 * the elements that contain it.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using WindowState = System.Windows.WindowState;
using WindowStyle = System.Windows.WindowStyle;

namespace nordeTia.DynamikLight.Views.GOneViews
{
    /// <summary>
    /// GOne7RAView.xaml 的交互逻辑
    /// </summary>
    public partial class GOne7RAView : UserControl
    {
        public GOne7RAView()
        {
            InitializeComponent();
        }
        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            // Once the event is marked handled, ancestor handlers no longer receive it unless they
            // were registered to get handled events.
            e.Handled = true;
            base.OnMouseMove(e);
        }
    }
}
