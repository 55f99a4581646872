namespace nordeTia.DynamikLight.Models.Result.Update
{
    /// <summary>
    /// Result code of an update server reply.
    /// </summary>
    public enum UpdateCode
    {
        Success = 0,
        Failed = 1,
    }
}
