/*
 * Defines the settings objects for lighting. BaseLightingParam holds one effect, color mode,
 * speed, direction and color set, and the LightingParam classes group one to four of these, some
 * with LED counts. Most properties start with a default, so a new BaseLightingParam is already a
 * red single-color setup. LightingDeviceInfo converts to and from JSON through an explicit cast
 * and ToString.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace nordeTia.DynamikLight.Models
{

    public class BaseLightingParam
    {
        public LightingEffect LightingEffect { get; set; } = LightingEffect.Effect1;
        public ColorDef ColorDef { get; set; } = ColorDef.SingleColor;
        public int Speed { get; set; } = 2;
        public int Dir { get; set; } = 1;
        /// <summary>
        /// CusColor is a struct, so G and B start at 0 and R = 255 gives pure red (255, 0, 0).
        /// </summary>
        public CusColor SingleColor { get; set; } = new CusColor() { R = 255 };
        /// <summary>
        /// Starts empty, and nothing here checks the range or order of the int keys.
        /// </summary>
        public Dictionary<int, CusColor> Colors { get; set; } = new Dictionary<int, CusColor>();
    }

    public struct CusColor
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
    }

    public class LightingParam
    {
        public BaseLightingParam Param { get; set; } = new BaseLightingParam();

    }

    public class LightingParam2
    {
        public BaseLightingParam Param1 { get; set; } = new BaseLightingParam();
        public BaseLightingParam Param2 { get; set; } = new BaseLightingParam();

    }

    public class LightingParam3
    {
        public BaseLightingParam Param1 { get; set; } = new BaseLightingParam();
        public BaseLightingParam Param2 { get; set; } = new BaseLightingParam();
        public BaseLightingParam Param3 { get; set; } = new BaseLightingParam();

    }

    public class LightingParam4
    {
        public BaseLightingParam Param1 { get; set; } = new BaseLightingParam();
        public BaseLightingParam Param2 { get; set; } = new BaseLightingParam();
        public BaseLightingParam Param3 { get; set; } = new BaseLightingParam();
        public BaseLightingParam Param4 { get; set; } = new BaseLightingParam();

    }

    public class LightingParam_Z390
    {
        /// <summary>
        /// The uint type rules out negative counts. This default is 20, while the X570 variants
        /// default each of their two counts to 40.
        /// </summary>
        public uint BarLedCount { get; set; } = 20;
        public BaseLightingParam Param { get; set; } = new BaseLightingParam();

    }

    public class LightingParam_X570
    {
        public uint BarLedCount5V1 { get; set; } = 40;
        public uint BarLedCount5V2 { get; set; } = 40;
        public BaseLightingParam Param { get; set; } = new BaseLightingParam();

    }

    public class LedBarColorParam
    {
        
        public int PinIndex { get; set; } = 5;
        public CusColor Color { get; set; } = new CusColor() { R = 255, B = 0, G = 0 };
    }

    public class CorrectLedBarParam
    {

        public int PinIndex { get; set; } = 5;
        public string RedRealColor { get; set; } = "R";
        public string GreenRealColor { get; set; } = "B";
    }


    public class Z390_BarLedCountParam
    {
        public uint BarLedCount { get; set; } = 20;
    }


    public class X570_BarLedCountParam
    {
        public uint BarLedCount5V1 { get; set; } = 40;
        public uint BarLedCount5V2 { get; set; } = 40;
    }

    public class AtmosSyncLightingParam
    {
        /// <summary>
        /// Has no initializer, so it starts at 0, unlike BaseLightingParam.Dir, which starts at 1.
        /// </summary>
        public int Dir { get; set; }
        public LightingEffect LightingEffect { get; set; } = LightingEffect.Effect1;
        public ColorDef ColorDef { get; set; } = ColorDef.SingleColor;
        public int Speed { get; set; } = 2;
        public CusColor SingleColor { get; set; } = new CusColor() { R = 255 };

        /// <summary>
        /// Two levels of keys: a string outer key selects an inner map of int keys to colors, the
        /// same shape as BaseLightingParam.Colors.
        /// </summary>
        public Dictionary<string, Dictionary<int, CusColor>> Colors { get; set; } = new Dictionary<string, Dictionary<int, CusColor>>();

        public bool EnableAtmosSync { get; set; } = true;

        //顺序 如顺序为CPU,GPU,其它
        public List<LightingDeviceType> DeviceSequence { get; set; } = new List<LightingDeviceType>();

        /// <summary>
        /// A flags combination that defaults to graphics card, motherboard and memory all being connected.
        /// </summary>
        public LightingDeviceType ConnectedDevices { get; set; } = LightingDeviceType.GraphicsCard | LightingDeviceType.MotherBoard | LightingDeviceType.DRAM;

    }

    public class AtmosSyncOtherParam
    {
        public uint BarLedCount { get; set; } = 20;
        /// <summary>
        /// Has no initializer, so it stays null until it is assigned or filled by deserialization.
        /// </summary>
        public X570AtmosSyncParam X570Param { get; set; }
    }

    public class X570AtmosSyncParam
    {
        public uint BarLedCount5V1 { get; set; } = 40;
        public uint BarLedCount5V2 { get; set; } = 40;
    }

    public struct LightingDeviceInfo
    {
        public LightingDeviceType DeviceType { get; set; }

        public LightingVersion LightingVersion { get; set; }

        public string Name { get; set; }

        public string Id { get; set; }

        public int SubSystemId { get; set; }

        /// <summary>
        /// Deserializes a JSON string into the struct. ToString below produces matching JSON, so
        /// (LightingDeviceInfo)info.ToString() rebuilds the same property values.
        /// </summary>
        public static explicit operator LightingDeviceInfo(string jsonString)
        {
            return JsonConvert.DeserializeObject<LightingDeviceInfo>(jsonString);
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }

    }
}
