using System;

namespace nordeTia.DynamikLight.Models
{
    /// <summary>
    /// Lighting effects. Sent to the lighting service and stored in config.json as integers.
    /// </summary>
    public enum LightingEffect
    {
        None = 0,
        Effect1 = 1,
        Effect2 = 2,
        Effect3 = 3,
        Effect4 = 4,
        Effect5 = 5,
        Effect6 = 6,
        Effect7 = 7,
        Effect8 = 8,
        Sleep = 9,
        Kudan_Effect100 = 100,
    }

    /// <summary>
    /// How an effect is coloured.
    /// </summary>
    public enum ColorDef
    {
        None = 0,
        SingleColor = 1,
        CusColor = 2,
        Gradient = 3,
    }

    /// <summary>
    /// Kinds of lighting device. Flags, so that several connected kinds combine into one value.
    /// </summary>
    [Flags]
    public enum LightingDeviceType
    {
        Unknow = 0,
        GraphicsCard = 0x01,
        MotherBoard = 0x02,
        DRAM = 0x10,
    }

    /// <summary>
    /// The lighting layout of a device, which picks its page and service methods.
    /// </summary>
    public enum LightingVersion
    {
        GCard_V = 1,
        GCard_N = 2,
        GCard_RNG = 3,
        GCard_Kudan = 4,
        GCard_Simple1_1 = 5,
        MBoard_Z390 = 6,
        MBoard_X570 = 7,
    }

    /// <summary>
    /// Result code of a lighting service reply.
    /// </summary>
    public enum ErrorCode
    {
        Success = 0,
        Failed = 1,
        DeviceUpdating = 2,
        DeviceIniting = 3,
    }
}
