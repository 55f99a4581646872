// Stand-in for the ColorMine library's ColorSpaces: only what the program calls.

namespace ColorMine.ColorSpaces
{
    /// <summary>
    /// R, G and B run from 0 to 255.
    /// </summary>
    public interface IRgb
    {
        double R { get; set; }
        double G { get; set; }
        double B { get; set; }
    }

    public class Rgb : ColorSpace, IRgb
    {
        public double R { get; set; }
        public double G { get; set; }
        public double B { get; set; }

        public override IRgb ToRgb()
        {
            return this;
        }

        internal override void FromRgb(IRgb rgb)
        {
            R = rgb.R;
            G = rgb.G;
            B = rgb.B;
        }
    }
}
