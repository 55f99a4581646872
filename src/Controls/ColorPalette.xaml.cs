/*
 * Provides an RGB/HSV color picker that keeps a Color dependency property, three RGB number boxes,
 * a hue wheel, saturation and value sliders, and two gradient stops in step. Edits arrive from
 * three places: an outside Color assignment, the hue wheel or sliders, and key-ups in the number
 * boxes. Each path writes the other views. IsSelfChanged stops a Color write made here from
 * flowing back into the controls, and IsInputRgb stops control updates made here from rebuilding
 * Color from HSV.
 */
using Anjis.Tool;
using ColorMine.ColorSpaces;
using nordeTia.DynamikLight.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using GradientStop = System.Windows.Media.GradientStop;

namespace nordeTia.DynamikLight.Controls
{
    /// <summary>
    /// ColorPalette.xaml 的交互逻辑
    /// </summary>
    public partial class ColorPalette : UserControl
    {
        #region Color

        /// <summary>
        /// The red default does not run the callback, because WPF calls it only when the value
        /// actually changes, so the controls start from their own values rather than from red.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
            "Color", typeof(Color), typeof(ColorPalette),
            new PropertyMetadata(Brushes.Red.Color, PropertyChangedCallback));

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }
        /// <summary>
        /// Runs only on a real value change. It syncs the controls only for outside assignments,
        /// but raises ColorChangedEvent for every change, including ones made by this control.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ColorPalette cp)
            {
                if (cp.IsSelfChanged == false)
                {
                    Color color = (Color)e.NewValue;
                    cp.nbx_R.CurValue = color.R;
                    cp.nbx_G.CurValue = color.G;
                    cp.nbx_B.CurValue = color.B;

                    // IsInputRgb keeps the slider handlers from rebuilding Color from HSV.
                    Hsv hsv = new Rgb { R = color.R, G = color.G, B = color.B }.To<Hsv>();
                    cp.IsInputRgb = true;
                    cp.ciclePalette.Hue = hsv.H;
                    cp.slider_S.Value = hsv.S;
                    cp.slider_V.Value = hsv.V;
                    cp.IsInputRgb = false;

                    // Both gradient stops show the pure hue at full saturation and value, whatever
                    // the current S and V are.
                    IRgb rgb = new Hsv { H = hsv.H, S = 1, V = 1 }.ToRgb();
                    cp.gradientStopS.Color = cp.gradientStopV.Color = new Color { A = 255, R = (byte)rgb.R, G = (byte)rgb.G, B = (byte)rgb.B };
                }

                cp.ColorChangedEvent?.Invoke(d, new ColorEventArgs { Color = cp.Color });
            }
        }
        public event ColorChangedDelegate ColorChangedEvent;

        #endregion

        #region Orientation

        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            "Orientation", typeof(Orientation), typeof(ColorPalette), 
            new PropertyMetadata(Orientation.Horizontal, OrientationPropertyChangedCallback));

        public Orientation Orientation
        {
            get => (Orientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }
        /// <summary>
        /// Horizontal puts the RGB boxes in column 1 beside a star-sized column 0. Vertical puts
        /// them in row 1 under a star-sized row 0, so the palette takes the leftover space either
        /// way.
        /// </summary>
        private static void OrientationPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ColorPalette cp)
            {
                if ((Orientation)e.NewValue == Orientation.Horizontal)
                {
                    Grid.SetColumn(cp.Grid_RGBBox, 1);
                    Grid.SetRow(cp.Grid_RGBBox, 0);
                    cp.ColumnDefinition0.Width = GridLength.Auto;
                    cp.ColumnDefinition1.Width = new GridLength(1, GridUnitType.Star);
                    cp.RowDefinition0.Height = new GridLength(1, GridUnitType.Star);
                    cp.RowDefinition1.Height = GridLength.Auto;
                }
                else
                {
                    Grid.SetColumn(cp.Grid_RGBBox, 0);
                    Grid.SetRow(cp.Grid_RGBBox, 1);
                    cp.ColumnDefinition0.Width = new GridLength(1, GridUnitType.Star);
                    cp.ColumnDefinition1.Width = GridLength.Auto;
                    cp.RowDefinition0.Height = GridLength.Auto;
                    cp.RowDefinition1.Height = new GridLength(1, GridUnitType.Star);
                }
            }
        }

        #endregion

        /// <summary>
        /// Held true around each internal Color assignment so PropertyChangedCallback skips writing
        /// back into the controls.
        /// </summary>
        private bool IsSelfChanged { get; set; }
        /// <summary>
        /// Held true while code sets the hue or sliders from RGB, so HueChanged and
        /// Slider_ValueChanged do not recompute the color.
        /// </summary>
        private bool IsInputRgb { get; set; }
        /// <summary>
        /// Combines the new hue with the current S and V and writes the channels to the boxes.
        /// Color is then built from the boxes, so the byte casts truncate: a channel of 127.5
        /// becomes 127.
        /// </summary>
        private void HueChanged(double value)
        {
            if (IsInputRgb == false)
            {
                IRgb rgb = new Hsv { H = value, S = slider_S.Value, V = slider_V.Value }.ToRgb();
                nbx_R.CurValue = (byte)rgb.R;
                nbx_G.CurValue = (byte)rgb.G;
                nbx_B.CurValue = (byte)rgb.B;

                IsSelfChanged = true;
                Color = new Color { A = 255, R = (byte)nbx_R.CurValue, G = (byte)nbx_G.CurValue, B = (byte)nbx_B.CurValue };
                IsSelfChanged = false;

                IRgb irgb = new Hsv { H = value, S = 1, V = 1 }.ToRgb();
                var c = new Color { A = 255, R = (byte)irgb.R, G = (byte)irgb.G, B = (byte)irgb.B };
                gradientStopV.Color = c;
                gradientStopS.Color = c;
            }
        }
        /// <summary>
        /// Hue is unchanged here, so unlike HueChanged this leaves the gradient stops alone.
        /// </summary>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (IsInputRgb == false)
            {
                IRgb rgb = new Hsv { H = ciclePalette.Hue, S = slider_S.Value, V = slider_V.Value }.ToRgb();
                nbx_R.CurValue = (byte)rgb.R;
                nbx_G.CurValue = (byte)rgb.G;
                nbx_B.CurValue = (byte)rgb.B;

                IsSelfChanged = true;
                Color = new Color { A = 255, R = (byte)nbx_R.CurValue, G = (byte)nbx_G.CurValue, B = (byte)nbx_B.CurValue };
                IsSelfChanged = false;
            }
        }
        /// <summary>
        /// Marks mouse moves handled so they stop bubbling to ancestor elements.
        /// </summary>
        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            e.Handled = true;
        }
        /// <summary>
        /// IsInputRgb spans the whole method, so setting the hue and sliders below cannot feed a
        /// rounded HSV result back into the RGB values the user just typed.
        /// </summary>
        private void NumericBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            IsInputRgb = true;

            Hsv hsv = new Rgb { R = (byte)nbx_R.CurValue, G = (byte)nbx_G.CurValue, B = (byte)nbx_B.CurValue }.To<Hsv>();

            IsSelfChanged = true;
            Color = new Color { A = 255, R = (byte)nbx_R.CurValue, G = (byte)nbx_G.CurValue, B = (byte)nbx_B.CurValue };
            IsSelfChanged = false;

            ciclePalette.Hue = hsv.H;
            slider_S.Value = hsv.S;
            slider_V.Value = hsv.V;

            IRgb rgb = new Hsv { H = hsv.H, S = 1, V = 1 }.ToRgb();
            var c = new Color { A = 255, R = (byte)rgb.R, G = (byte)rgb.G, B = (byte)rgb.B };
            gradientStopV.Color = c;
            gradientStopS.Color = c;

            IsInputRgb = false;
        }

        public ColorPalette()
        {
            InitializeComponent();
            ciclePalette.HueChanged += HueChanged;

            // Starts saturation and value at full, so picking a hue gives its pure color until the
            // sliders are moved.
            slider_S.Value = 1;
            slider_V.Value = 1;
        }
    }
}
