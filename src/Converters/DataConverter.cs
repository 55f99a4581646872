/*
 * Maps device types, lighting effects and colour schemes to their localised display texts for
 * one-way bindings. Convert switches on the runtime type of the value, so one converter serves all
 * three enums, and any other value passes through unchanged.
 */
using nordeTia.DynamikLight.Models;
using System;
using System.Globalization;
using System.Windows.Data;

namespace nordeTia.DynamikLight.Converters
{
    /// <summary>
    /// Shows a device type, lighting effect or colour scheme as its Language.DataConverter_* text.
    /// </summary>
    public class DataConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                // LightingDeviceType is a flags enum, so a combined value such as GraphicsCard |
                // MotherBoard (0x03) matches no single case and gets the default text, as Unknow
                // does.
                case LightingDeviceType deviceType:
                    switch (deviceType)
                    {
                        case LightingDeviceType.GraphicsCard: return Language.DataConverter_BS0001;
                        case LightingDeviceType.MotherBoard: return Language.DataConverter_BS0002;
                        case LightingDeviceType.DRAM: return Language.DataConverter_BS0018;
                        default: return Language.DataConverter_BS1001;
                    }
                // LightingEffect.None and any integer outside the listed members give an empty
                // string instead of a text.
                case LightingEffect effect:
                    switch (effect)
                    {
                        case LightingEffect.Effect1: return Language.DataConverter_BS0005;
                        case LightingEffect.Effect2: return Language.DataConverter_BS0006;
                        case LightingEffect.Effect3: return Language.DataConverter_BS0007;
                        case LightingEffect.Effect4: return Language.DataConverter_BS0008;
                        case LightingEffect.Effect5: return Language.DataConverter_BS0009;
                        case LightingEffect.Effect6: return Language.DataConverter_BS0010;
                        case LightingEffect.Effect7: return Language.DataConverter_BS0014;
                        case LightingEffect.Effect8: return Language.DataConverter_BS0015;
                        case LightingEffect.Kudan_Effect100: return Language.DataConverter_BS0016;
                        case LightingEffect.Sleep: return Language.DataConverter_BS0017;
                        default: return "";
                    }
                // ColorDef.None and unlisted integers likewise show as an empty string.
                case ColorDef colorDef:
                    switch (colorDef)
                    {
                        case ColorDef.SingleColor: return Language.DataConverter_BS0011;
                        case ColorDef.CusColor: return Language.DataConverter_BS0012;
                        case ColorDef.Gradient: return Language.DataConverter_BS0013;
                        default: return "";
                    }
                // Strings, numbers and null reach the target unchanged, so a plain value bound
                // through this converter still displays.
                default:
                    return value;
            }
        }

        /// <summary>
        /// Only one-way conversion is supported; a binding that tries to write a value back gets
        /// this exception.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
