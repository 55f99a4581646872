using System.Windows;
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Controls
{
    /// <summary>
    /// The X570 board's colour slots (CusColors[0..12] and the two strips) and strip lengths, shared by the device page and the ATMOS SYNC page.
    /// </summary>
    public partial class X570LedSlots : UserControl
    {
        /// <summary>
        /// The colour buttons' group; each page gives its own, so pages open at the same time
        /// don't share a selection.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register(
            "GroupName", typeof(string), typeof(X570LedSlots), new PropertyMetadata(""));

        public string GroupName
        {
            get { return (string)GetValue(GroupNameProperty); }
            set { SetValue(GroupNameProperty, value); }
        }

        public X570LedSlots()
        {
            InitializeComponent();
        }
    }
}
