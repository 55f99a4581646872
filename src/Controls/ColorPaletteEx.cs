/*
 * Templated colour picker that keeps an RGB Color in step with three numeric boxes for red, green
 * and blue, a hue wheel, and saturation and value sliders. OnApplyTemplate fetches the template
 * parts and hooks their events. Slider and wheel changes build the colour from HSV, key releases
 * in the boxes build it from RGB, and outside writes to Color are pushed back into all the parts.
 * Two flags, IsSelfChanged and IsInputRgb, stop these paths from feeding back into one another.
 * Both slider tracks are gradients whose end stop is recoloured to the pure current hue.
 */
using Anjis.Tool;
using ColorMine.ColorSpaces;
using nordeTia.DynamikLight.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace nordeTia.DynamikLight.Controls
{
    /// <summary>
    /// Declares the named parts a template must supply. The names match the constants below, which
    /// GetTemplateChild looks up.
    /// </summary>
    [TemplatePart(Name = PART_Slider_S, Type = typeof(Slider))]
    [TemplatePart(Name = PART_Slider_V, Type = typeof(Slider))]
    [TemplatePart(Name = PART_CiclePalette, Type = typeof(CiclePalette))]
    [TemplatePart(Name = PART_NumericBox_B, Type = typeof(NumericBox))]
    [TemplatePart(Name = PART_NumericBox_G, Type = typeof(NumericBox))]
    [TemplatePart(Name = PART_NumericBox_R, Type = typeof(NumericBox))]

    public class ColorPaletteEx : Control
    {
        private const string PART_Slider_S = "PART_Slider_S";
        private const string PART_Slider_V = "PART_Slider_V";
        private const string PART_NumericBox_R = "PART_NumericBox_R";
        private const string PART_NumericBox_G = "PART_NumericBox_G";
        private const string PART_NumericBox_B = "PART_NumericBox_B";
        private const string PART_CiclePalette = "PART_CiclePalette";

        private Slider slider_S;
        private Slider slider_V;
        private NumericBox nbx_R;
        private NumericBox nbx_G;
        private NumericBox nbx_B;
        private CiclePalette ciclePalette;
        /// <summary>
        /// End stops of the saturation and value track gradients. They are kept as fields so a hue
        /// change can recolour them in place without rebuilding the brushes.
        /// </summary>
        private GradientStop gradientStopS;
        private GradientStop gradientStopV;

        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(ColorPaletteEx), new PropertyMetadata(Colors.Red, ColorPropertyChangedCallback));
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(ColorPaletteEx), new PropertyMetadata(Orientation.Horizontal, OrientationPropertyChangedCallback));

        protected virtual void GetTemplateChildren()
        {
            slider_S = GetTemplateChild(PART_Slider_S) as Slider;
            slider_V = GetTemplateChild(PART_Slider_V) as Slider;
            nbx_R = GetTemplateChild(PART_NumericBox_R) as NumericBox;
            nbx_G = GetTemplateChild(PART_NumericBox_G) as NumericBox;
            nbx_B = GetTemplateChild(PART_NumericBox_B) as NumericBox;
            ciclePalette = GetTemplateChild(PART_CiclePalette) as CiclePalette;

            // The saturation track runs from white at offset 0 to the full hue at 1. The value
            // track runs from black to the full hue.
            var linearGradientBrushS = new LinearGradientBrush();
            linearGradientBrushS.GradientStops.Add(new GradientStop
            {
                Color = Colors.White,
                Offset = 0.0
            });
            gradientStopS = new GradientStop
            {
                Color = Colors.Red,
                Offset = 1.0
            };
            linearGradientBrushS.GradientStops.Add(gradientStopS);
            // The brushes are built even when the slider parts are absent, so gradientStopS is
            // non-null after any template is applied. ColorPropertyChangedCallback takes that as
            // its sign that the parts are ready.
            if (slider_S != null)
            {
                slider_S.Background = linearGradientBrushS;
            }
            var linearGradientBrushV = new LinearGradientBrush();
            linearGradientBrushV.GradientStops.Add(new GradientStop
            {
                Color = Colors.Black,
                Offset = 0.0
            });
            gradientStopV = new GradientStop
            {
                Color = Colors.Red,
                Offset = 1.0
            };
            linearGradientBrushV.GradientStops.Add(gradientStopV);
            if (slider_V != null)
            {
                slider_V.Background = linearGradientBrushV;
            }
        }


        static ColorPaletteEx()
        {
            // Points the default style key at this type, so the control takes its template from
            // the theme style for ColorPaletteEx.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPaletteEx), new FrameworkPropertyMetadata(typeof(ColorPaletteEx)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Unhooks the previous parts before refetching, so reapplying a template leaves no
            // handlers on old parts and does not hook any part twice.
            RemoveEventHandlers();
            GetTemplateChildren();
            AddEventHandlers();
            // A Color set before the template was applied is shown in the parts now.
            ColorPropertyChangedCallback(this, new DependencyPropertyChangedEventArgs(ColorProperty, Color, Color));
        }

        protected virtual void AddEventHandlers()
        {
            if (slider_S != null) slider_S.ValueChanged += Slider_ValueChanged;
            if (slider_V != null) slider_V.ValueChanged += Slider_ValueChanged;

            if (nbx_R != null) nbx_R.PreviewKeyUp += NumericBox_PreviewKeyUp;
            if (nbx_G != null) nbx_G.PreviewKeyUp += NumericBox_PreviewKeyUp;
            if (nbx_B != null) nbx_B.PreviewKeyUp += NumericBox_PreviewKeyUp;

            if (ciclePalette != null) ciclePalette.HueChanged += HueChanged;
        }
        protected virtual void RemoveEventHandlers()
        {
            if (slider_S != null) slider_S.ValueChanged -= Slider_ValueChanged;
            if (slider_V != null) slider_V.ValueChanged -= Slider_ValueChanged;

            if (nbx_R != null) nbx_R.PreviewKeyUp -= NumericBox_PreviewKeyUp;
            if (nbx_G != null) nbx_G.PreviewKeyUp -= NumericBox_PreviewKeyUp;
            if (nbx_B != null) nbx_B.PreviewKeyUp -= NumericBox_PreviewKeyUp;

            if (ciclePalette != null) ciclePalette.HueChanged -= HueChanged;
        }

        /// <summary>
        /// Raised after every change of Color, whether from the parts or from outside, and once
        /// more each time a template is applied.
        /// </summary>
        public event ColorChangedDelegate ColorChangedEvent;
        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
        /// <summary>
        /// External writes are pushed into the boxes, wheel and sliders once the template is
        /// applied, with IsInputRgb held so the slider handlers do not rebuild Color from HSV.
        /// Writes made by the control itself (IsSelfChanged) skip that step to avoid a feedback
        /// loop. ColorChangedEvent is raised in both cases.
        /// </summary>
        private static void ColorPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ColorPaletteEx colorPalette)
            {
                if (!colorPalette.IsSelfChanged && colorPalette.gradientStopS != null)
                {
                    var c = (Color)e.NewValue;
                    colorPalette.nbx_R.CurValue = c.R;
                    colorPalette.nbx_G.CurValue = c.G;
                    colorPalette.nbx_B.CurValue = c.B;
                    // ColorMine gives H in degrees and S and V as fractions. For example, pure red
                    // (255,0,0) gives H=0, S=1 and V=1.
                    var hsv = new ColorMine.ColorSpaces.Rgb { R = c.R, G = c.G, B = c.B }.To<ColorMine.ColorSpaces.Hsv>();
                    colorPalette.IsInputRgb = true;
                    colorPalette.ciclePalette.Hue = hsv.H;
                    colorPalette.slider_S.Value = hsv.S;
                    colorPalette.slider_V.Value = hsv.V;
                    colorPalette.IsInputRgb = false;

                    // The gradient end colour is the hue at full saturation and value, so H=120
                    // gives (0,255,0). The tracks show the current hue whatever S and V are.
                    var gR = new Hsv { H = hsv.H, S = 1, V = 1 }.ToRgb();

                    Color color = new Color { A = 0xFF, R = (byte)gR.R, G = (byte)gR.G, B = (byte)gR.B };
                    colorPalette.gradientStopS.Color = color;
                    colorPalette.gradientStopV.Color = color;
                }

                if (colorPalette.ColorChangedEvent != null)
                {
                    colorPalette.ColorChangedEvent.Invoke(d, new ColorEventArgs { Color = colorPalette.Color });
                }
            }
        }
        private static void OrientationPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

        }
        /// <summary>
        /// Set around the handlers' own writes to Color, so the change callback does not push the
        /// same colour back into the parts.
        /// </summary>
        private bool IsSelfChanged { get; set; }
        /// <summary>
        /// Set while parts are updated from an RGB source, so Slider_ValueChanged and HueChanged do
        /// not rebuild Color from HSV in the middle of that update.
        /// </summary>
        private bool IsInputRgb { get; set; }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!IsInputRgb)
            {
                // Rebuilds RGB from the current hue and both sliders. The double results are cast
                // to byte, which drops the fraction, so 127.5 becomes 127.
                var rgb = new Hsv { H = ciclePalette.Hue, S = slider_S.Value, V = slider_V.Value }.ToRgb();
                nbx_R.CurValue = (byte)rgb.R;
                nbx_G.CurValue = (byte)rgb.G;
                nbx_B.CurValue = (byte)rgb.B;
                IsSelfChanged = true;
                // Color is built from the boxes' values, so Color and the boxes agree on the
                // truncated bytes.
                Color = new Color { A = 0xFF, R = (byte)nbx_R.CurValue, G = (byte)nbx_G.CurValue, B = (byte)nbx_B.CurValue };
                IsSelfChanged = false;
            }
        }
        private void NumericBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            IsInputRgb = true;
            // Reads all three boxes on any key release. IsInputRgb is set first so the hue and
            // slider writes below do not rebuild Color from HSV, which could round it away from
            // the typed RGB.
            var hsv = new ColorMine.ColorSpaces.Rgb { R = (byte)nbx_R.CurValue, G = (byte)nbx_G.CurValue, B = (byte)nbx_B.CurValue }.To<ColorMine.ColorSpaces.Hsv>();
            IsSelfChanged = true;
            Color = new Color { A = 0xFF, R = (byte)nbx_R.CurValue, G = (byte)nbx_G.CurValue, B = (byte)nbx_B.CurValue };
            IsSelfChanged = false;
            // The other parts are updated after Color is set. The callback skipped them because
            // IsSelfChanged was true, so this method alone updates the wheel, the sliders and the
            // gradient stops.
            ciclePalette.Hue = hsv.H;
            slider_S.Value = hsv.S;
            slider_V.Value = hsv.V;

            var gR = new Hsv { H = hsv.H, S = 1, V = 1 }.ToRgb();

            Color color = new Color { A = 0xFF, R = (byte)gR.R, G = (byte)gR.G, B = (byte)gR.B };
            gradientStopV.Color = color;
            gradientStopS.Color = color;

            IsInputRgb = false;

        }
        /// <summary>
        /// Receives the new hue from the wheel. Unlike Slider_ValueChanged, it also recolours both
        /// gradient stops, since only the hue changes their colour.
        /// </summary>
        private void HueChanged(double value)
        {
            if (!IsInputRgb)
            {
                var rgb = new Hsv { H = value, S = slider_S.Value, V = slider_V.Value }.ToRgb();
                nbx_R.CurValue = (byte)rgb.R;
                nbx_G.CurValue = (byte)rgb.G;
                nbx_B.CurValue = (byte)rgb.B;
                IsSelfChanged = true;
                Color = new Color { A = 0xFF, R = (byte)nbx_R.CurValue, G = (byte)nbx_G.CurValue, B = (byte)nbx_B.CurValue };
                IsSelfChanged = false;

                var gR = new Hsv { H = value, S = 1, V = 1 }.ToRgb();

                Color color = new Color { A = 0xFF, R = (byte)gR.R, G = (byte)gR.G, B = (byte)gR.B };
                gradientStopV.Color = color;
                gradientStopS.Color = color;
            }
        }
    }
}
