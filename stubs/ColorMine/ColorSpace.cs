// Stand-in for the ColorMine library's ColorSpaces: only what the program calls.

namespace ColorMine.ColorSpaces
{
    /// <summary>
    /// Common base of the colour spaces. Conversions go through RGB.
    /// </summary>
    public abstract class ColorSpace
    {
        public abstract IRgb ToRgb();

        // Sets this colour from an RGB one; used by To<T>.
        internal abstract void FromRgb(IRgb rgb);

        public T To<T>() where T : ColorSpace, new()
        {
            T target = new T();
            target.FromRgb(ToRgb());
            return target;
        }
    }
}
