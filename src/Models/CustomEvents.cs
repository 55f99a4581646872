/*
 * Event argument types carrying a color, a speed or a direction flag, and delegate types for
 * color, lighting-effect and page changes.
 */
using System;
using System.Windows.Media;

namespace nordeTia.DynamikLight.Models
{
    public class ColorEventArgs : EventArgs
    {
        public Color Color { get; set; }
    }

    public class SpeedEventArgs : EventArgs
    {
        public int Speed { get; set; }
    }

    public class DirEventArgs : EventArgs
    {
        public bool Dir { get; set; }
    }

    public delegate void ColorChangedDelegate(object sender, ColorEventArgs e);

    public delegate void LightingEffectChangedDelegate(LightingEffect lightingEffect);

    public delegate void PageChangedDelegate();
}
