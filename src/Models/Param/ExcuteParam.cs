/*
 * Two request payloads that pair a DeviceMethod with a string parameter; only ExcuteParam also
 * carries an Id.
 */
namespace nordeTia.DynamikLight.Models.Param
{

    public struct ExcuteParam
    {
        public string Id { get; set; }
        public DeviceMethod Method { get; set; }
        public string Param { get; set; }
    }

    public struct ExcuteParamAtmosSync
    {
        public DeviceMethod Method { get; set; }
        public string Param { get; set; }
    }

}
