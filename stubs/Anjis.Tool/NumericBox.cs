// Stand-in for the Anjis.Tool control library's NumericBox: only what the program calls.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Anjis.Tool
{
    /// <summary>
    /// A text box holding a number in CurValue. Typing a finite number updates CurValue; other
    /// text leaves it as it was. Setting CurValue rewrites the text.
    /// </summary>
    public class NumericBox : TextBox
    {
        public static readonly DependencyProperty CurValueProperty = DependencyProperty.Register(
            "CurValue", typeof(double), typeof(NumericBox),
            new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, CurValuePropertyChangedCallback));

        public double CurValue
        {
            get { return (double)GetValue(CurValueProperty); }
            set { SetValue(CurValueProperty, value); }
        }

        public NumericBox()
        {
            Text = Format(CurValue);
        }

        private static void CurValuePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NumericBox box)
            {
                // Text that already reads as this value (e.g. "07" while typing) is left alone.
                if (!TryParse(box.Text, out double shown) || shown != (double)e.NewValue)
                    box.Text = Format((double)e.NewValue);
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (TryParse(Text, out double value))
                CurValue = value;
        }

        private static bool TryParse(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                && double.IsFinite(value);
        }

        private static string Format(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
