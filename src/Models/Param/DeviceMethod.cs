namespace nordeTia.DynamikLight.Models.Param
{
    /// <summary>
    /// What the lighting service is asked to do with a device. Sent as an integer.
    /// </summary>
    public enum DeviceMethod
    {
        Start = 0,
        Stop = 1,
        AtmosSync_SetParam = 2,
        DRAM_SetNormalEffectSync = 3,
        GCardSimple1_SetNormalEffect = 4,
        Kudan_SetFixedEffect = 5,
        Kudan_SetNormalEffect = 6,
        N_SetNormalEffect = 7,
        RNG_SetNormalEffect = 8,
        V_SetALL_FrontAndBackNormalEffect = 9,
        V_SetBack_NormalEffect = 10,
        V_SetFront_NormalEffect = 11,
        X570_CorrectLedBar = 12,
        X570_SetBarLedCount = 13,
        X570_SetLedBarColor = 14,
        X570_SetNormalEffect = 15,
        Z390_CorrectLedBar = 16,
        Z390_SetBarLedCount = 17,
        Z390_SetLedBarColor = 18,
        Z390_SetNormalEffect = 19,
    }
}
