using ColorMine.ColorSpaces;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace nordeTia.DynamikLight.Controls
{
    public delegate void HueChangedDelegate(double hue);

    /// <summary>
    /// Hue wheel: a ring of hue segments with a marker at Hue. Hue 0 (red) is at the right and
    /// hues run counter-clockwise. Pressing and dragging on the ring picks a hue and raises
    /// HueChanged; setting Hue from code only redraws.
    /// </summary>
    public class CiclePalette : Control
    {
        private const double DefaultSize = 150;
        private const int Segments = 360;

        #region Hue
        /// <summary>
        /// Identifies the Hue dependency property (0 to 360 degrees).
        /// </summary>
        public static readonly DependencyProperty HueProperty = DependencyProperty.Register(
            "Hue", typeof(double), typeof(CiclePalette),
                new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender)
            );
        public double Hue
        {
            get { return (double)GetValue(HueProperty); }
            set { SetValue(HueProperty, value); }
        }
        #endregion

        public event HueChangedDelegate HueChanged;

        private Point Center => new Point(RenderSize.Width / 2, RenderSize.Height / 2);
        private double OuterRadius => Math.Max(0, Math.Min(RenderSize.Width, RenderSize.Height) / 2 - 2);
        private double InnerRadius => OuterRadius * 0.7;

        protected override Size MeasureOverride(Size constraint)
        {
            return new Size(Math.Min(DefaultSize, constraint.Width), Math.Min(DefaultSize, constraint.Height));
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            double outer = OuterRadius;
            double inner = InnerRadius;
            if (outer <= 0)
                return;

            // Each segment reaches half a degree into the next one, so no seams show between them.
            for (int i = 0; i < Segments; i++)
            {
                double from = i * 360.0 / Segments;
                double to = from + 360.0 / Segments + 0.5;
                var geometry = new StreamGeometry();
                using (StreamGeometryContext context = geometry.Open())
                {
                    context.BeginFigure(PointAt(from, outer), true, true);
                    context.PolyLineTo(new[] { PointAt(to, outer), PointAt(to, inner), PointAt(from, inner) }, true, false);
                }
                geometry.Freeze();
                drawingContext.DrawGeometry(new SolidColorBrush(HueColor(from)), null, geometry);
            }

            // The marker sits on the middle of the ring, filled with the current hue.
            double thickness = outer - inner;
            drawingContext.DrawEllipse(new SolidColorBrush(HueColor(Hue)), new Pen(Brushes.White, 2),
                PointAt(Hue, inner + thickness / 2), thickness * 0.4, thickness * 0.4);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Only the ring and the marker are drawn, so only they receive the press.
            CaptureMouse();
            PickHue(e.GetPosition(this));
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsMouseCaptured)
                PickHue(e.GetPosition(this));
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (IsMouseCaptured)
                ReleaseMouseCapture();
        }

        /// <summary>
        /// Sets Hue from the angle of the point around the centre and raises HueChanged.
        /// </summary>
        private void PickHue(Point point)
        {
            Point center = Center;
            // Screen y grows downwards, so it is negated to make hues run counter-clockwise.
            double angle = Math.Atan2(center.Y - point.Y, point.X - center.X) * 180 / Math.PI;
            double hue = (angle + 360) % 360;
            if (hue == Hue)
                return;
            Hue = hue;
            HueChanged?.Invoke(hue);
        }

        private Point PointAt(double hue, double radius)
        {
            double angle = hue * Math.PI / 180;
            Point center = Center;
            return new Point(center.X + radius * Math.Cos(angle), center.Y - radius * Math.Sin(angle));
        }

        private static Color HueColor(double hue)
        {
            IRgb rgb = new Hsv { H = hue, S = 1, V = 1 }.ToRgb();
            return Color.FromRgb((byte)rgb.R, (byte)rgb.G, (byte)rgb.B);
        }
    }
}
