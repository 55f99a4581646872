/*
 * Presents a two-option switch whose IsChecked is true when the right option is selected and false
 * when the left one is. LeftText and RightText are copied into the content of the left and right
 * parts by their change callbacks. IsChecked flows both ways: its callback sets both parts, and
 * CheckedChanged writes the right part's state back into the property.
 */
using System.Windows;
using System.Windows.Controls;

namespace nordeTia.DynamikLight.Controls
{
    /// <summary>
    /// CheckButton.xaml 的交互逻辑
    /// </summary>
    public partial class CheckButton : UserControl
    {
        /// <summary>
        /// The default texts match the contents set in the constructor, so no callback is needed
        /// until a different text is assigned.
        /// </summary>
        public static readonly DependencyProperty LeftTextProperty = DependencyProperty.Register("LeftText", typeof(string), typeof(CheckButton), new FrameworkPropertyMetadata("Left", LeftPropertyChangedCallback));
        public static readonly DependencyProperty RightTextProperty = DependencyProperty.Register("RightText", typeof(string), typeof(CheckButton), new FrameworkPropertyMetadata("Right", RightPropertyChangedCallback));
        /// <summary>
        /// Binds two-way by default, so a binding on IsChecked receives the user's choice without
        /// declaring Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(CheckButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, IsCheckedPropertyChangedCallback));

        public CheckButton()
        {
            InitializeComponent();
            right.Content = "Right";
            left.Content = "Left";
            // Matches the IsChecked default of false. The property callback does not run for a
            // default value, so the left part has to be checked here.
            left.IsChecked = true;
        }

        public string LeftText { get { return (string)GetValue(LeftTextProperty); } set { SetValue(LeftTextProperty, value); } }
        public string RightText { get { return (string)GetValue(RightTextProperty); } set { SetValue(RightTextProperty, value); } }
        public bool IsChecked { get { return (bool)GetValue(IsCheckedProperty); } set { SetValue(IsCheckedProperty, value); } }

        private static void LeftPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CheckButton checkPlanButton)
            {
                checkPlanButton.left.Content = e.NewValue;
            }
        }
        private static void RightPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CheckButton checkPlanButton)
            {
                checkPlanButton.right.Content = e.NewValue;
            }
        }
        /// <summary>
        /// Checking right makes the right RadioButton raise CheckedChanged, which writes the same
        /// value back. An equal value raises no further change, so the round trip stops there.
        /// Left is set too, as unchecking right alone checks no other option.
        /// </summary>
        private static void IsCheckedPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CheckButton checkPlanButton)
            {
                checkPlanButton.left.IsChecked = !(bool)e.NewValue;
                checkPlanButton.right.IsChecked = (bool)e.NewValue;
            }
        }
        private void CheckedChanged(object sender, RoutedEventArgs e)
        {
            // Reads the right part's state. .Value throws when that state is null, so the right
            // part is expected to hold only true or false.
            IsChecked = right.IsChecked.Value;
        }
    }
}
